using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.ChartControl.Renderer;
using CybeVio.Data;

namespace CybeVio.ChartControl
{
    /// <summary>
    /// The chart model's own core: creating the model with its price band and date axis, the
    /// objects it holds, repaint and update batching, the band layout, and mapping chart points to
    /// bands, parts and prices.
    /// </summary>
    public partial class ChartModel
    {
        /// <summary>
        /// Counts the bands made in the process; NextBandUniqueIdentifier hands out the next one.
        /// </summary>
        private static int BandUniqueIdentifier;

        private int _suspendInvalidationCount;

        /// <summary>
        /// A chart with one price band and the bottom date axis, drawing with the default profile.
        /// </summary>
        public ChartModel()
        {
            _profile = new ChartProfile();
            BottomAxis = new DateChartAxis(this);
            BandPrice = new ChartBand(this);
            ChartBands.Add(BandPrice);
            CursorData = new ChartCursorData(this);

            lock (AllChartControls)
            {
                AllChartControls.Add(this);
            }
        }

        /// <summary>
        /// Every study on the chart, in the order added (the securities are not among them).
        /// </summary>
        public List<ChartIndicator> Indicators { get; } = new List<ChartIndicator>();

        /// <summary>
        /// Data is ready once the main security has bars, unless the chart window has marked its
        /// subscription as not ready (none made, or released).
        /// </summary>
        public bool IsSubscriptionDataReady
        {
            get => _subscriptionDataReady && MainSecurity?.ValuesSet != null && MainSecurity.ValuesSet.Count > 0;
            set => _subscriptionDataReady = value;
        }

        private bool _subscriptionDataReady = true;

        private int _titleTextHeight = 16;

        /// <summary>
        /// Height of a band's title row: one line of the chart font (measured while the chart has
        /// a canvas, kept between draws), less the configured shrink.
        /// </summary>
        public int TitleTextHeight
        {
            get
            {
                if (Canvas != null)
                    _titleTextHeight = (int)Math.Ceiling(Canvas.MeasureString("W", FontItemType.Chart).Height) + 2;
                return Math.Max(0, _titleTextHeight - TitleRowHeightShrinkPx);
            }
        }

        #region Objects

        internal void AddObject(ChartObject obj)
        {
            if (obj == null || Objects.Contains(obj))
                return;

            Objects.Add(obj);
            if (obj is ChartIndicator indicator && !indicator.IsSecurityIndicator)
                Indicators.Add(indicator);

            Invalidate();
        }

        internal void RemoveObject(ChartObject obj)
        {
            if (obj == null)
                return;

            Objects.Remove(obj);
            if (obj is ChartIndicator indicator)
            {
                Indicators.Remove(indicator);
                indicator.BandOwner?.Indicators.Remove(indicator);
            }

            if (ReferenceEquals(_selectedObj, obj))
                _selectedObj = null;

            Invalidate();
        }

        #endregion

        #region Repaint and update batching

        /// <summary>
        /// Asks the control to repaint, unless invalidation is suspended or updates are batched.
        /// </summary>
        public void Invalidate()
        {
            if (IsDisposed || _suspendInvalidationCount > 0 || m_UpdatingCount > 0)
            {
                Dirty = true;
                return;
            }

            Control?.Invalidate();
        }

        /// <summary>
        /// Holds repaints back until the scope is disposed; with invalidateAtEnd the chart repaints
        /// then.
        /// </summary>
        public UsingScope SuspendInvalidation(bool invalidateAtEnd)
        {
            _suspendInvalidationCount++;
            return new UsingScope(() =>
            {
                _suspendInvalidationCount--;
                if (invalidateAtEnd && _suspendInvalidationCount == 0)
                    Invalidate();
            });
        }

        public void BeginUpdate()
        {
            m_UpdatingCount++;
        }

        /// <summary>
        /// Ends one BeginUpdate; the last one lays the chart out again, and repaints when asked or
        /// when something changed meanwhile.
        /// </summary>
        public void EndUpdate(bool forceRefresh)
        {
            if (m_UpdatingCount > 0)
                m_UpdatingCount--;

            if (m_UpdatingCount > 0)
                return;

            if (forceRefresh || Dirty)
            {
                AdjustChart(false);
                Invalidate();
            }
        }

        protected void TriggerOnChange()
        {
            OnChange?.Invoke(this, EventArgs.Empty);
        }

        protected void Changed()
        {
            TriggerOnChange();
            Invalidate();
        }

        #endregion

        #region Layout

        /// <summary>
        /// Width of the plot area: the first band's, or the chart area's before the bands are laid
        /// out.
        /// </summary>
        private int PlotWidth => ChartBands.Count > 0 && ChartBands[0].ChartBounds.Width > 0 ? ChartBands[0].ChartBounds.Width : ChartBounds.Width;

        /// <summary>
        /// Splits the chart area's height between the bands by their percents, top to bottom; the
        /// last band takes what rounding leaves.
        /// </summary>
        public void RecalculateBandHeights()
        {
            var bands = ChartBands.Where(b => b.Percent > 0).ToList();
            if (bands.Count == 0)
                return;

            var area = ChartBounds;
            double total = bands.Sum(b => b.Percent);
            int top = area.Top + ContentTopOffset;
            int available = Math.Max(0, area.Bottom - top);

            for (int i = 0; i < bands.Count; i++)
            {
                var band = bands[i];
                int height = i == bands.Count - 1 ? area.Bottom - top : (int)Math.Round(available * band.Percent / total);
                height = Math.Max(0, height);

                band.Axis.SetBounds(area.Left, top, area.Width, height);
                band.SetBounds(band.Axis.Bounds);
                // Axes are drawn unmoved, so the labels start at the axis column's own x.
                band.Axis.AxisLine = band.AxisBounds.Left;
                band.Axis.InternalCalcRange();
                top += height;
            }

            // The bottom axis' unit (a bar slot) follows the plot's new width.
            BottomAxis.InternalCalcRange();
        }

        /// <summary>
        /// The bar width follows the visible range: the plot width over the bars shown, less one
        /// pixel of spacing (at least one pixel).
        /// </summary>
        public void ResetBarWidth()
        {
            int periods = Math.Max(1, BottomAxis.GetPeriodsInRange(BottomAxis.AxisMinValue, BottomAxis.AxisMaxValue) + 1 - DateChartAxis.BothEnds);
            int width = PlotWidth;
            BarWidth = Math.Max(1, (width / periods) - 1);
        }

        /// <summary>
        /// Shows the last bars that fit at the default bar width (or the whole data when fewer);
        /// bestFitBars is how many periods the view reaches back from the last bar, so it never
        /// starts before the first bar. With apply, the axis is set to them.
        /// </summary>
        public void OnCheckBestFitBars(bool apply, out int bestFitBars)
        {
            const int defaultBarSlot = 8;
            int width = PlotWidth;
            bestFitBars = Math.Max(1, width / defaultBarSlot);

            var values = MainSecurity?.ValuesSet;
            if (values != null && values.Count > 0)
                bestFitBars = Math.Min(bestFitBars, values.Count - 1);

            if (!apply)
                return;

            double max = GetRangeEnd();
            double min = BottomAxis.CalcDateFromPeriods(values != null && values.Count > 0 ? values.RangeEnd : max, -bestFitBars);
            DoSetMinMax(min, max, true);
        }

        /// <summary>
        /// The start of a range that ends at max and fills the plot area with bars of the given
        /// width and spacing.
        /// </summary>
        public double CalculateMinDate(double max, int barWidth, BarSpacing spacing)
        {
            int gap = spacing switch
            {
                BarSpacing.Tight => 1,
                BarSpacing.Wide => 4,
                _ => 2,
            };

            int width = PlotWidth;
            int bars = Math.Max(1, width / Math.Max(1, barWidth + gap));
            return BottomAxis.CalcDateFromPeriods(max, -bars);
        }

        /// <summary>
        /// An empty chart shows the 30 slots before the range end.
        /// </summary>
        public void SetDefaultMinMax()
        {
            double end = GetRangeEnd();
            DoSetMinMax(BottomAxis.CalcDateFromPeriods(end, -30), end, true);
        }

        /// <summary>
        /// Sets the visible range even while a manipulation runs.
        /// </summary>
        public void ForceDoSetMinMax(double min, double max)
        {
            DoSetMinMax(min, max, true);
            AdjustChart(false);
            Refresh();
        }

        #endregion

        #region Hit testing

        /// <summary>
        /// The band whose area holds the point, or null.
        /// </summary>
        public ChartBand GetBandFromPos(ChartPoint point)
        {
            return ChartBands.FirstOrDefault(b => b.CanRender() && b.AllBounds.Contains(point));
        }

        /// <summary>
        /// What lies under a point: the front-most drawing, indicator or band part that claims it.
        /// Without skipChartDrawingAreaCheck, points outside the chart area hit nothing.
        /// </summary>
        public ChartPartHit GetChartPart(ChartPoint point, bool skipChartDrawingAreaCheck = false)
        {
            var hit = new ChartPartHit(point);
            if (!skipChartDrawingAreaCheck && !ChartBounds.Contains(point))
                return hit;

            ListHitParts.Clear();
            int tolerance = Profile?.Tolerance ?? 4;

            for (int i = Objects.Count - 1; i >= 0; i--)
            {
                var obj = Objects[i];
                if (obj is ChartBand || obj is ChartAxis)
                    continue;

                var objectHit = new ChartPartHit(point);
                if (obj.HitTest(point, tolerance, ref objectHit))
                {
                    ListHitParts.Add(obj);
                    obj.HitTest(point, tolerance, ref hit);
                }
            }

            // Drawn orders are not in Objects; a drawing over one keeps the hit.
            foreach (var order in DrawnOrders)
                order.HitTest(point, tolerance, ref hit);

            if (!hit.AlreadyHit)
            {
                GetBandFromPos(point)?.HitTest(point, tolerance, ref hit);
            }

            return hit;
        }

        /// <summary>
        /// The chart point of a price at a date (or bar index, on CandleDate axes) in the price band.
        /// </summary>
        public ChartPoint GetPointFromPrice(double price, double date)
        {
            var axis = MainIndicator?.ChartAxis ?? BandPrice.Axis;
            return new ChartPoint(BottomAxis.CalcXPosValue(date), axis.CalcChartYPosValue(price));
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
            if (IsDisposed || IsDisposing)
                return;

            IsDisposing = true;
            try
            {
                lock (AllChartControls)
                {
                    AllChartControls.Remove(this);
                }

                foreach (var obj in Objects.ToList())
                    obj.Dispose();

                Objects.Clear();
                Indicators.Clear();
                ChartBands.Clear();
                Securities.Clear();
                _trades.Clear();
                _cachePlnLockSlim.Dispose();
                Control = null;
            }
            finally
            {
                IsDisposing = false;
                IsDisposed = true;
            }
        }

        #endregion
    }
}
