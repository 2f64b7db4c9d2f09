/*
 * Represents one portfolio holding as a bindable row for a Dapfor grid. Each property's Field
 * attribute names its grid column, and most setters raise PropertyChanged through Notify only when
 * the stored value actually changes. Several columns are not stored at all: avg_cost, base_pl,
 * base_pl_percentage and all_base_mv are worked out on every read from qty, nominal, rate, cost,
 * charge, loan_percent and loan_counter_limit. For that reason the setters of those inputs also
 * raise change events for the derived columns that depend on them. The row type, Content unless
 * set otherwise, decides whether base_lv and base_mv return a stored figure (Header rows) or a
 * computed one.
 */
using Dapfor.Net.Data;
using System;
using System.ComponentModel;

namespace obmeno.common.DapforBusinessData
{
    public class PortfolioProductFeeder : INotifyPropertyChanged
    {
        /// <summary>
        /// Column names used both as Field attribute keys and as the names passed to Notify. Each
        /// matches its C# property name exactly, so PropertyChanged listeners that bind by property
        /// name see the right column.
        /// </summary>
        public const string FieldAction = "action";
        public const string FieldProductCode = "product_code";
        public const string FieldProductName = "product_name";
        public const string FieldQty = "qty";
        public const string FieldCCY = "ccy";
        public const string FieldNominal = "nominal";
        public const string FieldLoanPercent = "loan_percent";
        public const string FieldBaseLv = "base_lv";
        public const string FieldExchangeCode = "exchange_code";
        public const string FieldOutstandQty = "outstand_qty";
        public const string FieldBaseMv = "base_mv";
        public const string FieldMaxSellQty = "max_sell_qty";
        public const string FieldStatus = "status";
        public const string FieldAllBaseMv = "all_base_mv";
        public const string FieldBaseTradeLv = "base_trade_lv";
        public const string FieldCost = "cost";
        public const string FieldLastTradeMsgId = "last_trade_msg_id";
        public const string FieldProductId = "product_id";
        public const string FieldUnclearedQty = "uncleared_qty";
        public const string FieldAvailQty = "avail_qty";
        public const string FieldChg = "chg";
        public const string FieldBloombergCode = "bloomberg_code";
        public const string FieldIsin = "isin";
        public const string FieldLoanCounterLimit = "loan_counter_limit";
        public const string FieldOutstandClQty = "outstand_cl_qty";
        public const string FieldRate = "rate";
        public const string FieldCharge = "charge";
        public const string FieldActionPriceQuote = "action_pq";
        public const string FieldRowType = "RowType";
        public const string FieldAvgCost = "avg_cost";
        public const string FieldBasePL = "base_pl";
        public const string FieldBasePLPercentage = "base_pl_percentage";
        public const string FieldAvailSellQty = "avail_sell_qty";

        private FeederState _state;
        /// <summary>
        /// Backing fields for the stored columns. A derived getter reads them directly rather than
        /// through the properties, so it sees the raw value.
        /// </summary>
        string _action;
        string _product_code;
        string _product_name;
        decimal _qty;
        string _ccy;
        decimal _nominal;
        decimal _loan_percent;
        decimal _base_lv;
        string _exchange_code;
        decimal? _outstand_qty;
        decimal _base_mv;
        decimal _max_sell_qty;
        string _status;
        decimal _all_base_mv;
        decimal _base_trade_lv;
        decimal _cost;
        string _last_trade_msg_id;
        string _product_id;
        decimal _uncleared_qty;
        decimal _avail_qty;
        decimal _chg;
        string _bloomberg_code;
        string _isin;
        /// <summary>
        /// When null, base_lv uses its uncapped formula; when set, it caps the loan amount in
        /// base_lv.
        /// </summary>
        decimal? _loan_counter_limit;
        decimal? _outstand_cl_qty;
        decimal _prev_t2_qty;
        decimal _prev_t1_qty;
        decimal _t0_qty;
        decimal _prev_t2_amt;
        decimal _prev_t1_amt;
        decimal _t0_amt;
        decimal _rate;
        decimal _charge;
        string _action_pq;
        decimal _avail_sell_qty;
        decimal _contract_size;

        /// <summary>
        /// The default constructor makes a Content row, so base_lv and base_mv are computed from
        /// the position rather than read from their stored fields.
        /// </summary>
        public PortfolioProductFeeder()
        {
            _rowType = FeederType.Content;
        }

        /// <summary>
        /// Lets callers create Header or Footer rows. Of these, only Header changes how base_lv and
        /// base_mv are read.
        /// </summary>
        public PortfolioProductFeeder(FeederType rowType)
        {
            _rowType = rowType;
        }

        [Field("action")]
        public string action
        {
            get { return _action; }
            set
            {
                // String != compares by value, so assigning an equal string raises no event.
                if (_action != value)
                {
                    _action = value;
                    this.Notify(PortfolioProductFeeder.FieldAction);
                }
            }
        }

        [Field("product_code")]
        public string product_code
        {
            get { return _product_code; }
            set
            {
                if (_product_code != value)
                {
                    _product_code = value;
                    this.Notify(PortfolioProductFeeder.FieldProductCode);
                }
            }
        }

        [Field("product_name")]
        public string product_name
        {
            get { return _product_name; }
            set
            {
                if (_product_name != value)
                {
                    _product_name = value;
                    this.Notify(PortfolioProductFeeder.FieldProductName);
                }
            }
        }

        [Field("qty")]
        public decimal qty
        {
            get { return _qty; }
            set
            {
                // qty feeds avg_cost, base_pl, base_pl_percentage, base_lv, base_mv and
                // all_base_mv, whose getters compute from it. Nothing else would tell listeners
                // those columns moved, so each is announced here. Without this, a grid would keep
                // showing the old derived values after a quantity update.
                if (_qty != value)
                {
                    _qty = value;
                    this.Notify(PortfolioProductFeeder.FieldQty);
                    this.Notify(PortfolioProductFeeder.FieldAvgCost);
                    this.Notify(PortfolioProductFeeder.FieldBasePL);
                    this.Notify(PortfolioProductFeeder.FieldBasePLPercentage);
                    this.Notify(PortfolioProductFeeder.FieldBaseLv);
                    this.Notify(PortfolioProductFeeder.FieldBaseMv);
                    this.Notify(PortfolioProductFeeder.FieldAllBaseMv);
                }
            }
        }

        [Field("ccy")]
        public string ccy
        {
            get { return _ccy; }
            set
            {
                // Unlike the other setters, the notification sits outside the change check. Every
                // assignment therefore raises PropertyChanged for ccy, even when the value is the
                // same.
                if (_ccy != value)
                {
                    _ccy = value;
                }
                this.Notify(PortfolioProductFeeder.FieldCCY);
            }
        }

        [Field("nominal")]
        public decimal nominal
        {
            get { return _nominal; }
            set
            {
                // nominal does not enter avg_cost, so every derived column except that one is
                // announced.
                if (_nominal != value)
                {
                    _nominal = value;
                    this.Notify(PortfolioProductFeeder.FieldNominal);
                    this.Notify(PortfolioProductFeeder.FieldBasePL);
                    this.Notify(PortfolioProductFeeder.FieldBasePLPercentage);
                    this.Notify(PortfolioProductFeeder.FieldBaseLv);
                    this.Notify(PortfolioProductFeeder.FieldBaseMv);
                    this.Notify(PortfolioProductFeeder.FieldAllBaseMv);
                }
            }
        }

        [Field("loan_percent")]
        public decimal loan_percent
        {
            get { return _loan_percent; }
            set
            {
                // loan_percent enters only the base_lv formula, so only that derived column is
                // announced.
                if (_loan_percent != value)
                {
                    _loan_percent = value;
                    this.Notify(PortfolioProductFeeder.FieldLoanPercent);
                    this.Notify(PortfolioProductFeeder.FieldBaseLv);
                }
            }
        }

        [Field("base_lv")]
        public decimal base_lv
        {
            get
            {
                // Header rows show whatever total was assigned through the setter instead of
                // computing from this row's own fields.
                if (_rowType == PortfolioProductFeeder.FeederType.Header)
                {
                    return _base_lv;
                }
                else
                {
                    // The limit is compared with qty × nominal × loan_percent before the division
                    // by 100. With qty 1000, nominal 2.5, loan_percent 50 and rate 1, the product
                    // is 125000. A limit of 100000 then gives 100000 × 1 / 100 = 1000. With no
                    // limit the lower branch gives 2500 × 1 × 50 / 100 = 1250.
                    if (_loan_counter_limit != null)
                        return lib.util.Library.round(Math.Min(_loan_counter_limit.Value, (_qty * _nominal) * _loan_percent) * _rate / 100.0M, 2);
                    else
                        return lib.util.Library.round((_qty * _nominal) * _rate * _loan_percent / 100.0M, 2);
                }
            }
            // The stored value is read back only on Header rows. On other rows, assigning it still
            // raises the event but does not change what the getter returns.
            set
            {
                if (_base_lv != value)
                {
                    _base_lv = value;
                    this.Notify(PortfolioProductFeeder.FieldBaseLv);
                }
            }
        }

        [Field("exchange_code")]
        public string exchange_code
        {
            get { return _exchange_code; }
            set
            {
                if (_exchange_code != value)
                {
                    _exchange_code = value;
                    this.Notify(PortfolioProductFeeder.FieldExchangeCode);
                }
            }
        }

        [Field("outstand_qty")]
        public decimal? outstand_qty
        {
            get { return _outstand_qty; }
            set
            {
                // Comparison of nullable decimals is lifted: going from null to 5 counts as a
                // change, and null to null does not.
                if (_outstand_qty != value)
                {
                    _outstand_qty = value;
                    this.Notify(PortfolioProductFeeder.FieldOutstandQty);
                }
            }
        }

        [Field("base_mv")]
        public decimal base_mv
        {
            get
            {
                // As with base_lv, a Header row returns the assigned total unchanged.
                if (_rowType == PortfolioProductFeeder.FeederType.Header)
                {
                    return _base_mv;
                }
                else
                {
                    // Market value in the rate-converted currency. For example, qty 1000 × nominal
                    // 2.5 × rate 1 gives 2500, passed to Library.round with precision 2.
                    return lib.util.Library.round((_qty * _nominal) * _rate, 2);
                }  
            }
            set
            {
                if (_base_mv != value)
                {
                    _base_mv = value;
                    this.Notify(PortfolioProductFeeder.FieldBaseMv);
                }
            }
        }

        [Field("max_sell_qty")]
        public decimal max_sell_qty
        {
            get { return _max_sell_qty; }
            set
            {
                if (_max_sell_qty != value)
                {
                    _max_sell_qty = value;
                    this.Notify(PortfolioProductFeeder.FieldMaxSellQty);
                }
            }
        }

        [Field("status")]
        public string status
        {
            get { return _status; }
            set
            {
                if (_status != value)
                {
                    _status = value;
                    this.Notify(PortfolioProductFeeder.FieldStatus);
                }
            }
        }

        [Field("all_base_mv")]
        public decimal all_base_mv
        {
            get
            {
                // Same formula as the non-Header base_mv, but with no Header branch and no setter.
                // Even a Header row computes it from its own qty, nominal and rate.
                return lib.util.Library.round((_qty * _nominal) * _rate, 2);
            }
        }

        [Field("base_trade_lv")]
        public decimal base_trade_lv
        {
            get { return _base_trade_lv; }
            set
            {
                if (_base_trade_lv != value)
                {
                    _base_trade_lv = value;
                    this.Notify(PortfolioProductFeeder.FieldBaseTradeLv);
                }
            }
        }

        [Field("cost")]
        public decimal cost
        {
            get { return _cost; }
            set
            {
                // cost enters avg_cost, base_pl and base_pl_percentage. Each of these is announced
                // because none is stored.
                if (_cost != value)
                {
                    _cost = value;
                    this.Notify(PortfolioProductFeeder.FieldCost);
                    this.Notify(PortfolioProductFeeder.FieldAvgCost);
                    this.Notify(PortfolioProductFeeder.FieldBasePL);
                    this.Notify(PortfolioProductFeeder.FieldBasePLPercentage);
                }
            }
        }

        [Field("last_trade_msg_id")]
        public string last_trade_msg_id
        {
            get { return _last_trade_msg_id; }
            set
            {
                if (_last_trade_msg_id != value)
                {
                    _last_trade_msg_id = value;
                    this.Notify(PortfolioProductFeeder.FieldLastTradeMsgId);
                }
            }
        }

        [Field("product_id")]
        public string product_id
        {
            get { return _product_id; }
            set
            {
                if (_product_id != value)
                {
                    _product_id = value;
                    this.Notify(PortfolioProductFeeder.FieldProductId);
                }
            }
        }

        [Field("uncleared_qty")]
        public decimal uncleared_qty
        {
            get { return _uncleared_qty; }
            set
            {
                if (_uncleared_qty != value)
                {
                    _uncleared_qty = value;
                    this.Notify(PortfolioProductFeeder.FieldUnclearedQty);
                }
            }
        }

        [Field("avail_qty")]
        public decimal avail_qty
        {
            get { return _avail_qty; }
            set
            {
                if (_avail_qty != value)
                {
                    _avail_qty = value;
                    this.Notify(PortfolioProductFeeder.FieldAvailQty);
                }
            }
        }

        [Field("chg")]
        public decimal chg
        {
            get { return _chg; }
            set
            {
                if (_chg != value)
                {
                    _chg = value;
                    this.Notify(PortfolioProductFeeder.FieldChg);
                }
            }
        }

        [Field("bloomberg_code")]
        public string bloomberg_code
        {
            get { return _bloomberg_code; }
            set
            {
                if (_bloomberg_code != value)
                {
                    _bloomberg_code = value;
                    this.Notify(PortfolioProductFeeder.FieldBloombergCode);
                }
            }
        }

        [Field("isin")]
        public string isin
        {
            get { return _isin; }
            set
            {
                if (_isin != value)
                {
                    _isin = value;
                    this.Notify(PortfolioProductFeeder.FieldIsin);
                }
            }
        }

        [Field("loan_counter_limit")]
        public decimal? loan_counter_limit
        {
            get { return _loan_counter_limit; }
            set
            {
                // The limit decides which base_lv branch runs and caps its result, so base_lv is
                // announced too.
                if (_loan_counter_limit != value)
                {
                    _loan_counter_limit = value;
                    this.Notify(PortfolioProductFeeder.FieldLoanCounterLimit);
                    this.Notify(PortfolioProductFeeder.FieldBaseLv);
                }
            }
        }

        [Field("outstand_cl_qty")]
        public decimal? outstand_cl_qty
        {
            get { return _outstand_cl_qty; }
            set
            {
                if (_outstand_cl_qty != value)
                {
                    _outstand_cl_qty = value;
                    this.Notify(PortfolioProductFeeder.FieldOutstandClQty);
                }
            }
        }

        [Field("rate")]
        public decimal rate
        {
            get { return _rate; }
            set
            {
                // rate scales every derived money column except avg_cost, so all of those are
                // announced.
                if (_rate != value)
                {
                    _rate = value;
                    this.Notify(PortfolioProductFeeder.FieldRate);
                    this.Notify(PortfolioProductFeeder.FieldBasePL);
                    this.Notify(PortfolioProductFeeder.FieldBaseLv);
                    this.Notify(PortfolioProductFeeder.FieldBaseMv);
                    this.Notify(PortfolioProductFeeder.FieldAllBaseMv);
                    this.Notify(PortfolioProductFeeder.FieldBasePLPercentage);
                }
            }
        }

        [Field("charge")]
        public decimal charge
        {
            get { return _charge; }
            set
            {
                // charge enters only avg_cost, so that is the only derived column announced.
                if (_charge != value)
                {
                    _charge = value;
                    this.Notify(PortfolioProductFeeder.FieldCharge);
                    this.Notify(PortfolioProductFeeder.FieldAvgCost);
                }
            }
        }

        [Field("avg_cost")]
        public decimal avg_cost
        {
            get
            {
                // The check keeps a zero quantity from dividing by zero, which would throw for
                // decimal. Example: cost 1000, charge 10 and qty 100 give (1000 + 10) / 100 =
                // 10.1, rounded with precision 8.
                if (_qty != 0M)
                {
                    return lib.util.Library.round((_cost + _charge) / _qty, 8);
                }

                return 0M;
            }

        }

        [Field("base_pl")]
        public decimal base_pl
        {
            get
            {
                // Profit is market value minus cost, scaled by rate. Example: nominal 12, qty 100,
                // cost 1000 and rate 1 give (1200 − 1000) × 1 = 200. A zero qty yields 0 rather
                // than −cost × rate.
                if (_qty != 0M)
                {
                    return lib.util.Library.round((_nominal * _qty - _cost) * _rate, 2);
                }

                return 0M;
            }

        }

        [Field("base_pl_percentage")]
        public decimal base_pl_percentage
        {
            get
            {
                // The check keeps a zero divisor away. The getter reuses base_pl, so a row with
                // qty 0 also reports 0 here. Continuing the base_pl example: 200 / (1000 × 1) ×
                // 100 = 20.
                if ((_cost * _rate) != 0M)
                {
                    return lib.util.Library.round(base_pl / (_cost * _rate) * 100M, 2);
                }

                return 0M;
            }

        }

        [Field("avail_sell_qty")]
        public decimal avail_sell_qty
        {
            get { return _avail_sell_qty; }
            set
            {
                if (_avail_sell_qty != value)
                {
                    _avail_sell_qty = value;
                    this.Notify(PortfolioProductFeeder.FieldAvailSellQty);
                }
            }
        }

        /// <summary>
        /// This property has no Field attribute and no name constant. It notifies with the literal
        /// "contract_size", which must be kept in step with the property name by hand.
        /// </summary>
        public decimal contract_size
        {
            get { return _contract_size; }
            set
            {
                if (_contract_size != value)
                {
                    _contract_size = value;
                    this.Notify("contract_size");
                }
            }
        }

        [Field("action_pq")]
        public string action_pq
        {
            get { return _action_pq; }
            set
            {
                if (_action_pq != value)
                {
                    _action_pq = value;
                    this.Notify(PortfolioProductFeeder.FieldActionPriceQuote);
                }
            }
        }

        /// <summary>
        /// Row kinds a grid can hold. Within this class only Header alters behaviour, in the
        /// base_lv and base_mv getters.
        /// </summary>
        public enum FeederType
        {
            Header,
            Content,
            Footer
        }

        /// <summary>
        /// Set by each constructor and read by the base_lv and base_mv getters. Changing it through
        /// RowType switches those getters between stored and computed values, without announcing
        /// base_lv or base_mv.
        /// </summary>
        private PortfolioProductFeeder.FeederType _rowType;
        [Field("RowType")]
        public PortfolioProductFeeder.FeederType RowType
        {
            get { return _rowType; }
            set
            {
                if (_rowType != value)
                {
                    _rowType = value;
                    Notify(PortfolioProductFeeder.FieldRowType);
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given column name if any handler is attached. With no
        /// subscribers, nothing happens.
        /// </summary>
        private void Notify(string fieldId)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(fieldId));
            }
        }
    }
}
