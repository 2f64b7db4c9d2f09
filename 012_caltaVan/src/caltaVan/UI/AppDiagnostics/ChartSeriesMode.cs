namespace caltaVan.UI.AppDiagnostics;

/// <summary>
/// How the diagnostic chart converts each metric's raw per-sample values into
/// the plotted series.
/// </summary>
public enum ChartSeriesMode : int
{
    /// <summary>
    /// Value plots the raw samples; Rate and IntervalMean derive the series from them per the
    /// modes' names.
    /// </summary>
    Value,
    Rate,
    IntervalMean,
}
