namespace Sessions.Scheduling
{
    /// <summary>
    /// Fixed times the schedules use.
    /// </summary>
    public static class DefaultSchedule
    {
        /// <summary>
        /// The time that stands for "no time yet": OLE automation date 0 (30 December 1899), which a
        /// set of bars reports as its last bar time while it holds no bar.
        /// </summary>
        public const double FarPastOATime = 0d;
    }
}
