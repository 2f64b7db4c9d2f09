/*
 * Holds string keys for order information fields. Most share both name and value with
 * CCCGOrderInfoKey, and this class adds counterparty client account and BCAN keys.
 */
using obmeno.hkex.ams;

namespace obmeno.hkex.ams {
    public class OCGOrderInfoKey {
        public const string OrigClOrderId = "OrigClOrderId";
        public const string LastMsgSeq = "LastMsgSeq";
        public const string PriceCheck = "PriceCheck";
        public const string TradeCounterBroker = "TradeCBroker";
        /// <summary>
        /// As with TradeCBroker, the value is an abbreviation of the constant name.
        /// </summary>
        public const string TradeCounterClientAccId = "TradeCCaccId";
        public const string TradeCounterBrokerClientBCAN = "TradeCBrokerBCAN";
        public const string TradeType = "TradeType";
        public const string OrderID = "OrderID";
        public const string TIF = "TIF";
        public const string BrokerClientBCAN = "BCAN";
    }
}
