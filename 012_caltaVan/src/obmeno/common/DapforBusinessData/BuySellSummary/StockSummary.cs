/*
 * Rolls up a list of per-order OrderSummary records into one row of totals for a product, exposed
 * as Dapfor grid fields whose ids are declared as constants. Each aggregate property walks
 * orderSummaries again on every read, so nothing is cached and the figures always follow the
 * list's current contents. Only productCode raises PropertyChanged; the computed totals and the
 * list itself raise no events, so a change inside orderSummaries is not signalled by this class.
 * The constructor installs an empty list, so every sum and count starts at 0.
 */
using System.Collections.Generic;
using Dapfor.Net.Data;
using System.ComponentModel;
using lib.util;

namespace obmeno.common.DapforBusinessData.BuySellSummary
{
    public class StockSummary : INotifyPropertyChanged
    {
        /// <summary>
        /// Field ids passed to Notify and repeated word for word in the Field attributes below. A
        /// rename has to change both the constant and the attribute string so that events and
        /// columns keep the same id.
        /// </summary>
        public const string FieldProductCode = "product_code"; //a trackable property that contain the product code
        public const string FieldBuyOutstandingQty = "buy_outstanding_qty"; //a trackable property that contain the buyOutstandingQty
        public const string FieldBuyExecQty = "buy_exec_qty"; //a trackable property that contain the buyExecQty
        public const string FieldSellOutstandingQty = "sell_outstanding_qty"; //a trackable property that contain the sellOutstandingQty
        public const string FieldSellExecQty = "sell_exec_qty"; //a trackable property that contain the sellExecQty
        public const string FieldAvgBuyPrice = "avg_buy_price"; //a trackable property that contain the avgBuyPrice
        public const string FieldAvgSellPrice = "avg_sell_price"; //a trackable property that contain the avgSellPrice
        public const string FieldTotalOutstandingQty = "total_outstanding_qty"; //a trackable property that contain the total outstanding qty
        public const string FieldTotalExecQty = "total_exec_qty"; //a trackable property that contain the total exec qty
        public const string FieldTotalQty = "total_qty"; //a trackable property that contain the total qty
        public const string FieldBeforeExecBuy = "before_exec_buy"; //a trackable property that contain the before exec buy
        public const string FieldBeforeExecSell = "before_exec_sell"; //a trackable property that contain the before exec sell

        private string _productCode;
        /// <summary>
        /// Backing list of per-order summaries. Every aggregate getter iterates it, so it must not
        /// be null when any of them is read.
        /// </summary>
        private List<OrderSummary> _orderSummaries;
        /// <summary>
        /// Currency code, a plain auto-property that raises no change event.
        /// </summary>
        public string ccy { get; set; } 
        public List<OrderSummary> orderSummaries
        {
            get { return _orderSummaries; }
            // Swaps the list by reference only and raises no notification. Assigning null makes
            // every aggregate getter throw when it iterates.
            set
            {
                if (_orderSummaries != value)
                {
                    _orderSummaries = value;
                }
            }
        }

        [Field("product_code")]
        public string productCode
        {
            get { return _productCode; }
            set
            {
                // Assigning the same code again raises no PropertyChanged event.
                if (_productCode != value)
                {
                    _productCode = value;
                    Notify(FieldProductCode);
                }
            }
        }
        /// <summary>
        /// Sum of buyOutstandingQty across all order summaries, or 0 when the list is empty. The
        /// other quantity sums below follow the same pattern over their own OrderSummary member.
        /// </summary>
        [Field("buy_outstanding_qty")]
        public decimal buyOutstandingQty
        {
            get
            {
                decimal sum = 0;
                foreach (var summary in orderSummaries)
                {
                    sum += summary.buyOutstandingQty;
                }
                return sum;
            }
        }
        [Field("buy_exec_qty")]
        public decimal buyExecQty
        {
            get
            {
                decimal sum = 0;
                foreach (var summary in orderSummaries)
                {
                    sum += summary.buyExecQty;
                }
                return sum;
            }
        }
        [Field("sell_outstanding_qty")]
        public decimal sellOutstandingQty
        {
            get
            {
                decimal sum = 0;
                foreach (var summary in orderSummaries)
                {
                    sum += summary.sellOutstandingQty;
                }
                return sum;
            }
        }       
        [Field("sell_exec_qty")]
        public decimal sellExecQty
        {
            get
            {
                decimal sum = 0;
                foreach (var summary in orderSummaries)
                {
                    sum += summary.sellExecQty;
                }
                return sum;
            }
        }
        
        /// <summary>
        /// Executed buy value, weighting each summary's executed quantity by that summary's own
        /// price. For example, quantities 100 at 10 and 300 at 12 give 1000 + 3600 = 4600. It
        /// carries no Field attribute.
        /// </summary>
        public decimal buyExecAmount
        {
            get
            {
                decimal sum = 0;
                foreach (var summary in orderSummaries)
                {
                    sum += summary.buyExecQty * summary.price;
                }
                return sum;
            }
        }
        [Field("avg_buy_price")]
        public decimal avgBuyPrice
        {
            get {
                // Decimal division by zero throws, so an empty list or one with no executions
                // shows 0. Otherwise the result is a quantity-weighted mean; with the figures
                // above, 4600 / 400 = 11.5. Each read walks the list three times: this check, the
                // amount and the quantity.
                if (buyExecQty == 0)
                    return 0;
                return buyExecAmount / buyExecQty; }
        }

        /// <summary>
        /// Sell-side counterpart of buyExecAmount: each summary's executed sell quantity times its
        /// price, summed.
        /// </summary>
        public decimal sellExecAmount
        {
            get
            {
                decimal sum = 0;
                foreach (var summary in orderSummaries)
                {
                    sum += summary.sellExecQty * summary.price;
                }
                return sum;
            }
        }
        [Field("avg_sell_price")]
        public decimal avgSellPrice
        {
            get
            {
                // Same zero guard and weighted mean as avgBuyPrice, applied to the sell side.
                if (sellExecQty == 0)
                    return 0;
                return sellExecAmount / sellExecQty;
            }
        }
        /// <summary>
        /// These totals are taken directly from each OrderSummary's own total members, not rebuilt
        /// from the buy and sell sums above.
        /// </summary>
        [Field("total_outstanding_qty")]
        public decimal totalOutstandingQty
        {
            get
            {
                decimal sum = 0;
                foreach (var summary in orderSummaries)
                {
                    sum += (summary.totalOutstandingQty);
                }
                return sum;
            }
        }
        [Field("total_exec_qty")]
        public decimal totalExecQty
        {
            get
            {
                decimal sum = 0;
                foreach (var summary in orderSummaries)
                {
                    sum += (summary.totalExecQty);
                }
                return sum;
            }
        }
        [Field("total_qty")]
        public decimal totalQty
        {
            get
            {
                decimal sum = 0;
                foreach (var summary in orderSummaries)
                {
                    sum += (summary.totalQty);
                }
                return sum;
            }
        }
        [Field("before_exec_buy")]
        public decimal beforeExecBuy
        {
            get
            {
                decimal sum = 0;
                foreach (var summary in orderSummaries)
                {
                    sum += (summary.beforeExecBuy);
                }
                return sum;
            }
        }
        [Field("before_exec_sell")]
        public decimal beforeExecSell
        {
            get
            {
                decimal sum = 0;
                foreach (var summary in orderSummaries)
                {
                    sum += (summary.beforeExecSell);
                }
                return sum;
            }
        }        

        /// <summary>
        /// Value of all buy quantity, executed plus still outstanding, at each summary's price.
        /// Exec 100 and outstanding 50 at price 10 contribute 150 × 10 = 1500.
        /// </summary>
        public decimal totalBuyAmount
        {
            get
            {
                decimal sum = 0;
                foreach (var summary in orderSummaries)
                {
                    sum += ((summary.buyExecQty + summary.buyOutstandingQty) * summary.price);
                }
                return sum;
            }
        }

        public decimal totalSellAmount
        {
            get
            {
                decimal sum = 0;
                foreach (var summary in orderSummaries)
                {
                    sum += ((summary.sellExecQty + summary.sellOutstandingQty) * summary.price);
                }
                return sum;
            }
        }

        /// <summary>
        /// Adds each summary's buyOutstandingCount and buyExecCount. Counts are int, unlike the
        /// decimal quantity sums.
        /// </summary>
        public int totalBuyCount
        {
            get
            {
                int count = 0;
                foreach(var summary in orderSummaries)
                {
                    count += (summary.buyOutstandingCount + summary.buyExecCount);
                }
                return count;
            }
        }

        public int totalSellCount
        {
            get
            {
                int count = 0;
                foreach (var summary in orderSummaries)
                {
                    count += (summary.sellOutstandingCount + summary.sellExecCount);
                }
                return count;
            }
        }

        public int buyExecCount
        {
            get
            {
                int count = 0;
                foreach (var summary in orderSummaries)
                {
                    count += (summary.buyExecCount);
                }
                return count;
            }
        }

        public int sellExecCount
        {
            get
            {
                int count = 0;
                foreach (var summary in orderSummaries)
                {
                    count += (summary.sellExecCount);
                }
                return count;
            }
        }

        /// <summary>
        /// Summed before-exec counts. Like the other count properties, these carry no Field
        /// attribute and raise no event.
        /// </summary>
        public int beforeExecBuyCount
        {
            get
            {
                int count = 0;
                foreach (var summary in orderSummaries)
                {
                    count += (summary.beforeExecBuyCount);
                }
                return count;
            }
        }

        public int beforeExecSellCount
        {
            get
            {
                int count = 0;
                foreach (var summary in orderSummaries)
                {
                    count += (summary.beforeExecSellCount);
                }
                return count;
            }
        }

        /// <summary>
        /// Starting with an empty list lets every getter iterate straight away and return 0 before
        /// any summary is added.
        /// </summary>
        public StockSummary()
        {
            orderSummaries = new List<OrderSummary>();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given field id, which is a grid field name rather than
        /// the C# property name. It does nothing when no handler is attached.
        /// </summary>
        protected void Notify(string fieldId)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(fieldId));
        }
    }
}
