/*
 * Sets whether a trailing offset is a price or a percent.
 */
namespace caltaVan.UI.Ticket;

using System.ComponentModel;

public enum TrailOffsetType {
  [Description("Price")]
  Price,
  [Description("Percent")]
  Percent
}
