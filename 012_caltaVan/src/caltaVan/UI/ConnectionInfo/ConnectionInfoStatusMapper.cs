/*
 * Turns connection state and an estimated delay into a display status and its text: Map picks the
 * status, and ToStatusText renders it, using the phase again only to tell reconnecting from
 * connecting.
 */
using RalvoLio.DataClient.Connectivity;

namespace caltaVan.UI.ConnectionInfo;

public static class ConnectionInfoStatusMapper {

  public static ConnectionInfoStatus Map(bool connected, ConnectionPhase phase, System.TimeSpan estimatedDelay, System.TimeSpan connectionGreen, System.TimeSpan connectionAmber) {
    if (!connected) {
      return phase is ConnectionPhase.Connecting or ConnectionPhase.Reconnecting
        ? ConnectionInfoStatus.Connecting
        : ConnectionInfoStatus.Disconnected;
    }

    // A delay of exactly zero while connected is treated as degraded, not connected.
    if (estimatedDelay == System.TimeSpan.Zero) return ConnectionInfoStatus.Degraded;

    // With green at 200 ms, a 150 ms delay gives Connected; any delay above green ends as
    // Degraded, whatever the amber threshold is.
    if (estimatedDelay <= connectionGreen) return ConnectionInfoStatus.Connected;
    if (estimatedDelay <= connectionAmber) return ConnectionInfoStatus.Degraded;

    return ConnectionInfoStatus.Degraded;
  }

  public static string ToStatusText(ConnectionInfoStatus status, ConnectionPhase phase) {
    return status switch {
      ConnectionInfoStatus.Connected => "Connected",
      ConnectionInfoStatus.Degraded => "Connected (delayed)",
      ConnectionInfoStatus.Connecting => phase == ConnectionPhase.Reconnecting ? "Reconnecting" : "Connecting",
      _ => "Disconnected"
    };
  }
}
