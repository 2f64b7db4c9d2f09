namespace caltaVan.UI.PortfolioWatch.Services;

/// <summary>
/// Direction of an order price relative to the symbol price.
/// </summary>
public enum PriceDirection {
  /// <summary>
  /// FromOrder is the default value.
  /// </summary>
  FromOrder,
  ToOrder,
}
