/*
 * Describes one trade or order to show on a chart, with side, shares, prices, order type and
 * signal name. Its time is kept both as a DateTime and as an OLE Automation date number.
 */
using System;

namespace CybeVio.ChartControl
{
    public enum ChartOrderType
    {
        Unknown, Limit, Stop, StopLimit, Range
    }

    public class ChartTrade
    {
        private DateTime _date;

        public string UserOrderId { get; set; }
        public string Session { get; set; }

        public BaseClasses.Order.TradeType Side { get; set; }
        public int Shares { get; set; }
        public double AvgPrice { get; set; }
        public ChartOrderType OrderType { get; set; }
        public int LvsQty { get; set; }

        public double LimitPrice { get; set; }
        public double StopPrice { get; set; }

        public string SignalName { get; set; }

        public DateTime Date
        {
            get => _date;
            // Setting Date is the only way DateAsOADate changes, because its setter is private, so
            // the two always match. In that number each day counts 1, and noon adds 0.5.
            set
            {
                _date = value;
                DateAsOADate = _date.ToOADate();
            }
        }

        public double DateAsOADate { get; private set; }

        internal int Position { get; set; }

        public ChartTrade()
        {
        }
    }
}
