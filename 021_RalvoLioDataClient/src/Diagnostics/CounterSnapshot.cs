namespace RalvoLio.DataClient.Diagnostics;

/// <summary>
/// The reading of one counter at a sweep: a meter instrument (per tag set) or a runtime event
/// counter. Histograms carry their count and sum since collection started, with Value their mean.
/// </summary>
public sealed record CounterSnapshot
{
    /// <summary>Source, instrument and tags joined; unique per series.</summary>
    public string Key { get; init; } = string.Empty;

    /// <summary>Meter or event source name.</summary>
    public string Source { get; init; } = string.Empty;

    public string InstrumentName { get; init; } = string.Empty;

    /// <summary>Tags as "name=value" pairs joined by commas; empty when the series has none.</summary>
    public string Tags { get; init; } = string.Empty;

    /// <summary>Counter, UpDownCounter, Gauge, Histogram, ObservableCounter, ... or the event counter kind.</summary>
    public string InstrumentType { get; init; } = string.Empty;

    public string Unit { get; init; } = string.Empty;

    public string Description { get; init; } = string.Empty;

    public double Value { get; init; }

    public long Count { get; init; }

    public double Sum { get; init; }

    public double Min { get; init; }

    public double Max { get; init; }

    public bool IsHistogram { get; init; }

    /// <summary>The value is a running total (counters); a rate comes from two readings.</summary>
    public bool IsCumulative { get; init; }

    /// <summary>The value is already an amount per interval (incrementing event counters).</summary>
    public bool IsRate { get; init; }
}
