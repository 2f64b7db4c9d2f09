/*
 * Selects whether the positions pane shows open, paired or closed positions.
 */
namespace caltaVan.UI.PortfolioWatch.ViewModels;

public enum PositionsPaneKind {
  Open,
  Paired,
  Closed,
}
