using System;
using System.Collections.Generic;

namespace Sessions
{
    /// <summary>
    /// The daily session times of one exchange in its own local time: pre-market open, regular
    /// open and close, and the end of the post-market session.
    /// </summary>
    public sealed class MarketSessions
    {
        public MarketSessions(TimeSpan preMarketOpen, TimeSpan marketOpen, TimeSpan marketClose, TimeSpan postMarketClose)
        {
            PreMarketOpen = preMarketOpen;
            MarketOpen = marketOpen;
            MarketClose = marketClose;
            PostMarketClose = postMarketClose;
        }

        public TimeSpan PreMarketOpen { get; }
        public TimeSpan MarketOpen { get; }
        public TimeSpan MarketClose { get; }
        public TimeSpan PostMarketClose { get; }
    }

    /// <summary>
    /// Session times by exchange.
    /// </summary>
    public class MarketSessionsManager
    {
        private readonly Dictionary<string, MarketSessions> _byExchange = new Dictionary<string, MarketSessions>(StringComparer.OrdinalIgnoreCase);

        public void Add(string exchange, MarketSessions sessions) => _byExchange[exchange] = sessions;

        public MarketSessions GetSessions(string exchange) =>
            exchange != null && _byExchange.TryGetValue(exchange, out var sessions) ? sessions : null;
    }

    public static class DefaultMarketSessionsManager
    {
        /// <summary>
        /// The New York Stock Exchange: pre-market from 4:00, regular hours 9:30 to 16:00, post-market to
        /// 20:00, New York time.
        /// </summary>
        public static MarketSessionsManager DefaultSessionsManager { get; } = CreateDefault();

        private static MarketSessionsManager CreateDefault()
        {
            var manager = new MarketSessionsManager();
            var us = new MarketSessions(new TimeSpan(4, 0, 0), new TimeSpan(9, 30, 0), new TimeSpan(16, 0, 0), new TimeSpan(20, 0, 0));
            manager.Add("NYSE", us);
            return manager;
        }
    }
}
