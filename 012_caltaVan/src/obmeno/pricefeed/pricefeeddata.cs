/*
 * Holds the latest price snapshot for one product. Each price and volume is kept as a nullable
 * decimal, so "never received" stays distinct from zero. Public getters turn unset values into 0,
 * and the has_ properties expose which ones were set. The update methods merge in only the fields
 * an incoming quote or snapshot carries and report whether any price or volume changed. The
 * getEffective methods derive a usable price when bid, ask or nominal is zero.
 */
using System;
using System.Collections.Generic;
using System.Text;
using lib.util;

namespace obmeno.pricefeed
{
	[Serializable]
	public class PriceFeedData
	{
		public string exchange_code;
		public string product_code;

	    private decimal? _bid;
		private decimal? _ask;
		private decimal? _open;
		private decimal? _high;
		private decimal? _low;
		private decimal? _nominal;
		private decimal? _prev_close;
		private decimal? _day_volume;
		private decimal? _bid_vol;
		private decimal? _ask_vol;
		private decimal? _total_bid_vol;
		private decimal? _last;

		/// <summary>
		/// The setter splits on ':' and needs at least two parts, or it throws
		/// IndexOutOfRangeException.
		/// </summary>
		public string product_id
		{
			get{return exchange_code+":"+product_code;}
			set{
				string [] ss = value.Split (':');
				exchange_code = ss[0];
				product_code = ss[1];
			}
		}

		public decimal bid
		{
			get{ return _bid.GetValueOrDefault();}
			set{_bid = value;}
		}

		public decimal ask
		{
			get { return _ask.GetValueOrDefault(); }
			set{ _ask = value;}
		}

		public decimal open
		{
			get { return _open.GetValueOrDefault(); } 
			set { _open = value; }
		}

		public decimal high
		{
			get { return _high.GetValueOrDefault(); } 
			set { _high = value; }
		}

		public decimal low
		{
			get { return _low.GetValueOrDefault(); } 
			set { _low = value; }
		}

		public decimal nominal
		{
			get { return _nominal.GetValueOrDefault(); } 
			set { _nominal = value; }
		}

		public decimal last
		{
			get{ return _last.GetValueOrDefault(); } 
			set{ _last = value; }
		}

		public decimal prev_close
		{
			get { return _prev_close.GetValueOrDefault(); } 
			set { _prev_close = value; }
		}

		public decimal day_volume
		{
			get
			{
				if(_day_volume != null)
				{
					return (decimal)_day_volume;
				}
				return Decimal.Zero;
			} 
			set { _day_volume = value; }
		}

		public decimal bid_vol
		{
			get
			{
				if(_bid_vol != null)
				{
					return (decimal)_bid_vol;
				}
				return Decimal.Zero;
			} 
			set { _bid_vol = value; }
		}

		public Boolean has_prev_close {
			get { return _prev_close != null; }
		}

		public Boolean has_nominal
		{
			get { return _nominal != null; }
		}

		public Boolean has_bid
		{
			get { return _bid != null; }
		}

		public Boolean has_bid_vol_data
		{
			get { return _bid_vol != null; }
		}

		public decimal ask_vol
		{
			get
			{
				if(_ask_vol != null)
				{
					return (decimal)_ask_vol;
				}
				return Decimal.Zero;
			} 
			set { _ask_vol = value; }
		}

		public Boolean has_ask
		{
			get { return _ask != null; }
		}

		public Boolean has_ask_vol_data
		{
			get { return _ask_vol != null; }
		}

		public decimal total_bid_vol
		{
			get
			{
				if(_total_bid_vol != null)
				{
					return (decimal)_total_bid_vol;
				}
				return Decimal.Zero;
			} 
			set { _total_bid_vol = value; }
		}

	    public Boolean has_open {
			get { return _open != null; }
		}

		public Boolean has_high
		{
			get { return _high != null; }
		}

		public Boolean has_low
		{
			get { return _low != null; }
		}

		/// <summary>
		/// A zero bid is replaced by the nominal passed in; for example, bid 0 with nominal 10.5
		/// gives 10.5.
		/// </summary>
		public static decimal getEffectiveBid (decimal a_bid, decimal a_ask, decimal a_nominal)
		{
			return (a_bid == Decimal.Zero? a_nominal : a_bid);
		}

		public decimal getEffectiveBid()
		{
			return getEffectiveBid(bid, ask, getEffectiveNominal());
		}

		public static decimal getEffectiveAsk (decimal a_bid, decimal a_ask, decimal a_nominal)
		{
			return (a_ask == Decimal.Zero ? a_nominal : a_ask);
		}

		public decimal getEffectiveAsk()
		{
			return getEffectiveAsk(bid, ask, getEffectiveNominal());
		}

		/// <summary>
		/// Falls back from nominal to last to prev_close, taking the first that is nonzero. For
		/// example, nominal 0, last 0 and prev_close 9.8 give 9.8; all three zero gives 0.
		/// </summary>
		public decimal getEffectiveNominal()
		{
			decimal n = nominal;
			if(n == Decimal.Zero)
			{
				n = last;
			}
			if(n == Decimal.Zero)
				n = prev_close;

			return n;
		}

		/// <summary>
		/// Takes last, or prev_close when last is zero, then clamps it into [bid, ask] when both
		/// are nonzero. For example, bid 10, ask 10.2 and last 10.5 give 10.2. With a zero bid or
		/// ask, the unclamped value is returned.
		/// </summary>
		public decimal getEffectiveNominal2()
		{
			decimal n = last;
			if(n == Decimal.Zero)
				n = prev_close;

			if( bid == Decimal.Zero || ask == Decimal.Zero)
				return n;

			if( n < bid )
				return bid;
			if( n > ask )
				return ask;
			return n;
		}

		/// <summary>
		/// Merges the fields present in a quote and leaves the others unchanged. The first flag is
		/// set by bid, ask, nominal, last or prev_close; the second is set by bid_vol or ask_vol.
		/// Open, high, low and day_volume update silently.
		/// </summary>
		public (Boolean,Boolean) updateFromPriceFeedData(PriceQuoteData a_data)
		{
			Boolean hasPrice = false;
			Boolean hasVol = false;
			string v;

			v = a_data.getValue(PQField.bid);
			if(v != null)
			{
				_bid = Library.toDecimal(v);
				hasPrice = true;
			}

			v = a_data.getValue (PQField.ask);
			if (v != null)
			{
				_ask = Library.toDecimal(v);
				hasPrice = true;
			}

			v = a_data.getValue (PQField.day_open);
			if (v != null)
			{
				_open = Library.toDecimal(v);
			}

			v = a_data.getValue (PQField.day_high);
			if (v != null)
			{
				_high = Library.toDecimal(v);
			}

			v = a_data.getValue (PQField.day_low);
			if (v != null)
			{
				_low = Library.toDecimal(v);
			}

			v = a_data.getValue (PQField.nominal);
			if (v != null)
			{
				_nominal = Library.toDecimal(v);
				hasPrice = true;
			}

			v = a_data.getValue (PQField.last);
			if (v != null)
			{
				_last = Library.toDecimal(v);
				hasPrice = true;
			}

			v = a_data.getValue (PQField.prev_close);
			if (v != null)
			{
				_prev_close = Library.toDecimal(v);
				hasPrice = true;
			}

			v = a_data.getValue (PQField.day_volume);
			if (v != null)
			{
				// Volumes are parsed with fromShortFormString rather than toDecimal, unlike the
				// price fields above.
				_day_volume = Library.fromShortFormString(v);
			}

			v = a_data.getValue (PQField.bid_vol);
			if (v != null)
			{
				_bid_vol = Library.fromShortFormString(v);
				hasVol = true;
			}

			v = a_data.getValue (PQField.ask_vol);
			if (v != null)
			{
				_ask_vol = Library.fromShortFormString(v);
				hasVol = true;
			}

			return (hasPrice, hasVol);
		}

		/// <summary>
		/// Copies only the fields the other snapshot has set. Unlike the quote overload, prev_close
		/// here does not raise the price flag, and total_bid_vol is not copied.
		/// </summary>
		public (Boolean, Boolean) updateFromPriceFeedData(PriceFeedData a_data)
		{
			Boolean hasPrice = false;
		    Boolean hasVol = false;
			if(a_data._bid != null)
			{
				_bid = a_data._bid;
				hasPrice = true;
			}

			if(a_data._ask != null)
			{
				_ask = a_data._ask;
				hasPrice = true;
			}

			if(a_data._open != null)
			{
				_open = a_data._open;
			}

			if(a_data._high != null)
			{
				_high = a_data._high;
			}

			if(a_data._low != null)
			{
				_low = a_data._low;
			}

			if(a_data._nominal != null)
			{
				_nominal = a_data._nominal;
				hasPrice = true;
			}

			if(a_data._last != null)
			{
				_last = a_data._last;
				hasPrice = true;
			}

			if(a_data._prev_close != null)
			{
				_prev_close = a_data._prev_close;
			}

			if(a_data._day_volume != null)
			{
				_day_volume = a_data._day_volume;
			}

			if(a_data._bid_vol != null)
			{
				_bid_vol = a_data._bid_vol;
				hasVol = true;
			}

			if(a_data._ask_vol != null)
			{
				_ask_vol = a_data._ask_vol;
				hasVol = true;
			}

			return (hasPrice, hasVol);
		}

	    /// <summary>
	    /// Writes product_id plus only the fields that have been set, each as ",name=value";
	    /// bid_vol, ask_vol and total_bid_vol are not written.
	    /// </summary>
	    public string toDataString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("product_id=").Append(product_id);
		    if (_bid != null)
		    {
		        sb.Append(",bid=").Append(_bid);
		    }
		    if (_ask != null)
		    {
		        sb.Append(",ask=").Append(_ask);
		    }
		    if (_open != null)
		    {
		        sb.Append(",open=").Append(_open);
		    }
		    if (_high != null)
		    {
		        sb.Append(",high=").Append(_high);
		    }
		    if (_low != null)
		    {
		        sb.Append(",low=").Append(_low);
		    }
		    if (_nominal != null)
		    {
		        sb.Append(",nominal=").Append(_nominal);
		    }
		    if (_last != null)
		    {
		        sb.Append(",last=").Append(_last);
		    }
		    if (_prev_close != null)
		    {
		        sb.Append(",prev_close=").Append(_prev_close);
		    }
		    if (_day_volume != null)
		    {
		        sb.Append(",day_volume=").Append(_day_volume);
		    }
		    return sb.ToString();
		}
	}
}
