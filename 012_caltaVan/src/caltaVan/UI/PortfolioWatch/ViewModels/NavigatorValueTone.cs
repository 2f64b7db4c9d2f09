namespace caltaVan.UI.PortfolioWatch.ViewModels;

/// <summary>
/// Display-tone hint for a navigator field's value text.
/// </summary>
public enum NavigatorValueTone {
  /// <summary>
  /// Neutral is the default value, so values without a tone render neutral.
  /// </summary>
  Neutral,
  Positive,
  Negative,
}
