namespace RalvoLio.DataClient.SessionManager
{
    /// <summary>
    /// Selects which upcoming session boundary a time-remaining value is measured to.
    /// </summary>
    public enum RelativeTimeType
    {
        /// <summary>
        /// The time to the next event with the 'pre' session
        /// </summary>
        TimeToNextPreSession,
        /// <summary>
        /// The time to the next official open.
        /// </summary>
        TimeToNextOfficialOpen,
        /// <summary>
        /// The time to the next official close.
        /// </summary>
        TimeToNextOfficeClose,
        /// <summary>
        /// The time to the next close with the 'post' session
        /// </summary>
        TimeToNextPostSessionClose,
    }
}
