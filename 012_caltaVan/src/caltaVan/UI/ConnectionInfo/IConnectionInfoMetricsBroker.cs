namespace caltaVan.UI.ConnectionInfo;

using System;
using System.Collections.Generic;

using RalvoLio.DataClient.Connectivity;
using RalvoLio.Models.DataClient.Interfaces;

/// <summary>
/// Bridge between the data-client connection and the rest of the app: receives published connection
/// metrics, keeps samples of them and notifies subscribers with snapshots.
/// </summary>
public interface IConnectionInfoMetricsBroker
{
    /// <summary>
    /// connectionGreen and connectionAmber are delay thresholds for the status color; forceSample
    /// requests a sample even when one would not otherwise be taken.
    /// </summary>
    void Publish(
        bool connected,
        ConnectionPhase phase,
        TimeSpan estimatedDelay,
        TimeSpan connectionGreen,
        TimeSpan connectionAmber,
        IConnectionMetrics? connection,
        string serverHostName,
        bool forceSample = false);

    /// <summary>
    /// Dispose the returned handle to stop getting snapshots.
    /// </summary>
    IDisposable Subscribe(Action<ConnectionInfoMetricsSnapshot> listener);

    /// <summary>
    /// Samples whose timestamp is within <paramref name="period"/> of now.
    /// </summary>
    IReadOnlyList<ConnectionInfoMetricsSample> GetSamples(TimeSpan period);
}
