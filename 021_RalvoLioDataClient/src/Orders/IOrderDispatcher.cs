using RalvoLio.Models.Accounts;

namespace RalvoLio.DataClient.Orders;

/// <summary>
/// Hands execution reports and orders on to the services that keep them; the reports of an order
/// being placed can be held until its confirmation has come back.
/// </summary>
public interface IOrderDispatcher
{
    void QueueReportsFor(string orderId);

    void DequeueReportsFor(string orderId);

    void Dispatch(Order order);
}
