/*
 * Names the quote and Greek values an option chain column can show.
 */
namespace caltaVan.UI.OptionChain;

public enum OptionChainColumnMetric {
  Bid,
  Ask,
  Last,
  High,
  Low,
  Change,
  Volume,
  Delta,
  Gamma,
  Vega,
  Theta,
  Rho,
  Iv,
}
