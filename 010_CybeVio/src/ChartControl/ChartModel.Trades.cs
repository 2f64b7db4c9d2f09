/*
 * Draws the chart's orders and executed trades on each pass. DrawOrders recalculates trade values
 * and stops early if there are no trades or if drawing is blocked. It then walks _trades from the
 * first visible index and filters each one through CanDrawTrade. Pending orders become labelled
 * horizontal lines on the price band, and executed trades become green or red arrows. Draggable
 * orders drawn in the pass are collected and replace DrawnOrders at the end. An early return
 * leaves the previous DrawnOrders in place.
 */
using BaseClasses;
using System;
using System.Linq;
using System.Collections.Generic;

using BaseUtils;

using CybeVio.ChartControl.Renderer;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Data;
using CybeVio.Extensions;
using RalvoLio.FixAPI.Enums;
using static CybeVio.ChartControl.ChartModel;

namespace CybeVio.ChartControl
{
    public partial class ChartModel
    {
        #region DrawOrders

        private void DrawOrders()
        {
            // OTOCO orders are drawn but never added to DrawnOrders, so they cannot be dragged or
            // deleted through the chart.
            bool IsDraggable(ChartTrade trade)
            {
                if (trade.OrderType == FixOrderType.OTOCO)
                    return false;
                return true;
            }

            CalculateTradesValues();

            if (!HasAnyTrades)
                return;
            // _preventTradesDrawing blocks drawing unless IgnoreTradesPreventDrawing overrides it.
            if (!IgnoreTradesPreventDrawing && _preventTradesDrawing)
                return;

            // The loop below starts at this index, found from the first visible bar's date; a
            // negative result means there is nothing to draw.
            int i = FindFirstVisible(BottomAxis.Values[FirstVisibleIndex]);
            if (i < 0)
                return;

            var band = BandPrice;
            var drawnOrders = new List<OrderDrawingData>();

            void DrawOrder(ChartTrade trade)
            {
                if (!Profile.ShowOrders)
                    return;
                // A dragged trade, or one holding a temporary price, is skipped here because
                // DrawPreventedTrade draws it instead.
                if (PreventTradeDrawByManipulation(trade) || PreventTradeDrawByTemporaryPrice(trade))
                    return;

                // The price is the limit price; a stop order without a limit uses its stop price,
                // and an OTOCO price is computed. The final adjustment applies to all of them.
                decimal price = trade.LimitPrice;
                if (trade.OrderType == FixOrderType.Stop && trade.LimitPrice == 0)
                    price = trade.StopPrice;

                if (trade.OrderType == FixOrderType.OTOCO)
                    CalculateStopLimitOrderPrice(trade, ref price);
                AdjustTradePrice(trade, ref price);

                string text = $"{trade.Side} {trade.OrderType} {trade.LvsQty:F2} @ {price:C2}";
                ChartSizeF textBounds = Canvas.MeasureString(text, FontItemType.Chart, new ChartSizeF(0.0f, 0.0f), ChartStringFormat.OrdersFormat);

                int y;
                var orderColor = BuyOrderColor;

                // With a stop price the label sits above the line, otherwise 2 px below it.
                // Example: a text height of 14 gives an offset of -16, so the label spans from 16
                // to 2 px above the line.
                if (trade.StopPrice > 0)
                    y = (int)(-2.0 - textBounds.Height);
                else
                    y = 2;

                if (trade.IsSell())
                    orderColor = SellOrderColor;

                double orderPrice = (double)price;

                int orderYPosValue = MainIndicator.ChartAxis.CalcChartYPosValue(orderPrice);
                y += orderYPosValue;

                // The vertical span covers both the line and the label. If it leaves the band, the
                // order is neither drawn nor made draggable.
                int yValTop = Math.Min(orderYPosValue, y);
                int yValBottom = Math.Max(orderYPosValue, y);

                if (yValTop < band.ChartBounds.Top)
                    return;

                if (yValBottom >= band.ChartBounds.Bottom)
                    return;

                // Right-aligns the label inside the band, 1 px from its right edge.
                float orderX = band.ChartBounds.Right - textBounds.Width - 1;

                var textRect = new ChartRectangleF(new ChartPointF(orderX, y), textBounds);

                Canvas.TextOut(FontItemType.Chart, (int)orderX, y, text, orderColor);
                var lineRect = ChartRectangle.FromLTRB(band.ChartBounds.X, orderYPosValue, band.ChartBounds.Right, orderYPosValue);
                var lineStyle = trade.OrderType == FixOrderType.OTOCO ? PenStyle.DashDot : PenStyle.Solid;
                Canvas.DrawLine(lineRect.Left, lineRect.Top, lineRect.Right, lineRect.Bottom, orderColor, 2, lineStyle);

                DoSideIndicator(MainIndicator.ChartAxis, orderPrice, orderColor, priority: ChartModel.IndicatorPriority.None);

                // Records the label rectangle in _rectangles as taken area.
                _rectangles.AddTakenArea(textRect);

                if (IsDraggable(trade))
                    drawnOrders.Add(new OrderDrawingData(this, trade) { Price = orderPrice, Text = text, TextLocation = textRect, LineLocation = lineRect });
            }

            #region Support functions

            void DrawTrade(ChartTrade trade)
            {
                if (Profile.ShowTrades == ShowTradesStyle.NoTrades)
                    return;

                int tradeCalendarIndex = MainSecurity.ValuesSet.DateValues.IndexOf(trade.DateAsOADate, dontAddIfNotExist: false);
                int tradeXVal = BottomAxis.CalcXPosValue(trade.DateAsOADate);

                // Trades whose bar index falls outside the visible range get no arrow.
                if (tradeCalendarIndex < FirstVisibleIndex || tradeCalendarIndex > LastVisibleIndex)
                    return;

                // A buy gets a green arrow; any other trade gets a red one.
                if (trade.IsBuy())
                {
                    DrawGreenArrow(trade, tradeCalendarIndex, tradeXVal);
                    return;
                }
                //else SELL
                DrawRedArrow(trade, tradeCalendarIndex, tradeXVal);
            }

            #endregion //Support functions

            while (i < _trades.Count)
            {
                var trade = _trades[i++];

                if (!CanDrawTrade(trade))
                    continue;

                // An order is drawn as a line. A non-order is drawn as an arrow only if it has
                // shares; otherwise it is skipped.
                if (trade.IsOrder())
                    DrawOrder(trade);
                else if (trade.HasShares())
                    DrawTrade(trade);
            }

            // Replaced wholesale, so only orders drawn in this pass can be found for deletion.
            DrawnOrders = drawnOrders;
        }

        private bool CanDrawTrade(ChartTrade trade)
        {
            //filter out cancelled orders and trades
            if (trade.Status == FixOrderStatus.Cancelled && !(trade.Executed > 0 && trade.AvgPrice > 0))
                return false;
            if (trade.Status == FixOrderStatus.Rejected)
                return false;

            // Executed trades are hidden in NoTrades mode; pending orders are not affected by that
            // setting.
            if (trade.HasShares() && !trade.IsOrder() && Profile.ShowTrades == ShowTradesStyle.NoTrades)
                return false;

            //in the case of slave charts we want to draw only trades of the symbol
            //if a trade is a swapping, it has different traded symbol, in that case we want to draw those trades on all symbols
            //rest accounts trades (swapping only)
            if (trade.Symbol != Symbol && trade.TradedSymbol != Symbol)
                return false;

            // The trade passes when either its symbol or its traded symbol matches the chart's
            // symbol.
            return true;
        }

        #endregion

    }
}
