namespace RalvoLio.DataClient.Subscriptions
{
    /// <summary>
    /// Connection State Enumeration
    /// </summary>
    public enum ConnectionStateEnum
    {
        /// <summary>
        /// Zero is the default, so an unset value reads as Disconnected.
        /// </summary>
        Disconnected = 0,
        Connecting = 1,
        Connected = 2
    }

    /// <summary>
    /// Reports the connection state and signals when a connection is made.
    /// </summary>
    public interface IConnectionStateProvider
    {
        /// <summary>
        /// Raised when a connection is established, so listeners can resubscribe.
        /// </summary>
        event EventHandler ConnectedEvent;

        /// <summary>
        /// Gets the internal connection state representation
        /// </summary>
        ConnectionState ConnectionState { get; }
    }
}
