using System.Collections.Generic;
using FluentValidation;
using RalvoLio.DataClient.Orders;
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.DataClient.Validators;

/// <summary>
/// Checks a set of conditional orders before they are sent together: each order refers to
/// another, so there must be at least two, and each must have an order type chosen.
/// </summary>
public class ConditionalOrdersValidator : AbstractValidator<IReadOnlyList<OrderPlacementRequest>>
{
    public ConditionalOrdersValidator()
    {
        RuleFor(orders => orders.Count).GreaterThanOrEqualTo(2).WithName("Orders");
        RuleForEach(orders => orders)
            .Must(order => order is not null && order.OrderType is not (FixOrderType.None or FixOrderType.NotSet or FixOrderType.Undefined))
            .WithMessage("Each order needs an order type.");
    }
}
