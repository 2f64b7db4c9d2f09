namespace caltaVan.UI.ConnectionInfo;

/// <summary>
/// Selectable lookback window for the connection dashboard, in minutes.
/// </summary>
public enum ConnectionInfoDisplayPeriod
{
    /// <summary>
    /// Each value equals its length in minutes, so a member can be cast to int to get the minute
    /// count, for example FifteenMinutes gives 15.
    /// </summary>
    OneMinute = 1,
    FiveMinutes = 5,
    FifteenMinutes = 15,
    ThirtyMinutes = 30,
}
