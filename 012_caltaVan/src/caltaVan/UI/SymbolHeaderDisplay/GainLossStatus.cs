/*
 * Whether a quote shows a gain, a loss, no change, or is pending.
 */
namespace caltaVan.UI.SymbolHeaderDisplay;

public enum GainLossStatus {
  Neutral,
  Gain,
  Loss,
  Pending,
}
