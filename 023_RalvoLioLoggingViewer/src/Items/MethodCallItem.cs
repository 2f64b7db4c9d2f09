/*
 * Gathers per-method call statistics for the viewer. BaseMethodCallItem supplies the shared name,
 * View flag and TotalTime, plus the CallInfo record of one call. MethodCallItem works like
 * LogTextItem: the first AddCall only records FirstCall, later calls append a CallInfo and add to
 * TotalTime. Sort must run before WorstTime and the percentile columns are read, because they
 * index AllCalls by position. RootMethodCallItem keeps just the latest time and LogItem while
 * summing every elapsed value. MethodCallSliceItem tracks count, minimum, maximum and total for
 * the CallInfo entries of one time range.
 */
using BaseUtils.Visuals;
using System;
using System.Collections.Generic;

namespace RalvoLio.Logging.Viewer.Items {
  public class BaseMethodCallItem {
    public BaseMethodCallItem(string name) {
      Name = name;
    }

    public class CallInfo {
      /// <summary>
      /// TimeOfDay adds loader.LocalTimeOffset only when isUtcTime is false, so loader is read only
      /// then. Indent keeps the nesting depth passed by the caller.
      /// </summary>
      public CallInfo(PerfLoggingLoaderBase loader, bool isUtcTime, TimeSpan utcTime, double totalMs, int indent, LogItem logItem) {
        this.TimeOfDay = isUtcTime ? utcTime : utcTime.Add(loader.LocalTimeOffset);
        this.TotalMs = totalMs;
        this.Indent = indent;
        this.LogItem = logItem;
      }

      public TimeSpan TimeOfDay { get; }
      public double TotalMs { get; }
      public int Indent { get; }
      public LogItem LogItem { get; }
    }

    [VisualField("View", FormatType.Bool, canEdit: true, visualIndex: 15), ColumnOptions(ColumnIndex = 1)]
    public bool View { get; set; }
    [VisualField("Name", FormatType.General, true, visualIndex: 250), ColumnOptions(ColumnIndex = 2)]
    public string Name { get; }

    /// <summary>
    /// The setter is protected, so each derived class decides which elapsed values it adds.
    /// </summary>
    [VisualField("TotalTime", FormatType.DayTime, true, 150), ColumnOptions(ColumnIndex = 3)]
    public TimeSpan TotalTime { get; protected set; }
  }

  [SupportsVisual]
  public class MethodCallItem : BaseMethodCallItem {
    private const int StatsColumnWidth = 180;
    public List<BaseMethodCallItem.CallInfo> AllCalls = new List<BaseMethodCallItem.CallInfo>();
    
    public MethodCallItem(string name) : base(name) {
    }

    public void AddCall(PerfLoggingLoaderBase loader, bool isUtcTime, TimeSpan utcTime, TimeSpan elapsed, int indent, LogItem logItem) {
      Calls += 1;
      TimeSpan timeOfDay = isUtcTime ? utcTime : utcTime.Add(loader.LocalTimeOffset);
      // The first call records only FirstCall and FirstCallItem. Its elapsed time is not stored or
      // summed, so AllCalls.Count equals Calls - 1 once any call exists.
      if (Calls == 1) {
        FirstCall = timeOfDay;
        FirstCallItem = logItem;
      }
      if (Calls > 1) {
        AllCalls.Add(new BaseMethodCallItem.CallInfo(loader, isUtcTime, utcTime, elapsed.TotalMilliseconds, indent, logItem));
        TotalTime = TotalTime.Add(elapsed);
      }
      LastCall = timeOfDay;
      LastCallItem = logItem;
    }

    public void Sort() {
      AllCalls.Sort((CallInfo x, CallInfo y) => {
        return x.TotalMs.CompareTo(y.TotalMs);
      });
    }

    [VisualField("# of Calls", FormatType.Integer, true, 120)]
    public int Calls { get; private set; }
    
    /// <summary>
    /// Averages over Calls - 1 to match the calls summed into TotalTime; e.g. four calls whose
    /// later three took 3, 4 and 5 ms give 12 / 3 = 4 ms.
    /// </summary>
    [VisualField("AvgTime", FormatType.Integer, true, StatsColumnWidth)]
    public double AvgTime => Calls <= 1 ? 0 : TotalTime.TotalMilliseconds / (Calls - 1);
    [VisualField("FirstCall", FormatType.DayTime, true, StatsColumnWidth)]
    public TimeSpan FirstCall { get; private set; }
    public LogItem FirstCallItem { get; private set; }
    [VisualField("LastCall", FormatType.DayTime, true, StatsColumnWidth)]
    public TimeSpan LastCall { get; private set; }
    public LogItem LastCallItem { get; private set; }

    [VisualField("WorstTime", FormatType.Integer, true, StatsColumnWidth)]
    public double WorstTime => GetCallByPercentile(1);
    /// <summary>
    /// Gives the slowest call only once Sort has ordered AllCalls ascending; null when AllCalls is
    /// empty.
    /// </summary>
    public LogItem WorstCallItem => AllCalls.Count == 0 ? null : AllCalls[AllCalls.Count - 1].LogItem;
    [VisualField("Worst99.9th", FormatType.Integer, true, StatsColumnWidth)]
    public double Worst999th => GetCallByPercentile(0.999);
    [VisualField("Worst99th", FormatType.Integer, true, StatsColumnWidth)]
    public double Worst99th => GetCallByPercentile(0.99);
    [VisualField("Worst98th", FormatType.Integer, true, StatsColumnWidth)]
    public double Worst98th => GetCallByPercentile(0.98);
    [VisualField("Worst95th", FormatType.Integer, true, StatsColumnWidth)]
    public double Worst95th => GetCallByPercentile(0.95);
    [VisualField("Worst90th", FormatType.Integer, true, StatsColumnWidth)]
    public double Worst90th => GetCallByPercentile(0.90);
    [VisualField("Worst50th", FormatType.Integer, true, StatsColumnWidth)]
    public double Worst50th => GetCallByPercentile(0.50);
    [VisualField("Worst25th", FormatType.Integer, true, StatsColumnWidth)]
    public double Worst25th => GetCallByPercentile(0.25);
    
    /// <summary>
    /// The index is MathUtils.Trunc(AllCalls.Count * percentage - 1); with 20 sorted calls, 0.95
    /// passes 18.0 and 0.25 passes 4.0. Empty lists and negative indexes return 0.
    /// </summary>
    private double GetCallByPercentile(double percentage) {
      double result = 0;
      if (AllCalls.Count > 0) {
        int index = BaseUtils.MathUtils.Trunc(AllCalls.Count * percentage - 1);
        if (index >= 0) {
          result = AllCalls[index].TotalMs;
        } else {
          result = 0;
        }
      }

      return result;
    }
    public double GetWorstByMedianPct(double worstValue, double median) {
      return median == 0 ? 0 : worstValue / median * 100;
    }
  }

  [SupportsVisual]
  public class RootMethodCallItem : BaseMethodCallItem {
    public RootMethodCallItem (string name) : base(name) {
    }

    /// <summary>
    /// Each call overwrites Time and LogItem with the latest values. TotalTime keeps adding
    /// elapsed, including on the first call.
    /// </summary>
    public void AddCall(PerfLoggingLoaderBase loader, bool isUtcTime, TimeSpan utcTime, TimeSpan elapsed, LogItem logItem) {
      Time = isUtcTime ? utcTime : utcTime.Add(loader.LocalTimeOffset);
      TotalTime = TotalTime.Add(elapsed);
      LogItem = logItem;
    }

    [VisualField("Time", FormatType.DayTime, true, 70)]
    public TimeSpan Time { get; private set; }

    public LogItem LogItem { get; private set; }
  }

  public class MethodCallSliceItem {
    public MethodCallSliceItem(TimeSpan fromTime, TimeSpan toTime) {
      Slice = string.Format("{0}-{1}", fromTime, toTime);
    }

    /// <summary>
    /// Count == 0 forces the first call to set both bounds, since Slowest and Fastest start at 0.
    /// </summary>
    public void AddCall(BaseMethodCallItem.CallInfo callInfo) {
      if (callInfo.TotalMs > Slowest || Count == 0)
        Slowest = callInfo.TotalMs;
      if (callInfo.TotalMs < Fastest || Count == 0)
        Fastest = callInfo.TotalMs;
      Count += 1;
      // Converts milliseconds to ticks at 10,000 per ms; e.g. 2.25 ms adds 22,500 ticks. TotalTime
      // and AvgTime are built from this sum.
      TotalTicks += (long)(callInfo.TotalMs * 10000);
    }

    private long TotalTicks { get; set; }
    [VisualField("Slice", FormatType.Integer, true, 120)]
    [ColumnOptions(ColumnIndex = 1)]
    public string Slice { get; }
    [VisualField("Count", FormatType.Integer, true, 90)]
    [ColumnOptions(ColumnIndex = 2)]
    public int Count { get; private set; }
    [VisualField("Slowest", FormatType.Number, 3, true, 70)]
    [ColumnOptions(ColumnIndex = 3)]
    public double Slowest { get; private set; }
    [VisualField("Fastest", FormatType.Number, 3, true, 70)]
    [ColumnOptions(ColumnIndex = 4)]
    public double Fastest { get; private set; }
    [VisualField("TotalTime", FormatType.DayTime, true, 70)]
    [ColumnOptions(ColumnIndex = 5)]
    public TimeSpan TotalTime => TimeSpan.FromTicks(TotalTicks);
    [VisualField("AvgTime", FormatType.DayTime, true, 70)]
    [ColumnOptions(ColumnIndex = 6)]
    public TimeSpan AvgTime => TimeSpan.FromTicks(TotalTicks / Count);
  }
}
