/*
 * Holds one order as the chart uses it. UpdateFromPortfolioOrder copies the fields from a
 * portfolio order and then raises Updated. The Date setter keeps DateAsOADate in step, so callers
 * can compare it with chart date values directly.
 */
using System;
using System.Runtime.CompilerServices;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.FixAPI.Enums;

namespace CybeVio.Data
{
    public class ChartTrade
    {
        /// <summary>
        /// Raised only at the end of UpdateFromPortfolioOrder, after every field is set; the
        /// property setters raise nothing.
        /// </summary>
        public event EventHandler Updated;
        public string Symbol { get; set; }

        public string TradedSymbol { get; set; }

        public string UserOrderId { get; set; }

        public string Session { get; set; }

        public FixSide Side { get; set; }

        public decimal Shares { get; set; }

        public decimal AvgPrice { get; set; }

        /// <summary>
        /// The average price of a buy; 0 for other sides.
        /// </summary>
        public double BuyPrice => Side is FixSide.Buy or FixSide.BuyMinus ? (double)AvgPrice : 0d;

        /// <summary>
        /// The average price of a sell; 0 for other sides.
        /// </summary>
        public double SellPrice => Side is FixSide.Sell or FixSide.SellShort ? (double)AvgPrice : 0d;

        public FixOrderType OrderType { get; set; }

        public decimal LvsQty { get; set; }

        public decimal LimitPrice { get; set; }

        public decimal StopPrice { get; set; }

        public decimal Executed { get; set; }

        public decimal Cancelled { get; set; }

        public string SignalName { get; set; }

        public FixOrderStatus Status { get; set; }

        private DateTime _date;
        /// <summary>
        /// Setting Date is the only way DateAsOADate changes, so the two never disagree.
        /// </summary>
        public DateTime Date
        {
            get => _date;
            set
            {
                _date = value;
                DateAsOADate = _date.ToOADate();
            }
        }

        public double DateAsOADate { get; private set; }

        /// <summary>
        /// Neither this nor PriceFromCharts is written by UpdateFromPortfolioOrder, so both keep
        /// their values across updates.
        /// </summary>
        internal decimal Position { get; set; }

        public decimal PegDifference { get; set; }
        public FixPegOffsetType PegOffsetType { get; set; }
        public decimal? PriceFromCharts { get; set; }

        public ChartTrade() { }

        /// <summary>
        /// No handler can be attached yet, so the Updated raised during construction reaches
        /// nobody.
        /// </summary>
        public ChartTrade(IPortfolioOrder order) => UpdateFromPortfolioOrder(order);

        public void UpdateFromPortfolioOrder(IPortfolioOrder order)
        {
            Symbol = order.Symbol;
            TradedSymbol = order.TradedSymbol;
            UserOrderId = order.UserOrderId;
            Side = order.OrderSide;
            // The chart reads Shares as the shares traded (arrows, position), not the order's quantity.
            Shares = order.Executed;
            AvgPrice = order.PriceAvg;
            OrderType = order.OrderType;
            LvsQty = order.LeavesQuantity;
            LimitPrice = order.LimitPrice;
            StopPrice = order.StopPrice;
            // The signal name is cleared on every update from a portfolio order.
            SignalName = string.Empty;
            Date = order.Updated;
            Status = order.OrderStatus;
            PegDifference = order.PegDifference;
            PegOffsetType = order.PegOffsetType;
            // The executed quantity is stored both here and in Shares.
            Executed = order.Executed;
            Cancelled = order.Cancelled;

            Updated?.Invoke(this, EventArgs.Empty);
        }
    }
}
