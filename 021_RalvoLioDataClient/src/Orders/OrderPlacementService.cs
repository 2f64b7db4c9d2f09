/*
 * Places single and linked orders and cancels orders through the account API, then watches the
 * order data stream to report whether each placed order was accepted or rejected. Submit checks
 * the connection and validation, builds a model under a new client id, starts waiting for its
 * status and only then sends it. The wait and the send share one token that cancels after five
 * seconds. SubmitConditionalOrders sends a batch one order at a time, ties each order to a
 * neighbour, and collects every status wait at the end. The cancel methods and the default price
 * helper wrap the API or pick a fallback value.
 */
using BaseUtils;
using BaseUtils.Markets;

using CommunityToolkit.Diagnostics;

using DynamicData;

using FluentValidation.Results;

using Microsoft.Extensions.DependencyInjection;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;

using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.OrderService;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.RESTApis.Account;
using RalvoLio.DataClient.Validators;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.DataClient;

namespace RalvoLio.DataClient.Orders
{
    using Logging = BaseUtils.Logging;

    public class OrderPlacementService : IOrderPlacementService
    {
        private readonly IOrderDataService _orderDataService;
        private readonly IClientOrderIdProvider _clientOrderIdProvider;
        private readonly IApplicationInfoProvider _applicationInfoProvider;
        private readonly ISubscriptionManager _subscriptionManager;
        private readonly OrderValidator _orderValidator;
        /// <summary>
        /// Upper bound for both the API call and the status wait in Submit; when it elapses the
        /// wait ends with an undetermined-status rejection.
        /// </summary>
        private readonly TimeSpan _orderStatusTimeout = TimeSpan.FromSeconds(5.0);
        /// <summary>
        /// Resolved from the static service provider when the instance is built rather than
        /// injected, so the constructor guards do not cover it.
        /// </summary>
        private readonly AccountApi _accountApi = ServicesProvider.Services.GetService<AccountApi>()!;

        public OrderPlacementService(
            IOrderDataService orderDataService,
            IClientOrderIdProvider clientOrderIdProvider,
            IApplicationInfoProvider applicationInfoProvider,
            ISubscriptionManager subscriptionManager,
            OrderValidator orderValidator)
        {
            Guard.IsNotNull(orderDataService);
            Guard.IsNotNull(clientOrderIdProvider);
            Guard.IsNotNull(applicationInfoProvider);
            Guard.IsNotNull(subscriptionManager);
            Guard.IsNotNull(orderValidator);

            _orderDataService = orderDataService;
            _clientOrderIdProvider = clientOrderIdProvider;
            _applicationInfoProvider = applicationInfoProvider;
            _subscriptionManager = subscriptionManager;
            _orderValidator = orderValidator;
        }

        public async Task<OrderPlacementResult> Submit(OrderPlacementRequest request, OptionalOrderParameters? optionalOrderParameters = null)
        {
            Guard.IsNotNull(request);

            // Both early returns use ClientOrderId.Empty because no client id has been issued yet.
            if (!_subscriptionManager.Connected)
                return new(ClientOrderId.Empty, false, new("Orders can not be placed when not connected."));

            var validationResult = await _orderValidator.ValidateAsync(request).ConfigureAwait(false);

            // The reason text is the validation result's combined error messages.
            if (!validationResult.IsValid)
                return new(ClientOrderId.Empty, false, new(validationResult.ToString()));

            var clientOrderId = _clientOrderIdProvider.CreateNew(request.Method);
            var orderModel = request.AsPlaceOrderModel(clientOrderId, _applicationInfoProvider.SourceSystem);

            if (optionalOrderParameters.HasValue)
                orderModel = OptionalOrderParametersExtensions.Apply(orderModel, optionalOrderParameters.Value);

            Logging.LogInfo("Info", "OrderPlacement.Submit", JsonConvert.SerializeObject(orderModel), true);

            try
            {
                var cts = new CancellationTokenSource(_orderStatusTimeout);
                // The status wait is started before the order is sent, so the stream subscription
                // already exists when an update for this id arrives.
                var orderPlacementWait = AwaitOrderPlacementFor(clientOrderId, cts.Token);
                bool result = await _accountApi.PlaceOrder(orderModel, cts.Token).ConfigureAwait(false);
                Logging.LogInfo("Info", "OrderPlacement.Submit", $"{orderModel.UserOrderId} Placed: {result}", true);

                if (result is false)
                {
                    // Cancelling the shared token ends the pending status wait, whose result is
                    // dropped in favour of a failed-submission result.
                    await cts.CancelAsync().ConfigureAwait(false);
                    return OrderPlacementResult.FromFailedSubmission(clientOrderId);
                }

                return await orderPlacementWait.ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Any exception here, including PlaceOrder being cancelled at the timeout, becomes
                // a rejection that still carries the new client id.
                return new(clientOrderId, false, OrderRejectReason.FromException(ex));
            }
        }

        /// <summary>
        /// A change set counts as settled when any change's current status is past the pending
        /// states; for example New, Filled or Rejected give true, while None, PendingNew,
        /// PendingCancel or PendingReplace give false.
        /// </summary>
        private static bool OrderIsAcceptedOrRejected(IChangeSet<IPortfolioOrder, OrderId> order)
            => order.Any(change => change.Current.OrderStatus switch
            {
                FixOrderStatus.None or FixOrderStatus.PendingCancel or FixOrderStatus.PendingNew or FixOrderStatus.PendingReplace => false,
                _ => true
            });

        private async Task<OrderPlacementResult> AwaitOrderPlacementFor(ClientOrderId orderId, CancellationToken cancellationToken)
        {
            try
            {
                // Filters all orders by user order id, ignoring case, and takes the first settled
                // change set. When the token cancels, the ToTask task is cancelled and lands in
                // the TaskCanceledException branch.
                var portfolioOrderChanges = await _orderDataService.AllOrders
                    .Connect(order => orderId.Id.Equals(order.UserOrderId, StringComparison.OrdinalIgnoreCase), true)
                    .FirstOrDefaultAsync(OrderIsAcceptedOrRejected)
                    .ToTask(cancellationToken)
                    .ConfigureAwait(false);

                // The last change in the set is taken as the newest state. Rejected maps to a
                // rejection carrying the order's own reason, and any other settled status counts
                // as success.
                var order = portfolioOrderChanges.Last().Current;

                return order.OrderStatus == FixOrderStatus.Rejected
                    ? OrderPlacementResult.Rejected(orderId, OrderRejectReason.FromOrder(order))
                    : OrderPlacementResult.Success(orderId);
            }
            catch (TimeoutException)
            {
                // Timeout and cancellation give the same reason, because the caller cannot tell
                // whether the order was accepted.
                return OrderPlacementResult.Rejected(orderId, new("Order status cannot be determined. Contact support ASAP."));
            }
            catch (TaskCanceledException)
            {
                return OrderPlacementResult.Rejected(orderId, new("Order status cannot be determined. Contact support ASAP."));
            }
            catch (Exception ex)
            {
                return OrderPlacementResult.Rejected(orderId, OrderRejectReason.FromException(ex));
            }
        }

        public async Task<IReadOnlyList<OrderPlacementResult>> SubmitConditionalOrders(IReadOnlyList<OrderPlacementRequest> request, OptionalOrderParameters? optionalOrderParameters = null)
        {
            if (!_subscriptionManager.Connected)
                return new List<OrderPlacementResult> { new(ClientOrderId.Empty, false, new("Orders can not be placed when not connected.")) };

            var orders = new List<PlaceOrderModel>(request.Count);
            var results = new List<Task<OrderPlacementResult>>(request.Count);
            for (var i = 0; i < request.Count; i++)
            {
                var clientOrderId = _clientOrderIdProvider.CreateNew(request[i].Method);
                var order = request[i].AsPlaceOrderModel(clientOrderId, _applicationInfoProvider.SourceSystem);
                if (optionalOrderParameters.HasValue)
                    order = OptionalOrderParametersExtensions.Apply(order, optionalOrderParameters.Value);
                // Orders are numbered in request order, so the first gets Condition "2.1" and the
                // second "2.2".
                order.Condition = $"2.{i + 1}";
                orders.Add(order);
            }

            for (var i = 0; i < orders.Count; i++)
            {
                Logging.LogInfo("Info", "OrderPlacement.SubmitConditionalOrders", JsonConvert.SerializeObject(orders[i]), true);
                // Each order gets its own five-second token, shared by its send and its status
                // wait.
                var cts = new CancellationTokenSource(TimeSpan.FromSeconds(5d));
                // Links each order to a neighbour: the first references the second, and every
                // later one references its predecessor. With orders A, B and C the references are
                // B, A and B.
                orders[i].ReferenceUserOrderId = i == 0 ? orders[i + 1].UserOrderId : orders[i - 1].UserOrderId;
                bool result = await _accountApi.PlaceOrder(orders[i], cts.Token).ConfigureAwait(false);

                Logging.LogInfo("Info", "OrderPlacement.SubmitConditionalOrders", $"{orders[i].UserOrderId} Placed: {result}", true);

                if (result is false)
                {
                    await cts.CancelAsync().ConfigureAwait(false);
                    // A failed send is stored as an already completed task, so the results stay
                    // aligned with the request order.
                    results.Add(Task.FromResult(OrderPlacementResult.FromFailedSubmission(new ClientOrderId(orders[i].UserOrderId))));
                }
                else
                {
                    // Status waits run while later orders are still being sent; none is awaited
                    // until every order has been sent.
                    results.Add(AwaitOrderPlacementFor(new ClientOrderId(orders[i].UserOrderId), cts.Token));
                }
            }

            // Task.WhenAll keeps the order of its tasks, so result i belongs to request i.
            return (await Task.WhenAll(results).ConfigureAwait(false)).ToList();
        }

        public async Task<bool> CancelOrder(OrderCancelRequest orderToCancel)
        {
            Logging.LogInfo("Info", "OrderPlacement.CancelOrder", JsonConvert.SerializeObject(orderToCancel), true);

            try
            {
                // Exceptions are logged and reported as false, so callers see a failed cancel
                // instead of an exception.
                var result = await _accountApi.CancelOrder(orderToCancel.AsOrderCancel()).ConfigureAwait(false);
                Logging.LogInfo("Info", "OrderPlacement.CancelOrder", $"{orderToCancel.UserOrderId} Canceled: {result}", true);
                return result;
            }
            catch (Exception ex)
            {
                Logging.LogException(ex, "CancelOrder");
                return false;
            }
        }

        public Task<bool> CancelAllOrders(string account, OrderInstrumentId? symbol)
        {
            Logging.Log("Debug", "CancelAllOrders", $"Account: {account}, symbol: {symbol}", true);
            // A missing symbol is passed as null; otherwise the instrument id is converted to its
            // string form.
            return _accountApi.CancelAllOrders(account, symbol.HasValue ? (string)symbol.Value : null);
        }

        /// <summary>
        /// Takes the first nonzero value among last, ask and bid, otherwise the previous close; for
        /// example Last 0 and Ask 101.5 give 101.5. Design mode or missing prices give 0.
        /// </summary>
        public decimal GetDefaultPrice(IPriceData latestPrices, bool isDesignMode) => (isDesignMode || latestPrices is null) ? 0m
            : latestPrices.Last != 0.0 ? (decimal)latestPrices.Last
            : latestPrices.Ask != 0.0 ? (decimal)latestPrices.Ask
            : latestPrices.Bid != 0.0 ? (decimal)latestPrices.Bid
            : (decimal)latestPrices.PrevClose;
    }
}
