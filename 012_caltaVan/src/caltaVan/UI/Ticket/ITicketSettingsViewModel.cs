/*
 * Exposes ticket increments, confirmation flags and panel visibility, raising property-change
 * notifications.
 */
using System.ComponentModel;

namespace caltaVan.UI.Ticket;

public interface ITicketSettingsViewModel : INotifyPropertyChanged {
  int QuantityIncrement { get; }
  decimal PriceIncrement { get; }
  bool ConfirmOrderPlacement { get; }
  bool ConfirmRplLast { get; }
  bool ConfirmCxlLast { get; }
  bool DisplayTimeInSales { get; }
  bool DisplayDepthChart { get; }
  bool DisplayOrderEntry { get; }
}
