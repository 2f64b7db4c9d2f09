/*
 * Describes how an order changes a position: opening, adding to, reducing, closing, or crossing
 * from long to short. Each member carries a Description label, such as "Buy to Open" for OpenLong.
 */
using System.ComponentModel;

namespace caltaVan.UI.OptionsMontage;

public enum PositionImpact {
  [Description("Unknown")]
  Unknown,
  [Description("Buy to Open")]
  OpenLong,
  [Description("Sell to Open")]
  OpenShort,
  [Description("Add Long")]
  AddLong,
  [Description("Add Short")]
  AddShort,
  [Description("Reduce Long")]
  ReduceLong,
  [Description("Reduce Short")]
  ReduceShort,
  [Description("Sell to Close")]
  CloseLong,
  [Description("Buy to Close")]
  CloseShort,
  [Description("X Add")]
  CrossLong,
  [Description("X Reduce")]
  CrossShort
}
