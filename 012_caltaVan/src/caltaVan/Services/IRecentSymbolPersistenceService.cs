namespace caltaVan.Services;

/// <summary>Keeps the recent symbols in the user's files between runs.</summary>
public interface IRecentSymbolPersistenceService
{
    IEnumerable<SymbolSearchItem> Load();

    Task Save(IReadOnlyList<SymbolSearchItem> items, CancellationToken token = default);
}
