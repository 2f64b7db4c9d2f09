/*
 * Computes SPAN-style margin figures for a client account from DataTables of positions and orders.
 * Rows are first expanded so that spread contracts become their leg contracts (toLegsTable), then
 * netted per exchange and product (summarizePosition). They are then adjusted: HK stock option
 * sell orders are reduced against long positions, covered calls are offset by holdings, and orders
 * are marked with the quantity that settles against opposite positions. The private calcSPANMargin
 * feeds positions, orders and spread orders through constructSPANMarginInfo and
 * updateCombinedCommodityInfo into a SPANMarginInfo, then scales each combined commodity's ratios
 * from exchange, product group and margin scaling data. Reference data comes from overridable find
 * methods that look up cache services through ObjectRepository on every call, and some paths hand
 * the work to info.OBMENOInfo.spanCalc instead.
 */
using System;
using System.Data;

namespace obmeno.order
{
    /// <summary>
    /// Class to calculate HKFE (Hong Kong Futures Exchange) initial/maintenance margin.
    /// It uses SPAN and LB2 method.
    /// 
    /// Initial Margin for SPAN method is:
    /// Total Margin Requirment x SPAN Margin Parameter x Margin Scaling Ratio
    /// 
    /// Maintenance Margin for SPAN method is:
    /// Total Margin Requirment x Margin Scaling Ratio
    /// </summary>
    public class SPANCalculator
    {
        /// <summary>
        /// Declares no fields, so an instance carries no state between calls; all reference data is
        /// fetched on demand through the virtual lookup methods below.
        /// </summary>
        public SPANCalculator()
        {
        }

        /// <summary>
        /// Get Margin scaling table.
        /// </summary>
        /// <param name="a_scale_code">scaling code</param>
        /// <returns>
        /// margin_scaling table. 
        /// start_date_time:100d,end_date_time:100d,begin_date:dta,end_date:dt,time_offset,ratio
        /// </returns>
        protected virtual DataTable findMarginScaling(string a_scale_code)
        {
            // Resolves the cache service again on every call. The private calcSPANMargin fetches
            // this table once per calculation, even when the scale code is empty, and hands it to
            // getMarginScalingRatio for each combined commodity.
            return ((cache.ICacheService)lib.service.
                ObjectRepository.
                getServerService(
                    info.OBMENOServiceNames.CacheService)).getMarginScaling(a_scale_code);
        }

        /// <returns>code_table(user_id,codetable_type,name,code,value1,value2,value3,value4)</returns>
        protected virtual DataTable findCodeTable(string a_codetable_type)
        {
            // Reads code table rows of the requested type from the same cache service that serves
            // the scaling and exchange data.
            return ((cache.ICacheService)lib.service.
                ObjectRepository.
                getServerService(
                info.OBMENOServiceNames.CacheService)).
                getCodeTable(a_codetable_type);
        }

        /// <summary>
        /// get product span info from product common cache server
        /// ,e.g. margin_req,gross_exp,gross_cfc,gross_avls, margin_cons_step, short_option_min
        /// , product_code,delta_scale
        /// </summary>
        /// <param name="a_exchange">The exchange.</param>
        /// <param name="a_product_code">The product code.</param>
        /// <returns>
        /// ("EXCHANGE_CODE:PRODUCT_CODE",system_code,seq_no,bo1,bo2,bo3,bo4,bo5,type,prodcut_code,security_isin,
        /// settlement_currency,exchange_code,contract_month,put_call,strike_price,scaled_strike_price,administrative_fee,
        /// exercise_type,expiry_date,listed_date,product_group,commodity,special_margin_method,serial_no,futures_or_odd_lot_code,
        /// physical_delivery,contract_size,underlying_security, mimimum_tick_size,tick_as_decimal,mimimum_tick_value,price_decimal,
        /// trading_status,underlying_commodity,margin_parameter,margin_parameter_type,scaled_margin_parameter,margin_req, short_opion_min
        /// ,gross_exp,gross_cfc,gross_avls,delta,gamma,theta,vega,dell_vol, margin_cons_step, composite_delta, spot_delta, product_margin_id. master_product_type, master_product_sub_type)
        /// </returns>
        protected virtual DataTable findProductSPANInfo(string a_exchange, string a_product_code)
        {
            // Callers use only Rows[0]. Most of them check for an empty result first, but
            // constructSPANMarginInfoSpreadOrder and the expiring-contract parent search index
            // Rows[0] directly, so an empty result there raises IndexOutOfRangeException.
            return ((cache.ICommonCacheService)lib.service.
                ObjectRepository.
                getServerService(
                    info.OBMENOServiceNames.CommonCacheService)).
                    findProductSPANInfoByCode(a_exchange, a_product_code);
        }

        /// <summary>
        /// get exchange data
        /// </summary>
        /// <param name="a_exchange">exchange code</param>
        /// <returns>
        /// exchange(exchange_code, site, name, commission_cal, commission_ccy,
        /// valuation_class,base_initial, 
        /// span_margin_ratio, option_max_loss_percent, expiry_decay_diff, long_option_value_margin, 
        /// week_decay_factor, month_decay_factor, long_static, volatility_factor, margin_convergence, 
        /// fma_risk_array_rate, fma_option_min_factor,
        /// margin_calc_mode,  data_center_id, holiday_calendar, holiday_code)
        /// </returns>
        protected virtual DataTable findExchange(string a_exchange)
        {
            // Callers take Rows[0] as the exchange settings. Both construct methods throw
            // AppException "Error.NotFound" on an empty result, whereas the private calcSPANMargin
            // leaves the exchange ratios at zero and carries on.
            return ((cache.ICacheService)lib.service.
                ObjectRepository.
                getServerService(
                    info.OBMENOServiceNames.CacheService)).findExchange(a_exchange);
        }

        /// <summary>
        /// When the returned row has a non-null value, it overrides the exchange's
        /// maintenance_margin, span_margin_ratio and span_init_to_maint_ratio for that product
        /// group.
        /// </summary>
        protected virtual DataTable findProductGroup(string a_exchange, string a_product_group)
        {
            return ((cache.ICacheService)lib.service.
                ObjectRepository.
                getServerService(
                    info.OBMENOServiceNames.CacheService)).
                findProductGroup(a_exchange, a_product_group);
        }

        /// <summary>
        /// Keyed as "exchange:product". A non-empty result marks the contract as a spread, and each
        /// row supplies leg_exchange_code, leg_product_code and a qty multiplier per spread unit.
        /// toLegsTable and toUpDownSideTable read Rows.Count without a null check, while the other
        /// callers test for null first.
        /// </summary>
        protected virtual DataTable findProductLegs(string a_exchange, string a_product_code)
        {
            return ((cache.ICommonCacheService)lib.service.
               ObjectRepository.
               getServerService(
               info.OBMENOServiceNames.CommonCacheService)).
               getProductLegs(a_exchange + ":" + a_product_code);
        }

        /// <summary>
        /// toUpDownSideTable reads product_type and product_sub_type from Rows[0] of this result,
        /// so the product must exist in the common cache.
        /// </summary>
        protected virtual DataTable getProduct(string a_exchange, string a_product_code)
        {
            return ((cache.ICommonCacheService)lib.service.
                        ObjectRepository.
                        getServerService(
                        info.OBMENOServiceNames.CommonCacheService)).getProductByCode(a_exchange, a_product_code);
        }

        /// <summary>
        /// Each row gives an exchange_code, product_group and qty of covered holdings.
        /// calcSPANMargin works on a copy because addCoveredContracts decrements these quantities
        /// as it consumes them.
        /// </summary>
        protected virtual DataTable findCaccCovered(string a_client_acc_id)
        {
            DataTable ret = ((cache.ICacheService)lib.service.
                ObjectRepository.
                getServerService(
                    info.OBMENOServiceNames.CacheService)).findCaccCovered(a_client_acc_id);
            return ret;
        }

        /// <summary>
        /// Read fresh on each call. The flags used here are SPANCalculatorVersion,
        /// SeparateSPANMarginForExpiringContract and IgnoreSPANLongOptionMin.
        /// </summary>
        protected virtual info.OBMENOSystemFeature getSystemFeature()
        {
            return ((cache.ICacheService)lib.service.
                ObjectRepository.
                getServerService(
                info.OBMENOServiceNames.CacheService)).
                getClientSetting().OBMENOSystemFeature;
        }

        /// <summary>
        /// Overridable clock. Its date part is compared with expiry_date to split expiring
        /// contracts (type "Y") from the rest (type "N"), and the full time selects the scaling
        /// ratio.
        /// </summary>
        protected virtual DateTime getSysTime()
        {
            return DateTime.Now;
        }

        #region "Trace"

        private void debugOut(object a_msg, params object[] a_param)
        {
            // Forwards to the shared library trace with this instance as the source, so messages
            // are attributed to the calculator.
            lib.util.Library.debugOut(this, a_msg, a_param);
        }

        #endregion "Trace"


        /// <summary>
        /// Determines whether the specified a_product_type is option product type.
        /// </summary>
        /// <param name="a_product_type">Type of the a_product_type.</param>
        /// <returns>
        ///   <c>true</c> if the specified a_product_type is option product type; otherwise, <c>false</c>.
        /// </returns>
        public static bool isOptionProductType(string a_product_type)
        {
            // Exact, case-sensitive comparison against five codes, so a null or lower-case value
            // returns false.
            return (a_product_type == "OOF" || a_product_type == "OOP" ||
                a_product_type == "OPT" || a_product_type == "C" ||
                a_product_type == "P");
        }

        /// <summary>
        /// Create DataTable to hold margin calculation information.
        /// Columns:
        /// exchange_code,product_code,qty,cost,rate,pl
        /// 
        /// It is used when we perform what-if margin calculation.
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable createDefaultMarginCalculationDataTable()
        {
            // Holds only the six what-if columns. toLegsTable and toUpDownSideTable add is_leg,
            // settle_qty and pl on their own copies when needed.
            return new DataTable()
            {
                Columns = {
                    {"exchange_code", typeof(string)}, {"product_code", typeof(string)},
                    {"qty", typeof(decimal)}, {"cost", typeof(decimal)}, {"rate", typeof(decimal)},
                    {"pl", typeof(decimal)}
                }
            };
        }

        /// <summary>
        /// Convert orders to margin calculation DataTable.
        /// </summary>
        /// <param name="a_order_table">order data table. minimum columns needed: exchange_code, 
        /// product_code, price, outstanding_qty, bs_flag</param>
        /// <returns>DataTable if a_order_table is not null, otherwise null.</returns>
        public DataTable createMarginCalculationDataTableFromOrders(DataTable a_order_table)
        {
            // A null input yields null instead of an empty table.
            DataTable ret = null;
            if (a_order_table != null)
            {
                // Works on a copy, so the caller's order table is never modified.
                ret = a_order_table.Copy();
                // Only cost is added when missing. The qty column must already exist, because the
                // loop writes to it without adding it.
                if (!ret.Columns.Contains("cost"))
                {
                    ret.Columns.Add("cost", typeof(decimal));
                }

                // Select() returns a snapshot array, so rows can be updated while iterating.
                foreach (DataRow order in ret.Select())
                {
                    // The sign of qty carries the direction: buys are positive, sells are
                    // negative, and any other flag gives zero, so that order is ignored by the
                    // later qty == 0 checks.
                    string bs = order["bs_flag"].ToString();
                    if (bs == BSFlag.Buy)
                    {
                        order["qty"] = lib.util.Library.toDecimal(order["outstand_qty"]);
                    }
                    else if (bs == BSFlag.Sell)
                    {
                        order["qty"] = -lib.util.Library.toDecimal(order["outstand_qty"]);
                    }
                    else
                    {
                        order["qty"] = 0;
                    }

                    // Adds signed notional to any existing cost. For example, a sell of 10 at 2.5
                    // with no prior cost gives qty -10 and cost -25.
                    order["cost"] = lib.util.Library.toDecimal(order["cost"]) +
                        lib.util.Library.toDecimal(order["qty"]) * lib.util.Library.toDecimal(order["price"]);
                }

                // Marks every edit as accepted so the table is handed on with all rows Unchanged.
                ret.AcceptChanges();
            }
            return ret;
        }

        /// <summary>
        /// Calculate initial margin.
        /// </summary>
        /// <param name="a_site">system site</param>
        /// <param name="a_client_acc_id">client account id</param>
        /// <param name="a_cacc_factor">cacc factor</param>
        /// <param name="a_scale_code">scale code</param>
        /// <param name="a_pos_table">position table</param>
        /// <param name="a_order_table">order table</param>
        /// <returns>SPAN/LB2 Initial Margin amount</returns>
        public decimal calcInitialMargin(string a_site, string a_client_acc_id,
            decimal a_cacc_factor, string a_scale_code,
            DataTable a_pos_table, DataTable a_order_table)
        {
            // Runs the full public calcSPANMargin with logging off and keeps only the
            // initial-margin figure. Calling this and calcMargin separately repeats every lookup.
            decimal ret = this.calcSPANMargin(a_site, a_client_acc_id, a_cacc_factor, a_scale_code,
                a_pos_table, a_order_table).getInitialMargin();
            return ret;
        }

        /// <summary>
        /// Calculate maintenance margin.
        /// </summary>
        /// <param name="a_site">system site.</param>
        /// <param name="a_cacc_factor">cacc factor</param>
        /// <param name="a_scale_code">scale code</param>
        /// <param name="a_pos_table">position table</param>
        /// <param name="a_order_table">order table</param>
        /// <returns>SPAN/LB2 maintenance margin amount.</returns>
        public decimal calcMargin(string a_site, string a_client_acc_id,
            decimal a_cacc_factor, string a_scale_code,
            DataTable a_pos_table, DataTable a_order_table)
        {
            // Same pipeline as calcInitialMargin, but takes the maintenance figure from the
            // result.
            decimal ret = calcSPANMargin(a_site, a_client_acc_id, a_cacc_factor, a_scale_code,
                a_pos_table, a_order_table).getMaintenanceMargin();
            return ret;
        }

        /// <summary>
        /// Returns a table in which each spread row is replaced by its leg rows. The untouched
        /// spread rows come back through the out parameter so they can be margined as spreads
        /// later.
        /// </summary>
        private DataTable toLegsTable(DataTable a_table, out DataTable a_spread_contract_table)
        {
            // Both outputs are null when there is no input, which the later steps treat as
            // "nothing to margin".
            if (a_table == null)
            {
                a_spread_contract_table = null;
                return null;
            }

            // Clone copies the schema only. The columns below are added because later steps read
            // them: is_leg in updateCombinedCommodityInfo, settle_qty in calcSettleOsOrder, and pl
            // in summarizePosition.
            DataTable legsTable = a_table.Clone();
            if (!legsTable.Columns.Contains("is_leg"))
            {
                legsTable.Columns.Add("is_leg", typeof(string));
            }

            if (!legsTable.Columns.Contains("settle_qty"))
            {
                legsTable.Columns.Add("settle_qty", typeof(decimal));
            }

            if (!legsTable.Columns.Contains("pl"))
            {
                legsTable.Columns.Add("pl", typeof(decimal));
            }

            // Cloned after the extra columns exist, so spread rows share the legs table's schema.
            DataTable spreadContractTable = legsTable.Clone();

            foreach (DataRow order in a_table.Select())
            {
                string exchange = order["exchange_code"].ToString();
                string product = order["product_code"].ToString();
                decimal qty = lib.util.Library.toDecimal(order["qty"]);
                // One leg lookup per input row. A null result would fail at the Count check, so
                // the service is expected to return an empty table for non-spread products.
                DataTable productLegs = findProductLegs(exchange, product);
                if (productLegs.Rows.Count == 0)
                {
                    // Not spread contract
                    DataRow legRow = legsTable.NewRow();
                    // Non-spread rows keep every original column, including cost and pl.
                    lib.util.Library.copyDataRow(order, legRow);
                    legsTable.Rows.Add(legRow);
                }
                else
                {
                    // Spread contract
                    DataRow spreadRow = spreadContractTable.NewRow();
                    // The spread row itself is copied unchanged into the side table; its legs are
                    // added to the legs table below.
                    lib.util.Library.copyDataRow(order, spreadRow);
                    spreadContractTable.Rows.Add(spreadRow);

                    foreach (DataRow leg in productLegs.Rows)
                    {
                        // Leg rows carry only exchange, product, rate, qty and is_leg. For
                        // example, spread qty -2 with leg multipliers 1 and -1 yields leg
                        // quantities -2 and +2.
                        DataRow legRow = legsTable.NewRow();
                        legRow["exchange_code"] = leg["leg_exchange_code"];
                        legRow["product_code"] = leg["leg_product_code"];
                        legRow["rate"] = order["rate"];
                        legRow["qty"] = lib.util.Library.toDecimal(order["qty"]) *
                            lib.util.Library.toDecimal(leg["qty"]);
                        // Marks the row as derived from a spread, so updateCombinedCommodityInfo
                        // skips it when margining orders.
                        legRow["is_leg"] = "Y";
                        legsTable.Rows.Add(legRow);
                    }
                }
            }
            // Both tables are committed so callers see only Unchanged rows.
            spreadContractTable.AcceptChanges();
            legsTable.AcceptChanges();
            a_spread_contract_table = spreadContractTable;
            return legsTable;
        }

        /// <summary>
        /// Lowers short call option quantities by the covering holdings in a_covered_table and
        /// consumes those holdings as it goes. Because the same covered table is passed first for
        /// positions and then for orders, positions use the holdings before orders.
        /// </summary>
        private void addCoveredContracts(DataTable a_covered_table, DataTable a_table)
        {
            if (a_table != null)
            {
                foreach (DataRow order in a_table.Select())
                {
                    string exchange = order["exchange_code"].ToString();
                    string product = order["product_code"].ToString();
                    decimal qty = lib.util.Library.toDecimal(order["qty"]);

                    DataTable span_info = findProductSPANInfo(exchange, product);
                    if (span_info != null && span_info.Rows.Count > 0)
                    {
                        DataRow srow = span_info.Rows[0];
                        // Only short (negative qty) rows whose master product is "OPT" with sub
                        // type "C" are offset.
                        if (qty < 0 && srow["master_product_sub_type"].ToString() == "C" &&
                            srow["master_product_type"].ToString() == "OPT")
                        {
                            // A zero contract size is treated as 1 so the division below cannot
                            // fail.
                            decimal cs = lib.util.Library.toDecimal(srow["contract_size"]);
                            if (cs == 0)
                            {
                                cs = 1;
                            }
                            // The matching group is category_code when present. Otherwise it is
                            // product_group, cut to its first three characters on HK futures or
                            // stock option exchanges; such groups must be at least three
                            // characters long or Substring throws.
                            string group = srow["category_code"].ToString();
                            if (lib.util.Library.isEmpty(group))
                            {
                                string prodg = srow["product_group"].ToString();
                                if (info.OBMENOInfo.isHKFuturesOrStockOptionExchange(exchange) &&
                                    !lib.util.Library.isEmpty(prodg))
                                {
                                    prodg = prodg.Substring(0, 3);
                                }
                                group = prodg;
                            }

                            foreach (DataRow type in a_covered_table.Select())
                            {
                                // Converts the holding into whole contracts, dropping any
                                // remainder. For example, 2500 shares with contract size 1000 give
                                // 2.
                                decimal covered = decimal.Truncate(lib.util.Library.toDecimal(type["qty"]) / cs);
                                if (type["exchange_code"].ToString() == exchange &&
                                    type["product_group"].ToString() == group && covered > 0 && qty < 0)
                                {
                                    decimal cost1 = lib.util.Library.toDecimal(order["cost"]);
                                    // Offsets no more than the open short. For example, qty -5
                                    // with 2 covered contracts gives offset 2 and a new qty of -3.
                                    decimal offset = Math.Min(-qty, covered);
                                    order["qty"] = qty + offset;
                                    // Scales cost by the share of the short that remains.
                                    // Continuing the example, cost -100 becomes -100 * -3 / -5 =
                                    // -60.
                                    order["cost"] = lib.util.Library.round(cost1 * (qty + offset) / qty, 8);
                                    // Keeps the local qty in step, so once the short reaches zero
                                    // no further holdings are consumed for this row.
                                    qty = qty + offset;
                                    // Writes the remainder back in shares, so (2 - 2) * 1000 = 0.
                                    // The 500 shares dropped by the truncation are also removed
                                    // from the holding.
                                    type["qty"] = (covered - offset) * cs;

                                    debugOut("covered=" + covered + ",offset=" + offset
                                            + ",new covered=" + type["qty"]);
                                }
                            }
                        }
                    }
                }

                // Commits the reduced quantities and costs in the caller's table.
                a_table.AcceptChanges();
            }
        }

        /// <summary>
        /// For each spread order, builds one synthetic SPAN info row whose risk values rv1..rv16
        /// are the leg-quantity-weighted sums of the legs' risk arrays. Non-spread orders are
        /// skipped, and the result is null when no spread order has leg SPAN info.
        /// </summary>
        private DataTable findSpreadOrderScanRiskTable(DataTable a_order_table)
        {
            if (a_order_table == null)
            {
                return null;
            }

            DataTable ret = null;
            foreach (DataRow order in a_order_table.Select())
            {
                string exchange = order["exchange_code"].ToString();
                string product = order["product_code"].ToString();
                DataTable productLegs = findProductLegs(exchange, product);
                if (productLegs != null && productLegs.Rows.Count > 0)
                {
                    DataTable spanInfoTable = null;
                    foreach (DataRow leg in productLegs.Rows)
                    {
                        string leg_exchange = leg["leg_exchange_code"].ToString();
                        string leg_product_code = leg["leg_product_code"].ToString();
                        decimal leg_qty = lib.util.Library.toDecimal(leg["qty"]);
                        DataTable legSpanInfo = findProductSPANInfo(leg_exchange, leg_product_code);
                        if (legSpanInfo != null && legSpanInfo.Rows.Count > 0)
                        {
                            if (spanInfoTable == null)
                            {
                                // The first leg that has SPAN info is copied as a template. Its
                                // risk values are zeroed and its identity is replaced by the
                                // spread's exchange, product and "exchange:product" id.
                                spanInfoTable = legSpanInfo.Copy();
                                for (int i = 1; i <= 16; i++)
                                {
                                    spanInfoTable.Rows[0]["rv" + i] = 0;
                                }
                                spanInfoTable.Rows[0]["exchange_code"] = exchange;
                                spanInfoTable.Rows[0]["product_code"] = product;
                                spanInfoTable.Rows[0]["product_id"] = exchange + ":" + product;
                            }

                            // Accumulates each leg's risk array times its multiplier. For example,
                            // legs +1 and -1 with rv1 of 10 and 7 give a spread rv1 of 3.
                            for (int i = 1; i <= 16; i++)
                            {
                                spanInfoTable.Rows[0]["rv" + i] = lib.util.Library.toDecimal(spanInfoTable.Rows[0]["rv" + i]) +
                                    leg_qty * lib.util.Library.toDecimal(legSpanInfo.Rows[0]["rv" + i]);
                            }
                        }
                    }

                    if (spanInfoTable != null && spanInfoTable.Rows.Count > 0)
                    {
                        // The template comes from SPAN info, which may lack qty and rate, so these
                        // columns are added before the order's values are copied in.
                        if (!spanInfoTable.Columns.Contains("qty"))
                        {
                            spanInfoTable.Columns.Add("qty", typeof(decimal));
                        }
                        if (!spanInfoTable.Columns.Contains("rate"))
                        {
                            spanInfoTable.Columns.Add("rate", typeof(decimal));
                        }
                        lib.util.Library.copyDataRow(order, spanInfoTable.Rows[0], "qty, rate", null);
                        if (ret == null)
                        {
                            // The first spread's table defines the schema of the result; later
                            // spreads are appended as new rows copied from their template row.
                            ret = spanInfoTable.Copy();
                        }
                        else
                        {
                            DataRow newRow = ret.NewRow();
                            lib.util.Library.copyDataRow(spanInfoTable.Rows[0], newRow);
                            ret.Rows.Add(newRow);
                        }
                    }
                }
            }

            if (ret != null)
            {
                ret.AcceptChanges();
            }
            return ret;
        }

        /// <summary>
        /// Splits orders into three scenario tables. Non-spread orders go to upside or downside
        /// according to info.OBMENOInfo.isUpsideContract, and also to "all". Spread orders are
        /// expanded into legs that go to all three tables. Rows with zero qty are dropped, and
        /// a_table must not be null.
        /// </summary>
        private (DataTable upside, DataTable downside, DataTable all) toUpDownSideTable(DataTable a_table)
        {
            // tbl first serves as the schema template; further down it is reused to point at
            // whichever scenario table receives the current row.
            DataTable tbl = a_table.Clone();
            if (!tbl.Columns.Contains("is_leg"))
            {
                tbl.Columns.Add("is_leg", typeof(string));
            }

            if (!tbl.Columns.Contains("settle_qty"))
            {
                tbl.Columns.Add("settle_qty", typeof(decimal));
            }

            if (!tbl.Columns.Contains("pl"))
            {
                tbl.Columns.Add("pl", typeof(decimal));
            }
            DataTable upsideTable = tbl.Clone();
            upsideTable.TableName = "up";
            DataTable downsideTable = tbl.Clone();
            downsideTable.TableName = "down";
            DataTable allTable = tbl.Clone();
            allTable.TableName = "all";

            foreach (DataRow row in a_table.Select())
            {
                string exchange = row["exchange_code"].ToString();
                string product = row["product_code"].ToString();
                decimal qty = lib.util.Library.toDecimal(row["qty"]);
                if (qty != 0)
                {
                    DataTable legsTable = findProductLegs(exchange, product);
                    if (legsTable.Rows.Count == 0)
                    {
                        // Not spread contract
                        DataRow prodRow = getProduct(exchange, product).Rows[0];
                        // Defaults to downside and switches to upside only when isUpsideContract
                        // accepts the product type, sub type and signed qty.
                        tbl = downsideTable;
                        if (info.OBMENOInfo.isUpsideContract(prodRow["product_type"].ToString(),
                            qty, prodRow["product_sub_type"].ToString()))
                        {
                            tbl = upsideTable;
                        }

                        DataRow legRow = tbl.NewRow();
                        lib.util.Library.copyDataRow(row, legRow);
                        tbl.Rows.Add(legRow);

                        DataRow prodRow1 = allTable.NewRow();
                        lib.util.Library.copyDataRow(row, prodRow1);
                        allTable.Rows.Add(prodRow1);
                    }
                    else
                    {
                        // Spread contract
                        foreach (DataRow leg in legsTable.Rows)
                        {
                            // The leg product must exist in the common cache, because Rows[0] is
                            // read before any leg rows are built.
                            DataRow prodRow = getProduct(leg["leg_exchange_code"].ToString(),
                                leg["leg_product_code"].ToString()).Rows[0];

                            // Each leg row is added to every scenario table, so spread legs count
                            // in the upside, downside and combined runs alike.
                            foreach (DataTable type in new DataTable[] { upsideTable, downsideTable, allTable })
                            {
                                DataRow legRow = type.NewRow();
                                legRow["exchange_code"] = leg["leg_exchange_code"];
                                legRow["product_code"] = leg["leg_product_code"];
                                legRow["rate"] = row["rate"];
                                // The leg quantity is the order qty times the leg multiplier, the
                                // same rule toLegsTable uses.
                                legRow["qty"] = lib.util.Library.toDecimal(row["qty"]) *
                                    lib.util.Library.toDecimal(leg["qty"]);
                                legRow["is_leg"] = "Y";

                                type.Rows.Add(legRow);
                            }
                        }
                    }
                }
            }

            upsideTable.AcceptChanges();
            downsideTable.AcceptChanges();
            allTable.AcceptChanges();
            return (upside: upsideTable, downside: downsideTable, all: allTable);
        }

        /// <summary>
        /// Margins the positions merged with each order scenario (upside, downside, all) and
        /// returns a combined result, or hands the three tables to spanCalc when the newer
        /// calculator is enabled.
        /// </summary>
        public ISPANMarginInfo calcWorstSPANMargin(string a_site, string a_client_acc_id,
            decimal a_cacc_factor, string a_scale_code,
            DataTable a_pos_table, DataTable a_order_table, bool logging = false)
        {
            // With neither table present it returns a zero margin info with an explanatory message
            // instead of running the pipeline.
            if (a_pos_table == null && a_order_table == null)
            {
                return new SPANCalcMarginInfo(0.0m, 0.0m, $"{a_client_acc_id} has no order and position");
            }

            DataTable spreadPosition;
            // Only the legs table is used here; the spread positions returned through the out
            // parameter are not margined in this method.
            DataTable posTable = toLegsTable(a_pos_table, out spreadPosition);
            // Nets duplicate position rows so each contract appears once before being merged into
            // the scenarios.
            SPANCalculator.summarizePosition(posTable);

            DataTable upsideTable;
            DataTable downsideTable;
            DataTable allTable;
            if (a_order_table != null)
            {
                (upsideTable, downsideTable, allTable) = toUpDownSideTable(a_order_table);
            }
            else
            {
                // With no orders the guard above ensures posTable exists, so the scenarios start
                // as empty tables with the position schema.
                upsideTable = posTable.Clone();
                downsideTable = posTable.Clone();
                allTable = posTable.Clone();
            }

            if (logging)
            {
                info.OBMENOInfo.spanCalc.showOrders(a_client_acc_id, upsideTable, downsideTable, allTable);
            }

            if (posTable != null)
            {
                // Appends the positions to the scenario. summarizePosition then nets orders and
                // positions for the same contract; for example, a position of +3 with an upside
                // order of -1 becomes +2.
                upsideTable.Merge(posTable);
            }
            SPANCalculator.summarizePosition(upsideTable);

            if (posTable != null)
            {
                downsideTable.Merge(posTable);
            }
            SPANCalculator.summarizePosition(downsideTable);

            if (posTable != null)
            {
                allTable.Merge(posTable);
            }
            SPANCalculator.summarizePosition(allTable);

            ISPANMarginInfo ret;
            // Uses the in-process calculation when version 1 is configured or no spanCalc instance
            // is available.
            if (getSystemFeature().SPANCalculatorVersion == 1 ||
                info.OBMENOInfo.spanCalc == null)
            {
                // Each scenario is margined as a plain position table with type "A". Orders are
                // already netted into it, so the order-margin path and spread orders are not used.
                var upSpan = (SPANMarginInfo)calcSPANMargin(a_site, a_cacc_factor, a_scale_code,
                    upsideTable, null, null, "A");
                var downSpan = (SPANMarginInfo)calcSPANMargin(a_site, a_cacc_factor, a_scale_code,
                    downsideTable, null, null, "A");
                var allSpan = (SPANMarginInfo)calcSPANMargin(a_site, a_cacc_factor, a_scale_code,
                    allTable, null, null, "A");

                // All three results are kept and handed to SPANMarginInfoMaxRiskArrays, which
                // produces the single returned figure.
                ret = new SPANMarginInfoMaxRiskArrays(new SPANMarginInfo[] { upSpan, downSpan, allSpan });
            }
            else
            {
                // The delegate receives the scaling code, the logging flag and spanCalc's own
                // mark-to-market price function.
                CalculationOption option = new CalculationOption
                {
                    logging = logging,
                    marginScalingCode = a_scale_code,
                    funcGetMarkToMarketPrice = info.OBMENOInfo.spanCalc.getMarkToMarketPrice
                };

                ret = info.OBMENOInfo.spanCalc.createWorstSPANMarginInfo(
                    a_client_acc_id, posTable, upsideTable, downsideTable, allTable, option);
            }

            return ret;
        }

        /// <summary>
        /// calc SPAN margin of Upside & downside, contract month effects in Hong Kong dual SPAN margining
        /// </summary>
        public ISPANMarginInfo calcSPANMargin(string a_site, string a_client_acc_id,
            decimal a_cacc_factor, string a_scale_code,
            DataTable a_pos_table, DataTable a_order_table, bool logging = false)
        {
            // Expands spread positions into legs and nets them. The spread position rows returned
            // through the out parameter are discarded when it is reused for orders below.
            DataTable spreadPosition;
            DataTable posTable = toLegsTable(a_pos_table, out spreadPosition);
            SPANCalculator.summarizePosition(posTable);

            // Cleared before reuse; after the next call it holds the spread order rows, which are
            // later margined as spreads.
            spreadPosition = null;
            // Orders are not summarized, so each order row keeps its own settle_qty and covered
            // adjustment.
            DataTable orderTable = toLegsTable(a_order_table, out spreadPosition);

            // In Hong Kong market, stock option in a sell open order could not settle with
            // a buy order. You need to get an exercise notice and assignment to settle the
            // trades. So we need to remove those not settlement open orders from a sell open
            // order to calculate correct initial/maintenance margin. So the initial/maintenance
            // margin will not include those not settlement open orders.
            removeSettlementHKStockOptionShortOrder(posTable, orderTable);

            // Covered holdings are applied only when the account has any.
            DataTable coveredTable = findCaccCovered(a_client_acc_id);
            if (coveredTable != null && coveredTable.Rows.Count > 0)
            {
                // Copied so the decrements made by addCoveredContracts do not change the cached
                // table.
                coveredTable = coveredTable.Copy();
                // Positions are offset first and netted again, because covering changes quantities
                // and costs; orders then use whatever holdings remain.
                addCoveredContracts(coveredTable, posTable);
                SPANCalculator.summarizePosition(posTable);
                addCoveredContracts(coveredTable, orderTable);
            }

            // Must run after the covered and HK stock option adjustments so settle_qty reflects
            // the reduced order and position quantities.
            calcSettleOsOrder(posTable, orderTable);

            // For these two site codes, margin is split into expiring ("Y") and non-expiring ("N")
            // contracts and the two results are summed.
            if (a_site == "FSF" || a_site == "TEST")
            {
                if (posTable != null)
                {
                    foreach (DataRow row in posTable.Select())
                    {
                        // Clearing is_leg stops updateCombinedCommodityInfo from skipping
                        // spread-leg orders, so legs are margined as ordinary orders here.
                        row["is_leg"] = DBNull.Value;
                    }
                    posTable.AcceptChanges();
                }
                if (orderTable != null)
                {
                    foreach (DataRow row in orderTable.Select())
                    {
                        row["is_leg"] = DBNull.Value;
                    }
                    orderTable.AcceptChanges();
                }

                // Spread orders are not passed on this path, since their legs are already in
                // orderTable with is_leg cleared.
                ISPANMarginInfo upSpan = calcSPANMargin(a_site, a_cacc_factor, a_scale_code,
                    posTable, orderTable, null, "Y");
                ISPANMarginInfo downSpan = calcSPANMargin(a_site, a_cacc_factor, a_scale_code,
                    posTable, orderTable, null, "N");
                return new SPANMarginInfoSumUpArrays(new ISPANMarginInfo[] { upSpan, downSpan });
            }
            else
            {
                ISPANMarginInfo spanMargin;
                // Any order table forces the in-process calculation, so spanCalc is used only for
                // position-only requests with the newer version enabled.
                if (getSystemFeature().SPANCalculatorVersion == 1 ||
                    info.OBMENOInfo.spanCalc == null || orderTable != null)
                {
                    // Margins positions, orders and spread orders together with type "A", which
                    // includes every expiry date.
                    spanMargin = calcSPANMargin(a_site, a_cacc_factor, a_scale_code,
                        posTable, orderTable, spreadPosition, "A");
                }
                else
                {
                    CalculationOption option = new CalculationOption
                    {
                        marginScalingCode = a_scale_code,
                        logging = logging,
                        funcGetMarkToMarketPrice = info.OBMENOInfo.spanCalc.getMarkToMarketPrice
                    };
                    spanMargin = info.OBMENOInfo.spanCalc.createSPANMarginInfo(
                        a_client_acc_id, posTable, option);
                }

                return spanMargin;
            }
        }

        /// <summary>
        /// Sets settle_qty on each order to the part that closes an opposite position. It works on
        /// a copy of the portfolio, so the remaining position is tracked across orders without
        /// changing the caller's table.
        /// </summary>
        private void calcSettleOsOrder(DataTable a_portfolio, DataTable a_os_order)
        {
            if (a_portfolio != null && a_os_order != null)
            {
                if (!a_os_order.Columns.Contains("settle_qty"))
                {
                    a_os_order.Columns.Add("settle_qty", typeof(decimal));
                }
                DataTable posTable = a_portfolio.Copy();
                summarizePosition(posTable);
                // FindRows requires the view to be sorted on the search key columns.
                posTable.DefaultView.Sort = "exchange_code, product_code";
                foreach (DataRow row in a_os_order.Select())
                {
                    string exchange = row["exchange_code"].ToString();
                    string product = row["product_code"].ToString();
                    DataRowView[] posRows = posTable.DefaultView.FindRows(new object[] { exchange, product });
                    if (posRows != null && posRows.Length > 0)
                    {
                        // The copy has been summarized, so the first match is the single net
                        // position for the contract.
                        decimal posQty = lib.util.Library.toDecimal(posRows[0]["qty"]);
                        decimal orderQty = lib.util.Library.toDecimal(row["qty"]);

                        // A sell order against a long position settles up to the long quantity.
                        // For example, position +5 with orders -3 and -4 gives settle_qty -3 and
                        // then -2, leaving the copied position at 0.
                        if (posQty > 0 && orderQty < 0)
                        {
                            // LONG
                            decimal settleQty = Math.Min(posQty, -orderQty);
                            posRows[0]["qty"] = posQty - settleQty;
                            row["settle_qty"] = -settleQty;
                        }
                        else if (posQty < 0 && orderQty > 0)
                        {
                            // SHORT
                            decimal settleQty = Math.Min(-posQty, orderQty);
                            posRows[0]["qty"] = posQty + settleQty;
                            row["settle_qty"] = settleQty;
                        }
                    }
                }
                // Orders with no opposite position keep the settle_qty they had, which is DBNull
                // when the column was just added.
                a_os_order.AcceptChanges();
            }
        }

        /// <summary>
        /// For premium-style stock options, reduces each sell order by the long position it can
        /// close, so those contracts leave the order margin entirely. The reduction is tracked on a
        /// copy of the portfolio.
        /// </summary>
        private void removeSettlementHKStockOptionShortOrder(DataTable a_portfolio, DataTable a_os_order)
        {
            if (a_portfolio != null && a_os_order != null)
            {
                DataTable posTable = a_portfolio.Copy();
                summarizePosition(posTable);
                posTable.DefaultView.Sort = "exchange_code, product_code";
                foreach (DataRow row in a_os_order.Select())
                {
                    string exchange = row["exchange_code"].ToString();
                    string product = row["product_code"].ToString();

                    // Find out stock option
                    DataTable productInfo = findProductSPANInfo(exchange, product);
                    // Orders without SPAN info, or not recognised as premium-style stock options
                    // by isPremiumStyleStockOption, are left unchanged.
                    if (productInfo == null || productInfo.Rows.Count <= 0 ||
                        !info.OBMENOInfo.isPremiumStyleStockOption(exchange,
                        productInfo.Rows[0]["master_product_type"].ToString(),
                        productInfo.Rows[0]["product_group"].ToString()))
                    {
                        continue;
                    }
                    DataRowView[] posRows = posTable.DefaultView.FindRows(new object[] { exchange, product });
                    if (posRows != null &&
                        posRows.Length > 0)
                    {
                        decimal posQty = lib.util.Library.toDecimal(posRows[0]["qty"]);
                        decimal orderQty = lib.util.Library.toDecimal(row["qty"]);

                        // Only a sell order against a long position is reduced. For example, long
                        // 4 with a sell order of -6 leaves the order at -2 and the copied position
                        // at 0.
                        if (posQty > 0 && orderQty < 0)
                        {
                            // LONG
                            decimal rqty = Math.Min(posQty, -orderQty);
                            posRows[0]["qty"] = posQty - rqty;
                            row["qty"] = orderQty + rqty;
                        }
                    }
                }
                a_os_order.AcceptChanges();
            }
        }

        /// <summary>
        /// Nets rows with the same exchange and product into one row, summing qty, cost and pl; the
        /// other columns come from the first row seen. The table must have cost and pl columns, and
        /// rows that net to zero are kept.
        /// </summary>
        public static void summarizePosition(DataTable a_table)
        {
            if (a_table != null)
            {
                // The rows are rebuilt from a copy, because the original table is cleared and
                // refilled in place so callers keep their reference.
                DataTable tbl = a_table.Copy();
                a_table.Clear();
                // The sort is required so FindRows can locate the row already built for a
                // contract.
                a_table.DefaultView.Sort = "exchange_code, product_code";
                foreach (DataRow row in tbl.Select())
                {
                    string exchange = row["exchange_code"].ToString();
                    string product = row["product_code"].ToString();

                    DataRow newRow;
                    DataRowView[] rows = a_table.DefaultView.FindRows(new object[] { exchange, product });
                    if (rows != null && rows.Length > 0)
                    {
                        newRow = rows[0].Row;
                        newRow["qty"] = lib.util.Library.toDecimal(newRow["qty"]) +
                            lib.util.Library.toDecimal(row["qty"]);
                        newRow["cost"] = lib.util.Library.toDecimal(newRow["cost"]) +
                            lib.util.Library.toDecimal(row["cost"]);
                        newRow["pl"] = lib.util.Library.toDecimal(newRow["pl"]) +
                            lib.util.Library.toDecimal(row["pl"]);
                    }
                    else
                    {
                        newRow = a_table.NewRow();
                        lib.util.Library.copyDataRow(row, newRow);
                        a_table.Rows.Add(newRow);
                    }
                }
                // Commits the rebuilt rows so later Select calls see a clean table.
                a_table.AcceptChanges();
            }
        }

        /// <summary>
        /// Adds one position, order or spread-leg row into a combined commodity accumulator: P/L,
        /// scan risk, composite delta, short option minimum and long option value. a_order_margin
        /// selects the order rules, and hasOptions records which commodity codes contain options.
        /// </summary>
        private void updateCombinedCommodityInfo(string a_site,
            CombinedCommodityInfo a_combined,
            DataRow a_info_row, System.Collections.IDictionary a_hasOptions,
            DataRow a_span_row, bool a_order_margin)
        {
            CombinedCommodityInfo info = a_combined;
            DataRow isrow = a_info_row;
            DataRow srow = a_span_row;
            System.Collections.IDictionary hasOptions = a_hasOptions;

            bool isLeg = (a_span_row["is_leg"].ToString() == "Y");
            // For orders, spread-leg rows from toLegsTable are skipped; spreads are margined by
            // constructSPANMarginInfoSpreadOrder instead, which clears is_leg and uses the
            // position rules.
            if (a_order_margin && isLeg)
            {
                return;
            }

            string leg_exchange = a_span_row["exchange_code"].ToString();
            decimal rate = lib.util.Library.toDecimal(a_span_row["rate"]);
            decimal lqty = lib.util.Library.toDecimal(a_span_row["qty"]);
            decimal cs = lib.util.Library.toDecimal(isrow["contract_size"]);
            // The delta is the signed quantity times delta_scale and feeds both composite delta
            // and the short option minimum.
            decimal delta = lqty * lib.util.Library.toDecimal(isrow["delta_scale"]);
            // The "exchange:combined_commodity" key marks that commodity as having options in
            // hasOptions.
            string code = leg_exchange + ":" + isrow["combined_commodity"].ToString();
            decimal cost1 = lib.util.Library.toDecimal(a_span_row["cost"]);
            decimal pl1 = lib.util.Library.toDecimal(a_span_row["pl"]);

            // P/L is converted by the row rate and rounded to two places before being added.
            info.addPL(lib.util.Library.round(pl1 * rate, 2));

            if (info.isHKStockOption())
            {
                if (lqty > 0)
                {
                    /* We don't need to deduct against short open order.
                     * Only OOP/OOC are handled nowadays. If OOP is sell(-ive), its premium direction
                     * must be long. Therefore, it won't hit here (lqty > 0).
                     * The code here used to handle weird OC/OP cases.
                     */
                    if (a_order_margin)
                    {
                        // For HK stock options, a long order adds its gross premium, cost *
                        // contract size * rate rounded to two places; long positions add no scan
                        // risk here.
                        info.addScanRiskByGross(lib.util.Library.round(cost1 * cs * rate, 2), a_order_margin);
                    }
                }
                else if (lqty < 0)
                {
                    // Short HK stock options add scan risk. For positions, the negated short value
                    // at settlement_price times ps_code is also added as net option value.
                    info.addScanRisk(isrow, rate, lqty, a_order_margin);
                    if (a_order_margin == false)
                    {
                        decimal settle_price = 0;
                        if (settle_price == 0)
                        {
                            settle_price = lib.util.Library.toDecimal(isrow["settlement_price"]) *
                                lib.util.Library.toDecimal(isrow["ps_code"]);
                        }
                        // For example, settlement 1.2, ps_code 1, qty -2, contract size 1000 and
                        // rate 1 give round(1.2 * -2 * 1000) = -2400, so 2400 is added.
                        info.addNetOptionValue(-lib.util.Library.round(settle_price * lqty * cs * rate, 2));
                    }
                }
            }
            else
            {
                // Every other product adds scan risk from its SPAN info row, whatever the sign of
                // its quantity.
                info.addScanRisk(isrow, rate, lqty, a_order_margin);
            }

            if (!info.isHKStockOption())
            {
                // Composite delta is bucketed by contract month and uses spot_delta_consume and
                // spot_delta_remain; HK stock options take no part.
                info.addCompositeDelta(isrow["contract_month"].ToString(),
                    lib.util.Library.toDecimal(isrow["composite_delta"]) * delta * rate,
                    lib.util.Library.toDecimal(isrow["spot_delta_consume"]),
                    lib.util.Library.toDecimal(isrow["spot_delta_remain"]));
            }

            if (lqty < 0 &&
                isOptionProductType(isrow["product_type"].ToString()))
            {
                hasOptions[code] = code;

                // For order margin, delta_1 is computed from lqty minus the row's settle_qty, the
                // part that settles against positions. Only the position path uses the full delta.
                decimal delta_1 = delta;
                // Here settle_qty is negative for sell orders. For example, lqty -5 with
                // settle_qty -3 gives (-5 - -3) * delta_scale = -2 * delta_scale.
                if (a_order_margin == true)
                {
                    decimal opos_qty = lib.util.Library.toDecimal(a_span_row["settle_qty"]);
                    delta_1 = (lqty - opos_qty) * lib.util.Library.toDecimal(isrow["delta_scale"]);
                }

                // The short option minimum is short_option_min_rate * delta_1 * rate, rounded to
                // two places and recorded per call_put value.
                info.addShortOption(isrow["call_put"].ToString(),
                    lib.util.Library.round(
                    lib.util.Library.toDecimal(isrow["short_option_min_rate"]) *
                    delta_1 * rate, 2));
            }

            // A long option adds its value, cost * contract size * rate, only when cost is
            // positive; a long option with zero cost adds nothing.
            if (lqty > 0 && isOptionProductType(isrow["product_type"].ToString()))
            {
                hasOptions[code] = code;

                // Option price
                if (cost1 > 0)
                {
                    info.addLongOptionValue(lib.util.Library.round(cost1 * cs * rate, 2));
                }
            }
            else
            {
                // Every row that is not a long option, including shorts and futures, passes -1 to
                // addLongOptionValue.
                info.addLongOptionValue(-1);
            }
        }

        /// <summary>
        /// Margins each spread order on a SPAN exchange as one combined commodity built from its
        /// legs. The legs go through the position rules, and the result is merged into the
        /// SPANMarginInfo.
        /// </summary>
        private void constructSPANMarginInfoSpreadOrder(string a_site, SPANMarginInfo a_span,
            DataTable a_spread_order,
            System.Collections.IDictionary a_hasOptions)
        {
            if (a_spread_order == null)
                return;

            // One scratch row with the spread table's schema is reused for every leg and never
            // added to a table.
            DataRow spanRow = a_spread_order.Clone().NewRow();
            foreach (DataRow row in a_spread_order.Select())
            {
                string exchange = row["exchange_code"].ToString();
                string product = row["product_code"].ToString();
                DataTable tblEx = findExchange(exchange);
                // An unknown exchange stops the whole calculation instead of skipping the row.
                if (tblEx.Rows.Count == 0)
                {
                    throw new lib.exception.AppException("Error.NotFound",
                        new string[] { "=Exchange" });
                }
                DataRow exRow = tblEx.Rows[0];
                decimal rate = lib.util.Library.toDecimal(row["rate"]);
                decimal qty = lib.util.Library.toDecimal(row["qty"]);

                // Spread orders on exchanges not in "SPAN" mode add nothing here.
                if (exRow["margin_calc_mode"].ToString() == "SPAN")
                {
                    DataTable productLegs = findProductLegs(exchange, product);
                    if (productLegs != null && productLegs.Rows.Count > 0)
                    {
                        CombinedCommodityInfo result = new CombinedCommodityInfo();
                        result.exchange = exchange;
                        result.longOptionValueAdjustMode = a_span.longOptionValueAdjustMode;
                        DataRow span_row = null;
                        string base_product = null;
                        foreach (DataRow leg in productLegs.Rows)
                        {
                            // Copied again for each leg, so the leg multiplier is applied to the
                            // spread qty and not to the previous leg's qty.
                            lib.util.Library.copyDataRow(row, spanRow);

                            // modify with legs internal order info
                            string leg_exchange = leg["leg_exchange_code"].ToString();
                            string leg_product_code = leg["leg_product_code"].ToString();
                            spanRow["exchange_code"] = leg_exchange;
                            spanRow["product_code"] = leg_product_code;
                            spanRow["qty"] = lib.util.Library.toDecimal(spanRow["qty"]) *
                                lib.util.Library.toDecimal(leg["qty"]);
                            // Cleared so that is_leg is not "Y" on the scratch row.
                            spanRow["is_leg"] = DBNull.Value;

                            DataTable spanInfo = findProductSPANInfo(leg_exchange, leg_product_code);
                            // Rows[0] is read without a count check, so every leg needs SPAN info.
                            span_row = spanInfo.Rows[0];
                            base_product = span_row["product_group"].ToString();

                            // The combined commodity and charge rate are overwritten per leg, so
                            // the values of the last leg remain.
                            result.combinedCommodity = base_product;
                            result.chargeRate = lib.util.Library.toDecimal(span_row["intra_spread_rate"]);
                            updateCombinedCommodityInfo(a_site, result, span_row, a_hasOptions,
                                spanRow, false);
                        }

                        // The combined commodity is created from the last leg's product group,
                        // combined_commodity and intra_spread_rate, and the accumulated leg risk
                        // is applied with the flag set to true.
                        a_span.createCombinedCommodity(exchange, base_product, span_row["combined_commodity"].ToString(),
                            lib.util.Library.toDecimal(span_row["intra_spread_rate"]))
                            .updateRiskFromCombinedCommodityInfo(result, true);
                    }
                }
            }
        }

        /// <summary>
        /// Adds every non-zero row of a_table whose expiry matches a_type ("A" all, "Y" expiring
        /// today, "N" not expiring today) to the SPANMarginInfo. SPAN exchanges with a combined
        /// commodity use updateCombinedCommodityInfo; all others use a gross maintenance-margin
        /// charge.
        /// </summary>
        private void constructSPANMarginInfo(string a_site, SPANMarginInfo a_span,
            DataTable a_table, string a_type,
            System.Collections.IDictionary a_hasOptions, bool a_order_margin)
        {
            if (a_table == null)
                return;

            SPANMarginInfo span = a_span;
            System.Collections.IDictionary hasOptions = a_hasOptions;
            // These hold the contract to skip. They persist across all rows of this call, so once
            // one is chosen it is skipped wherever it appears.
            string oppo_exchange_code = "";
            string oppo_product_code = "";
            string sortby = "";
            // Copied so the helper columns can be added without changing the caller's table.
            DataTable tbl = a_table.Copy();
            tbl.Columns.Add("cnt_month", typeof(string));
            if (getSystemFeature().SeparateSPANMarginForExpiringContract)
            {
                // This first pass only fills cnt_month (and product_group when the table lacks it)
                // from SPAN info, so the main pass below can
                // sort by contract month. Rows with qty 0 or no SPAN info keep an empty cnt_month.
                bool addProductGroup = !tbl.Columns.Contains("product_group");
                if (addProductGroup)
                {
                    tbl.Columns.Add("product_group", typeof(string));
                }
                // Filling cnt_month also requires each exchange to exist, so an unknown exchange
                // throws even in this first pass.
                foreach (DataRow row in tbl.Select("", "exchange_code, product_code asc"))
                {
                    decimal qty = lib.util.Library.toDecimal(row["qty"]);
                    if (qty == 0)
                        continue;

                    decimal rate = lib.util.Library.toDecimal(row["rate"]);
                    string exchange = row["exchange_code"].ToString();
                    string product = row["product_code"].ToString();

                    DataTable tblEx = findExchange(exchange);
                    if (tblEx.Rows.Count == 0)
                    {
                        throw new lib.exception.AppException("Error.NotFound",
                            new string[] { "=Exchange" });
                    }
                    DataRow exRow = tblEx.Rows[0];

                    // Confirm product reference data
                    DataTable spanInfo = findProductSPANInfo(exchange, product);
                    if (spanInfo != null && spanInfo.Rows.Count > 0)
                    {
                        DataRow srow = spanInfo.Rows[0];
                        row["cnt_month"] = srow["contract_month"];
                        if (addProductGroup)
                        {
                            row["product_group"] = srow["product_group"];
                        }
                    }
                }
                // An empty sort string leaves the rows in their table order when the
                // expiring-contract feature is off.
                sortby = "exchange_code, product_group, cnt_month asc";
            }
            foreach (DataRow row in tbl.Select("", sortby))
            {
                decimal qty = lib.util.Library.toDecimal(row["qty"]);
                if (qty == 0)
                    continue;

                decimal rate = lib.util.Library.toDecimal(row["rate"]);
                string exchange = row["exchange_code"].ToString();
                string product = row["product_code"].ToString();

                DataTable tblEx = findExchange(exchange);
                if (tblEx.Rows.Count == 0)
                {
                    throw new lib.exception.AppException("Error.NotFound",
                        new string[] { "=Exchange" });
                }
                DataRow exRow = tblEx.Rows[0];

                // Confirm product reference data
                DataTable spanInfo = findProductSPANInfo(exchange, product);
                if (spanInfo != null && spanInfo.Rows.Count > 0)
                {
                    DataRow srow = spanInfo.Rows[0];
                    string product_group = srow["product_group"].ToString();

                    // Only the date part is compared, so a contract whose expiry_date is today
                    // counts as expiring for the whole day.
                    DateTime curtime = getSysTime().Date;
                    DateTime expdate = lib.util.Library.toDateTime(srow["expiry_date"]);
                    if (a_type == "A" ||
                        (a_type == "Y" && curtime == expdate) ||
                        (a_type == "N" && curtime != expdate))
                    {
                        string product_code = srow["product_id"].ToString();
                        string comb_comm = srow["combined_commodity"].ToString();

                        if (getSystemFeature().SeparateSPANMarginForExpiringContract)
                        {
                            // DSPAN Expiring Contract Logic:
                            //  - Grouped by product, sorted by contract month AND product type
                            string product_type = srow["product_type"].ToString();
                            // Only an expiring futures contract on an HK futures or stock option
                            // exchange starts the search for the next month's contract.
                            if (curtime == expdate &&
                                info.OBMENOInfo.isHKFuturesOrStockOptionExchange(exchange) &&
                                product_type == "FUT")
                            {
                                // This Futures contract is expiring
                                // Check which product has sufficient quantity to be a parent,  and change
                                // reference product if needed
                                string orgCntMonth = srow["contract_month"].ToString();
                                // Expects contract_month as "YYYY-MM". For example, 2021-03 rolls
                                // to 2021-04, and December rolls into January of the next year.
                                string[] cntMonthParsed = orgCntMonth.Split('-');

                                // e.g. HSI 2020-12 to 2021-01
                                string nextCntYear = cntMonthParsed[0];
                                string nextCntMonth = cntMonthParsed[1];
                                if (nextCntMonth == "12")
                                {
                                    nextCntMonth = "01";
                                    nextCntYear = Convert.ToInt16(nextCntYear) + 1 + "";
                                }
                                else
                                {
                                    int nextCntMonthInt = Convert.ToInt16(nextCntMonth) + 1;
                                    // D2 keeps the two-digit month, so the result matches
                                    // contract_month strings such as "2021-04".
                                    nextCntMonth = nextCntMonthInt.ToString("D2");
                                }
                                string nextCntMonthComplete = nextCntYear + "-" + nextCntMonth;

                                // Scans every row, including zero-quantity ones, and reads Rows[0]
                                // of each row's SPAN info without a count check.
                                foreach (DataRow rowSearchParent in tbl.Select())
                                {
                                    string searchParentExchange = rowSearchParent["exchange_code"].ToString();
                                    string searchParentProduct = rowSearchParent["product_code"].ToString();

                                    DataTable dtSpan = findProductSPANInfo(searchParentExchange, searchParentProduct);
                                    var parentSpan = dtSpan.Rows[0];

                                    if (product_group.Equals(parentSpan["product_group"].ToString()) &&
                                        nextCntMonthComplete.Equals(parentSpan["contract_month"].ToString()))
                                    {
                                        decimal optPos = lib.util.Library.toDecimal(rowSearchParent["qty"]);

                                        // The contract with the smaller absolute quantity is
                                        // skipped. For example, expiring 5 against next month 3
                                        // skips the next month's row later on; expiring 2 against
                                        // 3 skips the expiring row straight away.
                                        if (Math.Abs(qty) > Math.Abs(optPos))
                                        {
                                            oppo_exchange_code = searchParentExchange;
                                            oppo_product_code = searchParentProduct;
                                        }
                                        else
                                        {
                                            oppo_exchange_code = exchange;
                                            oppo_product_code = product;
                                        }
                                        break;
                                    }

                                }
                            }
                        }

                        // Rows that match the chosen contract are skipped. While no contract is
                        // chosen, the empty strings match no real contract.
                        if (!exchange.Equals(oppo_exchange_code) ||
                            !product.Equals(oppo_product_code))
                        {
                            // The full SPAN path needs both the "SPAN" mode and a non-empty
                            // combined_commodity; anything else falls through to the gross charge.
                            if (exRow["margin_calc_mode"].ToString() == "SPAN" &&
                                !lib.util.Library.isEmpty(comb_comm))
                            {
                                if (row.Table.Columns.Contains("contract_info"))
                                {
                                    string contractInfo = row["contract_info"].ToString();
                                    if (!lib.util.Library.isEmpty(contractInfo))
                                    {
                                        contractInfo = comb_comm + ":" + contractInfo;
                                    }
                                }

                                // Registered under the exchange, product group and combined
                                // commodity with that product's intra_spread_rate, and then
                                // updated from this row.
                                CombinedCommodityInfo info = span.createCombinedCommodity(
                                    exchange, product_group, comb_comm,
                                    lib.util.Library.toDecimal(srow["intra_spread_rate"]));

                                updateCombinedCommodityInfo(a_site, info, srow, hasOptions, row,
                                    a_order_margin);
                            }
                            else
                            {
                                // Non-SPAN products get their own combined commodity, keyed by
                                // product code with a zero spread rate.
                                CombinedCommodityInfo info = span.createCombinedCommodity(
                                    exchange, product_group, product, 0.0m);

                                string code = exchange + ":" + product;
                                decimal cost1 = lib.util.Library.toDecimal(row["cost"]);
                                decimal pl1 = lib.util.Library.toDecimal(row["pl"]);

                                decimal cs = lib.util.Library.toDecimal(srow["contract_size"]);
                                string product_type = srow["master_product_type"].ToString();

                                string product_group1 = srow["product_group"].ToString();
                                // The exchange maintenance margin is the default, and a non-null
                                // product group value replaces it.
                                decimal mm = lib.util.Library.toDecimal(exRow["maintenance_margin"]);
                                DataTable tblPG = findProductGroup(exchange, product_group1);
                                if (tblPG != null && tblPG.Rows.Count > 0)
                                {
                                    if (!tblPG.Rows[0].IsNull("maintenance_margin"))
                                    {
                                        mm = lib.util.Library.toDecimal(tblPG.Rows[0]["maintenance_margin"]);
                                    }
                                }

                                // span_margin_ratio is a percentage; zero or negative falls back
                                // to 1, so the amount is left undivided.
                                decimal margin_id = lib.util.Library.toDecimal(exRow["span_margin_ratio"]);

                                if (margin_id > 0)
                                {
                                    margin_id = margin_id / 100;
                                }
                                else
                                {
                                    margin_id = 1;
                                }

                                // Gross risk is mm * rate * qty divided by that ratio, rounded to
                                // two places. For example, mm 10000, rate 1, qty 2 and a ratio of
                                // 80 give 20000 / 0.8 = 25000, and a short quantity gives a
                                // negative amount. calcSPANMargin later multiplies the same
                                // percentage into marginRatio.
                                info.addScanRiskByGross(
                                     lib.util.Library.round(mm * rate * qty / margin_id, 2),
                                     a_order_margin);

                                info.addPL(lib.util.Library.round(pl1 * rate, 2));

                                // Long options in this gross path record their value at cost *
                                // contract size * rate when cost is positive, as in the SPAN path.
                                if (qty > 0 && isOptionProductType(product_type))
                                {
                                    hasOptions[code] = code;

                                    // Option price
                                    if (cost1 > 0)
                                    {
                                        info.addLongOptionValue(lib.util.Library.round(cost1 * cs * rate, 2));
                                    }
                                }
                                else
                                {
                                    info.addLongOptionValue(-1);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one SPANMarginInfo from positions (position rules), orders (order rules) and
        /// spread orders, then rescales every combined commodity's marginRatio and
        /// initToMaintRatio.
        /// </summary>
        private ISPANMarginInfo calcSPANMargin(string a_site, decimal a_cacc_factor, string a_scale_code,
            DataTable a_pos_table, DataTable a_order_table, DataTable a_spread_order_table,
            string a_type)
        {
            // Shared by all three passes, so a commodity flagged as holding options by one pass
            // stays flagged in the others.
            System.Collections.IDictionary hasOptions = new System.Collections.Hashtable();

            // The IgnoreSPANLongOptionMin feature is passed in when the accumulator is
            // constructed.
            SPANMarginInfo span = new obmeno.order.SPANMarginInfo(getSystemFeature().IgnoreSPANLongOptionMin);

            // Positions are added before orders; orders use settle_qty and skip spread-leg rows.
            this.constructSPANMarginInfo(a_site, span, a_pos_table, a_type, hasOptions, false);
            this.constructSPANMarginInfo(a_site, span, a_order_table, a_type, hasOptions, true);

            this.constructSPANMarginInfoSpreadOrder(a_site, span, a_spread_order_table, hasOptions);

            // Adjust margin ratio based on exchange margin parameter and scaling
            CombinedCommodityInfo[] combComms = span.getAllCombinedCommodityInfos();
            // Read once, so every combined commodity is scaled with the same time.
            DateTime sysTime = getSysTime();
            DataTable tblScale = findMarginScaling(a_scale_code);
            foreach (CombinedCommodityInfo combComm in combComms)
            {
                // Zero means "not configured", and a zero ratio leaves the combined commodity's
                // value unchanged below.
                decimal span_margin_ratio = 0;
                decimal span_init_to_maint_ratio = 0;
                DataTable tblEx = findExchange(combComm.exchange);
                if (tblEx.Rows.Count > 0)
                {
                    DataRow exRow = tblEx.Rows[0];
                    span_margin_ratio = lib.util.Library.toDecimal(exRow["span_margin_ratio"]);
                    span_init_to_maint_ratio = lib.util.Library.toDecimal(exRow["span_init_to_maint_ratio"]);
                }

                // Product group values replace the exchange values only when the group row has
                // them set; findProductGroup must not return null here.
                if (!lib.util.Library.isEmpty(combComm.exchange) &&
                    !lib.util.Library.isEmpty(combComm.base_product_group))
                {
                    // Product group settings override the exchange settings
                    DataTable tblPG = findProductGroup(combComm.exchange, combComm.base_product_group);
                    if (tblPG.Rows.Count > 0)
                    {
                        DataRow prRow = tblPG.Rows[0];
                        if (!prRow.IsNull("span_margin_ratio"))
                        {
                            span_margin_ratio = lib.util.Library.toDecimal(prRow["span_margin_ratio"]);
                        }
                        if (!prRow.IsNull("span_init_to_maint_ratio"))
                        {
                            span_init_to_maint_ratio = lib.util.Library.toDecimal(prRow["span_init_to_maint_ratio"]);
                        }
                    }
                }

                // Applied as a percentage. For example, a marginRatio of 1 with span_margin_ratio
                // 130 becomes 1.3.
                if (span_margin_ratio > 0)
                {
                    combComm.marginRatio = combComm.marginRatio * (span_margin_ratio / 100);
                }
                if (span_init_to_maint_ratio > 0)
                {
                    // This ratio replaces any previous value instead of being multiplied in.
                    combComm.initToMaintRatio = span_init_to_maint_ratio;
                }

                // Scaling is applied on top. For example, 1.3 with a scaling ratio of 120 becomes
                // 1.3 * 1.2 = 1.56.
                if (!lib.util.Library.isEmpty(a_scale_code))
                {
                    decimal scale_ratio = info.OBMENOInfo.getMarginScalingRatio(tblScale,
                     sysTime, combComm.exchange);
                    combComm.marginRatio = combComm.marginRatio * (scale_ratio / 100);
                }
            }

            // The same SPANMarginInfo that was filled and rescaled above is returned; its margin
            // figures come from its own getters.
            return span;
        }
    }
}
