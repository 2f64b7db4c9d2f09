namespace caltaVan.UI.OptionsMontage;

/// <summary>
/// Describes the header layout and cell structure the montage view should
/// use.
/// </summary>
public enum SpreadViewStyle {
  /// <summary>
  /// Headers: Call Bid · Call Ask │ Put Bid · Put Ask.
  /// </summary>
  BidAsk,

  /// <summary>
  /// Headers: Call Near · Call Far │ Put Near · Put Far.
  /// </summary>
  NearFar,
}
