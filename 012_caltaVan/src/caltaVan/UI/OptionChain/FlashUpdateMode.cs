/*
 * Sets whether option chain updates flash the background, the foreground, or nothing.
 */
namespace caltaVan.UI.OptionChain;

public enum FlashUpdateMode {
  Background,
  Foreground,
  Off,
}
