/*
 * Turns account order messages into a portfolio view of orders. Each message goes into a raw cache
 * keyed by user order id, and the change handler rebuilds the matching portfolio order, with its
 * legs, in a second cache that queries and AllOrders read. Alongside the orders it keeps a running
 * SharesTraded total and aggregated trades keyed by symbol, side and security type.
 * InitializeOrders resets everything through Clear, then raises the initial-load flag so the
 * handler takes the loaded batch in one step. The two flags make the handler skip or batch
 * changes, so they must only be set around the cache calls that need them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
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

using Logging = BaseUtils.Logging;

/// <summary>
/// Keeps raw account orders in one cache and their portfolio view in another; inbound messages are
/// observed on a synchronized scheduler, and the raw cache's changes are handled on the thread that
/// made them, so the handler sees the clear and initial-load flags as they were at the change.
/// </summary>
public class OrderDataService : IOrderDataService, IDisposable
{
    private readonly IAccountApiDataService _accountApiDataService;
    private readonly IPortfolioAccountProvider _portfolioAccountProvider;
    private readonly ISubscriptionManager _subscriptionManager;
    private readonly CompositeDisposable _disposables;
    private readonly SourceCache<IOrder, OrderId> _orderCache;
    private readonly SourceCache<IPortfolioOrder, OrderId> _orders;
    /// <summary>
    /// True only inside InitializeOrders; it makes OnOrderUpdate rebuild the whole change set at
    /// once and skip per-change aggregation.
    /// </summary>
    private bool _isInitialLoad;
    /// <summary>
    /// True only while Clear runs, so the Remove changes raised by clearing the raw cache are not
    /// replayed onto the already cleared portfolio cache.
    /// </summary>
    private bool _isAllClear;
    private IObservableCache<IPortfolioOrder, OrderId>? _allOrdersObservable;
    private IObservableCache<IAggregatedTrade, string>? _aggregatedTradesObservable;

    /// <summary>
    /// Created on first access and reused afterwards, so every caller observes the same wrapper
    /// over the portfolio cache.
    /// </summary>
    public IObservableCache<IPortfolioOrder, OrderId> AllOrders => _allOrdersObservable ??= _orders.AsObservableCache();

    public IObservableCache<IAggregatedTrade, string> AggregatedTrades =>
        _aggregatedTradesObservable ??= _aggregatedTrades.AsObservableCache();

    private readonly SourceCache<IAggregatedTrade, string> _aggregatedTrades;

    public decimal SharesTraded { get; set; }

    public OrderDataService(IAccountApiDataService accountApiDataService,
        ISchedulerProvider schedulerProvider,
        ISubscriptionManager subscriptionManager,
        IPortfolioAccountProvider portfolioAccountProvider)
    {
        _accountApiDataService = accountApiDataService;
        _subscriptionManager = subscriptionManager;
        _portfolioAccountProvider = portfolioAccountProvider;

        SharesTraded = 0.0M;

        // Both order caches build the same OrderId from the user order id, so a raw order and its
        // portfolio order share a key; UpdateOrder and RemoveOrder rely on this.
        _orderCache = new SourceCache<IOrder, OrderId>(o => new OrderId(o.UserOrdId));
        _orders = new SourceCache<IPortfolioOrder, OrderId>(o => new OrderId(o.UserOrderId));
        _aggregatedTrades = new SourceCache<IAggregatedTrade, string>(at => at.Key);

        var scheduler = schedulerProvider.CreateSynchronizedJobQueueScheduler();

        var orderSubscription = _accountApiDataService.MessageStreamFor<global::RalvoLio.Models.Accounts.Order>()
            .ObserveOn(scheduler)
            .Subscribe(OnOrder);

        var orderCacheSubscription = _orderCache.Connect()
            .Subscribe(OnOrderUpdate);

        _disposables = new CompositeDisposable
        {
            orderSubscription,
            orderCacheSubscription,
            _orderCache,
            _orders,
            _aggregatedTrades
        };
    }

    private void OnOrder(global::RalvoLio.Models.Accounts.Order order)
    {
        Logging.LogInfo("Debug", " OnOrder", $" Processing inbound order for: {order.Account} (active: {_portfolioAccountProvider.CurrentAccount?.Account}) {order.UserOrdId} ({order.Quantity:N2} of {order.TradedSymbol}), status: {order.Status}");

        // SharesTraded is counted per message, not per cache change, so a repeated message for the
        // same order adds its quantity again.
        _orderCache.AddOrUpdate(order);

        SharesTraded += GetSharesTraded(order);
    }

    private void OnOrderUpdate(IChangeSet<IOrder, OrderId> changeSet)
    {
        if (_isAllClear) return;
        // During an initial load the whole batch is rebuilt into portfolio orders in one edit (the
        // account being loaded is made current only after its orders); aggregation is left to
        // InitializeOrders so it is not counted twice.
        if (_isInitialLoad)
        {
            // Every change in the batch is rebuilt regardless of its reason, including any Remove.
            var newOrders = changeSet.Select(c => GetLeggedOrder(c.Current))
                .ToList();

            Logging.LogInfo("Debug", " OnOrderUpdate", $" Initial Order load for: {string.Join(",", newOrders.Select(o => $"{o.UserOrderId} {o.OrderStatus} {o.Qty:N2} of {o.TradedSymbol}"))}");
            // A single Edit gives subscribers of AllOrders one change set for the whole load.
            _orders.Edit(innerCache => innerCache.AddOrUpdate(newOrders));
            return;
        }

        foreach (var change in changeSet)
        {
            Logging.LogInfo("Debug", " OnOrderUpdate", $" {change.Reason} Order for: {change.Current.UserOrdId} ({change.Current.Quantity:N2} of {change.Current.TradedSymbol}), status: {change.Current.Status} from {(change.Previous.HasValue ? (object)change.Previous.Value.Status : "NONE")}");
            switch (change.Reason)
            {
                case ChangeReason.Add:
                    AddNewOrder(change.Current);
                    break;
                case ChangeReason.Update:
                    UpdateOrder(change.Current);
                    break;
                case ChangeReason.Remove:
                    RemoveOrder(change.Current);
                    break;
            }

            // This runs for every change reason, Remove included, whenever the order's status and
            // filled quantity qualify.
            if (IsTradeAggregationNeeded(change.Current))
                AddOrUpdateAggregatedTrades(change.Current);
        }
    }

    private void AddNewOrder(IOrder order)
    {
        _orders.AddOrUpdate(GetLeggedOrder(order));
    }

    private PortfolioOrder GetLeggedOrder(IOrder order)
    {
        var newOrder = new PortfolioOrder(order);
        // When Legs is null the lifted comparison is false, so the portfolio order is built with
        // no legs.
        if (order.Legs?.Count > 0)
            for (var i = 0; i < order.Legs.Count; i++)
                newOrder.Legs.Add(new PortfolioOrderLeg(order, order.Legs[i]));

        return newOrder;
    }

    private void UpdateOrder(IOrder order)
    {
        _orders.Edit(inner =>
        {
            var key = new OrderId(order.UserOrdId);
            var optionalOrder = inner.Lookup(key);
            PortfolioOrder newOrder;
            // An existing PortfolioOrder is changed in place: when MlegID is 0 or LegIndex is
            // negative the order fields are updated, otherwise the leg at LegIndex is added or
            // updated.
            if (optionalOrder.HasValue && optionalOrder.Value is PortfolioOrder po)
            {
                newOrder = po;
                if (order.MlegID == 0)
                    po.UpdateFromOrder(order);
                else if (order.LegIndex >= 0)
                    po.AddOrUpdateLeg(order);
                else
                    po.UpdateFromOrder(order);
            }
            else
            {
                // If no entry exists, or the entry is not a PortfolioOrder, a new one is built the
                // same way as in GetLeggedOrder.
                newOrder = new PortfolioOrder(order);
                if (order.Legs?.Count > 0)
                    foreach (var portfolioOrderLeg in order.Legs)
                        newOrder.Legs.Add(new PortfolioOrderLeg(order, portfolioOrderLeg));
            }

            // Re-adding the same key is reported to subscribers as an Update, even when the
            // instance was only mutated.
            inner.AddOrUpdate(newOrder);
        });
    }

    private void RemoveOrder(IOrder order)
    {
        _orders.Remove(new OrderId(order.UserOrdId));
    }

    public void Clear()
    {
        // The flag has to be raised before the raw cache is cleared, because that clear runs
        // OnOrderUpdate on this thread.
        _isAllClear = true;
        _orders.Clear();
        _orderCache.Clear();
        _aggregatedTrades.Clear();
        SharesTraded = 0.0M;
        _isAllClear = false;
    }

    public void InitializeOrders(IReadOnlyList<global::RalvoLio.Models.Accounts.Order> orders)
    {
        // Clearing first drops the previous orders, aggregates and shares total before the new set
        // is loaded.
        Clear();

        _isInitialLoad = true;
        try
        {
            // One AddOrUpdate call delivers the whole list to OnOrderUpdate as one change set
            // while the flag is set.
            _orderCache.AddOrUpdate(orders);
            // Shares and aggregates are counted here because the initial-load branch of
            // OnOrderUpdate skips them.
            foreach (var order in orders)
            {
                SharesTraded += GetSharesTraded(order);

                if (IsTradeAggregationNeeded(order))
                    AddOrUpdateAggregatedTrades(order);
            }
        }
        finally
        {
            // Resetting in finally keeps a failed load from leaving later messages on the batch
            // path.
            _isInitialLoad = false;
        }
    }

    public decimal OpenShortOrdersQty(string tradedSymbol)
    {
        // Symbol is matched case-insensitively and there is no open-status filter; each matching
        // short-sell order adds LeavesQuantity plus Cancelled, e.g. one with 100 left and 20
        // cancelled plus one with 50 left gives 170.
        return _orders.Items
            .Where(o => o.Symbol.Equals(tradedSymbol, StringComparison.OrdinalIgnoreCase) &&
                        o.OrderSide == FixSide.SellShort).Sum(o => o.LeavesQuantity + o.Cancelled);
    }

    public IPortfolioOrder? GetOpenOrderByOrderId(string orderId)
    {
        IPortfolioOrder? result = null;
        var key = new OrderId(orderId);

        // Gives null when the id is unknown or the order is no longer open.
        _orders.Lookup(key)
            .IfHasValue(o =>
            {
                if (o.IsOpen) result = o;
            });
        
        return result;
    }

    public IPortfolioOrder? GetOpenOrderBySymbol(OrderSelectionType orderSelectionType, string symbol,
        SecurityType securityType)
    {
        // Matches the symbol itself on either symbol (an option's traded symbol included); oldest
        // first by creation time.
        var orders = _orders.Items.Where(o =>
            (o.Symbol == symbol || o.TradedSymbol == symbol) && o.IsOpenOrder() &&
            o.SecurityType == securityType).OrderBy(o => o.Created);

        // First picks the earliest created match and Last the latest; both give null when nothing
        // matches, and any other selection type throws.
        return orderSelectionType switch
        {
            OrderSelectionType.First => orders.FirstOrDefault(),
            OrderSelectionType.Last => orders.LastOrDefault(),
            _ => throw new InvalidEnumArgumentException("GetOpenOrderBySymbol only supports First and Last selection types")
        };
    }

    /// <summary>
    /// Partial and pending fills count at any time in force, full fills only for Day or Good Till Cancel;
    /// in all cases some quantity must be filled, e.g. 100 ordered, 30 left, 20 cancelled gives 50.
    /// </summary>
    private bool IsTradeAggregationNeeded(IBaseOrder order)
    {
        return (order.Tif is FixTimeInForce.Day or FixTimeInForce.GoodTillCancel &&
                FixOrderStatus.Filled == order.Status ||
                (FixOrderStatus.PartiallyFilled == order.Status || FixOrderStatus.PendingFill == order.Status)) &&
               order.Quantity - order.LvsQty - order.Cancelled != 0;
    }

    private void AddOrUpdateAggregatedTrades(IOrder order)
    {
        // When TradedSymbol is null the key falls back to Symbol, so all qualifying orders with
        // the same symbol, side and security type update one aggregate.
        var key = AggregatedTrade.GenerateKey(order.TradedSymbol ?? order.Symbol, order.Side, order.SecurityType);

        _aggregatedTrades.Lookup(key)
            .IfHasValue(aggregatedTrade =>
            {
                // The stored aggregate is mutated and then re-added so the cache emits an Update
                // for it.
                aggregatedTrade.UpdateFromOrder(order);
                _aggregatedTrades.AddOrUpdate(aggregatedTrade);
            })
            .Else(() =>
            {
                var newAggregatedTrade = new AggregatedTrade(order);
                _aggregatedTrades.AddOrUpdate(newAggregatedTrade);
            });
    }

    private decimal GetSharesTraded(IOrder order)
    {
        decimal sharesTraded;
        // Orders from the initial dump contribute their whole filled quantity, e.g. 100 ordered,
        // 20 cancelled and 30 left gives 50; live messages contribute only LastQty. A spread
        // without legs adds nothing when LegIndex is -1, and legs with Index -1 are skipped.
        if (order.FromInitialDump)
        {
            sharesTraded = order.Legs is null
                ? order.SecurityType == SecurityType.Spread
                    ? order.LegIndex == -1 ? 0.0M : order.Quantity - order.Cancelled - order.LvsQty
                    : order.Quantity - order.Cancelled - order.LvsQty
                : order.Legs
                    .Sum(l => l.Index == -1 ? 0.0M : l.Qty - l.CxlQty - l.LvsQty);
        }
        else
        {
            sharesTraded = order.Legs is null
                ? order.SecurityType == SecurityType.Spread
                    ? order.LegIndex == -1 ? 0.0M : order.LastQty
                    : order.LastQty
                : order.Legs
                    .Sum(l => l.Index == -1 ? 0.0M : l.LastQty);
        }

        return sharesTraded;
    }

    /// <summary>
    /// Ends both subscriptions and disposes the three caches in the order they were added.
    /// </summary>
    public void Dispose() => _disposables?.Dispose();
}
