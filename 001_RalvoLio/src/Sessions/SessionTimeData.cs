using System;

namespace Sessions
{
    /// <summary>
    /// Where the market day stands at a moment: the session in force and the next one with its
    /// start time.
    /// </summary>
    public interface ISessionTimeData
    {
        bool Connected { get; }
        DateTime CurrentTime { get; }
        SessionType CurrentSession { get; }
        SessionType NextSession { get; }
        DateTime NextSessionTime { get; }
    }

    public struct SessionTimeData : ISessionTimeData
    {
        /// <summary>
        /// No time known: not connected, no session.
        /// </summary>
        public static SessionTimeData Default => new SessionTimeData
        {
            Connected = false,
            CurrentTime = DateTime.MinValue,
            CurrentSession = SessionType.None,
            NextSession = SessionType.None,
            NextSessionTime = DateTime.MinValue,
        };

        public bool Connected { get; set; }
        public DateTime CurrentTime { get; set; }
        public SessionType CurrentSession { get; set; }
        public SessionType NextSession { get; set; }
        public DateTime NextSessionTime { get; set; }

        /// <summary>
        /// How long until the next session starts, counted from <see cref="CurrentTime"/>. Both are
        /// Eastern (server) times, so a daylight-saving change between them adds or takes its hour.
        /// </summary>
        public TimeSpan TimeToNextSession => NextSessionTime - CurrentTime
            - (BaseUtils.TimeConstants.EasternTimeZone.GetUtcOffset(NextSessionTime) - BaseUtils.TimeConstants.EasternTimeZone.GetUtcOffset(CurrentTime));
    }
}
