using System.Collections.ObjectModel;
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;

using RalvoLio.DataClient.Diagnostics;

namespace caltaVan.UI.AppDiagnostics;

/// <summary>
/// Maintains one counter series for the diagnostics dashboard.
///
/// Keeps the previous reading so rate and histogram-mean modes can compute
/// deltas instead of plotting cumulative totals.
/// </summary>
/// <param name="name">Optional legend name. Empty displays the counter key.</param>
/// <param name="mode">Transform applied to daemon snapshots before plotting.</param>
/// <param name="brush">Stroke color assigned from the chart palette.</param>
public sealed partial class ChartSeriesViewModel : ObservableObject
{
    // How long points are kept on a series.
    public static readonly TimeSpan Retention = TimeSpan.FromMinutes(30);

    /// <summary>
    /// The order here is the order the mode picker lists.
    /// </summary>
    private static readonly ChartSeriesMode[] s_modes =
    [
        ChartSeriesMode.Value,
        ChartSeriesMode.Rate,
        ChartSeriesMode.IntervalMean,
    ];

    private bool _hasPrevious;
    private DateTime _previousUtc;
    private double _previousValue;
    private long _previousCount;
    private double _previousSum;

    [ObservableProperty] private string _name;
    [ObservableProperty] private ChartSeriesMode _mode;
    [ObservableProperty] private SolidColorBrush _brush;
    [ObservableProperty] private ObservableCollection<ChartPointViewModel> _points = [];
    [ObservableProperty] private string _lastValueText = "—";

    public ChartSeriesViewModel(string counterKey, string name, ChartSeriesMode mode, SolidColorBrush brush)
    {
        CounterKey = counterKey;
        _name = name;
        _mode = mode;
        _brush = brush;
    }

    public string CounterKey { get; }

    public IReadOnlyList<ChartSeriesMode> AvailableModes => s_modes;

    /// <summary>Loads the daemon's recent history before live polling starts.</summary>
    public void Backfill(IReadOnlyList<TimedValue> history)
    {
        var mapped = new List<ChartPointViewModel>(history.Count);
        foreach (var sample in history)
            mapped.Add(new ChartPointViewModel(sample.TimestampUtc.ToLocalTime(), sample.Value));

        // Replace the collection once per backfill rather than adding point by point.
        Points = new ObservableCollection<ChartPointViewModel>(mapped);

        if (history.Count > 0)
            LastValueText = FormatValue(history[^1].Value);
    }

    /// <summary>Applies the current mode and records a plottable point when the sample
    /// yields a value.</summary>
    /// <remarks>
    /// Rate mode returns null until it has two readings. Histogram modes also return null
    /// until they see a later sample with more observations, so mean duration is never
    /// plotted from cumulative histogram totals.
    /// </remarks>
    public void AddReading(DateTime utcNow, CounterSnapshot snapshot)
    {
        var value = Mode switch
        {
            ChartSeriesMode.Rate => ComputeRate(utcNow, snapshot.Value),
            ChartSeriesMode.IntervalMean => ComputeIntervalMean(snapshot),
            _ => (double?)snapshot.Value,
        };

        // The reading is recorded even when no point is plotted, so the first Rate or IntervalMean
        // reading only primes the deltas.
        _hasPrevious = true;
        _previousUtc = utcNow;
        _previousValue = snapshot.Value;
        _previousCount = snapshot.Count;
        _previousSum = snapshot.Sum;

        if (value.HasValue)
            AddPoint(utcNow, value.Value);
    }

    public void AddPoint(DateTime utcNow, double value)
    {
        // NaN or infinity would break axis scaling, so such values are dropped without touching
        // LastValueText.
        if (double.IsNaN(value) || double.IsInfinity(value))
            return;

        // Add one at a time so each tick is an incremental change to the series.
        Points.Add(new ChartPointViewModel(utcNow.ToLocalTime(), value));
        LastValueText = FormatValue(value);
    }

    /// <summary>Drops point models outside the retention window.</summary>
    public void Trim(DateTime utcNow)
    {
        // Points hold local times, so the UTC cutoff is converted before comparing; for example,
        // at 12:30 UTC the cutoff is 12:00 UTC in local time.
        var cutoffLocal = (utcNow - Retention).ToLocalTime();
        // Removing from the front assumes points are in time order, oldest first.
        while (Points.Count > 0 && Points[0].Time < cutoffLocal)
            Points.RemoveAt(0);
    }

    public ChartSeriesDefinition ToDefinition() => new()
    {
        CounterKey = CounterKey,
        Name = Name,
        Mode = Mode,
        Color = Brush.Color.ToString(),
    };

    partial void OnModeChanged(ChartSeriesMode value)
    {
        // Earlier points and readings belong to the previous mode.
        _hasPrevious = false;
        // A new collection replaces the old one, so the chart rebinds once rather than receiving a
        // removal for each point.
        Points = [];
        LastValueText = "—";
    }

    private double? ComputeRate(DateTime utcNow, double value)
    {
        if (!_hasPrevious)
            return null;

        var seconds = (utcNow - _previousUtc).TotalSeconds;
        if (seconds <= 0)
            return null;

        // Units per second; for example, 100 to 160 over 30 s gives 2.
        return (value - _previousValue) / seconds;
    }

    private double? ComputeIntervalMean(CounterSnapshot snapshot)
    {
        // Histogram snapshots carry a cumulative count and sum; the mean over the
        // interval comes from their deltas.
        if (!snapshot.IsHistogram)
            return snapshot.Value;

        if (!_hasPrevious)
            return null;

        var intervalCount = snapshot.Count - _previousCount;
        // No new observations, or a count that went down, gives no point instead of a division by
        // zero or a negative mean.
        if (intervalCount <= 0)
            return null;

        // For example, count 10 to 14 and sum 50 to 90 gives a mean of 40 / 4 = 10.
        return (snapshot.Sum - _previousSum) / intervalCount;
    }

    private static string FormatValue(double value) =>
        Math.Abs(value) >= 1000 ? value.ToString("#,0") : value.ToString("0.###");
}
