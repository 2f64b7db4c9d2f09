/*
 * Order error with an optional user order ID and message.
 */
namespace RalvoLio.DataClient.Types
{
    public interface IOrderErrorNotification
    {
        string? UserOrderId { get; }
        string? ErrorMessage { get; }
    }
}
