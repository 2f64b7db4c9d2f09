/*
 * A plain serializable carrier of one client account's margin figures; ClientPortfolioFilter
 * matches it to subscribers through clientAccId.
 */
namespace obmeno.streaming
{
    using lib.streaming;
    using lib.util;

    /// <summary>
    /// client account summary
    /// </summary>
    [System.Serializable]
    public class CaccSummaryMessage : lib.streaming.StreamingMessage
    {
        #region instance member
        /// <summary>
        /// Compared with plain string equality in ClientPortfolioFilter, so it must equal the
        /// subscriber's id exactly, with no trimming.
        /// </summary>
        public string clientAccId;
        public decimal initMargin;
        public decimal maintMargin;
        public decimal worstInitMargin;
        public decimal worstMaintMargin;
        public decimal initMarginNoScaling;
        public decimal maintMarginNoScaling;

        //Segregated Margin by order status
        public decimal initMarginAllOrders;
        public decimal maintMarginAllOrders;
        public decimal initMarginAllOrdersNoScaling;
        public decimal maintMarginAllOrdersNoScaling;
        #endregion

        public override string ToString()
        {
            // Only the four headline margins appear in the text, giving for example "i/m=100/80,
            // worst i/m=120/90". The no-scaling and all-orders figures are left out.
            return string.Format("i/m={0}/{1}, worst i/m={2}/{3}", this.initMargin, this.maintMargin,
                this.worstInitMargin, this.worstMaintMargin);
        }
    }
}
