namespace obmeno.hkex.ams
{
    /// <summary>How gateway messages are throttled and where they are sent.</summary>
    public class AMSConstants
    {
        public enum Throttle
        {
            NotApply,
            Rate,
            Turnaround,
            Free
        }

        public enum SendDestination
        {
            NoDestination,
            Host,
            OG,
            ORS,
            BSS
        }
    }
}
