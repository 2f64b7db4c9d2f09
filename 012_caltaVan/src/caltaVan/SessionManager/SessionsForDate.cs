using System;
using System.Text;
using BaseUtils;
using Sessions;

namespace caltaVan.SessionManager
{
    /// <summary>
    /// Snapshot of the six session boundaries for a server date, all computed from the same
    /// calculator.
    /// </summary>
    public struct SessionsForDate
    {
        internal SessionsForDate(DateTime serverTime, ISessionCalculator calculator)
        {
            // Time of day is dropped, so every time in a date gives the same boundaries.
            ForDate = serverTime.Date;
            double forDateOADate = ForDate.ToOADate();
            // Each step starts from the previous result, so the order of calls matters: pre-open,
            // open, close, post-open, post-close, next pre-open.
            double currentSessionOADoubleTime = calculator.CalcCurrentSessionOld(forDateOADate);
            double nextSessionOADoubleTime = calculator.CalcNextSessionOld(currentSessionOADoubleTime);
            double currentSessionEndDateOADoubleTime = calculator.CalcCurrentSessionEndDateOld(nextSessionOADoubleTime);
            double postMarketOpenTime = calculator.CalcNextSessionOld(nextSessionOADoubleTime);
            double postMarketCloseTime = calculator.CalcCurrentSessionEndDateOld(postMarketOpenTime);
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
        /// Multi-line text of every boundary, for logging.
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
