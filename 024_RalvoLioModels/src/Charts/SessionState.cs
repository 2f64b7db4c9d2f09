namespace RalvoLio.Models.Charts
{
    /// <summary>
    /// Possible state for sessions for intraday charts.
    /// </summary>
    public enum SessionState
    {
        /// <summary>
        /// Zero means all sessions.
        /// </summary>
        All = 0,
        OffHours = 1,
        RegularOnly = 2
    }
}
