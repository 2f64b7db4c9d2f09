/*
 * Loads bar data into the chart's main security and picks the visible window on the bottom axis,
 * then turns pointer, touch and wheel gestures into chart actions. Each loader runs between
 * BeginUpdate and EndUpdate in try/finally and sets the window from the last bar plus a best-fit
 * bar count. StartManipulation stores a snapshot of the gesture in _manipulationData: start point,
 * band, hit part, axis ranges, trade and resize data. The HandleManipulation variants run an
 * ordered list of Try* actions against that snapshot and stop at the first one that acts.
 * EndManipulation closes the snapshot, applies a pending rectangle zoom or trade move, records the
 * final date range and raises ManipulationCompleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalvoLio.Models.Charts;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Data;

using CybeVio.Interfaces;
using BaseUtils;
using BaseUtils.Container;
using RalvoLio.Models.BusinessEntities.StockQuotes;
using CybeVio.Extensions;

namespace CybeVio.ChartControl;

public partial class ChartModel
{
    #region Data loading

    /// <summary>
    /// Does nothing while an update batch is open (m_UpdatingDataCount not zero) or while the model
    /// is being torn down. With a strategy security it only resets the visible window and labels.
    /// Without one it also reloads the bars and resets the chart.
    /// </summary>
    public void RefreshData(bool forceRefresh)
    {
        if (m_UpdatingDataCount != 0) return;
        if (IsDestroying) return;

        // Set on every call that passes the guards above; nothing in this method clears it.
        _preventTradesDrawing = true;

        if (StrategySecurity != null)
        {
            double minDate, maxDate;
            // bestFitBars is how many bars the visible window spans; both axis branches below
            // measure the window with it.
            OnCheckBestFitBars(false, out int bestFitBars);

            // On the date axis (Ticks) the axis min and max are dates taken from DateValues. On
            // the candle-index axis they are bar counts. The branch assumes DateValues holds at
            // least one bar.
            if (BottomAxis.DTAxisType == DTAxisType.Ticks)
            {
                maxDate = MainSecurity.ValuesSet.DateValues[MainSecurity.ValuesSet.DateValues.Count - 1];
                if (!IsIntraday)
                {
                    // Non-intraday charts move the right edge two periods past the last bar to
                    // leave space on the right. The int cast drops the fraction of the OLE
                    // Automation date, keeping the whole day: a result of 45002.75 becomes 45002.
                    maxDate = (int)BottomAxis.CalcDateFromPeriods(maxDate, 2);
                }

                // The left edge is bestFitBars periods before the right edge, so exactly
                // bestFitBars periods are visible.
                minDate = BottomAxis.CalcDateFromPeriods(maxDate, -bestFitBars);
            }
            else
            {
                // Index axis example: 300 bars and bestFitBars 100 give max 301 and min 201.
                maxDate = MainSecurity.ValuesSet.Count + 1;
                minDate = maxDate - bestFitBars;
            }

            BottomAxis.SetAxisMinMax(minDate, maxDate, false);
        }

        // The symbol and period labels are updated on both paths, including the strategy path that
        // returns next.
        MainIndicator.Name = _symbol;
        MainSecurity.Symbol = _symbol;
        MainSecurity.Period = Period;

        Invalidate();

        // With a strategy security the bars come from elsewhere, so only the window and labels set
        // above change here.
        if (StrategySecurity != null) return;

        BeginUpdate();
        // The finally block calls EndUpdate even if the fetch or ResetChart throws, so the update
        // batch is never left open.
        try
        {
            ValuesSet valuesSet;
            // The bar count to request depends only on Period and Interval.
            int barsToLoad = BarsCalculator.ChartBarsToLoad(Period, Interval);

            if (DataController != null)
            {
                // Bars come from the DataController when one is set. Otherwise a new local
                // ValuesSet is initialized with the same arguments.
                valuesSet = DataController.ChartBySymbol(_symbol, string.Empty, Period, Interval, barsToLoad,
                    ChartBufferType.AllPresent, 0d, false, 0);
            }
            else
            {
                valuesSet = new ValuesSet();
                valuesSet.Initialize(_symbol, string.Empty, Period, Interval, barsToLoad,
                    ChartBufferType.AllPresent, 0d, false, 0);
            }

            ResetChart(valuesSet);
            // The Heikin-Ashi flag is copied from the current drawing style onto the new set after
            // ResetChart has taken it.
            valuesSet.IsEnabledHeikinAshi = MainSecurity.DrawingStyle == ChartDrawingStyle.HeikinAshi;
        }
        finally
        {
            EndUpdate(forceRefresh);
        }
    }

    /// <summary>
    /// Builds a set at the requested period and interval from the given one. If that cannot be
    /// done, the chart still gets a valid, empty placeholder set, so later code never sees a null
    /// ValuesSet.
    /// </summary>
    public void LoadFromValuesSet(ValuesSet valuesSet, Sessions.Period period, int interval, ChartType chartType, int sessionsVisible)
    {
        BeginUpdate();
        try
        {
            _chartType = chartType;

            ValuesSet subValues = valuesSet.GenerateSubValues(period, interval);
            // When GenerateSubValues returns null, a placeholder named "Invalid Sub-Interval" is
            // used instead: a 500-bar circular buffer.
            if (subValues == null)
            {
                subValues = new ValuesSet();
                subValues.Initialize("Invalid Sub-Interval", "", period, interval, 500,
                    ChartBufferType.CircularBuffer, 0d, false, 0);
            }

            LoadValueSet(subValues);
        }
        finally
        {
            EndUpdate(false);
        }
    }

    /// <summary>
    /// Stores the chart type and loads a new, empty ValuesSet through LoadValueSet, inside an
    /// update batch.
    /// </summary>
    public void LoadFromSymbol(string symbol, string storeName, Sessions.Period period, int interval, double fromDate, double toDate, ChartType chartType, int sessionsVisible)
    {
        BeginUpdate();
        try
        {
            _chartType = chartType;
            var valuesSet = new ValuesSet();
            LoadValueSet(valuesSet);
        }
        finally
        {
            EndUpdate(false);
        }
    }

    /// <summary>
    /// Resets the chart onto the set, then sets the visible window from the last bar. How it does
    /// so depends on Period: date bounds for seconds, minutes and days, bar indexes for the rest.
    /// DoSetMinMax is called with true for every branch.
    /// </summary>
    private void LoadValueSet(ValuesSet valuesSet)
    {
        ResetChart(valuesSet);

        OnCheckBestFitBars(false, out int bestFitBars);

        // With no bars the window is left unchanged, so LastBarIndex is never used to index an
        // empty DateValues. OnCheckBestFitBars above still runs first.
        if (MainSecurity.ValuesSet.DateValues.Count == 0) return;

        double minDate, maxDate;
        if (Period == Sessions.Period.Minute || Period == Sessions.Period.Second)
        {
            maxDate = MainSecurity.ValuesSet.DateValues[LastBarIndex];
            minDate = BottomAxis.CalcDateFromPeriods(maxDate, -bestFitBars);
        }
        else if (Period == Sessions.Period.Day)
        {
            maxDate = MainSecurity.ValuesSet.DateValues[LastBarIndex];
            // Daily charts get the same two-period gap at the right edge as in RefreshData, but
            // without truncating to a whole day.
            maxDate = BottomAxis.CalcDateFromPeriods(maxDate, 2);
            minDate = BottomAxis.CalcDateFromPeriods(maxDate, -bestFitBars);
        }
        else
        {
            // The index axis ends at the last bar index itself, not one past the count as in
            // RefreshData.
            maxDate = LastBarIndex;
            minDate = maxDate - bestFitBars;
        }

        DoSetMinMax(minDate, maxDate, true);
    }

    /// <summary>
    /// Loads a set together with its trades and places the window around tradeDate rather than at
    /// the last bar. Symbol, period and interval are then taken from the loaded set, not from the
    /// arguments.
    /// </summary>
    public void LoadFromValuesSetTrades(ValuesSet valuesSet, Sessions.Period period, int interval, ChartType chartType, int sessionsVisible, IList<ChartTrade> trades, double tradeDate)
    {
        BeginUpdate();
        try
        {
            SetOrders(trades);
            _chartType = chartType;

            // A zero tradeDate means "now", taken in local time as an OLE Automation date.
            if (tradeDate == 0d)
            {
                tradeDate = DateTime.Now.ToOADate();
            }

            MainSecurity.SetValuesSet(valuesSet);
            ResetChart(valuesSet);

            // The fields are copied back from the set after SetValuesSet, so Period below reflects
            // the loaded data.
            _symbol = MainSecurity.ValuesSet.Symbol;
            _period = MainSecurity.ValuesSet.Period;
            _interval = MainSecurity.ValuesSet.Interval;

            MainIndicator.SetValuesSet(MainSecurity.ValuesSet);
            MainIndicator.Name = _symbol;
            MainSecurity.Symbol = _symbol;
            MainSecurity.Period = Period;

            OnCheckBestFitBars(false, out int bestFitBars);

            // Only the daily branch reads DateValues, so an empty set ends the load only for daily
            // charts. The return still runs EndUpdate in the finally block.
            if (Period == Sessions.Period.Day && MainSecurity.ValuesSet.DateValues.Count == 0) return;

            double minDate, maxDate;
            if (Period == Sessions.Period.Minute || Period == Sessions.Period.Second)
            {
                // The window starts a quarter of the best-fit span before the trade and then spans
                // bestFitBars periods. Example: bestFitBars 201 gives 50 periods (integer
                // division) before tradeDate, so the trade sits about a quarter in from the left.
                minDate = BottomAxis.CalcDateFromPeriods(tradeDate, -(bestFitBars / 4));
                maxDate = BottomAxis.CalcDateFromPeriods(minDate, bestFitBars);
            }
            else if (Period == Sessions.Period.Day)
            {
                maxDate = MainSecurity.ValuesSet.DateValues[LastBarIndex];
                maxDate = BottomAxis.CalcDateFromPeriods(maxDate, 2);
                minDate = BottomAxis.CalcDateFromPeriods(maxDate, -bestFitBars);
            }
            else
            {
                maxDate = LastBarIndex;
                minDate = maxDate - bestFitBars;
            }

            DoSetMinMax(minDate, maxDate, true);
        }
        finally
        {
            EndUpdate(false);
        }
    }

    #endregion

    #region Interface reimplementation

    #region Manipulation

    public event EventHandler<ManipulationMode> ManipulationInProgress;
    public event EventHandler ManipulationStarted;
    public event EventHandler ManipulationCompleted;

    /// <summary>
    /// Indica si se está manipulando el grafico actualmente
    /// </summary>
    public bool IsManipulating() => _manipulationData.IsActive;

    /// <summary>
    /// Indica si se ha manipulado el grafico en cualquier momento desde que se comenzó la manipulación actual
    /// </summary>
    public bool HasManipulated()
    {
        // False outside a gesture, and also during one until a Try* action has reported doing
        // something.
        if (!_manipulationData.IsActive) return false;
        if (_manipulationData.PerformedActions == ManipulationAllowedActions.None) return false;

        return true;
    }

    /// <summary>
    /// Indica si se está manipulando con zoom a rectángulo
    /// </summary>
    public bool IsManipulatingWithZoomToRectangle()
    {
        if (IsManipulating())
        {
            // ZoomRectangle is set at the start only when rectangle zoom is allowed, so this is
            // true for the whole of such a gesture.
            return _manipulationData.ZoomRectangle.HasValue;
        }

        return false;
    }

    /// <summary>
    /// Clamps the data range (first to last) to the axis range (min to max). It records the pixel
    /// distances from the point to both pairs of edges. Example: point.X 300 and min drawn at x 100
    /// give SpaceToMin 200.
    /// </summary>
    private ChartManipulationDateData CalculateDateData(ChartPoint point)
    {
        double first = GetRangeStart();
        double last = GetRangeEnd();

        int firstX = BottomAxis.CalcXPosValue(first);
        int lastX = BottomAxis.CalcXPosValue(last);

        // When the data range starts at or after the axis minimum, the first bar is visible and
        // one period is subtracted from the count.
        int hide = first >= BottomAxis.AxisMinValue ? 1 : 0;
        double min = Math.Max(BottomAxis.AxisMinValue, first);
        double max = Math.Min(BottomAxis.AxisMaxValue, last);

        var date = new ChartManipulationDateData
        {
            MinDate = min,
            MaxDate = max,
            Periods = BottomAxis.GetPeriodsInRange(min, max) - hide,
            SpaceToMin = Math.Abs(BottomAxis.CalcXPosValue(min) - point.X),
            SpaceToMax = Math.Abs(BottomAxis.CalcXPosValue(max) - point.X),
            SpaceToFirst = Math.Abs(firstX - point.X),
            SpaceToLast = Math.Abs(lastX - point.X),
            FirstDate = first,
            LastDate = last
        };

        return date;
    }

    /// <summary>
    /// Inicia una manipulación del grafico
    /// </summary>
    public ChartManipulationData StartManipulation(ChartPoint point, ManipulationMode mode,
        ManipulationAllowedActions allowedActions = ManipulationAllowedActions.All)
    {
        // A new gesture drops any movement left over from ignored relative steps.
        _deltaSinceLastIgnoredManipulation = ChartVector.Empty;

        ChartBand band = SelectBand(point);

        // The snapshot is taken once. The Can* checks read IsPriceAxis, IsBottomPanel, IsChart and
        // Hit from it for the whole gesture, not from the current pointer.
        var data = new ChartManipulationData
        {
            IsActive = true,
            StartDate = DateTime.UtcNow,
            Point = point,
            AllowedActions = allowedActions,
            Band = band,
            IsPriceAxis = band?.AxisBounds.Contains(point) == true,
            IsBottomPanel = BottomAxis.Bounds.Contains(point),
            IsChart = band?.ChartBounds.Contains(point) == true,
            DateData = CalculateDateData(point),
            Hit = GetChartPart(point, skipChartDrawingAreaCheck: true),
            TradeData = TryGetTradeData(),
            ZoomRectangle = TryGetZoomRectangle()
        };

        // Records each distinct axis of the band with its range at the start: the band's own axis
        // plus every indicator axis. Panning can then work from the starting ranges. An axis
        // shared by several indicators is stored once.
        if (band != null)
        {
            var dic = new Dictionary<ChartAxis, (double MinValue, double MaxValue)>
            {
                [band.Axis] = (band.Axis.AxisMinValue, band.Axis.AxisMaxValue)
            };

            foreach (ChartIndicator indicator in band.Indicators)
            {
                if (dic.ContainsKey(indicator.ChartAxis)) continue;
                ChartAxis axis = indicator.ChartAxis;
                dic.Add(axis, (axis.AxisMinValue, axis.AxisMaxValue));
            }

            data.AxisPriceBounds = dic;
        }

        // A hit on a drawing object selects it. The status is PreEditing when nothing was selected
        // before or the same object was. A different object gives EditingInteraction.
        if (data.Hit.Part == ChartPart.DrawingObject)
        {
            data.DrawingObjectToMove = data.Hit.Obj as ChartDrawingObject;

            var selected = SelectedObj ?? DrawingObj;

            SelectedObj = DrawingObj = data.DrawingObjectToMove;

            DrawingObjectStatus = selected == null || selected == data.DrawingObjectToMove
                ? DrawingObjectStatus.PreEditing
                : DrawingObjectStatus.EditingInteraction;
        }
        else if (CurrentMode != ChartUserMode.Drawing)
        {
            // UnselectDrawingObject also switches CurrentMode back to Select.
            UnselectDrawingObject();
        }

        // The "is ... or ... or ..." pattern tests only Hit.Part. A left-button press on an axis
        // label, indicator or trade selects it, but only outside drawing mode and when no drawing
        // object is active.
        if (CurrentMode != ChartUserMode.Drawing &&
            DrawingObj == null &&
            mode.HasFlag(ManipulationMode.MouseLeftButton) &&
            data.Hit.Obj != null &&
            data.Hit.Part is ChartPart.BandinAxis or ChartPart.Indicator or ChartPart.Trade)
        {
            SelectedObj = data.Hit.Obj;
        }

        // Records the split between this band and the next: both percents and the pixel span from
        // this band's top to the next band's bottom. For the last band the span ends at its own
        // bottom and the lower percent stays 0.
        if (data.Hit.Part == ChartPart.BandSplit && data.Hit.Obj is ChartBand chartBand)
        {
            // guardamos los datos del resize para ese split
            double upperPercent = chartBand.Percent;
            double lowerPercent = 0, lowerBottom = chartBand.AllBounds.Bottom;

            if (chartBand.Next != null)
            {
                lowerPercent = chartBand.Next.Percent;
                lowerBottom = chartBand.Next.AllBounds.Bottom;
            }

            data.ResizeData = (upperPercent, lowerPercent, chartBand.AllBounds.Top, (int)lowerBottom);
        }

        _manipulationData = data;
        // Cleared here and set to the final axis range by EndManipulation.
        _updateDateMinMax = null;

        SetCursorFromManipulationData(mode);

        ManipulationStarted?.Invoke(this, EventArgs.Empty);

        return data;

        // Finds the trade whose marker is near the pointer. It computes marker coordinates for
        // each position and returns the first whose y lies within 7% of point.Y. Example: point.Y
        // 200 accepts y from 186 to 214. The margin shrinks toward the top of the control.
        ChartManipulationTradeData TryGetTradeData()
        {
            if (band is null) return null;

            foreach (var oh in band.OrderHistory)
            {
                var ord = oh.Order;

                foreach (var pos in oh.Positions)
                {
                    double? buyPrice, sellPrice;
                    int? x, y, xEnd;
                    ChartPoint chartPoint;
                    double? buyTimestamp;
                    double? sellTimestamp;

                    buyPrice = sellPrice = buyTimestamp = sellTimestamp = null;
                    x = y = xEnd = null;
                    chartPoint = ChartPoint.Empty;

                    var trade = pos.Trade;
                    if (pos.BuyTimestamp != 0)
                    {
                        buyTimestamp = pos.BuyTimestamp;
                        buyPrice = pos.AvgBuyPrice ?? trade.BuyPrice;
                    }

                    if (pos.SellTimestamp != 0)
                    {
                        sellTimestamp = pos.SellTimestamp;
                        sellPrice = pos.AvgSellPrice ?? trade.SellPrice;
                    }

                    // Only positions with both a buy and a sell get a y value. A comparison with a
                    // null int? is false, so one-sided positions can never match the test below.
                    if (pos.BuyTimestamp != 0 && pos.SellTimestamp != 0)
                    {
                        var b = buyTimestamp.Value;
                        var s = sellTimestamp.Value;

                        // The weights decide which side x favors. Buy before sell: avBuy 0.4, so
                        // buyX 100 and sellX 200 give x 160 and xEnd 140. Buy at or after sell
                        // (equal timestamps included) swaps the weights.
                        var avBuy = b.CompareTo(s) < 0 ? 0.4 : 0.6;
                        var avSel = b.CompareTo(s) < 0 ? 0.6 : 0.4;

                        double date;
                        double? datePrice;
                        // avBuy reaches 0.6 only when the buy is not earlier, and then the anchor
                        // is the buy. Otherwise the anchor is the sell, or the current time when
                        // the sell price is 0.
                        if (avBuy >= 0.5)
                        {
                            date = (double)buyTimestamp;
                            datePrice = buyPrice;
                        }
                        else
                        {
                            date = sellPrice != 0 ? (double)sellTimestamp : DateTime.UtcNow.ToOADate();
                            datePrice = sellPrice;
                        }

                        chartPoint = GetPointFromPrice(datePrice.Value, date);

                        var buyPoint = GetPointFromPrice(buyPrice.Value, b);
                        var sellPoint = GetPointFromPrice(sellPrice.Value, s);

                        x = (int)(avBuy * buyPoint.X + avSel * sellPoint.X);
                        // When the buy is later, y takes the smaller screen Y (the higher point).
                        // Otherwise it takes the lower point.
                        y = buyTimestamp > sellTimestamp ? Math.Min(buyPoint.Y, sellPoint.Y) : Math.Max(buyPoint.Y, sellPoint.Y);
                        xEnd = (int)(avSel * buyPoint.X + avBuy * sellPoint.X);
                    }
                    else
                    {
                        double? date;
                        double? datePrice;
                        if (pos.BuyTimestamp != 0)
                        {
                            date = buyTimestamp;
                            datePrice = buyPrice;
                        }
                        else if (pos.SellTimestamp != 0)
                        {
                            date = sellTimestamp;
                            datePrice = sellPrice;
                        }
                        else
                        {
                            // With neither timestamp the anchor is now, at the buy price, or at
                            // the sell price when the buy price is 0.
                            date = DateTime.UtcNow.ToOADate();
                            datePrice = trade.BuyPrice != 0 ? trade.BuyPrice : trade.SellPrice;
                        }

                        chartPoint = GetPointFromPrice(datePrice.Value, date.Value);
                    }

                    var tradeData = new ChartManipulationTradeData
                    {
                        Trade = (trade, ord),
                        Price = null,
                        Timestamp = null,
                        XCoordinate = x,
                        YCoordinate = y,
                        XEndCoordinate = xEnd,
                        BuyPrice = buyPrice,
                        BuyTimestamp = buyTimestamp,
                        SellPrice = sellPrice,
                        SellTimestamp = sellTimestamp,
                        ChartPoint = chartPoint
                    };

                    if ((y >= point.Y - point.Y * 0.07) && (y <= point.Y + point.Y * 0.07))
                    {
                        return tradeData;
                    }
                }
            }

            return null;
        }

        ChartRectangle? TryGetZoomRectangle()
        {
            if (!allowedActions.HasFlag(ManipulationAllowedActions.ZoomToRectangle)) return null;
            // A zero-size rectangle at the press point; EndManipulation treats a rectangle still
            // empty at the end as a click.
            return new ChartRectangle(point.X, point.Y, 0, 0);
        }
    }

    /// <summary>
    /// Deshace la selección del objeto dibujable
    /// </summary>
    public void UnselectDrawingObject()
    {
        SelectedObj = DrawingObj = null;
        DrawingObjectStatus = DrawingObjectStatus.NoObject;
        CurrentMode = ChartUserMode.Select;
    }

    /// <summary>
    /// Checks are made in priority order and the first match sets the cursor. When none match, the
    /// cursor is left as it was.
    /// </summary>
    private void SetCursorFromManipulationData(ManipulationMode mode)
    {
        if (!_manipulationData.IsActive) return;

        var allowedActions = _manipulationData.AllowedActions;

        if (CanResizeBands(allowedActions))
        {
            CurrentCursor = ChartCursor.ResizeBand;
        }
        else if (CanMoveDateAxis(allowedActions, mode))
        {
            CurrentCursor = ChartCursor.PanningHoriz;
        }
        else if (CanMovePriceAxis(allowedActions, mode))
        {
            CurrentCursor = ChartCursor.PanningVert;
        }
        else if (CanMoveTrade(allowedActions))
        {
            CurrentCursor = ChartCursor.Hand;
        }
        else if (CanMoveChartBand(allowedActions, mode))
        {
            CurrentCursor = ChartCursor.PanningAll;
        }
    }

    /// <summary>
    /// Completa la manipulación del grafico
    /// </summary>
    public void EndManipulation()
    {
        if (!_manipulationData.IsActive) return;

        bool PerformZoomToRectangle()
        {
            if (!_manipulationData.ZoomRectangle.HasValue) return false; // ni siquiera fue inicializado
            if (_manipulationData.ZoomRectangle.Value.Size.IsEmpty) return false; // no se volvió a settear, entonces fue un click, no un draggeo

            return true;
        }

        // Both flags are read before IsActive is cleared, because CanMoveTrade, on which
        // IsMovingTrade depends, returns false for an inactive gesture.
        bool movingTrade = IsMovingTrade();
        bool zoomToRect = PerformZoomToRectangle();

        _manipulationData.IsActive = false;

        // A drawing object still being dragged is finished, released and the drawings are saved.
        if (_manipulationData.DrawingObjectToMove?.Dragging ?? false)
        {
            _manipulationData.DrawingObjectToMove.EndDrag();
            DrawingObj = null;
            SaveDrawingObjects();
        }

        CurrentCursor = ChartCursor.Default;

        if (zoomToRect)
        {
            if (_manipulationData.ZoomRectangle.HasValue)
                ZoomToRectangle(_manipulationData.ZoomRectangle.Value);
        }

        // The axis range at the end of the gesture, cleared again by the next StartManipulation.
        _updateDateMinMax = (BottomAxis.AxisMinValue, BottomAxis.AxisMaxValue);

        // AdjustChart runs once if it was asked for, and the flag is reset first.
        if (_adjustChartAfterManipulations)
        {
            _adjustChartAfterManipulations = false;
            AdjustChart(true);
        }

        ManipulationCompleted?.Invoke(this, EventArgs.Empty);

        // Runs after ManipulationCompleted. IsMovingTrade has already ensured Price has a value,
        // so the default of 0 is not used.
        if (movingTrade)
        {
            var value = _manipulationData.TradeData.Price.GetValueOrDefault();
            SetTemporaryPriceForTrade(_manipulationData.TradeData.Trade.Trade, value);
        }

        UpdateSnapToRightMode();
    }
    

    /// <summary>
    /// Realiza una acción sobre el grafico, dependiendo del la acción de mouse que se haya producido (node drawing, o trade)
    /// </summary>
    public ManipulationAllowedActions HandleManipulation(ChartPoint point, ManipulationMode mode, int wheelDelta = 0)
    {
        if (!_manipulationData.IsActive) return ManipulationAllowedActions.None;

        ManipulationInProgress?.Invoke(this, mode);

        // delta is start point minus current point and adds up over the gesture. Dragging 40 px
        // right gives X -40, not the step since the last event.
        ChartVector delta = _manipulationData.Point.Subtract(point);

        var allowedActions = _manipulationData.AllowedActions;
        // Order is priority: the first action that acts ends the loop. TryZoomToRectangle comes
        // first and acts whenever the rectangle was set at the start, so a rectangle-zoom gesture
        // does nothing else.
        var tasks = new List<Func<ManipulationAllowedActions>>
        {
            () => TryZoomToRectangle(delta, allowedActions),
            () => TryResizeBands(delta, allowedActions),
            () => TryMoveDateAxis(delta, allowedActions, mode),
            () => TryMoveDateAxisViaHorizontalWheel(delta, allowedActions, mode, wheelDelta),
            () => TryMovePriceAxis(delta, allowedActions, mode),
            () => TryMoveTrade(delta, allowedActions),
            () => TryMoveDrawingObject(delta, allowedActions, mode),
            () => TryMoveChartBand(delta, allowedActions, mode),
            () => TryZoomPriceAxis(allowedActions, wheelDelta),
            () => TryZoomDateAxis(allowedActions, wheelDelta),
            () => TryZoomChartBand(allowedActions, wheelDelta)
        };

        ManipulationAllowedActions performedAction = ManipulationAllowedActions.None;
        foreach (var task in tasks)
        {
            performedAction = task();
            // Results are ORed into PerformedActions, which HasManipulated reads.
            _manipulationData.PerformedActions |= performedAction;
            if (performedAction != ManipulationAllowedActions.None)
                break;
        }

        return performedAction;
    }

    private ManipulationAllowedActions TryMoveDateAxisViaHorizontalWheel(ChartVector vector, ManipulationAllowedActions allowedActions, ManipulationMode mode, int wheelDelta)
    {
        if (!CanMoveDateAxisViaHorizontalWheel(allowedActions, mode))
            return ManipulationAllowedActions.None;
        if (wheelDelta == 0) return ManipulationAllowedActions.None;
        // The wheel amount is added to the horizontal drag offset, and the date axis is moved with
        // the extra flag set to true.
        var newVector = new ChartVector(vector.X + wheelDelta, vector.Y);
        return TryMoveDateAxis(newVector, allowedActions, mode, true);
    }

    /// <summary>
    /// Realiza una acción sobre el grafico, dependiendo del la acción de mouse que se haya producido (node drawing, o trade)
    /// </summary>
    public ManipulationAllowedActions HandleManipulation(float scale, ChartPoint translation, ManipulationMode mode)
    {
        ChartVector delta = new ChartVector(-translation.X, -translation.Y);

        var allowedActions = _manipulationData.AllowedActions;
        var tasks = new List<Func<ManipulationAllowedActions>>
        {
            () => TryZoomFromDelta(scale, allowedActions)
        };

        foreach (var task in tasks)
        {
            // A zoom result returns right away and is not added to PerformedActions.
            var zoomAction = task();
            if (zoomAction != ManipulationAllowedActions.None)
                return zoomAction;
        }

        tasks = new List<Func<ManipulationAllowedActions>>
        {
            () => TryResizeBands(delta, allowedActions),
            () => TryMoveDateAxis(delta, allowedActions, mode),
            () => TryMovePriceAxis(delta, allowedActions, mode),
            () => TryMoveTrade(delta, allowedActions),
            () => TryMoveDrawingObject(delta, allowedActions, mode),
            () => TryMoveChartBand(delta, allowedActions, mode)
        };

        ManipulationAllowedActions performedAction = ManipulationAllowedActions.None;
        foreach (var task in tasks)
        {
            performedAction = task();
            _manipulationData.PerformedActions |= performedAction;
            if (performedAction != ManipulationAllowedActions.None)
                break;
        }

        return performedAction;
    }

    /// <summary>
    /// Handles per-event translations. Moves that no action used pile up in
    /// _deltaSinceLastIgnoredManipulation and are added to the next step, so none is lost. Example:
    /// two ignored moves of X 3 give 6; a next translation of 2 gives delta X -8.
    /// </summary>
    public ManipulationAllowedActions HandleManipulationRelative(ChartPoint point, float scale, ChartPoint translation, ManipulationMode mode)
    {
        ChartVector delta = new ChartVector(-translation.X - _deltaSinceLastIgnoredManipulation.X,
            -translation.Y - _deltaSinceLastIgnoredManipulation.Y);

        var allowedActions = _manipulationData.AllowedActions;

        ManipulationAllowedActions performedAction = TryZoomFromDeltaRelative(point, scale, allowedActions);
        if (performedAction != ManipulationAllowedActions.None)
            return performedAction;

        ChartVector ignoredDelta = _deltaSinceLastIgnoredManipulation;
        // The position where the unused movement began, passed to the date-axis and band moves as
        // their reference point.
        var relativePoint = new ChartPoint(point.X - translation.X - (int)ignoredDelta.X,
            point.Y - translation.Y - (int)ignoredDelta.Y);

        var tasks = new List<Func<ManipulationAllowedActions>>
        {
            () => TryResizeBands(delta, allowedActions),
            () => TryMoveDateAxis(delta, allowedActions, mode, false, relativePoint),
            () => TryMovePriceAxis(delta, allowedActions, mode, false, true),
            () => TryMoveTrade(delta, allowedActions),
            () => TryMoveDrawingObject(delta, allowedActions, mode),
            () => TryMoveChartBand(delta, allowedActions, mode, relativePoint)
        };

        foreach (var task in tasks)
        {
            performedAction = task();
            _manipulationData.PerformedActions |= performedAction;
            if (performedAction != ManipulationAllowedActions.None)
                break;
        }

        // Any handled step clears the pile. An unhandled one adds its translation. A zoom return
        // above leaves the pile unchanged.
        _deltaSinceLastIgnoredManipulation = performedAction != ManipulationAllowedActions.None
            ? ChartVector.Empty
            : new ChartVector(ignoredDelta.X + translation.X, ignoredDelta.Y + translation.Y);

        return performedAction;
    }

    /// <summary>
    /// Makes the rectangle between the start point and the current point, whatever the drag
    /// direction, and clips it to the price band's chart area. Example: start (300,200) and current
    /// (250,260) give delta (50,-60) and the rectangle x 250, y 200, 50 by 60.
    /// </summary>
    private ManipulationAllowedActions TryZoomToRectangle(ChartVector vector, ManipulationAllowedActions allowedActions)
    {
        if (!_manipulationData.IsActive) return ManipulationAllowedActions.None;
        if (!_manipulationData.ZoomRectangle.HasValue) return ManipulationAllowedActions.None;
        if (!allowedActions.HasFlag(ManipulationAllowedActions.ZoomToRectangle)) return ManipulationAllowedActions.None;

        int startX = _manipulationData.Point.X;
        int width = Math.Abs((int)vector.X);
        int startY = _manipulationData.Point.Y;
        int height = Math.Abs((int)vector.Y);

        // A positive delta means the pointer moved left or up from the start, so the origin moves
        // back by that amount.
        if (vector.X > 0) startX -= (int)vector.X;
        if (vector.Y > 0) startY -= (int)vector.Y;

        var rect = new ChartRectangle(startX, startY, width, height);

        // limit the size of the rect to be trapped inside the band area
        ChartRectangle allowedBounds = BandPrice.ChartBounds;
        // Each edge that sticks out of the band is trimmed. The left and top edges also move the
        // origin so that the right and bottom edges stay put.
        if (!allowedBounds.Contains(rect))
        {
            if (allowedBounds.X > rect.X)
            {
                rect.Width -= allowedBounds.X - rect.X;
                rect.X = allowedBounds.X;
            }

            if (allowedBounds.Right < rect.Right)
            {
                rect.Width -= rect.Right - allowedBounds.Right;
            }

            if (allowedBounds.Y > rect.Y)
            {
                rect.Height -= allowedBounds.Y - rect.Y;
                rect.Y = allowedBounds.Y;
            }

            if (allowedBounds.Bottom < rect.Bottom)
            {
                rect.Height -= rect.Bottom - allowedBounds.Bottom;
            }
        }

        _manipulationData.ZoomRectangle = rect;

        return ManipulationAllowedActions.ZoomToRectangle;
    }

    /// <summary>
    /// Needs the gesture to have started on a price axis with recorded axis ranges. The profile's
    /// vertical auto-zoom lock blocks it.
    /// </summary>
    private bool CanMovePriceAxis(ManipulationAllowedActions allowedActions, ManipulationMode mode)
    {
        if (!allowedActions.HasFlag(ManipulationAllowedActions.PanningAxis)) return false;
        if (!mode.HasFlag(ManipulationMode.MouseLeftButton) &&
            !mode.HasFlag(ManipulationMode.Touch) &&
            !mode.HasFlag(ManipulationMode.Custom))
            return false;
        if (!_manipulationData.IsActive) return false;
        if (!_manipulationData.IsPriceAxis) return false;
        if (_manipulationData.AxisPriceBounds?.Any() != true) return false;
        if (Profile.AllAttributes.LockVerticalAutoZoom.Value) return false;

        return true;
    }

    /// <summary>
    /// Needs the gesture to have started on the bottom axis panel and a left button, touch or
    /// custom mode.
    /// </summary>
    private bool CanMoveDateAxis(ManipulationAllowedActions allowedActions, ManipulationMode mode)
    {
        if (!allowedActions.HasFlag(ManipulationAllowedActions.PanningDate)) return false;
        if (!mode.HasFlag(ManipulationMode.MouseLeftButton) &&
            !mode.HasFlag(ManipulationMode.Touch) &&
            !mode.HasFlag(ManipulationMode.Custom))
            return false;
        if (!_manipulationData.IsActive) return false;
        if (!_manipulationData.IsBottomPanel) return false;

        return true;
    }

    /// <summary>
    /// No start position is needed; a horizontal wheel, touch or custom mode is enough.
    /// </summary>
    private bool CanMoveDateAxisViaHorizontalWheel(ManipulationAllowedActions allowedActions, ManipulationMode mode)
    {
        if (!allowedActions.HasFlag(ManipulationAllowedActions.PanningDate)) return false;
        if (!mode.HasFlag(ManipulationMode.MouseHorizontalWheel) &&
            !mode.HasFlag(ManipulationMode.Touch) &&
            !mode.HasFlag(ManipulationMode.Custom))
            return false;
        if (!_manipulationData.IsActive) return false;

        return true;
    }


    /// <summary>
    /// Needs the press to be inside a band's chart area on a drawing object.
    /// </summary>
    private bool CanMoveDrawingObject(ManipulationAllowedActions allowedActions, ManipulationMode mode)
    {
        if (!_manipulationData.IsActive) return false;
        if (!mode.HasFlag(ManipulationMode.MouseLeftButton) &&
            !mode.HasFlag(ManipulationMode.Touch) &&
            !mode.HasFlag(ManipulationMode.Custom))
            return false;
        if (!_manipulationData.IsChart) return false;
        if (!allowedActions.HasFlag(ManipulationAllowedActions.PanningDrawings)) return false;
        if (_manipulationData.DrawingObjectToMove == null) return false;

        return true;
    }

    /// <summary>
    /// Either panning flag is enough. A possible drawing-object move takes priority over panning
    /// the band.
    /// </summary>
    private bool CanMoveChartBand(ManipulationAllowedActions allowedActions, ManipulationMode mode)
    {
        if (!allowedActions.HasFlag(ManipulationAllowedActions.PanningDate) &&
            !allowedActions.HasFlag(ManipulationAllowedActions.PanningAxis))
            return false;
        if (!mode.HasFlag(ManipulationMode.MouseLeftButton) &&
            !mode.HasFlag(ManipulationMode.Touch) &&
            !mode.HasFlag(ManipulationMode.Custom))
            return false;
        if (!_manipulationData.IsActive) return false;
        if (!AllowPanningAxis) return false;
        if (_manipulationData.Band == null) return false;
        if (!_manipulationData.IsChart) return false;
        if (CanMoveDrawingObject(allowedActions, mode)) return false;

        return true;
    }

    /// <summary>
    /// A split whose top and bottom Y are equal has no height to share, so it cannot be resized.
    /// </summary>
    private bool CanResizeBands(ManipulationAllowedActions allowedActions)
    {
        if (!allowedActions.HasFlag(ManipulationAllowedActions.ResizeBands)) return false;
        if (!_manipulationData.IsActive) return false;
        if (_manipulationData.Hit.Part != ChartPart.BandSplit) return false;
        if (_manipulationData.ResizeData.TopBandY == _manipulationData.ResizeData.BottomBandY) return false;

        return true;
    }

    /// <summary>
    /// A wheel zoom of the price axis needs a non-zero delta over an axis picked at the start.
    /// </summary>
    private bool CanZoomPriceAxis(ManipulationAllowedActions allowedActions, int wheelDelta)
    {
        if (!allowedActions.HasFlag(ManipulationAllowedActions.ZoomAxis)) return false;
        if (!_manipulationData.IsActive) return false;
        if (!_manipulationData.IsPriceAxis) return false;
        if (wheelDelta == 0) return false;

        return true;
    }

    /// <summary>
    /// Needs a trade found near the press point by TryGetTradeData inside a band.
    /// </summary>
    private bool CanMoveTrade(ManipulationAllowedActions allowedActions)
    {
        if (!allowedActions.HasFlag(ManipulationAllowedActions.MoveTrade)) return false;
        if (!_manipulationData.IsActive) return false;
        if (_manipulationData.Band == null) return false;
        if (_manipulationData.TradeData == null) return false;

        return true;
    }

    /// <summary>
    /// Price is null in the snapshot, so this holds only once it has been set during the gesture.
    /// YCoordinate exists only for positions with both a buy and a sell.
    /// </summary>
    private bool IsMovingTrade()
    {
        if (!CanMoveTrade(_manipulationData.AllowedActions)) return false;
        if (!_manipulationData.TradeData.Price.HasValue) return false;
        if (!_manipulationData.TradeData.YCoordinate.HasValue) return false;

        return true;
    }

    /// <summary>
    /// A wheel zoom of dates needs a non-zero delta and a gesture that started on the bottom axis
    /// panel.
    /// </summary>
    private bool CanZoomDateAxis(ManipulationAllowedActions allowedActions, int wheelDelta)
    {
        if (!allowedActions.HasFlag(ManipulationAllowedActions.ZoomDate)) return false;
        if (!_manipulationData.IsActive) return false;
        if (!_manipulationData.IsBottomPanel) return false;
        if (wheelDelta == 0) return false;

        return true;
    }

    #endregion

    #endregion
}
