/*
 * Turns edits to order lines on one chart into broker actions, driven by the two chart-model
 * events attached in the constructor. A dragged line runs a replace: the open order is looked up
 * by its user order id in the current account, checked, loaded into a ReplaceOrderViewModel at the
 * new price, optionally confirmed in a dialog, cancelled, and only then resubmitted. A deleted
 * line goes straight to the same cancel step. The _busy flag is the only shared state; it keeps
 * one replace running at a time. After every attempt, the chart's temporary trade prices are
 * cleared.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using caltaVan.UI.PortfolioWatch;
using caltaVan.UI.PortfolioWatch.Services;
using caltaVan.UI.PortfolioWatch.ViewModels;
using CybeVio.ChartControl;
using CybeVio.WpfControl;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;

namespace caltaVan.UI.CybeVio
{
    /// <summary>
    /// Reacts to a dragged order line on one chart by cancelling the open order and submitting a
    /// replacement at the new price, and to a deleted one by cancelling the order.
    /// </summary>
    internal sealed class ChartOrderReplacement
    {
        /// <summary>
        /// The chart whose model raises the events; it also owns the confirmation dialog and is
        /// redrawn after each replace attempt.
        /// </summary>
        private readonly WpfChart _chart;
        /// <summary>
        /// Set for the whole replace, including the awaited dialog and cancel, so further drag
        /// events arriving meanwhile are dropped rather than starting a second cancel of the same
        /// order.
        /// </summary>
        private bool _busy;

        public ChartOrderReplacement(WpfChart chart)
        {
            _chart = chart ?? throw new ArgumentNullException(nameof(chart));
            _chart.Model.TradePriceMoved += this.OnTradePriceMoved;
            _chart.Model.TradeDeleting += this.OnTradeDeleting;
        }

        /// <summary>
        /// The chart's Delete on a selected order line cancels the open order as a replacement's
        /// cancel does (without asking, as Portfolio Watch's Cancel); the line goes once the order
        /// shows as cancelled.
        /// </summary>
        private async void OnTradeDeleting(object? sender, ChartTradeDeletingEventArgs e)
        {
            try
            {
                var account = ServicesUtils.ServiceForView<IPortfolioAccountProvider>().CurrentAccount;
                var order = account?.GetOpenOrderByOrderId(e.Trade.UserOrderId);
                // A missing account leaves order null, so it also reports "Order Not Found";
                // IsValid is reached only when the account is present.
                if (order == null || !account.IsValid())
                    MessageBox.Show("Order Not Found", "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                else
                    await CancelForReplaceAsync(ServicesUtils.ServiceForView<IOrderPlacementService>(),
                        ServicesUtils.ServiceForView<IClientOrderIdProvider>(), account, order, new OrderReplacementContext()).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                // The handler is async void, so exceptions are logged here instead of escaping to
                // the dispatcher.
                BaseUtils.Logging.LogException(ex);
            }
        }

        private async void OnTradePriceMoved(object? sender, ChartTradeMovedEventArgs e)
        {
            if (_busy || e?.Trade == null)
                return;

            _busy = true;
            try
            {
                await ReplaceAsync(e).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                BaseUtils.Logging.LogException(ex);
            }
            finally
            {
                // Cleared before the cleanup, so a later drag is accepted even if the cleanup
                // throws.
                _busy = false;

                // The model may have been disposed while awaiting; otherwise the dragged line's
                // temporary price is dropped and the chart redrawn, whether the replace succeeded,
                // was refused or threw.
                if (_chart.Model != null && !_chart.Model.IsDisposed)
                {
                    _chart.Model.CleanTradesWithTemporaryPrices();
                    _chart.Invalidate();
                }
            }
        }

        private async Task ReplaceAsync(ChartTradeMovedEventArgs e)
        {
            var portfolio = ServicesUtils.ServiceForView<IPortfolioAccountProvider>();
            var account = portfolio.CurrentAccount;
            var order = account?.GetOpenOrderByOrderId(e.Trade.UserOrderId);

            // Order is checked before account, so a missing account also shows "Order Not Found".
            if (order == null)
            {
                MessageBox.Show("Order Not Found", "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (account == null || !account.IsValid())
            {
                MessageBox.Show("Account information missing!", "Replace Order",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // These refusals happen before any cancel is sent, so the live order is left
            // untouched.
            if (OrderReplacementService.IsInvalidForReplace(order))
            {
                MessageBox.Show("This order type cannot be replaced.", "Unable to Replace",
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (OrderReplacementService.IsC2Conditional(order))
            {
                MessageBox.Show("Conditional orders cannot be replaced.", "Unable to Replace",
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            var marketData = ServicesUtils.ServiceForView<IMarketDataProvider>();
            var replacement = new OrderReplacementService(portfolio, marketData);
            // The editor starts at what remains open: the old order is cancelled and a new one sent.
            var editor = new ReplaceOrderViewModel(order, replacement);

            decimal newPrice = (decimal)BaseUtils.MathUtils.RoundDecs(e.Price, 4);
            // Only plain stop orders take the dragged price as their stop; every other type has it
            // applied to the limit price through TransformLimitPrice.
            if (order.OrderType == FixOrderType.Stop)
            {
                editor.StopPrice = newPrice;
            }
            else
            {
                editor.LimitPrice = OrderReplacementService.TransformLimitPrice(
                    PriceDirection.FromOrder, order, newPrice);
            }

            // Validation runs before the dialog and before cancelling, so an invalid price never
            // removes the open order.
            if (!editor.CanReplace)
            {
                MessageBox.Show(editor.ValidationError, "Unable to Replace",
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // With no profile the confirmation is shown. A dialog closed without a true result
            // abandons the replace with nothing sent.
            if (_chart.Model.Profile?.AllAttributes.ShowConfirmationOnReplacement.Value ?? true)
            {
                var window = new ReplaceOrderView { DataContext = editor };
                var owner = Window.GetWindow(_chart);
                if (owner != null)
                    window.Owner = owner;

                if (window.ShowDialog() != true)
                    return;
            }

            var orders = ServicesUtils.ServiceForView<IOrderPlacementService>();
            var ids = ServicesUtils.ServiceForView<IClientOrderIdProvider>();

            // New orders are sent only after the old one is reported cancelled; if cancelling
            // fails, nothing is submitted.
            if (!await CancelForReplaceAsync(orders, ids, account, order, editor.Context).ConfigureAwait(true))
                return;

            // Built from the editor after the dialog, so changes made there are what gets sent.
            var requests = replacement.BuildReplacementRequests(
                order, editor.Context, editor.Quantity, editor.LimitPrice, editor.StopPrice);

            // Conditional requests go out together and each failure gets its own message;
            // otherwise only the first request is submitted.
            if (editor.Context.IsConditional)
            {
                var results = await orders.SubmitConditionalOrders(requests).ConfigureAwait(true);

                foreach (var result in results)
                {
                    if (!result.Successful)
                        ShowReject(result.RejectReason.Text);
                }
                return;
            }

            var standard = await orders.Submit(requests[0]).ConfigureAwait(true);

            if (!standard.Successful)
                ShowReject(standard.RejectReason.Text);
        }

        /// <summary>
        /// Sends a cancel, then waits for the account to report it cancelled. For a non-primary
        /// conditional leg, it does the same for the associated order. It returns true only when
        /// every required cancel is confirmed. If the first cancel succeeds but the associated one
        /// fails, the first stays cancelled and false is returned.
        /// </summary>
        private static async Task<bool> CancelForReplaceAsync(
            IOrderPlacementService orders,
            IClientOrderIdProvider ids,
            RalvoLio.DataClient.Portfolio.Interfaces.IPortfolioAccount account,
            RalvoLio.DataClient.Portfolio.Interfaces.IPortfolioOrder order,
            OrderReplacementContext context)
        {
            bool cancelSent = await orders.CancelOrder(
                OrderCancelRequest.FromPortfolioOrder(order, ids)).ConfigureAwait(true);

            // Short-circuits so no wait happens when the request was not sent; the message below
            // tells a send failure from a failed wait.
            bool cancelled = cancelSent &&
                await account.AwaitOrderCancellation(order.UserOrderId).ConfigureAwait(true);

            if (!cancelSent || !cancelled)
            {
                MessageBox.Show(
                    cancelSent ? "Timed out waiting to cancel" : "Order could not be cancelled",
                    "Cancellation Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            if (context.IsConditional && !context.IsPrimaryConditionalLeg &&
                context.AssociatedOrder != null)
            {
                bool associatedSent = await orders.CancelOrder(
                    OrderCancelRequest.FromPortfolioOrder(context.AssociatedOrder, ids))
                    .ConfigureAwait(true);

                bool associatedCancelled = associatedSent &&
                    await account.AwaitOrderCancellation(context.AssociatedOrder.UserOrderId)
                        .ConfigureAwait(true);

                if (!associatedSent || !associatedCancelled)
                {
                    MessageBox.Show(
                        associatedSent ? "Timed out waiting to cancel" : "Order could not be cancelled",
                        "Cancellation Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
            }

            return true;
        }

        private static void ShowReject(string reason)
        {
            // Only that exact text, ignoring case, is prefixed "ALERT: "; any other reason, null
            // included, gets "REJECTED: ", and a null adds nothing after the prefix.
            string message = reason != null &&
                string.Equals(reason,
                    "Order status cannot be determined. Contact support ASAP.",
                    StringComparison.OrdinalIgnoreCase)
                ? "ALERT: " + reason
                : "REJECTED: " + reason;

            MessageBox.Show(message, "Error submitting new order",
                MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
