/*
 * Asynchronously builds an OrderRecap from an order placement request.
 */
using System.Threading.Tasks;
using RalvoLio.DataClient.Orders;

namespace caltaVan.UI.Ticket.OrderConfirmation;

public interface IOrderRecapService {
  Task<OrderRecap> GetOrderRecap(OrderPlacementRequest orderPlacementRequest);
}
