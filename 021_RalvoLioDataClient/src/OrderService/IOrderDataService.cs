/*
 * Declares the order service of the current account. It holds orders in a cache keyed by OrderId
 * and aggregated trades keyed by string, and offers lookups for open orders whose nullable results
 * must be checked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using BaseUtils;
using BaseUtils.Markets;
using DynamicData;
using DynamicData.Kernel;
using RalvoLio.DataClient.DataServices.Accounts;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.DataClient.Types;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient;
using RalvoLio.Models.DataClient.Enums;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.OrderService;

/// <summary>
/// The orders and aggregated trades of the current account.
/// </summary>
public interface IOrderDataService
{
    IObservableCache<IPortfolioOrder, OrderId> AllOrders { get; }
    IObservableCache<IAggregatedTrade, string> AggregatedTrades { get; }
    /// <summary>
    /// Settable from outside, unlike the caches.
    /// </summary>
    decimal SharesTraded { get; set; }

    void Clear();
    /// <summary>
    /// global:: makes the type name resolve from the root namespace, whatever nested namespace or
    /// type named RalvoLio is in scope.
    /// </summary>
    void InitializeOrders(IReadOnlyList<global::RalvoLio.Models.Accounts.Order> orders);
    decimal OpenShortOrdersQty(string tradedSymbol);
    IPortfolioOrder? GetOpenOrderByOrderId(string orderId);
    IPortfolioOrder? GetOpenOrderBySymbol(OrderSelectionType orderSelectionType, string symbol, SecurityType securityType);
}
