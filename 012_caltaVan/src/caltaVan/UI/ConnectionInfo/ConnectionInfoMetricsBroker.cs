namespace caltaVan.UI.ConnectionInfo;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;

using RalvoLio.DataClient.Connectivity;
using RalvoLio.DataClient.DataServices.MarketData;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Interfaces;

/// <summary>
/// Keeps the connection's figures for the connection-info panel and the App Diagnostics window:
/// while anyone listens, the quotes connection of the subscription manager is published once a
/// second (and pinged, for the round trip); each publish turns the counters into a snapshot (speed from the bytes moved since the
/// previous one) and hands it to the listeners, and samples are kept for the charts.
/// </summary>
public sealed class ConnectionInfoMetricsBroker : IConnectionInfoMetricsBroker, IDisposable
{
    /// <summary>
    /// The longest period any caller charts (the diagnostics window's retention, the popup's
    /// thirty minutes).
    /// </summary>
    private static readonly TimeSpan s_keep = TimeSpan.FromMinutes(30);
    private static readonly TimeSpan s_sampleInterval = TimeSpan.FromSeconds(1);

    private readonly SubscriptionManager _subscriptionManager;
    private readonly IMarketDataService _marketDataService;
    private readonly IMarketDataProvider _marketDataProvider;
    private readonly object _lock = new();
    private readonly List<Action<ConnectionInfoMetricsSnapshot>> _listeners = new();
    private readonly LinkedList<ConnectionInfoMetricsSample> _samples = new();
    private Timer _timer;
    private DateTime _lastPublishUtc;
    private long _lastBytes;
    private double _speedKbps;
    private DateTime _lastSampleUtc;

    public ConnectionInfoMetricsBroker(SubscriptionManager subscriptionManager, IMarketDataService marketDataService, IMarketDataProvider marketDataProvider)
    {
        _subscriptionManager = subscriptionManager ?? throw new ArgumentNullException(nameof(subscriptionManager));
        _marketDataService = marketDataService ?? throw new ArgumentNullException(nameof(marketDataService));
        _marketDataProvider = marketDataProvider ?? throw new ArgumentNullException(nameof(marketDataProvider));
    }

    public void Publish(
        bool connected,
        ConnectionPhase phase,
        TimeSpan estimatedDelay,
        TimeSpan connectionGreen,
        TimeSpan connectionAmber,
        IConnectionMetrics? connection,
        string serverHostName,
        bool forceSample = false)
    {
        var status = ConnectionInfoStatusMapper.Map(connected, phase, estimatedDelay, connectionGreen, connectionAmber);
        var statusText = ConnectionInfoStatusMapper.ToStatusText(status, phase);
        var rxBytes = connection?.RxBytes ?? 0;
        var txBytes = connection?.TxBytes ?? 0;
        var rxTxTimeSeconds = (connection?.LatencyMs ?? 0) / 1000;
        var nowUtc = DateTime.UtcNow;
        Action<ConnectionInfoMetricsSnapshot>[] listeners;
        ConnectionInfoMetricsSnapshot snapshot;

        lock (_lock)
        {
            var bytes = rxBytes + txBytes;
            var elapsed = (nowUtc - _lastPublishUtc).TotalSeconds;
            // Counters that went back belong to another connection: the speed restarts from them.
            if (bytes < _lastBytes || _lastPublishUtc == default)
            {
                _speedKbps = 0;
                _lastBytes = bytes;
                _lastPublishUtc = nowUtc;
            }
            else if (elapsed >= 0.5)
            {
                _speedKbps = (bytes - _lastBytes) * 8 / 1000.0 / elapsed;
                _lastBytes = bytes;
                _lastPublishUtc = nowUtc;
            }

            if (forceSample || nowUtc - _lastSampleUtc >= s_sampleInterval)
            {
                _lastSampleUtc = nowUtc;
                _samples.AddLast(new ConnectionInfoMetricsSample(nowUtc, _speedKbps, rxTxTimeSeconds));
                while (_samples.First!.Value.TimestampUtc < nowUtc - s_keep)
                {
                    _samples.RemoveFirst();
                }
            }

            snapshot = new ConnectionInfoMetricsSnapshot(
                status,
                statusText,
                _speedKbps,
                rxTxTimeSeconds,
                connection?.MsgsIn ?? 0,
                connection?.MsgsOut ?? 0,
                bytes / (1024.0 * 1024.0),
                serverHostName,
                estimatedDelay,
                connected,
                _marketDataProvider.Level1Subs,
                _marketDataProvider.Level2Subs);
            listeners = _listeners.ToArray();
        }

        foreach (var listener in listeners)
        {
            listener(snapshot);
        }
    }

    public IDisposable Subscribe(Action<ConnectionInfoMetricsSnapshot> listener)
    {
        ArgumentNullException.ThrowIfNull(listener);
        lock (_lock)
        {
            _listeners.Add(listener);
            // The connection is read only while someone listens.
            _timer ??= new Timer(_ => PublishConnection(), null, TimeSpan.Zero, s_sampleInterval);
        }

        // Disposing the handle a second time does nothing.
        return Disposable.Create(() => Unsubscribe(listener));
    }

    public IReadOnlyList<ConnectionInfoMetricsSample> GetSamples(TimeSpan period)
    {
        var fromUtc = DateTime.UtcNow - period;
        lock (_lock)
        {
            return _samples.Where(sample => sample.TimestampUtc >= fromUtc).ToList();
        }
    }

    public void Dispose()
    {
        lock (_lock)
        {
            _listeners.Clear();
            _timer?.Dispose();
            _timer = null;
        }
    }

    /// <summary>
    /// Reads the subscription manager's quotes connection and publishes it; each of these
    /// once-a-second readings is kept as a sample, other publishes at most one a second.
    /// </summary>
    private void PublishConnection()
    {
        try
        {
            var quotes = _subscriptionManager.StandardQuotes;
            Publish(
                _subscriptionManager.Connected,
                _marketDataService.ConnectionPhase,
                _subscriptionManager.EstimatedDataDelay,
                SubscriptionManager.CONNECTION_GREEN,
                SubscriptionManager.CONNECTION_AMBER,
                quotes as IConnectionMetrics,
                (quotes as MktDataProtocol.LegacyQuotesProtocol.QuotesProtocol)?.Config?.FullHostName ?? string.Empty,
                forceSample: true);
            // The round trip shown is that of the last answered ping: each reading sends the next.
            if (quotes is MktDataProtocol.LegacyQuotesProtocol.QuotesProtocol { UserLoggedIn: true } protocol)
            {
                protocol.SendPing();
            }
        }
        catch (Exception ex)
        {
            BaseUtils.Logging.LogException(ex, "ConnectionInfoMetricsBroker: publishing the connection failed");
        }
    }

    private void Unsubscribe(Action<ConnectionInfoMetricsSnapshot> listener)
    {
        lock (_lock)
        {
            _listeners.Remove(listener);
            if (_listeners.Count == 0)
            {
                _timer?.Dispose();
                _timer = null;
            }
        }
    }
}
