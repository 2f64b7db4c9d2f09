/*
 * Turns pointer, wheel and pinch gestures into chart changes, and draws trade fills and their
 * position shading. Each Try* step checks its Can* guard and reads the state held in
 * _manipulationData since the gesture began. It then changes an axis, band, drawing or trade and
 * returns the ManipulationAllowedActions flag it carried out, or None. Axis moves also set
 * _adjustChartAfterManipulations. SetOrders stores the trades sorted by date with running
 * positions, and the price range and drawing methods read that list. CalculateTradesValues sets
 * the tick scale and vertical limits that the arrow drawing uses, so it runs first.
 */
using System.Collections;
using System.ComponentModel;
using BaseUtils.Interfaces;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Data;
using CybeVio.Extensions;
using CybeVio.Interfaces;
using CybeVio.Services;
using RalvoLio.FixAPI.Enums;

namespace CybeVio.ChartControl
{
    public partial class ChartModel : IDisposable, INotifyPropertyChanged
    {
        #region Manipulation

        /// <summary>
        /// Wheel zoom over a band needs the ZoomAll flag, an active manipulation on a chart band
        /// and a non-zero wheel delta.
        /// </summary>
        private bool CanZoomChartBand(ManipulationAllowedActions allowedActions, int wheelDelta)
        {
            if (!allowedActions.HasFlag(ManipulationAllowedActions.ZoomAll)) return false;
            if (!_manipulationData.IsActive) return false;
            if (_manipulationData.Band == null) return false;
            if (!_manipulationData.IsChart) return false;
            return wheelDelta != 0;
        }

        

        /// <summary>
        /// Pinch zoom needs only the ZoomDate flag and an active manipulation over a chart; no band
        /// is required.
        /// </summary>
        private bool CanZoomFromDelta(ManipulationAllowedActions allowedActions)
        {
            if (!allowedActions.HasFlag(ManipulationAllowedActions.ZoomDate)) return false;
            if (!_manipulationData.IsActive) return false;
            return _manipulationData.IsChart;
        }

        /// <summary>
        /// Shifts each captured price axis by the same fraction of its range as the drag is of the
        /// axis height. For example, with a height of 200 and vector.Y of 20 the fraction is 0.1,
        /// so a range of 100..110 has diffValue 1 and becomes 99..109. With relative set, the
        /// axis's current bounds replace the ones from drag start, so each call adds to the
        /// previous one.
        /// </summary>
        private ManipulationAllowedActions TryMovePriceAxis(ChartVector vector, ManipulationAllowedActions allowedActions, ManipulationMode mode, bool ignoreChecks = false, bool relative = false)
        {
            if (!ignoreChecks)
            {
                if (!CanMovePriceAxis(allowedActions, mode)) return ManipulationAllowedActions.None;
            }

            if (vector.Length == 0) return ManipulationAllowedActions.None;

            var anyChanged = false;
            foreach (var kvp in _manipulationData.AxisPriceBounds)
            {
                var (originalMin, originalMax) = kvp.Value;
                var axis = kvp.Key;
                if (relative)
                {
                    originalMin = axis.AxisMinValue;
                    originalMax = axis.AxisMaxValue;
                }
                var height = axis.Height;
                var relativeY = vector.Y / height;
                var diffValue = Math.Abs(originalMax - originalMin) * relativeY;
                var min = originalMin - diffValue;
                var max = originalMax - diffValue;
                // The current axis bounds are read here, before SetAxisMinMax overwrites them.
                anyChanged = anyChanged || !originalMin.Equals(axis.AxisMinValue) || !originalMax.Equals(axis.AxisMaxValue);
                axis.SetAxisMinMax(min, max);
                
                _adjustChartAfterManipulations = true;
            }

            return anyChanged
                ? ManipulationAllowedActions.PanningAxis
                : ManipulationAllowedActions.None;
        }

        /// <summary>
        /// Pans by vector.X truncated to whole pixels. The drag-start DateData is used unless a
        /// point is given, in which case the date data is recalculated at that point.
        /// </summary>
        private ManipulationAllowedActions TryMoveDateAxis(ChartVector vector, ManipulationAllowedActions allowedActions, ManipulationMode mode, bool ignoreChecks = false, ChartPoint? relative = null)
        {
            if (!ignoreChecks)
            {
                if (!CanMoveDateAxis(allowedActions, mode)) return ManipulationAllowedActions.None;
            }

            if (vector.Length == 0) return ManipulationAllowedActions.None;

            var data = relative is null ? _manipulationData.DateData : CalculateDateData(relative.Value);

            var intVector = (int)vector.X;
            var newSpaceToFirst = data.SpaceToFirst + intVector;

            double min, max;

            // A move that would leave less than SpaceToMax past the last bar pins the right edge
            // to LastDate and builds the span backwards. One that would leave less than SpaceToMin
            // before the first bar pins the left edge to FirstDate and spans forward. Otherwise
            // the right edge moves by the pixel offset and the left edge is rebuilt data.Periods
            // back from it, one period fewer on a daily chart.
            if (data.SpaceToLast - intVector < data.SpaceToMax)
            {
                max = data.LastDate;
                min = BottomAxis.CalcDateFromPeriods(max, -data.Periods + (Sessions.SessionCalculator.UseNewCalculator ? 0 : 1));
            }
            else if (newSpaceToFirst < data.SpaceToMin)
            {
                min = data.FirstDate;
                max = BottomAxis.CalcDateFromPeriods(min, data.Periods);
            }
            else
            {
                var rMax = BottomAxis.CalcXPosValue(data.MaxDate) + intVector;
                max = BottomAxis.CalcXPosPoint(rMax);
                var pI = -data.Periods;
                if (Period == Sessions.Period.Daily) pI++;
                min = BottomAxis.CalcDateFromPeriods(max, pI);

                if (min.Equals(BottomAxis.AxisMinValue) || max.Equals(BottomAxis.AxisMaxValue)) return ManipulationAllowedActions.None;
            }

            // A range that touches either current bound changes nothing and returns None;
            // otherwise snap-to-right is turned off so the panned range is kept.
            if (min.Equals(BottomAxis.AxisMinValue) || max.Equals(BottomAxis.AxisMaxValue)) return ManipulationAllowedActions.None;
            SnapToRightMode = false;
            DoSetMinMax(min, max, false);
            _adjustChartAfterManipulations = true;
            return ManipulationAllowedActions.PanningDate;
        }

        /// <summary>
        /// Moves the drawing to the drag-start point minus the vector. The drag only starts after a
        /// move of at least 8 pixels, so smaller moves leave the object in place. On that first
        /// step the drawing is selected and snapped at the start point; later moves are not
        /// snapped.
        /// </summary>
        private ManipulationAllowedActions TryMoveDrawingObject(ChartVector vector, ManipulationAllowedActions allowedActions, ManipulationMode mode)
        {
            if (!CanMoveDrawingObject(allowedActions, mode)) return ManipulationAllowedActions.None;

            if (vector.Length == 0) return ManipulationAllowedActions.None;

            var drawing = _manipulationData.DrawingObjectToMove;
            if (!drawing.Dragging && vector.Length < 8)
                return ManipulationAllowedActions.None;

            var newPoint = new ChartPoint(_manipulationData.Point.X - (int)vector.X, _manipulationData.Point.Y - (int)vector.Y);
            if (!drawing.Dragging)
            {
                drawing.BeginDrag();
                SelectedObj = drawing;
                drawing.SnapPos(_manipulationData.Point, Tolerance);
            }

            drawing.DragTo(newPoint, snap: false);
            return ManipulationAllowedActions.PanningDrawings;
        }

        /// <summary>
        /// Combines a date pan with a price pan, leaving out the price pan when the profile locks
        /// vertical auto-zoom, and ORs their flags together. Their own checks are skipped because
        /// CanMoveChartBand has already passed. A relative point also makes the price pan relative.
        /// </summary>
        private ManipulationAllowedActions TryMoveChartBand(ChartVector vector, ManipulationAllowedActions allowedActions, ManipulationMode mode, ChartPoint? relative = null)
        {
            if (!CanMoveChartBand(allowedActions, mode)) return ManipulationAllowedActions.None;
            if (vector.Length == 0) return ManipulationAllowedActions.None;

            var anyAction = ManipulationAllowedActions.None;
            if (allowedActions.HasFlag(ManipulationAllowedActions.PanningDate))
            {
                anyAction |= TryMoveDateAxis(vector, allowedActions, mode, true, relative);
            }
            if (allowedActions.HasFlag(ManipulationAllowedActions.PanningAxis) && !Profile.AllAttributes.LockVerticalAutoZoom.Value)
            {
                anyAction |= TryMovePriceAxis(vector, allowedActions, mode, true, relative != null);
            }

            return anyAction;
        }

        /// <summary>
        /// Moves the border between the hit band and the next one while their combined percent
        /// stays fixed; Item4 minus Item3 serves as their height in pixels. For example, with
        /// percents 50 and 30 over 400 pixels and vector.Y 100, pixels = 80 × 100 / 400 = 20,
        /// giving 30 and 50. The floor, min = 80 × 40 / 400 = 8, keeps each band at least 40 pixels
        /// tall.
        /// </summary>
        private ManipulationAllowedActions TryResizeBands(ChartVector vector, ManipulationAllowedActions allowedActions)
        {
            if (!CanResizeBands(allowedActions)) return ManipulationAllowedActions.None;

            var band1 = _manipulationData.Hit.Obj as ChartBand;
            var band2 = band1?.Next;
            if (band1 == null || band2 == null) return ManipulationAllowedActions.None;

            var height = _manipulationData.ResizeData.Item4 - _manipulationData.ResizeData.Item3;
            var totalPercent = band1.Percent + band2.Percent;
            var totalY = vector.Y;
            var pixels = totalPercent * totalY / height;
            var min = totalPercent * 40 / height;

            var original1 = _manipulationData.ResizeData.Item1;
            var original2 = _manipulationData.ResizeData.Item2;
            var new1 = original1 - pixels;
            var new2 = original2 + pixels;

            new1 = Math.Min(totalPercent, Math.Max(0, new1));
            new2 = Math.Min(totalPercent, Math.Max(0, new2));

            // A band below the floor is raised to it and the difference is taken from the other
            // band, so the two still add up to totalPercent.
            if (new1 < min)
            {
                new2 = new2 + new1 - min;
                new1 = min;
            }

            if (new2 < min)
            {
                new1 = new1 + new2 - min;
                new2 = min;
            }

            band1.Percent = new1;
            band2.Percent = new2;
            return ManipulationAllowedActions.ResizeBands;
        }

        /// <summary>
        /// Moves the dragged trade to the price under the pointer, with y clamped to
        /// PriceMinY..PriceMaxY.
        /// </summary>
        private ManipulationAllowedActions TryMoveTrade(ChartVector vector, ManipulationAllowedActions allowedActions)
        {
            if (!CanMoveTrade(allowedActions)) return ManipulationAllowedActions.None;
            // In the axis's space (from the band's top, above its title row), as the axis reads y.
            var y = _manipulationData.Point.Y - (int)vector.Y - _manipulationData.Band.Axis.Top;
            y = Math.Max(Math.Min(_manipulationData.TradeData.PriceMaxY, y), _manipulationData.TradeData.PriceMinY);
            var price = _manipulationData.Band.Axis.CalcYPosPoint(y);

            var eventArgs = new ChartTradeMovingEventArgs(_manipulationData.TradeData.Trade.Trade, price, y);
            // A listener may cancel the move. Without a CorrectionPrice, the stored price and y
            // stay unchanged, but MoveTrade is still returned. With one, the trade takes that
            // price and y is recalculated from it.
            TradePriceMoving?.Invoke(this, eventArgs);

            if (eventArgs.Cancel)
            {
                if (eventArgs.CorrectionPrice == null) return ManipulationAllowedActions.MoveTrade;
                price = eventArgs.CorrectionPrice.Value;
                y = _manipulationData.Band.Axis.CalcAxisYPosValue(price);
            }

            _manipulationData.TradeData.Price = price;
            _manipulationData.TradeData.YCoordinate = y;
            CleanTradesWithTemporaryPrices();
            return ManipulationAllowedActions.MoveTrade;
        }

        /// <summary>
        /// Zooms by 1.04 when the wheel delta is negative and by 0.96 otherwise, around the price
        /// under the pointer, with y measured from the axis top as in TryMoveTrade.
        /// </summary>
        private ManipulationAllowedActions TryZoomPriceAxis(ManipulationAllowedActions allowedActions, int wheelDelta)
        {
            if (!CanZoomPriceAxis(allowedActions, wheelDelta)) return ManipulationAllowedActions.None;

            var band = _manipulationData.Band;
            var percent = wheelDelta < 0 ? 1.04 : 0.96;
            var point = _manipulationData.Point.Y - band.Axis.Top;
            var value = band.Axis.CalcYPosPoint(point);
            band.Axis.Zoom(percent, value);
            _adjustChartAfterManipulations = true;
            return ManipulationAllowedActions.ZoomAxis;
        }

        private ManipulationAllowedActions TryZoomDateAxis(ManipulationAllowedActions allowedActions, int wheelDelta, bool ignoreChecks = false)
        {
            if (!ignoreChecks)
            {
                if (!CanZoomDateAxis(allowedActions, wheelDelta)) return ManipulationAllowedActions.None;
            }

            // With Ctrl held, the scroll bar moves instead, by twice MouseWheelScrollLines per
            // wheel event in the delta's direction, clamped to its range; 3 lines gives 6. Without
            // Ctrl, the zoom percent is 16 minus the scroll lines, never below 2; 3 lines gives
            // 13.
            if (Control.IsControlPressed)
            {
                if (ScrollBar is not null)
                {
                    var newValue = ScrollBar.Value + (MouseWheelScrollLines * 2) * Math.Sign(wheelDelta);
                    newValue = Math.Max(ScrollBar.Minimum, newValue);
                    newValue = Math.Min(newValue, ScrollBar.Maximum);
                    ScrollBar.Value = newValue;
                }
            }
            else
            {
                var percent = Math.Max(16 - MouseWheelScrollLines, 2);
                if (wheelDelta > 0) ZoomIn(percent);
                else ZoomOut(percent);
            }

            return ManipulationAllowedActions.ZoomDate;
        }

        /// <summary>
        /// Once its own guard passes, it reuses the date-axis zoom and skips that method's checks.
        /// </summary>
        private ManipulationAllowedActions TryZoomChartBand(ManipulationAllowedActions allowedActions, int wheelDelta)
        {
            if (!CanZoomChartBand(allowedActions, wheelDelta)) return ManipulationAllowedActions.None;

            return TryZoomDateAxis(allowedActions, wheelDelta, ignoreChecks: true);
        }

        /// <summary>
        /// Zooms around the split of the view that SpaceToMin and SpaceToMax had when the gesture
        /// started. For example, with 100 periods, scale 2, SpaceToMin 30 and SpaceToMax 70,
        /// newPeriods and oldPeriods are both 50 and centralZoom is 0.3. The left edge moves 15
        /// periods right and the right edge 35 left (remainingPeriods −35). A scale below 1 makes
        /// oldPeriods negative and widens the view in the same proportions.
        /// </summary>
        public ManipulationAllowedActions TryZoomFromDelta(float scale, ManipulationAllowedActions allowedActions)
        {
            if (!CanZoomFromDelta(allowedActions)) return ManipulationAllowedActions.None;

            if (Math.Abs(scale - 1) < 0.00001) return ManipulationAllowedActions.None;


            var data = _manipulationData.DateData;
            var totalLength = data.SpaceToMin + data.SpaceToMax;
            var centralZoom = (double)data.SpaceToMin / totalLength;

            var newPeriods = data.Periods / scale;
            var oldPeriods = data.Periods - newPeriods;
            var totalOldPeriods = (int)(oldPeriods * centralZoom);

            var remainingPeriods = totalOldPeriods - (int)Math.Round(oldPeriods);

            var min = BottomAxis.CalcDateFromPeriods(data.MinDate, totalOldPeriods);
            var max = BottomAxis.CalcDateFromPeriods(data.MaxDate, remainingPeriods);

            // A left edge before FirstDate is pinned there, and the overshoot, counted in periods,
            // is added to the right edge so the span keeps its length. Past LastDate the right
            // edge is pinned and the overshoot comes off the left. The final check keeps the left
            // edge at FirstDate when both ends overshoot.
            if (min < data.FirstDate)
            {
                var firstLine = BottomAxis.GetPeriodsInRange(min, data.FirstDate);
                min = data.FirstDate;
                max = BottomAxis.CalcDateFromPeriods(data.MaxDate, remainingPeriods + firstLine);
            }

            if (max > data.LastDate)
            {
                var lastLine = BottomAxis.GetPeriodsInRange(data.LastDate, max);
                max = data.LastDate;
                min = BottomAxis.CalcDateFromPeriods(data.MinDate, totalOldPeriods - lastLine);
            }

            if (min < data.FirstDate) min = data.FirstDate;

            
            DoSetMinMax(min, max);
            return ManipulationAllowedActions.ZoomDate;
        }

        /// <summary>
        /// Zooms around a screen point, starting from the current axis bounds, so repeated calls
        /// compound. The span never drops below 30 periods, and a result with the same whole number
        /// of periods as now returns None.
        /// </summary>
        private ManipulationAllowedActions TryZoomFromDeltaRelative(ChartPoint point, float scale, ManipulationAllowedActions allowedActions)
        {
            if (!CanZoomFromDelta(allowedActions)) return ManipulationAllowedActions.None;

            if (Math.Abs(scale - 1) < 0.00001) return ManipulationAllowedActions.None;

            var min = BottomAxis.AxisMinValue;
            var max = BottomAxis.AxisMaxValue;
            var totalLength = BottomAxis.GetPeriodsInRange(min, max);

            const int minimumAmountOfCandles = 30;
            var newPeriods = Math.Max(minimumAmountOfCandles, totalLength / scale);
            if (totalLength == (int)newPeriods) return ManipulationAllowedActions.None;

            var data = _manipulationData.DateData;

            double leftDate;
            double rightDate;

            // RightSide keeps the right edge and places the left edge newPeriods back. Any other
            // target moves the edges in proportion to the pointer's position across the axis. With
            // 100 periods, scale 2 and the pointer at 40%, periodsInTotal is 20 and periodsInRight
            // is −30.
            switch (ZoomTarget)
            {
                case ChartZoomTarget.RightSide:
                    rightDate = max;
                    leftDate = BottomAxis.CalcDateFromPeriods(rightDate, -(int)newPeriods);
                    break;
                default:
                {
                    var normalX = BottomAxis.CalcXPosValue(min);
                    var normalMaxX = BottomAxis.CalcXPosValue(max) - normalX;

                    var relativeX = (Math.Abs(normalX - point.X) / (double)normalMaxX);
                    
                    var oldPeriods = totalLength - newPeriods;
                    var periodsInTotal = (int)(oldPeriods * relativeX);
                    var periodsInRight = periodsInTotal - (int)Math.Round(oldPeriods);

                    leftDate = BottomAxis.CalcDateFromPeriods(min, periodsInTotal);
                    rightDate = BottomAxis.CalcDateFromPeriods(max, periodsInRight);

                    // Overshoot past FirstDate or LastDate is handled as in TryZoomFromDelta, with
                    // the offsets applied to the current bounds.
                    if (leftDate < data.FirstDate)
                    {
                        var firstLine = BottomAxis.GetPeriodsInRange(leftDate, data.FirstDate);
                        leftDate = data.FirstDate;
                        rightDate = BottomAxis.CalcDateFromPeriods(max, periodsInRight + firstLine);
                    }

                    if (rightDate > data.LastDate)
                    {
                        var lastLine = BottomAxis.GetPeriodsInRange(data.LastDate, rightDate);
                        rightDate = data.LastDate;
                        leftDate = BottomAxis.CalcDateFromPeriods(min, periodsInTotal - lastLine);
                    }
                    break;
                }
            }

            if (leftDate < data.FirstDate) leftDate = data.FirstDate;

            DoSetMinMax(leftDate, rightDate);

            return ManipulationAllowedActions.ZoomDate;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// True only for the trade currently being dragged, so the caller can leave it out of the
        /// normal trade drawing while it moves.
        /// </summary>
        public bool PreventTradeDrawByManipulation(ChartTrade trade)
        {
            if (trade == null) return false;
            if (!IsMovingTrade()) return false;
            return _manipulationData.TradeData.Trade.Trade == trade;
        }

        public void CancelZoomRectangleManipulation()
        {
            if (!IsManipulatingWithZoomToRectangle()) return;
            _manipulationData.ZoomRectangle = null;
            EndManipulation();
        }

        public bool IsMoving(ChartDrawingObject drawing)
        {
            if (!_manipulationData.IsActive) return false;
            return drawing == _manipulationData.DrawingObjectToMove;
        }
        #endregion

        #region Orders

        /// <summary>
        /// Scratch layout values shared by the drawing methods; for example, DrawGreenArrow sets
        /// OrderXPos and OrderYLow before its local tick function reads them.
        /// </summary>
        internal int OrderIndex { get; set; }
        internal int OrderXPosStart { get; set; }
        internal int OrderXPosEnd { get; set; }
        internal int OrderXPos { get; set; }
        internal int OrderYHigh{ get; set; }
        internal int OrderYLow { get; set; }
        internal int OrderLowest{ get; set; }
        internal int OrderHighest{ get; set; }
        internal int OrderCurrentEntry{ get; set; }
        private bool HasAnyTrades { get; set; }
        public bool IgnoreTradesPreventDrawing { get; set; }
        public decimal OrdersMaxPrice { get; set; }
        public decimal OrdersMinPrice { get; set; }

        /// <summary>
        /// Returns the index of the first trade to render, so that only the latest
        /// MaxOrdersToRender trades show: 120 trades with a limit of 100 gives 20, and 80 trades
        /// gives 0.
        /// </summary>
        private int FindFirstVisible(double datetime)
        {
            var maxToShow = Profile.MaxOrdersToRender;
            if (_trades.Count <= maxToShow) return 0;
            return _trades.Count - maxToShow;
        }

        /// <summary>
        /// Rebuilds the trade list from scratch. Each Position is a running total, with buys adding
        /// shares and sells subtracting, taken in the order given, before the list is sorted by
        /// date. For example, buy 100, sell 40 and sell 60 give 100, 60 and 0.
        /// </summary>
        public void SetOrders(IList<ChartTrade> orders)
        {
            if (IsDisposed) return;
            decimal totalPosition = 0;
            var trailingStopOrders = new List<ChartTrade>();
            _trades = new List<ChartTrade>();
            if (orders != null)
            foreach (var order in orders)
            {
                totalPosition += order.IsBuy() ? order.Shares : -order.Shares;
                order.Position = totalPosition;

                _trades.Add(order);

                if (order.OrderType == FixOrderType.TrailingStop)
                {
                    trailingStopOrders.Add(order);
                }
            }
            _trades.Sort((x, y) => x.Date.CompareTo(y.Date));
            // Each call gives the watcher the complete current set of trailing stops, which is an
            // empty list when there are none.
            TrailingStopWatcherService.ReplaceOrders(trailingStopOrders);

            if (_trades.Count == 0)
                DrawnOrders?.Clear();

            CalculateMinMaxOrderPrice();
            
            Changed();
        }

        /// <summary>
        /// Finds the price range covered by drawable orders. minPrice starts at decimal.MinValue
        /// and only rises through Math.Max, so it holds the highest price and goes to
        /// OrdersMaxPrice; maxPrice falls through Math.Min and goes to OrdersMinPrice. With nothing
        /// included, the two stay at decimal.MinValue and decimal.MaxValue.
        /// </summary>
        public void CalculateMinMaxOrderPrice()
        {
            var minPrice = decimal.MinValue;
            var maxPrice = decimal.MaxValue;

            if (Profile == null) return;

            for (var t = 0; t < _trades.Count; t++)
            {
                var trade = _trades[t];
                if (!CanDrawTrade(trade)) continue;

                // Filled trades outside the visible date range are skipped; working orders count
                // wherever they are in time.
                if (trade.Status == FixOrderStatus.Filled && (trade.DateAsOADate < BottomAxis.AxisMinValue || trade.DateAsOADate > BottomAxis.AxisMaxValue))
                    continue;

                if (trade.IsOrder() == false
                    && trade.HasShares() 
                    && Profile.ShowTrades == ShowTradesStyle.NoTrades) continue;

                if (trade.IsOrder() && !Profile.ShowOrders) continue;

                // A trailing stop with a chart price adds only that price; one without a chart
                // price is treated like any other order below.
                if (trade.OrderType == FixOrderType.TrailingStop)
                {
                    if (trade.PriceFromCharts != null)
                    {
                        minPrice = Math.Max(minPrice, trade.PriceFromCharts.Value);
                        maxPrice = Math.Min(maxPrice, trade.PriceFromCharts.Value);
                        continue;
                    }
                }

                // Only orders with a positive leaves quantity count. A zero limit or stop price is
                // left out of the low bound, so limit 10 with stop 0 gives 10 for both ends.
                if (trade.LvsQty > 0)
                {
                    if (maxPrice == 0) maxPrice = trade.LimitPrice != 0 ? trade.LimitPrice : trade.StopPrice;

                    minPrice = Math.Max(minPrice, trade.LimitPrice);
                    minPrice = Math.Max(minPrice, trade.StopPrice);

                    if (trade.LimitPrice > 0)
                    {
                        maxPrice = Math.Min(maxPrice, trade.LimitPrice);
                    }

                    if (trade.StopPrice > 0)
                    {
                        maxPrice = Math.Min(maxPrice, trade.StopPrice);
                    }
                }
            }

            OrdersMaxPrice = minPrice;
            OrdersMinPrice = maxPrice > 0 ? maxPrice : 0;
        }

        /// <summary>
        /// Returns the index of the first flat trade at or after index, or −1 when there is none.
        /// </summary>
        private int GetNextFlatPosition(int index)
        {
            for (; index < _trades.Count; index++)
            {
                if (_trades[index].IsFlat()) return index;
            }
            return -1;
        }

        /// <summary>
        /// Shades the time spent in a position. A fill that is not a sell opens a span one axis
        /// unit left of its bar, and the next sell closes it one unit right of its bar. A span
        /// still open at the end runs to the right edge of bounds. For example, with a buy at x
        /// 100, a sell at x 180 and a unit of 5, the rectangle has left 95 and width 90. Counting
        /// stops after maxToShow fills inside bounds.
        /// </summary>
        private List<ChartRectangle> GetOrderShadows(IReadOnlyList<ChartTrade> trades, ChartRectangle bounds)
        {
            var retVal = new List<ChartRectangle>();
            var maxToShow = Profile.MaxOrdersToRender;
            var left = bounds.Left;
            var toShow = 0;
            var top = bounds.Top;
            var height = bounds.Height;
            var first = true;
            var extraMargin = (int)BottomAxis.AxisUnitSize;
            void AddShadow(int shadowLeft, int width)
            {
                retVal.Add(new ChartRectangle(shadowLeft, top, width, height));
            }

            foreach (var order in (trades ?? Array.Empty<ChartTrade>()).OrderBy(x => x.Date).ToList())
            {
                if (!order.HasShares()) continue;
                if (order.IsOrder()) continue;
                if (!CanDrawTrade(order)) continue;
                var xPos = BottomAxis.CalcXPosValue(order.DateAsOADate);
                AdjustOrderShadowPosition(order, ref xPos);
                if (bounds.Contains(xPos, top) && ++toShow > maxToShow) break;

                if (order.IsSell())
                {
                    AddShadow(left, xPos + extraMargin - left);
                    first = true;
                }
                else if (first)
                {
                    left = xPos - extraMargin;
                    first = false;
                }
            }
            
            if (!first)
            {
                AddShadow(left, bounds.Right - left);
            }

            return retVal;
        }

        /// <summary>
        /// Sets the tick scale (ShowTradeTickSize 2 gives 2) and the vertical limits, ArrowOffset
        /// inside the main indicator's top and bottom, that the arrows are kept within.
        /// </summary>
        private void CalculateTradesValues()
        {
            HasAnyTrades = _trades?.Count > 0;
            if (!HasAnyTrades) return;
            TickSizeMultiplier = 0.5f * Profile.ShowTradeTickSize + 1f;
            OrderLowest = MainIndicator.Top + MainIndicator.Height - ArrowOffset;
            OrderHighest = MainIndicator.Top + ArrowOffset;
        }

        private void DrawPositionBackgrounds()
        {
            if (!HasAnyTrades) return;
            var colorTuples = GetOrderShadows(_trades!, ChartBounds);
            foreach (var tuple in colorTuples)
            {
                Canvas.FillRectangle(ChartColor.ChartOverlay, tuple);
            }
        }

        /// <summary>
        /// First draws a tick at the average price, if that price lies strictly inside the vertical
        /// limits. Unless only ticks are shown, it then places the arrow and label below the lowest
        /// low within five bars on either side. They sit StayingAwayDistance lower still and are
        /// kept within the limits.
        /// </summary>
        private void DrawGreenArrow(ChartTrade trade, int index, int xPos)
        {
            OrderXPos = xPos;
            OrderYLow = MainIndicator.ChartAxis.CalcChartYPosValue((double)trade.AvgPrice);
            if (OrderXPos <= ChartBounds.Left) return;
            if (OrderXPos >= ChartBounds.Right) return;
            if (OrderHighest < OrderYLow && OrderYLow < OrderLowest) DrawEntryTick();
            if (Profile.ShowTrades == ShowTradesStyle.TicksOnly) return;

            var asset = ChartImageAsset.EntryArrow;
            var size = Canvas.GetImageAssetDimension(asset);
            OrderXPos -= size.Width / 2;
            OrderYLow = MainIndicator.ChartAxis.CalcChartYPosValue(MainSecurity.ValuesSet.LowValues.InternalRangeMin(index - 5, index + 5)) + StayingAwayDistance;
            if (OrderYLow + size.Height + ArrowOffset > OrderLowest)
                OrderYLow = OrderLowest - size.Height - ArrowOffset;
            else if (OrderYLow + size.Height - ArrowOffset < OrderHighest)
                OrderYLow = OrderHighest - size.Height + ArrowOffset;
            if (OrderXPos <= ChartBounds.Left) return;
            if (OrderXPos + size.Width >= ChartBounds.Right) return;
            // The label is placed first, and the arrow is drawn at the label's top minus
            // ArrowDrawOffset, so the arrow follows the label if its layout moved it. With no
            // label, the returned rectangle sits at OrderYLow + ArrowDrawOffset, so the arrow
            // lands at OrderYLow.
            var rect = DrawStrategyEntryAndExitDrawTradeText(trade, OrderXPos + (size.Width / 2), OrderYLow + ArrowDrawOffset, size, ArrangeDirection.Down);
            Canvas.DrawImage(asset, OrderXPos, (int)rect.Y - ArrowDrawOffset);
            return;

            // A white tick sits left of the bar, one pixel past half its width, centred on the
            // price. A colored tick is centred on the bar with its top at the price. Any other
            // flavor throws.
            void DrawEntryTick()
            {
                TradeTickIconFlavor flavor = TradeTickIconFlavor;
                switch (flavor)
                {
                    case TradeTickIconFlavor.White:
                        var tickAsset = ChartImageAsset.EntryTick;
                        var tickSize = Canvas.GetImageAssetDimension(tickAsset, TickSizeMultiplier);
                        var extraXPos = (BarWidth / 2) + 1;
                        var newXPos = OrderXPos - tickSize.Width - extraXPos;
                        var newYPos = OrderYLow - (tickSize.Height / 2);
                        Canvas.DrawImage(tickAsset, newXPos, newYPos, TickSizeMultiplier);
                        break;
                    case TradeTickIconFlavor.Colored:
                        var asset2 = ChartImageAsset.EntryArrowTriangle;
                        var size2 = Canvas.GetImageAssetDimension(asset2, TickSizeMultiplier);
                        var newXPos2 = (OrderXPos - ((size2.Width - 1) / 2));
                        var newYPos2 = OrderYLow;
                        Canvas.DrawImage(asset2, newXPos2, newYPos2, TickSizeMultiplier);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Mirrors DrawGreenArrow for exits: the arrow and label go above the highest high of the
        /// nearby bars, are kept within the vertical limits, and the label is arranged upward.
        /// </summary>
        private void DrawRedArrow(ChartTrade trade, int index, int xPos)
        {
            OrderXPos = xPos;
            OrderYLow = MainIndicator.ChartAxis.CalcChartYPosValue((double)trade.AvgPrice); ;
            if (OrderXPos <= ChartBounds.Left) return;
            if (OrderXPos >= ChartBounds.Right) return;
            if (OrderHighest < OrderYLow && OrderYLow < OrderLowest) DrawExitTick();
            if (Profile.ShowTrades == ShowTradesStyle.TicksOnly) return;

            var asset = ChartImageAsset.ExitArrow;
            var size = Canvas.GetImageAssetDimension(asset);
            OrderXPos -= size.Width / 2;
            OrderYHigh = MainIndicator.ChartAxis.CalcChartYPosValue(MainSecurity.ValuesSet.HighValues.InternalRangeMax(index - 5, index + 5)) - StayingAwayDistance;
            if (OrderYHigh - ArrowOffset < OrderHighest)
                OrderYHigh = OrderHighest + ArrowOffset;
            else if (OrderYHigh + ArrowOffset > OrderLowest)
                OrderYHigh = OrderLowest - ArrowOffset;
            var rect = DrawStrategyEntryAndExitDrawTradeText(trade, OrderXPos + (size.Width / 2), OrderYHigh - ArrowDrawOffset, size, ArrangeDirection.Up);
            Canvas.DrawImage(asset, OrderXPos, (int)rect.Y + ArrowDrawOffset);
            return;

            // A white exit tick sits right of the bar; a colored one ends at the price from above.
            void DrawExitTick()
            {
                TradeTickIconFlavor flavor = TradeTickIconFlavor;
                switch (flavor)
                {
                    case TradeTickIconFlavor.White:
                        var tickAsset = ChartImageAsset.ExitTick;
                        var tickSize = Canvas.GetImageAssetDimension(tickAsset, TickSizeMultiplier);
                        var extraXPos = (BarWidth / 2) + 1;
                        var newXPos = OrderXPos + extraXPos;
                        var newYPos = OrderYLow - (tickSize.Height / 2);
                        Canvas.DrawImage(ChartImageAsset.ExitTick, newXPos, newYPos, TickSizeMultiplier);
                        break;
                    case TradeTickIconFlavor.Colored:
                        var asset2 = ChartImageAsset.ExitArrowTriangle;
                        var size2 = Canvas.GetImageAssetDimension(asset2, TickSizeMultiplier);
                        var newXPos2 = (OrderXPos - ((size2.Width - 1) / 2));
                        var newYPos2 = OrderYLow - size2.Height;
                        Canvas.DrawImage(asset2, newXPos2, newYPos2, TickSizeMultiplier);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Builds the label text from the show-trades style; styles without text return a zero-size
        /// rectangle at (x, y). Otherwise the text is centred on x and placed by ArrangeVertically
        /// inside the first band in the given direction, with the arrow's size passed along. The
        /// resulting rectangle is both drawn into and returned.
        /// </summary>
        private ChartRectangleF DrawStrategyEntryAndExitDrawTradeText(ChartTrade trade, int x, int y, ChartRectangle arrowRect, ArrangeDirection direction)
        {
            var text = string.Empty;
            switch (Profile.ShowTrades)
            {
                case ShowTradesStyle.TicksArrowsAndText:
                    text = $"{trade.Side} {trade.Shares} Shares @ {trade.AvgPrice:F3}{Environment.NewLine}{trade.SignalName}";
                    break;
                case ShowTradesStyle.TicksArrowsAndNoShares:
                    text = $"{trade.Side} @ {trade.AvgPrice:F3}{Environment.NewLine}{trade.SignalName}";
                    break;
            }

            if (string.IsNullOrEmpty(text)) return new ChartRectangleF(x, y, 0, 0);

            var textSize = Canvas.MeasureString(text, FontItemType.Chart);
            var xPos = x - (textSize.Width / 2);
            var yPos = y;

            var rect = _rectangles.ArrangeVertically(ChartBands[0].ChartBounds, xPos, yPos, textSize.Width, textSize.Height, direction, arrowRect);

            if (IsLabelsDebugOn)
            {
                Canvas.DrawRectangle(ChartColor.CandleDown, rect);
                Canvas.DrawRectangle(ChartColor.ChartPivotLines, ChartBands[0].ChartBounds);
            }

            Canvas.DrawString(text, FontItemType.Chart, ChartColor.ChartText, rect, ChartStringFormat.SignalsFormat);

            return rect;
        }
        #endregion
    }
}
