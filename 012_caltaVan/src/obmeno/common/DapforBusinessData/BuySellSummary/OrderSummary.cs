/*
 * Holds one product's buy and sell order quantities and price for a Dapfor data grid, and raises
 * PropertyChanged with the snake_case field identifiers rather than the C# property names. Each
 * setter compares the new value with the old one first, so assigning an unchanged value raises
 * nothing. The total quantities have no stored value and are summed from the four side quantities
 * on every read. For that reason, each side setter also announces the totals that depend on it.
 */
using Dapfor.Net.Data;
using System.ComponentModel;

namespace obmeno.common.DapforBusinessData.BuySellSummary
{
    public class OrderSummary : INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// These strings are the identifiers passed to Notify, and they repeat the names in the
        /// Field attributes below, so a rename has to change both places.
        /// </summary>
        public const string FieldProductCode = "product_code";
        public const string FieldBuyOutstandingQty = "buy_outstanding_qty";
        public const string FieldBuyExecQty = "buy_exec_qty";
        public const string FieldSellOutstandingQty = "sell_outstanding_qty";
        public const string FieldSellExecQty = "sell_exec_qty";
        public const string FieldPrice = "price";
        public const string FieldTotalOutstandingQty = "total_outstanding_qty";
        public const string FieldTotalExecQty = "total_exec_qty";
        public const string FieldTotalQty = "total_qty";
        public const string FieldBeforeExecBuy = "before_exec_buy";
        public const string FieldBeforeExecSell = "before_exec_sell";
        #endregion

        #region Fields
        private string _productCode;
        private int _buyOutstandingQty;
        private int _buyExecQty;
        private int _sellOutstandingQty;
        private int _sellExecQty;
        private decimal _price;
        private int _totalOutstandingQty;
        private int _totalExecQty;
        private int _totalQty;
        private decimal _beforeExecBuy;
        private decimal _beforeExecSell;
        #endregion

        #region Properties

        /// <summary>
        /// The counts and ccy carry no Field attribute and never call Notify, so a bound view only
        /// sees their changes when it reads the row again.
        /// </summary>
        private int _buyOutstandingCount;
        private int _sellOutstandingCount;
        private int _buyExecCount;
        private int _sellExecCount;
        private int _beforeExecBuyCount;
        private int _beforeExecSellCount;
        private string _ccy;

        [Dapfor.Net.Data.Field("product_code")]
        public string productCode { get { return _productCode; } set { if (_productCode != value) { _productCode = value; Notify(FieldProductCode); } } }

        /// <summary>
        /// A change here also changes totalOutstandingQty and totalQty. For example, with sell
        /// outstanding 2 and both exec quantities 2, moving buy outstanding from 3 to 5 raises
        /// buy_outstanding_qty, then total_outstanding_qty (5 to 7), then total_qty (9 to 11).
        /// </summary>
        [Dapfor.Net.Data.Field("buy_outstanding_qty")]
        public int buyOutstandingQty { get { return _buyOutstandingQty; } set { if (_buyOutstandingQty != value) { _buyOutstandingQty = value; Notify(FieldBuyOutstandingQty); Notify(FieldTotalOutstandingQty); Notify(FieldTotalQty); } } }

        /// <summary>
        /// The exec side raises total_exec_qty instead of the outstanding total, followed by
        /// total_qty.
        /// </summary>
        [Dapfor.Net.Data.Field("buy_exec_qty")]
        public int buyExecQty { get { return _buyExecQty; } set { if (_buyExecQty != value) { _buyExecQty = value; Notify(FieldBuyExecQty); Notify(FieldTotalExecQty); Notify(FieldTotalQty); } } }

        [Dapfor.Net.Data.Field("sell_outstanding_qty")]
        public int sellOutstandingQty { get { return _sellOutstandingQty; } set { if (_sellOutstandingQty != value) { _sellOutstandingQty = value; Notify(FieldSellOutstandingQty); Notify(FieldTotalOutstandingQty); Notify(FieldTotalQty); } } }

        [Dapfor.Net.Data.Field("sell_exec_qty")]
        public int sellExecQty { get { return _sellExecQty; } set { if (_sellExecQty != value) { _sellExecQty = value; Notify(FieldSellExecQty); Notify(FieldTotalExecQty); Notify(FieldTotalQty); } } }

        [Dapfor.Net.Data.Field("price")]
        public decimal price { get { return _price; } set { if (_price != value) { _price = value; Notify(FieldPrice); } } }

        /// <summary>
        /// Read-only and computed on each read, so it is always consistent with the two outstanding
        /// quantities. The int sum is returned as decimal.
        /// </summary>
        [Dapfor.Net.Data.Field("total_outstanding_qty")]
        public decimal totalOutstandingQty { get { return buyOutstandingQty + sellOutstandingQty; } }

        [Dapfor.Net.Data.Field("total_exec_qty")]
        public decimal totalExecQty { get { return buyExecQty + sellExecQty; } }

        /// <summary>
        /// Adds the two totals above, which means it is the sum of all four side quantities.
        /// </summary>
        [Dapfor.Net.Data.Field("total_qty")]
        public decimal totalQty { get { return totalOutstandingQty + totalExecQty; } }

        /// <summary>
        /// The before-exec amounts feed no computed total, so each one raises only its own
        /// identifier.
        /// </summary>
        [Dapfor.Net.Data.Field("before_exec_buy")]
        public decimal beforeExecBuy { get { return _beforeExecBuy; } set { if (_beforeExecBuy != value) { _beforeExecBuy = value; Notify(FieldBeforeExecBuy); } } }

        [Dapfor.Net.Data.Field("before_exec_sell")]
        public decimal beforeExecSell { get { return _beforeExecSell; } set { if (_beforeExecSell != value) { _beforeExecSell = value; Notify(FieldBeforeExecSell); } } }

        public int buyOutstandingCount { get { return _buyOutstandingCount; } set { if (_buyOutstandingCount != value) { _buyOutstandingCount = value; } } }
        public int sellOutstandingCount { get { return _sellOutstandingCount; } set { if (_sellOutstandingCount != value) { _sellOutstandingCount = value; } } }
        public int buyExecCount { get { return _buyExecCount; } set { if (_buyExecCount != value) { _buyExecCount = value; } } }
        public int sellExecCount { get { return _sellExecCount; } set { if (_sellExecCount != value) { _sellExecCount = value; } } }
        public int beforeExecBuyCount { get { return _beforeExecBuyCount; } set { if (_beforeExecBuyCount != value) { _beforeExecBuyCount = value; } } }
        public int beforeExecSellCount { get { return _beforeExecSellCount; } set { if (_beforeExecSellCount != value) { _beforeExecSellCount = value; } } }
        public string ccy { get { return _ccy; } set { if (_ccy != value) { _ccy = value; } } }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event with fieldId as the PropertyName, so listeners receive the snake_case
        /// identifier rather than the property name. When no handler is attached, the call does
        /// nothing.
        /// </summary>
        protected void Notify(string fieldId)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(fieldId));
            }
        }
    }
}
