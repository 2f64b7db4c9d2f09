/*
 * Translates order rows, order conditions, product types, market states and price quotes into the
 * short numeric codes and localized names of an outbound format. It also converts between DateTime
 * and whole Unix seconds. The status-code and status-name methods run the same branch sequence, so
 * a change to one must be mirrored in the other. toPriceMessage draws on toTickSize,
 * toProductTypeCode, dateTimeToUnixTime and toMarketStatusCode to flatten one quote into a
 * fixed-position string array. SSOResponse is a separate serializable holder for an authentication
 * reply.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;

namespace obmeno.info
{
    public class SPCommonUtil
    {
        /// <summary>
        /// Maps the validity names FAK, FOK, GTC and GTD to "1" through "4". Any other value,
        /// including DAY, empty or null, gives "0".
        /// </summary>
        public static string toValidityCode(string a_order_validity)
        {
            if (a_order_validity == "FAK")
            {
                return "1";
            }
            if (a_order_validity == "FOK")
            {
                return "2";
            }
            if (a_order_validity == "GTC")
            {
                return "3";
            }
            if (a_order_validity == "GTD")
            {
                return "4";
            }
            return "0";
        }

        /// <summary>
        /// Reads order_validity, order_expiry_date and t1_session from the row, so all three
        /// columns must exist.
        /// </summary>
        public static string toValidityName(DataRow a_row, string a_lang)
        {
            DataRow row = a_row;

            string validity = row["order_validity"].ToString();
            // An empty validity is shown as DAY, so the lookup key becomes
            // "Lookup.ORDER_VALIDITY_SP.DAY".
            if (lib.util.Library.isEmpty(validity))
            {
                validity = "DAY";
            }

            string validityName;
            // A GTD order shows its expiry date as yyyy-MM-dd in place of a localized name.
            if (validity == "GTD")
            {
                validityName = lib.util.Library.toDateTime(row["order_expiry_date"]).ToString("yyyy-MM-dd");
            }
            else
            {
                validityName = lib.util.Library.msg(a_lang, "Lookup.ORDER_VALIDITY_SP." + validity);
            }
            // Any validity gets ",T+1" appended when t1_session is "Y". A DAY order in that
            // session shows the DAY name followed by ",T+1".
            if (a_row["t1_session"].ToString() == "Y")
            {
                validityName += ",T+1";
            }

            return validityName;
        }

        /// <summary>
        /// The order of the checks decides the code. For a queued order, a "?" sub-status wins
        /// first, then Processing, then a pending Update, Cancel or Activate action, then Inactive,
        /// then partial execution. A partially executed order with a pending Update therefore
        /// returns "5", not "8".
        /// </summary>
        public static string toOrderStatusCode(DataRow a_row)
        {
            string order_status = a_row["order_status"].ToString();
            string order_sub_status = a_row["order_sub_status"].ToString();
            string cr_action_code = a_row["cr_action_code"].ToString();
            string HOLD = a_row["hold_release_condition"].ToString();
            string prog_trade = a_row["prog_trade"].ToString();
            if (OBMENOInfo.isQueuedOrder(order_status))
            {
                if (order_sub_status == "?")
                {
                    return "99";
                }
                if (order_status == obmeno.order.OrderStatus.Processing)
                {
                    return "4";
                }
                if (cr_action_code == obmeno.order.OrderActionCode.Update)
                {
                    return "5";
                }
                if (cr_action_code == obmeno.order.OrderActionCode.Cancel)
                {
                    // A cancel that is part of a CancelAndHold is reported as "7" and a plain
                    // cancel as "6", which toOrderStatusName shows as Inactivating and Cancelling.
                    if (prog_trade == obmeno.order.ProgTrade.CancelAndHold)
                    {
                        return "7";
                    }
                    return "6";
                }
                if (cr_action_code == obmeno.order.OrderActionCode.Activate)
                {
                    return "4";
                }
                if (order_sub_status == obmeno.order.OrderSubStatus.Inactive)
                {
                    return "2";
                }
                if (order_status == obmeno.order.OrderStatus.PartialExec)
                {
                    return "8";
                }
                return "1";
            }
            if (OBMENOInfo.isPendingOrder(order_status))
            {
                if (order_status == obmeno.order.OrderStatus.WaitForApprove)
                {
                    return "18";
                }
                // A hold_release_condition starting with "HOLD" marks a held pending order with
                // "2", the same code as an inactive queued order.
                if (!lib.util.Library.isEmpty(HOLD) && HOLD.StartsWith("HOLD"))
                {
                    return "2";
                }
                return "3";
            }
            // Orders that are neither queued nor pending give "9" when fully executed. Every other
            // status falls to "10".
            if (order_status == obmeno.order.OrderStatus.FullyExec)
            {
                return "9";
            }
            return "10";
        }

        /// <summary>
        /// Follows the same branch sequence as toOrderStatusCode and returns a localized message
        /// instead of a code. A new branch in one method needs the matching branch in the other.
        /// </summary>
        public static string toOrderStatusName(DataRow a_row, string a_lang)
        {
            string order_status = a_row["order_status"].ToString();
            string order_sub_status = a_row["order_sub_status"].ToString();
            string cr_action_code = a_row["cr_action_code"].ToString();
            string HOLD = a_row["hold_release_condition"].ToString();
            string prog_trade = a_row["prog_trade"].ToString();
            if (OBMENOInfo.isQueuedOrder(order_status))
            {
                if (order_sub_status == "?")
                {
                    return "???";
                }
                if (order_status == obmeno.order.OrderStatus.Processing)
                {
                    return lib.util.Library.msg(a_lang, "SPOrderStatus.PRO");
                }
                if (cr_action_code == obmeno.order.OrderActionCode.Update)
                {
                    return lib.util.Library.msg(a_lang, "SPOrderStatus.Changing");
                }
                if (cr_action_code == obmeno.order.OrderActionCode.Cancel)
                {
                    if (prog_trade == obmeno.order.ProgTrade.CancelAndHold)
                    {
                        return lib.util.Library.msg(a_lang, "SPOrderStatus.Inactivating");
                    }
                    return lib.util.Library.msg(a_lang, "SPOrderStatus.Cancelling");
                }
                if (cr_action_code == obmeno.order.OrderActionCode.Activate)
                {
                    return lib.util.Library.msg(a_lang, "SPOrderStatus.Activating");
                }
                if (order_sub_status == obmeno.order.OrderSubStatus.Inactive)
                {
                    return lib.util.Library.msg(a_lang, "SPOrderStatus.Inactive");
                }
                // A partially executed order uses the general ORDER_STATUS lookup keyed by its
                // status, not an SPOrderStatus key.
                if (order_status == obmeno.order.OrderStatus.PartialExec)
                {
                    return lib.util.Library.msg(a_lang, "Lookup.ORDER_STATUS." + order_status);
                }
                return lib.util.Library.msg(a_lang, "SPOrderStatus.Q");
            }
            if (OBMENOInfo.isPendingOrder(order_status))
            {
                if (order_status == obmeno.order.OrderStatus.WaitForApprove)
                {
                    return lib.util.Library.msg(a_lang, "SPOrderStatus.WA");
                }
                if (!lib.util.Library.isEmpty(HOLD) && HOLD.StartsWith("HOLD"))
                {
                    return lib.util.Library.msg(a_lang, "SPOrderStatus.Inactive");
                }
                return lib.util.Library.msg(a_lang, "SPOrderStatus.NEW");
            }
            // Statuses outside the queued and pending groups, fully executed included, fall back
            // to the general lookup keyed by the raw status.
            return lib.util.Library.msg(a_lang, "Lookup.ORDER_STATUS." + a_row["order_status"]?.ToString());
        }

        public static string toCondition(DataRow a_row, string a_lang)
        {
            return toCondition(a_row["bs_flag"].ToString(), a_row["hold_release_condition"].ToString(), a_lang);
        }

        /// <summary>
        /// An empty condition gives null. A leading "HOLD" is stripped and the rest trimmed before
        /// recursing, so "HOLD X" is handled as "X", and "HOLD" alone ends as null. Anything else
        /// is parsed by OrderCondition and formatted for the buy or sell side.
        /// </summary>
        public static string toCondition(string a_bs, string a_cond, string a_lang)
        {
            string cond = a_cond;
            if (lib.util.Library.isEmpty(cond))
            {
                return null;
            }
            if (cond.StartsWith("HOLD"))
            {
                return toCondition(a_bs, a_cond.Substring("HOLD".Length).Trim(), a_lang);
            }
            obmeno.order.OrderCondition oc = new obmeno.order.OrderCondition(cond);
            return oc.getSPCondition(a_bs, a_lang);
        }

        /// <summary>
        /// Subtracts the fixed tick offset held in UNIX_1900 from the UTC ticks and divides by
        /// 10,000,000 ticks per second. Integer division drops any fraction of a second. A DateTime
        /// of Unspecified kind is treated as local time by ToUniversalTime.
        /// </summary>
        public static string dateTimeToUnixTime(DateTime a_time)
        {
            const long UNIX_1900 = 621355968000000000L;
            const long TICK_PER_SEC = 10000000L;
            long gmt_time = a_time.ToUniversalTime().Ticks;
            long decimalUnixTime = (gmt_time - UNIX_1900) / TICK_PER_SEC;
            return decimalUnixTime.ToString();
        }

        /// <summary>
        /// Reverses dateTimeToUnixTime and returns a value of Utc kind. A round trip loses the
        /// sub-second part dropped on the way out.
        /// </summary>
        public static DateTime unixTimeToDateTime(long a_time)
        {
            const long UNIX_1900 = 621355968000000000L;
            const long TICK_PER_SEC = 10000000L;
            return new DateTime((a_time * TICK_PER_SEC) + UNIX_1900, DateTimeKind.Utc);
        }

        /// <summary>
        /// Gives "0" only for EQTY with sub-type UNDERLYING, "2" for any OPT whatever its sub-type,
        /// and "3" for FUT with sub-type S, STRADDLE or STRANGLE. Everything else, plain futures
        /// included, gives "1".
        /// </summary>
        public static string toProductTypeCode(string l_pro_type, string l_pro_subtype)
        {
            if (l_pro_type == "EQTY" && l_pro_subtype == "UNDERLYING")
            {
                return "0";
            }
            if (l_pro_type == "OPT")
            {
                return "2";
            }
            if (l_pro_type == "FUT" && l_pro_subtype == "S")
            {
                return "3";
            }
            if (l_pro_type == "FUT" && l_pro_subtype == "STRADDLE")
            {
                return "3";
            }
            if (l_pro_type == "FUT" && l_pro_subtype == "STRANGLE")
            {
                return "3";
            }
            return "1";
        }

        /// <summary>
        /// Groups the many quote market states into seven codes. Several open and close variants
        /// share "5" and "6". An unlisted or null state goes to the default "0".
        /// </summary>
        public static string toMarketStatusCode(string a_pq_status)
        {
            string pqstatus = a_pq_status;
            switch (pqstatus)
            {
                case "PREOPEN":
                    {
                        return "1";
                    }

                case "PREOPENALLOC":
                    {
                        return "2";
                    }

                case "OPENALLOC":
                    {
                        return "3";
                    }

                case "PAUSE":
                    {
                        return "4";
                    }

                case "OPEN":
                case "OPEN_PL":
                case "OPEN_DPL":
                case "AHT_OPEN":
                case "AHT_OPEN_PL":
                    {
                        return "5";
                    }

                case "CLOSE":
                case "CLOSE_TODAY":
                case "CL_CLOSE":
                case "CL_START":
                    {
                        return "6";
                    }

                case "PRE_MKT_ACT":
                case "AHT_PRE_MKT_ACT":
                    {
                        return "7";
                    }

                default:
                    {
                        return "0";
                    }
            }
        }

        /// <summary>
        /// Scales the ps_code's decimal value by ten to the power of its decimal places and turns
        /// it into an integer. Example: if the code parses to 0.05 with 2 decimal places, the
        /// result is 5.
        /// </summary>
        public static int toTickSize(string a_ps_code)
        {
            int decimalPlace = OBMENOInfo.toPSCodeDecimalPlace(a_ps_code);
            return lib.util.Library.toInt(lib.util.Library.toDecimal(a_ps_code) * (decimal)Math.Pow(10, decimalPlace));
        }

        /// <summary>
        /// Builds one quote message as a fixed array of 57 strings. Positions are: the constants
        /// "4102" and "0", then product code, name, type, contract size, expiry, underlying group,
        /// currency, strike, option kind and SPAN code. Next come five bid, five ask and five last
        /// price-and-quantity pairs. Then open contracts, "0", day volume, close, settle, IEP,
        /// open, high, low and previous close. It ends with yesterday's date in Unix seconds, the
        /// market status twice, lot size and tick size. a_lastPrices must not be null.
        /// </summary>
        public static string[] toPriceMessage(obmeno.pricefeed.PriceQuoteData a_pq, DataRow a_pro_row, string a_product_group_name, string a_lang, Dictionary<string, List<obmeno.pricefeed.PriceQuoteData>> a_lastPrices)
        {
            DataRow pro_row = a_pro_row;
            obmeno.pricefeed.PriceQuoteData pq = a_pq;

            string name = pq.getValue(obmeno.pricefeed.PQField.name);
            string type = string.Empty;
            string lot = "1";
            string expiry = string.Empty;
            string underlyingGroup = string.Empty;
            string twsProdType = "-";
            string strikePrice = "0";
            string spanCcy = string.Empty;
            string[] bidPrices = new string[5];
            string[] bidQtys = new string[5];
            string[] askPrices = new string[5];
            string[] askQtys = new string[5];
            string[] lastPrices = new string[5];
            string[] lastQtys = new string[5];
            // Close and settle both come from the quote's last price. Without a product row, name,
            // sizes and tick stay at the quote name or "1", and expiry, type and group stay empty.
            string close = lib.util.Library.toDecimal(pq.getValue(obmeno.pricefeed.PQField.last)).ToString("0.##########");
            string settle = lib.util.Library.toDecimal(pq.getValue(obmeno.pricefeed.PQField.last)).ToString("0.##########");
            string marketStatus = "";
            string contractSize = "1";
            string lotSize = "1";
            string tickSize = "1";
            if (pro_row != null)
            {
                string lang = a_lang;
                string lang_code;
                // The gb and big5 language settings both read the big5 product name. Any other
                // setting reads the English one.
                switch (lang)
                {
                    case "gb":
                    case "big5":
                        lang_code = "big5";
                        break;

                    default:
                        lang_code = "eng";
                        break;
                }

                name = OBMENOInfo.getProductNameFromProductGroup(pro_row, a_product_group_name, lang_code);
                // A zero contract size or lot size is sent as "1", never "0".
                contractSize = lib.util.Library.toDecimal(pro_row["contract_size"]) == 0 ? "1" : lib.util.Library.toDecimal(pro_row["contract_size"]).ToString("0.##########"); ;
                lotSize = lib.util.Library.toDecimal(pro_row["lot_size"]) == 0 ? "1" : lib.util.Library.toDecimal(pro_row["lot_size"]).ToString("0.##########"); ;
                tickSize = toTickSize(pro_row["ps_code"].ToString()).ToString();
                expiry = dateTimeToUnixTime(lib.util.Library.toDateTime(pro_row["expiry_date"]));
                underlyingGroup = pro_row["product_group"].ToString();
                type = toProductTypeCode(pro_row["product_type"].ToString(), pro_row["product_sub_type"].ToString());
                // Only options fill the option kind, strike and SPAN code. A sub-type C becomes
                // "Call", P becomes "Put", and any other sub-type is sent unchanged.
                if (pro_row["product_type"].ToString() == "OPT")
                {
                    twsProdType = pro_row["product_sub_type"].ToString();
                    if (twsProdType == "C")
                    {
                        twsProdType = "Call";
                    }
                    else if (twsProdType == "P")
                    {
                        twsProdType = "Put";
                    }
                    strikePrice = pro_row["strike_price"].ToString();
                    spanCcy = pro_row["product_group"].ToString() + OBMENOInfo.getSPANFuturesContractMonthCode(pro_row["contract_month"].ToString());
                }
            }

            IList priceQuoteDataList = pq.getValueList(obmeno.pricefeed.PQFieldList.PD_bid);
            // Always fills five depth levels. A missing or shorter bid list is padded with "0"
            // price and quantity.
            for (int i = 0; i < 5; i++)
            {
                if (priceQuoteDataList != null && i < priceQuoteDataList.Count)
                {
                    obmeno.pricefeed.PriceQuoteData bid = (obmeno.pricefeed.PriceQuoteData)priceQuoteDataList[i];
                    bidPrices[i] = lib.util.Library.toDecimal(bid.getValue(obmeno.pricefeed.PQField.PD_item_price)).ToString("0.##########");
                    bidQtys[i] = lib.util.Library.toDecimal(bid.getValue(obmeno.pricefeed.PQField.PD_item_vol)).ToString("0.##########");
                }
                else
                {
                    bidPrices[i] = "0";
                    bidQtys[i] = "0";
                }
            }
            priceQuoteDataList = pq.getValueList(obmeno.pricefeed.PQFieldList.PD_ask);
            for (int j = 0; j < 5; j++)
            {
                if (priceQuoteDataList != null && j < priceQuoteDataList.Count)
                {
                    obmeno.pricefeed.PriceQuoteData ask = (obmeno.pricefeed.PriceQuoteData)priceQuoteDataList[j];
                    askPrices[j] = lib.util.Library.toDecimal(ask.getValue(obmeno.pricefeed.PQField.PD_item_price)).ToString("0.##########");
                    askQtys[j] = lib.util.Library.toDecimal(ask.getValue(obmeno.pricefeed.PQField.PD_item_vol)).ToString("0.##########");
                }
                else
                {
                    askPrices[j] = "0";
                    askQtys[j] = "0";
                }
            }

            List<obmeno.pricefeed.PriceQuoteData> lastList = null;
            // Recent trades are looked up by product_id. A product with no entry leaves lastList
            // null, and every slot is then padded with "0".
            a_lastPrices.TryGetValue(pq.product_id, out lastList);

            for (int j = 0; j < 5; j++)
            {
                if (lastList != null && j < lastList.Count)
                {
                    obmeno.pricefeed.PriceQuoteData best = lastList[j];
                    lastPrices[j] = lib.util.Library.toDecimal(best.getValue(obmeno.pricefeed.PQField.last)).ToString("0.##########");
                    lastQtys[j] = lib.util.Library.toDecimal(best.getValue(obmeno.pricefeed.PQField.last_vol)).ToString("0.##########");
                }
                else
                {
                    lastPrices[j] = "0";
                    lastQtys[j] = "0";
                }
            }

            // With no recorded trades, the first last slot falls back to the quote's own last
            // price and volume, so that slot shows a trade even after padding.
            if (lastList == null || lastList.Count == 0)
            {
                lastPrices[0] = lib.util.Library.toDecimal(pq.getValue(obmeno.pricefeed.PQField.last)).ToString("0.##########");
                lastQtys[0] = lib.util.Library.toDecimal(pq.getValue(obmeno.pricefeed.PQField.last_vol)).ToString("0.##########");
            }

            marketStatus = toMarketStatusCode(pq.getValue(obmeno.pricefeed.PQField.mkt_status));
            return new string[] { "4102", "0", pq.product_code, name, type, contractSize, expiry, underlyingGroup, pq.getValue(obmeno.pricefeed.PQField.ccy), strikePrice, twsProdType, spanCcy,
            bidPrices[0], bidQtys[0], bidPrices[1], bidQtys[1], bidPrices[2], bidQtys[2], bidPrices[3], bidQtys[3], bidPrices[4], bidQtys[4],
            askPrices[0], askQtys[0], askPrices[1], askQtys[1], askPrices[2], askQtys[2], askPrices[3], askQtys[3], askPrices[4], askQtys[4],
            lastPrices[0], lastQtys[0], lastPrices[1], lastQtys[1], lastPrices[2], lastQtys[2], lastPrices[3], lastQtys[3], lastPrices[4], lastQtys[4],
            lib.util.Library.toDecimal(pq.getValue(obmeno.pricefeed.PQField.open_contract)).ToString("0.##########"), "0", lib.util.Library.toDecimal(pq.getValue(obmeno.pricefeed.PQField.day_volume)).ToString("0.##########"),
            close, settle, lib.util.Library.toDecimal(pq.getValue(obmeno.pricefeed.PQField.IEP)).ToString("0.##########"), lib.util.Library.toDecimal(pq.getValue(obmeno.pricefeed.PQField.day_open)).ToString("0.##########"),
            lib.util.Library.toDecimal(pq.getValue(obmeno.pricefeed.PQField.day_high)).ToString("0.##########"), lib.util.Library.toDecimal(pq.getValue(obmeno.pricefeed.PQField.day_low)).ToString("0.##########"), lib.util.Library.toDecimal(pq.getValue(obmeno.pricefeed.PQField.prev_close)).ToString("0.##########"),
            dateTimeToUnixTime(DateTime.Today.AddDays(-1)), marketStatus, marketStatus, lotSize, tickSize };
        }
    }

    /// <summary>
    /// Carries the result of an authentication call in public fields.
    /// </summary>
    [Serializable]
    public class SSOResponse
    {
        public string flag;
        public string ticket;
        public string key;
        /// <summary>
        /// errorMsg keeps this generic text unless the code that fills the response replaces it.
        /// </summary>
        public string errorMsg = "Internal Authentication System Error";

        public SSOResponse()
        {
        }
    }

}
