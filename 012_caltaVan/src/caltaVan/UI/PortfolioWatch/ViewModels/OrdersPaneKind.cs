/*
 * Selects whether the orders pane shows working, historical or all orders.
 */
namespace caltaVan.UI.PortfolioWatch.ViewModels;

public enum OrdersPaneKind {
  Working,
  History,
  All,
}
