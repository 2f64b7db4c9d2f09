using System;
using System.Collections.Generic;
using System.Drawing;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Data;

namespace CybeVio.ChartControl
{
    /// <summary>
    /// Which part of an object a point hits; objects report it with FillHitPart.
    /// </summary>
    public enum ChartPartType
    {
        None,
        Body,
        Title,
        Border,
        Pivot,
        Split,
        Axis
    }

    /// <summary>
    /// Where the price of a new horizontal line is taken from.
    /// </summary>
    public enum PriceLocation
    {
        Cursor,
        Close,
        High,
        Low
    }

    /// <summary>
    /// How the price band's vertical range follows the visible bars.
    /// </summary>
    public enum PriceBandVerticalScalingBehavior
    {
        Auto,
        IncludeOrders,
        Manual
    }

    /// <summary>
    /// Space kept between the labels of the date axis.
    /// </summary>
    public enum DateAxisLabelSpacing
    {
        Normal,
        Compact,
        Wide
    }

    /// <summary>
    /// How the bars of the main security are drawn.
    /// </summary>
    public enum ChartType
    {
        Candlestick,
        Bar,
        Line,
        HeikinAshi,
        Area,
        Mountain,
        PointAndFigure
    }

    /// <summary>
    /// What happens to the other bands when one band is resized.
    /// </summary>
    public enum ChartBandsResizeMode
    {
        Proportional,
        KeepOthers
    }

    /// <summary>
    /// Width of a candle's body.
    /// </summary>
    public enum CandleWidth
    {
        Auto,
        Narrow,
        Normal,
        Wide
    }

    /// <summary>
    /// Space between bars; also the decimals of the band title values.
    /// </summary>
    public enum BarSpacing
    {
        Normal,
        Tight,
        Wide
    }

    /// <summary>
    /// The way a label is moved when its place is taken.
    /// </summary>
    public enum ArrangeDirection
    {
        Up,
        Down
    }

    /// <summary>
    /// The icons of trade ticks: white on dark charts, coloured by side otherwise.
    /// </summary>
    public enum TradeTickIconFlavor
    {
        Colored,
        White
    }

    /// <summary>
    /// How much of the trades the chart shows.
    /// </summary>
    public enum ShowTradesStyle
    {
        NoTrades,
        TicksOnly,
        TicksArrowsAndNoShares,
        TicksArrowsAndText
    }

    /// <summary>
    /// The bottom axis unit: candle indexes, or dates (OLE automation dates) with gaps skipped.
    /// </summary>
    public enum DTAxisType
    {
        CandleDate,
        Ticks
    }

    /// <summary>
    /// How the data of a security is kept: all bars present, or a ring of the latest bars.
    /// </summary>
    public enum ChartBufferType
    {
        AllPresent,
        CircularBuffer
    }

    /// <summary>
    /// The grid lines drawn inside bands.
    /// </summary>
    [Flags]
    public enum GridLinesVisibility
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        Both = Horizontal | Vertical
    }

    /// <summary>
    /// Session kinds as a mask: pre-market, regular and post-market.
    /// </summary>
    [Flags]
    public enum SessionTypes
    {
        None = 0,
        PreMarket = 1,
        RegularOnly = 2,
        PostMarket = 4,
        All = PreMarket | RegularOnly | PostMarket
    }

    /// <summary>
    /// Raised for failures of the chart's own rules (an object without owner, ...).
    /// </summary>
    public class ChartException : Exception
    {
        public ChartException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Names drawn on the chart and the switches that pick the flavour of the chart.
    /// </summary>
    public static class ChartControlConsts
    {
        public const string ChartingAppName = "CybeVio";

        public const string ChartingCopyright = "Charting by CybeVio";

        /// <summary>
        /// Set by the hosting window when the cursor is drawn as a cross over the bands.
        /// </summary>
        public static bool CrossHairCursor { get; set; }

        public static bool IsRalvoLio { get; set; } = true;

        public static bool IsIxdaTo { get; set; }
    }

    /// <summary>
    /// An ARGB colour the canvases paint with; converts from System.Drawing colours.
    /// </summary>
    public readonly struct ChartColorARGB
    {
        private readonly Color _color;

        public ChartColorARGB(Color color)
        {
            _color = color;
        }

        public byte A => _color.A;

        public byte R => _color.R;

        public byte G => _color.G;

        public byte B => _color.B;

        public int ToArgb() => _color.ToArgb();

        public static implicit operator ChartColorARGB(Color color) => new ChartColorARGB(color);

        public static implicit operator Color(ChartColorARGB color) => color._color;

        /// <summary>
        /// The complementary colour, same alpha.
        /// </summary>
        public static ChartColorARGB Opposite(ChartColorARGB color)
        {
            return Color.FromArgb(color.A, 255 - color.R, 255 - color.G, 255 - color.B);
        }

        /// <summary>
        /// Black or white, whichever is nearer to the colour by perceived brightness, so a text in
        /// the opposite of a background stays readable.
        /// </summary>
        public static ChartColorARGB SmartDarkLight(ChartColorARGB color)
        {
            var brightness = (0.299 * color.R) + (0.587 * color.G) + (0.114 * color.B);
            return brightness >= 128 ? Color.FromArgb(color.A, 255, 255, 255) : Color.FromArgb(color.A, 0, 0, 0);
        }
    }

    /// <summary>
    /// The last price of a symbol, as the chart reports it when the close changes.
    /// </summary>
    public class SymbolPrice : EventArgs
    {
        public SymbolPrice(string symbol, decimal price)
        {
            Symbol = symbol;
            Price = price;
        }

        public string Symbol { get; }

        public decimal Price { get; }
    }

    /// <summary>
    /// The visible range when a manipulation starts, and the pointer's distance to its ends.
    /// </summary>
    public class ChartManipulationDateData
    {
        public double MinDate { get; init; }

        public double MaxDate { get; init; }

        public int Periods { get; init; }

        public int SpaceToMin { get; init; }

        public int SpaceToMax { get; init; }

        public int SpaceToFirst { get; init; }

        public int SpaceToLast { get; init; }

        public double FirstDate { get; init; }

        public double LastDate { get; init; }
    }

    /// <summary>
    /// The band position picked at the start of a manipulation and the price it is dragged to.
    /// </summary>
    public class ChartManipulationTradeData
    {
        public (ChartTrade Trade, ChartTrade Order) Trade { get; init; }

        public double? Price { get; set; }

        public double? Timestamp { get; set; }

        public int? XCoordinate { get; init; }

        public int? YCoordinate { get; set; }

        public int? XEndCoordinate { get; init; }

        public double? BuyPrice { get; init; }

        public double? BuyTimestamp { get; init; }

        public double? SellPrice { get; init; }

        public double? SellTimestamp { get; init; }

        public ChartPoint ChartPoint { get; init; }

        /// <summary>
        /// The lowest and highest y a dragged price may take (band coordinates).
        /// </summary>
        public int PriceMinY { get; set; }

        public int PriceMaxY { get; set; } = int.MaxValue;
    }

    /// <summary>
    /// The spans of trade arrows gathered along one band edge while trades are drawn.
    /// </summary>
    public struct ArrowAreaState
    {
        public List<ChartRectangle> areas;

        public int left;

        public int boundsTop;

        public int boundsHeight;

        public int extraMargin;
    }

    /// <summary>
    /// The text rectangles already drawn on the chart during one pass, so later labels can be
    /// moved clear of them.
    /// </summary>
    public class ChartTakenAreas
    {
        private readonly List<ChartRectangleF> _taken = new List<ChartRectangleF>();

        public void Clear()
        {
            _taken.Clear();
        }

        public void AddTakenArea(ChartRectangleF rect)
        {
            _taken.Add(rect);
        }

        /// <summary>
        /// Places a w by h label at (x, y), moving it up or down past every taken rectangle it
        /// meets (and past the arrow's rectangle), but not out of bounds; the place is then taken.
        /// </summary>
        public ChartRectangleF ArrangeVertically(ChartRectangle bounds, float x, float y, float w, float h, ArrangeDirection direction, ChartRectangleF arrowRect)
        {
            var rect = new ChartRectangleF(x, direction == ArrangeDirection.Up ? y - h : y, w, h);

            bool moved = true;
            while (moved)
            {
                moved = false;
                foreach (var taken in Blocking(arrowRect))
                {
                    if (!rect.IntersectsWith(taken))
                        continue;

                    rect = direction == ArrangeDirection.Up
                        ? new ChartRectangleF(rect.X, taken.Y - h, w, h)
                        : new ChartRectangleF(rect.X, taken.Y + taken.Height, w, h);
                    moved = true;
                }

                if (rect.Y < bounds.Top || rect.Y + h > bounds.Bottom)
                {
                    rect = new ChartRectangleF(rect.X, Math.Max(bounds.Top, Math.Min(rect.Y, bounds.Bottom - h)), w, h);
                    break;
                }
            }

            _taken.Add(rect);
            return rect;
        }

        private IEnumerable<ChartRectangleF> Blocking(ChartRectangleF arrowRect)
        {
            if (arrowRect.Width > 0 && arrowRect.Height > 0)
                yield return arrowRect;

            foreach (var taken in _taken)
                yield return taken;
        }
    }
}
