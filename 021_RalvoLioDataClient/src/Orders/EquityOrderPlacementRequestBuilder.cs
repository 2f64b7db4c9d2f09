/*
 * Collects the fields of one equity order through fluent With methods and turns them into an
 * OrderPlacementRequest in Build. Build always sets common stock as the security type, with no
 * algorithm data, no internal instructions, an empty multi-leg id and no reference user order id.
 * Fields that were never set pass their default values, since Build checks none of them. Build
 * fills trail-stop parameters only when the type is TrailingStop and peg instructions were given,
 * taking the peg offset type and difference; otherwise they are null, while the peg instructions
 * themselves are passed in either case. The builder is never reset, so reusing it carries earlier
 * values into the next request.
 */
using System;
using BaseUtils.Markets;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;

namespace RalvoLio.DataClient.Orders;

/// <summary>
/// Builds a single-leg equity <see cref="OrderPlacementRequest"/>. Each With call sets one field
/// on this builder and returns it; Build takes the fields as they stand.
/// </summary>
public class EquityOrderPlacementRequestBuilder
{
    private OrderInstrumentId _instrument;
    private string _account;
    private FixSide _side;
    private FixOrderType _type;
    private FixTimeInForce _timeInForce;
    /// <summary>
    /// Passed to Build as price, with _stop as stopPrice.
    /// </summary>
    private OrderPrice _limit;
    private OrderPrice _stop;
    private OrderQuantity _quantity;
    /// <summary>
    /// Passed to Build as maxShowQty.
    /// </summary>
    private OrderQuantity _maxDisplay;
    private OrderRoute _route;
    private OrderMethod _method;
    private FixOpenClose _openClose;
    /// <summary>
    /// Nullable, so Build can tell whether peg instructions were given before it derives trail-stop
    /// parameters.
    /// </summary>
    private PegInstructions? _pegInstructions;
    private string _condition;

    public EquityOrderPlacementRequestBuilder WithInstrument(OrderInstrumentId instrument) { _instrument = instrument; return this; }
    /// <summary>
    /// Wraps the symbol in a new OrderInstrumentId, the same as passing one to the overload above.
    /// </summary>
    public EquityOrderPlacementRequestBuilder WithInstrument(string symbol) { _instrument = new(symbol); return this; }
    public EquityOrderPlacementRequestBuilder WithAccount(string account) { _account = account; return this; }
    public EquityOrderPlacementRequestBuilder WithSide(FixSide side) { _side = side; return this; }
    public EquityOrderPlacementRequestBuilder WithType(FixOrderType type) { _type = type; return this; }
    public EquityOrderPlacementRequestBuilder WithTimeInForce(FixTimeInForce timeInForce) { _timeInForce = timeInForce; return this; }
    public EquityOrderPlacementRequestBuilder WithLimit(OrderPrice limit) { _limit = limit; return this; }
    public EquityOrderPlacementRequestBuilder WithStop(OrderPrice stop) { _stop = stop; return this; }
    public EquityOrderPlacementRequestBuilder WithQuantity(OrderQuantity quantity) { _quantity = quantity; return this; }
    public EquityOrderPlacementRequestBuilder WithMaxDisplay(OrderQuantity maxDisplay) { _maxDisplay = maxDisplay; return this; }
    public EquityOrderPlacementRequestBuilder WithRoute(OrderRoute route) { _route = route; return this; }
    /// <summary>
    /// Wraps the route name in a new OrderRoute.
    /// </summary>
    public EquityOrderPlacementRequestBuilder WithRoute(string route) { _route = new(route); return this; }
    public EquityOrderPlacementRequestBuilder WithMethod(OrderMethod method) { _method = method; return this; }
    public EquityOrderPlacementRequestBuilder WithOpenClose(FixOpenClose openClose) { _openClose = openClose; return this; }
    public EquityOrderPlacementRequestBuilder WithPegInstructions(PegInstructions pegInstructions) { _pegInstructions = pegInstructions; return this; }
    public EquityOrderPlacementRequestBuilder WithCondition(string condition) { _condition = condition; return this; }

    /// <summary>
    /// A trailing stop carries its trail in the peg instructions, as the account API reads it.
    /// </summary>
    public OrderPlacementRequest Build() => new(
        instrumentId: _instrument,
        account: _account,
        side: _side,
        type: _type,
        timeInForce: _timeInForce,
        price: _limit,
        stopPrice: _stop,
        quantity: _quantity,
        maxShowQty: _maxDisplay,
        route: _route,
        securityType: SecurityType.CommonStock,
        orderMethod: _method,
        pegInstructions: _pegInstructions,
        trailStopParameters: _type == FixOrderType.TrailingStop && _pegInstructions is { } peg
            ? new TrailStopParameters(peg.PegOffsetType, peg.PegDifference)
            : null,
        algoData: null,
        condition: _condition,
        internalExecutionInstructions: Array.Empty<string>(),
        multiLegId: MultiLegId.Empty,
        openClose: _openClose,
        referenceUserOrderId: null);
}
