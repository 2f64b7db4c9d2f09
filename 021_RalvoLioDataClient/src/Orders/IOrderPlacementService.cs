/*
 * Declares the order calls for the current account: submitting one order, or a list of conditional
 * orders, with optional extra parameters returns placement results; cancelling one order, or all
 * of an account's orders with an optional instrument, returns a bool; and a default price is
 * picked from the latest prices.
 */
using BaseUtils;
using BaseUtils.Markets;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RalvoLio.DataClient.OrderService;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.DataClient;


namespace RalvoLio.DataClient.Orders
{
    /// <summary>
    /// Places, and cancels, orders for the current account.
    /// </summary>
    public interface IOrderPlacementService
    {
        Task<OrderPlacementResult> Submit(OrderPlacementRequest request, OptionalOrderParameters? optionalOrderParameters = null);
        Task<IReadOnlyList<OrderPlacementResult>> SubmitConditionalOrders(IReadOnlyList<OrderPlacementRequest> request, OptionalOrderParameters? optionalOrderParameters = null);
        Task<bool> CancelOrder(OrderCancelRequest orderToCancel);
        Task<bool> CancelAllOrders(string account, OrderInstrumentId? symbol);
        decimal GetDefaultPrice(IPriceData latestPrices, bool isDesignMode);
    }
}
