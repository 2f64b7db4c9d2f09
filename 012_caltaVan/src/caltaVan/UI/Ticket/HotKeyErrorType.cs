/*
 * Reasons a hot key fails: an unknown order type, route or time in force.
 */
using System.ComponentModel;

namespace caltaVan.UI.Ticket;

public enum HotKeyErrorType {
  [Description("Uknown Order Type")]
  UnknownOrderType,
  [Description("Unknown Route")]
  UnknownRoute,
  [Description("Unknown Time In Force")]
  UnknownTiF,
}
