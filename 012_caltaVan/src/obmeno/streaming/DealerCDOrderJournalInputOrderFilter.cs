/*
 * Narrows order journal messages to one client order id, and optionally only while that order is
 * outstanding. filter checks both the order's current status and the old status carried on the
 * message, so the message that moves an order out of the outstanding state still passes. The
 * inherited filter is not consulted.
 */
namespace obmeno.streaming
{
    using lib.streaming;
    using obmeno.info;
    using obmeno.order;

    /// <summary>
    /// used by order input screen in dealer console to listen for order-related messages
    /// </summary>
    [System.Serializable]
    public class DealerCDOrderJournalInputOrderFilter : OrderJournalMessageFilter
    {
        #region instance member
        private string caccOrderId;
        /// <summary>
        /// When false, status is ignored and the id alone decides.
        /// </summary>
        private bool outstandOrderOnly;
        #endregion

        #region constructor/destructor
        public DealerCDOrderJournalInputOrderFilter(string a_cacc_order_id, bool a_os_only)
        {
            this.caccOrderId = a_cacc_order_id;
            this.outstandOrderOnly = a_os_only;
        }
        #endregion

        #region Method

        public bool isJournalOrder(string a_cacc_order_id, string a_status)
        {
            // The id must match, and in addition either outstanding-only is off or
            // OBMENOInfo.isOutstandingOrder accepts the status.
            return (a_cacc_order_id == this.caccOrderId && ((this.outstandOrderOnly && OBMENOInfo.isOutstandingOrder(a_status)) || !this.outstandOrderOnly));
        }

        public override bool filter(StreamingMessage a_obj)
        {
            OrderJournalMessage orderJournalMessage = a_obj as OrderJournalMessage;
            if (orderJournalMessage != null)
            {
                // Only the first order row is examined.
                DSOrders.ordersRow orderRow = orderJournalMessage.dsOrder.orders[0];
                string orderId = orderRow["cacc_order_id"].ToString();
                if ((this.isJournalOrder(orderId, orderRow.order_status))||
                    (this.isJournalOrder(orderId, orderJournalMessage.old_order_status)))
                {
                    return true;
                }
                else
                {
                    return false;    
                }                
            }
            return false;
        }
        #endregion
    }
}
