/*
 * Aggregates timing statistics for one log text of a given name and type. AddLogText is called
 * once per matching log line. The first call only records FirstCall; every later call appends a
 * LogTextInfo with its elapsed milliseconds to AllLogText and adds to TotalTime. Sort must run
 * after all entries are added, because WorstTime and the percentile columns index AllLogText by
 * position and assume ascending TotalMs. LogTextSliceItem separately keeps a count, minimum,
 * maximum and total over the LogTextInfo entries given to it for one time range.
 */
using System;
using System.Collections.Generic;
using BaseUtils;
using BaseUtils.Visuals;
using static RalvoLio.Logging.Viewer.Items.MethodCallItem;

namespace RalvoLio.Logging.Viewer.Items {
  [SupportsVisual]
  public class LogTextItem {
    /// <summary>
    /// Snapshot of one counted entry. TimeOfDay follows the same offset rule as LogItem, so loader
    /// is needed only when isUtcTime is false.
    /// </summary>
    public class LogTextInfo {
      public LogTextInfo(PerfLoggingLoaderBase loader, bool isUtcTime, TimeSpan utcTime, double totalMs, LogItem logItem) {
        this.TimeOfDay = isUtcTime ? utcTime : utcTime.Add(loader.LocalTimeOffset);
        this.TotalMs = totalMs;
        this.LogItem = logItem;
      }

      public TimeSpan TimeOfDay { get; }
      public double TotalMs { get; }
      public LogItem LogItem { get; }
    }

    /// <summary>
    /// Holds entries from the second call on, in insertion order until Sort reorders them by
    /// ascending TotalMs.
    /// </summary>
    public List<LogTextItem.LogTextInfo> AllLogText = new List<LogTextItem.LogTextInfo>();
    private const int StatsColumnWidth = 180;

    public LogTextItem(string name = "", LogTextType logTextType = LogTextType.Name) {
      Name = name;
      Type = logTextType;
    }

    public void AddLogText(PerfLoggingLoaderBase loader, bool isUtcTime, TimeSpan utcTime, TimeSpan elapsed, LogItem logItem) {
      Count += 1;
      TimeSpan timeOfDay = isUtcTime ? utcTime : utcTime.Add(loader.LocalTimeOffset);
      // The first entry's elapsed value is neither stored nor added to TotalTime, so Count is one
      // larger than AllLogText.Count once any entry exists.
      if (Count == 1) {
        FirstCall = timeOfDay;
        FirstCallItem = logItem;
      }
      if (Count > 1) {
        AllLogText.Add(new LogTextItem.LogTextInfo(loader, isUtcTime, utcTime, elapsed.TotalMilliseconds, logItem));
        TotalTime = TotalTime.Add(elapsed);
      }
      LastCall = timeOfDay;
      LastCallItem = logItem;
    }

    public void Sort() {
      AllLogText.Sort((LogTextInfo x, LogTextInfo y) => {
        return x.TotalMs.CompareTo(y.TotalMs);
      });
    }

    [VisualField("View", FormatType.Bool, canEdit: true, visualIndex: 15)]
    public bool View { get; set; }
    [VisualField("Name", FormatType.General, true, visualIndex: 250)]
    public string Name { get; }
    [VisualField("Type", FormatType.General, true, visualIndex: 250)]
    public LogTextType Type { get; }

    [VisualField("TotalTime", FormatType.DayTime, true, 150)]
    public TimeSpan TotalTime { get; protected set; }
    [VisualField("LogCount", FormatType.Integer, true, 120)]
    public int Count { get; private set; }

    /// <summary>
    /// Divides by Count - 1 because the first entry is left out of TotalTime; e.g. three entries
    /// whose later elapsed values are 4 ms and 6 ms give 10 / 2 = 5 ms. Zero or one entry yields 0.
    /// </summary>
    [VisualField("AvgTime", FormatType.Integer, true, StatsColumnWidth)]
    public double AvgTime => Count <= 1 ? 0 : TotalTime.TotalMilliseconds / (Count - 1);
    [VisualField("FirstCall", FormatType.DayTime, true, StatsColumnWidth)]
    public TimeSpan FirstCall { get; private set; }
    public LogItem FirstCallItem { get; private set; }
    [VisualField("LastCall", FormatType.DayTime, true, StatsColumnWidth)]
    public TimeSpan LastCall { get; private set; }
    public LogItem LastCallItem { get; private set; }

    [VisualField("WorstTime", FormatType.Integer, true, StatsColumnWidth)]
    public double WorstTime => GetCallByPercentile(1);
    /// <summary>
    /// Returns the LogItem of the last list element, which is the slowest only after Sort; returns
    /// null when the list is empty.
    /// </summary>
    public LogItem WorstCallItem => AllLogText.Count == 0 ? null : AllLogText[AllLogText.Count - 1].LogItem;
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
    /// Reads AllLogText at MathUtils.Trunc(Count * percentage - 1); with 10 sorted entries, 0.50
    /// passes 4.0 and 1 passes 9.0, the last index. An empty list or a negative index yields 0.
    /// </summary>
    private double GetCallByPercentile(double percentage) {
      double result = 0;
      if (AllLogText.Count > 0) {
        int index = MathUtils.Trunc(AllLogText.Count * percentage - 1);
        if (index >= 0) {
          result = AllLogText[index].TotalMs;
        } else {
          result = 0;
        }
      }

      return result;
    }

    /// <summary>
    /// Expresses worstValue as a percentage of median, e.g. 30 over 10 gives 300. A zero median
    /// returns 0 instead of dividing.
    /// </summary>
    public double GetWorstByMedianPct(double worstValue, double median) {
      return median == 0 ? 0 : worstValue / median * 100;
    }
  }

  public class LogTextSliceItem {
    public LogTextSliceItem(TimeSpan fromTime, TimeSpan toTime) {
      Slice = string.Format("{0}-{1}", fromTime, toTime);
    }

    /// <summary>
    /// The Count == 0 checks let the first entry set both Slowest and Fastest, since both start at
    /// 0.
    /// </summary>
    public void AddLogText(LogTextItem.LogTextInfo logTextInfo) {
      if (logTextInfo.TotalMs > Slowest || Count == 0)
        Slowest = logTextInfo.TotalMs;
      if (logTextInfo.TotalMs < Fastest || Count == 0)
        Fastest = logTextInfo.TotalMs;
      Count += 1;
      // Converts milliseconds to TimeSpan ticks at 10,000 per ms, e.g. 1.5 ms adds 15,000. The
      // cast drops any fraction of a tick.
      TotalTicks += (long)(logTextInfo.TotalMs * 10000);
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
