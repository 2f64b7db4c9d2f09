/*
 * Lists the fields of an option order confirmation. A Description attribute gives the display
 * label wherever it differs from the member name; Account, Quantity, Strategy and Route carry no
 * Description attribute.
 */
using System.ComponentModel;

namespace caltaVan.UI.OptionsMontage;

internal enum ConfirmationElement {
  Account,
  [Description("Root Symbol")]
  Root,
  [Description("Buy/Sell")]
  BuyOrSell,
  Quantity,
  Strategy,
  [Description("Order Type")]
  OrderType,
  [Description("Order Description")]
  Description,
  Route,
  [Description("Estimated Price")]
  EstimatedPrice,
  [Description("Estimated Trade Value")]
  EstimatedValue,
  [Description("Fees/Commissions")]
  FeesAndCommission,
  [Description("Estimated Cost of Trade")]
  EstimatedTradeCost,
  [Description("Buying Power")]
  BuyingPower,
}
