namespace RalvoLio.Models.Charts
{
    /// <summary>
    /// Possible interval enum for daily and intraday charts.
    /// </summary>
    public enum BaseChartInterval
    {
        /// <summary>
        /// Values are milliseconds, e.g. 15 × 60 × 1000 = 900000. Daily has no period, so it is 0.
        /// </summary>
        FifteenMinutes = 900000,
        FiveMinutes = 300000,
        OneMinute = 60000,
        FifteenSeconds = 15000,
        FiveSeconds = 5000,
        Daily = 0
    }
}
