/*
 * Turns one telemetry snapshot into display rows: the constructor copies the identity fields once,
 * and each Update call swaps in the new snapshot, reformats ValueText and may refresh RateText.
 * Cumulative snapshots get a per-second rate from the difference to the previous Update, rate
 * snapshots show their own value, and other kinds leave RateText unchanged. Formatting chooses
 * between histogram summaries, rounded counters, byte units and plain numbers.
 */
using System;
using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using RalvoLio.DataClient.Diagnostics;

namespace caltaVan.UI.AppDiagnostics;

/// <summary>
/// Row/series backing one telemetry instrument.
/// </summary>
public sealed partial class CounterRowViewModel : ObservableObject
{
    [ObservableProperty] private string _valueText = string.Empty;
    [ObservableProperty] private string _rateText = string.Empty;

    // Consecutive-sample state for cumulative counters, used to compute a per-second rate.
    private bool _hasPrevious;
    private DateTime _previousUtc;
    private double _previousValue;

    public CounterRowViewModel(CounterSnapshot snapshot)
    {
        Snapshot = snapshot;
        Key = snapshot.Key;
        Source = snapshot.Source;
        InstrumentName = snapshot.InstrumentName;
        Tags = snapshot.Tags;
        InstrumentType = snapshot.InstrumentType;
        Unit = snapshot.Unit;
        Description = snapshot.Description;
    }

    public string Key { get; }
    public string Source { get; }
    public string InstrumentName { get; }
    public string Tags { get; }
    public string InstrumentType { get; }
    public string Unit { get; }
    public string Description { get; }

    public CounterSnapshot Snapshot { get; private set; }

    /// <summary>
    /// For example, InstrumentName "requests" with Tags "a=1" gives "requests [a=1]"; empty Tags
    /// gives just "requests".
    /// </summary>
    public string SeriesName =>
        Tags.Length > 0 ? $"{InstrumentName} [{Tags}]" : InstrumentName;

    public void Update(CounterSnapshot snapshot, DateTime utcNow)
    {
        Snapshot = snapshot;
        ValueText = FormatValue(snapshot);

        if (snapshot.IsCumulative)
        {
            // The first cumulative Update only records a baseline, so RateText stays empty until
            // the second call.
            if (_hasPrevious)
            {
                var seconds = (utcNow - _previousUtc).TotalSeconds;
                // A zero or negative interval skips the rate rather than divide by it, but the
                // baseline below is still replaced. Example: 100 at t=0 then 160 at t=2 gives
                // (160-100)/2 = 30.
                if (seconds > 0)
                {
                    RateText = FormatNumber((snapshot.Value - _previousValue) / seconds, snapshot.Unit);
                }
            }

            _hasPrevious = true;
            _previousUtc = utcNow;
            _previousValue = snapshot.Value;
        }
        else if (snapshot.IsRate)
        {
            RateText = FormatNumber(snapshot.Value, snapshot.Unit);
        }
    }

    private static string FormatValue(CounterSnapshot snapshot)
    {
        if (snapshot.IsHistogram)
        {
            // For histograms, Value is shown as the mean.
            return snapshot.Count == 0
                ? "count=0"
                : $"count={snapshot.Count}  mean={snapshot.Value:F2}  min={snapshot.Min:F2}  max={snapshot.Max:F2}";
        }

        return snapshot.InstrumentType is "Counter" or "UpDownCounter"
            ? FormatNumber(Math.Round(snapshot.Value), snapshot.Unit)
            : FormatNumber(snapshot.Value, snapshot.Unit);
    }

    private static string FormatNumber(double value, string unit)
    {
        if (unit is "By" or "B")
        {
            return FormatBytes(value);
        }

        // With comma grouping, 1234.5 shows as "1,235" and 12.34567 as "12.346".
        return Math.Abs(value) >= 1000
            ? value.ToString("#,0", CultureInfo.CurrentCulture)
            : value.ToString("0.###", CultureInfo.CurrentCulture);
    }

    private static string FormatBytes(double bytes)
    {
        // Thresholds test the magnitude so negative byte rates get the same units; 1536 gives
        // "1.50 KB".
        var magnitude = Math.Abs(bytes);
        if (magnitude >= 1024d * 1024 * 1024)
        {
            return $"{bytes / (1024d * 1024 * 1024):0.00} GB";
        }

        if (magnitude >= 1024d * 1024)
        {
            return $"{bytes / (1024d * 1024):0.00} MB";
        }

        if (magnitude >= 1024)
        {
            return $"{bytes / 1024d:0.00} KB";
        }

        return $"{bytes:0} B";
    }
}
