using System;
using System.Collections.Generic;
using System.Linq;
using DynamicData;
using Microsoft.Extensions.DependencyInjection;
using MktDataProtocol;
using RalvoLio.DataClient.Connectivity;
using RalvoLio.DataClient.DataServices.MarketData;
using RalvoLio.DataClient.WatchedLists;
using RalvoLio.Models.DataClient.Enums;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.TopLists;

/// <summary>
/// Serves the symbols of the top lists (exchange and sort) that windows watch. The first reference
/// to a list asks the server for it, and each held list is asked for again whenever the line comes
/// up (a request sent while it is down is dropped); the rows the server sends, one per rank, fill
/// the list's cache (a symbol that leaves every rank leaves the cache). When the last reference is
/// disposed the list is dropped. Each symbol's category is the name of its list.
/// </summary>
public sealed class TopListSymbolProvider : IRefCountingWatchedListProvider<TopListKey, string>
{
    private static readonly Lazy<TopListSymbolProvider> Lazy = new(() => new TopListSymbolProvider(ServicesProvider.Services.GetService<ITopListDispatcher>(), ServicesProvider.Services.GetService<IMarketDataService>()));

    public static TopListSymbolProvider Instance => Lazy.Value;

    private sealed class TopListEntry
    {
        public int References;
        public readonly SortedDictionary<ushort, string> SymbolsByRank = new();
        public readonly SourceCache<WatchedSymbol<string>, WatchedSymbol<string>> Symbols = new(s => s);
    }

    private sealed class TopListCache : IDisposableWatchedListCache<string>
    {
        private readonly TopListSymbolProvider _owner;
        private readonly TopListKey _key;
        private bool _disposed;

        public TopListCache(TopListSymbolProvider owner, TopListKey key, IObservableCache<WatchedSymbol<string>, WatchedSymbol<string>> source)
        {
            _owner = owner;
            _key = key;
            SymbolSource = source;
        }

        public IObservableCache<WatchedSymbol<string>, WatchedSymbol<string>> SymbolSource { get; }

        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            ((IRefCountingWatchedListProvider<TopListKey, string>)_owner).Dereference(_key);
        }
    }

    private readonly ITopListDispatcher _dispatcher;
    private readonly Dictionary<TopListKey, TopListEntry> _lists = new();
    private readonly IDisposable _connectionPhases;

    public TopListSymbolProvider(ITopListDispatcher dispatcher, IMarketDataService marketDataService = null)
    {
        ArgumentNullException.ThrowIfNull(dispatcher);
        _dispatcher = dispatcher;
        _dispatcher.OnTopListMessage += OnTopListMessage;
        _connectionPhases = marketDataService?.ConnectionPhaseObservable.Subscribe(OnConnectionPhase);
    }

    public IEnumerable<TopListKey> Keys
    {
        get
        {
            lock (_lists)
                return _lists.Keys.ToList();
        }
    }

    public IDisposableWatchedListCache<string> this[TopListKey key]
    {
        get
        {
            TopListEntry entry;
            bool first;
            lock (_lists)
            {
                first = !_lists.TryGetValue(key, out entry);
                if (first)
                {
                    entry = new TopListEntry();
                    _lists.Add(key, entry);
                }
                entry.References++;
            }

            if (first)
                _dispatcher.SendTopListRequest(key.Exchange, key.TopList);

            return new TopListCache(this, key, entry.Symbols.AsObservableCache());
        }
    }

    void IRefCountingWatchedListProvider<TopListKey, string>.Dereference(TopListKey key)
    {
        TopListEntry entry;
        lock (_lists)
        {
            if (!_lists.TryGetValue(key, out entry) || --entry.References > 0)
                return;
            _lists.Remove(key);
        }

        entry.Symbols.Dispose();
    }

    /// <summary>
    /// Once the line is up (after the logon or a re-logon) every held list is asked for again, as
    /// the Hi/Low ticker does with its exchanges.
    /// </summary>
    private void OnConnectionPhase(ConnectionPhase phase)
    {
        if (phase != ConnectionPhase.MarketDataReady)
            return;

        foreach (var key in Keys)
            _dispatcher.SendTopListRequest(key.Exchange, key.TopList);
    }

    private void OnTopListMessage(object sender, ITopList message)
    {
        if (message is not TopList row)
            return;

        var key = new TopListKey((ExchangeEnum)row.Exchange, (TopListEnum)row.ListType);
        lock (_lists)
        {
            if (!_lists.TryGetValue(key, out var entry))
                return;

            var category = key.TopList.ToString();
            entry.SymbolsByRank[row.Rank] = row.Symbol;
            var symbols = entry.SymbolsByRank.Values.Where(s => !string.IsNullOrEmpty(s))
                .Select(s => new WatchedSymbol<string>(category, s)).ToHashSet();

            entry.Symbols.Edit(cache =>
            {
                cache.RemoveKeys(cache.Keys.Where(s => !symbols.Contains(s)).ToList());
                cache.AddOrUpdate(symbols.Where(s => !cache.Lookup(s).HasValue).ToList());
            });
        }
    }

    public void Dispose()
    {
        _connectionPhases?.Dispose();
        _dispatcher.OnTopListMessage -= OnTopListMessage;
        lock (_lists)
        {
            foreach (var entry in _lists.Values)
                entry.Symbols.Dispose();
            _lists.Clear();
        }
    }
}
