/*
 * Supplies a display title for each symbol as an observable. There is one shared stream per
 * symbol, matched case-insensitively. Each stream first emits the cached title, or the symbol
 * itself. It then emits newly resolved titles when the connection is already up, and again one
 * second after each reconnect. ResolveAsync fills the cache, tries level-1 data first and then an
 * asynchronous lookup, and falls back to the symbol.
 */
using caltaVan.Core.Extensions;
using System.Collections.Concurrent;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using RalvoLio.DataClient.Connectivity;
using RalvoLio.DataClient.DataServices.MarketData;
using RalvoLio.DataClient.Subscriptions;

namespace caltaVan.Services;

public sealed class SymbolTitleService : ISymbolTitleService
{
    private static readonly TimeSpan ConnectedSettleDelay = TimeSpan.FromSeconds(1);

    private static readonly TimeSpan ResolveWait = TimeSpan.FromSeconds(5);

    private readonly IMarketDataProvider _marketData;

    private readonly IMarketDataService _marketDataService;

    private readonly ConcurrentDictionary<string, string> _cache = new(StringComparer.OrdinalIgnoreCase);

    private readonly ConcurrentDictionary<string, IObservable<string>> _observables = new(StringComparer.OrdinalIgnoreCase);

    public SymbolTitleService(IMarketDataProvider marketData, IMarketDataService marketDataService)
    {
        _marketData = marketData ?? throw new ArgumentNullException(nameof(marketData));
        _marketDataService = marketDataService ?? throw new ArgumentNullException(nameof(marketDataService));
    }

    public IObservable<string> ObserveTitle(string symbol)
    {
        if (string.IsNullOrWhiteSpace(symbol))
        {
            return Observable.Return(string.Empty);
        }

        // Repeated calls for "abc" and "ABC" return the same replayed stream.
        return _observables.GetOrAdd(symbol, CreateTitleObservable);
    }

    private IObservable<string> CreateTitleObservable(string symbol)
    {
        // Defer reads the cache at subscription time, so a title resolved earlier is used instead
        // of the raw symbol.
        var immediate = Observable.Defer(() => Observable.Return(_cache.GetValueOrDefault(symbol, symbol)));
        var phase = _marketDataService.ConnectionPhaseObservable.DistinctUntilChanged();

        // Take(1) looks only at the first phase value; resolving happens here only if that value
        // is Connected.
        var whenConnected = phase
            .Take(1)
            .Where(phase => phase == ConnectionPhase.Connected)
            .SelectMany(_ => Observable.FromAsync(() => ResolveAsync(symbol)));

        // Buffer(2, 1) forms sliding pairs of consecutive phases. For example, the pair
        // [Reconnecting, Connected] triggers a resolve after ConnectedSettleDelay.
        // DistinctUntilChanged upstream rules out a [Connected, Connected] pair.
        var afterReconnect = phase
            .Buffer(2, 1)
            .Where(pair => pair.Count == 2
                && pair[0] != ConnectionPhase.Connected
                && pair[1] == ConnectionPhase.Connected)
            .SelectMany(_ => Observable
                .Timer(ConnectedSettleDelay)
                .SelectMany(__ => Observable.FromAsync(() => ResolveAsync(symbol))));

        // DistinctUntilChanged stops a repeated identical title from being emitted again.
        // Replay(1) gives late subscribers the latest title.
        var connectable = immediate
            .Concat(Observable.Merge(whenConnected, afterReconnect))
            .DistinctUntilChanged(StringComparer.Ordinal)
            .Replay(1);

        // Connecting right away makes the stream hot: the resolves run even before anyone
        // subscribes. The returned connection handle is not kept.
        connectable.Connect();

        return connectable;
    }

    private async Task<string> ResolveAsync(string symbol)
    {
        try
        {
            var level1 = _marketData.GetLevel1Data(symbol);
            // The synchronous path applies only when level-1 data exists and has a non-empty
            // SymbolForTitle.
            if (level1 is { SymbolForTitle: { Length: > 0 } })
            {
                var synchronous = level1.AsSymbolTitle();
                if (!string.IsNullOrWhiteSpace(synchronous))
                {
                    _cache[symbol] = synchronous;
                    return synchronous;
                }
            }

            // Otherwise the lookup waits up to ResolveWait, which is 5 seconds.
            var resolved = await _marketData
                .AsSymbolTitleAsync(symbol, ResolveWait)
                .ConfigureAwait(false);

            if (string.IsNullOrWhiteSpace(resolved))
            {
                // An empty result is not cached, so a later reconnect tries to resolve again.
                return symbol;
            }

            _cache[symbol] = resolved;
            return resolved;
        }
        catch
        {
            // Any exception yields the plain symbol, so the stream never errors from here.
            return symbol;
        }
    }
}
