/*
 * Narrows the inherited order journal filter to orders whose reference field equals a chosen
 * client group. It can optionally also listen for external order journal messages.
 */
namespace obmeno.streaming
{
    using lib.streaming;
    using lib.util;
    using obmeno.order;

    [System.Serializable]
    public class ClientOrderGroupOrderFilter : OrderJournalFilter
    {
        /// <summary>
        /// Null means there is no group restriction.
        /// </summary>
        private string clientGroup = null;

	    public ClientOrderGroupOrderFilter(bool a_include_external_order)
	    {
	        if (a_include_external_order)
	        {
	            base.addBroadcastType(typeof (ExternalOrderJournalMessage));
	        }
	    }

        public void setManagedClientGroup(string clientGroup)
        {
            // Passing null clears the restriction; any other value replaces it.
            this.clientGroup = null;
            if (clientGroup != null) { this.clientGroup = clientGroup; }
        }

        public override bool filter(StreamingMessage a_obj)
        {
		    // The base filter runs first, so a message it rejects is never checked against the
		    // group.
		    if (!base.filter(a_obj)) { return false; }
            if (clientGroup == null) { return true; }

            OrderJournalMessage msg = a_obj as OrderJournalMessage;
            if (msg != null)
            {
                // Only the first order row's reference is compared, using exact string equality.
                DSOrders.ordersRow row = msg.dsOrder.orders[0];
                return this.clientGroup.Equals(Library.toString(row["reference"]));
            }
            ExternalOrderJournalMessage extMsg = a_obj as ExternalOrderJournalMessage;
            if (extMsg != null)
            {
                DSOrders.ordersRow row = extMsg.dsOrder.orders[0];
                return this.clientGroup.Equals(Library.toString(row["reference"]));
            }
            // Once a group is set, a message of neither order type that passed the base filter is
            // rejected.
            return false;
        }
    }
}
