using System;

namespace Sessions
{
    /// <summary>
    /// Finds the trading sessions around a time. Times are OLE automation dates in the exchange's
    /// local time.
    /// </summary>
    public interface ISessionCalculator
    {
        /// <summary>
        /// How many sessions the caller shows.
        /// </summary>
        int SessionsVisible { get; set; }

        /// <summary>
        /// Start of the session holding the time, or of the next session when the market is shut.
        /// </summary>
        double CalcCurrentSessionOld(double dateTime);

        /// <summary>
        /// Start of the first session that begins after the time.
        /// </summary>
        double CalcNextSessionOld(double dateTime);

        /// <summary>
        /// End of the session holding the time, or of the next session when the market is shut.
        /// </summary>
        double CalcCurrentSessionEndDateOld(double dateTime);

        /// <summary>
        /// The session the time falls in; PostSessionEnded (the charts' Closed) from the close on:
        /// in the post-market session and when the market is shut.
        /// </summary>
        SessionType GetSessionTypeOld(double dateTime);

        /// <summary>
        /// The session kinds the exchange has, one bit each: 1 pre-market, 2 regular, 4 post-market.
        /// </summary>
        int GetSessionTypesAvailable();

        /// <summary>
        /// The session kinds shown (bits as in GetSessionTypesAvailable).
        /// </summary>
        int GetSessionTypesVisible();

        void SetSessionTypesVisible(int mask);

        /// <summary>
        /// visualX is the time itself when it lies in a shown session; otherwise, with cross, the
        /// start of the next shown session, and without it 0.
        /// </summary>
        void FitDateTimeIntoBarOld(double dateTime, bool cross, out double visualX);

        /// <summary>
        /// The time the given number of bars (of the calculator's period) after the time; negative
        /// counts go back. Daily bars step over weekends and holidays.
        /// </summary>
        double CalcDateFromPeriodOld(double dateTime, int periods);
    }

    /// <summary>
    /// Sessions of one exchange: each trading day has a pre-market, a regular and a post-market
    /// session. Weekends and the holidays of <see cref="PartialDaysAndHolidaysUSA"/> have none; on
    /// its shortened days the regular session closes at the day's closing minute and the
    /// post-market session starts there.
    /// </summary>
    public class SessionCalculator : ISessionCalculator
    {
        /// <summary>
        /// Chooses the newer calculator (<see cref="BaseUtils.Sessions2.Temp.SessionCalculator2"/>) for new calculators.
        /// </summary>
        public static bool UseNewCalculator { get; set; }

        // a holiday or weekend is looked past for at most this many days
        private const int MaxDaysSearched = 30;

        private readonly MarketSessions _sessions;

        private Period _period = Period.Minute;
        private int _periodCount = 1;

        protected internal SessionCalculator(MarketSessions sessions)
        {
            _sessions = sessions;
        }

        public int SessionsVisible { get; set; }

        /// <summary>
        /// The calculator of an exchange, or null when the manager does not know the exchange.
        /// Bars of the given period do not change where the sessions are.
        /// </summary>
        public static ISessionCalculator GetCalculator(MarketSessionsManager manager, string exchange, string symbolMask, Period period, int periodCount, int shift)
        {
            var sessions = manager?.GetSessions(exchange);
            if (sessions == null)
            {
                return null;
            }
            var calculator = UseNewCalculator ? new BaseUtils.Sessions2.Temp.SessionCalculator2(sessions) : new SessionCalculator(sessions);
            calculator._period = period;
            calculator._periodCount = Math.Max(1, periodCount);
            return calculator;
        }

        public int GetSessionTypesAvailable() => SessionBit(SessionType.PreSession) | SessionBit(SessionType.SessionStart) | SessionBit(SessionType.PostSessionStart);

        /// <summary>
        /// 0 (nothing chosen) shows every session.
        /// </summary>
        public int GetSessionTypesVisible() => SessionsVisible == 0 ? GetSessionTypesAvailable() : SessionsVisible & GetSessionTypesAvailable();

        public void SetSessionTypesVisible(int mask)
        {
            SessionsVisible = mask & GetSessionTypesAvailable();
        }

        public void FitDateTimeIntoBarOld(double dateTime, bool cross, out double visualX)
        {
            var time = DateTime.FromOADate(dateTime);
            var day = time.Date;
            for (int i = 0; i <= MaxDaysSearched; i++, day = day.AddDays(1))
            {
                foreach (var session in SessionsOf(day))
                {
                    if ((SessionBit(session.Type) & GetSessionTypesVisible()) == 0 || time >= session.End)
                    {
                        continue;
                    }
                    if (session.Start <= time)
                    {
                        visualX = dateTime;
                        return;
                    }
                    visualX = cross ? session.Start.ToOADate() : 0d;
                    return;
                }
            }
            visualX = 0d;
        }

        public double CalcDateFromPeriodOld(double dateTime, int periods)
        {
            var time = DateTime.FromOADate(dateTime);
            int step = Math.Sign(periods);
            switch (_period)
            {
                case Period.Day:
                case Period.Week:
                case Period.Month:
                    for (int n = Math.Abs(periods) * _periodCount; n > 0;)
                    {
                        time = time.AddDays(step);
                        if (SessionsOf(time.Date).Length > 0)
                        {
                            n--;
                        }
                    }
                    return time.ToOADate();
                case Period.Second:
                    return time.AddSeconds(periods * _periodCount).ToOADate();
                case Period.Hour:
                    return time.AddHours(periods * _periodCount).ToOADate();
                default:
                    return time.AddMinutes(periods * _periodCount).ToOADate();
            }
        }

        private static int SessionBit(SessionType type) => type switch
        {
            SessionType.PreSession => 1,
            SessionType.SessionStart => 2,
            SessionType.PostSessionStart => 4,
            _ => 0,
        };

        public double CalcCurrentSessionOld(double dateTime)
        {
            var time = DateTime.FromOADate(dateTime);
            return FindSession(time, true).Start.ToOADate();
        }

        public double CalcNextSessionOld(double dateTime)
        {
            var time = DateTime.FromOADate(dateTime);
            return FindSession(time, false).Start.ToOADate();
        }

        public double CalcCurrentSessionEndDateOld(double dateTime)
        {
            var time = DateTime.FromOADate(dateTime);
            return FindSession(time, true).End.ToOADate();
        }

        public SessionType GetSessionTypeOld(double dateTime)
        {
            var time = DateTime.FromOADate(dateTime);
            var session = FindSession(time, true);
            return session.Start <= time && session.Type != SessionType.PostSessionStart ? session.Type : SessionType.PostSessionEnded;
        }

        /// <summary>
        /// With <paramref name="holding"/> the session holding the time (start inclusive, end
        /// exclusive), else the first session starting after it; in both cases the first later
        /// session when none fits.
        /// </summary>
        private (DateTime Start, DateTime End, SessionType Type) FindSession(DateTime time, bool holding)
        {
            var day = time.Date;
            for (int i = 0; i <= MaxDaysSearched; i++, day = day.AddDays(1))
            {
                foreach (var session in SessionsOf(day))
                {
                    if (holding ? time < session.End : time < session.Start)
                    {
                        return session;
                    }
                }
            }
            throw new InvalidOperationException($"No trading session within {MaxDaysSearched} days after {time}");
        }

        private (DateTime Start, DateTime End, SessionType Type)[] SessionsOf(DateTime day)
        {
            if (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday)
            {
                return Array.Empty<(DateTime, DateTime, SessionType)>();
            }
            int endingMinutes = PartialDaysAndHolidaysUSA.GetEndingMinutes(day);
            if (endingMinutes == 0)
            {
                return Array.Empty<(DateTime, DateTime, SessionType)>();
            }
            var close = endingMinutes > 0 ? day.AddMinutes(endingMinutes) : day + _sessions.MarketClose;
            return new[]
            {
                (day + _sessions.PreMarketOpen, day + _sessions.MarketOpen, SessionType.PreSession),
                (day + _sessions.MarketOpen, close, SessionType.SessionStart),
                (close, day + _sessions.PostMarketClose, SessionType.PostSessionStart),
            };
        }
    }
}
