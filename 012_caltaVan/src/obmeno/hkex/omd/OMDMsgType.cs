/*
 * Integer message type codes of the binary feed, grouped by range: session and retransmission
 * control in the 100s and 200s, reference data in the 10s, status and news in the 20s, order,
 * price, trade and statistics updates in the 30s to 60s, and index data at 71.
 */
namespace obmeno.hkex.omd
{
    public class OMDMsgType
    {
        public const int SEQUENCE_RESET = 100;
        public const int LOGON = 101;
        public const int LOGON_RESPONSE = 102;

        public const int RETRAN_REQUEST = 201;
        public const int RETRAN_RESPONSE = 202;
        public const int REFRESH_COMPLETE = 203;

        public const int MARKET_DEFINITION = 10;
        public const int SECURITY_DEFINITION = 11;
        public const int LIQUIDITY_PROVIDER = 13;
        public const int CURRENCY_RATE = 14;

        public const int TRADING_SESSION_STATUS = 20;
        public const int SECURITY_STATUS = 21;
        public const int NEWS = 22;

        public const int ADD_ODD_LOT_ORDER = 33;
        public const int DELETE_ODD_LOT_ORDER = 34;

        public const int NOMINAL_PRICE = 40;
        public const int INDICATIVE_EQUILIBRIUM_PRICE = 41;

        public const int TRADE_AND_PRICE_DATA = 50;
        public const int TRADE_TICKER = 52;
        public const int AGGREGATE_ORDER_BOOK_UPDATE = 53;
        public const int BROKER_QUEUE = 54;

        public const int STATISTICS = 60;
        public const int MARKET_TURNOVER = 61;
        public const int CLOSING_PRICE = 62;

        public const int INDEX_DATA = 71;
    }
}
