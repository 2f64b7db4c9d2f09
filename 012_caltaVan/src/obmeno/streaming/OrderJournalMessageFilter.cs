/*
 * A base streaming filter that registers for OrderJournalMessage broadcasts but rejects every
 * message unless a subclass overrides filter.
 */
using System;

using lib.streaming;

namespace obmeno.streaming
{
	[Serializable]
	public class OrderJournalMessageFilter : StreamingFilter
	{
		
		public OrderJournalMessageFilter()
		{
			this.addBroadcastType(typeof(OrderJournalMessage));
		}
		
		public override bool filter(StreamingMessage a_obj)
		{
			return false;
		}
	}
}
