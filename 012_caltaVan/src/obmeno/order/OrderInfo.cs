/*
 * Serializable request and result carriers for orders, cancellations, approvals, withdrawal and
 * buy/sell limits, IPO input, trade book login, trade allocation, and cash and product moves, plus
 * a price spread checker and a SPAN margin result holder. PriceSpreadChecker loads a table of rows
 * with price_from and price_step columns through the common cache service, optionally caching it
 * per code. checkPrice, getPrice, getPriceSpreadCount and the private step helpers all walk that
 * table from the last row down to find the tier that holds a price. Because of that walk, the rows
 * must be sorted ascending by price_from. Price signs are handled by working on magnitudes, and
 * sub type "S" lets prices step through zero.
 */
using System;
using System.Collections;
using System.Data;
using lib.data;
using lib.util;
using lib.service;
using lib.exception;
using obmeno.cache;
using obmeno.info;
using lib.util.extensions;
using Newtonsoft.Json;

namespace obmeno.order
{
	[Serializable()]
	public class OrderCancelInfo
	{
		public string order_id;
		public string reference;
		public string reference1;
		public string hold_release_condition;
		public string fix_order_remark;
		public string prog_trade;
		public string ip;
		public string cancel_channel;
		public decimal cancel_replace_price;
		public decimal cancel_replace_qty;
		/// <summary>
		/// Only the channel is set here; every other field stays null or zero until the caller
		/// fills it.
		/// </summary>
		public OrderCancelInfo(string a_channel)
		{
			cancel_channel = a_channel;
		}
	}

	[Serializable()]
	public class OrderCancelAllInfo
	{
		public string ip;
		public string cancel_channel;

		public string client_acc_id;
		public string exchange;
		public string product_code;
		public string bs;
		public string conditional;
		public string region_code;
		public string reference_contain;
		public string reference_not_contain;

		/// <summary>
		/// The filter fields (account, exchange, product, side, reference matching) start null and
		/// are left for the caller to set.
		/// </summary>
		public OrderCancelAllInfo(string a_channel, string a_ip)
		{
			cancel_channel = a_channel;
			ip = a_ip;
		}
	}

	[Serializable()]
	public class OrderApprovalInfo
	{
		public string order_id;
		public string cr_amend_id;
		public string reject_reason;
		public OrderApprovalInfo()
		{

		}
	}

	[Serializable()]
	public class MaxWithdrawAmounts
	{
		public decimal max_withdraw;
		public decimal max_withdraw_e;
		public decimal max_fx;
		public decimal max_withdraw_t0;
		public decimal max_withdraw_t1;
		public decimal max_withdraw_tn;
		public decimal prev_cash;
		public decimal bos_prev_cash;
		public decimal t0_cash;
		public decimal t1_cash;
		public decimal tn_cash;
		public decimal t0_settle;
		public decimal t1_settle;
		public decimal tn_settle;
		public decimal auto_invest;
		public decimal os_buy_and_charge;

		public MaxWithdrawAmounts()
		{
		}
	}

	[Serializable()]
	public class MaxBuySell
	{
		public decimal maxBuyAmtByPP;
		public decimal maxBuyAmtByLoan;
		public decimal maxBuyAmtByCash;

		public decimal maxBuyQtyByPP;
		public decimal maxBuyQtyByLoan;
		public decimal maxBuyQtyByCash;

		public decimal maxShortSellQty; //max short selling quota in net value

		/// <summary>
		/// Takes the smaller of the purchasing-power and loan quantity limits; the cash-based
		/// quantity is not considered. Example: maxBuyQtyByPP 1000 and maxBuyQtyByLoan 600 give
		/// 600.
		/// </summary>
		public decimal maxBuyQty { get { return Math.Min(maxBuyQtyByPP, maxBuyQtyByLoan); } }
	}

	[Serializable()]
	public class MaxBuySellRequest
	{
		public string client_acc_id;
		public string channel;
		public string exchange;
		public string product_code;
		public string update_order_id;
		public decimal price;
		public bool is_mocking;
	}

	[Serializable()]
	public class OrderReturnInfo
	{
		public string order_id;
		public string order_no;
		public string order_status;
		public bool isWaitingForApproval;

        public OrderReturnInfo()
		{
		}
	}

	[Serializable()]
	public class IPOOrderInputInfo
	{
		public string product_id;
		public string client_acc_code;
		public string remark;
		public decimal qty;
		public decimal deposit_amt;
		public decimal deposit_ratio;
		public bool reject_delete_list;
		public string role;
		public string ipo_id;
		public IList add_list;
		public IList delete_list;
		public IList ack_list;

		/// <summary>
		/// Unlike the other flags, these two default to true, so checking and new-order validation
		/// run unless a caller turns them off.
		/// </summary>
		public bool enabledChecking = true;
		public bool validate_new = true;
		public bool is_placing_app;
		public IPOOrderInputInfo() {}
	}

	[Serializable()]
	public class TradeBookLoginInfo
	{
		public string id;
		public string cacc_id;
		public string language;
        public string ip;
		public string session;
		public bool hidePortfolio;
        public bool hideOrder;
        public bool hideOsOrder;
		public bool hideTrade;
		/// <summary>
		/// These two hide flags default to true, while every other hide flag defaults to false.
		/// </summary>
		public bool hideContractTrade = true;
		public bool hideContractPL = true;
        public bool hideNews;
        public bool contractPortfolio;
        public bool allowDuplicateLogin;

		public TradeBookLoginInfo() {} //add an public constructor for serialization
	}

	[Serializable()]
	public class CaccTradeAllocInfo
	{
		/// <summary>
		/// validate only inspects rows while tranType keeps this default value.
		/// </summary>
		public string tranType = "TradeAlloc";
		public string acknowledged = "Y";
		public bool overrideValidation = true;

		public string client_acc_id;
		public string order_id;
		public string record_id;
		public string product_id;
		public DateTime trade_date;
		public DataTable allocTrades;

		public bool forceCancel;
		public bool allocateToDisallowBuySellClient;

		/// <summary>
		/// Throws on the first allocation row that disagrees with the header. client_acc_id and
		/// product_id are compared only when the header value is non-empty, but trade_date is
		/// always compared, so an unset header date fails against any real row date. A null
		/// allocTrades passes without checks.
		/// </summary>
		public void validate()
		{
			if (allocTrades != null && tranType == "TradeAlloc")
			{
				foreach (DataRow row in allocTrades.Rows)
				{
					//client_acc_id
					if (!Library.isEmpty(client_acc_id) && row["client_acc_id"].ToString() != client_acc_id)
						throw new Exception("Inconsistent CaccTradeAllocInfo, 'client_acc_id' not matched");
					//product_id
					if (!Library.isEmpty(product_id) && row["product_id"].ToString() != product_id)
						throw new Exception("Inconsistent CaccTradeAllocInfo, 'product_id' not matched");
					//trade_date
					if (Library.toDateTime(row["trade_date"]) != trade_date)
						throw new Exception("Inconsistent CaccTradeAllocInfo, 'trade_date' not matched");
				}
			}
		}
	}

	[Serializable()]
	public class CaccCashMoveInfo
	{
		public string id;
		public string client_acc_id;
		public string to_client_acc_id;
		public string ccy;
		public string to_ccy;
		public string fee_ccy;
		public string tran_type;
		public string fee_remark;
		public string remark;
		public string remark1;
		public string remark2;
		public string remark3;
		public string remark4;
		public string remark5;
		public string remark6;
		public string remark7;
		public string remark8;
		public string remark9;
		public string remark10;
		public string cheque_no;
		public string cash_tran_type;
		public string bank_acc_id;
		public string exposures;
		public string external_id;
		public string status = "Y";

		public decimal amount;
		public decimal? fee;
        public decimal? to_ccy_amt;
        public string input_channel = OrderInputChannel.TradingStation;

		public DateTime bank_time = DateTime.MinValue; // e.g. cheque submit time

		private Transaction _transaction;

		public DataTable attachments;
        public bool insert_rejected_txn_if_error;
        public string reject_reason;


		/// <summary>
		/// A null fee counts as zero, so this is true only when fee has a non-zero value and
		/// fee_ccy is non-empty.
		/// </summary>
		public bool hasFee() { return fee.GetValueOrDefault() != 0 && !Library.isEmpty(fee_ccy); }

		public decimal? getToCcyAmt()
		{
			// When to_ccy is empty the result is null, even if to_ccy_amt holds a value.
			return to_ccy.isEmpty() ? null : to_ccy_amt;
		}

        /// <summary>
        /// The Transaction is created on first access and the same instance is returned afterwards.
        /// </summary>
        public Transaction transaction
		{
			get
			{
				if (_transaction==null)
					_transaction = new Transaction();
				return _transaction;
			}
		}

		public CaccCashMoveRemarks getRemarks()
		{
			// The structured remarks are stored as JSON text in remark10.
			return getRemarkObject(remark10);
		}

		public static CaccCashMoveRemarks getRemarkObject(string a_remark)
		{
			// When the parse yields null, a fresh object with num_attachments 0 is returned
			// instead, so callers never receive null.
			return a_remark.fromJson<CaccCashMoveRemarks>(DefaultValueHandling.Ignore) ?? new CaccCashMoveRemarks();
		}

		public void setRemarkObject(CaccCashMoveRemarks remarkObj)
		{
			// Overwrites remark10 entirely, with default and null values left out. A zero
			// num_attachments is therefore not written, and reading it back still gives 0.
			remark10 = remarkObj.toJson(null, false, DateTimeZoneHandling.RoundtripKind, DefaultValueHandling.Ignore, NullValueHandling.Ignore);
		}
	}

	public class CaccCashMoveRemarks
	{
		public int num_attachments;
	}

	[Serializable()]
	public class CaccProductMoveInfoRemark4
	{
		public string ccass_id;
		public string counter_broker;
		public string counter_broker_acc;
		public string counter_broker_contact_person;
		public string counter_broker_contact_email;
		public string counter_broker_contact_phone;
	}

	[Serializable()]
	public class CaccProductMoveInfo
	{
		public string id;
		public string client_acc_id;
		public string to_client_acc_id;
		public string product_id;
		public string tran_type;
		public string fee_ccy;
		public string fee_remark;
		public string remark;
		public string remark1;
		public string remark2;
		public string remark3;
		public string remark4;
		public string exposures;
		public string product_tran_type;
		public string contract_info;
		public string external_id;
		public string status = "Y";

		public decimal price;
		public decimal qty;
		public decimal? fee;
		public string input_channel = OrderInputChannel.TradingStation;

		private Transaction _transaction;
		public DataTable attachments;

        public Transaction transaction
		{
			get
			{
				if (_transaction==null)
					_transaction = new Transaction();
				return _transaction;
			}
		}
		/// <summary>
		/// Same rule as the cash move: a null fee counts as zero, and fee_ccy must be non-empty.
		/// </summary>
		public bool hasFee() { return fee.GetValueOrDefault()!=0 && !Library.isEmpty(fee_ccy); }
	}

	public class PriceSpreadChecker
	{
		public bool isSpreadTableCached;
		public PriceSpreadChecker() : this(false) { }

		/// <summary>
		/// Keyed by price spread code, per instance. Entries are never removed, and the cached
		/// DataTable is the same object on every hit.
		/// </summary>
		Hashtable cachedPriceSpreadTable = new Hashtable();
		public PriceSpreadChecker(bool a_cached_price_spread_table)
		{
			this.isSpreadTableCached = a_cached_price_spread_table;
		}

		/// <summary>
		/// Zero is accepted, and the sign is ignored. Going from the top tier down, the first tier
		/// with price_from at or below the price decides the result. A price equal to price_from is
		/// accepted; otherwise the offset must be an exact multiple of that tier's step. Example:
		/// with rows (0.01, 0.001) and (0.25, 0.005), 0.27 gives an offset of 0.02 and passes,
		/// while 0.273 leaves a remainder of 0.003 and throws. A price below every price_from also
		/// throws.
		/// </summary>
		public void checkPrice(string a_ps_code, decimal a_price)
		{
			if (a_price == 0) return; // no upper/lower limit coverage
			decimal absPrice = Math.Abs(a_price);

			DataTable dt = getProductPriceSpread(a_ps_code);

			for (int i=dt.Rows.Count-1; i>=0; i--) 
			{
				decimal priceFrom = (decimal)dt.Rows[i]["price_from"];
				if (absPrice == priceFrom)
					return;
				if (absPrice > priceFrom) 
				{
					decimal priceStep = (decimal)dt.Rows[i]["price_step"];
					if ((absPrice - priceFrom) % priceStep == 0)
						return;
					throw new AppException("Error.InvalidValue", new string[] { "=Price" });
				}
			}
			throw new AppException("Error.InvalidValue", new string[] { "=Price" });
		}

		/// <summary>
		/// The cache is read and written only when caching is enabled and the code is non-empty;
		/// otherwise every call goes to the cache service. The method is virtual, so a subclass can
		/// supply the table.
		/// </summary>
		protected virtual DataTable getProductPriceSpread(string a_ps_code) 
		{
			DataTable dt = null;

			if (isSpreadTableCached && !Library.isEmpty(a_ps_code))
				dt = (DataTable)cachedPriceSpreadTable[a_ps_code];

			if (dt == null)
			{
				ICommonCacheService svc = (ICommonCacheService)ObjectRepository.getServerService(OBMENOServiceNames.CommonCacheService);
				dt = svc.getProductPriceSpread(a_ps_code);

				if (isSpreadTableCached && !Library.isEmpty(a_ps_code))
					cachedPriceSpreadTable[a_ps_code] = dt;
			}

			return dt;
		}

		/// <summary>
		/// Get the indexed price spread from the price spread table.
		/// </summary>
		/// <param name="a_price_spread_table">price spread table object</param>
		/// <param name="a_sub_type">product sub type, "S" gets special handling of zero and negative prices</param>
		/// <param name="a_price">the reference price</param>
		/// <param name="a_step_count">0 if exactly hit the price, >0 if move up, <0 if move down (decrease)</param>
		/// <returns></returns>
		public decimal getPrice(DataTable a_price_spread_table, string a_sub_type, decimal a_price, int a_step_count)
		{
			//get the closet match
			decimal p = getNearestPrice(a_price_spread_table, a_price);

			// The price is first snapped down in magnitude to the tier grid by getNearestPrice,
			// and the steps start from that snapped price. A negative count walks down by its
			// absolute value.
			if (a_step_count == 0)
				return p;
			else if (a_step_count > 0)
				return getPriceUp(0, a_price_spread_table, a_sub_type, p, a_step_count);
			else 
				return getPriceDown(0, a_price_spread_table, a_sub_type, p, -a_step_count);
		}

		public decimal getPrice(string a_ps_code, string a_sub_type, decimal a_price, int a_step_count)
		{
			// Same as the table overload, but the table comes from getProductPriceSpread, so the
			// cache setting applies.
			return getPrice(getProductPriceSpread(a_ps_code), a_sub_type, a_price, a_step_count); 
		}

		public int getPriceSpreadCount(decimal a_decimal_denom, string a_ps_code, decimal a_price1, decimal a_price2)
		{
			decimal minPrice = Math.Min(a_price1, a_price2);
			decimal maxPrice = Math.Max(a_price1, a_price2);
			// For prices on opposite sides of zero, each side is counted to zero separately, and 1
			// is added for each side.
			if (maxPrice > 0 && minPrice < 0)
				return getPriceSpreadCount(a_decimal_denom, a_ps_code, maxPrice, 0) + 1 + getPriceSpreadCount(a_decimal_denom, a_ps_code, -minPrice, 0) + 1;

			// For prices of the same sign, only the magnitudes are used.
			minPrice = Math.Min(Math.Abs(a_price1), Math.Abs(a_price2));
			maxPrice = Math.Max(Math.Abs(a_price1), Math.Abs(a_price2));

			long idxCount = 0;
			DataTable dt = getProductPriceSpread(a_ps_code);

			// Tiers are visited from the top down. Each tier below maxPrice adds the truncated
			// steps from its price_from to maxPrice, and maxPrice then moves down to that
			// price_from. When minPrice lies inside the current tier, the steps from price_from to
			// minPrice are subtracted and the count is returned. Example: with rows (0, 0.01) and
			// (10, 0.05), prices 9.5 and 10.5 give 10 + 1000 - 950 = 60.
			for (int i=dt.Rows.Count-1; i>=0; i--) 
			{
				decimal priceFrom = (decimal)dt.Rows[i]["price_from"];

				if (maxPrice > priceFrom)
				{
					decimal priceStep = (decimal)dt.Rows[i]["price_step"];
					idxCount += (long)((maxPrice-priceFrom) / priceStep);
					maxPrice = priceFrom;
					if (minPrice > priceFrom)
					{
						idxCount -= (long)((minPrice-priceFrom) / priceStep);
						return this.castInt(idxCount);
					}
				}
			}
			return this.castInt(idxCount);
		}

		/// <summary>
		/// Clamps the long count to the int range instead of overflowing.
		/// </summary>
		public int castInt(long value)
		{
			if (value > int.MaxValue)
				return int.MaxValue;
			else if (value < int.MinValue)  
				return int.MinValue;
			else
				return (int)value;
		}

		/// <summary>
		/// Unless the sub type is "S", a zero or negative price is mirrored: the helper steps the
		/// magnitude up and negates the result. Inside the tier below the price it steps down until
		/// it reaches that tier's price_from or runs out of steps. Any remaining steps continue in
		/// the next lower tier through recursion.
		/// </summary>
		private decimal getPriceDown(decimal a_decimal_denom, DataTable a_price_spread_table, string a_sub_type, decimal a_price, int a_step_count)
		{
			DataTable dt = a_price_spread_table; //price spread index table

			if (a_price <= 0 && ! "S".Equals(a_sub_type)) //turn the negative price to positive and revert the return value's sign
				return - getPriceUp(a_decimal_denom, a_price_spread_table, a_sub_type, -a_price, a_step_count);
			
			if (a_step_count > 0) //get the next quote on down step
			{
                for (int i=dt.Rows.Count-1; i >= 0; i--) 
				{
					decimal priceFrom = (decimal)dt.Rows[i]["price_from"];
					if (a_price > priceFrom)
					{
						decimal priceStep = (decimal)dt.Rows[i]["price_step"];
						decimal p = a_price;
						while (a_step_count > 0 && p > priceFrom)
						{
							a_step_count--;
							p -= priceStep;
						}
						if (a_step_count == 0) 
							return p;
						else
							return getPriceDown(a_decimal_denom, a_price_spread_table, a_sub_type, p, a_step_count);
					} //if 
				} //for
			} //if

			// For "S", steps left below the lowest tier continue with the first row's step, so the
			// price can reach zero or go negative. For any other sub type, those leftover steps
			// are dropped.
			if (a_step_count > 0 && "S".Equals(a_sub_type))
				a_price -= ((decimal)a_price_spread_table.Rows[0]["price_step"])*a_step_count;

			return a_price;
		}

		private decimal getPriceUp(decimal a_decimal_denom, DataTable a_price_spread_table, string a_sub_type, decimal a_price, int a_step_count)
		{
			DataTable dt = a_price_spread_table; //price spread index table

			// This mirrors getPriceDown: a negative price that is not "S" is stepped down in
			// magnitude and then negated.
			if (a_price < 0 && ! "S".Equals(a_sub_type)) //turn the negative price to positive and revert the return value's sign
				return - getPriceDown(a_decimal_denom, a_price_spread_table, a_sub_type, -a_price, a_step_count);

			//special handling of sub type "S" when price <= 0
			if (a_price <= 0 && "S".Equals(a_sub_type))
			{
				// countUp is the truncated number of first-row steps from the price up to the
				// first price_from. Example: price_from 1, step 0.5, price -1 gives countUp 4.
				// Three requested steps return 0.5. Six requested steps move the price to 1 and
				// leave 2 steps for the tier walk.
				int countUp = (int)(((decimal)a_price_spread_table.Rows[0]["price_from"] - a_price)
									/ ((decimal)a_price_spread_table.Rows[0]["price_step"]));

				decimal priceStep = (decimal)a_price_spread_table.Rows[0]["price_step"];
				if (countUp > a_step_count)
				{
					// All requested steps are taken upward with the first row's step, since they
					// do not reach the first price_from.
					a_price += a_step_count * priceStep;
					a_step_count = 0;
					return a_price;
				}
				else
				{
					a_price += countUp*priceStep;
					a_step_count -= countUp;
				}
			}

			if (a_step_count > 0) //get the next quote on up step
			{
                for (int i=dt.Rows.Count-1; i >= 0; i--) 
				{
					decimal priceFrom = (decimal)dt.Rows[i]["price_from"];
					if (a_price >= priceFrom)
					{
						decimal priceStep = (decimal)dt.Rows[i]["price_step"];
						// The top tier has no upper boundary, so all remaining steps are applied
						// at once.
						if (i == dt.Rows.Count-1) //at the last boundary, just count the step
							return a_price + priceStep * a_step_count;
						decimal p = a_price;
						// Steps are taken only until the price reaches the next tier's price_from,
						// and the rest continue there through recursion.
						decimal priceNext = (decimal)dt.Rows[i+1]["price_from"];
						while (a_step_count > 0 && p < priceNext)
						{
							a_step_count--;
							p += priceStep;
						}
						if (a_step_count == 0) 
							return p;
						else
							return getPriceUp(a_decimal_denom, a_price_spread_table, a_sub_type, p, a_step_count);
					} //if 
				} //for
			} //if

			return a_price; //no step, return as it is (e.g. in boundary)
		}

		/// <summary>
		/// Snaps the magnitude down to the grid of its tier and then restores the sign, so negative
		/// prices snap toward zero. Example: with rows (0.01, 0.001) and (0.25, 0.005), 0.273 gives
		/// 0.27 and -0.273 gives -0.27. A magnitude below every price_from is returned unchanged.
		/// </summary>
		private decimal getNearestPrice(DataTable a_price_spread_table, decimal a_price)
		{	
			decimal absign = (a_price >= 0) ? (decimal)1 : (decimal)-1;
			decimal absPrice = Math.Abs(a_price);

			DataTable dt = a_price_spread_table; //price spread index table

			for (int i=dt.Rows.Count-1; i >= 0; i--) 
			{
				decimal priceFrom = (decimal)dt.Rows[i]["price_from"];
				if (absPrice == priceFrom)
					return absign * absPrice; //exactly hit the one of boundary

				if (absPrice > priceFrom)
				{
					decimal priceStep = (decimal)dt.Rows[i]["price_step"];
					decimal reminder = (absPrice - priceFrom) % priceStep;
					return absign * (absPrice - reminder); // >= priceFrom 
				}
			}
			return absign * absPrice; //hit the bottom boundary
		}

		private void debugOut(object a_msg, params object[] a_param)
		{
			Library.debugOut(this, a_msg, a_param);
		}
	}

	/// <summary>
	/// Logging is on by default; the delegates start null and the flags start false or null until a
	/// caller sets them.
	/// </summary>
	public class CalculationOption
	{
		public bool logging = true;
		public Func<string, string, System.Threading.Tasks.Task<decimal>> funcGetCombinedCommodityLongOptionPL;

        public Func<string, decimal, System.Threading.Tasks.Task<decimal?>> funcGetMarkToMarketPrice;

        public string marginScalingCode;
		public bool calcInterCommodity;
		public bool? ignoreExpiredProduct;
	}

	[Serializable()]
	public class SPANCalcMarginInfo : ISPANMarginInfo
	{
		private decimal maintenanceMargin;
		private decimal initialMargin;
		private string riskDetail;

		/// <summary>
		/// The constructor takes the initial margin first and the maintenance margin second, so
		/// callers must pass the arguments in that order. The values cannot be changed after
		/// construction.
		/// </summary>
		public SPANCalcMarginInfo(decimal iMargin, decimal mMargin, string risk)
		{
			this.maintenanceMargin = mMargin;
			this.initialMargin= iMargin;
			this.riskDetail = risk;
		}

		public decimal getMaintenanceMargin() { return maintenanceMargin; }
		public decimal getInitialMargin()     { return initialMargin;     }
		
		/// <summary>
		/// Sends the stored risk detail text to the library debug output and does nothing else.
		/// </summary>
		public void showAllRisk()
		{
			this.debugOut(riskDetail);
		}

		private void debugOut(object a_msg, params object[] a_param)
		{
			lib.util.Library.debugOut(this, a_msg, a_param);
		}
	}
}
