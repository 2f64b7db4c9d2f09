/*
 * Errors an order can have, with labels: none, an invalid route, an unknown time in force, or a
 * missing account or symbol.
 */
using System.ComponentModel;

namespace caltaVan.UI.Ticket;

public enum OrderErrorType {
  [Description("None")]
  None,
  [Description("Invalid Route")]
  InvalidRoute,
  [Description("Unknown Time In Force")]
  UnknownTiF,
  [Description("No Account Detected")]
  NoAccount,
  [Description("No Symbol Detected")]
  NoSymbol
}
