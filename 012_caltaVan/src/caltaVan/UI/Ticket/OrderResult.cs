/*
 * Holds an order's id, success flag and reject reason, and builds one message from them:
 * "received" when successful, otherwise "rejected" with the reason.
 */
namespace caltaVan.UI.Ticket;

public class OrderResult
{
    public OrderResult(string orderId, bool isSuccessful, string rejectReason)
    {
        OrderId = orderId;
        IsSuccessful = isSuccessful;
        RejectReason = rejectReason;
    }

    public string OrderId { get; }
    public bool IsSuccessful { get; }
    public string RejectReason { get; }

    public string FormattedMessage
        => IsSuccessful
            ? $"Order: {OrderId} was received."
            : $"Order: {OrderId} was rejected: {RejectReason}";
}
