/*
 * Routes portfolio messages for a single client account: trade journals, trade amendments, cash
 * moves, position moves and margin summaries. Each type is recognised by an as-cast and matched on
 * its client account id. That id is read from the first data row or, for the summary, from
 * clientAccId. client_acc_id must be set before filtering, and it is compared with exact string
 * equality.
 */
namespace obmeno.streaming
{
    using System.Diagnostics;
    using lib.streaming;
    using lib.util;

    [System.Serializable]
    public class ClientPortfolioFilter : lib.streaming.StreamingFilter
    {
        #region instance member
        /// <summary>
        /// Must be set by the caller. It is compared as given, with no trimming.
        /// </summary>
        public string client_acc_id;
        #endregion
        public ClientPortfolioFilter()
        {
            base.addBroadcastType(typeof(TradeJournalMessage));
            base.addBroadcastType(typeof(TradeJournalAmendMessage));
            base.addBroadcastType(typeof(CaccCashMoveMessage));
            base.addBroadcastType(typeof(CaccProductMoveMessage));
            base.addBroadcastType(typeof(CaccSummaryMessage));
        }

        #region Method
        /// <summary>
        /// An empty body, compiled out unless DEBUG is defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void debugOut(object a_msg, params object[] a_param)
        {
        }

        public override bool filter(StreamingMessage a_obj)
        {
            TradeJournalMessage tradeJournalMessage = a_obj as TradeJournalMessage;
            if (tradeJournalMessage != null)
            {
                // Only the first row decides, so a message whose rows span several accounts is
                // routed by its first row alone.
                return tradeJournalMessage.data.Rows[0]["client_acc_id"].ToString() == this.client_acc_id;
            }

            CaccCashMoveMessage caccCashMoveMessage = a_obj as CaccCashMoveMessage;
            if (caccCashMoveMessage != null)
            {
                return caccCashMoveMessage.data.Rows[0]["client_acc_id"].ToString() == this.client_acc_id;
            }

            CaccProductMoveMessage caccProductMoveMessage = a_obj as CaccProductMoveMessage;
            if (caccProductMoveMessage != null)
            {
                return caccProductMoveMessage.data.Rows[0]["client_acc_id"].ToString() == this.client_acc_id;
            }

            TradeJournalAmendMessage tradeJournalAmendMessage = a_obj as TradeJournalAmendMessage;
            if (tradeJournalAmendMessage != null)
            {
                return tradeJournalAmendMessage.data.Rows[0]["client_acc_id"].ToString() == this.client_acc_id;
            }

            CaccSummaryMessage caccSummaryMessage = a_obj as CaccSummaryMessage;
            if (caccSummaryMessage != null)
            {
                // The summary carries the account id as a field rather than in a table.
                return caccSummaryMessage.clientAccId == this.client_acc_id;
            }

            // Any message type not listed above is rejected.
            return false;
        }
        #endregion
    }
}
