/*
 * Lets the option chain be shown as a tree, a classic grid, or compactly.
 */
namespace caltaVan.UI.OptionChain;

public enum OptionChainDisplayMode {
  Tree,
  Classic,
  Compact,
}
