using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtils.Markets;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.Algo;

namespace RalvoLio.DataClient.Orders;

/// <summary>
/// The symbol an order is placed for, as sent (the traded symbol where one is set).
/// </summary>
public readonly record struct OrderInstrumentId(string Symbol)
{
    public static explicit operator string(OrderInstrumentId id) => id.Symbol;

    public override string ToString() => Symbol;
}

public readonly record struct OrderPrice(decimal Price)
{
    public static explicit operator decimal(OrderPrice price) => price.Price;
    public static implicit operator OrderPrice(decimal price) => new(price);

    public override string ToString() => Price.ToString();
}

public readonly record struct OrderQuantity(decimal Quantity)
{
    public static explicit operator decimal(OrderQuantity quantity) => quantity.Quantity;
    public static implicit operator OrderQuantity(decimal quantity) => new(quantity);

    public override string ToString() => Quantity.ToString();
}

public readonly record struct OrderRoute(string Route)
{
    public static explicit operator string(OrderRoute route) => route.Route;

    public override string ToString() => Route;
}

/// <summary>
/// The id that ties the legs of a multi-leg order; 0 is a single-leg order.
/// </summary>
public readonly record struct MultiLegId(long Id)
{
    public static MultiLegId Empty => new(0);

    public override string ToString() => Id.ToString();
}

/// <summary>
/// Peg offset of a pegged order: how the offset is read, and its size.
/// </summary>
public readonly record struct PegInstructions(FixPegOffsetType PegOffsetType, OrderPrice PegDifference);

/// <summary>
/// Trail of a trailing stop: how the trail is read, and its size.
/// </summary>
public readonly record struct TrailStopParameters(FixPegOffsetType PegOffsetType, OrderPrice PegDifference);

/// <summary>
/// A new order as the ticket, the hot keys and the order windows ask for it; it becomes the
/// account API's <see cref="PlaceOrderModel"/> once it has a client order id.
/// </summary>
public record OrderPlacementRequest
{
    public OrderPlacementRequest(
        OrderInstrumentId instrumentId,
        string account,
        FixSide side,
        FixOrderType type,
        FixTimeInForce timeInForce,
        OrderPrice price,
        OrderPrice stopPrice,
        OrderQuantity quantity,
        OrderQuantity maxShowQty,
        OrderRoute route,
        SecurityType securityType,
        OrderMethod orderMethod,
        PegInstructions? pegInstructions,
        TrailStopParameters? trailStopParameters,
        IAlgoParams algoData,
        string condition,
        IReadOnlyList<string> internalExecutionInstructions,
        MultiLegId multiLegId,
        FixOpenClose openClose,
        string referenceUserOrderId)
    {
        Instrument = instrumentId;
        Account = account;
        Side = side;
        OrderType = type;
        TimeInForce = timeInForce;
        LimitPrice = price;
        StopPrice = stopPrice;
        Quantity = quantity;
        MaxDisplay = maxShowQty;
        Route = route;
        SecurityType = securityType;
        Method = orderMethod;
        PegInstructions = pegInstructions;
        TrailStopParameters = trailStopParameters;
        AlgoData = algoData;
        Condition = condition;
        InternalExecutionInstructions = internalExecutionInstructions ?? Array.Empty<string>();
        MLegId = multiLegId;
        OpenClose = openClose;
        ReferenceUserOrderId = referenceUserOrderId;
    }

    public OrderInstrumentId Instrument { get; init; }
    public string Account { get; init; }
    public FixSide Side { get; init; }
    public FixOrderType OrderType { get; init; }
    public FixTimeInForce TimeInForce { get; init; }
    public OrderPrice LimitPrice { get; init; }
    public OrderPrice StopPrice { get; init; }
    public OrderQuantity Quantity { get; init; }
    public OrderQuantity MaxDisplay { get; init; }
    public OrderRoute Route { get; init; }
    public SecurityType SecurityType { get; init; }
    public OrderMethod Method { get; init; }
    public PegInstructions? PegInstructions { get; init; }
    public TrailStopParameters? TrailStopParameters { get; init; }
    public IAlgoParams AlgoData { get; init; }
    public string Condition { get; init; }
    public IReadOnlyList<string> InternalExecutionInstructions { get; init; }
    public MultiLegId MLegId { get; init; }
    public FixOpenClose OpenClose { get; init; }
    public string ReferenceUserOrderId { get; init; }

    /// <summary>
    /// The legs of a multi-leg order; null for a single-leg order.
    /// </summary>
    public IReadOnlyList<LegPlaceOrderModel> Legs { get; init; }

    /// <summary>
    /// The account API's model of this request under the given client order id. The peg offset
    /// is taken from the peg instructions, or else from the trailing-stop parameters.
    /// </summary>
    internal PlaceOrderModel AsPlaceOrderModel(ClientOrderId clientOrderId, string sourceSystem)
    {
        var offset = PegInstructions is { } peg ? (peg.PegOffsetType, peg.PegDifference.Price)
            : TrailStopParameters is { } trail ? (trail.PegOffsetType, trail.PegDifference.Price)
            : (default(FixPegOffsetType), 0m);

        return new PlaceOrderModel
        {
            Account = Account,
            UserOrderId = clientOrderId.Id,
            Symbol = Instrument.Symbol,
            OrderQuantity = Quantity.Quantity,
            LimitPrice = LimitPrice.Price,
            StopPrice = StopPrice.Price,
            SecurityType = SecurityType,
            MlegID = MLegId.Id,
            Legs = Legs?.ToList(),
            OrderType = OrderType,
            OpenClose = OpenClose,
            Route = Route.Route,
            Side = Side,
            TimeInForce = TimeInForce,
            MaxDisplayQty = (int)MaxDisplay.Quantity,
            SourceSystem = sourceSystem,
            ReferenceUserOrderId = ReferenceUserOrderId,
            Condition = Condition,
            PegOffsetType = offset.Item1,
            PegDifference = offset.Item2,
            AlgoType = AlgoData?.AlgoType ?? default,
            AlgoParams = AlgoData,
            InternalExecutionInstructions = InternalExecutionInstructions.Count > 0 ? InternalExecutionInstructions.ToList() : null,
            ClientCreatedUtc = DateTime.UtcNow,
        };
    }
}
