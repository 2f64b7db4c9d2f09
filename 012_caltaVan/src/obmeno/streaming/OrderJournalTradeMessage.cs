/*
 * A serializable holder for one trade's price, quantity, identifiers and creation time; it has no
 * behaviour.
 */
using System;

namespace obmeno.streaming
{
	[Serializable]
	public class OrderJournalTradeMessage
	{
		public decimal price;
		public decimal qty;
		public string trade_id;
		public string exch_trade_ref;
		public DateTime create_time;
		
		public OrderJournalTradeMessage()
		{
		}
	}
}
