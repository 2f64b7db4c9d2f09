/*
 * Seeds a replacement request with the working order's account, type, limit, stop and quantity,
 * which the fluent With calls can overwrite or extend with a condition. Build then makes an
 * OrderPlacementRequest marked as a replacement. It refers to the order it replaces by the order's
 * user order id. Side, time in force, route, display size, security type, multi-leg id, open-close
 * and peg are read from the order at Build time and cannot be changed here.
 */
using System;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;

namespace RalvoLio.DataClient.Orders;

/// <summary>
/// Builds the request that replaces a working order: it starts from the order as it stands and
/// refers to it by its user order id; the With calls change what the replacement changes.
/// </summary>
public class CxlReplaceOrderPlacementRequestBuilder
{
    /// <summary>
    /// The order is kept whole because Build reads every field the With calls cannot set from it.
    /// </summary>
    private readonly IPortfolioOrder _order;
    private string _account;
    private FixOrderType _type;
    private OrderPrice _limit;
    private OrderPrice _stop;
    private OrderQuantity _quantity;
    /// <summary>
    /// Starts null, so a replacement carries no condition unless WithCondition sets one.
    /// </summary>
    private string _condition;

    public CxlReplaceOrderPlacementRequestBuilder(IPortfolioOrder order)
    {
        ArgumentNullException.ThrowIfNull(order);
        _order = order;
        _account = order.Account;
        _type = order.OrderType;
        _limit = order.LimitPrice;
        _stop = order.StopPrice;
        _quantity = order.Shares;
    }

    public CxlReplaceOrderPlacementRequestBuilder WithAccount(string account) { _account = account; return this; }
    public CxlReplaceOrderPlacementRequestBuilder WithType(FixOrderType type) { _type = type; return this; }
    public CxlReplaceOrderPlacementRequestBuilder WithLimit(OrderPrice limit) { _limit = limit; return this; }
    public CxlReplaceOrderPlacementRequestBuilder WithStop(OrderPrice stop) { _stop = stop; return this; }
    public CxlReplaceOrderPlacementRequestBuilder WithQuantity(OrderQuantity quantity) { _quantity = quantity; return this; }
    public CxlReplaceOrderPlacementRequestBuilder WithCondition(string condition) { _condition = condition; return this; }

    /// <summary>
    /// The order's peg (or trail, for a trailing stop) goes with the replacement when it has one.
    /// </summary>
    public OrderPlacementRequest Build()
    {
        // A zero PegDifference means the order has no peg. With 0.05, PegInstructions are sent,
        // and TrailStopParameters are also sent only when the replacement's type, possibly changed
        // by WithType, is TrailingStop.
        var hasPeg = _order.PegDifference != 0m;
        return new(
            instrumentId: new OrderInstrumentId(_order.TradedSymbol ?? _order.Symbol),
            account: _account,
            side: _order.OrderSide,
            type: _type,
            timeInForce: _order.TimeInForce,
            price: _limit,
            stopPrice: _stop,
            quantity: _quantity,
            maxShowQty: _order.MaxDisplayQuantity,
            route: new OrderRoute(_order.Route),
            securityType: _order.SecurityType,
            orderMethod: OrderMethod.Replacement,
            pegInstructions: hasPeg ? new PegInstructions(_order.PegOffsetType, _order.PegDifference) : null,
            trailStopParameters: hasPeg && _type == FixOrderType.TrailingStop
                ? new TrailStopParameters(_order.PegOffsetType, _order.PegDifference)
                : null,
            algoData: null,
            condition: _condition,
            internalExecutionInstructions: Array.Empty<string>(),
            multiLegId: new MultiLegId(_order.MlegId),
            openClose: _order.OpenClose,
            referenceUserOrderId: _order.UserOrderId);
    }
}
