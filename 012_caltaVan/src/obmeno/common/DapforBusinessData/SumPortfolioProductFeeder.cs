/*
 * Holds a portfolio summary row for a Dapfor grid. Only base_lv, base_mv and the row type are
 * kept, each as a plain stored value whose setter raises PropertyChanged through Notify when the
 * value changes. Unlike the per-product row, nothing here is derived from quantities or rates, so
 * callers must assign the totals themselves. The field-name constants repeat the product row's
 * set, but only the base_lv, base_mv and RowType names are passed to Notify by members here.
 */
using System.ComponentModel;
using Dapfor.Net.Data;

namespace obmeno.common.DapforBusinessData
{
    public class SumPortfolioProductFeeder : INotifyPropertyChanged
    {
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
        /// Defaults to a Content row. Here the row type does not change how any value is read.
        /// </summary>
        public SumPortfolioProductFeeder()
        {
            _rowType = FeederType.Content;
        }

        public SumPortfolioProductFeeder(FeederType rowType)
        {
            _rowType = rowType;
        }

        decimal _base_lv;

        /// <summary>
        /// The getter always returns the stored total whatever the row type, unlike the per-product
        /// class, which computes it on non-Header rows.
        /// </summary>
        [Field("base_lv")]
        public decimal base_lv
        {
            get { return _base_lv; }
            set
            {
                if (_base_lv != value)
                {
                    _base_lv = value;
                    this.Notify(SumPortfolioProductFeeder.FieldBaseLv);
                }
            }
        }

        decimal _base_mv;

        /// <summary>
        /// Like base_lv, this is a stored value the caller supplies. Assigning an equal value
        /// raises no event.
        /// </summary>
        [Field("base_mv")]
        public decimal base_mv
        {
            get { return _base_mv; }
            set
            {
                if (_base_mv != value)
                {
                    _base_mv = value;
                    this.Notify(SumPortfolioProductFeeder.FieldBaseMv);
                }
            }
        }

        /// <summary>
        /// A separate enum from the per-product class's FeederType, so values of the two cannot be
        /// assigned to each other without a cast.
        /// </summary>
        public enum FeederType
        {
            Header,
            Content,
            Footer
        }

        private SumPortfolioProductFeeder.FeederType _rowType;
        [Field("RowType")]
        public SumPortfolioProductFeeder.FeederType RowType
        {
            get { return _rowType; }
            set
            {
                if (_rowType != value)
                {
                    _rowType = value;
                    Notify(SumPortfolioProductFeeder.FieldRowType);
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given column name when a handler is attached; otherwise
        /// it does nothing.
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
