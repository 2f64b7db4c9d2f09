/*
 * Builds and paints the text strip across the top of a chart band. AddTitles rebuilds the layout
 * from scratch: it resets a left-to-right pen position, then adds the security description and the
 * chosen bar's interval with its close, open, high, low and volume. It then adds each active
 * non-security indicator's series values, then the remaining candle time, recording every piece
 * with its font, colour and bounds. Draw later replays that recorded list after painting the
 * border and background, so AddTitles must run first. In fixed-slot mode each value sits in a slot
 * whose width persists between rebuilds, so text stays put as values change; slot widths are
 * cleared only when symbol, period, decimals or interval change.
 */
using BaseUtils;
using CybeVio.Data;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.ChartControl.Renderer;
using Sessions;

namespace CybeVio.ChartControl
{
    public class ChartBandTitle
    {
        public ChartBand Band { get; }
        public ChartModel? Model => Band?.Owner;
        /// <summary>
        /// Horizontal pen position in pixels for the next piece; AddToTitle advances it by each
        /// measured width plus padding, and ResetOffset puts it back 2 pixels inside the title's
        /// left edge.
        /// </summary>
        private int _offsetLeft;
        /// <summary>
        /// Top of the title bounds, set by ResetOffset; the font's title offsets are added to it to
        /// get each piece's vertical extent.
        /// </summary>
        private int _offsetTop;
        /// <summary>
        /// Key made of symbol, period, decimals and interval that the slot widths below were grown
        /// for; a different key clears them.
        /// </summary>
        private string? _titleSlotKey;
        /// <summary>
        /// Slot widths in pixels, one per fixed field, starting at 0; they survive across AddTitles
        /// calls so a field keeps its width while its value changes.
        /// </summary>
        private int _timeSlotWidth;
        private int _closePrefixSlotWidth;
        private int _lastSlotWidth;
        private int _openSlotWidth;
        private int _highSlotWidth;
        private int _lowSlotWidth;
        private int _volumeSlotWidth;
        private int _remainingTimeSlotWidth;
        /// <summary>
        /// Slot widths for indicator series values, keyed by the indicator's ObjectID and the
        /// series index joined by a colon.
        /// </summary>
        private readonly Dictionary<string, int> _indicatorValueSlots = new();
        /// <summary>
        /// Width of "00", cached for one AddTitles pass; 0 means it has not been measured yet.
        /// </summary>
        private int _collapseGap;
        /// <summary>
        /// Pixels added per requested space after a piece; with the default of 4, two spaces
        /// advance the pen 8 pixels.
        /// </summary>
        public uint Padding { get; set; } = Configuration.GlobalSettings.Get(Configuration.GlobalParameter.ChartBandTitlePadding, 4u);
        /// <summary>
        /// Laid-out pieces in left-to-right order; Draw uses only each entry's X and width and
        /// takes the vertical position from the model.
        /// </summary>
        private readonly List<(string text, FontItemType font, ChartColor color, ChartRectangle bounds, ChartStringFormat format)> _titleContents = new ();

        public ChartBandTitle(ChartBand band)
        {
            Band = band ?? throw new ArgumentNullException(nameof(band));
        }

        public bool AddToTitle(string text, ChartColor color, int addSpaces)
        {
            return AddToTitle(addSpaces, (text, color));
        }

        /// <summary>
        /// Lays out the pieces back to back from the pen position. Each gets bounds from the pen to
        /// the title's right edge and is measured against that remaining width. The pen then moves
        /// by the measured width, truncated to whole pixels. Padding is added once after the whole
        /// group, not between pieces, so a label and its value stay joined. Returns false without
        /// adding anything when there is no canvas or no values.
        /// </summary>
        public bool AddToTitle(int addSpaces, params (string text, ChartColor color)[] values)
        {
            IChartCanvas? canvas = Model?.Canvas;
            if (canvas == null)
            {
                return false;
            }

            if (values.Length == 0)
            {
                return false;
            }

            foreach ((string text, ChartColor color) in values)
            {
                ChartRectangle textBounds = ChartRectangle.FromLTRB(
                    _offsetLeft,
                    _offsetTop + FontManager.Default.TitleOffsetTop,
                    Band.TitleBounds.Right,
                    _offsetTop + FontManager.Default.TitleOffsetBottom);

                ChartSizeF measured = canvas.MeasureString(text, FontItemType.Chart, Band.TitleBounds.Right - _offsetLeft, ChartStringFormat.TitleFormat);

                _titleContents.Add((
                    text,
                    FontItemType.Chart,
                    color,
                    textBounds,
                    ChartStringFormat.TitleFormat));

                _offsetLeft += (int)measured.Width;
            }

            if (addSpaces > 0)
            {
                _offsetLeft += (int)(addSpaces * Padding);
            }

            // true = no more space
            return _offsetLeft > Band.TitleBounds.Right;
        }

        /// <summary>
        /// Places values in a slot at least slotWidth pixels wide. A wider value grows the slot,
        /// and a narrower one still moves the pen to the slot's end, so the next field starts at
        /// the same X on every rebuild.
        /// </summary>
        private bool AddToTitleInSlot(int addSpaces, ref int slotWidth, params (string text, ChartColor color)[] values)
        {
            int valueStart = _offsetLeft;
            int itemsStart = _titleContents.Count;
            AddToTitle(0, values);
            int valueWidth = _offsetLeft - valueStart;
            if (valueWidth > slotWidth)
            {
                slotWidth = valueWidth;
            }
            else
            {
                _offsetLeft = valueStart + slotWidth;
            }

            // A lone numeric value narrower than its slot is right-aligned: with a 60-pixel slot
            // and a 48-pixel value, its X moves 12 pixels right. The itemsStart check covers the
            // case where AddToTitle added nothing.
            if (slotWidth > valueWidth && values.Length == 1 && IsSingleNumber(values[0].text) && itemsStart < _titleContents.Count)
            {
                (string text, FontItemType font, ChartColor color, ChartRectangle bounds, ChartStringFormat format) = _titleContents[itemsStart];
                bounds.X += slotWidth - valueWidth;
                _titleContents[itemsStart] = (text, font, color, bounds, format);
            }

            if (addSpaces > 0)
            {
                _offsetLeft += (int)(addSpaces * Padding);
            }

            return _offsetLeft > Band.TitleBounds.Right;
        }

        /// <summary>
        /// Accepts an optional leading '-', digits with commas anywhere, at most one '.', and an
        /// optional trailing '%', and needs at least one digit: "-1,234.5%" passes, while "1.2.3",
        /// "--1" and "%" fail.
        /// </summary>
        private static bool IsSingleNumber(string? text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }

            int length = text.Length;
            if (text[length - 1] == '%')
            {
                length--;
            }

            int index = 0;
            if (length > index && text[index] == '-')
            {
                index++;
            }

            bool hasDigit = false;
            bool hasDecimalPoint = false;
            for (; index < length; index++)
            {
                char c = text[index];
                if (c is >= '0' and <= '9')
                {
                    hasDigit = true;
                }
                else if (c == ',')
                {
                }
                else if (c == '.' && !hasDecimalPoint)
                {
                    hasDecimalPoint = true;
                }
                else
                {
                    return false;
                }
            }

            return hasDigit;
        }

        /// <summary>
        /// The order matters. The contents and the cached collapse gap are cleared first, then the
        /// pen is reset and the slots are cleared if the key changed. The bar index is then chosen
        /// once and shared by the bar info and the indicator values, so both describe the same bar.
        /// </summary>
        public void AddTitles()
        {
            IChartCanvas? canvas = Model?.Canvas;
            if (canvas == null)
            {
                return;
            }

            _titleContents.Clear();
            _collapseGap = 0;

            ResetOffset();
            ResetTitleSlotsIfNeeded();
            int idx = GetValuesIndex();
            AddTitlesInfo(canvas, idx);
            AddTitlesValues(canvas, idx);
            AddTitlesRemainingTimeOnTitleBar();
        }


        public bool HasTitleContent()
        {
            return _titleContents.Count > 0;
        }

        /// <summary>
        /// Paints the top border, fills the title background, paints the left border, then draws
        /// each piece. The top line sits one pixel above the bounds, so the fill leaves it intact.
        /// The left line lies inside the bounds, so it is drawn after the fill.
        /// </summary>
        public void Draw()
        {
            IChartCanvas? canvas = Model?.Canvas;
            if (canvas == null)
            {
                return;
            }

            if (_titleContents.Count == 0)
            {
                return;
            }

            ChartColor borderColor = Configuration.GlobalSettings.Get(Configuration.GlobalParameter.ChartTitleLineColor, ChartColor.ChartTextOverlay);
            int borderWeight = Model.Profile.PenWeight(ChartStylesType.ChartBandLine);
            PenStyle borderStyle = Model.Profile.Style(ChartStylesType.ChartBandLine);
            DrawTopBorder(canvas, borderColor, borderWeight, borderStyle);
            canvas.FillRectangle(ChartColor.ChartBackground, Band.TitleBounds);
            DrawLeftBorder(canvas, borderColor, borderWeight, borderStyle);

            // Every piece is drawn at the same Y with a height of at least 16 pixels and a width
            // of at least 1, and NoClip lets text run past its bounds.
            int textHeight = Math.Max(FontManager.Default.TitleOffsetBottom, 16);
            int textY = Band.TitleBounds.Top + Model.TitleVerticalOffsetPx;
            foreach ((string text, FontItemType font, ChartColor color, ChartRectangle bounds, ChartStringFormat format) in _titleContents)
            {
                ChartRectangle draw = new ChartRectangle(bounds.X, textY, Math.Max(bounds.Width, 1), textHeight);
                canvas.DrawString(text, font, color, draw, ChartStringFormat.NoClip);
            }
        }

        private void ResetOffset()
        {
            _offsetLeft = (Band?.TitleBounds.Left ?? 0) + 2;

            _offsetTop = Band?.TitleBounds.Top ?? 0;
        }

        private void DrawTopBorder(IChartCanvas canvas, ChartColor color, int weight, PenStyle penStyle)
        {
            ChartRectangle bounds = Band.TitleBounds;
            int x1 = bounds.Left;
            int y1 = bounds.Top - 1;
            int x2 = bounds.Right;
            int y2 = bounds.Top - 1;

            canvas.DrawLine(x1, y1, x2, y2, color, weight, penStyle);
        }

        private void DrawLeftBorder(IChartCanvas canvas, ChartColor color, int weight, PenStyle penStyle)
        {
            ChartRectangle bounds = Band.TitleBounds;
            int x1 = bounds.Left;
            int y1 = bounds.Top;
            int x2 = bounds.Left;
            int y2 = bounds.Bottom;

            canvas.DrawLine(x1, y1, x2, y2, color, weight, penStyle);
        }

        /// <summary>
        /// Uses the hovered bar while the mouse is over the chart, otherwise the last bar. The
        /// hovered index is used only when it lies in [FirstBarIndex, LastBarIndex]; at the first
        /// bar AddTitlesInfo reads the bar after it for the interval.
        /// </summary>
        internal int GetValuesIndex()
        {
            var valuesSet = Model.MainSecurity.ValuesSet;
            // CalcIndexByPos turns the cursor's X position into a bar index.
            var xPos = Model.MouseWithinBounds ? Model.BottomAxis.CalcIndexByPos(Model.CursorData.X) : Model.LastBarIndex;
            // Fallback when the chosen index lies outside the data is the last bar of the values:
            // for example, FirstBarIndex 100 and Count 50 give 149. With no values at all,
            // FirstBarIndex is used instead.
            int dataIndex = Model.FirstBarIndex + Model.MainSecurity.ValuesSet.Count - 1;
            if (valuesSet.Count > 0 && xPos >= valuesSet.FirstBarIndex && xPos <= valuesSet.LastBarIndex)
            {
                dataIndex = xPos;
            }
            else if (valuesSet.Count == 0)
            {
                dataIndex = valuesSet.FirstBarIndex;
            }
            return dataIndex;
        }

        private void AddTitlesInfo(IChartCanvas canvas, int index)
        {
            if (Band.SecurityIndicator == null) { return; }

            // OnlyIndicatorData shows nothing here. OnlyIndicatorDataAndOnHover shows only the bar
            // values, and only while the cursor can be drawn, skipping the symbol description.
            ChartBandTitleVisibility visibility = Model.BandTitleVisibility;
            if (visibility == ChartBandTitleVisibility.OnlyIndicatorData)
            {
                return;
            }

            if (visibility == ChartBandTitleVisibility.OnlyIndicatorDataAndOnHover && !Model.CursorData.CanDrawCursor())
            {
                return;
            }

            ValuesSet valuesSet = Model.MainSecurity.ValuesSet;

            //add description
            ChartIndicator indySecurity = Band.SecurityIndicator;

            var days = GetPeriodAsString();

            SymbolInfo? symbolInfo = indySecurity.Security.SymbolInfo;

            if (visibility != ChartBandTitleVisibility.OnlyIndicatorDataAndOnHover)
            {
                // Both the unknown-symbol text and the full description with company, sector and
                // industry end the method. Bar values therefore follow only the short
                // symbol-and-period text when IsRalvoLio is set, or in hover-only mode.
                if (symbolInfo == null)
                {
                    AddToTitle("Unknown - " + days, ChartColor.ChartText, 1);
                    return;
                }


                if (!ChartControlConsts.IsRalvoLio)
                {
                    AddToTitle($"{symbolInfo.Symbol} ({symbolInfo.CompanyName}) - {days} [Sector = {symbolInfo.Sector}, Industry = {symbolInfo.Industry}]", ChartColor.ChartText, 1);
                    return;
                }
                else
                {
                    AddToTitle(symbolInfo.Symbol + " " + days, ChartColor.ChartText, 1);
                }
            }

            if (valuesSet.Count == 0) { return; }

            DateTime bDateOrigin, eDateOrigin;
            // A null DrawingContextIndex makes the comparison false, so that case falls through to
            // the bar dates below.
            if (ChartModel.DrawUsingDrawingContext && Model.CursorData.Show
                && Model.CursorData.DrawingContextIndex < Model.Context.ItemsCount)
            {
                bDateOrigin = Model.Context.PeriodsFrom[Model.CursorData.DrawingContextIndex.Value];
                eDateOrigin = Model.Context.PeriodsTill[Model.CursorData.DrawingContextIndex.Value];
            }
            else
            {

                // The interval runs from the previous bar's date to this bar's date. At the first
                // bar there is no previous one, so it runs from that bar to the next.
                int xBegin = index - 1;
                int xNext = index;
                if (valuesSet.FirstBarIndex > xBegin)
                {
                    xBegin = valuesSet.FirstBarIndex;
                    xNext = xBegin + 1;
                }

                double dateBegin = valuesSet.DateValues[xBegin];
                double dateEnd = valuesSet.DateValues[xNext];
                // If either date equals -999999, no interval or values are added.
                if (dateBegin == -999999 || dateEnd == -999999) { return; }

                bDateOrigin = DateTime.FromOADate(dateBegin);
                eDateOrigin = DateTime.FromOADate(dateEnd);
            }

            double open = valuesSet.OpenValues[index];
            double high = valuesSet.HighValues[index];
            double low = valuesSet.LowValues[index];
            double last = valuesSet.CloseValues[index];
            double volume = valuesSet.VolumeValues[index];

            //draw date interval
            ChartColor colorBasedOnCandle = Model.Profile.ColorTitlesBasedOnCandle ? (Model.MainIndicator.IsUpColorBar(index) ? ChartColor.ChartUpBar : ChartColor.ChartDownBar) : ChartColor.ChartText;

            // Intraday periods show only times of day, down to seconds or milliseconds; all other
            // periods show calendar dates.
            string intervalText = indySecurity.Security.Period switch
            {
                Period.Minute => $"{bDateOrigin.TimeOfDay:hh\\:mm} - {eDateOrigin.TimeOfDay:hh\\:mm}",
                Period.Second => $"{bDateOrigin.TimeOfDay:hh\\:mm\\:ss} - {eDateOrigin.TimeOfDay:hh\\:mm\\:ss}",
                Period.Tick => $"{bDateOrigin.TimeOfDay:hh\\:mm\\:ss\\.fff} - {eDateOrigin.TimeOfDay:hh\\:mm\\:ss\\.fff}",
                _ => $"{bDateOrigin:yyyy/MM/dd} - {eDateOrigin:yyyy/MM/dd}",
            };

            var decimalPlaces = (int)Model.Profile.AllAttributes.BandTitleValueDecimals.Value;
            // With 2 decimals the format is "{0:#,0.00}", so 1234.5 becomes "1,234.50".
            var format = "{0:#,0." + new string('0', decimalPlaces) + "}";
            string ValueToString(double value) => string.Format(format, value);
            // In fixed-slot mode, labels are added with no padding and each value goes into its
            // own sticky slot. The close prefix gets a slot too, because "L: " for the last bar
            // and "C: " for any earlier one may differ in width and would otherwise shift every
            // later field.
            if (Model.UseFixedTitleValueSlots)
            {
                AddToTitle(0, ("T: ", ChartColor.ChartText));
                AddStickyValue(canvas, ref _timeSlotWidth, intervalText, colorBasedOnCandle, 1);

                AddStickyValue(
                    canvas,
                    ref _closePrefixSlotWidth,
                    index == Model.LastBarIndex ? "L: " : "C: ",
                    ChartColor.ChartText,
                    0);
                AddStickyValue(canvas, ref _lastSlotWidth, ValueToString(last), colorBasedOnCandle, 1);

                AddToTitle(0, ("O: ", ChartColor.ChartText));
                AddStickyValue(canvas, ref _openSlotWidth, ValueToString(open), colorBasedOnCandle, 1);

                AddToTitle(0, ("Hi: ", ChartColor.ChartText));
                AddStickyValue(canvas, ref _highSlotWidth, ValueToString(high), colorBasedOnCandle, 1);

                AddToTitle(0, ("Lo: ", ChartColor.ChartText));
                AddStickyValue(canvas, ref _lowSlotWidth, ValueToString(low), colorBasedOnCandle, 1);

                AddToTitle(0, ("V: ", ChartColor.ChartText));
                AddStickyValue(canvas, ref _volumeSlotWidth, $"{volume:#,0}", colorBasedOnCandle, 1);
                return;
            }

            // In free-flowing mode, each label and value pair is one group followed by one space.
            AddToTitle(1, ("T: ", ChartColor.ChartText), (intervalText, colorBasedOnCandle));
            AddToTitle(1, (index == Model.LastBarIndex ? "L: " : "C: ", ChartColor.ChartText), (ValueToString(last), colorBasedOnCandle));
            AddToTitle(1, ("O: ", ChartColor.ChartText), (ValueToString(open), colorBasedOnCandle));
            AddToTitle(1, ("Hi: ", ChartColor.ChartText), (ValueToString(high), colorBasedOnCandle));
            AddToTitle(1, ("Lo: ", ChartColor.ChartText), (ValueToString(low), colorBasedOnCandle));
            AddToTitle(1, ("V: ", ChartColor.ChartText), ($"{volume:#,0}", colorBasedOnCandle));
        }

        private void AddTitlesValues(IChartCanvas canvas, int index)
        {
            if (!Model.Profile.ShowValuesInTitle)
            {
                return;
            }

            // Spaces after each indicator value, taken from configuration with a default of 2.
            int SpacesAfterValue = Configuration.GlobalSettings.Get(Configuration.GlobalParameter.IndicatorSpacesAfterValue, 2);

            // Only active indicators that are not the security indicator are listed, each starting
            // with its name.
            foreach (ChartIndicator indicator in Band.Indicators.FastReverse())
            {
                if (indicator.Active && !indicator.IsSecurityIndicator)
                {
                    // The indicator with this fixed ObjectID is left out while the first
                    // security's PositionAvgPrice is zero.
                    if (indicator.ObjectID == "00000005-0000-0000-0000-000000000000" && Model.Securities[0].ValuesSet.PositionAvgPrice == 0) continue;

                    AddToTitle(indicator.Name, ChartColor.ChartText, 1);
                    // Counted over TitleVisible alone, before the Visible filter below, so a
                    // hidden series can still cause series names to appear.
                    var titleVisibleSeriesCnt = Enumerable.Range(0, indicator.SeriesCnt).Count((seriesIndex) => indicator.Series(seriesIndex).TitleVisible);
                    // Indicator values use two fewer decimals than the bar values, never below 0:
                    // 4 gives 2 and 1 gives 0.
                    int dec = Math.Max(0, (int)Model.Profile.AllAttributes.BandTitleValueDecimals.Value - 2);

                    for (int i = 0; i < indicator.SeriesCnt; ++i)
                    {
                        ChartSeriesItem sds = indicator.Series(i);
                        if (!sds.TitleVisible || !sds.Visible)
                        {
                            continue;
                        }

                        // Series names appear only when at least two series are title-visible; if
                        // a name fills the title, this indicator's remaining series are skipped.
                        if (titleVisibleSeriesCnt >= 2 && !string.IsNullOrWhiteSpace(sds.DisplayName))
                        {
                            if (AddToTitle(sds.DisplayName, sds.Color, 1))
                            {
                                break;
                            }
                        }

                        string value = indicator.ChartAxis.LabelValue(sds[0, index], dec) ??
                                       ""; //Get original number rounding, then formatting

                        if (Model.UseFixedTitleValueSlots)
                        {
                            // Each series keeps its own slot width between rebuilds; it is read
                            // with a default of 0 and written back after AddStickyValue may have
                            // changed it.
                            string slotKey = $"{indicator.ObjectID}:{i}";
                            _indicatorValueSlots.TryGetValue(slotKey, out int slotWidth);
                            bool noMoreSpace = AddStickyValue(canvas, ref slotWidth, value, sds.Color, SpacesAfterValue);
                            _indicatorValueSlots[slotKey] = slotWidth;

                            if (!noMoreSpace)
                            {
                                continue;
                            }
                        }
                        else if (!AddToTitle(value, sds.Color, SpacesAfterValue))
                        {
                            continue;
                        }

                        // Reached only when the title is full. It leaves only the current
                        // indicator's series loop, so the next indicator still adds its name.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds the remaining candle time last, and only when the model places it on the title bar
        /// and the text is not empty.
        /// </summary>
        private void AddTitlesRemainingTimeOnTitleBar()
        {
            if (Model.RemainingCandleTimeLocation != RemainingCandleTimeLocation.OnTitleBar)
            {
                return;
            }

            string remainingTime = Model.GetRemainingTimeInCandlePresentation();
            if (string.IsNullOrEmpty(remainingTime))
            {
                return;
            }

            if (Model.UseFixedTitleValueSlots)
            {
                AddToTitle(0, ("Candle Close: ", ChartColor.ChartText));
                AddStickyValue(Model.Canvas!, ref _remainingTimeSlotWidth, remainingTime, ChartColor.ChartTextOverlay, 1);
                return;
            }

            AddToTitle(1, ("Candle Close: ", ChartColor.ChartText), (remainingTime, ChartColor.ChartTextOverlay));
        }

        /// <summary>
        /// Clears all slot widths when the key built from symbol, period, decimals and interval
        /// differs from the stored one, so widths grown for one setup do not leave gaps in another.
        /// Does nothing in free-flowing mode.
        /// </summary>
        private void ResetTitleSlotsIfNeeded()
        {
            if (Model == null || !Model.UseFixedTitleValueSlots)
            {
                return;
            }

            string symbol = Model.Symbol;
            string period = Band.SecurityIndicator != null ? GetPeriodAsString() : string.Empty;
            int decimals = (int)Model.Profile.AllAttributes.BandTitleValueDecimals.Value;
            string key = $"{symbol}|{period}|{decimals}|{Model.Interval}";
            if (_titleSlotKey == key)
            {
                return;
            }

            _titleSlotKey = key;
            _timeSlotWidth = 0;
            _closePrefixSlotWidth = 0;
            _lastSlotWidth = 0;
            _openSlotWidth = 0;
            _highSlotWidth = 0;
            _lowSlotWidth = 0;
            _volumeSlotWidth = 0;
            _remainingTimeSlotWidth = 0;
            _indicatorValueSlots.Clear();
        }

        /// <summary>
        /// Sizes the slot before placing the text. A wider text grows it, and a narrower text
        /// shrinks it to the text's own width only when the slack exceeds the width of "00". With a
        /// 70-pixel slot and a 14-pixel gap, a 50-pixel text shrinks the slot to 50, while a
        /// 62-pixel text keeps 70 and is right-aligned. Returns true when the title is full.
        /// </summary>
        private bool AddStickyValue(
            IChartCanvas canvas,
            ref int slotWidth,
            string text,
            ChartColor color,
            int spacesAfter)
        {
            int textWidth = MeasureTitle(canvas, text);
            if (textWidth > slotWidth)
            {
                slotWidth = textWidth;
            }
            else if (slotWidth - textWidth > CollapseGap(canvas))
            {
                slotWidth = textWidth;
            }

            return AddToTitleInSlot(spacesAfter, ref slotWidth, (text, color));
        }

        /// <summary>
        /// Measured at most once per AddTitles pass, unless the measurement is 0, in which case it
        /// is measured again on every call.
        /// </summary>
        private int CollapseGap(IChartCanvas canvas)
        {
            if (_collapseGap > 0)
            {
                return _collapseGap;
            }

            _collapseGap = MeasureTitle(canvas, "00");
            return _collapseGap;
        }

        private int MeasureTitle(IChartCanvas canvas, string text)
        {
            if (canvas == null || string.IsNullOrEmpty(text))
            {
                return 0;
            }

            // Measured with unlimited width and rounded up, so slot widths cover the full text.
            return (int)Math.Ceiling(canvas.MeasureString(text, FontItemType.Chart, int.MaxValue, ChartStringFormat.TitleFormat).Width);
        }

        /// <summary>
        /// Short period label. Minutes and seconds use the model's Interval, so an Interval of 5
        /// gives "5m", and unlisted periods give an empty string. Callers check SecurityIndicator
        /// for null first.
        /// </summary>
        private string GetPeriodAsString()
        {
            switch (Band.SecurityIndicator!.Security.Period)
            {
                case Sessions.Period.Month:
                    return "1Mon";
                case Sessions.Period.Week:
                    return "1w";
                case Sessions.Period.Day:
                    return "1D";
                case Sessions.Period.Minute:
                    return Model!.Interval + "m";
                case Sessions.Period.Second:
                    return Model!.Interval + "s";
                case Sessions.Period.Tick:
                    return "tick";
                default:
                    return string.Empty;
            }
        }
    }
}
