namespace caltaVan.UI.TimeSales;

/// <summary>
/// Fixed column widths for the time and sales grid.
/// </summary>
internal static class TimeAndSalesColumnProperties {
  /// <summary>
  /// The width, in characters, of the exchange column.
  /// </summary>
  public const int ExchangeWidth = 40;

  /// <summary>
  /// The width, in characters, of the price column.
  /// </summary>
  public const int PriceWidth = 54;

  /// <summary>
  /// The width, in characters, of the size column.
  /// </summary>
  public const int SizeWidth = 50;

  /// <summary>
  /// The width, in characters, of the time column.
  /// </summary>
  public const int TimeWidth = 50;

  /// <summary>
  /// The width, in characters, of the type column.
  /// </summary>
  public const int TypeWidth = 40;
}
