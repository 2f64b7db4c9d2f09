namespace RalvoLio.DataClient.Connectivity;

/// <summary>
/// Where the market-data connection stands, from idle through a live stream to a dropped line.
/// Receiving, MarketDataReady, Ready and StreamingStarted are the names some windows give the
/// Connected phase (logged on, accounts loaded): the same value, so the login window, which counts
/// only Connecting, Connected and Reconnecting as up, stays right.
/// </summary>
public enum ConnectionPhase
{
    Idle,
    Connecting,
    Connected,
    Receiving = Connected,
    MarketDataReady = Connected,
    Ready = Connected,
    StreamingStarted = Connected,
    Reconnecting,
    Dropped
}
