/*
 * Handles deleting a selected order and holding a temporary price for a trade being moved, and
 * draws the dashed preview line for a pending or dragged price; it also has helpers that merge and
 * place buy/sell arrow areas. StartTradeDeletion raises TradeDeleting, which can cancel the
 * deletion. SetTemporaryPriceForTrade stores one trade and price in _tradeWithTempPrice.
 * PreventTradeDrawByTemporaryPrice then hides that trade from normal drawing, and
 * DrawPreventedTrade draws it at the temporary price until CleanTradesWithTemporaryPrices clears
 * it.
 */
using BaseClasses;
using BaseUtils;
using System;
using System.Linq;
using System.Net.Http;
using RalvoLio.DataClient;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using CybeVio.ChartControl.ChartRenderer;

using CybeVio.ChartControl.Renderer;
using CybeVio.Services;
using CybeVio.Data;
using CybeVio.Extensions;
using CybeVio.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using static CybeVio.ChartControl.ChartModel;
using static CybeVio.ChartControl.ChartBand;

namespace CybeVio.ChartControl
{
    public partial class ChartModel : IDisposable, INotifyPropertyChanged
    {
        #region Events

        public event EventHandler<ChartTradeMovingEventArgs> TradePriceMoving;
        public event EventHandler<ChartTradeMovedEventArgs> TradePriceMoved;
        public event EventHandler<ChartTradeDeletingEventArgs> TradeDeleting;

        public void StartTradeDeletion()
        {
            // Only an order drawing can be deleted this way; any other selection is ignored.
            if (SelectedObj is OrderDrawingData dd)
            {
                var args = new ChartTradeDeletingEventArgs(dd.Trade);
                TradeDeleting?.Invoke(this, args);

                // A handler can stop the deletion by cancelling, or by swapping in a different
                // trade.
                if (args.Cancel)
                    return;
                if (dd.Trade != args.Trade)
                    return;

                // The delete goes through the matching DrawnOrders entry; if that list has no
                // entry for the trade, nothing is deleted.
                var d = DrawnOrders.FirstOrDefault(x => x.Trade == args.Trade);

                d?.Delete();
            }
        }

        #endregion

        #region Locking from manipulations

        public void SetTemporaryPriceForTrade(ChartTrade trade, double tempPrice)
        {
            // Only one trade holds a temporary price at a time, so a second call replaces the
            // first.
            _tradeWithTempPrice = (trade, tempPrice);

            double lastPrice = MainSecurity.ValuesSet.Last;

            // The moved event is raised at once with the temporary price and the main security's
            // last price.
            TradePriceMoved?.Invoke(this, new ChartTradeMovedEventArgs(trade, tempPrice, lastPrice));
        }

        public void CleanTradesWithTemporaryPrices()
        {
            _tradeWithTempPrice = null;
        }

        public bool PreventTradeDrawByTemporaryPrice(ChartTrade trade)
        {
            if (trade == null)
                return false;

            // With no temporary price stored, the left side is null and the result is false.
            return _tradeWithTempPrice?.tr == trade;
        }

        private void DrawPreventedTrade()
        {
            double p;
            ChartColor color;
            int y;

            // A temporary price takes precedence over a drag: it is drawn on the first band's axis
            // and the method returns, so no drag preview is drawn.
            if (_tradeWithTempPrice != null)
            {
                p = _tradeWithTempPrice.Value.tmpPrice;

                var axis = ChartBands[0].Axis;

                y = axis.CalcChartYPosValue(p);

                color = _tradeWithTempPrice.Value.tr.IsBuy() ? BuyOrderColor : SellOrderColor;

                Canvas.DrawLine(ChartBounds.Left, y, ChartBounds.Right, y, color, 2, PenStyle.DashDot);

                DoSideIndicator(axis, p, color, priority: ChartModel.IndicatorPriority.None);

                return;
            }

            // Otherwise a drag preview is drawn, but only when moving is allowed and both the
            // price and the Y coordinate are known.
            if (!CanMoveTrade(_manipulationData.AllowedActions))
                return;

            if (!_manipulationData.TradeData.Price.HasValue)
                return;
            if (!_manipulationData.TradeData.YCoordinate.HasValue)
                return;

            // The drag Y is relative to its band's axis, so the axis's top is added.
            y = _manipulationData.TradeData.YCoordinate.Value + _manipulationData.Band.Axis.Top;
            p = _manipulationData.TradeData.Price.Value;
            color = _manipulationData.TradeData.Trade.Trade.IsBuy() ? BuyOrderColor : SellOrderColor;

            Canvas.DrawLine(ChartBounds.Left, y, ChartBounds.Right, y, color, 2, PenStyle.DashDot);

            DoSideIndicator(_manipulationData.Band.Axis, p, color, priority: ChartModel.IndicatorPriority.None);
        }

        #endregion Locking from manipulations

        #region Buy/Sell arrows

        int? hLineHeight_CACHE = null;

        /// <summary>
        /// Adds the span x..x+width as a full-height rectangle, merging it into the last area when
        /// either end lies inside it. Only the last area is checked. Example: the last area spans
        /// 100..120 and the new span is 110..130, so 110 is inside, the last area is removed, left
        /// becomes 100 and width becomes 130-100=30.
        /// </summary>
        private void MergeArrowArea(int x, int width, ref ArrowAreaState state)
        {
            if (state.areas.Count > 0)
            {
                var lastRect = state.areas.Last();

                int right = x + width;

                if (lastRect.Contains(x, state.boundsTop) ||
                    lastRect.Contains(right, state.boundsTop))
                {
                    state.areas.RemoveAt(state.areas.Count - 1);

                    state.left = Math.Min(lastRect.Left, x);

                    width = Math.Max(lastRect.Right, right) - state.left;

                    state.areas.Add(new ChartRectangle(state.left, state.boundsTop, width, state.boundsHeight));
                    return;
                }
            }

            state.areas.Add(new ChartRectangle(x, state.boundsTop, width, state.boundsHeight));
        }

        /// <summary>
        /// When the drawing context is used and the trade is not before Context.From, this snaps x
        /// to the first period whose end is after the trade date: the left coordinate for a buy,
        /// the right one for a sell. If no such period exists, x stays unchanged. extraMargin is
        /// reset to 0 in that case as well.
        /// </summary>
        private void AlignArrowToContext(ChartTrade trade, ref int x, ref ArrowAreaState state)
        {
            if (!DrawUsingDrawingContext)
                return;

            if (trade.Date < Context.From)
                return;

            state.extraMargin = 0;

            for (int i = 0; i < Context.PeriodsTill.Length; i++)
            {
                var period = Context.PeriodsTill[i];

                if (period <= trade.Date)
                    continue;

                if (trade.IsBuy())
                    x = (int)Context.CoordinatesLeft[i];

                if (!trade.IsSell())
                    break;

                x = (int)Context.CoordinatesRight[i];
                break;
            }
        }

        #endregion

        #region Logo service

        /// <summary>
        /// Created once, when the type is first initialized, from the service provider's Apizr
        /// manager for the logos API.
        /// </summary>
        public static LogoService LogoService { get; set; } = new LogoService(ServicesProvider.Services.GetService<Apizr.IApizrManager<RalvoLio.DataClient.RESTApis.Logos.IRalvoLioApiLogosExternal>>());

        #endregion
    }
}
