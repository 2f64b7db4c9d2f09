namespace RalvoLio.DataClient.WatchedLists;

/// <summary>
/// A symbol on a watched list, under the category (list) it belongs to.
/// </summary>
public sealed record WatchedSymbol<TCategory>(TCategory Category, string Symbol);
