/*
 * Reports total and day realized profit and loss, and recomputes them on request.
 */
namespace caltaVan.UI.OrdersPositions;

public interface IOrderPnLControl {
  double TotalRealized { get; }
  double TotalDayRealized { get; }
  void CalculateProfitAndLost();
}
