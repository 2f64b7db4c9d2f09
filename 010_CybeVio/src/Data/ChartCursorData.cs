/*
 * Tracks the chart crosshair by turning a canvas mouse position into a snapped x, a date value, a
 * date range start and a bar index. Update(x, y) first tries the model's drawing context, which
 * holds per-item screen coordinates. It falls back to the bottom axis and the main security's bar
 * calculator. Each update stores the result, shows the cursor and raises DateIndexChanged.
 * TryDrawCursor reads that stored state, so Update must run first, and it rechecks visibility
 * through CanDrawCursor before drawing. It draws a vertical line in every band, a horizontal line
 * with an axis marker, a date box, and optional per-band value pills with dots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CybeVio.ChartControl;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.ChartControl.Renderer;
using CybeVio.Extensions;

namespace CybeVio.Data
{
    // Decouples the Crosshair/ hover position from the rest of the charts UI.
    // Needs from the controller:
    //	request t/ move the cursor by pixel position (x in screen space)
    //	request t/hide t/ become invisible
    //	events: ShowChanged, DateIndexChanged
    // Exposes t/ the charts UI:
    //	bool Show

    public class ChartCursorData
    {
        /// <summary>
        /// Source of bounds, axes, bands, drawing context, mode and profile settings; the
        /// constructor rejects null, so no method checks it again.
        /// </summary>
        private readonly ChartModel _model;
        /// <summary>
        /// Backing field for Show; it is written only through the Show setter, so ShowChanged fires
        /// only on a real change.
        /// </summary>
        private bool _show;

        /// <summary>
        /// Raised by the Show setter, only when visibility actually flips.
        /// </summary>
        public event EventHandler<EventArgs>? ShowChanged;
        /// <summary>
        /// Raised at the end of every Update(x, y, ...) call, even when the index is the same as
        /// before.
        /// </summary>
        public event EventHandler<EventArgs>? DateIndexChanged;

        public ChartCursorData(ChartModel model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        // x & y co-ords are in relation t/ overall canvas
        public void Update(int x, int y)
        {
            // The drawing-context path wins whenever it reports handled. That includes the case
            // where no item lies at x: it returns true without updating, so the cursor keeps its
            // previous state.
            if (UpdateUsingDrawingContext(x, y))
                return;

            var securityIndicator = _model.MainSecurity;
            var barCalc = securityIndicator?.BarCalc;
            // Without date values or a bar calculator nothing can map x to a date, so the cursor
            // is hidden rather than left at a stale position.
            if (securityIndicator?.ValuesSet?.DateValues == null || barCalc == null)
            {
                Hide();
                return;
            }

            var overallBounds = _model.ChartBounds;
            var bottomAxis = _model.BottomAxis;

            // - clamp x - & y-co-ords to chart client area
            x = Math.Max(x, overallBounds.Left);
            x = Math.Min(x, overallBounds.Right);
            y = Math.Max(y, overallBounds.Top);
            y = Math.Min(y, overallBounds.Bottom);

            // The date at the clamped x; it becomes DateValue and also feeds the period and
            // session calculations below.
            double xDateValue = bottomAxis.CalcXPosPoint(x);
            // Lock x-position to leading edge of bar
            int dateIndex;
            // On a tick axis, x is snapped to the axis position of that date, and the index is
            // looked up in the security's date values. Other axis types derive the index from the
            // pixel position instead.
            if (bottomAxis.DTAxisType == DTAxisType.Ticks)
            {
                x = bottomAxis.CalcXPosValue(xDateValue);
                dateIndex = securityIndicator.ValuesSet.DateValues!.IndexOf(xDateValue, true);
            }
            else
            {
                // The bar's own x comes from the model's relative index. Only a positive result
                // replaces x, so 0 or a negative value leaves the clamped mouse x in place.
                dateIndex = bottomAxis.CalcIndexByPos(x);

                // Lock x-position to barwidth to match chart
                int xBarPos = bottomAxis.CalcXPosIndex(_model.GetRelativeIndex(dateIndex));
                if (xBarPos > 0)
                    x = xBarPos;
            }

            // Start of the period containing xDateValue; the offset argument depends only on
            // whether the chart is intraday.
            double dateValue = barCalc.CalcDateFromPeriodOld(xDateValue, _model.IsIntraday ? -2 : -1);
            double currentSessionStart = barCalc.CalcCurrentSessionOld(xDateValue);
            // A period start earlier than the current session start is raised to the session
            // start. This does not apply when xDateValue is within 0.00001 of that session start,
            // so DateFromValue never reaches back before the session holding x.
            if (dateValue < currentSessionStart && Math.Abs(xDateValue - currentSessionStart) > .00001)
                dateValue = currentSessionStart;

            // xDateValue becomes DateValue and the period start becomes DateFromValue;
            // DrawingContextIndex stays null, marking an axis-based position.
            Update(x, y, xDateValue, dateIndex, dateValue);
        }

        /// <summary>
        /// Returns false to let the axis path run: when the flag is off, there is no context, or
        /// the context has no items. Returns true when it handled the position, even if nothing was
        /// updated.
        /// </summary>
        private bool UpdateUsingDrawingContext(int x, int y)
        {
            if (!ChartModel.DrawUsingDrawingContext) return false;

            var context = _model.Context;
            if (context == null) return false;
            if (context.ItemsCount == 0) return false;

            var overallBounds = _model.ChartBounds;

            // - clamp x - & y-co-ords to chart client area
            x = Math.Max(x, overallBounds.Left);
            x = Math.Min(x, overallBounds.Right);
            y = Math.Max(y, overallBounds.Top);
            y = Math.Min(y, overallBounds.Bottom);

            // Linear scan for the first item whose right edge is at or past x. With right edges
            // 10, 20, 30, an x of 15 gives 1, an x of 5 gives 0 and an x of 35 gives -1.
            int FindIndexInContext()
            {
                for (int i = 0; i < context.ItemsCount; i++)
                {
                    var coordinate = context.CoordinatesRight[i];
                    if (x <= coordinate) return i;
                }

                return -1;
            }

            var index = FindIndexInContext();
            if (index < 0) return true;
            // x snaps to the centre of the matched item.
            x = (int)context.CoordinatesCenter[index];
            // PeriodsTill becomes DateValue and PeriodsFrom becomes DateFromValue, both as OLE
            // Automation dates.
            var dateValue = context.PeriodsTill[index].ToOADate();
            var dateFromValue = context.PeriodsFrom[index].ToOADate();
            var dateIndex = context.ValueSetIndexes[index];

            // Passing the item index sets DrawingContextIndex. That later selects the label path
            // in GetBottomText and the stale-index check in CanDrawCursor.
            Update(x, y, dateValue, dateIndex, dateFromValue, index);
            return true;
        }

        /// <summary>
        /// Sets all cursor state in one place. A null dateIndex is stored as -999999, which
        /// DrawBarValueMarks treats as no index and replaces with an axis lookup.
        /// </summary>
        public void Update(int x, int y, double dateValue, int? dateIndex, double dateFromValue, int? drawingContextIndex = null)
        {
            X = x;
            Y = y;
            DateValue = dateValue;
            DateFromValue = dateFromValue;
            DateIndex = dateIndex ?? -999999;
            DrawingContextIndex = drawingContextIndex;
            // Show is set before DateIndexChanged is raised, so handlers of either event already
            // see the new position.
            Show = true;

            DateIndexChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool Show
        {
            get => this._show;
            private set
            {
                if (this._show == value) return;

                this._show = value;
                ShowChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public int X { get; private set; }
        public int Y { get; private set; }

        public double DateValue { get; private set; }
        public double DateFromValue { get; set; }

        public int DateIndex { get; private set; }
        /// <summary>
        /// Null when the position came from the axis path; otherwise an index into the drawing
        /// context's item arrays.
        /// </summary>
        public int? DrawingContextIndex { get; private set; }

        /// <summary>
        /// Answers whether the cursor can be drawn, and as a side effect hides it (raising
        /// ShowChanged) on each failed check. The checks run in order: user mode, both mouse-bounds
        /// flags, a stale context index, then a left-button override before the global crosshair
        /// switch and the profile option.
        /// </summary>
        public bool CanDrawCursor()
        {
            if (!Show) return false;

            // not in chart mode -> cursor has to be removed
            if (this._model.CurrentMode != ChartUserMode.Normal)
                return this.Show = false;

            if (!this._model.MouseWithinBounds)
                return this.Show = false;

            if (!this._model.MouseWithinBoundsCrossHair)
                return this.Show = false;

            if (this._model.Context is { } context)
            {
                // The context may have shrunk since the last Update; an index at or past
                // ItemsCount would read outside its arrays, so the cursor is hidden instead.
                if (DrawingContextIndex is { } index)
                    if (context.ItemsCount <= index)
                        return Show = false;
            }

            // always show when left mouse is down
            if (this._model.IsLeftMouseDown)
                return true;

            // This and the profile check apply only when the left button is up; a held button
            // skips both.
            if (!ChartControlConsts.CrossHairCursor)
                return this.Show = false;

            if (!this._model.Profile.AllAttributes.ShowCursorCross.Value)
                return this.Show = false;

            return true;
        }
        public void TryDrawCursor(IChartCanvas canvas)
        {
            // Null is rejected before the visibility check, so a null canvas throws even when the
            // cursor is hidden.
            if (canvas == null) throw new ArgumentNullException(nameof(canvas));

            if (!CanDrawCursor()) return;

            // draw line with vertical at cursor const
            var x = X;
            var y = Y;

            var overallBounds = _model.ChartBounds;
            var mainBand = _model.BandPrice;
            // The horizontal line always spans the price band's width, even when the cursor is
            // over another band.
            var bandPriceBounds = mainBand.ChartBounds;

            // draw vertical line in all bands.
            foreach (var band in _model.ChartBands)
            {
                var top = band.ChartBounds.Top;
                var bottom = band.ChartBounds.Bottom;

                canvas.DrawLine(x, top, x, bottom, ChartColor.ChartCursor, 1, PenStyle.Solid);
            }

            // - now do horizontal line for non-overlay charts & selected band
            var chartPoint = new ChartPoint(Math.Max(0, x), y);
            // The band under the cursor, with x floored at 0. Without a band or an axis there is
            // no horizontal line and no axis marker.
            var band1 = _model.GetBandFromPos(chartPoint);
            if (band1?.Axis != null)
            {
                // Draw horizontal line across main chart
                canvas.DrawLine(bandPriceBounds.Left, y, bandPriceBounds.Right, y, ChartColor.ChartCursor, 1, PenStyle.Solid);

                // draw axis indicator
                var bandPoint = band1.ChartToBand(chartPoint);
                // Converts the band-relative y back to axis coordinates by adding the band top and
                // subtracting the axis top, then reads the axis value there.
                var yPosValue = band1.Axis.CalcYPosPoint(bandPoint.Y + band1.ChartBounds.Top - band1.Axis.Bounds.Top);
                // A null result skips the highlight; otherwise the second item of the returned
                // tuple is passed to NotePriceAxisHighlight.
                var result = _model.DoSideIndicator(band1.Axis, yPosValue, ChartColor.ChartCursor, true, ChartModel.IndicatorPriority.OnTop, false);
                if (result != null)
                    _model.NotePriceAxisHighlight(band1.Axis, result.GetValueOrDefault().Item2, true);
            }

            // - and vertical line on bottom axis
            // in case we're on a DrawingContext, we try t/ align with the relevant data from the DrawingContext
            var dateAxis = _model.BottomAxis;

            // Without a context index, the label is the axis label at X. Otherwise it reuses the
            // last row-1 axis label at or before the item if that label belongs to this exact
            // item. If not, it falls back to HH:mm for intraday charts. For other charts it shows
            // the day number, or on the first of a month a month name or year.
            string? GetBottomText()
            {
                if (DrawingContextIndex == null || _model.Context == null)
                {
                    var xPosValue = dateAxis.CalcXPosPoint(X);
                    return dateAxis.GetAxisLabel(xPosValue);
                }

                var index = DrawingContextIndex.Value;
                var date = _model.Context.PeriodsFrom[index];
                var lastLabel = dateAxis.Context.Labels.LastOrDefault(p => p.ContextIndex <= index && p.Row == 1);

                if (lastLabel.ContextIndex == index)
                    return lastLabel.Text;

                if (_model.IsIntraday)
                    return date.ToString("HH:mm");

                // labelDate stays DateTime.MinValue, whose month is January. So on day 1, March 1
                // gives "Mar" while January 1 gives the year.
                var labelDate = DateTime.MinValue;
                bool IsDifferentMonth() => labelDate.Month != date.Month;

                if (date.Day == 1)
                    return IsDifferentMonth() ? date.ToString("MMM") : date.Year.ToString();

                return date.Day.ToString();
            }

            var bottomText = GetBottomText();
            if (!string.IsNullOrEmpty(bottomText))
            {
                // Width is the text width plus 6 pixels of padding.
                var boxWidth = (int)canvas.MeasureString(bottomText, FontItemType.Axis).Width + 2 * 3;
                var boxHeight = dateAxis.TextHeight;

                // The box is centred on x and shifted 1 left, then kept inside the bounds. The
                // drawn rectangle is boxWidth + 6 wide, which is why the right check adds 6. With
                // bounds 0 to 500, boxWidth 60 and x 480: boxX = 449, and 449 + 66 > 500, so boxX
                // = 434.
                var boxX = x - boxWidth / 2 - 1;
                if (boxX < overallBounds.Left) boxX = overallBounds.Left;
                else if (boxX + boxWidth + 2 * 3 > overallBounds.Right) boxX = overallBounds.Right - 2 * 3 - boxWidth;

                var h = boxHeight + 2 * 2;
                // The box normally sits 3 pixels below the chart area, over the bottom axis. With
                // the axis hidden it moves up by its own height plus 3 to stay visible.
                var boxY = overallBounds.Height + 3;
                if (!_model.ShowBottomAxis)
                    boxY -= h + 3;

                var boxRect = new ChartRectangle(boxX, boxY, boxWidth + 2 * 3, h);

                canvas.DrawRoundRectFilled(boxRect.X, boxRect.Y, boxRect.Width, boxRect.Height, 3, ChartColor.ChartCursor);

                // The text colour is the opposite of the profile's cursor colour, adjusted by
                // SmartDarkLight so it contrasts with the filled box.
                var textColor = ChartColorARGB.SmartDarkLight(ChartColorARGB.Opposite(_model.Profile.GetColor(ChartColor.ChartCursor)));
                boxRect.Offset(5, 1);
                canvas.DrawString(bottomText, FontItemType.Axis, (ChartColor)textColor.ToArgb(), (ChartRectangleF)boxRect, ChartStringFormat.SideIndicatorFormat);
            }

            // Drawn last so the value dots and pills sit on top of the cursor lines.
            DrawBarValueMarks(canvas);
        }

        public void Hide()
        {
            Show = false;
        }

        /// <summary>
        /// Builds one text pill per renderable band for the bar at DateIndex and draws a dot at
        /// each value. seen and dotYs are cleared per band, so duplicate suppression and pill
        /// centring are local to each band.
        /// </summary>
        private void DrawBarValueMarks(IChartCanvas canvas)
        {
            var profile = _model.Profile;
            if (profile?.AllAttributes?.ShowCrosshairBarValues?.Value != true)
                return;

            var index = DateIndex;
            // Negative values and the -999999 marker from Update fall back to the axis index at X;
            // if that is also unusable, nothing is drawn.
            if (index < 0 || index == -999999)
                index = _model.BottomAxis?.CalcIndexByPos(X) ?? -1;
            if (index < 0 || index == -999999)
                return;

            var seen = new System.Collections.Generic.HashSet<(ChartAxis Axis, string Text)>();
            var dotYs = new System.Collections.Generic.List<int>();

            foreach (var band in _model.ChartBands)
            {
                if (band == null || !band.CanRender())
                    continue;

                seen.Clear();
                dotYs.Clear();
                string? content = null;

                if (ReferenceEquals(band, _model.BandPrice))
                {
                    // Price band: OHLC from the main security, on its own axis.
                    var security = band.SecurityIndicator;
                    var axis = security?.ChartAxis ?? band.Axis;
                    var valuesSet = security?.Security?.ValuesSet;
                    // The band is skipped when the bar index lies outside the security's first and
                    // last bar, so no OHLC is read past the loaded data.
                    if (security == null || axis == null || valuesSet == null
                        || index < valuesSet.FirstBarIndex || index > valuesSet.LastBarIndex)
                        continue;

                    var parts = new System.Collections.Generic.List<string>(4);
                    // Adds the name, a space and the axis-formatted value only when the value can
                    // be read and formatted, and draws its dot in the given colour.
                    void TryOhlc(string name, Func<double> read, ChartColor color)
                    {
                        if (!TryReadValue(read, out var v) || !TryFormatValue(axis, v, out var vt))
                            return;
                        parts.Add($"{name} {vt}");
                        DrawPoint(canvas, axis, v, color, dotYs, seen);
                    }
                    TryOhlc("O", () => security.OpenValue(index), ChartColor.CandleOutline);
                    TryOhlc("H", () => security.HighValue(index), ChartColor.CandleUp);
                    TryOhlc("L", () => security.LowValue(index), ChartColor.CandleDown);
                    TryOhlc("C", () => security.CloseValue(index), ChartColor.CandleOutline);

                    if (parts.Count > 0)
                        content = string.Join("  ", parts);
                }
                else
                {
                    var groups = new System.Collections.Generic.List<string>();
                    foreach (var indicator in band.Indicators)
                    {
                        if (indicator == null || !indicator.Active || indicator.IsSecurityIndicator) continue;
                        var axis = indicator.ChartAxis ?? band.Axis;
                        if (axis == null) continue;

                        var items = new System.Collections.Generic.List<string>();
                        var renderable = 0;
                        // First pass: counts visible series with a readable, formattable value and
                        // a non-blank display name. The count decides whether series names are
                        // shown in the second pass.
                        for (int s = 0; s < indicator.SeriesCnt; s++)
                        {
                            var probeSeries = indicator.Series(s);
                            if (probeSeries?.ValuesList == null || !probeSeries.Visible) continue;
                            if (TryReadValue(() => probeSeries[0, index], out var v) && TryFormatValue(axis, v, out _) && !string.IsNullOrWhiteSpace(probeSeries.DisplayName))
                                renderable++;
                        }

                        for (int s = 0; s < indicator.SeriesCnt; s++)
                        {
                            var series = indicator.Series(s);
                            if (series?.ValuesList == null || !series.Visible) continue;

                            if (!TryReadValue(() => series[0, index], out var value)) continue;
                            if (!TryFormatValue(axis, value, out var text)) continue;

                            // A series name prefixes its value only when more than one series
                            // qualifies, the name is non-blank and it differs from the indicator
                            // name ignoring case. For example, an indicator "BB" with series
                            // "Upper" and "Lower" gives "BB  Upper x  Lower y".
                            var label = renderable > 1 && !string.IsNullOrWhiteSpace(series.DisplayName)
                                && !string.Equals(series.DisplayName, indicator.Name, StringComparison.OrdinalIgnoreCase)
                                ? $"{series.DisplayName} {text}"
                                : text;
                            items.Add(label);
                            DrawPoint(canvas, axis, value, series.Color, dotYs, seen);
                        }

                        if (items.Count == 0) continue;
                        // Values inside a group are joined with two spaces, and groups with four
                        // spaces below.
                        groups.Add(string.IsNullOrEmpty(indicator.Name) ? string.Join("  ", items) : $"{indicator.Name}  {string.Join("  ", items)}");
                    }

                    if (groups.Count > 0)
                        content = string.Join("    ", groups);
                }

                if (!string.IsNullOrEmpty(content))
                    DrawValueHover(canvas, band, content, dotYs);
            }
        }

        /// <summary>
        /// Draws a rounded box holding the text next to the cursor, kept within the band vertically
        /// and within the band and model width horizontally.
        /// </summary>
        private void DrawValueHover(IChartCanvas canvas, ChartBand band, string text, System.Collections.Generic.List<int> dotYs)
        {
            // Pill background that follows the cursor, drawn only within this band.
            var size = canvas.MeasureString(text, FontItemType.Axis);
            // Adds 10 pixels of horizontal and 4 of vertical padding around the measured text.
            var boxW = (int)Math.Ceiling(size.Width) + 10;
            var boxH = (int)Math.Ceiling(size.Height) + 4;
            if (boxW <= 0 || boxH <= 0)
                return;

            var bounds = band.ChartBounds;
            // Cap the drawing area at the model's width.
            var clipLeft = Math.Max(bounds.Left, 0);
            // The model width caps the right edge only when it lies more than 4 pixels right of
            // the left clip.
            var panelLeft = _model.Width;
            var clipRight = bounds.Right;
            if (panelLeft > clipLeft + 4)
                clipRight = Math.Min(clipRight, panelLeft);
            // Leaves 4 pixels of margin. Under 8 usable pixels nothing is drawn; otherwise an
            // oversized box is truncated to fit.
            var maxW = clipRight - clipLeft - 4;
            if (maxW < 8) return;             // not enough room
            if (boxW > maxW) boxW = maxW;     // fit inside the shortened band, if needed

            // Prefers 10 pixels right of the cursor and flips to the left side if it would pass
            // clipRight - 2. With X 480, boxW 60 and clipRight 500: 490 + 60 > 498, so bx = 410;
            // finally it is kept at least clipLeft + 2.
            var bx = X + 10;
            if (bx + boxW > clipRight - 2)
                bx = X - 10 - boxW;
            if (bx < clipLeft + 2)
                bx = clipLeft + 2;

            // Centred between the highest and lowest dot in this band; with no dots it sits just
            // below the band top.
            var yCenter = dotYs.Count == 0
                ? bounds.Top + 2 + boxH / 2
                : (dotYs.Min() + dotYs.Max()) / 2;

            var by = yCenter - boxH / 2;
            if (by < bounds.Top + 2)
                by = bounds.Top + 2;
            // When the box is taller than the band, the top clamp wins and the box overflows
            // downward.
            if (by + boxH > bounds.Bottom - 2)
                by = Math.Max(bounds.Top + 2, bounds.Bottom - 2 - boxH);

            canvas.DrawRoundRectFilled(bx, by, boxW, boxH, 3, ChartColor.ChartCursor);
            var textColor = ChartColorARGB.SmartDarkLight(ChartColorARGB.Opposite(_model.Profile.GetColor(ChartColor.ChartCursor)));
            var textRect = new ChartRectangle(bx + 5, by + 1, Math.Max(1, boxW - 5), boxH);
            canvas.DrawString(text, FontItemType.Axis, (ChartColor)textColor.ToArgb(), (ChartRectangleF)textRect, ChartStringFormat.SideIndicatorFormat);
        }

        // Resolve an axis value, tolerating a valueset that lags the consolidation.
        internal static bool TryReadValue(Func<double> read, out double value)
        {
            try
            {
                value = read();
            }
            catch (ArgumentOutOfRangeException)
            {
                value = -999999d;
                return false;
            }
            catch (IndexOutOfRangeException)
            {
                value = -999999d;
                return false;
            }
            return value != -999999d && !double.IsNaN(value) && !double.IsInfinity(value);
        }

        /// <summary>
        /// Fails on a null axis, the -999999 marker, NaN, infinities or an empty label; label is
        /// null on the early failure.
        /// </summary>
        internal static bool TryFormatValue(ChartAxis axis, double value, out string label)
        {
            label = null;
            if (axis == null || value == -999999d || double.IsNaN(value) || double.IsInfinity(value))
                return false;
            label = axis.LabelValue(value, 0);
            return !string.IsNullOrEmpty(label);
        }

        /// <summary>
        /// Draws a 3-pixel dot at X for a value. It skips a value whose axis and formatted text
        /// were already dotted in this band, so an open and close with the same label get one dot.
        /// It also skips positions on or outside the axis edges, and records drawn y values for
        /// pill centring.
        /// </summary>
        private void DrawPoint(IChartCanvas canvas, ChartAxis axis, double value, ChartColor color, System.Collections.Generic.List<int> dotYs, System.Collections.Generic.HashSet<(ChartAxis Axis, string Text)> seen)
        {
            if (!TryFormatValue(axis, value, out var label))
                return;
            if (!seen.Add((axis, label)))
                return;

            var posY = axis.CalcChartYPosValue(value);
            if (posY <= axis.Top || posY >= axis.Top + axis.Height)
                return;

            dotYs.Add(posY);
            canvas.DrawFilledEllipse(X, posY, 3, 3, color, 1, PenStyle.Solid);
        }
    }
}
