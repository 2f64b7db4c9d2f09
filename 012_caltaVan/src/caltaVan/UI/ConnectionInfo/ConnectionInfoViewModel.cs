/*
 * Turns connection metrics into display-ready text, a status brush and normalized chart points
 * that a WPF view binds to. Callers push each update through either ApplySnapshot overload; the
 * snapshot overload just forwards to the parameter overload. That overload formats the live
 * values, refreshes the server and delay text, and rebuilds two time-aligned series, for speed and
 * for receive/transmit time, over the selected DisplayPeriod. Changing DisplayPeriod updates the
 * period label and time-axis text at once, but the chart points only follow on the next snapshot.
 */
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;

namespace caltaVan.UI.ConnectionInfo;

public partial class ConnectionInfoViewModel : ObservableObject
{
    /// <summary>
    /// Holds every value of the period enum, in declaration order.
    /// </summary>
    public IReadOnlyList<ConnectionInfoDisplayPeriod> AvailablePeriods { get; } =
        Enum.GetValues<ConnectionInfoDisplayPeriod>();

    /// <summary>
    /// Each [ObservableProperty] field makes the toolkit generate a public property with change
    /// notification, so this field is bound as Status.
    /// </summary>
    [ObservableProperty]
    private ConnectionInfoStatus _status;

    [ObservableProperty]
    private string _statusText = "Disconnected";

    [ObservableProperty]
    private Brush _statusBrush = Brushes.IndianRed;

    [ObservableProperty]
    private string _currentSpeedText = "0.00 kbps";

    [ObservableProperty]
    private string _currentRxTxTimeText = "0.000 s";

    [ObservableProperty]
    private string _msgsInText = "0";

    [ObservableProperty]
    private string _msgsOutText = "0";

    [ObservableProperty]
    private string _totalMegabytesText = "0.00 MB";

    [ObservableProperty]
    private string _serverText = "—";

    [ObservableProperty]
    private string _dataDelayText = "—";

    [ObservableProperty]
    private string _level1SubsText = "0";

    [ObservableProperty]
    private string _level2SubsText = "0";

    [ObservableProperty]
    private ConnectionInfoDisplayPeriod _displayPeriod = ConnectionInfoDisplayPeriod.OneMinute;

    [ObservableProperty]
    private string _speedAxisMinText = "0 kbps";

    [ObservableProperty]
    private string _speedAxisMidText = "0 kbps";

    [ObservableProperty]
    private string _speedAxisMaxText = "0 kbps";

    [ObservableProperty]
    private string _rxTxTimeAxisMinText = "0 s";

    [ObservableProperty]
    private string _rxTxTimeAxisMidText = "0 s";

    [ObservableProperty]
    private string _rxTxTimeAxisMaxText = "0 s";

    /// <summary>
    /// Both chart arrays stay null until the first ApplySnapshot, or when the display period is not
    /// positive.
    /// </summary>
    [ObservableProperty]
    private ConnectionInfoChartPoint[] _speedChartPoints;

    [ObservableProperty]
    private ConnectionInfoChartPoint[] _rxTxTimeChartPoints;

    [ObservableProperty]
    private string _timeAxisStartText = string.Empty;

    [ObservableProperty]
    private string _timeAxisMidText = string.Empty;

    [ObservableProperty]
    private string _timeAxisEndText = "now";

    /// <summary>
    /// Starts in step with the OneMinute default of DisplayPeriod, so the label is right before any
    /// snapshot arrives.
    /// </summary>
    [ObservableProperty]
    private string _chartPeriodLabel = ConnectionInfoDisplayPeriod.OneMinute.ToDisplayString();

    private bool _isPinned;

    public bool IsPinned
    {
        get => _isPinned;
        // SetProperty raises PropertyChanged only when the value actually changes.
        set => SetProperty(ref _isPinned, value);
    }

    public void ApplySnapshot(
        ConnectionInfoMetricsSnapshot snapshot,
        IReadOnlyList<ConnectionInfoMetricsSample> samples)
    {
        ApplySnapshot(
            snapshot.Status,
            snapshot.StatusText,
            snapshot.SpeedKbps,
            snapshot.RxTxTimeSeconds,
            snapshot.MsgsIn,
            snapshot.MsgsOut,
            snapshot.TotalMegabytes,
            snapshot.ServerHostName,
            snapshot.EstimatedDelay,
            snapshot.Connected,
            snapshot.Level1Subs,
            snapshot.Level2Subs,
            samples);
    }

    public void ApplySnapshot(
        ConnectionInfoStatus status,
        string statusText,
        double speedKbps,
        double rxTxTimeSeconds,
        long msgsIn,
        long msgsOut,
        double totalMegabytes,
        string serverHostName,
        TimeSpan estimatedDataDelay,
        bool connected,
        int level1Subs,
        int level2Subs,
        IReadOnlyList<ConnectionInfoMetricsSample> samples)
    {
        Status = status;
        StatusText = statusText;
        StatusBrush = ConnectionInfoBrushes.ForStatus(status);
        CurrentSpeedText = $"{speedKbps:0.00} kbps";
        CurrentRxTxTimeText = $"{rxTxTimeSeconds:F3} s";
        MsgsInText = msgsIn.ToString("N0");
        MsgsOutText = msgsOut.ToString("N0");
        TotalMegabytesText = $"{totalMegabytes:F2} MB";
        // Rewritten on every snapshot, so the label stays right even if DisplayPeriod was set
        // without the change hook running.
        ChartPeriodLabel = DisplayPeriod.ToDisplayString();
        Level1SubsText = level1Subs.ToString("N0");
        Level2SubsText = level2Subs.ToString("N0");
        UpdateTimeAxisLabels();
        UpdateServerInfo(serverHostName, estimatedDataDelay, connected);

        var displayPeriod = DisplayPeriod.ToTimeSpan();
        var (speedPoints, speedMin, speedMid, speedMax) = BuildTimeAlignedSeries(
            samples,
            s => s.SpeedKbps,
            speedKbps,
            v => $"{v:0.00} kbps",
            displayPeriod);
        var (rxTxPoints, rxTxMin, rxTxMid, rxTxMax) = BuildTimeAlignedSeries(
            samples,
            s => s.RxTxTimeSeconds,
            rxTxTimeSeconds,
            v => $"{v:F3} s",
            displayPeriod);

        SpeedAxisMinText = speedMin;
        SpeedAxisMidText = speedMid;
        SpeedAxisMaxText = speedMax;
        RxTxTimeAxisMinText = rxTxMin;
        RxTxTimeAxisMidText = rxTxMid;
        RxTxTimeAxisMaxText = rxTxMax;
        SpeedChartPoints = speedPoints;
        RxTxTimeChartPoints = rxTxPoints;
    }

    partial void OnDisplayPeriodChanged(ConnectionInfoDisplayPeriod value)
    {
        ChartPeriodLabel = value.ToDisplayString();
        UpdateTimeAxisLabels();
    }

    private void UpdateTimeAxisLabels()
    {
        // Casts the enum's underlying number and uses it as a minute count. The middle label
        // halves it with integer division, so a value of 10 yields "-5m" and 5 yields "-2m". The
        // value 1 is special-cased to "-30s" because halving would give "-0m".
        var minutes = (int)DisplayPeriod;
        TimeAxisStartText = $"-{minutes}m";
        TimeAxisMidText = minutes switch
        {
            1 => "-30s",
            30 => "-15m",
            _ => $"-{minutes / 2}m"
        };
        TimeAxisEndText = "now";
    }

    private void UpdateServerInfo(string serverHostName, TimeSpan estimatedDataDelay, bool connected)
    {
        // When disconnected, both fields show a dash whatever host or delay was passed.
        if (!connected)
        {
            ServerText = "—";
            DataDelayText = "—";
            return;
        }

        var serverDisplayName = ConnectionInfoServerFormatter.FormatDisplayName(serverHostName);
        ServerText = string.IsNullOrEmpty(serverDisplayName) ? "—" : serverDisplayName;
        // A delay of exactly zero counts as unknown and shows a dash instead of "0.000 s".
        DataDelayText = estimatedDataDelay == TimeSpan.Zero
            ? "—"
            : $"{estimatedDataDelay.TotalSeconds:F3} s";
    }

    /// <summary>
    /// Maps history + live sample into X∈[0,1] (oldest → now), Y∈[0,1] (0 → max in window).
    /// </summary>
    private static ChartSeries BuildTimeAlignedSeries(
        IReadOnlyList<ConnectionInfoMetricsSample> samples,
        Func<ConnectionInfoMetricsSample, double> valueSelector,
        double currentValue,
        Func<double, string> format,
        TimeSpan displayPeriod)
    {
        // The window ends at the current UTC clock reading, so the same samples move left on each
        // call. Sample timestamps must be UTC to line up.
        var nowUtc = DateTime.UtcNow;
        var windowStart = nowUtc - displayPeriod;
        var windowMs = displayPeriod.TotalMilliseconds;
        // A zero or negative period leaves no width to scale X by. The empty series has null
        // points and all three labels show format(0).
        if (windowMs <= 0)
        {
            return ChartSeries.Empty(format);
        }

        // Both lists get one extra slot for the live value appended after the loop.
        var yValues = new List<double>(samples.Count + 1);
        var points = new List<ConnectionInfoChartPoint>(samples.Count + 1);

        foreach (var sample in samples)
        {
            var timestamp = sample.TimestampUtc;
            // Samples outside [now - period, now] are dropped, future timestamps included.
            if (timestamp < windowStart || timestamp > nowUtc)
            {
                continue;
            }

            var value = valueSelector(sample);
            yValues.Add(value);
            points.Add(new ConnectionInfoChartPoint
            {
                X = (timestamp - windowStart).TotalMilliseconds / windowMs,
                Y = value
            });
        }

        // The live value always counts toward the maximum. A sample overwritten just below still
        // counts too, because its value is already in yValues.
        yValues.Add(currentValue);
        // A last sample in the final 2% of the window is replaced by the live point at X = 1
        // rather than drawn right beside it. In a 60 000 ms window, a sample 500 ms old has X ≈
        // 0.9917 and gets replaced.
        if (points.Count > 0 && points[^1].X >= 0.98)
        {
            points[^1] = new ConnectionInfoChartPoint { X = 1, Y = currentValue };
        }
        else
        {
            points.Add(new ConnectionInfoChartPoint { X = 1, Y = currentValue });
        }

        // If only the live point is left, a copy at X = 0 draws a flat line across the window
        // instead of a single dot.
        if (points.Count == 1)
        {
            points.Insert(0, new ConnectionInfoChartPoint { X = 0, Y = currentValue });
        }

        var maxValue = yValues.Max();
        // If the maximum is zero or negative, the divisor becomes 1 and every Y is forced to 0,
        // which avoids dividing by zero.
        var yRange = maxValue > 0 ? maxValue : 1;
        // Scales Y so that the largest value maps to 1. With values 20 and 40 kbps, the Y values
        // become 0.5 and 1.
        for (var index = 0; index < points.Count; index++)
        {
            var point = points[index];
            points[index] = new ConnectionInfoChartPoint
            {
                X = point.X,
                Y = maxValue > 0 ? point.Y / yRange : 0
            };
        }

        // The axis labels match that scale. For a 40 kbps maximum they read "0.00 kbps", "20.00
        // kbps" and "40.00 kbps"; with no positive value they read 0, half of 1 and 1 in the
        // chosen format.
        return new ChartSeries(
            points.ToArray(),
            format(0),
            format(yRange / 2),
            format(yRange));
    }

    /// <summary>
    /// A positional record, so ApplySnapshot can unpack it straight into a four-part tuple.
    /// </summary>
    private sealed record ChartSeries(
        ConnectionInfoChartPoint[] Points,
        string MinLabel,
        string MidLabel,
        string MaxLabel)
    {
        public static ChartSeries Empty(Func<double, string> format) =>
            new(null, format(0), format(0), format(0));
    }
}
