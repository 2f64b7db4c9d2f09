/*
 * Runs hotkey package loading as a hosted service. StartAsync loads the persisted package at once
 * and then subscribes to the market connection phase, loading again on the UI dispatcher each time
 * Connected is reported. StopAsync and Dispose both drop that subscription.
 */
using System.Reactive.Linq;
using System.Windows.Threading;
using Microsoft.Extensions.Hosting;
using RalvoLio.DataClient.Connectivity;
using RalvoLio.DataClient.DataServices.MarketData;

namespace caltaVan.Services.HotKeys;

/// <summary>Loads persisted hotkey packages and refreshes them when the market connection is re-established.</summary>
public sealed class HotKeyPackageHostedService : IHostedService, IDisposable
{
    private readonly IHotKeyPackageService _packageService;

    private readonly IMarketDataService _marketDataService;

    private readonly Dispatcher _dispatcher;

    private IDisposable? _connected;

    public HotKeyPackageHostedService(
        IHotKeyPackageService packageService,
        IMarketDataService marketDataService,
        Dispatcher dispatcher)
    {
        _packageService = packageService;
        _marketDataService = marketDataService;
        _dispatcher = dispatcher;
    }

    public Task StartAsync(CancellationToken cancellationToken)
    {
        // The first load runs on whatever thread calls StartAsync, before the subscription exists.
        _packageService.LoadPersistedPackage();

        _connected = _marketDataService.ConnectionPhaseObservable
            .Where(phase => phase == ConnectionPhase.Connected)
            .Subscribe(_ =>
            {
                // Phase notifications can arrive on any thread, so the reload is routed through
                // the dispatcher.
                RunOnUiThread(_packageService.LoadPersistedPackage);
            });

        return Task.CompletedTask;
    }

    private void RunOnUiThread(Action action)
    {
        // Once the dispatcher is shutting down, the reload is skipped silently.
        if (_dispatcher.HasShutdownStarted)
        {
            return;
        }

        if (_dispatcher.CheckAccess())
        {
            action();
            return;
        }

        // This is queued without waiting, so the connection callback returns before the load runs.
        _ = _dispatcher.BeginInvoke(action);
    }

    public Task StopAsync(CancellationToken cancellationToken)
    {
        _connected?.Dispose();
        // Setting the field to null makes a later Dispose call do nothing.
        _connected = null;

        return Task.CompletedTask;
    }

    public void Dispose()
    {
        _connected?.Dispose();
        _connected = null;
    }
}
