/*
 * Gathers static helpers shared by the order, pricing, account and account-opening code: status
 * and order type tests, code and product formatting, contract month and fraction price
 * conversions, summer time and trade date rules, withdrawal limits, profit and loss figures, and
 * user trading permission checks. Many methods only read strings or DataRow columns and return a
 * value. Others fetch services from ObjectRepository to query the database, read caches, generate
 * passwords, send notifications, print a report or run transactions. The static state is the two
 * public fields clientNoFormatter and spanCalc, and the client number helpers read the first one.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using obmeno.cache;
using lib.util;
using obmeno.order;
using lib.info;
using obmeno.interfaces;
using lib.exception;
using lib.data;
using lib.security;
using lib.service;
using obmeno.hkex.ocg;
using static lib.util.Library;
using lib.util.extensions;

namespace obmeno.info
{
	public class OBMENOInfo
	{
		public const string AppVersion = "1.26.2.12";
		/// <summary>
		/// Optional hook for client number conversion. While it is null, toClientID, toIVRSLoginID
		/// and toBankPaymentNo return the account text unchanged.
		/// </summary>
		public static ClientNoFormatter clientNoFormatter = null;
		public static ISPANCalc spanCalc = null;

		// "Pending"
		public static bool isPendingOrder (string a_status)
		{
			return a_status == OrderStatus.New || a_status == OrderStatus.WaitForApprove;
		}

		// "Matched"
		public static bool isQueuedOrder (string a_status)
		{
			return a_status == OrderStatus.Processing || a_status == OrderStatus.Queued || a_status == OrderStatus.PartialExec;
		}

		public static bool isOutstandingOrder (string a_status)
		{
			// Written as a negative test, so any status other than Cancelled, FullyExec or
			// Rejected counts as outstanding, including null, empty and Unknown.
			return a_status != OrderStatus.Cancelled && a_status != OrderStatus.FullyExec && a_status != OrderStatus.Rejected;
		}

		public static bool isFilledOrder (string a_status)
		{
			return a_status == OrderStatus.PartialExec || a_status == OrderStatus.FullyExec;
		}

		public static bool isFilledOrQueueOrder (string a_status)
		{
			// Unlike isQueuedOrder, this leaves out Processing and adds FullyExec.
			return a_status == OrderStatus.Queued || a_status == OrderStatus.PartialExec || a_status == OrderStatus.FullyExec;
		}

		public static bool isHoldOrder (DataRow a_row)
		{
			// HOLD, TIME and TNT always count as a hold. Any other condition code counts only when
			// generic_conditional_order is not Y and OrderCondition.isHoldOrder accepts it. The
			// row must carry both columns, or the DataRow indexer throws.
			string hcc = OrderCondition.getConditionCode(a_row["hold_release_condition"].ToString());
			return hcc == "HOLD" || hcc == "TIME" || hcc == "TNT" ||
				(a_row["generic_conditional_order"].ToString() != "Y" && OrderCondition.isHoldOrder(hcc));
		}

		public static string toggleBuySell (string a_bs)
		{
			// Only the two BSFlag values swap; anything else, null included, comes back as given.
			if (a_bs == BSFlag.Buy)
				return BSFlag.Sell;
			else if (a_bs == BSFlag.Sell)
				return BSFlag.Buy;
			else
				return a_bs;
		}

		public static bool isValidOrderStatus (string a_status)
		{
			// Accepts the eight order statuses. Unknown, which the colour helpers handle, is not
			// one of them.
			return a_status == OrderStatus.Cancelled 
				|| a_status == OrderStatus.FullyExec 
				|| a_status == OrderStatus.Rejected
				|| a_status == OrderStatus.New 
				|| a_status == OrderStatus.WaitForApprove
				|| a_status == OrderStatus.Processing
				|| a_status == OrderStatus.Queued
				|| a_status == OrderStatus.PartialExec;
		}

		public static bool isValidOrderInputChannel (string a_channel)
		{
			return a_channel == OrderInputChannel.Internet
				|| a_channel == OrderInputChannel.IVRS
				|| a_channel == OrderInputChannel.Mango
				|| a_channel == OrderInputChannel.Mobile
				|| a_channel == OrderInputChannel.TradingStation
				|| a_channel == OrderInputChannel.GreyMarket;
		}

		public static bool isContractBasedProduct (string a_product_type)
		{
			// Contract based means an amount factor of zero, which getProductTypeAmountFactor
			// gives only for FUT and OPT; STKOPT, for example, gives false.
			return getProductTypeAmountFactor(a_product_type) == decimal.Zero;
		}

		public static bool isConditionalOrder (string a_condition_type)
		{
			// Null or empty, NORM, HOLD and TIME are plain orders. Every other code counts as
			// conditional, TNT included, even though isHoldOrder treats TNT as a hold.
			return !isEmpty(a_condition_type) &&
				a_condition_type != "NORM" &&
				a_condition_type != "HOLD" &&
				a_condition_type != "TIME";
		}

		public static bool isNormalOrderClass (string a_class)
		{
			// An empty class counts as normal, as do batch, FIX and order agent orders; special
			// lot, demo and every other class do not.
			return isEmpty(a_class) 
				|| a_class == OrderClass.BatchOrder 
				|| a_class == OrderClass.FIXOrder
				|| a_class == OrderClass.OrderAgentOrder;
		}

		public static decimal getLoanPercent (string a_margin_class, DataRow a_sys_row, DataRow a_row)
		{
			// The margin class is appended to the column name, so class A reads loan_percent_A. If
			// the system row's table has no such column, the plain loan_percent column is used.
			// Only the system row's table is checked, so a_row, when given, must also have the
			// chosen column.
			string col_name = "loan_percent_" + a_margin_class;

			if (a_sys_row.Table.Columns[col_name] == null)
				col_name = "loan_percent";
			// A non-null value on the specific row wins; a null row or a null value falls back to
			// the system row.
			if (a_row != null && !a_row.IsNull(col_name))
				return toDecimal(a_row[col_name]);
			return toDecimal(a_sys_row[col_name]);
		}
		public static decimal getLoanPercent(string a_margin_class, DataRow a_sys_row, DataRow a_product_info_row, DataRow a_client_product_info_row)
		{
			string col_name = "loan_percent";

			// The client product row wins when it has a non-null loan_percent, and Contains keeps
			// rows without that column from throwing. Otherwise the product row and then the
			// system row decide, by the three-argument overload.
			if (a_client_product_info_row != null && a_client_product_info_row.Table.Columns.Contains(col_name) && !a_client_product_info_row.IsNull(col_name))
			{
				return toDecimal(a_client_product_info_row[col_name]);
			}
			return getLoanPercent(a_margin_class, a_sys_row, a_product_info_row);

		}
		public static string formatInternetLoginId (string a_site, string a_user)
		{
			// The site is ignored and the login id is the user text as given.
			return a_user;
		}

		public static string formatIVRSLoginId (string a_site, string a_user)
		{
			return null;
		}


		public static string formatClientAccCode (string a_site, string a_cacc_code)
		{
			// Padding depends on the site. SSC pads to 7 characters. TGM pads codes ending in P to
			// 9, codes ending in C or H and all-digit codes to 8, and leaves other codes alone, so
			// 123P becomes 00000123P and 45 becomes 00000045. PadLeft never shortens, so longer
			// codes stay as they are, and other sites get the code back unchanged.
			if (a_cacc_code != null && a_site == "SSC")
				return a_cacc_code.PadLeft(7, '0');
			else if (a_cacc_code != null && a_site == "TGM")
			{
				if (a_cacc_code.EndsWith("P"))
					return a_cacc_code.PadLeft(9, '0');
				else if (a_cacc_code.EndsWith("C") || a_cacc_code.EndsWith("H"))
					return a_cacc_code.PadLeft(8, '0');
				else if (!a_cacc_code.Any(c => !char.IsDigit(c))) //is digit only
					return a_cacc_code.PadLeft(8, '0');
				else
					return a_cacc_code;
			}
			else
				return a_cacc_code;
		}

		public static string getSPANFuturesContractMonthCode (string a_yyyy_mm)
		{
			// Appends -01 so a YYYY-MM value parses as a full date. A failed parse comes back as
			// DateTime.MinValue and is raised as an exception.
			DateTime date = toDateTime (a_yyyy_mm + "-01", "yyyy-MM-dd");
			if (date == DateTime.MinValue)
				throw new Exception ("Invalid Contract Month (YYYY-MM) : " + a_yyyy_mm);

			// Futures month letter plus the fourth character of the year, its last digit for a
			// four-digit year: 2025-03 gives H5.
			return getSPANFuturesContractMonthCodes ()[date.Month - 1] + date.Year.ToString ().Substring (3, 1);
		}

		public static string getSPANOptionContractMonthCode (string a_yyyy_mm, bool is_call)
		{
			// Calls use the letters A to L and puts M to X, each followed by the last year digit:
			// 2025-03 gives C5 for a call and O5 for a put.
			DateTime date = toDateTime (a_yyyy_mm + "-01", "yyyy-MM-dd");
			if (date == DateTime.MinValue)
				throw new Exception ("Invalid Contract Month (YYYY-MM) : " + a_yyyy_mm);

			if (is_call)
				return getSPANCallOptionsContractMonthCodes () [date.Month - 1] + date.Year.ToString ().Substring (3, 1);
			else
				return getSPANPutOptionsContractMonthCodes () [date.Month - 1] + date.Year.ToString ().Substring (3, 1);
		}

		static string[] getSPANFuturesContractMonthCodes ()
		{
			// Index 0 is January. Each call builds a new array, so no caller can change the table
			// another caller sees; getContractMonth maps letters back to months with these same
			// tables.
			return new string[12] { "F", "G", "H", "J", "K", "M", "N", "Q", "U", "V", "X", "Z" };
		}

		static string[] getSPANCallOptionsContractMonthCodes ()
		{
			return new string[12] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L" };
		}

		static string[] getSPANPutOptionsContractMonthCodes ()
		{
			// The put letters follow on from the call letters with no overlap, which lets
			// getContractMonth try the call table first and then the put table.
			return new string[12] { "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X" };
		}

		public static string getFuturesContractMonth (string a_product_code)
		{
			return getContractMonth (true, a_product_code);
		}

		public static string getOptionsContractMonth (string a_product_code)
		{
			return getContractMonth (false, a_product_code);
		}

		public static string getContractProductGroup (string a_product_code)
		{
			// findContractProductGroup gives null or empty for codes it cannot split, and this
			// wrapper turns that into an exception.
			string productGroup = findContractProductGroup(a_product_code);
			if (isEmpty(productGroup))
				throw new Exception ("Invalid Futures/Options Contract Month Code" + a_product_code);
			return productGroup;
		}
		public static string findContractProductGroup (string a_product_code)
		{
			if (isEmpty (a_product_code))
				return null;
			// Reverses the code, drops the trailing digits (the year) and one more character (the
			// month letter), then reverses back. It keeps the first character of what remains
			// whatever it is, then letters up to the first non-letter. HSIH5 becomes 5HISH, then
			// HISH, then ISH, and reversed back gives HSI.
			char[] remaining = a_product_code.Reverse ().SkipWhile (char.IsDigit).Skip (1).Reverse ().ToArray ();
			// Nothing left, as with one letter followed by digits such as H5, means no group.
			if (remaining.Length == 0)
				return null;
			return remaining [0] + new string (remaining.Skip (1).TakeWhile (char.IsLetter).ToArray ());
		}

		static string getContractMonth (bool a_is_futures, string a_product_code)
		{
			if (isEmpty (a_product_code))
				throw new Exception ("Invalid Futures/Options Contract Month Code" + a_product_code);

			// yy is the run of trailing digits and mm the single character before it, so HSIH5
			// gives yy 5 and mm H.
			string yy = new string(a_product_code.Reverse().TakeWhile(current => char.IsDigit(current)).Reverse().ToArray()); 
			string mm = a_product_code.Substring (a_product_code.Length - yy.Length - 1, 1);
			// Rejects a month character that is not a letter and a year of more than two digits.
			if (!mm.All (c => char.IsLetter (c)) || yy.Length > 2 || !yy.All (c => char.IsDigit (c)))
				throw new Exception ("Invalid Futures/Options Contract Month Code" + a_product_code);

			int mmNo = 0;
			if (a_is_futures)
			{
		                var futuresCodes = getSPANFuturesContractMonthCodes();
				// Months are numbered from 1 by table position; each letter appears once in each
				// table, so at most one index matches.
				for (int i = 1; i <= futuresCodes.Length; i++)
					if (mm == futuresCodes [i - 1])
						mmNo = i;
			}
			else
			{
		                var callCodes = getSPANCallOptionsContractMonthCodes();
				for (int i = 1; i <= callCodes.Length; i++)
					if (mm == callCodes [i - 1])
						mmNo = i;
				// Option codes look in the call letters first and only then in the put letters, so
				// one method serves both.
				if (mmNo == 0)
				{
		                        var putCodes = getSPANPutOptionsContractMonthCodes();
					for (int i = 1; i <= putCodes.Length; i++)
						if (mm == putCodes [i - 1])
							mmNo = i;
				}
			}

			// logic is a bit complex here
			// find the first year from this year on whose last digit(s) match the input, ie. 
			// input    now    return
			//   5      2008    2015
			//   5      2011    2015
			//  12      2008    2012
			//  12      2011    2012
			int yyyy = DateTime.Today.Year;
			// Worked in 2025: a year digit of 5 gives 2025 and stays, while 4 gives 2024, which is
			// in the past and moves on by 10 to 2034.
			int yyNoFound = toInt (yyyy.ToString ().Substring (0, 4 - yy.Length) + yy);
			while (yyNoFound < yyyy)
				yyNoFound += 10;

			// The month number is padded to two digits, so March in 2025 gives 2025-03.
			return yyNoFound.ToString () + "-" + mmNo.ToString ().PadLeft (2, '0');
		}


		//Format the SPAN Code Suffix eg.MQG5
		public static string formatSPANCodeSuffix (string a_exchange, DateTime a_expiry,
                                                           string a_call_put, string a_strike_price)
		{
			// The exchange argument is not read. Futures get the month letter plus the last year
			// digit; a call or put adds /, the strike text and C or P. A June 2025 expiry gives
			// M5, or M5/100C for a call at strike 100.
			string[] monthSeries = getSPANFuturesContractMonthCodes();
			int month = a_expiry.Month;
			int year = Convert.ToInt32 (a_expiry.Year.ToString().Substring(a_expiry.Year.ToString().Length - 1));
			string suffix = monthSeries [month-1] + year.ToString();

			if (a_call_put == "C" || a_call_put == "P")
				return suffix + "/" + a_strike_price + a_call_put;
			else
				return suffix;  //return futures suffix
		}


		public static string formatProductCode(string a_exchange, string a_product_code)
		{
			try
			{
				// Numeric HKEX and PRE-IPO codes are trimmed and padded to five digits, so 5
				// becomes 00005. A code that toInt reads as zero, which includes text that isn't a
				// number, comes back untouched.
				if (a_exchange == "HKEX" || a_exchange == "PRE-IPO")
				{
					if (toInt(a_product_code) == 0)
						return a_product_code;
					return a_product_code.Trim().PadLeft(5, '0');
				}

				// Shanghai and Shenzhen A and B codes follow the same rule with six digits.
				if (a_exchange == "SH-A" || a_exchange == "SH-B"
					|| a_exchange == "SZ-A" || a_exchange == "SZ-B")
				{
					if (toInt(a_product_code) == 0)
						return a_product_code;
					return a_product_code.Trim().PadLeft(6, '0');
				}

				if (isHKFuturesOrStockOptionExchange (a_exchange))
				{
					string str = a_product_code.Trim();

					// On HKF and HKSF, a code ending in + is a month shortcut. A leading * builds
					// HC, a leading dot MH and no prefix HS, each followed by the two-digit year
					// and the padded month. A month earlier than the current one rolls into next
					// year: in August 2025, 3+ gives HS2603 and 9+ gives HS2509.
					if (str.EndsWith ("+"))
					{
						getSPANFuturesContractMonthCodes();
						str = str.Substring (0, str.Length - 1);

						int year;
						if (str.StartsWith ("*"))
						{
							str = str.Substring (1);
							int mm = Convert.ToInt32 (str);
							year = DateTime.Today.Year;
							if (mm < DateTime.Today.Month)
								year += 1;
							return "HC" + year.ToString().Substring(2) + 
								str.PadLeft (2, '0');
						}
						else if (str.StartsWith ("."))
						{
							str = str.Substring (1);
							int mm = Convert.ToInt32 (str);
							year = DateTime.Today.Year;
							if (mm < DateTime.Today.Month)
								year += 1;
							return "MH" + year.ToString().Substring(2) + 
								str.PadLeft (2, '0');
						}
						else
						{
							int mm = Convert.ToInt32 (str);
							year = DateTime.Today.Year;
							if (mm < DateTime.Today.Month)
								year += 1;
							return "HS" + year.ToString().Substring(2) + 
								str.PadLeft (2, '0');
						}
					}
				}
				
				return a_product_code;
			}
			catch (Exception e)
			{
				// Any failure, such as a non-numeric month before the +, is logged through
				// Library.errHandle and the input is returned unchanged, so callers never see the
				// exception.
				Library.errHandle ("OBMENOInfo", e);
				return a_product_code;
			}
		}

		public static bool isNullPrice (string a_exchange, string a_order_type)
		{
			// At-auction market orders, market orders and ByQty orders carry no price.
			if (isAtAuctionMarketOrderType (a_exchange, a_order_type))
				return true;
			//avoid Exchange.getProductInfo
			//because Exchange.getProductInfo returns null if exchange not opened
			if (isMarketOrderType (a_exchange, a_order_type))
				return true;
			if (a_order_type == "ByQty")
				return true;
			return false;
		}

		public static bool isPreIPOExchange (string a_exchange)
		{
			return a_exchange == "PRE-IPO" || a_exchange == "PHK-IPO";
		}


		public static bool isMarketOrderType (string a_exchange, string a_order_type)
		{
			// M and Market are market orders on any exchange; on SIM, any type that starts with
			// Market also counts.
			if (a_order_type == "M" || a_order_type == "Market")
				return true;
			if (a_exchange == "SIM" && a_order_type.StartsWith ("Market")) //Mkt1 or Market2
				return true;
			return false;
		}

		public static decimal? getLastOrderPrice (DataRow a_order_row)
		{
			// The remark is parsed by APIOrderData.create. The null-conditional gives null both
			// when that yields nothing and when no last price is recorded.
			APIOrderRemark rm = APIOrderData.create (a_order_row ["api_order_remark"].ToString ())?.api_order_remark;
			if (rm != null && rm.last_order_price != null)
				return rm.last_order_price;
			return null;
		}
		public static bool isExtendedTradingOrder(DataRow a_order_row)
		{
			APIOrderRemark rm = APIOrderData.create(a_order_row["api_order_remark"].ToString())?.api_order_remark;
			// Only an explicit N turns extended trading off; a missing remark or flag counts as
			// allowed.
			if (rm != null && rm.extended_trading != null)
				return rm.extended_trading != "N";
			return true;
		}

		public static bool isAtAuctionOrderType(string a_exchange, string a_order_type)
		{
			// Adds the HKEX type I, an auction order that carries a price, to the at-auction
			// market types.
			return isAtAuctionMarketOrderType(a_exchange, a_order_type) || (a_exchange == "HKEX" && a_order_type == "I");
		}
		public static bool isAtAuctionMarketOrderType (string a_exchange, string a_order_type)
		{
			// AO is accepted on every exchange, A only on HKEX, MOO on HKF, HKSF and HKMEX, and FP
			// only on TW.
			if (a_order_type == "AO")
				return true;
			if (a_exchange == "HKEX" && a_order_type == "A")
				return true;
			if (isHKFuturesOrStockOptionExchange (a_exchange) && a_order_type == "AO")
				return true;
			if (isHKFuturesOrStockOptionExchange (a_exchange) && a_order_type == "MOO")
				return true;
			if (a_exchange == "HKMEX" && a_order_type == "MOO")
				return true;
			if (a_exchange == "TW" && a_order_type == "FP")
				return true;
			return false;
		}

		public static string getOrderTypeName (string a_lang, string a_exchange, string a_order_type)
		{
			// because OTC_F exchange doesn't have any order type table
			// so, if first msg is empty get msg without exchange code key
			// ie. "Lookup.ORDER_TYPE.OTC_F.L", "Lookup.ORDER_TYPE.L"

			string s = findMsg (a_lang, "Lookup.ORDER_TYPE." + a_exchange + "." + a_order_type);
			if (isEmpty (s))
				s = findMsg (a_lang, "Lookup.ORDER_TYPE." + a_order_type);
			// When neither key has a message, the raw order type code is shown.
			if (isEmpty (s))
				s = a_order_type;
			return s;
		}

		public static string getOrderValidityName (string a_lang, string a_validity)
		{
			// No validity means a day order, so the DAY label is used.
			if (isEmpty (a_validity))
				return msg (a_lang, "Lookup.ORDER_VALIDITY.DAY");
			else
				return msg (a_lang, "Lookup.ORDER_VALIDITY." + a_validity);
		}


		public static string getOrderNoWithSuffix (string a_order_no, string a_order_class)
		{
			if (isEmpty (a_order_no))
				return a_order_no;
			// Only codes that survive a round trip through toInt get a suffix, so 00123 and 12A
			// come back as they are, while 123 with the special lot class becomes 123(S).
			if (a_order_no != toInt (a_order_no).ToString ())
				return a_order_no;

			if (a_order_class == OrderClass.SpecialLotOrder)
				return a_order_no + "(S)";
			else if (a_order_class == OrderClass.ExecutedOrder)
				return a_order_no + "(E)";
			else if (a_order_class == OrderClass.UnsolicitedTrade)
				return a_order_no + "(T)";
			else if (a_order_class == OrderClass.ExchangeTrade)
				return a_order_no + "(M)";
			else if (a_order_class == OrderClass.DemoOrder)
				return a_order_no + "(D)";
			else if (a_order_class == OrderClass.InternalOddLotOrder)
				return a_order_no + "(O)";
			else
				return a_order_no;
		}

		public static DataTable getOrderCharges(DataRow a_order_row)
		{
			DataRow r = a_order_row;

			// Charges kept on the order remark under CHARGES come first. Without them the charges
			// are read from the database by order_id.
			string charges = new NameValuePairs(r["order_remark"].ToString())["CHARGES"];
			if (isEmpty(charges))
			{
				string order_id = r["order_id"].ToString();
				ParameterRow p = new ParameterRow();
				p.addParameter("order_id", order_id);
				return ((IDBEngine)(ObjectRepository.getServerService(lib.info.ServiceNames.DB_ENGINE))).retrieveTable("ViewOrderEnquiry.GetCharge", p);
			}
			else
			{
				// The exchange's charge table supplies other_names for each charge_code; a later
				// row with the same code replaces an earlier one.
				DataTable tbl = ((ICacheService)(ObjectRepository.getServerService(OBMENOServiceNames.CacheService))).getExchangeCharges (r["exchange_code"].ToString ());

				Dictionary<string, string> chargesOtherNames = new Dictionary<string, string> ();
				foreach (DataRow rChg in tbl.Rows)
					chargesOtherNames[rChg["charge_code"].ToString ()] =
						rChg["other_names"].ToString ();

				DataTable otbl = new DataTable ();
				otbl.Columns.Add ("name", typeof (string));
				otbl.Columns.Add ("other_names", typeof (string));
				otbl.Columns.Add ("amt", typeof (decimal));
				// The stored text is code:amount pairs joined by |, so A:12.5|B:0.3 gives two
				// rows. A pair without a colon still gets a row, with amt left null.
				string[] arrayCharges = charges.Split ('|');
				foreach (string ac in arrayCharges)
				{
					string[] arrayItem = ac.Split (':');
					if (arrayItem.Length == 0)
						continue;
					DataRow rChg = otbl.NewRow ();
					rChg["name"] = arrayItem[0];
					rChg["other_names"] = chargesOtherNames.TryGetValue(arrayItem[0]);
					if (arrayItem.Length > 1)
						rChg["amt"] = toDecimal (arrayItem[1]);
					otbl.Rows.Add (rChg);
				}
				// AcceptChanges marks every row Unchanged, so the result carries no pending
				// additions.
				otbl.AcceptChanges ();
				return otbl;
			}
		}

		public static string getOrderInputChannelName (string a_lang, string a_channel)
		{
			// DEFAULT uses the (Default) message key; every other channel uses its INPUT_CHANNEL
			// lookup key.
			if (a_channel == "DEFAULT")
				return msg (a_lang, "(Default)");
			return msg (a_lang, "Lookup.INPUT_CHANNEL." + a_channel);
		}

		public static string getTradingLimitName (string a_lang, string a_limit_code, string a_name, string a_other_names)
		{
			// The other-names text is asked for a name in the language, with the TradingLimit
			// message as the fallback. Only when that is empty is the plain name used.
			string otherName = new Names (a_other_names).getName (a_lang, msg (a_lang, "TradingLimit." + a_limit_code));
			if (!isEmpty (otherName))
				return otherName;
			return a_name;
		}

		public static string getProductTypeGroup (string a_product_type)
		{
			// Only FUT and OPT map to FUT_OPT; everything else, STKOPT and null included, maps to
			// EQTY.
			if (a_product_type == "FUT" || a_product_type == "OPT")
				return "FUT_OPT";
			else
				return "EQTY";
		}

		public static decimal getProductTypeAmountFactor (string a_product_type)
		{
			// Zero for futures and options and one for the rest; isContractBasedProduct relies on
			// the zero.
			if (getProductTypeGroup (a_product_type) == "FUT_OPT")
				return decimal.Zero;
			else
				return decimal.One;
		}

		// Implementation move from GuiInfo
		public static Color getPriceChangeColor(decimal a_num)
		{
			// Zero counts as a rise and shows green.
			if (a_num >= decimal.Zero)
				return Color.Green;
			else
				return Color.Red;
		}
		
		public static Color getBSFlagColor(string a_bs)
		{
			return getBSFlagColor(a_bs, false);
		}
		public static Color getBSFlagBackColor(string a_bs)
		{
			return getBSFlagBackColor(a_bs, false);
		}
		public static Color getBSFlagColor(string a_bs, bool reverse)
		{
			// reverse swaps the buy and sell colours; any other flag gets the normal window text
			// colour.
			if (a_bs == BSFlag.Buy)
				return reverse ? Color.Red : Color.Blue;
			else if (a_bs == BSFlag.Sell)
				return reverse ? Color.Blue : Color.Red;
			else
				return SystemColors.WindowText;
		}
		public static Color getBSFlagBackColor(string a_bs, bool reverse)
		{
			if (a_bs == BSFlag.Buy)
				return reverse ? Color.LightPink : Color.LightBlue;
			else if (a_bs == BSFlag.Sell)
				return reverse ? Color.LightBlue : Color.LightPink;
			else
				return SystemColors.Control;
		}

		public static string getOrderStatusCode(string a_status, string a_sub_status)
		{
			// A sub status is added in brackets, so status S with sub status X gives S(X).
			if (isEmpty(a_sub_status))
				return a_status;
			else
				return a_status + "(" + a_sub_status + ")";
		}
		public static Color getShortSellColor ()
		{
			return Color.Purple;
		}
		public static Color getShortSellBuyBackColor()
		{
			return Color.BlueViolet;
		}

		public static Color getOrderStatusForeColor(string a_code)
		{
			// White text goes with the two dark back colours: green for partial fills and black
			// for Unknown.
			if (a_code == OrderStatus.PartialExec || a_code == OrderStatus.Unknown)
				return Color.White;
			return Color.Black;
		}

		public static Color getOrderStatusBackColor(string a_code)
		{
			if (a_code == OrderStatus.Cancelled)
				return Color.Red;
			else if (a_code == OrderStatus.FullyExec)
				return Color.GreenYellow;
			else if (a_code == OrderStatus.New)
				return Color.Yellow;
			else if (a_code == OrderStatus.PartialExec)
				return Color.Green;
			else if (a_code == OrderStatus.Processing)
				return Color.LightGray;
			else if (a_code == OrderStatus.Queued)
				return Color.Orange;
			else if (a_code == OrderStatus.Rejected)
				return Color.Pink;
			else if (a_code == OrderStatus.WaitForApprove)
				return Color.Cyan;
			else if (a_code == OrderStatus.Unknown)
				return Color.Black;
			else
				return SystemColors.Control;
		}

		public static decimal toPriceFromNAV(decimal a_nav_price, int a_decimal_denominator)
		{
			// The fraction is written in the denominator's digits. With 32, NAV 101.5 keeps 101
			// and turns 0.5 into 0.5 times 0.32 = 0.16, giving 101.16, which reads as 101 and
			// 16/32. A denominator of 1 or less is only rounded to 8 places, and toNAVPrice
			// reverses the step.
			if (a_decimal_denominator > 0 && a_decimal_denominator != 1)
			{
				return round(decimal.Truncate(a_nav_price) + (a_nav_price - decimal.Truncate(a_nav_price)) * toDecimal("0." + a_decimal_denominator.ToString()), 8);
			}
			else
				return round(a_nav_price, 8);
		}

		public static string formatPrice(decimal a_price, int a_decimal_denominator = 1, string a_format_string = "0.########")
		{
			if (a_decimal_denominator > 1)
			{
				// Fraction prices show as many decimals as the denominator has digits, then
				// /denominator, so 101.5 with 32 gives 101.16/32. A denominator of 1 or less uses
				// a_format_string.
				return toPriceFromNAV(a_price, a_decimal_denominator).ToString("0." + "0".PadLeft(a_decimal_denominator.ToString().Length, '0')) + "/" + a_decimal_denominator.ToString();
			}
			else
				return a_price.ToString(a_format_string);
		}

		public static decimal toNAVPrice(decimal a_price, int a_decimal_denominator)
		{
			// Rounds to 8 places unless told otherwise.
			return toNAVPrice(a_price, a_decimal_denominator, 8);
		}
		public static decimal toNAVPrice(decimal a_price, int a_decimal_denominator, int a_decimal_place)
		{
			int decimalPlace = a_decimal_place;
			if (a_decimal_denominator > 1)
			{
				// Inverse of toPriceFromNAV: 101.16 with denominator 32 gives 0.16 / 0.32 = 0.5,
				// so 101.5.
				return round(decimal.Truncate(a_price) + (a_price - decimal.Truncate(a_price)) / toDecimal("0." + a_decimal_denominator.ToString()), decimalPlace);
			}
			else
				return round(a_price, decimalPlace);
		}


		/// <summary>
		/// Counts the decimals of a 0.x text after trailing zeros are trimmed: 0.010 gives 2 and
		/// 0.5 gives 1. Text that does not start with 0. gives 0.
		/// </summary>
		public static int toPSCodeDecimalPlace(string a_ps_code)
		{
			string ps_code = a_ps_code;
			if (ps_code.StartsWith("0."))
			{
				return ps_code.Substring(2).TrimEnd('0').Length;
			}
			return 0;
		}

		public static void initSetting ()
		{
			// Registers one message class for each language key: eng, big5, gb and jp.
			Library.setMsgClassName ("eng", "obmeno.info.OBMENOMsg_eng");

			Library.setMsgClassName ("big5", "obmeno.info.OBMENOMsg_big5");

			Library.setMsgClassName ("gb", "obmeno.info.OBMENOMsg_gb");

			Library.setMsgClassName ("jp", "obmeno.info.OBMENOMsg_jp");
		}

		/// <summary>
		/// Finds the nth given weekday of a month, at midnight. A positive position counts forward
		/// from the 1st and a negative one back from the last day. For Sunday, 2 in March 2025, the
		/// 1st is a Saturday, so the first Sunday is the 2nd and the second is the 9th. A position
		/// of 0 runs neither loop and returns the last day of the month.
		/// </summary>
		static DateTime getDate (int a_year, int a_month, DayOfWeek a_dow, int a_dow_pos)
		{
			DateTime t = DateTime.Now;
			int dow_pos = a_dow_pos;
			if (a_dow_pos > 0)
			{
				t = new DateTime (a_year, a_month, 1);
				while (dow_pos > 0)
				{
					if (t.DayOfWeek == a_dow)
					{
						dow_pos--;
						if (dow_pos > 0)
							t = t.AddDays (1);
					}
					else
						t = t.AddDays (1);
				}
			}
			else
			{
				t = new DateTime (a_year, a_month, DateTime.DaysInMonth(a_year, a_month));
				while (dow_pos < 0)
				{
					if (t.DayOfWeek == a_dow)
					{
						dow_pos++;
						if (dow_pos < 0)
							t = t.AddDays (-1);
					}
					else
						t = t.AddDays (-1);
				}
			}
			return t;
		}

		public static bool isDayLightSavingTime (string a_exchange, DateTime a_time)
		{
			if (a_exchange == "US")
			{
				// US summer time runs from the second Sunday of March to the first Sunday of
				// November, both at midnight in a_time's year. a_time is compared as given, with
				// no time zone conversion.
				DateTime begin_date = getDate (a_time.Year, 3, DayOfWeek.Sunday, 2);
				DateTime end_date = getDate (a_time.Year, 11, DayOfWeek.Sunday, 1);
				return a_time >= begin_date && a_time < end_date;
			}
			else if (a_exchange == "UK")
			{
				// UK summer time runs from the last Sunday of March to the last Sunday of October:
				// 30 March to 26 October in 2025.
				DateTime begin_date = getDate (a_time.Year, 3, DayOfWeek.Sunday, -1);
				DateTime end_date = getDate (a_time.Year, 10, DayOfWeek.Sunday, -1);
				return a_time >= begin_date && a_time < end_date;
			}
			else
				return false;
		}

		public static TimeSpan getDayLightSavingOffset (string a_exchange, DateTime a_time)
		{
			// a_time decides whether summer time applies; the size of the shift comes from the
			// one-argument overload.
			if (isDayLightSavingTime (a_exchange, a_time))
				return getDayLightSavingOffset (a_exchange);
			else
				return new TimeSpan();
		}
		public static TimeSpan getDayLightSavingOffset (string a_exchange)
		{
			// For US and UK the shift is minus one hour; every other code gets none.
			if (a_exchange == "US" || a_exchange == "UK")
				return new TimeSpan (-1, 0, 0);
			else
				return new TimeSpan();
		}

		public static DateTime getExchangeTradeDate (DataTable a_ex_table, DateTime a_sys_time)
		{
			// Only the first row's offset is used. The offset in minutes is subtracted and the
			// time dropped, so 480 at 05:00 on 1 June gives 21:00 on 31 May, and the trade date is
			// 31 May. A null or empty table gives the system date.
			if (a_ex_table != null && a_ex_table.Rows.Count > 0)
				return a_sys_time.AddMinutes (-getExchangeOffsetMin (a_ex_table.Rows[0], a_sys_time)).Date;
			else
				return a_sys_time.Date;
		}

		public static int getExchangeOffsetMin (DataRow a_ex_row, DateTime a_sys_time)
		{
			// The summer time shift is looked up by the row's daylight_saving_mode, not by its
			// exchange code, so mode US in summer turns an offset of 300 into 240.
			return toInt (a_ex_row["time_zone_offset_min"])
				+ (int)Math.Truncate (OBMENOInfo.getDayLightSavingOffset (a_ex_row["daylight_saving_mode"].ToString (), a_sys_time).TotalMinutes);
		}

		public static string toAMSPrice (decimal a_price)
		{
			// Zero is written as 0. and other prices get three decimals with commas removed, so
			// 1234.5 gives 1234.500.
			if (a_price == decimal.Zero)
				return "0.";
			return a_price.ToString ("n3").Replace (",", "");
		}

		// Order.ProgramTrade stored in the database as String
		//		But we can use our own format to divide Program Trade Code and other Info
		//		PROGRAM_TRADE_CODE PRICE=...|qty=...
		public static string createProgTradeInfo (string a_prog_trade_code, decimal a_price, decimal a_qty)
		{
			NameValuePairs nvp = new NameValuePairs ();
			nvp["price"] = a_price.ToString ("0.##########");
			nvp["qty"] = a_qty.ToString ("0.##########");
			// The code ends at the first space, so a code containing a space would be cut short by
			// getProgTradeCode and getProgTradeInfo.
			return a_prog_trade_code + " " + nvp.ToString ();
		}

		public static string getProgTradeCode (string a_prog_trade_info)
		{
			if (isEmpty (a_prog_trade_info))
				return null;
			// The code is the text before the first space, or the whole text when there is no
			// space.
			string[] arr = a_prog_trade_info.Split (' ');
			return arr[0];
		}


		public static void getProgTradeInfo (string a_prog_trade_info, out string a_prog_trade_code, out decimal a_price, out decimal a_qty)
		{
			if (isEmpty (a_prog_trade_info))
			{
				a_prog_trade_code = null;
				a_price = default (decimal);
				a_qty = default (decimal);
				return;
			}
			string[] arr = a_prog_trade_info.Split (' ');
			string code = arr[0];

			a_prog_trade_code = code;
			// A code with nothing after it leaves price and quantity at zero.
			if (arr.Length == 1)
			{
				a_price = default (decimal);
				a_qty = default (decimal);
				return;
			}
			// Everything after the first space is read as name-value pairs for price and qty.
			string v = a_prog_trade_info.Substring (code.Length + 1);
			NameValuePairs nvp = new NameValuePairs (v);
			a_price = toDecimal (nvp["price"]);
			a_qty = toDecimal (nvp["qty"]);
		}

		//Used by RuleCDOrder and GuiCDOrder
		public static decimal calcCDOrderAveragePrice (string a_bs, decimal a_price, int a_decimal)
		{
			// Buys round up and sells round down at a_decimal places, so 1.2345 at 2 places gives
			// 1.24 for a buy and 1.23 for a sell.
			if (a_bs == BSFlag.Buy)
				return Math.Ceiling (a_price * (decimal)Math.Pow (10, a_decimal)) / ((decimal)Math.Pow (10, a_decimal));
			else
				return Math.Floor (a_price * (decimal)Math.Pow (10, a_decimal)) / ((decimal)Math.Pow (10, a_decimal));
		}
		public static bool isHKFuturesOrStockOptionExchange (string a_exchange)
		{
			return a_exchange == "HKF" || a_exchange == "HKSF";
		}
		public static bool isOptionProductType(string a_product_type)
		{
			return a_product_type == "OPT" || a_product_type == "STKOPT";
		}
		public static bool isPremiumStyleStockOption (string a_exchange, string a_product_type, string a_product_grp)
		{
			// The product group is not read. HKSF and US-OPT count for any product type, and
			// STKOPT counts on any exchange.
			return a_exchange == "HKSF" || a_exchange == "US-OPT" || a_product_type == "STKOPT";
		}

		public static string getStationOrderInputChannel(string a_station_remark)
		{
			string orderInputChannel = null;
			if (!isEmpty(a_station_remark))
				orderInputChannel = new NameValuePairs(a_station_remark)["order_input_channel"];
			if (!isEmpty(orderInputChannel))
				return orderInputChannel;
			return OrderInputChannel.TradingStation;
		}

		// * if a_exchange is "" or null, always get scaling_ratio == 100
		// * In RuleCalcMarginProjection, need to use both getMarginScalingRatio(Projection) and getMarginScalingRatio(Calculation)
		//   because Projection and Calculation use different glsHub (usually with OMD enabled/disabled)
		// * On the other hand, RTTS use Calculation only, even no glsHub (when OMD Yes + EOD)
		public static decimal getMarginScalingRatio (DataTable a_scale_table, DateTime a_systime, string a_exchange)
		{
			DateTime time = a_systime;
			DataTable tbl = a_scale_table;
			decimal ratio = 100;
			bool found = false;
			// The first row whose time_interval covers the time and whose exchanges list is empty
			// or names the exchange decides, and the loop stops after that row; with no match the
			// ratio stays 100. If row 1 lists HKF, HKSF with 120 and row 2 lists none with 110,
			// HKSF gets 120 (entries are trimmed) and US gets 110.
			for (int i = 0; i < tbl.Rows.Count && !found; i++)
			{
				DataRow r = tbl.Rows[i];
				if (isBetweenTimePeriod (time, r["time_interval"].ToString ()))
				{
					string exchanges = r["exchanges"].ToString ();
					if (isEmpty (exchanges))
					{
						found = true;
						ratio = toDecimal (r["scaling_ratio"]);
					}
					else
					{
						string[] arr = exchanges.Split (',');
						foreach (string ex in arr)
							if (ex.Trim () == a_exchange)
							{
								found = true;
								ratio = toDecimal (r["scaling_ratio"]);
							}
					}
				}
			}

			return ratio;
		}


		// getClientAccFirstMobileAndEmail() and getAllPhones() are different: 
		// getClientAccFirstMobileAndEmail() only pick the first mobile no 
		// getAllPhones() return the remaining mobile no as well
		public static (string, string) getClientAccFirstMobileAndEmail(DataRow r)
		{
			string mobile = null;
			string email = null;
			string s_email = r["email"].ToString();
			if (!isEmpty(s_email))
				email = s_email.Split(';', ',').First();
			string s_mobile = r["mobile"].ToString();
			if (!isEmpty(s_mobile))
			{
				mobile = s_mobile.Split(';', ',').First();
				if (!isEmpty(mobile))
				{
					// The first mobile is parsed by Phone.parse and rebuilt as country number, a
					// hyphen, then the national number.
					Phone p = Phone.parse(mobile);
					mobile = p.country_no + "-" + p.national_phone_no;
				}
			}

			return (mobile, email);
		}
		public static string[] getAllPhones(string a_phones)
		{
			List<string> mobiles = new List<string>();
			if (!isEmpty(a_phones))
			{
				// Each entry is cut down to digits by trimPhone and dropped if nothing usable is
				// left, so 9123-4567;2345 6789 gives only 91234567.
				foreach (string m in a_phones.Split(new char[] { ',', ';' }))
				{
					string mobile = trimPhone(m);
					if (!isEmpty(mobile))
						mobiles.Add(mobile);
				}
			}
			return mobiles.ToArray();
		}
		public static string trimDigits(string a_str)
		{
			// Empty input gives an empty string, never null, unlike trimPhone.
			if (isEmpty(a_str))
				return "";

			StringBuilder sb = new StringBuilder();
			foreach (var c in a_str)
				if (char.IsDigit(c))
					sb.Append(c);
			return sb.ToString();
		}
		private static string trimPhone(string a_phone)
		{
			if (isEmpty(a_phone)) return null;
			StringBuilder sb = new StringBuilder();
			foreach (var c in a_phone)
				if (char.IsDigit(c))
					sb.Append(c);
			string mobile = sb.ToString();
			// An eight-digit number stays only when it starts with 5, 6 or 9. Numbers of any other
			// length pass through, so +852 9123 4567 gives 85291234567.
			if (mobile.Length == 8 && !(mobile.StartsWith("5") || mobile.StartsWith("6") || mobile.StartsWith("9")))
			{
				return null;
			}
			return mobile;
		}

		public static string getClientAccNameWithGender(DataRow a_row)
		{
			string clientAccName = a_row["name"].ToString();
			string gender = a_row["gender"].ToString();
			if (gender == "Miss")
				gender = "Ms";
			if (gender == "N/A")
				gender = "";
			// The title is added only when there is one and the name does not already end in ).
			// Name A B with Mr gives A B (Mr), and Miss shows as Ms.
			if (!isEmpty(gender) && !clientAccName.EndsWith(")"))
			{
				clientAccName = clientAccName + " (" + gender + ")";
			}
			return clientAccName;
		}
		public static void validateClientAccStatus(string a_status)
		{
			// C and D raise NotActiveCacc with the status lookup, T raises the under-testing
			// error, and every other status, empty included, passes.
			if (a_status == "C" || a_status == "D")
				throw new AppException("Error.NotActiveCacc", "=Lookup.CACC_STATUS." + a_status);
			else if (a_status == "T")
				throw new AppException("Error.ClientAccUnderTesting");
		}

		public static void setMaxWebWithdrawAmount (string a_site, string a_client_acc, string a_WebFundWithdrawMaxAmt, DataRow a_row)
		{
			// Each mode sets max_out from the row's balances, and any other text is read as a
			// fixed amount. Only WELREVIA writes max_transfer. The other modes only clamp whatever
			// max_transfer already holds.
			if (a_WebFundWithdrawMaxAmt == "BAL+UNSETTLED_BUY+OS_BUY")
			{
				a_row["max_out"] = toDecimal (a_row["bal"]) + toDecimal (a_row["unsettled_buy"]) + toDecimal (a_row["os_buy"]);
			}
			else if (a_WebFundWithdrawMaxAmt == "BAL+NET_BUY")
			{
				decimal new_purchase = toDecimal (a_row["unsettled_buy"]) + toDecimal (a_row["used_pp"]) + toDecimal (a_row["lv"]);
				// The purchase adjustment is capped at zero, so it can only lower the balance:
				// unsettled_buy -200, used_pp -100 and lv 0 give -300, while a positive sum gives
				// 0.
				if (new_purchase > decimal.Zero)
					new_purchase = decimal.Zero;
				a_row["max_out"] = toDecimal (a_row["bal"]) + new_purchase;
			}
			else if (a_WebFundWithdrawMaxAmt == "BAL+UNSETTLED_BUY")
			{
				a_row["max_out"] = toDecimal (a_row["bal"]) + toDecimal (a_row["unsettled_buy"]);
			}
			else if (a_WebFundWithdrawMaxAmt == "NET")
			{
				a_row["max_out"] = toDecimal (a_row["ledger_bal"]);
			}
			else if (a_WebFundWithdrawMaxAmt == "WELREVIA")
			{
				//ledger_bal includes projected settlement amount on non-settled date
				//hence unsettled_buy is always 0 after CSD, but is < 0 during settlement date
				decimal ledger_bal = toDecimal (a_row["ledger_bal"]);
				decimal bal = toDecimal (a_row["bal"]);
				decimal db_interest = toDecimal (a_row["db_interest"]);
				// unsettled_buy is recomputed and written back to the row: ledger_bal 1000,
				// db_interest 0 and bal 1200 give min(-200, 0) = -200.
				a_row["unsettled_buy"] = Math.Min (ledger_bal - db_interest - bal, decimal.Zero);

				decimal new_purchase = toDecimal (a_row["unsettled_buy"]) + toDecimal (a_row["used_pp"]) + toDecimal (a_row["lv"]);
				if (new_purchase > decimal.Zero)
					new_purchase = decimal.Zero;

				// Continuing with used_pp -100 and lv 0: x = 1000 + 0 - 100 = 900 and x90 = 810.
				// bal + db_interest + new_purchase is 1200 + 0 - 300 = 900, so max_out is 900 for
				// any account type, and max_transfer is max(810, 900) = 900.
				decimal x = ledger_bal + toDecimal (a_row["lv"]) + toDecimal (a_row["used_pp"]);
				decimal x90 = round (x * 0.9M, 2);

				// Only M accounts may take 90 percent of the adjusted ledger balance when that
				// figure is higher.
				if (a_row["acc_type"].ToString() == "M")
					a_row["max_out"] = Math.Max(x90, bal + db_interest + new_purchase);
				else
					a_row["max_out"] = bal + db_interest + new_purchase;
				a_row["max_transfer"] = Math.Max(x90, toDecimal(a_row["max_out"]));
				
			}
			else
			{
				// Any other setting text is read as a fixed amount, so 50000 sets max_out to
				// 50000.
				a_row["max_out"] = toDecimal (a_WebFundWithdrawMaxAmt);
			}

			// max_transfer is read here in every mode, so the row needs that column even when only
			// max_out was set.
			if (toDecimal (a_row["max_out"]) < decimal.Zero)
				a_row["max_out"] = 0;
			if (toDecimal (a_row["max_transfer"]) < decimal.Zero)
				a_row["max_transfer"] = 0;
		}

		public static decimal getPL (string a_side, decimal a_nominal, int a_decimal_denom,
			decimal a_qty, decimal a_cost, decimal a_size)
		{
			//avoid /0
			if (a_nominal <= decimal.Zero)
				return decimal.Zero;
			// Nominal times quantity, less cost, times size, rounded to 2 places and negated for
			// sells. Nominal 10.5, qty 100, cost 1000 and size 1 give 50 for a buy and -50 for a
			// sell. A nominal of zero or less gives zero.
			return (BSFlag.Sell == a_side ? -1 : 1) *
				round ((a_nominal * a_qty - a_cost)
					* a_size, 2);
		}

		public static decimal getBasePL (string a_side, decimal a_nominal, int a_decimal_denom,
			decimal a_qty, decimal a_cost, decimal a_size, decimal a_rate)
		{
			//avoid /0
			if (a_nominal <= decimal.Zero)
				return decimal.Zero;
			// Same as getPL, with a_rate applied before rounding.
			return (BSFlag.Sell == a_side ? -1 : 1) *
				round ((a_nominal * a_qty - a_cost)
					* a_size * a_rate, 2);
		}

		public static decimal getNetGC (string a_exchange_product_type_group, string a_bs_flag, decimal a_amt)
		{
			// The futures and options group moves no cash. Otherwise buys are negative and sells
			// positive, so a buy of 500 gives -500.
			if (a_exchange_product_type_group == "FUT_OPT")
				return decimal.Zero;
			else
				return (a_bs_flag == BSFlag.Buy ? -1 : 1) * a_amt;
		}

		public static decimal calcAvgPrice (decimal a_nav_cost, decimal a_qty, int a_decimal_denom)
		{
			//avoid /0
			if (a_qty == decimal.Zero)
				return decimal.Zero;
			// Cost per unit turned back into a fraction price: NAV cost 1050 over 100 units gives
			// 10.5, or 10.16 with denominator 32. Zero quantity gives zero.
			return round (toPriceFromNAV (a_nav_cost / a_qty, a_decimal_denom), 8);
		}

		public static string getCashMoveStatusName (string a_site, string a_lang, string a_status, decimal a_amt)
		{
			// Any status other than Y and Rej gets the ORDER_STATUS.PRO lookup name.
			string s = msg (a_lang, "Lookup.ORDER_STATUS.PRO");

            //change DB from C to Y since Sep 2011
			if (a_status == "Y")
				s = msg (a_lang, "Approved");
			else if (a_status == "Rej")
				s = msg (a_lang, "Lookup.ORDER_STATUS.REJ");
			return s;
		}


		public static bool isProductSubTypeInList (string a_product_type, string a_product_sub_type, string a_types_list)
		{
			// An empty list or (All) accepts every product.
			if (a_types_list == "(All)" || isEmpty (a_types_list))
				return true;
			string pro_type = a_product_type;
			string pro_sub_type = a_product_sub_type;
			// A future with no sub type is matched as FUT-F.
			if (pro_type == "FUT" && isEmpty (pro_sub_type))
				pro_sub_type = "F";

			string[] arr1 = a_types_list.Split (',');
			foreach (string s in arr1)
			{
				// Entries are TYPE or TYPE-SUB. With EQTY,FUT-F,OPT-C, a future with an empty sub
				// type matches FUT-F and a put option matches nothing. Anything after a second
				// hyphen is ignored.
				string[] arr2 = s.Split ('-');
				if (arr2.Length == 1)
				{
					if (arr2[0] == pro_type)
						return true;
				}
				else
				{
					if (arr2[0] == pro_type && arr2[1] == pro_sub_type)
						return true;
				}
			}
			return false;
		}

		public static bool isProductSuspended (string a_exchange_code, string a_product_code, int a_susp_day)
		{
			DataTable pdt = ((ICommonCacheService)ObjectRepository.getServerService (OBMENOServiceNames.CommonCacheService)).getProductByCode (a_exchange_code, a_product_code);
			DataTable edt = ((ICacheService)(ObjectRepository.getServerService (OBMENOServiceNames.CacheService))).findExchange (a_exchange_code);
			// A product or exchange missing from the caches counts as suspended.
			if (pdt.Rows.Count > 0 && edt.Rows.Count > 0)
			{
				//async: maybe null
				DateTime lastTradeDate = toDateTime (edt.Rows[0]["last_trade_date"]);
				DateTime lastActiveDate = toDateTime (pdt.Rows[0]["last_active_date"]);
				// When either date is missing, the product counts as not suspended.
				if (!lastTradeDate.Equals (DateTime.MinValue) && !lastActiveDate.Equals (DateTime.MinValue))
				{
					// The gap in days from the product's last active date to the exchange's last
					// trade date is put through getNominal with a nominal of 1; getting zero back
					// means suspended.
					int productDateDiff = lastTradeDate.Subtract (lastActiveDate).Days;
					string status = toString (pdt.Rows[0]["status"]);
					if (getNominal (a_susp_day, productDateDiff, status, decimal.One) == decimal.Zero)
						return true;
				}
				return false;
			}
			return true;
		}

		public static decimal getNominal (int a_susp_day, int a_product_susp_day, string a_status, decimal a_nominal)
		{
			// A threshold above 1 zeroes the nominal once the gap reaches it, so threshold 3 with
			// a gap of 5 gives 0. A threshold of exactly 1 zeroes it for any status other than A,
			// and a threshold of zero or less never does.
			if ((a_susp_day > 1 && a_product_susp_day >= a_susp_day) || (a_susp_day == 1 && a_status != "A"))
				return 0M;
			return a_nominal;
		}

		public static string getProductNameFromProductGroup (DataRow a_pro_row, string a_product_group_name, string a_lang)
		{
			if (a_pro_row == null)
				return string.Empty;

			string exchange_code = a_pro_row["exchange_code"].ToString ();
			string product_code = a_pro_row["product_group"].ToString ();
			string product_type = a_pro_row["product_type"].ToString ();
			string product_sub_type = a_pro_row["product_sub_type"].ToString ();
			// The name is the group name and contract month. Options add the strike and sub type
			// after a space, and future straddles and strangles add the localised sub type name.
			string name = a_product_group_name + " " + a_pro_row["contract_month"]?.ToString ();

			if (product_type == "OPT")
			{
				return name + " " + a_pro_row["strike_price"]?.ToString () + a_pro_row["product_sub_type"]?.ToString ();
			}
			else if (product_type == "FUT" && product_sub_type == "STRADDLE")
			{
				return name + " " + msg (a_lang, "Lookup.PRO_SUB_TYPE.STRADDLE");
			}
			else if (product_type == "FUT" && product_sub_type == "STRANGLE")
			{
				return name + " " + msg (a_lang, "Lookup.PRO_SUB_TYPE.STRANGLE");
			}
			else
				return name;
		}


		public static bool isProductGroupUserTradingEnabled (DataTable a_user_trading_group_detail, string a_exchange, string a_product_grp)
		{
			// No detail table means no restriction, while an empty table allows nothing.
			if (a_user_trading_group_detail == null)
				return true;
			foreach (DataRow r in a_user_trading_group_detail.Rows)
			{
				string ex = r["exchange_code"].ToString ();
				string prod = r["product_group"].ToString ();
				if (ex == a_exchange)
				{
					// A row for the exchange with an empty or (All) group, or the same group,
					// allows trading.
					if (isEmpty (prod) || prod == "(All)" || prod == a_product_grp)
						return true;
				}
			}

			return false;
		}

		public static bool isUpsideContract (string a_product_type, decimal a_qty, string a_call_put)
		{
			// Long futures, long calls and short puts are upside. Zero quantity never is, nor is a
			// non-future whose call_put is neither C nor P.
			return (a_product_type == "FUT" && a_qty > 0) ||
				(a_product_type != "FUT" &&
					((a_qty > 0 && a_call_put == "C") || (a_qty < 0 && a_call_put == "P")));
		}


		public static bool isProductUserTradingEnabled (DataTable a_user_trading_group_detail,
			DataRow a_pro_row, bool a_trading_group_options_include_stkopt)
		{
			// Same null and empty table rules as isProductGroupUserTradingEnabled, with the
			// matching row's product_types list checked as well.
			if (a_user_trading_group_detail == null)
				return true;
			foreach (DataRow r in a_user_trading_group_detail.Rows)
			{
				string ex = r["exchange_code"].ToString ();
				string prod_grp = r["product_group"].ToString ();
				string prod_types = r["product_types"].ToString ();
				string prod = r["product_code"].ToString (); //unused

				string pro_exchange_code = a_pro_row["exchange_code"].ToString ();
				string pro_group = a_pro_row["product_group"].ToString ();

				// stko (SWOPT) - Stock Options 
				string pro_type = a_pro_row["product_type"].ToString ();
				// Options on the STOCK market are checked as STKOPT unless the flag says trading
				// group options include them, so a list holding only OPT then does not admit stock
				// options.
				if (pro_type == "OPT" && a_pro_row["market_id"].ToString () == "STOCK" && !a_trading_group_options_include_stkopt)
					pro_type = "STKOPT";
				string pro_sub_type = a_pro_row["product_sub_type"].ToString ();

				if (ex == pro_exchange_code)
				{
					if (isEmpty (prod_grp) || prod_grp == "(All)" || prod_grp == pro_group)
					{
						if (isProductSubTypeInList (pro_type, pro_sub_type, prod_types))
							return true;
					}
				}
			}
			return false;
		}

		public static string toClientID (string a_client_acc)
		{
			if (clientNoFormatter == null)
				return a_client_acc;
			return clientNoFormatter.toClientID (a_client_acc);
		}

		//RRS.FormatIVRSLoginId: IVRS ID != IRS ID
		public static string toIVRSLoginID (string a_client_acc)
		{
			if (clientNoFormatter == null)
				return a_client_acc;
			return clientNoFormatter.toIVRSLoginID (a_client_acc);
		}

		public static string toBankPaymentNo (string a_client_acc)
		{
			if (clientNoFormatter == null)
				return a_client_acc;
			return clientNoFormatter.toBankPaymentNo (a_client_acc);
		}



		public static bool isMarginAccType(string acc_type)
		{
			// GM is both a margin type and a discretionary group type.
			return acc_type == "M" || acc_type == "GM";
		}
		public static bool isDiscretionaryGroupAccType(string acc_type)
		{
			return acc_type == "GC" || acc_type == "GM";
		}

		//BCAN refers to Broker Client Account Number.

		/**
		* Get BCAN of orderRow.exch_order_info.
		*
		* @return BCAN of exch_order_info. If does not exist, returns null.
		*/
		public static string getBrokerClientBCAN (DataRow orderRow)
		{
			return getBrokerClientBCAN (orderRow["exch_order_info"].ToString ());
		}
		/**
		* Get BCAN of a_exch_order_info.
		*
		* @return BCAN of a_exch_order_info. If does not exist, returns null.
		*/
		public static string getBrokerClientBCAN (string exch_order_info)
		{
			string BCAN = new NameValuePairs (exch_order_info)["BCAN"];
			// Only a value toInt reads as positive counts, so 0 and non-numeric text give null as
			// well.
			if (toInt (BCAN) > 0)
			{
				return BCAN;
			}
			return null;
		}

		public static int sendIPOTrade (string ocg_id, string trade_type, DataTable l_table)
		{
			// Every row is checked before anything is sent, so one row with unequal buy and sell
			// quantities stops the whole batch with nothing sent.
			foreach (DataRow r in l_table.Select())
			{
				if (toDecimal (r["buy_qty"]) != toDecimal (r["sell_qty"]))
					throw new Exception ("Inconsistent Buy/Sell Qty for ref " +
						toString (r["exch_trade_ref"]));
			}

			int cnt = 0;
			foreach (DataRow r in l_table.Select())
			{
				// Only the unsent part goes out: sell_qty 1000 with sell_sent_qty 400 sends 600,
				// and rows with nothing left are skipped and not counted.
				if (toDecimal (r["sell_qty"]) - toDecimal (r["sell_sent_qty"]) <= 0)
					continue;

				string buy_client_acc_id = r["buy_client_acc_id"].ToString ();
				string sell_client_acc_id = r["sell_client_acc_id"].ToString ();


				// Despite their names these hold each side's BCAN from its exchange order info, or
				// null.
				string exch_order_info_sell, exch_order_info_buy;

				//HKEX_IPO: credit to broker
				exch_order_info_buy =
					getBrokerClientBCAN (r["buy_exch_order_info"].ToString ());
				//HKEX_IPO: credit to broker for +S- (broker house position)
				exch_order_info_sell =
					getBrokerClientBCAN (r["sell_exch_order_info"].ToString ());

				((IOCGController)ObjectRepository.getServerService(OBMENOServiceNames.OCGController))
					.sendTradeCapture(toString(r["exch_trade_ref"]),
						ocg_id, toString(r["product_code"]),
						toDecimal(r["sell_qty"]) - toDecimal(r["sell_sent_qty"]),
						toDecimal(r["price"]), "S",
						trade_type,
						buy_client_acc_id,
						sell_client_acc_id,
						exch_order_info_buy,
						exch_order_info_sell);
				// The return value is the number of trade captures sent.
				cnt++;
			}
			return cnt;
		}

		public static bool isDefaultBCAN (string bcan)
		{
			// Empty text and the (Default) text both count as the default.
			return isEmpty (bcan) || bcan == "(Default)";
		}

		public static bool isBrokerClient (DataRow caccRow)
		{
			// A non-empty rri_ce_num marks a broker client.
			return !isEmpty (caccRow["rri_ce_num"].ToString ());
		}

		/**********************************
		* Add PIN Generation Request
		* Return an unique ID of the add pin generate request.
		* 
		* @return the ID of the add pin generation request
		*/
		public static string addPinGenRequest (string user, string a_policy, string a_cacc_id,
			string a_destination, string a_destination1, bool a_change_pwd,
			string a_missing_doc_codes, string a_other_missing_doc)
		{
			ParameterRow p = new ParameterRow ();
			// A new GUID identifies the request and is returned; getPinGenRequest looks requests
			// up by this id.
			string id = newGuid ();
			p.addParameter ("id", id);
			p.addParameter ("policy_code", a_policy);
			p.addParameter ("client_acc_id", a_cacc_id);
			p.addParameter ("destination", a_destination);
			p.addParameter ("destination1", a_destination1);
			p.addParameter ("change_pwd_on_next_login", a_change_pwd ? "Y" : "N");
			p.addParameter ("missing_doc_codes", a_missing_doc_codes);
			p.addParameter ("other_missing_doc", a_other_missing_doc);
			p.addParameter ("create_user", user);
			p.addParameter ("create_time", DateTime.Now);
			Transaction t = new Transaction ();
			// removeCaccPinGen runs before addPinGen, in one Transaction and with the same
			// parameters.
			t.addSqlStatement ("ViewClientAcc.removeCaccPinGen", p);
			t.addSqlStatement ("ViewClientAcc.addPinGen", p);
			((IDBEngine)(ObjectRepository.getServerService (lib.info.ServiceNames.DB_ENGINE))).executeTransaction (t);
			return id;
		}

		public static DataRow getPinGenRequest (string a_id, bool a_pinMailer)
		{
			ParameterRow p = new ParameterRow ();
			p.addParameter ("id", a_id);

			DataTable dt = ((IDBEngine)(ObjectRepository.getServerService (lib.info.ServiceNames.DB_ENGINE)))
				.retrieveTable ("ViewClientAcc.getPinGen", p);
			// Anything other than exactly one row is an error.
			if (dt.Rows.Count != 1)
				throw new Exception ("No or more than 1 Pin Gen Request Found");

			// pin_mailer is added to the fetched table and set from the flag, so the returned row
			// carries Y or N.
			dt.Columns.Add ("pin_mailer");
			dt.Rows[0]["pin_mailer"] = a_pinMailer ? "Y" : "N";
			return dt.Rows[0];
		}


		/**
		*  update the WEB user (i.e. internet trading user) on Client account change.
		* 
		*/
		public static void genInternetWebUserLogin (Transaction t, DataRow a_cacc_row, string sys_user, DateTime sys_time)
		{
			DataRow r = a_cacc_row;

			// Only adds statements to the caller's transaction; nothing runs until the caller
			// executes it.
			ParameterRow p = new ParameterRow ();
			p.addParameter ("client_acc_id", r["client_acc_id"].ToString ());
			p.addParameter ("policy_code", "INTERNET");
			p.addParameter ("login_id", r["internet_login_id"].ToString ());
			p.addParameter ("sys_user", sys_user);
			p.addParameter ("sys_time", sys_time);

			// The login is always deleted first. A non-empty internet_login_id then inserts it
			// again and creates the web user, while an empty one deletes the web user.
			t.addSqlStatement ("ViewClientAcc.DeleteLoginId", p);

			if (!isEmpty (r["internet_login_id"]))
			{
				t.addSqlStatement ("ViewClientAcc.InsertLoginId", p);
				t.addSqlStatement ("ViewClientAcc.CreateWebUser", p);
			}
			else
				t.addSqlStatement ("ViewClientAcc.DeleteWebUser", p);

		}

		public static string generatePin (string a_site, string a_user, string a_policy, DataRow a_row, bool sendCaccIdNotification)
		{
			ISecurityService sec = (ISecurityService)ObjectRepository.getServerService (lib.info.ServiceNames.SECURITY);

			sec.getPasswordPolicy (a_policy);
			DataRow r = a_row;
			string login_id = r["internet_login_id"].ToString ();

			// The password comes from the security service under a_policy and is keyed by the
			// row's internet_login_id.
			string internet_pwd = sec.generatePassword (a_policy, login_id);

			// Check if need to change password on next login (with only one query)
			PasswordInfo pwdInfo = new PasswordInfo ();

			// if updating the product or service with the tik-box is ticked,then force to change password else skip
			pwdInfo.forceChangePassword = r["change_pwd_on_next_login"].ToString () == "Y";
			pwdInfo.passwordNeverExpired = false;
			sec.setPasswordInfo (a_policy, login_id, pwdInfo);

			OBMENOSystemFeature msf = ((ICacheService)(ObjectRepository.getServerService (OBMENOServiceNames.CacheService))).getClientSetting ().OBMENOSystemFeature;

			string trade_pwd = string.Empty;
			// A trade password is made only for INTERNET when WebTradePwdMode is not N; it never
			// expires and needs no change. Otherwise trade_pwd stays empty in every message and in
			// the report.
			if (a_policy == "INTERNET" && msf.WebTradePwdMode != "N")
			{
				trade_pwd = sec.generatePassword ("TRADE", login_id);
				PasswordInfo tradePwdInfo = new PasswordInfo ();
				tradePwdInfo.forceChangePassword = false;
				tradePwdInfo.passwordNeverExpired = true;
				sec.setPasswordInfo ("TRADE", login_id, tradePwdInfo);
			}



			string pinMailerFormat = msf.AccOpenPinMailerFormat;
			// Notifications go out when there is no pin mailer format, or alongside the mailer
			// when AccOpenPinMailerPlusNotification is set.
			if (isEmpty (pinMailerFormat) || msf.AccOpenPinMailerPlusNotification)
			{
				if (a_policy == "INTERNET")
				{
					INotificationEngine notifyEngine = (INotificationEngine)ObjectRepository.getServerService (OBMENOServiceNames.NotificationEngine);
					NotificationMessage notifyMessage;
					// destination receives the E_AccOpen message and destination1 the SMS_AOpen
					// one; an empty field skips that channel.
					if (!isEmpty (r["destination"].ToString ()))
					{
						notifyMessage = new NotificationMessage ();
						notifyMessage.notify_code = "E_AccOpen";
						notifyMessage.destination = r["destination"].ToString ();
						notifyMessage.notify_lang = r["notify_lang"].ToString ();
						notifyMessage.data["missing_doc_codes"] = r["missing_doc_codes"].ToString ();
						notifyMessage.data["other_missing_doc"] = r["other_missing_doc"].ToString ();
						notifyMessage.loadOpenClientAccFields (AppInfo.CurrentSecuritySession.site_id, r);
						notifyMessage.data["internet_pwd"] = internet_pwd;
						notifyMessage.data["trade_pwd"] = trade_pwd;
						notifyMessage.data["acc_type_big5"] = msg ("big5", "Lookup.CACC_TYPE." + toString (r["acc_type"]));
						notifyMessage.data["acc_type_gb"] = msg ("gb", "Lookup.CACC_TYPE." + toString (r["acc_type"]));
						notifyMessage.data["acc_type_eng"] = msg ("eng", "Lookup.CACC_TYPE." + toString (r["acc_type"]));
						notifyEngine.sendNotificationMessage (notifyMessage);
						if (sendCaccIdNotification)
						{
							// The same message object is sent again with only the code changed, so
							// the account id notice carries the same data, passwords included.
							notifyMessage.notify_code = "E_CaccId";
							notifyEngine.sendNotificationMessage(notifyMessage);
						}

					}
					if (!isEmpty (r["destination1"].ToString ()))
					{
						notifyMessage = new NotificationMessage ();
						notifyMessage.notify_code = "SMS_AOpen";
						notifyMessage.destination = r["destination1"].ToString ();
						notifyMessage.notify_lang = r["notify_lang"].ToString ();
						notifyMessage.data["missing_doc_codes"] = r["missing_doc_codes"].ToString();
						notifyMessage.data["other_missing_doc"] = r["other_missing_doc"].ToString ();
						notifyMessage.loadOpenClientAccFields (AppInfo.CurrentSecuritySession.site_id, r);
						notifyMessage.data["internet_pwd"] = internet_pwd;
						notifyMessage.data["trade_pwd"] = trade_pwd;
						notifyEngine.sendNotificationMessage (notifyMessage);
						if (sendCaccIdNotification)
						{
							notifyMessage.notify_code = "SMS_CaccId";
							notifyEngine.sendNotificationMessage (notifyMessage);
						}
					}
				}
				if (a_policy == "IVRS")
				{
					INotificationEngine notifyEngine = (INotificationEngine)ObjectRepository.getServerService (OBMENOServiceNames.NotificationEngine);
					NotificationMessage notifyMessage;
					if (!isEmpty (r["destination"].ToString ()))
					{
						notifyMessage = new NotificationMessage ();
						notifyMessage.notify_code = "E_AccOpen_IVRS";
						notifyMessage.destination = r["destination"].ToString ();
						notifyMessage.notify_lang = r["notify_lang"].ToString ();
						notifyMessage.data["missing_doc_codes"] = r["missing_doc_codes"].ToString ();
						notifyMessage.data["other_missing_doc"] = r["other_missing_doc"].ToString ();
						notifyMessage.loadOpenClientAccFields (AppInfo.CurrentSecuritySession.site_id, r);
						// IVRS messages carry the password under ivrs_pwd instead of internet_pwd.
						notifyMessage.data["ivrs_pwd"] = internet_pwd;
						notifyMessage.data["trade_pwd"] = trade_pwd;
						notifyEngine.sendNotificationMessage (notifyMessage);
					}
					if (!isEmpty (r["destination1"].ToString ()))
					{
						notifyMessage = new NotificationMessage ();
						notifyMessage.notify_code = "SMS_AOpen_IVRS";
						notifyMessage.destination = r["destination1"].ToString ();
						notifyMessage.notify_lang = r["notify_lang"].ToString ();
						notifyMessage.data["missing_doc_codes"] = r["missing_doc_codes"].ToString ();
						notifyMessage.data["other_missing_doc"] = r["other_missing_doc"].ToString ();
						notifyMessage.loadOpenClientAccFields (AppInfo.CurrentSecuritySession.site_id, r);
						notifyMessage.data["ivrs_pwd"] = internet_pwd;
						notifyMessage.data["trade_pwd"] = trade_pwd;
						notifyEngine.sendNotificationMessage (notifyMessage);
					}
				}
			}

			// With a mailer format set, a sequence number from ACC_OPEN_SEQ is padded to six
			// digits, so 42 becomes 000042. That number is printed on the report and sent in the
			// M_AccOpen message.
			if (!isEmpty (pinMailerFormat))
			{
				// Get new sequence number
				string sequence = ((ISeqGenerator)(ObjectRepository.getServerService (lib.info.ServiceNames.SEQ_GENERATOR)))
					.getNextKey ("ACC_OPEN_SEQ").ToString ().PadLeft (6, '0');

				ReportParam param = new ReportParam ();
				param.reportKey = "obmeno.report.RptAccOpenPinMailer";
				param.reportClassName = pinMailerFormat;

				// Create Data Table 
				DataTable dt = new DataTable ("query");
				dt.Columns.Add ("seq_no", typeof (string));
				dt.Columns.Add ("password", typeof (string));
				dt.Columns.Add ("trade_pwd", typeof (string));
				dt.Columns.Add ("internet_login_id", typeof (string));
				dt.Columns.Add ("client_acc_id", typeof (string));
				dt.Columns.Add ("client_acc_code", typeof (string));
				dt.Columns.Add ("client_acc_name", typeof (string));
				dt.Columns.Add ("print_time", typeof (DateTime));
				dt.Columns.Add ("print_date", typeof (string));
				dt.Columns.Add ("address1", typeof (string), "");
				dt.Columns.Add ("address2", typeof (string), "");
				dt.Columns.Add ("address3", typeof (string), "");
				dt.Columns.Add ("address4", typeof (string), "");
				dt.Columns.Add ("address", typeof (string), "");
				DataRow new_row = dt.NewRow ();
				new_row["seq_no"] = sequence;
				new_row["client_acc_id"] = r["client_acc_id"].ToString ();
				new_row["client_acc_code"] = r["client_acc_code"].ToString ();
				new_row["client_acc_name"] = r["name"].ToString ();
				new_row["internet_login_id"] = r["internet_login_id"].ToString ();
				new_row["password"] = internet_pwd;
				new_row["trade_pwd"] = trade_pwd;
				DateTime sysDate = DateTime.Now;
				new_row["print_time"] = sysDate;
				new_row["print_date"] = sysDate.ToString ("dd/MM/yyyy");

				string addrs = r["addr"].ToString ();
				// The address is split on line breaks into at most four lines, and the whole text
				// is also kept in address.
				string[] splitString = addrs.Split ('\n');
				if (splitString.Length > 0) new_row["address1"] = splitString[0];
				if (splitString.Length > 1) new_row["address2"] = splitString[1];
				if (splitString.Length > 2) new_row["address3"] = splitString[2];
				if (splitString.Length > 3) new_row["address4"] = splitString[3];
				new_row["address"] = addrs;

				dt.Rows.Add (new_row);
				dt.AcceptChanges ();
				param.dataSource = dt;

				//Print the Report
				AppInfo.printReport (param);

				INotificationEngine notifyEngine = (INotificationEngine)ObjectRepository.getServerService (OBMENOServiceNames.NotificationEngine);
				NotificationMessage notifyMessage = new NotificationMessage ();
				notifyMessage.notify_code = "M_AccOpen";
				notifyMessage.notify_lang = r["notify_lang"].ToString ();
				notifyMessage.data["missing_doc_codes"] = r["missing_doc_codes"].ToString ();
				notifyMessage.data["other_missing_doc"] = r["other_missing_doc"].ToString ();
				notifyMessage.loadOpenClientAccFields (AppInfo.CurrentSecuritySession.site_id, r);
				notifyMessage.data["seq_no"] = sequence;
				notifyMessage.data["internet_pwd"] = internet_pwd;
				notifyMessage.data["trade_pwd"] = trade_pwd;
				notifyEngine.sendNotificationMessage (notifyMessage);
			}

			ParameterRow p;
			p = new ParameterRow ();
			// The request is marked approved by a_user only after passwords are made and sent; if
			// an earlier step throws, this update is never reached.
			p.addParameter ("id", r["id"].ToString ());
			p.addParameter ("approve_user", a_user);
			p.addParameter ("approve_time", DateTime.Now);
			Transaction t = new Transaction ();
			t.addSqlStatement ("OBMENOClientInfo.approvePinGen", p);
			((IDBEngine)(ObjectRepository.getServerService (lib.info.ServiceNames.DB_ENGINE)))
				.executeTransaction (t);
			return internet_pwd;
		}

		public static decimal getCurrencyRate (string ccy, CurrencyRateType type)
		{
			// The currency must be in the cache, because Rows[0] on an empty result throws.
			DataRow row = ((ICacheService)(ObjectRepository.getServerService (OBMENOServiceNames.CacheService)))
				.getCcy (ccy).Rows[0];
			decimal rate = default (decimal);

			if (type == CurrencyRateType.bid)
				rate = toDecimal (row["bid_rate"]);
			else if (type == CurrencyRateType.ask)
				rate = toDecimal (row["ask_rate"]);

			// A zero bid or ask rate, or a type other than bid or ask, falls back to the plain
			// rate, so bid 0 with rate 1.25 gives 1.25. A zero there too is an error.
			if (rate == 0)
				rate = toDecimal (row["rate"]);
			if (rate == 0) // Not available
				throw new AppException ("Error.NotFound", "[Ccy], [ExRate]=0");

			return rate;
		}

	}
}
