/*
 * Draws one frame of the chart and the labels on its price axes. DoSideIndicator and
 * DoSideIndicatorByCoordinate do not draw their labels; they queue them in _sideIndicators.
 * FlushSideIndicators later draws the queue, either overlapped or stacked by priority, then clears
 * it and draws the remaining-candle-time label under the y recorded by NotePriceAxisHighlight.
 * Draw with ChartDrawLayer.All runs the whole sequence in one pass, while the Settled, Live and
 * Pointer layers split it up; labels queued by the Live layer are drawn only when the Pointer
 * layer flushes them. Canvas is set only while a draw runs and is nulled afterwards.
 */
using CybeVio.ChartControl.Renderer;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using BaseUtils;
using CybeVio.ChartControl.ChartRenderer;

using CybeVio.Configuration;
using CybeVio.Extensions;
using CybeVio.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.BaseClasses.Classes;
using RalvoLio.BaseClasses.Enums;
using RalvoLio.BaseClasses.Extensions;
using RalvoLio.Models.Enums;

namespace CybeVio.ChartControl
{
    /// <summary>
    /// The main model class for the pro-chart.
    /// </summary>
    public partial class ChartModel : IDisposable, INotifyPropertyChanged
    {
        #region Side Indicator

        /// <summary>
        /// Toggle both indicator text and value to the right side of Chart.
        /// </summary>
        public (int x, int y)? DoSideIndicator(ChartAxis axis, double value, ChartColor color, bool includePnl = false, IndicatorPriority priority = IndicatorPriority.None, bool useRefPrice = true)
        {
            // Converts the price to a pixel y on this axis.
            var yPos = axis.CalcChartYPosValue(value);
            // The bounds are strict, so a value landing exactly on the axis top or bottom edge is
            // dropped too. The null return also tells the bid, ask and current-price callers to
            // skip their horizontal line.
            if (yPos <= axis.Top || yPos >= axis.Top + axis.Height)
            {
                return null;
            }

            // Integer division centres the label on yPos; e.g. TextHeight 13 gives 6, so the rect
            // spans yPos-6 to yPos+6.
            var halfTextHeight = axis.TextHeight / 2;

            ChartRectangle rect;

            var priceText = axis.LabelValue(value);

            // PnL text is only requested when includePnl is set; otherwise it stays null and the
            // price-only branches below are taken.
            var pnlText = includePnl ? axis.GetPnlText(value, false, useRefPrice) : null;

            ChartSizeF textSize;
            // An effectively unlimited layout size, so the axis-font measurements below are not
            // constrained.
            var freeSize = new ChartSizeF(int.MaxValue, int.MaxValue);
            string text;
            // With proportional labels, price and PnL are joined with four spaces and measured as
            // one string in the chart font. With mono labels and PnL, the queued text separates
            // the two with U+001F. Its width is then the second-column offset plus the PnL width,
            // rather than a measurement of the joined string.
            if (!UseMonoAxisLabels)
            {
                text = string.IsNullOrWhiteSpace(pnlText)
                    ? priceText
                    : priceText + "    " + pnlText;
                textSize = Canvas.MeasureString(text, FontItemType.Chart);
            }
            else if (string.IsNullOrWhiteSpace(pnlText))
            {
                text = priceText;
                textSize = Canvas.MeasureString(priceText, FontItemType.Axis, freeSize);
            }
            else
            {
                text = priceText + "\u001F" + pnlText;
                var priceSize = Canvas.MeasureString(priceText, FontItemType.Axis, freeSize);
                var pnlSize = Canvas.MeasureString(pnlText!, FontItemType.Axis, freeSize);
                var colGap = ChartAxis.SecondColumnOffset(priceSize.Width, pnlText);
                textSize = new ChartSizeF(
                    colGap + pnlSize.Width,
                    Math.Max(priceSize.Height, pnlSize.Height));
            }
            // Six pixels of horizontal padding; DoSideIndicatorByCoordinate and the countdown
            // label pad by five instead.
            textSize.Width += 6;
            var top = yPos - halfTextHeight;
            var bottom = yPos + halfTextHeight;

            // Placement with a band axis and ShowSideAxis: mono labels are right-aligned 2 px
            // inside the axis right edge, e.g. Right 800 and width 60 give 738..798. Other labels
            // start at the axis left edge. Without an axis, labels are right-aligned against the
            // chart's right edge.
            var bounds = axis.BandOwner?.AxisBounds;
            if (bounds is { } b && ShowSideAxis)
            {
                if (UseMonoAxisLabels)
                {
                    var monoRight = b.Right - 2;
                    var monoW = (int)textSize.Width;
                    rect = ChartRectangle.FromLTRB(monoRight - monoW, top, monoRight, bottom);
                }
                else
                {
                    rect = ChartRectangle.FromLTRB(b.Left, top, b.Left + (int)textSize.Width, bottom);
                }
            }
            else
            {
                rect = ChartRectangle.FromLTRB(ChartBounds.Right - (int)textSize.Width, top, ChartBounds.Right, bottom);
            }

            // Queued, not drawn. The tuple is axis, text, y, rect, draw offset 3, colour and
            // priority, and FlushSideIndicators sorts on the third item, y.
            _sideIndicators.Add((axis, text, yPos, rect, 3, color, priority));

            // The label's left edge is returned so callers can end their price line where the
            // label starts.
            return (rect.X, yPos);
        }

        /// <summary>
        /// Takes a ready pixel y and preformatted text instead of a price. Unlike DoSideIndicator,
        /// it ignores ShowSideAxis, measures with the mono axis font when mono labels are on, and
        /// pads by 5.
        /// </summary>
        private void DoSideIndicatorByCoordinate(ChartAxis axis, int sideIndicatorY, ChartColor color, string sideIndicatorText, IndicatorPriority priority = IndicatorPriority.None)
        {
            if (IsOutsideAxis(axis, sideIndicatorY))
            {
                return;
            }

            var halfTextHeight = axis.TextHeight / 2;

            ChartRectangle rect;

            var indicatorTextSize = Canvas.MeasureString(sideIndicatorText, UseMonoAxisLabels ? FontItemType.AxisMono : FontItemType.Axis);
            indicatorTextSize.Width += 5;
            var top = sideIndicatorY - halfTextHeight;
            var bottom = sideIndicatorY + halfTextHeight;

            var bounds = axis.BandOwner?.AxisBounds;
            if (bounds is { } b)
            {
                if (UseMonoAxisLabels)
                {
                    var monoRight = b.Right - 2;
                    var monoW = (int)indicatorTextSize.Width;
                    rect = ChartRectangle.FromLTRB(monoRight - monoW, top, monoRight, bottom);
                }
                else
                {
                    rect = ChartRectangle.FromLTRB(b.Left, top, b.Left + (int)indicatorTextSize.Width, bottom);
                }
            }
            else
            {
                rect = ChartRectangle.FromLTRB(ChartBounds.Right - (int)indicatorTextSize.Width, top, ChartBounds.Right, bottom);
            }

            _sideIndicators.Add((axis, sideIndicatorText, sideIndicatorY, rect, 3, color, priority));
        }

        /// <summary>
        /// Queues labels for every indicator's visible static lines and series, then each band's
        /// current, bid and ask prices. It raises OnCurrentPriceChange when a band's close differs
        /// from the cached _price. Nothing is drawn here except the optional price lines.
        /// </summary>
        private void DrawAllSideIndicators()
        {
            if (!Profile.ShowSideIndicators) return;

            foreach (var indicator in Indicators)
            {
                indicator.ChartAxis.CalcIncrement();

                var lastStaticLineItemIndex = indicator.StaticLinesCount;
                // A static line is skipped if it is hidden, has its last-value marker off, or
                // belongs to an inactive indicator.
                for (var j = 0; j < lastStaticLineItemIndex; j++)
                {
                    var item = indicator.StaticLines(j);
                    if (!item.Visible || !item.ShowLastIndicator || !indicator.Active)
                    {
                        continue;
                    }

                    DoSideIndicator(indicator.ChartAxis, item.Value, item.Color);
                }

                // Every indicator's series is read at the main indicator's last index, not at the
                // indicator's own LastIndex.
                var lastIndicatorIndex = MainIndicator.LastIndex;
                for (var j = 0; j < indicator.SeriesCnt; j++)
                {
                    var series = indicator.Series(j);
                    if (!series.Visible || !series.ShowLastIndicator || !indicator.Active)
                    {
                        continue;
                    }

                    DoSideIndicator(indicator.ChartAxis, indicator.SeriesValues(j)[lastIndicatorIndex], series.Color);
                }
            }

            foreach (var band in ChartBands)
            {
                // Null bands and bands without a security indicator queue nothing and cannot raise
                // the price event.
                if (band?.SecurityIndicator == null)
                {
                    continue;
                }

                ChartIndicator indicator = band.SecurityIndicator;
                var currentIdx = indicator.LastIndex;
                // All three price labels are queued with Important priority, so they share one
                // priority group when the queue is flushed.
                TryDrawCurrentPrice(band, indicator, currentIdx);
                TryDrawBidPrice(band, indicator, currentIdx);
                TryDrawAskPrice(band, indicator, currentIdx);

                var closeValue = indicator.CloseValue(currentIdx);
                // _price holds the last close seen. The event fires only on a change, and an
                // invalid close updates the cache silently without firing.
                if (_price != closeValue)
                {
                    if (closeValue.IsPriceValid())
                    {
                        decimal price;
                        try
                        {
                            // Convert.ToDecimal throws OverflowException for NaN, infinities and
                            // doubles beyond the decimal range. The catch then moves to the next
                            // band without updating _price, so the same value is tried again on
                            // the next draw.
                            price = Convert.ToDecimal(closeValue);
                        }
                        catch (Exception)
                        {
                            continue;
                        }

                        // The event always carries MainSecurity's symbol, whichever band produced
                        // the close.
                        OnCurrentPriceChange?.Invoke(this, new SymbolPrice(MainSecurity.Symbol, price));
                    }

                    _price = closeValue;
                }
            }
        }

        /// <summary>
        /// Queues the bid label, including PnL unless the mode is OffAxis. Only when that label is
        /// on screen does it draw the bid line straight away.
        /// </summary>
        private void TryDrawBidPrice(ChartBand band, ChartIndicator indicator, int currentIdx)
        {
            if (!Profile.AllAttributes.BidPriceShowIndicator.Value) return;

            var value = indicator.BidValue(currentIdx);
            var color = (ChartColor)Profile.AllAttributes.BidPriceColor.Value;

            var xy = DoSideIndicator(
                indicator.ChartAxis, value, color, ShowPnlOnPriceAxis != ShowPnlMode.OffAxis, priority: IndicatorPriority.Important);
            if (xy is null) return;

            var (x, y) = xy.Value;

            if (!Profile.AllAttributes.BidPriceShowLine.Value) return;

            var style = Profile.AllAttributes.BidPriceLineStyle.Value;
            var weight = Profile.AllAttributes.BidPriceLineWeight.Value;

            // The line runs from the band's left edge to the label's left edge, capped at the
            // band's right edge; e.g. band right 700 and label x 710 end the line at 700.
            Canvas.DrawLine(band.ChartBounds.X, y, Math.Min(band.ChartBounds.Right, x), y, color, (int)weight, style);
        }

        private void TryDrawAskPrice(ChartBand band, ChartIndicator indicator, int currentIdx)
        {
            if (!Profile.AllAttributes.AskPriceShowIndicator.Value) return;

            var value = indicator.AskValue(currentIdx);
            var color = (ChartColor)Profile.AllAttributes.AskPriceColor.Value;

            var xy = DoSideIndicator(
                indicator.ChartAxis, value, color, ShowPnlOnPriceAxis != ShowPnlMode.OffAxis, priority: IndicatorPriority.Important);
            if (xy is null) return;

            var (x, y) = xy.Value;

            if (!Profile.AllAttributes.AskPriceShowLine.Value) return;

            var style = Profile.AllAttributes.AskPriceLineStyle.Value;
            var weight = Profile.AllAttributes.AskPriceLineWeight.Value;

            Canvas.DrawLine(band.ChartBounds.X, y, Math.Min(band.ChartBounds.Right, x), y, color, (int)weight, style);
        }

        /// <summary>
        /// Same as the bid and ask helpers, but the line is optional rather than a return
        /// condition. It then records the price band's current price as the anchor for the
        /// countdown label.
        /// </summary>
        private void TryDrawCurrentPrice(ChartBand band, ChartIndicator indicator, int currentIdx)
        {
            if (!Profile.AllAttributes.CurrentPriceShowIndicator.Value) return;

            var value = indicator.CloseValue(currentIdx);
            var color = (ChartColor)Profile.AllAttributes.CurrentPriceColor.Value;

            var xy = DoSideIndicator(
                indicator.ChartAxis, value, color, ShowPnlOnPriceAxis != ShowPnlMode.OffAxis, priority: IndicatorPriority.Important);
            if (xy is null) return;

            var (x, y) = xy.Value;

            if (Profile.AllAttributes.CurrentPriceShowLine.Value)
            {
                var style = Profile.AllAttributes.CurrentPriceLineStyle.Value;
                var weight = Profile.AllAttributes.CurrentPriceLineWeight.Value;

                Canvas.DrawLine(band.ChartBounds.X, y, Math.Min(band.ChartBounds.Right, x), y, color, (int)weight, style);
            }

            if (ReferenceEquals(band, BandPrice))
            {
                // isCursor is false, so this does not replace a highlight already noted earlier in
                // the same frame.
                NotePriceAxisHighlight(indicator.ChartAxis, y, false);
            }
        }

        private void FlushSideIndicators()
        {
            // Sorting by pixel y means each priority group is handled from the top of the chart
            // down.
            var sideIndicatorsOrdered = _sideIndicators
                .OrderBy(x => x.Item3)
                .ToList();

            // Entries whose priority is missing from _indicatorPriorities are never drawn. Later
            // priority groups are enqueued, and therefore painted, after earlier ones. Only
            // OrderMark labels are moved to avoid overlap; all other labels keep their queued
            // rect.
            void StackSideIndicators()
            {
                // The global margin serves both as the tolerance when testing for overlap and as
                // the gap left after moving a label.
                var IndicatorBoundsMargin = GlobalSettings.Get<int>(GlobalParameter.PriceAxisLabelMargin);

                var drawStack = new Queue<(string text, int yPos, ChartRectangle bounds, int margin, ChartColor color)>();

                foreach (var priority in _indicatorPriorities)
                {
                    foreach (var (axis, sideIndicatorText, yPos, textRect, indicatorsOffset, chartColor, indPriority) in sideIndicatorsOrdered)
                    {
                        if (indPriority != priority)
                        {
                            continue;
                        }

                        var indicatorTextRect = textRect;

                        switch (priority)
                        {
                            case IndicatorPriority.OrderMark:
                                {
                                    ChartRectangle rectUp;
                                    var rectDown = new ChartRectangle(indicatorTextRect);

                                    // Each pass pushes rectDown just below every already-placed
                                    // rect it touches; e.g. placed bottom 120, rectDown top 112
                                    // and margin 2 give dist 10, so the new top is 122. Moving
                                    // down fails as soon as the colliding label belongs to a lower
                                    // price. Passes repeat until a whole pass moves nothing.
                                    bool FindEmptySpotDown()
                                    {
                                        var dist = 0;
                                        foreach (var (_, lastYPos, drawedRect, _, _) in drawStack)
                                        {
                                            if (rectDown.IntersectsWith(drawedRect, IndicatorBoundsMargin, IndicatorBoundsMargin))
                                            {
                                                dist = drawedRect.Bottom - rectDown.Top + IndicatorBoundsMargin;
                                                rectDown.Offset(0, dist);

                                                if (yPos < lastYPos)
                                                {
                                                    return false;
                                                }
                                            }
                                        }

                                        if (dist == 0)
                                        {
                                            return true;
                                        }

                                        return FindEmptySpotDown();
                                    }

                                    // The mirror of FindEmptySpotDown. It lifts rectUp above
                                    // colliding rects and stops when the collider belongs to a
                                    // higher price.
                                    bool FindEmptySpotUp()
                                    {
                                        var dist = 0;
                                        foreach (var (_, lastYPos, drawedRect, _, _) in drawStack)
                                        {
                                            if (rectUp.IntersectsWith(drawedRect, IndicatorBoundsMargin, IndicatorBoundsMargin))
                                            {
                                                dist = drawedRect.Top - rectUp.Bottom - IndicatorBoundsMargin;
                                                rectUp.Offset(0, dist);

                                                if (yPos > lastYPos)
                                                {
                                                    return false;
                                                }
                                            }
                                        }

                                        if (dist == 0)
                                        {
                                            return true;
                                        }

                                        return FindEmptySpotUp();
                                    }

                                    // Moving down is preferred. If that fails, the search restarts
                                    // from the original rect going up, and the upward result is
                                    // used whatever that search returns.
                                    if (FindEmptySpotDown())
                                    {
                                        indicatorTextRect.MoveTo(rectDown);
                                    }
                                    else
                                    {
                                        rectUp = new ChartRectangle(indicatorTextRect);
                                        FindEmptySpotUp();
                                        indicatorTextRect.MoveTo(rectUp);
                                    }

                                    break;
                                }

                            case IndicatorPriority.None:
                            case IndicatorPriority.Important:
                            default:
                                break;
                        }

                        // The test uses the moved rect's top edge, so a label pushed off the axis
                        // is dropped rather than drawn.
                        if (IsOutsideAxis(axis, indicatorTextRect.Y))
                        {
                            continue;
                        }

                        drawStack.Enqueue((sideIndicatorText, yPos, indicatorTextRect, indicatorsOffset, chartColor));
                    }
                }

                // Drawing follows enqueue order, which is by priority group and then by y within
                // each group.
                foreach (var (t, _, rect, o, c) in drawStack)
                {
                    Canvas.DrawSideIndicator(t, rect, o, c);
                }
            }

            // Draws every label at its queued rect, grouped in priority order, so later groups
            // simply paint over earlier ones.
            void OverlapSideIndicators()
            {
                foreach (var pr in _indicatorPriorities)
                {
                    foreach (var (_, sideIndicatorText, _, indicatorTextRect, indicatorsOffset, chartColor, priority) in sideIndicatorsOrdered)
                    {
                        if (priority != pr) continue;
                        Canvas.DrawSideIndicator(sideIndicatorText, indicatorTextRect, indicatorsOffset, chartColor);
                    }
                }
            }

            if (Profile.AllAttributes.PriceLabelOverlapping.Value)
            {
                OverlapSideIndicators();
            }
            else
            {
                StackSideIndicators();
            }
            // Clearing the queue here keeps labels from carrying into the next frame. The
            // countdown is drawn last so it sits on top of the labels.
            _sideIndicators.Clear();

            DrawRemainingTimeOnPriceAxis();
        }
        #endregion

        private void DrawTitleVerticalBar(int left, int top)
        {
            // A 1 px vertical bar the height of a title line, starting at the given point.
            Canvas.DrawLine(left, top, left, top + TitleTextHeight, ChartColor.ChartTextOverlay, 1, PenStyle.Solid);
        }

        private void AddTitles()
        {
            // Titles are added only for bands that can render, and not at all when band titles are
            // off. DrawTitles applies the same tests, so the two calls cover the same bands.
            if (BandTitleVisibility == ChartBandTitleVisibility.Off)
            {
                return;
            }

            foreach (var band in ChartBands)
            {
                if (band.CanRender())
                {
                    band.Title.AddTitles();
                }
            }
        }

        private void DrawTitles()
        {
            if (BandTitleVisibility == ChartBandTitleVisibility.Off)
            {
                return;
            }

            foreach (var band in ChartBands)
            {
                if (band.CanRender())
                {
                    band.Title.Draw();
                }
            }
        }

        #region Remaining Time In Candle / Countdown
        /// <summary>
        /// Null means no countdown. That covers no control, a default current time, any period
        /// other than minutes or seconds, and every session type named in the switch. The last
        /// group returns default, which for TimeSpan? is also null.
        /// </summary>
        private TimeSpan? GetRemainingTimeInCandle()
        {
            if (Control == null)
            {
                return null;
            }

            if (Control.SessionTimeData.CurrentTime == Sessions.SessionTimeData.Default.CurrentTime)
            {
                return null;
            }

            try
            {
                TimeSpan duration;
                switch (Period)
                {
                    case Sessions.Period.Minute:
                        duration = TimeSpan.FromMinutes(Interval);
                        break;
                    case Sessions.Period.Second:
                        duration = TimeSpan.FromSeconds(Interval);
                        break;
                    default:
                        return null;
                }

                switch (Control.SessionTimeData.CurrentSession)
                {
                    case Sessions.SessionType.PreMarket:
                    case Sessions.SessionType.Regular:
                    case Sessions.SessionType.PostMarket:
                    case Sessions.SessionType.Contingency:
                    case Sessions.SessionType.Overnight:
                    case Sessions.SessionType.OutsideRTH:
                    case Sessions.SessionType.UnsafeForChart:
                        return null;
                    case Sessions.SessionType.Holiday:
                    case Sessions.SessionType.NonBusinessDay:
                    case Sessions.SessionType.ShortBusinessDay:
                        return default;
                }

                // With no bar time loaded, the countdown is zero.
                if (MainSecurity.ValuesSet.LastDateTime == Sessions.Scheduling.DefaultSchedule.FarPastOATime) return TimeSpan.Zero;
                DateTime nextBar = DateTime.FromOADate(MainSecurity.ValuesSet.LastDateTime);
                var now = Control.SessionTimeData.CurrentTime;

                // Steps forward from the last bar's time by whole bar durations until it reaches
                // the present; e.g. last bar 10:00, 5-minute bars and now 10:12:30 give 10:15 and
                // 2:30 remaining. If now falls exactly on a boundary, the result is zero.
                while (nextBar < now)
                {
                    nextBar = nextBar.Add(duration);
                }

                TimeSpan rem = nextBar - Control.SessionTimeData.CurrentTime;
                // A negative remainder is clamped to zero.
                if (rem.Ticks < 0 || rem.Hours > 24) rem = TimeSpan.Zero;

                return rem;
            }
            catch
            {
                // Any failure gives zero rather than null, so a label is still shown.
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Returns null when there is no countdown, otherwise the text in the humanized or the
        /// short time format.
        /// </summary>
        public string GetRemainingTimeInCandlePresentation()
        {
            var remaining = GetRemainingTimeInCandle();
            if (!remaining.HasValue)
            {
                return null;
            }

            if (RemainingCandleTimeFlavor == RemainingCandleTimeFlavor.Humanized)
            {
                return remaining.Value.ToHumanizedFormat("h", "m", "s", " ");
            }

            return remaining.Value.ToShortTimeFormat();
        }

        /// <summary>
        /// Records the axis and y under which the countdown is drawn; nothing is recorded unless
        /// the countdown location is the price axis. Non-cursor calls never replace an existing
        /// highlight, while cursor calls always do. The highlight is cleared at the start of each
        /// full draw and after each countdown attempt.
        /// </summary>
        public void NotePriceAxisHighlight(ChartAxis axis, int y, bool isCursor)
        {
            if (RemainingCandleTimeLocation != RemainingCandleTimeLocation.OnPriceAxis)
            {
                return;
            }

            if (axis == null)
            {
                return;
            }

            if (!isCursor && _hasPriceHighlight)
            {
                return;
            }

            _priceHighlightAxis = axis;
            _priceHighlightY = y;
            _hasPriceHighlight = true;
        }

        private void ClearPriceAxisHighlight()
        {
            _priceHighlightAxis = null;
            _priceHighlightY = 0;
            _hasPriceHighlight = false;
        }

        /// <summary>
        /// Draws the countdown once per flush. The finally block clears the highlight even when
        /// drawing is skipped, so a stale y cannot be reused.
        /// </summary>
        private void DrawRemainingTimeOnPriceAxis()
        {
            try
            {
                if (RemainingCandleTimeLocation != RemainingCandleTimeLocation.OnPriceAxis)
                {
                    return;
                }

                if (!_hasPriceHighlight || _priceHighlightAxis == null)
                {
                    return;
                }

                var text = GetRemainingTimeInCandlePresentation();
                if (string.IsNullOrEmpty(text))
                {
                    return;
                }

                var axis = _priceHighlightAxis;
                // Guards against a zero text height.
                var textHeight = Math.Max(axis.TextHeight, 1);
                var halfTextHeight = textHeight / 2;

                // Anchored below the live price's y (top = price_y + half_text_height).
                var top = _priceHighlightY + halfTextHeight;
                var bottom = top + textHeight;
                // Vertical centre of the countdown label, tested against the axis; e.g. y 200 and
                // height 13 give top 206, bottom 219 and centre 212.
                var priceY = top + halfTextHeight;
                if (IsOutsideAxis(axis, priceY))
                {
                    return;
                }

                var textSize = Canvas.MeasureString(text, FontItemType.Axis);
                textSize.Width += 5;

                ChartRectangle rect;
                var bounds = axis.BandOwner?.AxisBounds;
                if (bounds is { } b)
                {
                    // Unlike the price labels, the countdown is always left-aligned on the axis,
                    // whether or not mono labels or the side axis are on.
                    rect = ChartRectangle.FromLTRB(b.Left, top, b.Left + (int)textSize.Width, bottom);
                }
                else
                {
                    rect = ChartRectangle.FromLTRB(ChartBounds.Right - (int)textSize.Width, top, ChartBounds.Right, bottom);
                }

                // This is not a priority flush with any other texts. Just draw on top of them
                rect.Y += Canvas.RemainingTimeVerticalOffsetPx;
                Canvas.DrawSideIndicator(text, rect, 3, ChartColor.ChartCursor);
            }
            finally
            {
                ClearPriceAxisHighlight();
            }
        }
        #endregion

        #region Logo
        /// <summary>
        /// Reset to false at the end of every full draw.
        /// </summary>
        protected bool OutputDebuggingDrawing { get; set; }

        private IImage LogoImage { get; set; }

        /// <summary>
        /// Fetches the logo only while logos are shown and no non-empty image is held. A null or
        /// empty result is retried on each draw, and a missing LogoService leaves LogoImage null.
        /// </summary>
        private void TryToLoadLogo()
        {
            if (!Profile.AllAttributes.ShowLogos.Value) return;

            if (LogoImage is { IsEmpty: false }) return;

            var image = LogoService?.GetOrStartFetch(Symbol, Control);
            LogoImage = image;
        }
        #endregion

        #region Drawing
        public void Draw(IChartCanvas canvas)
        {
            Draw(canvas, ChartDrawLayer.All);
        }

        /// <summary>
        /// Other layers go to DrawLayer before the disposal checks, and DrawLayer makes its own. A
        /// full draw does nothing once the model is disposed or disposing.
        /// </summary>
        public void Draw(IChartCanvas canvas, ChartDrawLayer layer)
        {
            if (layer != ChartDrawLayer.All)
            {
                DrawLayer(canvas, layer);
                return;
            }

            if (IsDisposed)
            {
                return;
            }

            if (IsDisposing)
            {
                return;
            }

            IsDrawing = true;
            try
            {
                // Clears the previous frame's highlight first, so a stale countdown anchor is
                // never reused.
                ClearPriceAxisHighlight();
                // Indicators are recalculated once and recalculation is suspended for the rest of
                // the frame, so all drawing steps read the same values.
                MainSecurity.ValuesSet.RecalcAllIndicators();
                using (MainSecurity.ValuesSet.SuspendIndicatorsRecalc())
                {
                    Canvas = canvas;
                    UpdateCachedProperties();
                    DrawCount++;
                    RaisePropertyChange(nameof(DrawCount));
                    BeforeDrawChart?.Invoke(this, EventArgs.Empty);
                    Canvas.Clear(ChartColor.ChartBackground);
                    AdjustChartBounds();
                    RecalculateBandHeights();
                    AddTitles();
                    TryToLoadLogo();
                    Context?.CheckForChanges();
                    DrawDateSeparators();
                    DrawNonRegularSessionsBackgrounds();
                    CalculateTradesValues();
                    if (Profile.AllAttributes.ShowInPositionShaded.Value)
                    {
                        DrawPositionBackgrounds();
                    }

                    DrawAllAxis();
                    DrawSymbol();
                    DrawLogo();
                    DrawAllSeries();
                    // Labels are only queued here; FlushSideIndicators draws them near the end,
                    // after titles, the overlay and the cursor.
                    DrawAllSideIndicators();
                    DrawVisibleHighLowPrices();
                    DrawOrders();
                    Canvas.PrepareOverlay();
                    DrawTitles();
                    DrawPreventedTrade();
                    DrawCopyright();
                    Dirty = false;
                    CursorData.TryDrawCursor(Canvas);
                    FlushSideIndicators();
                    DrawZoomRectangle();
                    AfterDrawChart?.Invoke(this, EventArgs.Empty);
                }
            }
            catch (Exception)
            {
                // Exceptions are swallowed only if disposal began during the draw; otherwise they
                // are rethrown after the finally block.
                if (!IsDisposed && !IsDisposing)
                {
                    throw;
                }
            }
            finally
            {
                // Canvas is valid only inside a draw; the high/low price list is also emptied each
                // frame.
                Canvas = null;
                VisibleHighLowPrices.Clear();
                IsDrawing = false;
            }

            if (IsDisposed)
            {
                // The profile is released once a disposed model has finished its last draw.
                Profile = null;
            }

            OutputDebuggingDrawing = false;
        }

        private void DrawLayer(IChartCanvas canvas, ChartDrawLayer layer)
        {
            // A null canvas is ignored. An unrecognised layer value still sets and clears the
            // drawing state but draws nothing.
            if (IsDisposed || IsDisposing || canvas == null) return;

            IsDrawing = true;
            try
            {
                Canvas = canvas;
                switch (layer)
                {
                    case ChartDrawLayer.Settled:
                        DrawSettledLayer();
                        break;
                    case ChartDrawLayer.Live:
                        DrawLiveLayer();
                        break;
                    case ChartDrawLayer.Pointer:
                        DrawPointerLayer();
                        break;
                }
            }
            catch (Exception)
            {
                if (!IsDisposed && !IsDisposing)
                {
                    throw;
                }
            }
            finally
            {
                Canvas = null;
                VisibleHighLowPrices.Clear();
                IsDrawing = false;
            }

            if (IsDisposed)
            {
                Profile = null;
            }
        }

        /// <summary>
        /// Everything in a full draw except titles, side-indicator labels, orders, cursor, the
        /// flush and the forming bar. It does not raise the DrawCount change.
        /// </summary>
        private void DrawSettledLayer()
        {
            ClearPriceAxisHighlight();
            MainSecurity.ValuesSet.RecalcAllIndicators();
            using (MainSecurity.ValuesSet.SuspendIndicatorsRecalc())
            {
                UpdateCachedProperties();
                BeforeDrawChart?.Invoke(this, EventArgs.Empty);
                Canvas.Clear(ChartColor.ChartBackground);
                AdjustChartBounds();
                RecalculateBandHeights();
                TryToLoadLogo();
                Context?.CheckForChanges();
                DrawDateSeparators();
                DrawNonRegularSessionsBackgrounds();
                CalculateTradesValues();
                if (Profile.AllAttributes.ShowInPositionShaded.Value)
                {
                    DrawPositionBackgrounds();
                }

                DrawAllAxis();
                DrawSymbol();
                DrawLogo();
                DrawSeriesExceptFormingBar();
                DrawVisibleHighLowPrices();
                DrawCopyright();
                Dirty = false;
            }
        }

        /// <summary>
        /// Starts with an empty label queue and no highlight, so only labels queued here are
        /// pending. It does not flush, so they appear only when DrawPointerLayer runs
        /// FlushSideIndicators; until then they wait, and the next Live pass discards them.
        /// </summary>
        private void DrawLiveLayer()
        {
            MainSecurity.ValuesSet.RecalcAllIndicators();
            using (MainSecurity.ValuesSet.SuspendIndicatorsRecalc())
            {
                AdjustChartBounds();
                RecalculateBandHeights();
                Context?.CheckForChanges();
                _sideIndicators.Clear();
                ClearPriceAxisHighlight();
                DrawFormingBar();
                DrawAllSideIndicators();
                Canvas.PrepareOverlay();
                DrawOrders();
            }
        }

        /// <summary>
        /// Bumps DrawCount, draws titles, prevented trade and cursor over the overlay, and flushes
        /// the pending labels and countdown.
        /// </summary>
        private void DrawPointerLayer()
        {
            DrawCount++;
            RaisePropertyChange(nameof(DrawCount));
            Canvas.PrepareOverlay();
            AddTitles();
            DrawTitles();
            DrawPreventedTrade();
            CursorData.TryDrawCursor(Canvas);
            FlushSideIndicators();
            DrawZoomRectangle();
            AfterDrawChart?.Invoke(this, EventArgs.Empty);
        }

        private void DrawSeriesExceptFormingBar()
        {
            // With no last bar, every series is drawn. Otherwise drawing stops at LastBarIndex - 1
            // and the last bar is left to DrawFormingBar.
            if (LastBarIndex < 0)
            {
                DrawAllSeries();
                return;
            }

            using (BeginSeriesDrawRange(null, LastBarIndex - 1))
            {
                DrawAllSeries();
            }
        }

        private void DrawFormingBar()
        {
            if (LastBarIndex < 0 || ChartBands.Count == 0) return;

            // Starts one bar before the last when an earlier bar exists; e.g. first 100 and last
            // 250 give 249..250, while a single bar gives 250..250.
            var fromIndex = LastBarIndex > FirstBarIndex ? LastBarIndex - 1 : LastBarIndex;
            using (BeginSeriesDrawRange(fromIndex, LastBarIndex))
            {
                for (var i = 0; i < ChartBands.Count; i++)
                {
                    var band = ChartBands[i];
                    if (!band.CanRender())
                    {
                        continue;
                    }

                    band.SetBounds(band.ChartBounds);
                    band.DrawActiveIndicators();
                }
            }
        }
        #endregion
    }
}
