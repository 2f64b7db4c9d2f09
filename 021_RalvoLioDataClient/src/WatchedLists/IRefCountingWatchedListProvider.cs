namespace RalvoLio.DataClient.WatchedLists;

/// <summary>
/// Serves and tracks references to WatchedLists
/// </summary>
/// <typeparam name="TKey">Identifier type for a collection of symbols and their categories</typeparam>
/// <typeparam name="TCategory">Category input tracked for each symbol</typeparam>
internal interface IRefCountingWatchedListProvider<TKey, TCategory> : IWatchedListProvider<TKey, TCategory>
{
    /// <summary>
    /// Decrements the reference count for the key.
    /// </summary>
    internal void Dereference(TKey key);
}
