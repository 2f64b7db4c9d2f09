/*
 * Marks a quantity as highlighted for no, long, or short position.
 */
namespace caltaVan.UI.Ticket;

public enum QuantityPositionHighlight {
  None,
  Long,
  Short
}
