/*
 * Value wrapper for an order id string; Empty holds an empty string.
 */
namespace RalvoLio.DataClient.Orders;

public readonly record struct ClientOrderId(string Id)
{
    public static ClientOrderId Empty => new ClientOrderId(string.Empty);
}
