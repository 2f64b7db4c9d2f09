namespace caltaVan.UI.OptionsMontage;

/// <summary>
/// Distinguishes a single-click activation from a double-click activation.
/// </summary>
public enum ActivationKind {
  /// <summary>
  /// User single-clicked on a contract or strategy cell.
  /// </summary>
  SingleClick,

  /// <summary>
  /// User double-clicked on a contract or strategy cell.
  /// </summary>
  DoubleClick
}
