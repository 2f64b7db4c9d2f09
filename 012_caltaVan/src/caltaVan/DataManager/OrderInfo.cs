/*
 * Links an order's symbol and id to its history grid row and to a chart trade stamped with the
 * same order id. All four values are fixed at construction. UpdateChartDetails returns at once
 * when the row or the chart trade is null.
 */
using Infragistics.Win.UltraWinDataSource;
using CybeVio.ChartControl;
using CybeVio.Data;

namespace caltaVan.DataManager
{
    public class OrderInfo
    {
        public OrderInfo(string symbol, string orderId, UltraDataRow row)
        {
            Symbol = symbol;
            OrderId = orderId;
            HistoryRow = row;
            ChartTrade = new ChartTrade() {UserOrderId = orderId};
        }

        public string Symbol { get; }
        public string OrderId { get; }
        public UltraDataRow HistoryRow { get; }
        public ChartTrade ChartTrade { get; private set; }

        public void UpdateChartDetails()
        {
            if (this.HistoryRow == null || this.ChartTrade == null)
            {
                return;
            }
        }

    }
}
