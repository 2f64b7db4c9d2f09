/*
 * Defines three display row types. NotificationItem holds one notification line, and
 * PotentialDeadLockItem holds a thread's first and last times with a remaining count.
 * ThreadTimeItem holds per-thread time totals. They hold values only, except that ThreadTimeItem
 * derives an average from TimeSpent and EntryExitCnt.
 */
using BaseUtils.Visuals;
using System;

namespace RalvoLio.Logging.Viewer.Items {
  [SupportsVisual]
  public class NotificationItem {
    public NotificationItem(PerfLoggingLoaderBase loader, bool isUtcTime, int threadId, TimeSpan utcTime, string notification, string name, string value, string data) {
      ThreadId = threadId;
      // Time gets loader.LocalTimeOffset added only when isUtcTime is false; loader is not read
      // otherwise.
      Time = isUtcTime ? utcTime : utcTime.Add(loader.LocalTimeOffset);
      Notification = notification;
      Name = name;
      Value = value;
      Data = data;
    }
    
    [VisualField("Thread ID", FormatType.Integer, true, 30)]
    public int ThreadId { get; }
    [VisualField("Time", FormatType.DayTime, true, 60)]
    public TimeSpan Time { get; set; }
    [VisualField("Notification", FormatType.General, true, 300)]
    public string Notification { get; set; }
    [VisualField("Name", FormatType.General, true, 300)]
    public string Name { get; set; }
    [VisualField("Value", FormatType.General, true, 300)]
    public string Value { get; set; }
    [VisualField("Data", FormatType.General, true, 300)]
    public string Data { get; set; }
  }

  [SupportsVisual]
  public class PotentialDeadLockItem {
    /// <summary>
    /// CountLeft is fixed at construction because its setter is private, while FirstTime and
    /// LastTime stay settable.
    /// </summary>
    public PotentialDeadLockItem(int threadId, int countLeft, TimeSpan firstTime, TimeSpan lastTime) {
      ThreadId = threadId;
      CountLeft = countLeft;
      FirstTime = firstTime;
      LastTime = lastTime;
    }

    [VisualField("Thread ID", FormatType.Integer, true, 30)]
    public int ThreadId { get; }
    [VisualField("Count Left", FormatType.Integer, true, 30)]
    public int CountLeft { get; private set; }
    [VisualField("First Time", FormatType.DayTime, true, 60)]
    public TimeSpan FirstTime { get; set; }
    [VisualField("Last Time", FormatType.DayTime, true, 60)]
    public TimeSpan LastTime { get; set; }
  }
  [SupportsVisual]
  public class ThreadTimeItem {
    /// <summary>
    /// TimeSpent, EntryExitCnt and LastTime start at their defaults and change only through their
    /// public setters.
    /// </summary>
    public ThreadTimeItem(int threadId, TimeSpan firstTime) {
      ThreadId = threadId;
      FirstTime = firstTime;
    }

    [VisualField("Thread ID", FormatType.Integer, true, 30)]
    public int ThreadId { get; }
    [VisualField("Time Spent", FormatType.DayTime, true, 60)]
    public TimeSpan TimeSpent { get; set; }
    /// <summary>
    /// Divides TimeSpent ticks by EntryExitCnt, e.g. 30 ms over 3 entries gives 10 ms. A zero count
    /// returns TimeSpan.Zero rather than dividing.
    /// </summary>
    [VisualField("Time Avg", FormatType.DayTime, true, 60)]
    public TimeSpan TimeAvg => EntryExitCnt == 0 ? TimeSpan.Zero : new TimeSpan(TimeSpent.Ticks / EntryExitCnt);

    [VisualField("Entry/Exit Cnt", FormatType.Integer, true, 30)]
    public int EntryExitCnt { get; set; }
    [VisualField("First Time", FormatType.DayTime, true, 60)]
    public TimeSpan FirstTime { get; set; }
    [VisualField("Last Time", FormatType.DayTime, true, 60)]
    public TimeSpan LastTime { get; set; }
  }
}
