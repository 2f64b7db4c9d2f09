namespace RalvoLio.Models.DataClient.Interfaces
{
    /// <summary>
    /// The measures of the quotes connection handed to the connection-info panel with each update.
    /// The counters run over all lines of the client (a reconnect adds to them).
    /// </summary>
    public interface IConnectionMetrics
    {
        long RxBytes { get; }
        long TxBytes { get; }
        long MsgsIn { get; }
        long MsgsOut { get; }
        /// <summary>
        /// Round trip of the last answered ping, in milliseconds.
        /// </summary>
        double LatencyMs { get; }
    }
}
