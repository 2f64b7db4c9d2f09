/*
 * Builds and serves a lookup table from each PQField value to a PQFieldAttribute holding the
 * field's text name and a boolean flag. The table is created lazily on the first getAttribute
 * call. Lookups outside the table's index range fall back to slot 0 instead of throwing. In the
 * shown entries, the flag is true only for the grouped entries such as OD_bid, PD_ask and TT. The
 * per-item subfields under them, such as OD_item_price and TT_price, get false.
 */
using lib.util;
using lib.streaming;
using lib;
namespace obmeno.pricefeed
{
	public class PQMapping
	{
		/// <summary>
		/// Fixes the table size, so every PQField value cast to int must lie in 0..84. A larger
		/// value makes initMapping throw IndexOutOfRangeException while the table is being filled.
		/// </summary>
		public const int PQFieldCount = 85;
		/// <summary>
		/// Stays null until the first getAttribute call; after that it is shared by every caller
		/// for the life of the process.
		/// </summary>
		private static PQFieldAttribute [] mapping;

		/// <summary>
		/// Returns the attribute at index a_id, building the table first if needed; ids that are
		/// zero, negative or at least the table length all return slot 0.
		/// </summary>
		public static PQFieldAttribute getAttribute (int a_id)
		{
			if (mapping == null) {
				initMapping ();
			}
			// The lower bound is strict, so id 0 takes the fallback branch, which reads the same
			// slot 0 anyway; for example, ids -3, 0 and 85 all return mapping[0].
			if (a_id>0 && a_id<mapping.Length)
			{
				return mapping [a_id];
			}
			return mapping [0];
		}


		/// <summary>
		/// Fills a local array and publishes it to mapping only as the last step, so getAttribute
		/// never reads through mapping while the array is half built.
		/// </summary>
		private static void initMapping ()
		{
			// Slots that no PQField value lands on stay null, and getAttribute returns that null
			// for their ids.
			PQFieldAttribute [] map = new PQFieldAttribute[PQFieldCount];

			// Each entry is placed by the enum's integer value, not by line order, so reordering
			// these lines changes nothing; if two enum members share a value, the later line's
			// entry wins.
			map [(int) PQField.IEP] = new PQFieldAttribute ("IEP", false);
			map [(int) PQField.OD_action] = new PQFieldAttribute ("OD_action", true);
			map [(int) PQField.OD_ask] = new PQFieldAttribute ("OD_ask", true);
			map [(int) PQField.OD_ask_oddlot_add] = new PQFieldAttribute ("OD_ask_oddlot_add", true);
			map [(int) PQField.OD_ask_oddlot_del] = new PQFieldAttribute ("OD_ask_oddlot_del", true);
			map [(int) PQField.OD_bid] = new PQFieldAttribute ("OD_bid", true);
			map [(int) PQField.OD_bid_oddlot_add] = new PQFieldAttribute ("OD_bid_oddlot_add", true);
			map [(int) PQField.OD_bid_oddlot_del] = new PQFieldAttribute ("OD_bid_oddlot_del", true);
			map [(int) PQField.OD_item_action_code] = new PQFieldAttribute ("OD_item_action_code", false);
			map [(int) PQField.OD_item_broker] = new PQFieldAttribute ("OD_item_broker", false);
			map [(int) PQField.OD_item_bs] = new PQFieldAttribute ("OD_item_bs", false);
			map [(int) PQField.OD_item_order_id] = new PQFieldAttribute ("OD_item_order_id", false);
			map [(int) PQField.OD_item_price] = new PQFieldAttribute ("OD_item_price", false);
			map [(int) PQField.OD_item_spread_order] = new PQFieldAttribute ("OD_item_spread_order", false);
			map [(int) PQField.OD_item_vol] = new PQFieldAttribute ("OD_item_vol", false);
			map [(int) PQField.PD_ask] = new PQFieldAttribute ("PD_ask", true);
			map [(int) PQField.PD_bid] = new PQFieldAttribute ("PD_bid", true);
			map [(int) PQField.PD_item_long_vol] = new PQFieldAttribute ("PD_item_long_vol", false);
			map [(int) PQField.PD_item_order_cnt] = new PQFieldAttribute ("PD_item_order_cnt", false);
			map [(int) PQField.PD_item_price] = new PQFieldAttribute ("PD_item_price", false);
			map [(int) PQField.PD_item_vol] = new PQFieldAttribute ("PD_item_vol", false);
			map [(int) PQField.TT] = new PQFieldAttribute ("TT", true);
			map [(int) PQField.TTAdd] = new PQFieldAttribute ("TTAdd", true);
			map [(int) PQField.TT_Full] = new PQFieldAttribute ("TT_Full", true);
			map [(int) PQField.TT_buy_broker] = new PQFieldAttribute ("TT_buy_broker", false);
			map [(int) PQField.TT_id] = new PQFieldAttribute ("TT_id", false);
			map [(int) PQField.TT_price] = new PQFieldAttribute ("TT_price", false);
			map [(int) PQField.TT_sell_broker] = new PQFieldAttribute ("TT_sell_broker", false);
			map [(int) PQField.TT_time] = new PQFieldAttribute ("TT_time", false);
			map [(int) PQField.TT_vol] = new PQFieldAttribute ("TT_vol", false);
			map [(int) PQField.ask] = new PQFieldAttribute ("ask", false);
			map [(int) PQField.ask_vol] = new PQFieldAttribute ("ask_vol", false);
			map [(int) PQField.bb_high] = new PQFieldAttribute ("bb_high", false);
			map [(int) PQField.bb_low] = new PQFieldAttribute ("bb_low", false);
			map [(int) PQField.bid] = new PQFieldAttribute ("bid", false);
			map [(int) PQField.bid_vol] = new PQFieldAttribute ("bid_vol", false);
			map [(int) PQField.ccy] = new PQFieldAttribute ("ccy", false);
			map [(int) PQField.chart_avg] = new PQFieldAttribute ("chart_avg", false);
			map [(int) PQField.chart_close] = new PQFieldAttribute ("chart_close", false);
			map [(int) PQField.chart_date_time] = new PQFieldAttribute ("chart_date_time", false);
			map [(int) PQField.chart_high] = new PQFieldAttribute ("chart_high", false);
			map [(int) PQField.chart_item_count] = new PQFieldAttribute ("chart_item_count", false);
			map [(int) PQField.chart_low] = new PQFieldAttribute ("chart_low", false);
			map [(int) PQField.chart_open] = new PQFieldAttribute ("chart_open", false);
			map [(int) PQField.chart_vol] = new PQFieldAttribute ("chart_vol", false);
			map [(int) PQField.connector] = new PQFieldAttribute ("connector", false);
			map [(int) PQField.day_high] = new PQFieldAttribute ("day_high", false);
			map [(int) PQField.day_low] = new PQFieldAttribute ("day_low", false);
			map [(int) PQField.day_open] = new PQFieldAttribute ("day_open", false);
			map [(int) PQField.day_turnover] = new PQFieldAttribute ("day_turnover", false);
			map [(int) PQField.day_vol_data] = new PQFieldAttribute ("day_vol_data", false);
			map [(int) PQField.day_volume] = new PQFieldAttribute ("day_volume", false);
			map [(int) PQField.decimal_denominator] = new PQFieldAttribute ("decimal_denominator", false);
			map [(int) PQField.implied_ask] = new PQFieldAttribute ("implied_ask", false);
			map [(int) PQField.implied_ask_vol] = new PQFieldAttribute ("implied_ask_vol", false);
			map [(int) PQField.implied_bid] = new PQFieldAttribute ("implied_bid", false);
			map [(int) PQField.implied_bid_vol] = new PQFieldAttribute ("implied_bid_vol", false);
			map [(int) PQField.last] = new PQFieldAttribute ("last", false);
			map [(int) PQField.last_time] = new PQFieldAttribute ("last_time", false);
			map [(int) PQField.last_trade_type] = new PQFieldAttribute ("last_trade_type", false);
			map [(int) PQField.last_vol] = new PQFieldAttribute ("last_vol", false);
			map [(int) PQField.last_vol_type] = new PQFieldAttribute ("last_vol_type", false);
			map [(int) PQField.lot_size] = new PQFieldAttribute ("lot_size", false);
			map [(int) PQField.mkt_status] = new PQFieldAttribute ("mkt_status", false);
			map [(int) PQField.name] = new PQFieldAttribute ("name", false);
			map [(int) PQField.news] = new PQFieldAttribute ("news", false);
			map [(int) PQField.nominal] = new PQFieldAttribute ("nominal", false);
			map [(int) PQField.open_contract] = new PQFieldAttribute ("open_contract", false);
			map [(int) PQField.prev_close] = new PQFieldAttribute ("prev_close", false);
			map [(int) PQField.ps_code] = new PQFieldAttribute ("ps_code", false);
			map [(int) PQField.remark] = new PQFieldAttribute ("remark", false);
			map [(int) PQField.sma_100d] = new PQFieldAttribute ("sma_100d", false);
			map [(int) PQField.sma_10d] = new PQFieldAttribute ("sma_10d", false);
			map [(int) PQField.sma_120d] = new PQFieldAttribute ("sma_120d", false);
			map [(int) PQField.sma_20d] = new PQFieldAttribute ("sma_20d", false);
			map [(int) PQField.sma_250d] = new PQFieldAttribute ("sma_250d", false);
			map [(int) PQField.sma_280d] = new PQFieldAttribute ("sma_280d", false);
			map [(int) PQField.sma_30d] = new PQFieldAttribute ("sma_30d", false);
			map [(int) PQField.sma_50d] = new PQFieldAttribute ("sma_50d", false);
			map [(int) PQField.sma_60d] = new PQFieldAttribute ("sma_60d", false);
			map [(int) PQField.sma_90d] = new PQFieldAttribute ("sma_90d", false);
			map [(int) PQField.status] = new PQFieldAttribute ("status", false);
			map [(int) PQField.time] = new PQFieldAttribute ("time", false);
			map [(int) PQField.wrnt_strike] = new PQFieldAttribute ("wrnt_strike", false);
			// Unknown gets an empty name and a false flag, giving unnamed or unmapped fields a
			// blank text form.
			map [(int) PQField.Unknown] = new PQFieldAttribute ("", false);
			// Assigning the finished array here means a second initMapping call just builds an
			// equal table and replaces the reference.
			mapping = map;
		}
	}
}
