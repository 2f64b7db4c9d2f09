using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.Models.Accounts;

namespace RalvoLio.DataClient.Orders
{
    /// <summary>
    /// Creates the client order ids sent with new orders and cancels.
    /// </summary>
    public interface IClientOrderIdProvider
    {
        ClientOrderId CreateNew(OrderMethod? orderMethod);
        ClientOrderId CreateCancelOrderId(IPortfolioOrder orderToCancel);
    }
}
