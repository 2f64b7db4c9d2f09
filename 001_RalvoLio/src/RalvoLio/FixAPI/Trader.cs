using BaseUtils.Markets;

namespace RalvoLio.FixAPI
{
    /// <summary>
    /// Basic interface that handles interactions with the trader object inside our broker stack
    /// </summary>
    public interface ITrader 
    {
        /// <summary>
        /// True when this object can trader, false otherwise (regardless of venue)
        /// </summary>
        bool CanTrade { get; }
        /// <summary>
        /// Normalized name used to identify the trader, for instance when matching venues.
        /// </summary>
        string NameNormalized { get; }
        /// <summary>
        /// Socket setting for turning Nagle's algorithm off on this trader's connections.
        /// </summary>
        bool TCPNoDelay { get; }
        /// <summary>
        /// The sum total of orders that were rejected by ALL(aggregated) pools combined that we attempted to send to via this fix session
        /// </summary>
        int RejectedOrders { get; set; }
        /// <summary>
        /// The number of orders that were rejected by market availability (nasdaq, etc)
        /// </summary>
        int RejectedOrdersByMarket { get; set; }
        /// <summary>
        /// The number of orders that were rejected by our risk controls in the broker
        /// </summary>
        int RejectedOrdersByRiskControls { get; set; }
        /// <summary>
        /// Increase the send count on this object
        /// </summary>
        void IncreaseOrdersSent();
    }
}

namespace RalvoLio.FixAPI.Enums
{
    /// <summary>
    /// Integer values carried in the trading session ID field on outgoing orders.
    /// </summary>
    public enum FixTradingSessionID
    {
        CitadelReg = 49,

        CitadelPre = 50,
        CitadelPreReg = 51,
        CitadelPost = 52,
        CitadelPostReg = 53,

        CitadelAllSession = 55,

        /// <summary>
        /// 32 is the character code of a space, so it matches a blank session ID.
        /// </summary>
        Unknown = 32,
    };
}
