namespace caltaVan.UI.AppDiagnostics;

/// <summary>
/// A named chart panel and the counter series drawn in it.
///
/// Definitions are the persisted shape, so they are plain data with no WPF or
/// chart references.
/// </summary>
public sealed class ChartPanelDefinition
{
    /// <summary>
    /// Empty by default, so a definition read without a title still holds a non-null string.
    /// </summary>
    public string Title { get; set; } = string.Empty;

    /// <summary>Fixed Y-axis range. Null means auto-scale — fine for unbounded counters,
    /// hostile for ratios or gauges with a known ceiling.</summary>
    public double? YMin { get; set; }

    /// <summary>
    /// Paired with YMin; the range is pinned only when both are set and YMax is above YMin.
    /// </summary>
    public double? YMax { get; set; }

    public List<ChartSeriesDefinition> Series { get; set; } = [];
}

/// <summary>One counter line in a panel. The color is stored as a string, so a
/// definition carries no WPF types.</summary>
public sealed class ChartSeriesDefinition
{
    public string CounterKey { get; set; } = string.Empty;

    public string Name { get; set; } = string.Empty;

    public ChartSeriesMode Mode { get; set; }

    /// <summary>
    /// Null or unparseable text makes the panel pick the first free palette colour when the series
    /// is rebuilt.
    /// </summary>
    public string? Color { get; set; }
}
