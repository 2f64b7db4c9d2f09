/*
 * Holds the keys under which Portfolio Watch saves its UI state: the dock layout, whether
 * aggregated open positions are shown, navigator field visibility and order, and column layouts
 * for order and position grids. Every key's string equals its constant name, so renaming a
 * constant without keeping its string leaves saved state intact.
 */
namespace caltaVan.UI.PortfolioWatch;

/// <summary>
/// Keys used to persist Portfolio Watch UI state.
/// </summary>
public static class PortfolioWatchSettingsKeys {
  public const string DockLayoutXml = "DockLayoutXml";

  public const string ShowAggregatedOpenPositions = "ShowAggregatedOpenPositions";

  public const string HiddenNavigatorFields = "HiddenNavigatorFields";

  public const string NavigatorFieldOrder = "NavigatorFieldOrder";

  public const string OpenOrdersColumns = "OpenOrdersColumns";

  public const string OpenPositionsColumns = "OpenPositionsColumns";

  public const string PairedPositionsColumns = "PairedPositionsColumns";

  public const string ClosedPositionsColumns = "ClosedPositionsColumns";

  public const string AggregatorColumns = "AggregatorColumns";

  public const string OrderHistoryColumns = "OrderHistoryColumns";
}
