using FluentValidation;
using RalvoLio.DataClient.Orders;
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.DataClient.Validators;

/// <summary>
/// Checks an order before it is sent: what it is for, which account, which side and type, a
/// quantity, and the prices its type needs.
/// </summary>
public class OrderValidator : AbstractValidator<OrderPlacementRequest>
{
    public OrderValidator()
    {
        RuleFor(r => r.Instrument.Symbol).NotEmpty().WithName("Symbol");
        RuleFor(r => r.Account).NotEmpty();
        RuleFor(r => r.Side).Must(side => side is not (FixSide.None or FixSide.Undefined or FixSide.Unknown))
            .WithMessage("Order side is not set.");
        RuleFor(r => r.OrderType).Must(type => type is not (FixOrderType.None or FixOrderType.NotSet or FixOrderType.Undefined))
            .WithMessage("Order type is not set.");
        RuleFor(r => r.Quantity.Quantity).GreaterThan(0m).WithName("Quantity");
        // A multi-leg order's net limit is negative for a credit (as Portfolio Watch's replace sends it).
        RuleFor(r => r.LimitPrice.Price).GreaterThan(0m).WithName("Limit price")
            .When(r => NeedsLimitPrice(r.OrderType) && r.MLegId == MultiLegId.Empty);
        RuleFor(r => r.LimitPrice.Price).NotEqual(0m).WithName("Limit price")
            .When(r => NeedsLimitPrice(r.OrderType) && r.MLegId != MultiLegId.Empty);
        RuleFor(r => r.StopPrice.Price).GreaterThan(0m).WithName("Stop price")
            .When(r => NeedsStopPrice(r.OrderType));
    }

    private static bool NeedsLimitPrice(FixOrderType type)
        => type is FixOrderType.Limit or FixOrderType.StopLimit or FixOrderType.LimitOnClose or FixOrderType.LimitOnOpen;

    private static bool NeedsStopPrice(FixOrderType type)
        => type is FixOrderType.Stop or FixOrderType.StopLimit;
}
