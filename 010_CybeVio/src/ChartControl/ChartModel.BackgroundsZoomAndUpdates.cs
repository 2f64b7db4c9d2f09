/*
 * Part of the chart model that paints chart decorations, recomputes the visible date window and
 * runs the drawing-tool and data-update workflows. Session shading and date separators each have
 * two paths: one reads precomputed items from the DrawingContext, and the other walks session
 * boundaries with the bar calculator's *Old methods; the DrawingContext path is tried first and
 * reports whether it handled the drawing. Zooming, resizing and data updates all end in
 * DoSetMinMax on the bottom axis, usually followed by AdjustChart and a refresh. ChartUpdate only
 * records a pending axis range, which PerformUpdates later applies under _updatesLock. Drawing
 * objects are created on a click in drawing mode, their pivots are filled by later clicks or
 * drags, and FinalizeDrawing turns the finished object into the selection.
 */
using BaseUtils.Markets;
using BaseUtils.Sessions2;
using BaseUtils.Sessions2.Interfaces;
using CybeVio.Data;
using CybeVio.Interfaces;
using RalvoLio.BaseClasses.DataRespond;
using CybeVio.ChartControl.Renderer;
using System.Runtime.InteropServices;
using BaseUtils;
using RalvoLio.BaseClasses.Markets;

// This is the main class that at the same time
// handles user actions and updates visualization given present chart status/mouse state.


namespace CybeVio.ChartControl
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Threading;
    using Sessions;
    using ChartRenderer;

    public partial class ChartModel
    {
        #region Drawing


        private void DrawCopyright()
        {
            if (!ShowCopyrightText)
            {
                return;
            }
            
            var textLeft = BandPrice.Left + 3;
            var textTop = BandPrice.Top + BandPrice.Height - (int) (ChartingAppNameSizeF.Height + ChartingCopyrightF.Height);

            Canvas.DrawString(ChartControlConsts.ChartingAppName,
                              FontItemType.Chart,
                              ChartColor.ChartCopyrightText,
                              new ChartPoint(textLeft, textTop),
                              ChartStringFormat.TitleFormat);

            Canvas.DrawString(ChartControlConsts.ChartingCopyright,
                              FontItemType.Chart,
                              ChartColor.ChartCopyrightText,
                              new ChartPoint(textLeft, textTop + (int) ChartingCopyrightF.Height),
                              ChartStringFormat.TitleFormat);
        }

        /// <summary>
        /// Paints the main security's symbol as a watermark over the first band, sized and faded by
        /// profile percentages.
        /// </summary>
        private void DrawSymbol()
        {
            if (!Profile.AllAttributes.ShowSymbol.Value)
            {
                return;
            }
            if (ChartBands.Count == 0 || !IsSubscriptionDataReady)
            {
                return;
            }

            var firstBand = ChartBands.First();
            var bounds = firstBand.ChartBounds;

            // The profile stores opacity as a percentage, so 30 becomes 0.3.
            var opacity = Profile.AllAttributes.SymbolOpacity.Value / 100f;

            var fontFamily = Profile.AllAttributes.SymbolFontFamily.Value;
            var fontSizePercent = Profile.AllAttributes.SymbolSize.Value;
            // The font size is a percentage of the first band's height. Example: a height of 500
            // and a SymbolSize of 20 give 100.
            var fontSize = (int) (bounds.Height / 100f * fontSizePercent);

            // Shifts the text box down by 12% of the font size, which is 12 pixels for a font size
            // of 100.
            bounds.Offset(0, (int) (fontSize * 0.12));

            Canvas.TextOut(bounds,
                           MainSecurity.Symbol,
                           fontFamily,
                           fontSize,
                           ChartFontStyle.Bold,
                           ChartStringFormat.SymbolFormat,
                           ChartColor.ChartText,
                           opacity);
        }

        /// <summary>
        /// Draws the fetched logo into the first band's bounds. Nothing is drawn until ResetChart
        /// has stored a non-empty image.
        /// </summary>
        private void DrawLogo()
        {
            if (!Profile.AllAttributes.ShowLogos.Value)
            {
                return;
            }
            if (ChartBands.Count == 0 || !IsSubscriptionDataReady)
            {
                return;
            }

            if (LogoImage == null || LogoImage.IsEmpty)
            {
                return;
            }

            var firstBand = ChartBands.First();
            var bounds = firstBand.ChartBounds;
            Canvas.DrawLogo(LogoImage, bounds);
        }

        /// <summary>
        /// Shows the rubber-band zoom area as a dashed 2-pixel outline, only while a manipulation
        /// is active and its rectangle has a non-zero size.
        /// </summary>
        private void DrawZoomRectangle()
        {
            if (!IsManipulating())
            {
                return;
            }
            if (!_manipulationData.ZoomRectangle.HasValue)
            {
                return;
            }

            if (_manipulationData.ZoomRectangle.Value.Size.IsEmpty)
            {
                return;
            }
            Canvas.DrawRectangle(ChartColor.ChartCursor,
                                 _manipulationData.ZoomRectangle.Value,
                                 2,
                                 PenStyle.Dash);
        }


        #endregion Drawing

        #region Band properties

        /// <summary>
        /// Copies the profile's candle width into every series of the main indicator. It does
        /// nothing before a main indicator exists. ProfileCandleWidthChanged calls it whenever the
        /// profile setting changes.
        /// </summary>
        private void UpdateCandleWidth()
        {
            if (MainIndicator == null)
            {
                return;
            }
            CandleWidth candleWidth = _profile.AllAttributes.CandleWidth.Value;
            for (int i = 0; i < MainIndicator.SeriesCnt; i++)
            {
                MainIndicator.Series(i).CandleWidth = candleWidth;
            }
        }


        #endregion

        #region Properties

        #region Market Hours


        /// <summary>
        /// Drops the cached rectangles. The clearing runs inside the scope returned by
        /// SuspendInvalidation(false), and that scope is disposed as soon as the block ends.
        /// </summary>
        void UpdateCachedProperties()
        {
            using (UsingScope scope = SuspendInvalidation(false))
            {
                _rectangles.Clear();
            }
        }


        #endregion


        #region Non-persisted properties

        #region Coordinates

        private ChartAxis CrossHairYAxis { get; set; }
        #endregion


        #region Background

        /// <summary>
        /// Shades every non-RTH session across all bands. The DrawingContext path is tried first.
        /// When it does not handle the drawing, this method steps through sessions with the old bar
        /// calculator. It returns early when shading is off or when the period is TAS or none.
        /// </summary>
        private void DrawNonRegularSessionsBackgrounds()
        {
            if (DrawNonRegularSessionsBackgroundsUsingContext())
            {
                return;
            }

            if (!Profile.ShadePrePostSessions)
            {
                return;
            }
            if (Period == Period.TAS || Period == Period.none)
            {
                return;
            }


            // Starts two periods before the visible minimum, so a session that is already open at
            // the left edge is found and shaded.
            var dateValue = BottomAxis.CalcDateFromPeriods(BottomAxis.AxisMinValue, -2);
            int P1, P2;
            P1 = P2 = ChartBounds.Left;
            // P1 is the left pixel of the current session's strip and P2 is its right pixel. After
            // each strip, the next strip starts where the previous one ended.
            while (dateValue <= BottomAxis.AxisMaxValue)
            {
                double sessionStart = MainSecurity.BarCalc.CalcCurrentSessionOld(dateValue);
                SessionType sessionType = MainSecurity.BarCalc.GetSessionTypeOld(sessionStart);
                var nextSessionStart = MainSecurity.BarCalc.CalcNextSessionOld(sessionStart);
                // Give an extra second
                double nextDT = nextSessionStart + 1.0 / (60 * 60 * 24);

                // When the next session starts past the visible maximum, the current strip runs to
                // the chart's right edge and the loop then stops.
                bool last = nextDT > BottomAxis.AxisMaxValue;
                if (last)
                {
                    P2 = ChartBounds.Right;
                }
                else
                {
                    P2 = BottomAxis.CalcXPosValue(nextSessionStart) - ChartBounds.Left;
                }

                if (sessionType != Sessions.SessionType.RTH)
                {
                    int w = P2 - P1;
                    // Strips of zero or negative width are skipped.
                    if (w > 0)
                    {
                        foreach (var band in ChartBands)
                        {
                            Canvas.FillRectangle(ChartColor.ChartAfterHoursBackground,
                                                 P1,
                                                 band.ChartBounds.Top,
                                                 w,
                                                 band.ChartBounds.Height);
                        }
                    }
                }
                if (last)
                {
                    break;
                }
                P1 = P2;
                // If the calculator returns a boundary equal to the current date, the loop keeps
                // asking for later boundaries so that the outer loop always moves forward.
                while (dateValue == nextDT)
                {
                    nextSessionStart = MainSecurity.BarCalc.CalcNextSessionOld(nextDT);
                    nextDT = nextSessionStart + 1.0 / (60 * 60 * 24);
                }
                dateValue = nextDT;
            }
        }

        /// <summary>
        /// Draws extended session backgrounds using DrawingContext. Useful for bars calculated using
        /// New SessionCalculator and custom holidays and shortened session (half days)
        /// This method also automatically considers the visibility setting of each session
        /// </summary>
        /// <returns>true if DrawingContext was used for drawing</returns>
        private bool DrawNonRegularSessionsBackgroundsUsingContext()
        {
            // Fills one horizontal strip over the full height of every band. RTH sessions and
            // zero-width strips are skipped.
            void DrawBackground(SessionType sessionType, int left, int right)
            {
                if (sessionType == Sessions.SessionType.RTH)
                {
                    return;
                }

                if (left == right)
                {
                    return;
                }
                foreach (var band in ChartBands)
                {
                    int w = right - left;
                    Canvas.FillRectangle(ChartColor.ChartAfterHoursBackground,
                                         left,
                                         band.ChartBounds.Top,
                                         w,
                                         band.ChartBounds.Height);
                }
            }

            // Returning false hands the work back to the legacy path in
            // DrawNonRegularSessionsBackgrounds. This happens when shading is off, when the new
            // calculator is not in use, or when the context is missing or empty.
            if (!Profile.ShadePrePostSessions)
            {
                return false;
            }

            if (!DrawUsingDrawingContext)
            {
                return false;
            }

            DrawingContext context = Context;
            if (context == null)
            {
                return false;
            }

            if (context.ItemsCount == 0)
            {
                return false;
            }

            // Consecutive items of the same session type are merged into one strip. p2 follows the
            // right coordinate of the run's latest item, and a change of type draws the finished
            // run and starts the next run at the old p2. Example: types Pre, Pre, RTH, RTH, Post
            // with right edges 10, 20, 30, 40, 50 shade Pre from the left edge to 20, skip RTH,
            // and shade Post from 40 to 50. With a single item, p1 and p2 both stay at the left
            // edge, so nothing is filled.
            int p1 = ChartBounds.Left;
            int p2 = ChartBounds.Left;
            SessionType prevType = context.SessionTypes[0];

            for (int i = 1; i < context.ItemsCount; i++)
            {
                if (prevType == context.SessionTypes[i])
                {
                    p2 = (int)context.CoordinatesRight[i];
                    continue;
                }

                DrawBackground(prevType, p1, p2);
                p1 = p2;
                p2 = (int)context.CoordinatesRight[i];
                prevType = context.SessionTypes[i];
            }
            DrawBackground(prevType, p1, p2);
            // Once the context has items, true is returned even when nothing was filled, so the
            // legacy path is not run as well.
            return true;
        }


        /// <summary>
        /// Draws dashed vertical lines at session boundaries for Day, Hour and Minute periods only.
        /// The DrawingContext path is tried first.
        /// </summary>
        private void DrawDateSeparators()
        {
            if (Period != Period.Day && Period != Period.Hour && Period != Period.Minute)
            {
                return;
            }

            if (DrawDateSeparatorsUsingContext())
            {
                return;
            }

            var showForOpen = Profile.AllAttributes.ShowDateSeparationForOpen.Value;
            var showForClose = Profile.AllAttributes.ShowDateSeparationForClose.Value;
            var showForDay = Profile.AllAttributes.ShowDateSeparationForDay.Value;

            if (!showForDay && !showForOpen && !showForClose)
            {
                return;
            }

            var separationColor = (ChartColor) (int) Profile.AllAttributes.DateSeparationColor.Value;
            var dt = BottomAxis.CalcDateFromPeriods(BottomAxis.AxisMinValue, -2);
            var penStyle = PenStyle.Dash;

            int prevPx = -1;
            // Each step moves dt one second past the next session start. The type of that next
            // session decides whether its opening gets a line.
            while (dt <= BottomAxis.AxisMaxValue)
            {
                double sessionStart = MainSecurity.BarCalc.CalcCurrentSessionOld(dt);
                double nextSessionStart = MainSecurity.BarCalc.CalcNextSessionOld(sessionStart);
                var oldDT = dt;
                dt = nextSessionStart + 1.0 / (60 * 60 * 24);
                // Stops if the date did not advance, which would otherwise loop forever.
                if (oldDT == dt)
                {
                    break;
                }

                var sessionType = MainSecurity.BarCalc.GetSessionTypeOld(nextSessionStart);
                // It is opening time of a new session
                switch (sessionType)
                {
                    // In this path, Closed is gated by the close flag, Pre by the open flag and
                    // RTH by the day flag. Any other session type always gets a line.
                    case Sessions.SessionType.Closed when !showForClose:
                    case Sessions.SessionType.Pre when !showForOpen:
                    case Sessions.SessionType.RTH when !showForDay:
                        continue;
                }
                // Pixel positions are taken relative to the chart's left edge. The walk ends at
                // the first boundary beyond the right edge.
                int px = BottomAxis.CalcXPosValue(nextSessionStart) - ChartBounds.Left;
                if (px > ChartBounds.Right)
                {
                    break;
                }

                // Two boundaries that fall on the same pixel produce one line.
                if (px == prevPx)
                {
                    continue;
                }

                prevPx = px;

                foreach (var band in ChartBands)
                {
                    // A line is drawn only in bands that extend to the right of it.
                    if (px < band.ChartBounds.Right)
                    {
                        Canvas.DrawLine(px,
                                        band.ChartBounds.Top,
                                        px,
                                        band.ChartBounds.Bottom,
                                        separationColor,
                                        2,
                                        penStyle);
                    }
                }
            }
        }

        /// <summary>
        /// Draws date separator lines using DrawingContext. 
        /// This method automatically considers ShowDateSeparationFor* flags set in profile
        /// </summary>
        /// <returns>true if date separators were drawn using DrawingContext</returns>
        private bool DrawDateSeparatorsUsingContext()
        {
            // Returns false only when the caller should fall back to the legacy walk. When every
            // ShowDateSeparationFor* flag is off, it returns true, so neither path draws anything.
            if (!DrawUsingDrawingContext)
            {
                return false;
            }

            DrawingContext context = Context;
            if (context == null)
            {
                return false;
            }

            if (context.ItemsCount == 0)
            {
                return false;
            }

            var showForOpen = Profile.AllAttributes.ShowDateSeparationForOpen.Value;
            var showForClose = Profile.AllAttributes.ShowDateSeparationForClose.Value;
            var showForDay = Profile.AllAttributes.ShowDateSeparationForDay.Value;

            if (!showForDay && !showForOpen && !showForClose)
            {
                return true;
            }

            ChartColor separationColor = (ChartColor)(int)Profile.AllAttributes.DateSeparationColor.Value;
            var penStyle = PenStyle.Dash;

            // A line is drawn at an item's left coordinate when the session object or the calendar
            // date of PeriodsFrom differs from the previous item's. Because session starts as
            // null, the first item counts as a change whenever its session is not null.
            ISessionInfo session = null;
            var date = DateTime.MinValue;
            for (int i = 0; i < context.ItemsCount; i++)
            {
                var curSession = context.Sessions[i];
                var curType = context.SessionTypes[i];
                var curDate = context.PeriodsFrom[i].Date;

                if ((!ReferenceEquals(session, curSession) || date != curDate))
                {
                    session = curSession;
                    date = curDate;

                    // Here Closed is gated by the close flag, Pre by the day flag and RTH by the
                    // open flag. The tracked session and date are updated before this check. A
                    // skipped boundary is therefore not drawn later for other items of the same
                    // session and date.
                    switch (curType)
                    {
                        case Sessions.SessionType.Closed when !showForClose:
                        case Sessions.SessionType.Pre when !showForDay:
                        case Sessions.SessionType.RTH when !showForOpen:
                            continue;
                    }

                    foreach (var band in ChartBands)
                    {
                        int px = (int)context.CoordinatesLeft[i];
                        Canvas.DrawLine(px,
                                        band.ChartBounds.Top,
                                        px,
                                        band.ChartBounds.Bottom,
                                        separationColor,
                                        2,
                                        penStyle);
                    }
                }
            }

            return true;
        }

        #endregion


        #region Using New SessionsCalculator and DrawingContext

        /// <summary>
        /// Precomputed per-bar data used by the *UsingContext drawing paths: session, session type,
        /// period start and left/right pixel coordinates. It is recalculated for the current axis
        /// range by UpdateContext.
        /// </summary>
        public DrawingContext Context { get; private set; }

        /// <summary>
        /// A static property that follows the global SessionCalculator setting, so it has the same
        /// value for every chart model.
        /// </summary>
        public static bool DrawUsingDrawingContext => SessionCalculator.UseNewCalculator;

        /// <summary>
        /// Recalculates the context for the bottom axis's current min and max converted to dates.
        /// While Context is null it stays null, and the drawing methods then use their legacy
        /// paths.
        /// </summary>
        private void UpdateContext()
        {
            Context = Context?.CalculateViaDates(BottomAxis.AxisMinValue.ToDate(), BottomAxis.AxisMaxValue.ToDate());
        }

        #endregion Using New SessionsCalculator and DrawingContext


        /// <summary>
        /// Raised whenever DrawingToolbarForm should be toggled on or off.
        /// Args is set to true when toolbar should go on and to false when it should go off.
        /// </summary>
        public event EventHandler<bool> DrawingToolbarDialogRequest;

        /// <summary>
        /// The request event is raised only on a real change, and its argument is the new value.
        /// </summary>
        public bool IsDrawingToolbarOn
        {
            get => _isDrawingToolbarOn;
            set
            {
                if (_isDrawingToolbarOn == value)
                {
                    return;
                }

                _isDrawingToolbarOn = value;
                OnDrawingToolbarDialogRequest(value);
            }
        }

        protected virtual void OnDrawingToolbarDialogRequest(bool e)
        {
            DrawingToolbarDialogRequest?.Invoke(this, e);
        }

        /// <summary>
        /// Sends the old and new status as one tuple argument.
        /// </summary>
        protected virtual void OnDrawingObjectStatusChanged(
            DrawingObjectStatus from, DrawingObjectStatus to)
        {
            DrawingObjectStatusChanged?.Invoke(this, (from, to));
        }

        #region Reset Rect Get functions

        /// <summary>
        /// Raises PropertyChange with empty arguments and no property name.
        /// </summary>
        public virtual void OnPropertyChanged()
        {
            PropertyChange?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        // flags whether current drawing would not be removed after drawn single instance
        // or single drawing commmand ( We could use the same flag here instead of defining local var m_DrawOnce)
        public bool MultiDrawingOn
        {
            get => _multiDrawingOn;
            // Switching multi-drawing off also clears InitiateDrawing. RestartDrawingIfRequested
            // then stops starting a new object of the same class. The change notification carries
            // the property name.
            set
            {
                if (_multiDrawingOn == value)
                {
                    return;
                }

                _multiDrawingOn = value;
                if (!value)
                {
                    InitiateDrawing = false;
                }
                RaisePropertyChange("MultiDrawingOn");
            }
        }

        /// <summary>
        /// Read by RestartDrawingIfRequested to decide whether another object of the current
        /// drawing class is started.
        /// </summary>
        public bool InitiateDrawing { get; set; }
        #endregion Non-persisted properties

        #endregion Properties

        #region Zooming and panning routines

        /// <summary>
        /// Clears forced min/max values from the axes of all indicators, including band indicators,
        /// security price axes and light-volume axes. With resetDateTime the horizontal range is
        /// also reset, to InitialRange when positive and to a best fit otherwise.
        /// AdjustChart(false) runs in both cases.
        /// </summary>
        public void ResetZoomAndPan(bool resetDateTime)
        {
            // Null axes are always skipped. When resetDateTime is false, the bottom axis is also
            // skipped so the visible date window is kept.
            bool SkipAxis(ChartAxis axis)
            {
                if (axis == null)
                {
                    return true;
                }
                if (resetDateTime)
                {
                    return false;
                }

                return BottomAxis == axis;
            }

            foreach (var el in Indicators)
            {
                if (!SkipAxis(el.ChartAxis))
                {
                    el.ChartAxis.ClearForceMinMax();
                }
            }

            foreach (var band in ChartBands)
            {
                foreach (var el in band.Indicators)
                {
                    if (!SkipAxis(el.ChartAxis))
                    {
                        el.ChartAxis.ClearForceMinMax();
                    }
                }

                // The light-volume axis is cleared under the same check as the security
                // indicator's price axis.
                if (!SkipAxis(band.SecurityIndicator?.ChartAxis))
                {
                    band.SecurityIndicator?.ChartAxis?.ClearForceMinMax();
                    band.SecurityIndicator?.LightVolumeAxis?.ClearForceMinMax();
                }
            }

            if (resetDateTime)
            {
                if (InitialRange > 0)
                {
                    Range = InitialRange;
                }
                else
                {
                    OnCheckBestFitBars(true, out _);
                }
            }

            AdjustChart(false);
        }


        /// <summary>
        /// Shows the whole data range from GetRangeStart to GetRangeEnd, or default bounds when
        /// there are no values. It then adjusts, refreshes and raises AfterZoom.
        /// </summary>
        public void UnZoom()
        {
            if (MainSecurity.ValuesSet.Count == 0)
            {
                SetDefaultMinMax();
            }
            else
            {
                DoSetMinMax(GetRangeStart(), GetRangeEnd(), true);
            }

            AdjustChart(true);
            Refresh();
            AfterZoom?.Invoke(this, EventArgs.Empty);
        }

        //zoom the chart view in to make data appear bigger
        public bool ZoomIn()
        {
            return ZoomIn(4);
        }

        /// <summary>
        /// Narrows the window by one increment-th of its periods, but never below 30 periods.
        /// Example: 200 periods with increment 4 become 150. It returns false when the window
        /// cannot shrink; otherwise it applies the new range through DoSetMinMax.
        /// </summary>
        public bool ZoomIn(int increment)
        {
            var min = BottomAxis.AxisMinValue;
            var max = BottomAxis.AxisMaxValue;
            var pIr = BottomAxis.GetPeriodsInRange(min, max) - 1;
            var newPIR = Math.Max(30, pIr - (pIr / increment));
            switch (ZoomTarget)
            {
                // Right-side zoom keeps the maximum fixed and moves the minimum to newPIR+1
                // periods before it, never earlier than the current minimum.
                case ChartZoomTarget.RightSide:
                    min = Math.Max(min, BottomAxis.CalcDateFromPeriods(max, -(newPIR + 1)));
                    break;
                case ChartZoomTarget.None:
                default:
                    // When the visible maximum is within four periods of the data end, or past it,
                    // the window is anchored to the data end. When the visible minimum is within
                    // four periods of the data start, it is anchored to the data start instead.
                    // Otherwise the zoom is centred.
                    if (BottomAxis.CalcDateFromPeriods(GetRangeEnd(), -4) < max || ZoomTarget == ChartZoomTarget.RightSide)
                    {
                        max = GetRangeEnd();
                        min = BottomAxis.CalcDateFromPeriods(max, -(newPIR + 1));
                    }
                    else if (BottomAxis.CalcDateFromPeriods(GetRangeStart(), 4) > min)
                    {
                        min = GetRangeStart();
                        max = BottomAxis.CalcDateFromPeriods(min, newPIR);
                    }
                    else
                    {
                        // Centred zoom splits the reduction between both ends. Example: 200
                        // periods going to 150 give a diff of 50, so the maximum moves back 25
                        // periods and the minimum forward 25. An odd diff such as 51 is first
                        // lowered to 50.
                        var diff = pIr - newPIR;
                        if (diff == 0)
                        {
                            return false;
                        }

                        if (pIr - diff < 30)
                        {
                            return false;
                        }

                        if (diff % 2 != 0)
                        {
                            diff -= diff % 2;
                        }

                        max = BottomAxis.CalcDateFromPeriods(max, -(diff / 2));
                        diff -= diff / 2;
                        min = BottomAxis.CalcDateFromPeriods(min, diff);
                    }
                    break;

            }

            DoSetMinMax(min, max, true);
            return true;
        }

        /// <summary>
        /// Caps the window at one bar per pixel of valid axis width, or one per six pixels for
        /// point-and-figure. Example: 1200 pixels allow 1200 bars, or 200 for point-and-figure.
        /// </summary>
        public int MaxBarsToShow()
        {
            var multi = ChartType switch
            {
                ChartType.PointAndFigure => 6,
                _ => 1
            };

            return BottomAxis.ValidAxisWidth / multi;
        }

        public bool ZoomOut()
        {
            return ZoomOut(4);
        }

        //zoom the chart view out to extend what we are seeing
        public bool ZoomOut(int increment)
        {
            var maxBars = MaxBarsToShow();
            var min = BottomAxis.AxisMinValue;
            var max = BottomAxis.AxisMaxValue;

            double scale = 1 / (1 - 1.0 / increment);
            int pIr = BottomAxis.GetPeriodsInRange(min, max);
            var diff = (int)(pIr * scale) - pIr;
            if (diff % 2 != 0)
            {
                diff++;
            }

            var newPIR = pIr + diff;
            // The new width is clamped to at least 30 periods and at most MaxBarsToShow. A diff of
            // one period or less counts as no change and returns false, as happens when the window
            // is already at the bar limit.
            if (newPIR < 30)
            {
                diff = 30 - pIr;
            }
            else if (newPIR >= maxBars)
            {
                diff = maxBars - pIr;
            }
            newPIR = pIr + diff;

            if (diff <= 1)
            {
                return false;
            }

            var currStart = GetRangeStart();
            var currEnd = GetRangeEnd();
            switch (ZoomTarget)
            {
                // Right-side zoom-out extends only the minimum, by the whole diff, and never
                // before the data start.
                case ChartZoomTarget.RightSide:
                    min = Math.Max(currStart, BottomAxis.CalcDateFromPeriods(min, -diff));
                    break;
                case ChartZoomTarget.None:
                default:
                    // Centred zoom-out moves each end by half the diff, 17 periods in the example
                    // above. If both ends pass the data bounds, the full data range is shown. If
                    // only one end passes, that end is pinned to its data bound and the window is
                    // rebuilt newPIR periods from it.
                    var portion = diff / 2;
                    min = BottomAxis.CalcDateFromPeriods(min, -portion);
                    max = BottomAxis.CalcDateFromPeriods(max, portion);

                    if (min <= currStart && max >= currEnd)
                    {
                        min = currStart;
                        max = currEnd;
                    }
                    else if (min <= currStart)
                    {
                        min = currStart;
                        max = BottomAxis.CalcDateFromPeriods(min, newPIR);
                    }
                    else if (max >= currEnd)
                    {
                        max = currEnd;
                        min = BottomAxis.CalcDateFromPeriods(max, -newPIR);
                    }
                    break;
            }

            DoSetMinMax(min, max, true);
            ResetBarWidth();
            AdjustChart(true);
            return true;
        }

        /// <summary>
        /// Marks the model dirty. The window is recomputed only for tick-based date axes with at
        /// least 30 values.
        /// </summary>
        public void OnResize()
        {
            if (IsDisposing || IsDisposed)
            {
                return;
            }

            Dirty = true;

            if (MainSecurity.ValuesSet.Count >= 30 && BottomAxis.DTAxisType == DTAxisType.Ticks)
            {
                // The new end is the later of the current UTC time and the data end, capped at the
                // axis maximum. The start is derived by CalculateMinDate from that end and the
                // current bar width and spacing.
                var rangeEnd = Math.Min(Math.Max(DateTime.UtcNow.ToOADate(), GetRangeEnd()),
                                        BottomAxis.AxisMaxValue);
                var rangeStart = CalculateMinDate(rangeEnd, BarWidth, BarSpacing);
                DoSetMinMax(rangeStart, rangeEnd, true);
                AdjustChart(false);
                RecalculateBandHeights();
                Refresh();
            }
        }

        #endregion

        #region Drawing Tools Objects

        /// <summary>
        /// Makes the band under the point current. The security band is that same band when it has
        /// a security indicator, and otherwise the main indicator's owner band. The returned band
        /// may be null.
        /// </summary>
        public ChartBand SelectBand(ChartPoint pt)
        {
            CurrentBand = GetBandFromPos(pt);
            CurrentSecurityBand = CurrentBand?.SecurityIndicator != null
                                      ? CurrentBand
                                      : MainIndicator.BandOwner;
            return CurrentBand;
        }

        /// <summary>
        /// Turns the finished drawing object into the selection. It returns to Select mode and
        /// persists all drawing objects, then sets the status to Selected.
        /// </summary>
        public void FinalizeDrawing()
        {
            ChartDrawingObject obj = DrawingObj;

            DrawingObj = null;
            CurrentMode = ChartUserMode.Select;
            SelectedObj = obj;
            SaveDrawingObjects();
            DrawingObjectStatus = DrawingObjectStatus.Selected;
        }
       
        /// <summary>
        /// Replaces the point with the current band's closest glue point. It returns the point
        /// unchanged when there is no current band or no glue point.
        /// </summary>
        public ChartPoint SnapDrawingPoint(ChartPoint point, bool convertToBand)
        {
            return CurrentBand?.ChartGluePoints.FindClosestGlue(point, convertToBand) ?? point;
        }

        /// <summary>
        /// In Drawing mode, a click either commits the current pivot of the object being drawn or
        /// creates a new object of CurrentDrawingObjClass. The result is true unless the status
        /// ends as NoObject.
        /// </summary>
        public bool HandleDrawingClick(ChartPoint point)
        {
            if (CurrentMode != ChartUserMode.Drawing)
            {
                return false;
            }

            if (DrawingObj != null)
            {
                var snappedPoint = SnapDrawingPoint(point, true);
                DrawingObj.SetPivot(DrawingObj.CurrentPivot, snappedPoint, true);
                DrawingObjectStatus = DrawingObjectStatus.Drawing;
                SetDrawingObjectCursor(point);
                return DrawingObjectStatus != DrawingObjectStatus.NoObject;
            }

            if (CurrentDrawingObjClass == null)
            {
                return false;
            }

            TriggerOnChange();
            // The object is built by reflection through the constructor matching
            // ChartDrawingObject.ConstructorParams. The status becomes NoObject when that
            // constructor is absent.
            var constructor = CurrentDrawingObjClass.GetConstructor(ChartDrawingObject.ConstructorParams);
            if (constructor == null)
            {
                DrawingObjectStatus = DrawingObjectStatus.NoObject;
                return false;
            }

            var band = GetBandFromPos(point) ?? CurrentBand;
            if (band == null)
            {
                return false;
            }

            // The click is converted to band coordinates before snapping, so convertToBand is
            // false here. The new object's first and second points both start at that spot.
            var startPoint = SnapDrawingPoint(band.ChartToBand(point), false);
            var obj = (ChartDrawingObject)constructor.Invoke(new object[] { this, band, startPoint, startPoint });
            DrawingObj = obj;
            EndManipulation();
            SetDrawingObjectCursor(point);
            DrawingObjectStatus = DrawingObjectStatus.Drawing;
            // A text note is selected at once and its properties are opened so its text can be
            // entered.
            if (obj is ChartTextNote)
            {
                SelectedObj = obj;
                RaiseOpenProperties();
            }

            // An object with no pivots is complete as soon as it is created.
            if (obj.NumPivots == 0)
            {
                DrawingObjectStatus = DrawingObjectStatus.Selected;
            }

            return DrawingObjectStatus != DrawingObjectStatus.NoObject;
        }

        /// <summary>
        /// Moves the current pivot to the snapped mouse position without committing it, so the
        /// object follows the mouse.
        /// </summary>
        public void PreviewDrawingPivot(ChartPoint point)
        {
            if (CurrentMode != ChartUserMode.Drawing || DrawingObj == null)
            {
                return;
            }

            var snappedPoint = SnapDrawingPoint(point, true);
            DrawingObj.SetPivot(DrawingObj.CurrentPivot, snappedPoint, false);
        }

        public void CompleteDrawingPivotOnMouseUp(ChartPoint point)
        {
            if (CurrentMode != ChartUserMode.Drawing || DrawingObj == null)
            {
                return;
            }

            // The pivot is committed only if the mouse was released more than 3 pixels from the
            // position stored at the last click. Example: after a click at (100,100), a release at
            // (102,101) is ignored and a release at (110,100) sets the pivot.
            if (point.X < MovingObjectPos.X - 3 || point.X > MovingObjectPos.X + 3 ||
                point.Y < MovingObjectPos.Y - 3 || point.Y > MovingObjectPos.Y + 3)
            {
                DrawingObj.SetPivot(DrawingObj.CurrentPivot, SnapDrawingPoint(point, true), true);
                SetDrawingObjectCursor(point);
            }
        }

        public void RestartDrawingIfRequested()
        {
            if (InitiateDrawing && CurrentDrawingObjClass != null)
            {
                DrawObject(CurrentDrawingObjClass);
            }
        }

        /// <summary>
        /// Compares the pivots still to place with the object's pivot count. A negative count
        /// finalizes the object; otherwise the cursor for that count is shown. The point is stored
        /// as MovingObjectPos for the mouse-up check. Example: 2 pivots with CurrentPivot 1 leave
        /// 1, which selects the Drawing2 cursor.
        /// </summary>
        public void SetDrawingObjectCursor(ChartPoint pt)
        {
            int remainingPivots = DrawingObj.NumPivots - DrawingObj.CurrentPivot;
            if (remainingPivots < 0)
            {
                DrawingObjectStatus = DrawingObjectStatus.Drawing;
                FinalizeDrawing();
            }
            else
            {
                SetDrawingObjectCursor(remainingPivots);
            }

            MovingObjectPos = pt;
        }

        /// <summary>
        /// Maps the number of remaining pivots to a cursor: -1 finalizes, 0 to 3 select the drawing
        /// cursors, and any other value gives the default cursor.
        /// </summary>
        public void SetDrawingObjectCursor(int currentPivot)
        {
            switch (currentPivot)
            {
                case -1:
                    FinalizeDrawing();
                    break;
                case 0:
                    CurrentCursor = ChartCursor.Drawing0;
                    break;
                case 1:
                    CurrentCursor = ChartCursor.Drawing2;
                    break;
                case 2:
                    CurrentCursor = ChartCursor.Drawing3;
                    break;
                case 3:
                    CurrentCursor = ChartCursor.Drawing4;
                    break;
                default:
                    CurrentCursor = ChartCursor.Default;
                    break;
            }
        }

        #endregion

        #region Unique band identifier

        /// <summary>
        /// Atomically increments the static counter shared by all chart models and returns the new
        /// value, so concurrent callers never receive the same id.
        /// </summary>
        public static int NextBandUniqueIdentifier
        {
            get { int id = Interlocked.Increment(ref BandUniqueIdentifier);
                  return id;
            }
        }

        /// <summary>
        /// Atomically overwrites the shared counter, so the next id handed out is id + 1.
        /// </summary>
        private void SetBandUniqueIdentifier(int id)
        {
            Interlocked.Exchange(ref BandUniqueIdentifier, id);
        }
        #endregion

        #region Perform updates

        /// <summary>
        /// Applies the range left by ChartUpdate, then clears it so it is applied once. The start
        /// is never earlier than the data start. While the user is manipulating, the range is
        /// dropped, but the chart is still adjusted and refreshed.
        /// </summary>
        public void PerformUpdates()
        {
            lock (_updatesLock)
            {
                if (_updateDateMinMax == null)
                {
                    return;
                }

                var (minDT, maxDT) = _updateDateMinMax.Value;
                _updateDateMinMax = null;
                if (!IsManipulating())
                {
                    DoSetMinMax(Math.Max(minDT, GetRangeStart()), maxDT, true);
                }
                AdjustChart(false);
                Refresh();
            }
        }

        #endregion

        #region Methods

        #region Updating methods

        /// <summary>
        /// Reacts only to the main security's values set. Updates that are not new bars mark the
        /// model dirty. Immediate updates outside a manipulation store a pending range for
        /// PerformUpdates instead of changing the axis here.
        /// </summary>
        public void ChartUpdate(ValuesSet sender, bool updateNow, bool newBar, bool output)
        {
            if (!ReferenceEquals(sender, MainSecurity.ValuesSet))
            {
                return;
            }

            if (!newBar)
            {
                Dirty = true;
            }

            if (!updateNow)
            {
                return;
            }
            if (IsManipulating())
            {
                return;
            }

            // Without snap-to-right, and when the window already ends at the data end, the current
            // window is queued unchanged.
            if (!SnapToRightMode)
            {
                _updateDateMinMax = (BottomAxis.AxisMinValue, BottomAxis.AxisMaxValue);
                return;
            }

            var rangeEnd = GetRangeEnd();
            if (BottomAxis.AxisMaxValue == rangeEnd)
            {
                _updateDateMinMax = (BottomAxis.AxisMinValue, BottomAxis.AxisMaxValue);
                return;
            }

            // Under the old calculator GetRange counts both ends: the periods between them are one fewer.
            var diff = (int) BottomAxis.GetRange() - DateChartAxis.BothEnds;
            // The window keeps its current width, but at least 30 periods, and is moved to end at
            // the data end. Example: a width of 120 gives an offset of -120, and a width of 10 is
            // raised to -30.
            var startOffset = -Math.Max(30, diff);

            if (Period == Period.Day && Interval == 60 && rangeEnd == BottomAxis.AxisMaxValue)
            {
                if(RalvoLio.FixAPI.Enums.SecurityTypeHelpers.FromSymbol(Symbol) == SecurityType.Crypto)
                {
                    startOffset--;
                }
            }

            var newMin = BottomAxis.CalcDateFromPeriods(rangeEnd, startOffset);
            _updateDateMinMax = (newMin, rangeEnd);
        }

        #endregion Updating methods

        #region Chart updating methods

        /// <summary>
        /// Performs the immediate redraw for new data. Without a control, or while disposing, it
        /// does nothing. When the update is not immediate or has no output, only the context,
        /// trades and custodian positions are reloaded.
        /// </summary>
        public void ChartUpdateUnsafe(ValuesSet sender, bool updateNow, bool newBar, bool output)
        {
            void UpdateContextAndTrades()
            {
                UpdateContext();
                LoadTrades();
                LoadCustodianPositions();
            }

            if (Control == null)
            {
                return;
            }

            if (IsDisposing)
            {
                return;
            }

            // Output updates re-enable trade drawing.
            if (output)
            {
                _preventTradesDrawing = false;
            }

            if (!updateNow || !output)
	        {
                UpdateContextAndTrades();
                return;
            }

            double rangeEnd = GetRangeEnd();
            // When the data end lies before the visible maximum, the window is shifted to end at
            // the data end, keeping the same number of periods (two fewer for TAS). The new range
            // is set on the dispatcher with dates computed here.
            if (!IgnoreRangeEndDifference && rangeEnd < BottomAxis.AxisMaxValue)
            {
                var increment = BottomAxis.GetPeriodsInRange(BottomAxis.AxisMinValue, BottomAxis.AxisMaxValue);

                if (Period == Period.TAS)
                {
                    increment -= 2;
                }
                
                var minDate = BottomAxis.CalcDateFromPeriods(rangeEnd, -increment);

                Control.InvokeOnDispatcher(() =>
                                           {
                                               ForceDoSetMinMax(minDate, rangeEnd);
                                           });
            }

            ReadVisibleFirstAndLastIndex();
            AdjustChart(true);
            Control.Invalidate();
            UpdateContextAndTrades();
        }

        public void ChartChanged()
        {
            ResetVisibleFirstAndLastIndex(FirstVisibleIndex, LastVisibleIndex);
            Changed();
        }

        /// <summary>
        /// Entering Panning starts a custom manipulation that allows all panning at the current
        /// position, and leaving Panning ends it. The handler is skipped while
        /// OnManipulationStarted changes the mode itself.
        /// </summary>
        private void OnCurrentModeChanged(object sender, ChartUserModeChangedEventArgs e)
        {
            if (_preventCurrentModeChangeHandler || e.NewValue == e.OldValue)
            {
                return;
            }

            if (e.NewValue == ChartUserMode.Panning)
            {
                StartManipulation(Position, ManipulationMode.Custom, ManipulationAllowedActions.PanningAll);
                return;
            }

            if (e.OldValue == ChartUserMode.Panning)
            {
                EndManipulation();
            }
        }

        private void OnManipulationStarted(object sender, EventArgs e)
        {
            if (!_manipulationData.IsActive)
            {
                return;
            }

            // The guard flag keeps these mode changes from starting a second manipulation through
            // OnCurrentModeChanged.
            _preventCurrentModeChangeHandler = true;
            // Panning mode is used when trades may be moved or when a horizontal or
            // horizontal-parallel line is being dragged.
            if (CanMoveTrade(_manipulationData.AllowedActions))
            {
                CurrentMode = ChartUserMode.Panning;
            }

            if (_manipulationData.DrawingObjectToMove is ChartHorizontalLine)
            {
                CurrentMode = ChartUserMode.Panning;
            }

            if (_manipulationData.DrawingObjectToMove is ChartHorizontalParallelLine)
            {
                CurrentMode = ChartUserMode.Panning;
            }

            _preventCurrentModeChangeHandler = false;
        }

        private void OnManipulationCompleted(object sender, EventArgs e)
        {
            // Any manipulation that ends in Panning returns the chart to Select mode.
            if (CurrentMode == ChartUserMode.Panning)
            {
                CurrentMode = ChartUserMode.Select;
            }
        }

        private void ProfileCandleWidthChanged(object sender, EventArgs e)
        {
            UpdateCandleWidth();
        }

        #endregion

        #region Data
        #region Updating Data

        /// <summary>
        /// Saves drawing objects before the data changes and raises the nesting count that
        /// EndDataUpdate lowers.
        /// </summary>
        public void BeginDataUpdate()
        {
            SaveDrawingObjects();
            m_UpdatingDataCount++;
        }

        public void EndDataUpdate(bool forceRefresh = false, bool preserveViewport = false)
        {
            // Begin/End calls nest. Data is refreshed only when the outermost update ends, but
            // drawing objects are reloaded on every call. With preserveViewport the bottom axis
            // keeps the range it showed before the refresh.
            m_UpdatingDataCount--;
            // Example: two Begin calls and then two End calls. The first End only reloads drawing
            // objects, and the second also refreshes the data. The saved range is restored only
            // when its maximum exceeds its minimum.
            if (m_UpdatingDataCount == 0)
            {
                var (axisMin, axisMax) = (BottomAxis.AxisMinValue, BottomAxis.AxisMaxValue);
                RefreshData(forceRefresh);
                if (preserveViewport && axisMax > axisMin)
                    DoSetMinMax(axisMin, axisMax, true);
            }

            LoadDrawingObjects();
        }

        #endregion
        #region Reset Data

        /// <summary>
        /// Rebinds the chart to a new values set. It clears forced axis ranges and builds the
        /// security, then points the bottom axis and every indicator at the master values. It also
        /// refreshes the logo and rebuilds the trailing-stop watcher's orders from the current
        /// trades.
        /// </summary>
        public void ResetChart(ValuesSet newValues)
        {
            BottomAxis.ClearForceMinMax();

            foreach (ChartBand band in ChartBands)
            {
                band.Axis?.ClearForceMinMax();
            }

            SecurityManager.CreateSecurity(newValues, "Charts");
            var masterSymbol = Security.MasterValues;
            BottomAxis.Values = masterSymbol.DateValues;
            masterSymbol.ChartCalculator.SetSessionTypesVisible(SessionsVisibleMask);
            MainSecurity.SetValuesSet(masterSymbol);
            // The symbol, period and interval fields are copied from the new values set before the
            // indicator name and security fields are set from them.
            _symbol = MainSecurity.ValuesSet.Symbol;
            _period = MainSecurity.ValuesSet.Period;
            _interval = MainSecurity.ValuesSet.Interval;


            MainIndicator.Name = _symbol;
            MainSecurity.Symbol = _symbol;
            MainSecurity.Period = Period;

            // Without a logo service the image is null, so DrawLogo draws nothing.
            IImage image = LogoService?.GetOrStartFetch(Symbol, Control);
            LogoImage = image;

            for (int i = 0; i < Indicators.Count; i++)
            {
                Indicators[i].ChartAxis.ClearForceMinMax();
                Indicators[i].SetValuesSet(MainSecurity.ValuesSet);
                Indicators[i].Refresh();
            }

            // Existing orders are cleared, then the watcher is pointed at the new values before
            // the orders are rebuilt from _trades.
            TrailingStopWatcherService.ClearOrders();
            TrailingStopWatcherService.ValuesSet = masterSymbol;
            TrailingStopWatcherService.ReplaceOrders(_trades);
        }
        #endregion
        #endregion Data

        #endregion Methods
    }
}
