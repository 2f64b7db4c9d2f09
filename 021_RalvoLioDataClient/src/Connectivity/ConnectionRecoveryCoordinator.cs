using System;
using System.Threading;
using System.Threading.Tasks;
using RalvoLio.DataClient.DataServices.MarketData;
using RalvoLio.DataClient.Subscriptions;

namespace RalvoLio.DataClient.Connectivity;

using Logging = BaseUtils.Logging;

/// <summary>
/// Brings a lost connection back unless the user stopped it.
/// </summary>
public interface IConnectionRecoveryCoordinator
{
    /// <summary>
    /// True while the user wants no connection (before the first login, after a disconnect): a
    /// lost line is then left dropped.
    /// </summary>
    void SetIntentionallyIdle(bool idle);
}

/// <summary>
/// On a lost connection, reports Reconnecting and logs on to the data server again with the
/// token held, waiting longer after each failed try, until connected, stopped by the user or out
/// of tries (then Dropped); when the user wanted no connection, reports Dropped at once.
/// </summary>
public sealed class ConnectionRecoveryCoordinator : IConnectionRecoveryCoordinator, IDisposable
{
    private static readonly TimeSpan[] DefaultWaits =
    {
        TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(30),
        TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(5), TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(30)
    };

    private readonly SubscriptionManager _subscriptionManager;
    private readonly IMarketDataService _marketDataService;
    private readonly TimeSpan[] _waits;
    private volatile bool _intentionallyIdle = true;
    private CancellationTokenSource? _recovery;

    public ConnectionRecoveryCoordinator(SubscriptionManager subscriptionManager, IMarketDataService marketDataService)
        : this(subscriptionManager, marketDataService, DefaultWaits)
    {
    }

    public ConnectionRecoveryCoordinator(SubscriptionManager subscriptionManager, IMarketDataService marketDataService, TimeSpan[] waits)
    {
        _subscriptionManager = subscriptionManager;
        _marketDataService = marketDataService;
        _waits = waits;
        _subscriptionManager.OnLostConnection += OnLostConnection;
    }

    public void SetIntentionallyIdle(bool idle)
    {
        _intentionallyIdle = idle;
        if (idle) Interlocked.Exchange(ref _recovery, null)?.Cancel();
    }

    private void OnLostConnection(object? sender, EventArgs e)
    {
        if (_intentionallyIdle)
        {
            _marketDataService.Dispatch(ConnectionPhase.Dropped);
            return;
        }

        var recovery = new CancellationTokenSource();
        Interlocked.Exchange(ref _recovery, recovery)?.Cancel();
        _marketDataService.Dispatch(ConnectionPhase.Reconnecting);
        _ = Task.Run(() => Recover(recovery.Token));
    }

    private async Task Recover(CancellationToken cancellation)
    {
        try
        {
            foreach (var wait in _waits)
            {
                await Task.Delay(wait, cancellation).ConfigureAwait(false);
                if (_subscriptionManager.ConnectingOrConnected) return;
                await _subscriptionManager.Login(ex => Logging.LogException(ex)).ConfigureAwait(false);
            }
        }
        catch (OperationCanceledException)
        {
            return;
        }

        if (!cancellation.IsCancellationRequested && !_subscriptionManager.ConnectingOrConnected)
            _marketDataService.Dispatch(ConnectionPhase.Dropped);
    }

    public void Dispose()
    {
        _subscriptionManager.OnLostConnection -= OnLostConnection;
        Interlocked.Exchange(ref _recovery, null)?.Cancel();
    }
}
