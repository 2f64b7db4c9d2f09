/*
 * Follows one client order for the dealer console input screen. It passes client order journal and
 * trade journal messages whose first row has the same cacc_order_id as the id given at
 * construction. The comparison is exact string equality on the row value, and every other message
 * type is rejected.
 */
namespace obmeno.streaming
{
    using System.Diagnostics;
    using lib.streaming;
    using lib.util;

    /// <summary>
    /// used by order input screen in dealer console to listen for order-related messages
    /// </summary>
    [System.Serializable]
    public class DealerCDOrderJournalInputFilter : lib.streaming.StreamingFilter
    {
        #region instance member
        /// <summary>
        /// Fixed at construction, since no setter exists.
        /// </summary>
        private string caccOrderId;
        #endregion

        #region constructor/destructor
        public DealerCDOrderJournalInputFilter(string a_order_id)
        {
            this.caccOrderId = a_order_id;
            // These are the two types that filter knows how to read.
            base.addBroadcastType(typeof(ClOrderJournalMessage));
            base.addBroadcastType(typeof(TradeJournalMessage));
        }
        #endregion

        #region Method
        [System.Diagnostics.Conditional("DEBUG")]
        private void debugOut(object a_msg, params object[] a_param)
        {
            Library.debugOut(this, a_msg, a_param);
        }

        public override bool filter(StreamingMessage a_obj)
        {
            ClOrderJournalMessage clOrderJournalMessage = a_obj as ClOrderJournalMessage;
            if (clOrderJournalMessage != null)
            {
                // Only the first row decides. A DBNull id becomes an empty string, so it matches
                // only when caccOrderId is an empty string.
                if (clOrderJournalMessage.data.Rows[0]["cacc_order_id"].ToString() == this.caccOrderId)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            TradeJournalMessage tradeJournalMessage = a_obj as TradeJournalMessage;
            if (tradeJournalMessage != null)
            {
                // Trade rows are matched on the same cacc_order_id column, so trades against the
                // followed order also pass.
                if (tradeJournalMessage.data.Rows[0]["cacc_order_id"].ToString() == this.caccOrderId)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            // Unrecognised types are rejected.
            return false;
        }
        #endregion
    }
}
