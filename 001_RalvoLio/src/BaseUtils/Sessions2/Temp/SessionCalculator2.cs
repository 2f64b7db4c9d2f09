using Sessions;

namespace BaseUtils.Sessions2.Temp
{
    /// <summary>
    /// The calculator made while <see cref="SessionCalculator.UseNewCalculator"/> is on; the
    /// charts draw with their newer path when their bars come from one.
    /// </summary>
    public class SessionCalculator2 : SessionCalculator
    {
        public SessionCalculator2(MarketSessions sessions) : base(sessions)
        {
        }
    }
}
