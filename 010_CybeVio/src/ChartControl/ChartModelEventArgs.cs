using System;
using System.ComponentModel;
using CybeVio.Data;

namespace CybeVio.ChartControl
{
    /// <summary>
    /// Raised while an order line is dragged. A handler may cancel the move, or cancel it and give
    /// the price the line should snap to instead.
    /// </summary>
    public class ChartTradeMovingEventArgs : CancelEventArgs
    {
        public ChartTradeMovingEventArgs(ChartTrade trade, double price, int y)
        {
            Trade = trade;
            Price = price;
            Y = y;
        }

        public ChartTrade Trade { get; }

        public double Price { get; }

        public int Y { get; }

        public double? CorrectionPrice { get; set; }
    }

    /// <summary>
    /// Raised when an order line was dropped at a new price, with the security's last price then.
    /// </summary>
    public class ChartTradeMovedEventArgs : EventArgs
    {
        public ChartTradeMovedEventArgs(ChartTrade trade, double price, double lastPrice)
        {
            Trade = trade;
            Price = price;
            LastPrice = lastPrice;
        }

        public ChartTrade Trade { get; }

        public double Price { get; }

        public double LastPrice { get; }
    }

    /// <summary>
    /// Raised before an order drawing is deleted. A handler may cancel, or put another trade in
    /// place, which deletes nothing.
    /// </summary>
    public class ChartTradeDeletingEventArgs : CancelEventArgs
    {
        public ChartTradeDeletingEventArgs(ChartTrade trade)
        {
            Trade = trade;
        }

        public ChartTrade Trade { get; set; }
    }

    /// <summary>
    /// Lets a handler replace the chart's title.
    /// </summary>
    public class ChartTitleChangeEventArgs : EventArgs
    {
        public ChartTitleChangeEventArgs(string title)
        {
            Title = title;
        }

        public string Title { get; set; }
    }

    public class ChartUserModeChangedEventArgs : EventArgs
    {
        public ChartUserModeChangedEventArgs(ChartUserMode newValue, ChartUserMode oldValue)
        {
            NewValue = newValue;
            OldValue = oldValue;
        }

        public ChartUserMode NewValue { get; }

        public ChartUserMode OldValue { get; }
    }
}
