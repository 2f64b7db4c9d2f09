/*
 * Names the call and put columns of an option chain, grouped by side.
 */
namespace caltaVan.UI.OptionChain;

public enum OptionChainColumnKind {
  CallBid,
  CallAsk,
  CallLast,
  CallDecimal,
  CallInteger,
  PutBid,
  PutAsk,
  PutLast,
  PutDecimal,
  PutInteger,
}
