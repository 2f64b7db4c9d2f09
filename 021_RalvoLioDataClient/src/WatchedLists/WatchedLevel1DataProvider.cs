/*
 * Mirrors a watched list into a cache of live level 1 rows. The constructor subscribes to the
 * list's changes. Each added symbol gets a market-data subscription whose updates write a row
 * keyed by category and symbol, and each removed symbol has its subscription disposed and its row
 * taken out. Dispose stops the list feed first, then every symbol subscription, then both caches.
 */
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData;
using BaseUtils.Markets;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.DataClient.Subscriptions;

namespace RalvoLio.DataClient.WatchedLists;

/// <summary>
/// The latest level 1 data of a watched symbol, keyed by (category, symbol).
/// </summary>
public sealed record WatchedLevel1Data<TCategory>(TCategory Category, string Symbol, ILevel1DataEx Data);

/// <summary>
/// Keeps the level 1 data of every symbol of a watched list: a symbol added to the list is
/// subscribed and its rows follow each update; a symbol removed is unsubscribed and its row goes.
/// </summary>
public sealed class WatchedLevel1DataProvider<TCategory> : IWatchedLevel1DataProvider<TCategory>
{
    private readonly IMarketDataProvider _marketDataProvider;
    /// <summary>
    /// Keyed by (category, symbol), so each update replaces the symbol's row; the same symbol under
    /// two categories gives two rows.
    /// </summary>
    private readonly SourceCache<WatchedLevel1Data<TCategory>, (TCategory, string)> _data = new(d => (d.Category, d.Symbol));
    /// <summary>
    /// Holds one entry per watched symbol; its disposable stops the updates and then unsubscribes
    /// the symbol.
    /// </summary>
    private readonly Dictionary<WatchedSymbol<TCategory>, IDisposable> _symbolSubscriptions = new();
    private readonly IDisposable _listSubscription;

    public WatchedLevel1DataProvider(IMarketDataProvider marketDataProvider, IDisposableWatchedListCache<TCategory> watchedList)
    {
        ArgumentNullException.ThrowIfNull(marketDataProvider);
        ArgumentNullException.ThrowIfNull(watchedList);

        _marketDataProvider = marketDataProvider;
        WatchedL1Data = _data.AsObservableCache();
        _listSubscription = watchedList.SymbolSource.Connect().Subscribe(OnListChanged);
    }

    public IObservableCache<WatchedLevel1Data<TCategory>, (TCategory, string)> WatchedL1Data { get; }

    private void OnListChanged(IChangeSet<WatchedSymbol<TCategory>, WatchedSymbol<TCategory>> changes)
    {
        // The lock keeps list changes and Dispose from working on the dictionary at the same time.
        lock (_symbolSubscriptions)
        {
            foreach (var change in changes)
            {
                var watched = change.Current;
                // Only adds and removes matter; an update or refresh of a list entry does not
                // resubscribe.
                switch (change.Reason)
                {
                    case ChangeReason.Add:
                        Watch(watched);
                        break;
                    case ChangeReason.Remove:
                        Unwatch(watched);
                        break;
                }
            }
        }
    }

    private void Watch(WatchedSymbol<TCategory> watched)
    {
        // A symbol that is already watched is not subscribed twice.
        if (_symbolSubscriptions.ContainsKey(watched))
            return;

        _marketDataProvider.SubscribeSymbolLevel1(watched.Symbol);
        var updates = _marketDataProvider.GetLevel1Observable(watched.Symbol)
            .Subscribe(data => _data.AddOrUpdate(new WatchedLevel1Data<TCategory>(watched.Category, watched.Symbol, data)));
        _symbolSubscriptions.Add(watched, Disposable.Create(() =>
        {
            updates.Dispose();
            _marketDataProvider.UnsubscribeSymbolLevel1(watched.Symbol);
        }));
    }

    private void Unwatch(WatchedSymbol<TCategory> watched)
    {
        if (_symbolSubscriptions.Remove(watched, out var subscription))
            subscription.Dispose();
        _data.RemoveKey((watched.Category, watched.Symbol));
    }

    public void Dispose()
    {
        // The list feed stops first, so no add can create a subscription while the rest are being
        // disposed.
        _listSubscription.Dispose();
        lock (_symbolSubscriptions)
        {
            foreach (var subscription in _symbolSubscriptions.Values)
                subscription.Dispose();
            _symbolSubscriptions.Clear();
        }
        WatchedL1Data.Dispose();
        _data.Dispose();
    }
}
