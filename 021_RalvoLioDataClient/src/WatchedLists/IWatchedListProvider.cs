namespace RalvoLio.DataClient.WatchedLists;

/// <summary>
/// Serves IDisposableWatchedListCaches
/// </summary>
/// <typeparam name="TKey">Identifier type for a collection of symbols and their categories</typeparam>
/// <typeparam name="TCategory">Category input tracked for each symbol</typeparam>
public interface IWatchedListProvider<TKey, TCategory> : IDisposable
{
    /// <summary>
    /// Keys of the lists currently served.
    /// </summary>
    IEnumerable<TKey> Keys { get; }

    /// <summary>
    /// Each access to the indexer returns a disposable cache, which the caller must dispose when
    /// finished.
    /// </summary>
    IDisposableWatchedListCache<TCategory> this[TKey key] { get; }
}
