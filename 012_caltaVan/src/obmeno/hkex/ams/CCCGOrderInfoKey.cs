/*
 * Holds string constants that name order information fields, so every use of a field key shares
 * one spelling.
 */
namespace obmeno.hkex.ams {
    public class CCCGOrderInfoKey {
        public const string OrigClOrderId = "OrigClOrderId";
        public const string LastMsgSeq = "LastMsgSeq";
        public const string PriceCheck = "PriceCheck";
        /// <summary>
        /// The key text is shortened to "TradeCBroker", so the constant name and its value differ.
        /// </summary>
        public const string TradeCounterBroker = "TradeCBroker";
        public const string TradeType = "TradeType";
        public const string OrderID = "OrderID";
        public const string TIF = "TIF";
        public const string ShortSellFlag = "ShortSell";
        public const string InvestorID = "InvestorID";
    }
}
