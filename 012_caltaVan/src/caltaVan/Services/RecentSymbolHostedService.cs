/*
 * Copies the persisted recent symbols into the search provider at startup. While the host runs, it
 * saves the provider's recent-symbol stream at most once per ten-minute window. At shutdown it
 * saves the current symbols one final time.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using System.Reactive.Linq;

namespace caltaVan.Services;

public class RecentSymbolHostedService : IHostedService
{
    private readonly IRecentSymbolSearchProvider _recentSymbolSearchProvider;
    private readonly IRecentSymbolPersistenceService _recentSymbolPersistenceService;

    /// <summary>
    /// Assigned only in StartAsync, so StopAsync uses the null-conditional dispose in case start
    /// never ran.
    /// </summary>
    private IDisposable _subscription = null!;

    public RecentSymbolHostedService(
        IRecentSymbolSearchProvider recentSymbolSearchProvider,
        IRecentSymbolPersistenceService recentSymbolPersistenceService
    )
    {
        _recentSymbolSearchProvider = recentSymbolSearchProvider;
        _recentSymbolPersistenceService = recentSymbolPersistenceService;
    }

    public async Task StartAsync(CancellationToken token)
    {
        var symbols = _recentSymbolPersistenceService.Load().ToList();
        _recentSymbolSearchProvider.Load(symbols);

        _subscription?.Dispose();

        // Sample keeps only the latest value in each ten-minute window, and DistinctUntilChanged
        // skips a value equal to the previous one. Concat waits for each save to finish before
        // starting the next, so saves never overlap. The StartAsync token is captured and passed
        // to every save.
        _subscription = _recentSymbolSearchProvider.ObserveRecentSymbols()
            .Sample(TimeSpan.FromMinutes(10))
            .DistinctUntilChanged()
            .Select(items => Observable.FromAsync(async () =>
            {
                await _recentSymbolPersistenceService.Save(items, token);
            }))
            .Concat()
            .Subscribe();
    }

    public async Task StopAsync(CancellationToken token)
    {
        // Disposing first ends the sampled pipeline, so no new periodic save starts before the
        // final save.
        _subscription?.Dispose();

        var recentSymbols = _recentSymbolSearchProvider.RecentSymbols;
        await _recentSymbolPersistenceService.Save(recentSymbols, token);
    }
}
