/*
 * Picks a brush for each connection status, preferring a SolidColorBrush from the running
 * application's resources and otherwise building one from a fixed fallback color.
 */
namespace caltaVan.UI.ConnectionInfo;

internal static class ConnectionInfoBrushes {

  public static System.Windows.Media.Brush ForStatus(ConnectionInfoStatus status) {
    return status switch {
      ConnectionInfoStatus.Connected => GetBrush("PositiveColor.Brush", System.Windows.Media.Colors.LimeGreen),
      ConnectionInfoStatus.Degraded => GetBrush("WarningColor.Brush", System.Windows.Media.Colors.Goldenrod),
      ConnectionInfoStatus.Connecting => GetBrush("WarningColor.Brush", System.Windows.Media.Colors.DodgerBlue),
      _ => GetBrush("NegativeColor.Brush", System.Windows.Media.Colors.IndianRed)
    };
  }

  static System.Windows.Media.Brush GetBrush(string resourceKey, System.Windows.Media.Color fallback) {
    // With no current Application, a missing key or a resource of another brush type, the pattern
    // fails and a new brush of the fallback color is returned.
    if (System.Windows.Application.Current?.Resources[resourceKey] is System.Windows.Media.SolidColorBrush resourceBrush) return resourceBrush;
    return new System.Windows.Media.SolidColorBrush(fallback);
  }
}
