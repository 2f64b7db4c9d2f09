/*
 * Computes one date's session boundaries once from a session calculator and maps a time on that
 * date to the current and next session. The constructor chains calculator calls on OLE Automation
 * dates, each call starting from the previous result, and then converts every value back with
 * ToDate. SessionTimeAt tests the time against those boundaries in ascending order. Because this
 * is a struct with read-only properties, a value never changes after construction.
 */
using System;
using System.Text;
using BaseUtils;
using Sessions;

namespace caltaVan.SessionManager
{
    public struct SessionsForDate
    {
        internal SessionsForDate(DateTime serverTime, ISessionCalculator calculator)
        {
            ForDate = serverTime.Date;
            double forDateOADate = ForDate.ToOADate();
            // The session current at the date's midnight gives PreMarketOpen, and the next session
            // after it gives MarketOpen.
            double currentSessionOADoubleTime = calculator.CalcCurrentSessionOld(forDateOADate);
            double nextSessionOADoubleTime = calculator.CalcNextSessionOld(currentSessionOADoubleTime);
            // Each end is taken from the start just before it: MarketClose from MarketOpen, and
            // PostMarketClose from PostMarketOpen.
            double currentSessionEndDateOADoubleTime = calculator.CalcCurrentSessionEndDateOld(nextSessionOADoubleTime);
            double postMarketOpenTime = calculator.CalcNextSessionOld(nextSessionOADoubleTime);
            double postMarketCloseTime = calculator.CalcCurrentSessionEndDateOld(postMarketOpenTime);
            // One more step past PostMarketClose gives the pre-market start used for times after
            // the day's last session.
            double nextPreMarketAfterPostSessionTime = calculator.CalcNextSessionOld(postMarketCloseTime);

            PreMarketOpen = currentSessionOADoubleTime.ToDate();
            MarketOpen = nextSessionOADoubleTime.ToDate();
            MarketClose = currentSessionEndDateOADoubleTime.ToDate();
            PostMarketOpen = postMarketOpenTime.ToDate();
            PostMarketClose = postMarketCloseTime.ToDate();
            NextPreMarketAfterPostSession = nextPreMarketAfterPostSessionTime.ToDate();
        }

        public DateTime ForDate { get; }
        public DateTime PreMarketOpen { get; }

        public DateTime MarketOpen { get; }
        public DateTime MarketClose { get; }
        public DateTime PostMarketOpen { get; }
        public DateTime PostMarketClose { get; }

        public DateTime NextPreMarketAfterPostSession { get; }


        /// <summary>
        /// The session in force at <paramref name="currentTime"/> (a time of this date) and the next
        /// one with its start.
        /// </summary>
        public SessionTimeData SessionTimeAt(DateTime currentTime)
        {
            var session = this;
            var sessionTimeData = new SessionTimeData();
            sessionTimeData.Connected = true;
            sessionTimeData.CurrentTime = currentTime;
            // This branch covers times outside all of the day's sessions. If, say, PreMarketOpen
            // were 04:00 and PostMarketClose 20:00, then 03:00 would point to 04:00 that day and
            // 20:30 would point to NextPreMarketAfterPostSession.
            if (currentTime >= session.PostMarketClose || currentTime < session.PreMarketOpen)
            {
                sessionTimeData.CurrentSession = SessionType.PostSessionEnded;
                sessionTimeData.NextSession = SessionType.PreSession;

                sessionTimeData.NextSessionTime = currentTime < session.PreMarketOpen ? session.PreMarketOpen : session.NextPreMarketAfterPostSession;
            }
            else if (currentTime < session.MarketOpen)
            {
                sessionTimeData.CurrentSession = SessionType.PreSession;
                sessionTimeData.NextSession = SessionType.SessionStart;
                sessionTimeData.NextSessionTime = session.MarketOpen;
            }
            else if (currentTime < session.MarketClose)
            {
                sessionTimeData.CurrentSession = SessionType.SessionStart;
                sessionTimeData.NextSession = SessionType.PostSessionStart;
                sessionTimeData.NextSessionTime = session.PostMarketOpen;
            }
            else if (currentTime < session.PostMarketClose)
            {
                sessionTimeData.CurrentSession = SessionType.PostSessionStart;
                sessionTimeData.NextSession = SessionType.PostSessionEnded;
                sessionTimeData.NextSessionTime = session.PostMarketClose;
            }

            return sessionTimeData;
        }

        /// <summary>
        /// Multi-line text listing every boundary, headed by a dashed line and ending with a blank
        /// line.
        /// </summary>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("--------------------");
            stringBuilder.AppendLine($"ForDate: {ForDate}");
            stringBuilder.AppendLine("");
            stringBuilder.AppendLine($"PreOpen: {PreMarketOpen}");
            stringBuilder.AppendLine($"Open: {MarketOpen}");
            stringBuilder.AppendLine($"Close: {MarketClose}");
            stringBuilder.AppendLine($"PostOpen: {PostMarketOpen}");
            stringBuilder.AppendLine($"PostClose: {PostMarketClose}");
            stringBuilder.AppendLine($"NextPreMarketOpen: {NextPreMarketAfterPostSession}");
            stringBuilder.AppendLine("");
            return stringBuilder.ToString();
        }
    }
}
