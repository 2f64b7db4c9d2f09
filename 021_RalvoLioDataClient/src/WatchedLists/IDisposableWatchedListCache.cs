/*
 * Disposable holder of an observable cache of watched symbols, each keyed by itself.
 */
using DynamicData;

namespace RalvoLio.DataClient.WatchedLists;

public interface IDisposableWatchedListCache<TCategory> : IDisposable
{
    IObservableCache<WatchedSymbol<TCategory>, WatchedSymbol<TCategory>> SymbolSource { get; }
}
