namespace caltaVan.Services;

/// <summary>Suggests symbols for a typed search term.</summary>
public interface ISymbolSearchService
{
    Task<IReadOnlyList<SymbolSearchItem>> GetListOfSuggestedSymbols(string searchTerm, CancellationToken token = default);
}
