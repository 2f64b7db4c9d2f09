/*
 * Picks the bid or near, mid, or ask or far quote side.
 */
namespace caltaVan.UI.OptionsMontage;

public enum QuoteType {
  BidOrNear,
  Mid,
  AskOrFar
}
