/*
 * Holds one parsed log line as a display row. The constructor stores the raw fields and derives
 * the shown DateTime from the UTC time. Customer, account and track ID are read through an
 * optional TrackerItem. The VisualField attributes mark which properties appear as columns and how
 * they are formatted; JsonLineText and Tracker carry no such attribute.
 */
using System;
using System.Drawing;
using BaseUtils;
using BaseUtils.Visuals;

namespace RalvoLio.Logging.Viewer.Items {
  [SupportsVisual]
  public class LogItem {
    public LogItem(PerfLoggingLoaderBase loader, bool isUtcTime, DateTime utcTime, int threadId, int indent, string name, string value, string data, string jsonLineText, string host = null, string app = null) {
      Indent = indent;
      UtcTime = utcTime;
      // UtcTime keeps the unshifted value, and DateTime adds loader.LocalTimeOffset only when
      // isUtcTime is false. Loader is read only in that branch, so it may be null when isUtcTime
      // is true.
      DateTime = isUtcTime ? utcTime : utcTime.Add(loader.LocalTimeOffset);
      ThreadID = threadId;
      Name = name;
      Value = value;
      Data = data;
      JsonLineText = jsonLineText;
      Host = host;
      App = app;
    }

    /// <summary>
    /// Tracker may stay null; the CustomerId, Account and TrackIdStr getters then return an empty
    /// string instead of reading it.
    /// </summary>
    public TrackerItem Tracker { get; set; }

    [VisualField("BackColor", FormatType.General, false, 25)]
    public Color BackColor { get; set; } = Color.Empty;

    [VisualField("Indent", FormatType.Integer, canEdit: false, visualIndex: 10)]
    public int Indent { get; }

    [VisualField("UtcTime", FormatType.DayTime, canEdit: false, visualIndex: 60)]
    public DateTime UtcTime { get; }

    [VisualField("Ms+", FormatType.Number, 3, false, 60)]
    public double MsPlus { get; set; }
    
    [VisualField("Date", FormatType.DateYearMonthDay, canEdit: true, visualIndex: 60)]
    public DateTime DateTime { get; }

    /// <summary>
    /// Derived from DateTime, so it follows the local offset when one was applied; e.g. 23:30 UTC
    /// with a +2 h offset shows 01:30, because Add rolls into the next day.
    /// </summary>
    [VisualField("Time", FormatType.DayTime, canEdit: true, visualIndex: 60)]
    public TimeSpan Time => DateTime.TimeOfDay;

    [VisualField("Elapsed", FormatType.DayTime, canEdit: true, visualIndex: 60)]
    public TimeSpan Elapsed { get; set; }

    [VisualField("LastExitTime", FormatType.DayTime, canEdit: false, visualIndex: 60)]
    public TimeSpan LastExitTime { get; set; }

    [VisualField("Host", FormatType.General, true, visualIndex: 100)]
    public string Host { get; set; }

    [VisualField("App", FormatType.General, true, visualIndex: 100)]
    public string App { get; set; }

    [VisualField("CustId", FormatType.General, canEdit: true, visualIndex: 100)]
    public string CustomerId { get { if (Tracker == null) return String.Empty; else return Tracker.CustomerId; } }

    [VisualField("Account", FormatType.General, canEdit: true, visualIndex: 100)]
    public string Account { get { if (Tracker == null) return String.Empty; else return Tracker.Account; } }

    [VisualField("TrackId", FormatType.General, canEdit: true, visualIndex: 100)]
    public string TrackIdStr { get { if (Tracker == null) return String.Empty; else return Tracker.TrackId; } }

    [VisualField("Thread", FormatType.Integer, canEdit: true, visualIndex: 30)]
    public int ThreadID { get; }

    [VisualField("Name", FormatType.General, canEdit: true, visualIndex: 80)]
    public string Name { get; }

    [VisualField("Value", FormatType.General, canEdit: true, visualIndex: 90)]
    public string Value { get; }

    [VisualField("Data", FormatType.General, canEdit: true, visualIndex: 400), GroupSummary, Summary]
    public string Data { get; set; }

    public string JsonLineText { get; set; }
  }
}
