using RalvoLio.DataClient.Notifications;

namespace caltaVan.UI.Notifications;

/// <summary>
/// Displays a notification in the WPF/DevExpress UI.
/// </summary>
public interface INotificationUIService {
  /// <summary>
  /// Takes the data-client notification event and presents it in the WPF UI.
  /// </summary>
  void Show(INotificationEvent notification);
}
