using System.Threading.Tasks;
using System.Windows.Forms;
using BaseUtils.Markets;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient;
using RalvoLio.DataClient.OrderService;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Enums;

namespace caltaVan.DataManager
{
    public partial class DataManager
    {
        /// <summary>
        /// Cancels the newest working order of the symbol, after the user agrees when
        /// <paramref name="confirm"/> is set; nothing happens while the symbol has none.
        /// </summary>
        public async Task CancelLastOrderForSymbol(string symbol, SecurityType securityType, bool confirm = false)
        {
            var services = ServicesProvider.Services;
            var order = services.GetRequiredService<IOrderDataService>().GetOpenOrderBySymbol(OrderSelectionType.Last, symbol, securityType);
            if (order is null)
            {
                return;
            }

            if (confirm && !ConfirmOrderAction($"Cancel the {order.OrderType} order to {SideHelpers.GetSideToString(order.OrderSide)} {order.Shares:N0} of {symbol}?", "Cancel Last Order"))
            {
                return;
            }

            var request = OrderCancelRequest.FromPortfolioOrder(order, services.GetRequiredService<IClientOrderIdProvider>());
            await services.GetRequiredService<IOrderPlacementService>().CancelOrder(request);
        }

        /// <summary>
        /// Replaces the newest working order of the symbol with the given quantity and prices: a
        /// price replaces only a price the order carries, and a missing or zero value keeps the
        /// order's own. Asks the user first when <paramref name="confirm"/> is set.
        /// </summary>
        public async Task ReplaceLastOrderForSymbol(string symbol, SecurityType securityType, bool confirm, decimal quantity, decimal? limitPrice, decimal? stopPrice)
        {
            var services = ServicesProvider.Services;
            var order = services.GetRequiredService<IOrderDataService>().GetOpenOrderBySymbol(OrderSelectionType.Last, symbol, securityType);
            if (order is null)
            {
                return;
            }

            var builder = new CxlReplaceOrderPlacementRequestBuilder(order);
            if (quantity > 0)
            {
                builder.WithQuantity(quantity);
            }
            if (limitPrice is > 0m && order.LimitPrice != 0m)
            {
                builder.WithLimit(limitPrice.Value);
            }
            if (stopPrice is > 0m && order.StopPrice != 0m)
            {
                builder.WithStop(stopPrice.Value);
            }
            var request = builder.Build();

            if (confirm && !ConfirmOrderAction($"Replace the {order.OrderType} order to {SideHelpers.GetSideToString(order.OrderSide)} {order.Shares:N0} of {symbol} with {request.Quantity.Quantity:N0} at {request.LimitPrice.Price:C4} (stop {request.StopPrice.Price:C4})?", "Replace Last Order"))
            {
                return;
            }

            // As Portfolio Watch replaces: the order is cancelled, and the replacement sent once the
            // cancel shows, so the old order does not stay working beside it.
            var orders = services.GetRequiredService<IOrderPlacementService>();
            if (!await orders.CancelOrder(OrderCancelRequest.FromPortfolioOrder(order, services.GetRequiredService<IClientOrderIdProvider>()))
                || !await services.GetRequiredService<IPortfolioAccountProvider>().CurrentAccount.AwaitOrderCancellation(order.UserOrderId))
            {
                return;
            }

            await orders.Submit(request);
        }

        private static bool ConfirmOrderAction(string message, string caption)
            => MessageBox.Show(MainForm, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
    }
}
