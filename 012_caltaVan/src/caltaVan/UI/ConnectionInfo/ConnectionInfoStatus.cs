namespace caltaVan.UI.ConnectionInfo;

/// <summary>
/// Coarse connection status the element renders as a single color band.
/// </summary>
public enum ConnectionInfoStatus
{
    /// <summary>
    /// Degraded marks a connection that is up but not healthy, so it gets its own color band.
    /// </summary>
    Disconnected,
    Connecting,
    Connected,
    Degraded,
}
