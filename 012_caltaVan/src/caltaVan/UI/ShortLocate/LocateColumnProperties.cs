namespace caltaVan.UI.ShortLocate;

/// <summary>
/// Fixed column widths for the short locate grid.
/// </summary>
internal static class LocateColumnProperties {
  /// <summary>
  /// The width, in characters, to use for the symbol column.
  /// </summary>
  public const int SymbolWidth = 48;

  /// <summary>
  /// The width, in characters, to use for the available column.
  /// </summary>
  public const int AvailableWidth = 62;

  /// <summary>
  /// The width, in characters, to use for the action column for orders.
  /// </summary>
  public const int ActionWidthOrder = 125;

  /// <summary>
  /// The width, in characters, to use for the action column.
  /// </summary>
  public const int ActionWidth = 84;

  /// <summary>
  /// The width, in characters, to use for the time column.
  /// </summary>
  public const int TimeWidth = 60;

  /// <summary>
  /// The width, in characters, to use for the price column.
  /// </summary>
  public const int PriceWidth = 45;

  /// <summary>
  /// The width, in characters, to use for the account column.
  /// </summary>
  public const int AccountWidth = 75;

  /// <summary>
  /// The absolute maximum width available to the locatable column.
  /// </summary>
  public const int MaxLocatableWidth = 80;
}
