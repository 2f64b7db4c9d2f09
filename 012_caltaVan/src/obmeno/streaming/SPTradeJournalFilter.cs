/*
 * A trade-journal filter that works out the creating user and the input channel from a trade row
 * before running the base scope checks.
 */
using System;
using System.Data;

using lib.streaming;
using lib.data;
using lib.util;

using obmeno.order;


namespace obmeno.streaming
{
	[Serializable]
	public class SPTradeJournalFilter : TradeJournalFilter
	{
		public SPTradeJournalFilter()
		{
		}
		public override bool isJournalTrade(DataRow a_row)
		{
			// The change-request user, when present, replaces create_user for the user checks.
			string createUser = a_row["last_cr_user"].ToString();
			if(Library.isEmpty(createUser))
			{
				createUser = a_row["create_user"].ToString();
			}
			string inputChannel = a_row["input_channel"].ToString();
			// A trade counts as TradingStation when input_channel matches, or when order_channel
			// matches; the Contains check lets rows from tables without that column, such as amend
			// messages, get through.
			if(a_row["input_channel"].ToString() == OrderInputChannel.TradingStation
				|| (a_row.Table.Columns.Contains("order_channel")
					&& a_row["order_channel"].ToString() == OrderInputChannel.TradingStation))
			{
				inputChannel = OrderInputChannel.TradingStation;
			}
			return this.isJournalTrade(
									a_row["client_acc_id"].ToString()
									,a_row["ae_code"].ToString()
									,a_row["product_id"].ToString()
									,a_row["bs_flag"].ToString()
									,createUser
									,inputChannel
									);
		}
	}
}
