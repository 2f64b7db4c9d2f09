namespace caltaVan.Services;

/// <summary>The symbols picked most recently in the search boxes, newest first.</summary>
public interface IRecentSymbolSearchProvider
{
    IReadOnlyList<SymbolSearchItem> RecentSymbols { get; }

    /// <summary>Later changes of the list only.</summary>
    IObservable<IReadOnlyList<SymbolSearchItem>> ObserveRecentSymbols();

    /// <summary>The current list, then its later changes.</summary>
    IObservable<IReadOnlyList<SymbolSearchItem>> GetAndObserveRecentSymbols();

    void AddRecent(SymbolSearchItem item);

    /// <summary>Replaces the list with saved items (at start).</summary>
    void Load(IReadOnlyList<SymbolSearchItem> items);
}
