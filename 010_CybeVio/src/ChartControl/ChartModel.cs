/*
 * Sets the chart's horizontal view window and keeps the vertical scales, scroll bar and drawing in
 * step with it. Requests from SetMinMax, UpdateFromScroll, ResetBottomAxis and ZoomToRectangle
 * reach DoSetMinMax. DoSetMinMax writes the bottom axis limits, rebuilds the visible bar indices
 * and their visibility flags, and calls AdjustChart. AdjustChart then rescales every band's
 * indicator axes over those indices and syncs the scroll bar on the dispatcher. Tick axes measure
 * positions as dates and step through them with CalcDateFromPeriods, while other axes use bar
 * positions. AdjustChart writes m_Range and UpdateFromScroll reads it to size the window; the file
 * also holds the PnL text cache, object name checks and the axis, band and high/low drawing
 * passes.
 */
namespace CybeVio.ChartControl
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using BaseClasses;
    using BaseUtils;
    using Configuration;
    using Data;
    using Extensions;
    using Interfaces;
    using ChartControl.ChartRenderer;
    using static CybeVio.Extensions.ChartBandExtensions;
    public partial class ChartModel : IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Snap mode is decided from the requested right edge before the window is applied, so it
        /// reflects the new maximum rather than the axis maximum still in place.
        /// </summary>
        public void SetMinMax(double min, double max)
        {
            UpdateSnapToRightMode(max);
            DoSetMinMax(min, max);
        }

        public void UpdateSnapToRightMode(double? max = null)
        {
            // Snap mode turns on when the right edge reaches the smaller of the data's RangeEnd
            // and GetRangeEnd(); with RangeEnd 500 and GetRangeEnd 503 the threshold is 500, so a
            // max of 501 sets it. When max is null, the current axis maximum is used.
            SnapToRightMode = (max ?? BottomAxis.AxisMaxValue) >= Math.Min(MainSecurity.ValuesSet.RangeEnd, GetRangeEnd());
        }

        /// <summary>
        /// An inverted range is ignored. On tick axes the values are dates and the visible indices
        /// are looked up from the axis. On other axes they are bar positions, rounded and clamped
        /// here. ChartUpdate runs again only when the axis limits actually changed.
        /// </summary>
        public void DoSetMinMax(double min, double max, bool updateScroll = true)
        {
            if (min > max)
            {
                return;
            }

            var previousMin = BottomAxis.AxisMinValue;
            var previousMax = BottomAxis.AxisMaxValue;

            if (BottomAxis.DTAxisType == DTAxisType.Ticks)
            {
                // The axis must hold the new limits and recompute its range and context before
                // ReadVisibleFirstAndLastIndex looks up the indices of AxisMinValue and
                // AxisMaxValue.
                BottomAxis.SetAxisMinMax(min, max, false);
                BottomAxis.InternalCalcRange();
                UpdateContext();
                ReadVisibleFirstAndLastIndex();
            }
            else
            {
                // Subtracting just under one half before rounding drops fractions but keeps whole
                // numbers: 12.7 becomes 12, and 13.0 becomes 12.50000000001, which rounds back to
                // 13.
                min = Math.Round(min - 0.49999999999);
                max = Math.Round(max - 0.49999999999);

                // The indices are clamped, with first at least 0 and last within
                // 0..GetRangeEnd()+BarMarginToRight; for example, range end 100, margin 3 and max
                // 120 give last 103. The axis itself still receives the unclamped min and max
                // below.
                var first = min >= 0 ? (int)min : 0;

                var last = max < 0 ? 0 : max > GetRangeEnd() + Profile.BarMarginToRight ? (int)(GetRangeEnd() + Profile.BarMarginToRight) : (int)max;

                ResetVisibleFirstAndLastIndex(first, last);

                BottomAxis.SetAxisMinMax(min, max, false);
                BottomPanelVisible = true;

                UpdateContext();
            }

            AdjustChart(updateScroll);
            ResetBarWidth();

            // The comparison uses the limits captured before any change in this call, so a request
            // that leaves the axis unchanged skips the full ChartUpdate.
            if (BottomAxis.AxisMinValue != previousMin || BottomAxis.AxisMaxValue != previousMax)
            {
                ChartUpdate(MainSecurity.ValuesSet, updateScroll: false);
            }

            Refresh();
        }

        private void ReadVisibleFirstAndLastIndex()
        {
            // A view that starts before the first bar shows from the first bar.
            var dates = MainSecurity.ValuesSet.DateValues;
            // Used only on tick axes. When there are no dates, first becomes -1. The last index is
            // passed on exactly as IndexOf returns it.
            ResetVisibleFirstAndLastIndex(dates.Count == 0 ? -1 : Math.Max(0, dates.IndexOf(BottomAxis.AxisMinValue, false)), dates.IndexOf(BottomAxis.AxisMaxValue, false));
        }

        /// <summary>
        /// Sets first and last index.
        /// </summary>
        /// <param name="first">The first index.</param>
        /// <param name="last">The last index.</param>
        protected void ResetVisibleFirstAndLastIndex(int first, int last)
        {
            // The visibility flags are rebuilt only when the index pair changes; repeating the
            // same pair keeps the previous m_IsIndexVisible.
            if (m_FirstVisibleIndex == first && m_LastVisibleIndex == last)
            {
                return;
            }

            m_FirstVisibleIndex = first;
            m_LastVisibleIndex = last;

            // For example, first 10 and last 9 give a count of 0. The new indices are stored, but
            // the flag array is left as it was.
            int count = m_LastVisibleIndex - m_FirstVisibleIndex + 1;

            if (count <= 0)
            {
                return;
            }

            // There is one flag per visible index, stored at slot i - first, and each flag starts
            // false.
            m_IsIndexVisible = new bool[count];

            // filling IsIndexVisible
            if (MainSecurity.BarCalc != null && MainSecurity.ValuesSet.DateValues.Count > 0)
            {
                // The loop reads DateValues[i] directly, so every index from first to last must be
                // a valid position in DateValues.
                for (int i = m_FirstVisibleIndex; i <= m_LastVisibleIndex; i++)
                {
                    var dt = MainSecurity.ValuesSet.DateValues[i];
                    // A negative date leaves its flag false.
                    if (dt < 0)
                    {
                        continue;
                    }

                    // A date whose fractional part equals this exact constant keeps a false flag
                    // when only regular sessions are visible.
                    if (dt - (int)dt == 0.39583333333575865 && MainIndicator.Security.ValuesSet.ChartCalculator.SessionsVisible == (int)SessionTypes.RegularOnly)
                    {
                        // check for half day
                        continue;
                    }

                    // With the new session calculator, the date is moved forward by 1e-12 and
                    // passed with cross set to false; otherwise it is passed unchanged with cross
                    // set to true.
                    var cross = true;
                    if (Sessions.SessionCalculator.UseNewCalculator)
                    {
                        dt += 1E-12;
                        cross = false;
                    }

                    MainSecurity.BarCalc.FitDateTimeIntoBarOld(dt, cross, out var visualX);

                    // A bar counts as visible only if the bar calculator gave it a nonzero X at or
                    // after the axis minimum.
                    m_IsIndexVisible[i - m_FirstVisibleIndex] = visualX != 0 && visualX >= BottomAxis.AxisMinValue;
                }
            }
            else
            {
                // Without a bar calculator or dates, every index in the window is flagged visible.
                for (int i = m_FirstVisibleIndex; i <= m_LastVisibleIndex; i++)
                {
                    m_IsIndexVisible[i - m_FirstVisibleIndex] = true;
                }
            }
        }

        /// <summary>
        /// Re-centres a window of at least 30 periods on the middle of the current view. For
        /// example, with 40 periods in view and m_Range 20, range becomes 30: dt is 20 periods back
        /// from max, the new max is dt + 15, and min is 30 periods before that.
        /// </summary>
        protected void ResetBottomAxis()
        {
            var previousMin = BottomAxis.AxisMinValue;
            var previousMax = BottomAxis.AxisMaxValue;

            var range = Math.Max(30, m_Range);

            var periodInRange = BottomAxis.GetPeriodsInRange(previousMin, previousMax);
            var dt = BottomAxis.CalcDateFromPeriods(previousMax, -(periodInRange / 2));
            var max = BottomAxis.CalcDateFromPeriods(dt, range / 2);
            var min = BottomAxis.CalcDateFromPeriods(max, -range);

            // If the window comes within four periods of the range end, it is pinned to the right
            // edge. Otherwise, if it comes within four periods of the start, it is pinned to the
            // left. The right side is checked first, and only one side is adjusted.
            if (BottomAxis.CalcDateFromPeriods(GetRangeEnd(), -4) < max)
            { // handling right side bounds
                max = GetRangeEnd();
                min = BottomAxis.CalcDateFromPeriods(max, -range);
            }
            else if (BottomAxis.CalcDateFromPeriods(GetRangeStart(), 4) > min)
            { // handling left side bounds
                min = GetRangeStart();
                max = BottomAxis.CalcDateFromPeriods(min, range);
            }


            DoSetMinMax(min, max);
            AdjustChart(true);
            ResetBarWidth();
            Invalidate();
        }

        private static (double Min, double Max) AddPixelDifference(double min, double max, double diffPct)
        {
            // The range is widened by diffPct of its span on each side; 100..200 with 0.1 gives
            // 90..210. Math.Abs keeps the padding positive even when min exceeds max.
            double pixPrc = Math.Abs(max - min) * diffPct;
            return (min - pixPrc, max + pixPrc);
        }

        public void AdjustChart(bool updateScroll)
        {
            // Nothing is rescaled while updates are batched (m_UpdatingCount nonzero), without a
            // profile, or while designing or destroying.
            if ((m_UpdatingCount != 0) || Profile == null || IsDesigning || IsDestroying)
            {
                return;
            }

            // Tells the OnPaint to Invalidate and redraw the current diagram contained in diagram buffer.
            Dirty = true;

            var rangeStart = GetRangeStart();
            var rangeEnd = GetRangeEnd();

            // An empty data range, such as a non-tick axis whose end index maps to 0, stops the
            // method after Dirty is set. In that case there is no scroll sync and no Invalidate.
            if (rangeStart == rangeEnd)
            {
                return;
            }

            if (MainSecurity.ValuesSet.Count > 0)
            {
                // These accumulators are declared once, outside the band loop, so the values
                // gathered for one band are still present when the next band starts.
                double min = 0;
                double max = 0;

                double volMin = 0;
                double volMax = 0;

                foreach (var band in ChartBands)
                {
                    // The first indicator of each band is its main one. Its axis type decides
                    // which of the other indicators share its scale.
                    var mainIndicator = band.Indicators.FirstOrDefault();
                    var mainIndicatorType = mainIndicator?.ChartAxis.AxisType;

                    foreach (var indicator in band.Indicators)
                    {
                        if (!indicator.Active)
                        {
                            continue;
                        }

                        try
                        {
                            // Each active indicator refreshes its relative first and last before
                            // any min or max is gathered from it.
                            indicator.GetRelativeFirstAndLast();

                            if (indicator == mainIndicator)
                            {
                                if (band.SecurityIndicator == indicator)
                                {
                                    var valuesSet = indicator.Security.ValuesSet;

                                    // In linear mode, the security's highs and lows are scanned
                                    // over the visible indices. Closes, bid, ask and order prices
                                    // are added only when their display options ask for them.
                                    if (ChartScaleMode == ChartScaleMode.Linear)
                                    {
                                        valuesSet.HighValues.InternalMinMax(ref min, ref max, FirstVisibleIndex, LastVisibleIndex, true);
                                        valuesSet.LowValues.InternalMinMax(ref min, ref max, FirstVisibleIndex, LastVisibleIndex);

                                        if (Profile.AllAttributes.CurrentPriceShowLine.Value || Profile.AllAttributes.CurrentPriceShowIndicator.Value)
                                        {
                                            valuesSet.CloseValues.InternalMinMax(ref min, ref max, FirstVisibleIndex, LastVisibleIndex);
                                        }

                                        if (Profile.AllAttributes.BidPriceShowLine.Value || Profile.AllAttributes.BidPriceShowIndicator.Value)
                                        {
                                            // Bid and ask may raise the maximum freely, but they
                                            // lower the minimum only when the scanned result is
                                            // positive. For example, min 101.5 stays 101.5 if the
                                            // bid scan yields 0.
                                            var minBit = min;
                                            valuesSet.BidValues.InternalMinMax(ref minBit, ref max, FirstVisibleIndex, LastVisibleIndex);

                                            if (minBit > 0)
                                            {
                                                min = minBit;
                                            }
                                        }

                                        if (Profile.AllAttributes.AskPriceShowLine.Value || Profile.AllAttributes.AskPriceShowIndicator.Value)
                                        {
                                            var minAsk = min;
                                            valuesSet.AskValues.InternalMinMax(ref minAsk, ref max, FirstVisibleIndex, LastVisibleIndex);

                                            if (minAsk > 0)
                                            {
                                                min = minAsk;
                                            }
                                        }

                                        CalculateMinMaxOrderPrice();

                                        // Order prices widen the range only when they are
                                        // positive.
                                        if (OrdersMinPrice > decimal.Zero)
                                        {
                                            min = Math.Min((double)OrdersMinPrice, min);
                                        }

                                        if (OrdersMaxPrice > decimal.Zero)
                                        {
                                            max = Math.Max((double)OrdersMaxPrice, max);
                                        }
                                    }
                                    else
                                    {
                                        // In a non-linear scale mode, the main security keeps the
                                        // limits already set on its own axis.
                                        min = indicator.ChartAxis.AxisMinValue;
                                        max = indicator.ChartAxis.AxisMaxValue;
                                    }

                                    if (indicator.LightVolumeAxis != null)
                                    {
                                        // Volume uses its own accumulators and goes to the light
                                        // volume axis, apart from the price range.
                                        valuesSet.VolumeValues.InternalMinMax(ref volMin, ref volMax, FirstVisibleIndex, m_LastVisibleIndex, true);
                                        indicator.LightVolumeAxis.SetAxisMinMax(volMin, volMax, false);
                                    }
                                }
                                else
                                {
                                    indicator.GetMinMax(FirstVisibleIndex, LastVisibleIndex, ref min, ref max, true);
                                }
                            }
                            else
                            {
                                var indicatorAxisType = indicator.ChartAxis.AxisType;

                                // Other indicators on the main indicator's axis type, unless
                                // Custom, add to the shared range. A Manual axis contributes only
                                // in linear mode with manual vertical scaling. Indicators on any
                                // other axis type update their own axis.
                                if (indicatorAxisType == mainIndicatorType && indicator.ChartAxis.AxisType != ChartAxisType.Custom)
                                {
                                    if ((m_ChartScaleMode == ChartScaleMode.Linear && Profile.PriceBandVerticalScaling == PriceBandVerticalScalingBehavior.Manual) || indicator.ChartAxis.AxisType != ChartAxisType.Manual)
                                    {
                                        indicator.GetMinMax(FirstVisibleIndex, LastVisibleIndex, ref min, ref max, false);
                                    }
                                }
                                else
                                {
                                    indicator.UpdateAxis(FirstVisibleIndex, LastVisibleIndex);
                                }
                            }
                        }
                        catch
                        {
                            // just in case calculation fucked up axis
                        }
                    }

                    // These are reused across the band's indicators and are not reset between
                    // them.
                    double indicatorMinimum = 0d;
                    double indicatorMaximum = 0d;

                    foreach (var indicator in band.Indicators)
                    {
                        if (indicator.OwnerIndicator != null)
                        {
                            // An indicator with an owner takes the owner's range without padding.
                            indicator.OwnerIndicator.GetMinMax(FirstVisibleIndex, LastVisibleIndex, ref indicatorMinimum, ref indicatorMaximum, true);
                            indicator.SetMinMax(indicatorMinimum, indicatorMaximum);
                        }
                        else
                        {
                            var indicatorAxisType = indicator.ChartAxis.AxisType;

                            if (indicatorAxisType == mainIndicatorType && indicator.ChartAxis.AxisType != ChartAxisType.Custom)
                            {
                                // Indicators sharing the main scale get the shared range padded by
                                // 10% of its span; 100..120 becomes 98..122.
                                var res = AddPixelDifference(min, max, 0.1);
                                indicator.SetMinMax(res.Min, res.Max);
                            }
                            else
                            {
                                indicator.GetMinMax(FirstVisibleIndex, LastVisibleIndex, ref indicatorMinimum, ref indicatorMaximum, true);
                                var res = AddPixelDifference(indicatorMinimum, indicatorMaximum, 0.1);
                                indicator.SetMinMax(res.Min, res.Max);
                            }
                        }

                        // Each axis recomputes its range only after its limits have been set.
                        indicator.ChartAxis.InternalCalcRange();
                    }
                }
            }

            // Scroll sync needs a scroll bar, visibility and a control. It runs later on the
            // dispatcher, so disposal is checked again inside the callback.
            if (updateScroll && ScrollBar != null && Visible && Control != null)
            {
                Control.InvokeOnDispatcher(() =>
                {
                    if (IsDisposing)
                    {
                        return;
                    }

                    // While this flag is set, UpdateFromScroll ignores the events raised by these
                    // programmatic changes.
                    UpdatingScrollBar = true;

                    try
                    {
                        if (Sessions.SessionCalculator.UseNewCalculator)
                        {
                            m_Range = (int)BottomAxis.GetRange();
                        }
                        else
                        {
                            // The old calculator takes one less than the axis range and rounds
                            // fractions down: GetRange 21.3 gives 20.3, then 19.80000000001, which
                            // rounds to 20.
                            m_Range = (int)Math.Round((BottomAxis.GetRange() - 1) - 0.49999999999);
                        }

                        ScrollBar.LargeChange = 1;

                        // Value is the number of periods from the range start to the view's left
                        // edge minus one, at least 0. Maximum is the number of periods across the
                        // whole range minus one, at least 1. A value beyond the maximum is pulled
                        // back to maximum - 2, floored at 0.
                        var value = Math.Max(0, BottomAxis.GetPeriodsInRange(rangeStart, BottomAxis.AxisMinValue) - 1);
                        var maximum = Math.Max(1, BottomAxis.GetPeriodsInRange(rangeStart, rangeEnd) - 1);

                        if (value > maximum)
                        {
                            value = Math.Max(0, maximum - 2);
                        }

                        ScrollBar.Maximum = maximum;
                        ScrollBar.Value = value;

                        var diff = ScrollBar.Maximum - ScrollBar.Minimum;
                        // LargeChange is the visible width when it is positive and smaller than
                        // the span, otherwise the whole span: Maximum 200, Minimum 0 and m_Range
                        // 50 give 50, while m_Range 0 gives 200.
                        ScrollBar.LargeChange = (m_Range < diff && m_Range > 0) ? m_Range : diff;

                        // SmallChange is 5 pixels expressed in periods, at least 1: 1000 pixels
                        // over 500 periods is 2 pixels per period, so 5 / 2 = 2.5 gives 2.
                        ScrollBar.SmallChange = m_Range > 0
                            ? Math.Max(1, (int)MathUtils.SafeDiv(5, (ChartBounds.Right - ChartBounds.Left) / m_Range))
                            : 1;
                    }
                    catch
                    {
                    }
                    finally
                    {
                        UpdatingScrollBar = false;
                    }
                });
            }

            // The chart is marked dirty and invalidated whether or not the scroll bar was synced.
            Dirty = true;
            Invalidate();
        }

        #region Gets

        /// <summary>
        /// Delivers the index of the bar of a specific date in the visible bar area.
        /// </summary>
        /// <param name="realIndex"> The index of a date.</param>
        /// <returns> Index of the bar which belongs to the date.</returns>
        public int GetRelativeIndex(int realIndex)
        {
            // FirstBarIndex is added to the index; with FirstBarIndex 100, index 5 becomes 105.
            _ = BottomAxis.DTAxisType;

            var result = default(int);
            result = FirstBarIndex + realIndex;

            return result;
        }

        /// <summary>
        /// This is the inverse of GetRelativeIndex: with FirstBarIndex 100, index 105 becomes 5.
        /// </summary>
        public int GetZeroBasedIndex(int index)
        {
            _ = BottomAxis.DTAxisType;

            var result = default(int);
            result = index - FirstBarIndex;

            return result;
        }

        protected int GetValueIndex(int index)
        {
            // Non-tick axes convert through GetRelativeIndex, while tick axes use the index
            // unchanged.
            if (BottomAxis.DTAxisType != DTAxisType.Ticks)
            {
                return GetRelativeIndex(index);
            }

            return index;
        }

        public double GetRangeStart()
        {
            // Tick axes start at the data's RangeStart date, passed through CalcDateFromPeriods
            // with zero periods when a bar calculator exists. Other axes start at position 0.
            if (BottomAxis.DTAxisType == DTAxisType.Ticks)
            {
                if (MainSecurity.BarCalc != null)
                {
                    return BottomAxis.CalcDateFromPeriods(MainSecurity.ValuesSet.RangeStart, 0);
                }

                return MainSecurity.ValuesSet.RangeStart;
            }

            return 0;
        }

        public double GetRangeEnd()
        {
            var mainSecurity = MainSecurity;

            // Without a security or values set, the range end is 100.
            if (mainSecurity?.ValuesSet == null)
            {
                return 100;
            }

            var valuesSet = mainSecurity.ValuesSet;
            var rangeEnd = valuesSet.RangeEnd;
            // Without a profile, the right margin defaults to 3 bars.
            var barMargin = Profile?.BarMarginToRight ?? 3;

            if (BottomAxis.DTAxisType == DTAxisType.Ticks)
            {
                if (mainSecurity.BarCalc != null)
                {
                    return BottomAxis.CalcDateFromPeriods(rangeEnd, barMargin);
                }

                return rangeEnd;
            }

            // On non-tick axes, the end is the zero-based index of RangeEnd plus the margin:
            // RangeEnd 499, margin 3 and FirstBarIndex 0 give 502.
            return GetZeroBasedIndex((int)rangeEnd + barMargin);
        }
        #endregion Gets

        #region methods

        #region Events

        public void ForceAdjust()
        {
            if (ScrollBar != null)
            {
                // The scroll bar moves to its far right before the chart is rescaled.
                ScrollBar.Value = ScrollBar.Maximum;
            }

            AdjustChart(true);
        }

        public void UpdateFromScroll(object sender, EventArgs e)
        {
            // Events raised while AdjustChart writes the scroll bar are ignored, so the view does
            // not feed back into itself.
            if (UpdatingScrollBar)
            {
                return;
            }

            if (ScrollBar == null)
            {
                return;
            }

            // A thumb past the end is pulled back so the visible width still fits; the window is
            // not changed in this call.
            if (ScrollBar.Value + ScrollBar.LargeChange > ScrollBar.Maximum)
            {
                ScrollBar.Value = ScrollBar.Maximum - ScrollBar.LargeChange;
                return;
            }

            // Manual scrolling leaves snap mode, unless the window reaches the right end below.
            SnapToRightMode = false;

            double min;
            double max;

            if (BottomAxis.DTAxisType == DTAxisType.Ticks)
            {
                if (ScrollBar != null)
                {
                    // On tick axes, min is Value periods after the range start. Max is m_Range
                    // periods later, or one period more for the Daily period.
                    min = BottomAxis.CalcDateFromPeriods(GetRangeStart(), ScrollBar?.Value ?? 0);

                    var range = m_Range;
                    max = Period == Sessions.Period.Daily ? BottomAxis.CalcDateFromPeriods(min, range + 1) : BottomAxis.CalcDateFromPeriods(min, range);
                }
                else
                {
                    max = GetRangeEnd();
                    min = BottomAxis.CalcDateFromPeriods(max, -(m_Range + 1));
                }

                // Both clamps keep the width at m_Range + 1 periods. Reaching the right end
                // restores snap mode if the profile auto-scrolls in real time.
                if (min <= GetRangeStart())
                {
                    min = GetRangeStart();
                    max = BottomAxis.CalcDateFromPeriods(min, m_Range + 1);
                }

                if (max >= GetRangeEnd())
                {
                    max = GetRangeEnd();
                    min = BottomAxis.CalcDateFromPeriods(max, -(m_Range + 1));
                    SnapToRightMode = Profile.AutoScrollInRealTime;
                }
            }
            else
            {
                // On index axes, the scroll value is the left bar position directly, and the
                // window is m_Range bars wide.
                min = ScrollBar.Value;

                max = min + m_Range;
                if (max > GetRangeEnd())
                {
                    max = GetRangeEnd();
                    min = GetRangeEnd() - m_Range;
                    SnapToRightMode = Profile.AutoScrollInRealTime;
                }
            }

            // A zero-width window falls back to the default limits instead of being applied.
            if (min == max)
            {
                SetDefaultMinMax();
            }
            else
            {
                DoSetMinMax(min, max);
            }

            AdjustChart(true);
            Refresh();
        }

        /// <summary>
        /// Adds a new Security to the Chart.
        /// </summary>
        /// <param name="symbol"> The Security.</param>
        /// <param name="period"> The period.</param>
        /// <param name="interval"> The interval.</param>
        /// <param name="band"> </param>
        /// <exception cref="Exception"> if the maximum number of securities are reached.</exception>
        public void AddSecurity(string symbol, Sessions.Period period, int interval, ChartBand band)
        {
            // Up to five securities are allowed; adding a sixth throws.
            if (Securities.Count >= 5)
            {
                throw new Exception("Maximum Number of Securities in a Chart Reached.");
            }

            // The master security must exist before a security indicator is built on
            // Security.MasterValues.
            SecurityManager.CreateMasterSecurity();

            var typ = IndicatorTypeEnum.NotSpecified;
            var security = new SecurityIndicator(this, typ, symbol, period, interval, Security.MasterValues);

            Securities.Add(security);

            UpdateCandleWidth();
            if (IsLive == false)
            {
                // When not live, the name and the visible session mask are applied. Any exception
                // here is ignored, so the security stays added.
                try
                {
                    security.Name = symbol;

                    security.Security.ValuesSet.ChartCalculator.SetSessionTypesVisible(SessionsVisibleMask);
                }
                catch
                {
                }
            }
            else
            {
                if (StrategySecurity == null)
                {
                    BeginUpdate();
                    try
                    {
                    }
                    finally
                    {
                        EndUpdate(true);
                    }
                }
            }

            AdjustChart(true);
            Refresh();
        }
        #endregion Events

        #region Cursor Position

        public void UpdateCursorData(int x, int y)
        {
            CursorData.Update(x, y);
        }

        #endregion Cursor Position

        #region XML Config

        /// <summary>
        /// Restore the Diagram properties from the XML node.
        /// </summary>
        /// <param name="profile"> Diagram Configuration File.</param>
        /// <param name="node"> The node for configuration data that the Diagram has to read.</param>
        /// <param name="loadIndicators"> </param>
        public void LoadFromOptions(string profile, XmlPersistNode node, bool loadIndicators)
        {
            if (node == null)
            {
                return;
            }

            Invalidate();
        }

        /// <summary>
        /// Saves the Diagram to the XML node.
        /// </summary>
        /// <param name="profile"> Diagram Configuration File.</param>
        /// <param name="node"> The node for storing diagram data.</param>
        public void SaveToOptions(string profile, XmlPersistNode node)
        {
            if (node == null)
            {
                return;
            }

            // Only the profile name is written, under the PROFILE key.
            node["PROFILE"] = Profile.Name;
        }

        #endregion XML Config

        public ChartBand GetChartBandByName(string name)
        {
            for (int i = 0; i < ChartBands.Count; i++)
            {
                // Names match case-insensitively through ToUpper in the current culture. The first
                // match in band order is returned, and null is returned when there is none.
                if (name.ToUpper() == ChartBands[i].Name.ToUpper())
                {
                    return ChartBands[i];
                }
            }

            return null;
        }

        public void AdjustChartBounds()
        {
            // The bottom strip holds the axis height, when shown, plus the bottom panel, when
            // visible; the chart fills the area above it. For example, a height of 600 with axis
            // 30 and panel 100 puts chartTop at 470.
            var height = (ShowBottomAxis ? BottomAxis?.MinHeight ?? 0 : 0) + (BottomPanelVisible ? BottomPanelHeight : 0);
            var chartTop = Height - height;

            ChartBounds = ChartRectangle.FromLTRB(0, 0, Width, chartTop);

            if (BottomAxis != null)
            {
                BottomAxis.SetBounds(0, chartTop, Width, height);
                BottomAxis.AxisLine = 0;
            }
        }

        public int MultiObjectCount => ListHitParts.Count;

        public ChartObject MultiObjectByIndex(int index)
        {
            return ListHitParts[index];
        }

        protected int Tolerance => Profile.Tolerance;

        public void ClearPnlCache()
        {
            // Writes take the exclusive lock, so clearing waits for readers in PnlCacheGet to
            // finish.
            _cachePlnLockSlim.EnterWriteLock();

            try
            {
                CachedPnlData.Clear();
            }
            finally
            {
                _cachePlnLockSlim.ExitWriteLock();
            }
        }

        /// <summary>
        /// The cache is keyed by a double value. A miss returns an empty string, which cannot be
        /// told apart from a cached empty text.
        /// </summary>
        public string PnlCacheGet(double key)
        {
            _cachePlnLockSlim.EnterReadLock();
            try
            {
                if (CachedPnlData.TryGetValue(key, out var result))
                {
                    return result;
                }
            }
            finally
            {
                _cachePlnLockSlim.ExitReadLock();
            }

            return string.Empty;
        }

        public void PnlCacheSet(double value, string text)
        {
            _cachePlnLockSlim.EnterWriteLock();

            try
            {
                // Setting an existing key replaces its text.
                CachedPnlData[value] = text;
            }
            finally
            {
                _cachePlnLockSlim.ExitWriteLock();
            }
        }

        public List<IPositionOnChart> GetPositions()
        {
            // A new list is returned, so callers can change it without altering Positions.
            var result = new List<IPositionOnChart>();
            for (int i = 0; i < Positions.Count; i++)
            {
                var position = Positions[i];
                result.Add(position);
            }

            return result;
        }

        public bool ValidateObjectName(ChartObject chartObject, string name)
        {
            // Only another object with the same type name and a case-insensitive (invariant
            // culture) equal name makes the name invalid. The lock on AllChartControls serialises
            // this check with other code that locks the same object.
            lock (AllChartControls)
            {
                for (int i = 0; i < Objects.Count; i++)
                {
                    var obj = Objects[i];
                    if (obj != chartObject && obj.ObjectTypeName == chartObject.ObjectTypeName && string.Equals(obj.Name, name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChange([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName fills in the calling property's name when none is given.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void RaiseOpenProperties()
        {
            PropertiesDialogRequest?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseOpenProperties(ChartObject chartObject)
        {
            var args = new ChartObjectEventArgs(chartObject);
            // This overload carries the object in ChartObjectEventArgs; the parameterless one
            // sends EventArgs.Empty.
            PropertiesDialogRequest?.Invoke(this, args);
        }

        #endregion INotifyPropertyChanged

        public void ChangeIndicatorsVisibility(bool visible)
        {
            foreach (var indicator in Indicators)
            {
                // Inactive indicators are skipped by AdjustChart's min and max gathering.
                indicator.Active = visible;
            }
        }

        private void ZoomToRectangle(ChartRectangle rectangle)
        {
            // Empty rectangles throw, while rectangles under 50 pixels wide or 25 pixels high are
            // ignored without a change.
            if (rectangle.IsEmpty)
            {
                throw new ArgumentException("Rectangle cannot be empty");
            }

            if (rectangle.Size.IsEmpty)
            {
                throw new ArgumentException("Rectangle size cannot be empty.");
            }

            if (rectangle.Width < 50)
            {
                return;
            }

            if (rectangle.Height < 25)
            {
                return;
            }

            var start = BottomAxis.CalcXPosPoint(rectangle.Left);
            var end = BottomAxis.CalcXPosPoint(rectangle.Right);

            // A selection narrower than 30 periods is widened by moving its start back to 30
            // periods before the end.
            if (BottomAxis.GetPeriodsInRange(start, end) < 30)
            {
                start = BottomAxis.CalcDateFromPeriods(end, -30);
            }

            // With vertical auto zoom locked, only the horizontal window changes, through the
            // normal SetMinMax path.
            if (Profile.AllAttributes.LockVerticalAutoZoom.Value)
            {
                SetMinMax(start, end);
                return;
            }

            BottomAxis.SetAxisMinMax(start, end, true);
            UpdateContext();

            // Vertical zoom applies only when the rectangle lies inside the price band. Each
            // distinct axis there is set once, with the value at the rectangle's bottom as its
            // minimum and the value at its top as its maximum.
            if (BandPrice.ChartBounds.Contains(rectangle))
            {
                var axisList = new List<ChartAxis>();

                foreach (var indicator in BandPrice.Indicators)
                {
                    var axis = indicator.ChartAxis;
                    if (axis == null || axisList.Contains(axis))
                    {
                        continue;
                    }

                    axisList.Add(axis);

                    var min = axis.CalcYPosPoint(rectangle.Top);
                    var max = axis.CalcYPosPoint(rectangle.Bottom);
                    axis.SetAxisMinMax(max, min, true);
                }
            }

            ResetBarWidth();
            AdjustChart(true);
        }

        public void UnlockVerticalAutoZoom()
        {
            Profile.AllAttributes.LockVerticalAutoZoom.Value = false;
        }

        public void LockVerticalAutoZoom()
        {
            Profile.AllAttributes.LockVerticalAutoZoom.Value = true;
            // Locking also resets zoom and pan through ResetZoomAndPan(false).
            ResetZoomAndPan(false);
        }

        internal bool HasSeriesDrawRange => _seriesDrawFirst.HasValue || _seriesDrawLast.HasValue;

        /// <summary>
        /// Narrows first and last to the active series draw range. It returns false and leaves them
        /// untouched when no range is set; either bound may be set alone.
        /// </summary>
        internal bool TryConstrainSeriesDrawRange(ref int first, ref int last)
        {
            if (!HasSeriesDrawRange)
            {
                return false;
            }

            if (_seriesDrawFirst.HasValue)
            {
                var seriesFirst = _seriesDrawFirst.GetValueOrDefault();
                first = Math.Max(first, seriesFirst);
            }

            if (_seriesDrawLast.HasValue)
            {
                var seriesLast = _seriesDrawLast.GetValueOrDefault();
                last = Math.Min(last, seriesLast);
            }

            return true;
        }

        /// <summary>
        /// Sets both bounds and returns a scope that clears them when disposed. Disposing does not
        /// restore earlier values, so nested scopes end with no range.
        /// </summary>
        private UsingScope BeginSeriesDrawRange(int? first, int? lastInclusive)
        {
            _seriesDrawFirst = first;
            _seriesDrawLast = lastInclusive;

            return new UsingScope(() =>
            {
                _seriesDrawFirst = null;
                _seriesDrawLast = null;
            });
        }

        private ChartSizeF ChartingAppNameSizeF => Canvas.MeasureString(ChartControlConsts.ChartingAppName, FontItemType.Chart);

        private ChartSizeF ChartingCopyrightF => Canvas.MeasureString(ChartControlConsts.ChartingCopyright, FontItemType.Chart);

        public void Refresh()
        {
            // Redraw requests within 30 ms of the last redraw are dropped, not deferred.
            if (DateTime.UtcNow.Subtract(LastRedraw).TotalMilliseconds < 30)
            {
                return;
            }

            Invalidate();
        }

        /// <summary>
        /// Draws markers for the visible high and low prices in the first band.
        /// </summary>
        private void DrawVisibleHighLowPrices()
        {
            if (!ShowHighLowVisiblePrices || !VisibleHighLowPrices.IsValid())
            {
                return;
            }

            var penWeight = GlobalSettings.Get(GlobalParameter.VisibleHighLowConnectorPenWeight, 1);
            var band = ChartBands[0];

            void DrawMarker(int xPos, double value, bool direction)
            {
                // An X of -999999 means there is no position, and the marker is skipped.
                if (xPos == -999999)
                {
                    return;
                }

                if (band.Axis == null)
                {
                    return;
                }

                var text = band.Axis.LabelValue(value, 0);
                var yPos = band.Axis.CalcChartYPosValue(value);

                var textSize = Canvas.MeasureString(text, _visibleHighLowPricesFont);

                var bandRect = band.ChartBounds;
                if (!bandRect.Contains(xPos, yPos))
                {
                    return;
                }

                float x;
                float xr;
                // The label goes 22 pixels to the left of the point in the right half of the band,
                // otherwise 22 pixels to its right. The connector ends at the label edge nearer
                // the point.
                if ((bandRect.Right / 2) < xPos)
                {
                    x = xPos - 22 - textSize.Width;
                    xr = x + textSize.Width;
                }
                else
                {
                    x = xPos + 22;
                    xr = x;
                }

                // The high is labelled above its point and the low below it, 8 pixels away. If the
                // label does not fit in the band there, the opposite side is tried. If neither
                // fits, only the dot is drawn.
                var offset = direction ? 8 : -8;
                var y = yPos - (direction ? 0 : textSize.Height) + offset;
                var showConnector = bandRect.Contains(new ChartRectangle((int)x, (int)y, (int)textSize.Width, (int)textSize.Height));

                if (!showConnector)
                {
                    offset = !direction ? 8 : -8;
                    y = yPos - (!direction ? 0 : textSize.Height) + offset;
                    showConnector = bandRect.Contains(new ChartRectangle((int)x, (int)y, (int)textSize.Width, (int)textSize.Height));
                }

                var color = direction ? _visibleLowPriceColor : _visibleHighPriceColor;

                // Containment is checked in chart coordinates, then Y is shifted relative to the
                // band's top for drawing inside the band's scope.
                yPos -= bandRect.Top;
                y -= bandRect.Top;

                // A 6-pixel background dot under a 4-pixel coloured dot gives the marker a ring.
                Canvas.DrawFilledEllipse(xPos, yPos, 6, 6, ChartColor.ChartBackground);
                Canvas.DrawFilledEllipse(xPos, yPos, 4, 4, color);

                if (!showConnector)
                {
                    return;
                }

                Canvas.DrawLine(xPos, yPos, (int)xr, yPos + offset, color, penWeight);
                Canvas.TextOut(_visibleHighLowPricesFont, (int)x, (int)y, text, color);

                // The label area is recorded as taken, so other drawing can avoid it.
                _rectangles.AddTakenArea(new ChartRectangleF(x, y, textSize.Width, textSize.Height));
            }

            using (band.EnterDrawingScope(Canvas))
            {
                DrawMarker(VisibleHighLowPrices.HighXPos, VisibleHighLowPrices.HighPrice, false);
                DrawMarker(VisibleHighLowPrices.LowXPos, VisibleHighLowPrices.LowPrice, true);
            }
        }

        private void DrawAllAxis()
        {
            if (!_AxisVisible)
            {
                return;
            }

            BeforeDrawAxes?.Invoke(this, EventArgs.Empty);

            // The bottom axis is drawn before any band axis.
            BottomAxis.Draw(Canvas);

            ChartBand previousActiveBand = null;
            CrossHairYAxis = null;

            for (int i = 0; i < ChartBands.Count; i++)
            {
                var band = ChartBands[i];

                if (!band.CanRender())
                {
                    continue;
                }

                BottomAxis.DrawInChartBand(band);

                // Bands without indicators are made inactive and dropped from the Previous/Next
                // chain. The active bands are linked in list order.
                if (band.Indicators.Count <= 0)
                {
                    band.Previous = null;
                    band.Next = null;
                    band.Active = false;

                    continue;
                }

                band.Active = true;
                band.Previous = previousActiveBand;
                if (previousActiveBand != null)
                {
                    previousActiveBand.Next = band;
                }

                previousActiveBand = band;

                // Band bounds follow the axis bounds, so they are valid only after this pass.
                band.SetBounds(band.Axis.Left, band.Axis.Top, band.Axis.Width, band.Axis.Height);

                if (band.Axis.BandOwner == null)
                {
                    band.Axis.BandOwner = band;
                }

                band.Axis.Draw(Canvas);

                band.BoundaryLine = band.Axis.Top + band.Axis.Height;

                // The crosshair uses the axis of the band whose vertical span strictly contains
                // the cursor's Y.
                if (CursorData.Y > band.Axis.Top && CursorData.Y < band.BoundaryLine)
                {
                    CrossHairYAxis = band.Axis;
                }

                DrawBandBorders(band);
            }

            AfterDrawAxes?.Invoke(this, EventArgs.Empty);
        }

        private void DrawBandBorders(ChartBand band)
        {
            if (!ShowBandAndTitleBorders)
            {
                return;
            }

            var borderColor = GlobalSettings.Get(GlobalParameter.ChartTitleLineColor, ChartColor.ChartTextOverlay);
            var pw = Profile.PenWeight(ChartStylesType.ChartBandLine);
            var style = Profile.Style(ChartStylesType.ChartBandLine);

            // Lines are drawn at the band's outer top, chart top, outer bottom and the previous
            // active band's boundary line.
            Canvas.DrawLine(ChartBounds.Left, band.AllBounds.Top, Width, band.AllBounds.Top, borderColor, pw, style);
            Canvas.DrawLine(ChartBounds.Left, band.ChartBounds.Top, Width, band.ChartBounds.Top, borderColor, pw, style);

            Canvas.DrawLine(ChartBounds.Left, band.AllBounds.Bottom, Width, band.AllBounds.Bottom, borderColor, pw, style);

            if (band.Previous != null)
            {
                Canvas.DrawLine(ChartBounds.Left, band.Previous.BoundaryLine, Width, band.Previous.BoundaryLine, borderColor, pw, style);
            }
        }

        private void DrawAllSeries()
        {
            BeforeDrawSeries?.Invoke(this, EventArgs.Empty);

            for (int i = 0; i < ChartBands.Count; i++)
            {
                var band = ChartBands[i];

                if (!band.CanRender())
                {
                    continue;
                }

                // Each band's bounds are reset to its chart bounds before its series are drawn.
                band.SetBounds(band.ChartBounds);
                band.Draw(Canvas);
            }

            AfterDrawSeries?.Invoke(this, EventArgs.Empty);
        }

        private static bool IsOutsideAxis(ChartAxis axis, int y)
        {
            // A Y exactly on the axis top or bottom edge counts as outside.
            return y <= axis.Top || y >= axis.Top + axis.Height;
        }

        #endregion methods
    }
}
