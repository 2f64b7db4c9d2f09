namespace RalvoLio.DataClient.Connectivity;

/// <summary>
/// Where the market-data connection stands, from idle through a live stream to a dropped line.
/// </summary>
public enum ConnectionPhase
{
    Idle,
    Connecting,
    Connected,
    Receiving,
    MarketDataReady,
    Ready,
    StreamingStarted,
    Reconnecting,
    Dropped
}
