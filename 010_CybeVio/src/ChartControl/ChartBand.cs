using System;
using System.Collections.Generic;
using System.Linq;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Data;
using CybeVio.Extensions;

namespace CybeVio.ChartControl
{
    /// <summary>
    /// One horizontal band of the chart: a title row on top, the plot area below it and the price
    /// axis on its right. It holds the indicators drawn in it (the first security indicator is the
    /// band's security) and its share (Percent) of the chart's height. The model lays the band's
    /// axis out over the whole band; the band's rectangles are taken from the axis, while the band's
    /// own bounds are set to whichever area is being drawn.
    /// </summary>
    public class ChartBand : ChartObject
    {
        public ChartBand(ChartModel owner)
            : base(owner)
        {
            Axis = new ChartAxis(owner, false) { BandOwner = this };
            Title = new ChartBandTitle(this);
            ChartGluePoints = new ChartGluePoints(this);
            Percent = 100;
        }

        public override string DefaultName => "Band";

        public override string ObjectTypeName => "Chart Band";

        public override ChartPart ChartPart => ChartPart.BandinAxis;

        public ChartAxis Axis { get; }

        public ChartBandTitle Title { get; }

        public ChartGluePoints ChartGluePoints { get; }

        /// <summary>
        /// The indicators drawn in the band, back to front.
        /// </summary>
        public List<ChartIndicator> Indicators { get; } = new List<ChartIndicator>();

        /// <summary>
        /// The first security indicator of the band, or null for a band of studies only.
        /// </summary>
        public SecurityIndicator SecurityIndicator => Indicators.OfType<SecurityIndicator>().FirstOrDefault();

        /// <summary>
        /// The band's share of the chart's height, in percent of the sum of all bands' shares.
        /// </summary>
        public double Percent { get; set; }

        /// <summary>
        /// The y where the band ends, set while the axes are drawn.
        /// </summary>
        public int BoundaryLine { get; set; }

        /// <summary>
        /// The chart's trades with shares, each as an order with its one position: the buy or the
        /// sell it made, at its time and price; then the orders drawn as lines (the ones a drag
        /// moves), each with a position at its line's price on both sides.
        /// </summary>
        public IEnumerable<ChartOrderHistory> OrderHistory =>
            this == Owner?.BandPrice ? Owner.Trades.Where(t => t.HasShares() && !t.IsOrder()).Select(t => new ChartOrderHistory(t))
                .Concat(Owner.DrawnOrders.Select(d => new ChartOrderHistory(d.Trade, d.Price))) : Enumerable.Empty<ChartOrderHistory>();

        /// <summary>
        /// The shown band above this one; the model links the shown bands while it draws the axes.
        /// </summary>
        public ChartBand Previous { get; set; }

        /// <summary>
        /// The shown band below this one.
        /// </summary>
        public ChartBand Next { get; set; }

        /// <summary>
        /// The whole band: title row, plot area and axis.
        /// </summary>
        public ChartRectangle AllBounds => Axis.Bounds;

        private int TitleHeight => Math.Min(Axis.Height, Owner.TitleTextHeight);

        private int _axisWidth;

        /// <summary>
        /// The label column's width, measured while the chart has a canvas (while it draws) and
        /// kept for hit testing between draws.
        /// </summary>
        private int AxisWidth
        {
            get
            {
                if (Owner.Canvas != null)
                    _axisWidth = Axis.CalcMaxLabelWidth() + Owner.BandAxisMargin;
                return Math.Min(Axis.Width, _axisWidth);
            }
        }

        /// <summary>
        /// The title row at the top of the plot area.
        /// </summary>
        public ChartRectangle TitleBounds => new ChartRectangle(Axis.Left, Axis.Top, Axis.Width - AxisWidth, TitleHeight);

        /// <summary>
        /// The plot area: below the title row, left of the axis.
        /// </summary>
        public ChartRectangle ChartBounds => new ChartRectangle(Axis.Left, Axis.Top + TitleHeight, Axis.Width - AxisWidth, Axis.Height - TitleHeight);

        /// <summary>
        /// The price axis column on the band's right.
        /// </summary>
        public ChartRectangle AxisBounds => new ChartRectangle(Axis.Left + Axis.Width - AxisWidth, Axis.Top, AxisWidth, Axis.Height);

        /// <summary>
        /// A band renders once its axis has been given an area.
        /// </summary>
        public bool CanRender()
        {
            return Axis.Width > 0 && Axis.Height > 0;
        }

        /// <summary>
        /// A chart point in the band's plot coordinates (origin at the plot area's top-left).
        /// </summary>
        public ChartPoint ChartToBand(ChartPoint point)
        {
            var bounds = ChartBounds;
            return new ChartPoint(point.X - bounds.Left, point.Y - bounds.Top);
        }

        /// <summary>
        /// Draws the band's shown indicators, back to front, clipped to the plot area.
        /// </summary>
        public void DrawActiveIndicators()
        {
            var canvas = Owner.Canvas;
            if (canvas == null)
                return;

            var bounds = ChartBounds;
            foreach (var indicator in Indicators.ToList())
            {
                if (!indicator.Active)
                    continue;

                // An indicator draws over its band's plot area.
                indicator.SetBounds(bounds);
                indicator.Draw(canvas);
            }
        }

        /// <summary>
        /// A band draws as its shown indicators with the drawings placed on it over them.
        /// </summary>
        protected override void InternalDraw()
        {
            DrawActiveIndicators();

            var canvas = Owner.Canvas;
            if (canvas == null)
                return;

            foreach (var drawing in Owner.Objects.OfType<ChartDrawingObject>().Where(d => d.BandOwner == this && d.Active).ToList())
                drawing.Draw(canvas);
        }

        internal void InternalBringToFront(ChartObject obj)
        {
            if (obj is ChartIndicator indicator && Indicators.Remove(indicator))
            {
                Indicators.Add(indicator);
                Owner.Invalidate();
            }
        }

        internal void InternalSendToBack(ChartObject obj)
        {
            if (obj is ChartIndicator indicator && Indicators.Remove(indicator))
            {
                Indicators.Insert(0, indicator);
                Owner.Invalidate();
            }
        }

        protected internal override bool HitTest(ChartPoint pos, int tolerance, ref ChartPartHit hitPart)
        {
            base.HitTest(pos, tolerance, ref hitPart);

            // The split between this band and the next one can be dragged.
            if (Next != null && Math.Abs(pos.Y - AllBounds.Bottom) <= tolerance)
            {
                FillHitPart(ChartPartType.Split, ChartCursor.HorizontalSplit, ref hitPart);
                hitPart.Part = ChartPart.BandSplit;
                return true;
            }

            if (AxisBounds.Contains(pos))
            {
                FillHitPart(ChartPartType.Axis, ChartCursor.Scale, ref hitPart);
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// An order and the positions it made.
    /// </summary>
    public class ChartOrderHistory
    {
        public ChartOrderHistory(ChartTrade order)
        {
            Order = order;
            Positions = new[] { new ChartOrderPosition(order) };
        }

        public ChartOrderHistory(ChartTrade order, double price)
        {
            Order = order;
            Positions = new[] { new ChartOrderPosition(order, price) };
        }

        public ChartTrade Order { get; }

        public IReadOnlyList<ChartOrderPosition> Positions { get; }
    }

    /// <summary>
    /// One position of an order: when it was bought and sold (OLE automation dates, 0 for the side
    /// not taken) and at what average prices.
    /// </summary>
    public class ChartOrderPosition
    {
        public ChartOrderPosition(ChartTrade trade)
        {
            Trade = trade;
            if (trade.IsBuy())
            {
                BuyTimestamp = trade.DateAsOADate;
                AvgBuyPrice = (double)trade.AvgPrice;
            }
            else if (trade.IsSell())
            {
                SellTimestamp = trade.DateAsOADate;
                AvgSellPrice = (double)trade.AvgPrice;
            }
        }

        /// <summary>
        /// An order drawn as a line at price: both sides at its time and that price.
        /// </summary>
        public ChartOrderPosition(ChartTrade order, double price)
        {
            Trade = order;
            BuyTimestamp = SellTimestamp = order.DateAsOADate;
            AvgBuyPrice = AvgSellPrice = price;
        }

        public ChartTrade Trade { get; }

        public double BuyTimestamp { get; }

        public double SellTimestamp { get; }

        public double? AvgBuyPrice { get; }

        public double? AvgSellPrice { get; }
    }

    /// <summary>
    /// The points a drawing snaps to in a band: the open, high, low and close of the bar under the
    /// pointer, when one is within the chart's tolerance.
    /// </summary>
    public class ChartGluePoints
    {
        private readonly ChartBand _band;

        public ChartGluePoints(ChartBand band)
        {
            _band = band;
        }

        /// <summary>
        /// The nearest bar price point to the given point, in band coordinates: the point is in
        /// band coordinates, or in chart coordinates with convertToBand; the point itself (in band
        /// coordinates) when no bar's price is near enough.
        /// </summary>
        public ChartPoint? FindClosestGlue(ChartPoint point, bool convertToBand)
        {
            var model = _band.Owner;
            var security = _band.SecurityIndicator;
            var bandPoint = convertToBand ? _band.ChartToBand(point) : point;
            var bounds = _band.ChartBounds;
            point = new ChartPoint(bandPoint.X + bounds.Left, bandPoint.Y + bounds.Top);
            int index = model?.BottomAxis?.CalcIndexByPos(point.X) ?? -1;
            if (security?.ValuesSet == null || index < 0 || index >= security.ValuesSet.Count)
                return bandPoint;

            int x = model.BottomAxis.CalcXPosIndex(index);
            int tolerance = model.Profile?.Tolerance ?? 4;
            ChartPoint? best = null;
            int bestDistance = int.MaxValue;

            foreach (var price in new[] { security.OpenValue(index), security.HighValue(index), security.LowValue(index), security.CloseValue(index) })
            {
                int y = security.ChartAxis.CalcChartYPosValue(price);
                int distance = Math.Abs(y - point.Y);
                if (distance <= tolerance && distance < bestDistance)
                {
                    bestDistance = distance;
                    best = new ChartPoint(x, y);
                }
            }

            return best.HasValue ? _band.ChartToBand(best.Value) : bandPoint;
        }
    }
}
