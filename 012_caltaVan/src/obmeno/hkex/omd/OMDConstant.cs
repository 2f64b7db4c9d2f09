/*
 * Shared constants for the market-data decoder: the exchange code stamped on quotes, the factor
 * that scales wire integers into decimal prices, order side and update action codes, depth and
 * ticker lengths, and the pool size that OMDInfo.getThreadIndex divides keys by.
 */
using obmeno.pricefeed;

namespace obmeno.hkex.omd
{
    public class OMDConstant
    {
        public const string DEFAULT_EXCHANGE = "HKEX";
        public const int SPOOL_QUEUE_LIMIT = 50;
        public const int PRICE_SPREAD_CACHE_INITIAL_PRICE_LIMIT = 2500;
        public const int PRICE_SPREAD_CACHE_INITIAL_SPREAD_LIMIT = 10000;
        /// <summary>
        /// Multiplying a wire integer by this gives the price, so 123450 becomes 123.450.
        /// </summary>
        public static readonly decimal DEFAULT_PLACE_FACTOR = (decimal)0.001;
        public const int RETRAN_CHANNEL_ID = -1;
        public const int MAXIMUM_RETRAN_SEQ_RANGE = 10000;

        public const int ORDER_SIDE_BID = 0;
        public const int ORDER_SIDE_OFFER = 1;

        public const int ORDER_UPDATE_ACTION_NEW = 0;
        public const int ORDER_UPDATE_ACTION_CHANGE = 1;
        public const int ORDER_UPDATE_ACTION_DELETE = 2;
        public const int ORDER_UPDATE_ACTION_CLEAR = 74;

        public const int PRICE_DEPTH_LENGTH = 10;
        public const int TRADE_TICKER_LENGTH = 5;
        public const int THREAD_POOL_SIZE = 49;

        public const string MarketStatus = "market_status";
        public const string MarketStatusSubID = "market_status_sub_id";
    }
}
