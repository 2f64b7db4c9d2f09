using System;
using RalvoLio.DataClient.Portfolio.Interfaces;

namespace RalvoLio.DataClient.Orders;

/// <summary>
/// Why an order was not placed, as text for the user.
/// </summary>
public readonly record struct OrderRejectReason(string Text)
{
    public static OrderRejectReason None => new(string.Empty);

    public static OrderRejectReason FromException(Exception ex) => new(ex.Message);

    /// <summary>
    /// The text the order's last status update carries.
    /// </summary>
    public static OrderRejectReason FromOrder(IPortfolioOrder order) => new(order.Text ?? string.Empty);

    public override string ToString() => Text;
}

/// <summary>
/// The outcome of one order placement, under the client order id it was sent with.
/// </summary>
public readonly record struct OrderPlacementResult(ClientOrderId OrderId, bool Successful, OrderRejectReason RejectReason)
{
    public static OrderPlacementResult Success(ClientOrderId orderId) => new(orderId, true, OrderRejectReason.None);

    public static OrderPlacementResult Rejected(ClientOrderId orderId, OrderRejectReason reason) => new(orderId, false, reason);

    /// <summary>
    /// The account API refused the order before it reached the market.
    /// </summary>
    public static OrderPlacementResult FromFailedSubmission(ClientOrderId orderId) => new(orderId, false, new("Order submission failed."));
}
