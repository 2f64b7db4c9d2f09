using System.Collections;

namespace obmeno.pricefeed {
	/// <summary>
	/// Numeric codes are part of the quote message format; declaration order does not follow the
	/// values, so change no value and never reuse a number.
	/// </summary>
	public enum PQField {
		none = 0,
		nominal = 1,
		name = 2,
		prev_close = 3,
		day_open = 4,
		day_high = 5,
		day_low = 6,
		day_volume = 7,
		day_turnover = 8,
		lot_size = 9,
		ps_code = 10,
		bid = 11,
		ask = 12,
		/// <summary>
		/// Codes are not contiguous: last is 33 while ps_code is 10, and fields were placed in
		/// gaps.
		/// </summary>
		last = 33,
		last_vol = 34,
		mkt_status = 32,
		last_time = 39,
		last_trade_type = 41,
		open_contract = 40,
		day_vol_data = 36,
		last_vol_type = 38,
		remark = 37,
		decimal_denominator = 35,
		chart_item_count = 42,
		chart_date_time = 43,
		chart_high = 44,
		chart_low = 45,
		chart_open = 46,
		chart_close = 47,
		chart_avg = 49,
		chart_vol = 48,
		IEP = 51,
		PD_item_vol = 22,
		PD_item_price = 20,
		PD_item_order_cnt = 21,
		OD_item_vol = 53,
		OD_item_price = 52,
		OD_item_spread_order = 54,
		implied_ask = 55,
		implied_ask_vol = 56,
		implied_bid = 57,
		implied_bid_vol = 58,
		OD_item_broker = 23,
		bid_vol = 24,
		ask_vol = 25,
		ccy = 28,
		wrnt_strike = 27,
		news = 29,
		status = 30,
		time = 67,
		TT_time = 13,
		TT_price = 14,
		TT_vol = 15,
		TT_id = 66,
		TT_buy_broker = 68,
		TT_sell_broker = 69,
		OD_item_order_id = 61,
		connector = 60,
		PD_item_long_vol = 50,
		OD_item_bs = 82,
		OD_item_action_code = 83,
		bb_low = 80,
		bb_high = 81,
		sma_10d = 70,
		sma_20d = 71,
		sma_30d = 72,
		sma_50d = 73,
		sma_60d = 74,
		sma_90d = 75,
		sma_100d = 76,
		sma_120d = 77,
		sma_250d = 78,
		sma_280d = 79,
		// The list fields under the same codes as PQFieldList, for the mapping table.
		OD_bid = PQFieldList.OD_bid,
		OD_ask = PQFieldList.OD_ask,
		PD_bid = PQFieldList.PD_bid,
		PD_ask = PQFieldList.PD_ask,
		TT = PQFieldList.TT,
		TTAdd = PQFieldList.TTAdd,
		TT_Full = PQFieldList.TT_Full,
		OD_bid_oddlot_add = PQFieldList.OD_bid_oddlot_add,
		OD_bid_oddlot_del = PQFieldList.OD_bid_oddlot_del,
		OD_ask_oddlot_add = PQFieldList.OD_ask_oddlot_add,
		OD_ask_oddlot_del = PQFieldList.OD_ask_oddlot_del,
		OD_action = PQFieldList.OD_action,
		/// <summary>
		/// Index 0: the mapping entry with no name, which unknown tags fall back to.
		/// </summary>
		Unknown = none,
		/// <summary>
		/// Codes 0..84 of both enums are all taken; one slot per code.
		/// </summary>
		TotalCount = 85
	}

	/// <summary>
	/// List fields share one number space with PQField, for example PD_bid 18 and TT 26, which
	/// PQField skips; new codes must avoid both enums.
	/// </summary>
	public enum PQFieldList {
		none = 0,
		PD_bid = 18,
		PD_ask = 19,
		OD_bid = 16,
		OD_ask = 17,
		TT = 26,
		TTAdd = 31,
		TT_Full = 59,
		OD_bid_oddlot_add = 62,
		OD_bid_oddlot_del = 63,
		OD_ask_oddlot_add = 64,
		OD_ask_oddlot_del = 65,
		OD_action = 84,
		/// <summary>
		/// Broker queues travel in the order-depth lists: their items carry OD_item_broker, which
		/// the OD_bid/OD_ask writers emit.
		/// </summary>
		OD_bid_broker_quque = OD_bid,
		OD_ask_broker_quque = OD_ask
	}

	public interface IPriceQuoteData {
		/// <summary>
		/// Scalar fields come back as strings; list fields go through getValueList with a
		/// PQFieldList key.
		/// </summary>
		string getValue(PQField a_key);

		IList getValueList(PQFieldList a_key);
	}
}
