using System;
using DevExpress.Mvvm.UI;

namespace caltaVan.UI.Notifications;

/// <summary>
/// Provides read access to the user's notification display preferences.
/// </summary>
public interface INotificationPreferencesProvider {
  /// <summary>Auto-hide duration applied to custom notification toasts.</summary>
  TimeSpan CustomNotificationDuration { get; }

  /// <summary>Corner of the screen where custom toasts appear.</summary>
  NotificationPosition CustomNotificationPosition { get; }

  /// <summary>Monitor on which custom toasts appear.</summary>
  NotificationScreen CustomNotificationScreen { get; }

  /// <summary>
  /// When <see langword="true"/>, native Win32 modal dialogs are also shown
  /// when the UI is in classic (non-panel) workspace mode.
  /// </summary>
  bool ShowInClassic { get; }
}
