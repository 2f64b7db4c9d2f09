/*
 * Inherits order journal filtering unchanged. When asked, it also registers external order journal
 * messages for broadcast.
 */
namespace obmeno.streaming
{
    using lib.streaming;
    using lib.util;

    [System.Serializable]
    public class ClientPortfolioOrderFilter : OrderJournalFilter
    {
        public ClientPortfolioOrderFilter(bool a_include_external_order)
		{
			if (a_include_external_order)
			{
				base.addBroadcastType(typeof(ExternalOrderJournalMessage));
			}
		}
    }
}
