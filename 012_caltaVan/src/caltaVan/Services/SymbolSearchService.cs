/*
 * Turns a typed term into at most one page of suggestions from the symbology search, mapping each
 * result with a ticker into a search item.
 */
using RalvoLio.DataClient.RESTApis.Symbology;

namespace caltaVan.Services;

/// <summary>The search boxes' suggestions: the first page of the symbology search for the term.</summary>
public class SymbolSearchService : ISymbolSearchService
{
    private const int FirstPage = 1;
    private const int PageSize = 20;

    private readonly ISymbologyApi _symbologyApi;

    public SymbolSearchService(ISymbologyApi symbologyApi)
    {
        _symbologyApi = symbologyApi;
    }

    public async Task<IReadOnlyList<SymbolSearchItem>> GetListOfSuggestedSymbols(string searchTerm, CancellationToken token = default)
    {
        // A blank or whitespace term answers with an empty list and never reaches the API.
        if (string.IsNullOrWhiteSpace(searchTerm))
            return [];

        var symbols = await _symbologyApi.Search(searchTerm.Trim(), FirstPage, PageSize, token).ConfigureAwait(false);

        // A null answer counts as empty; results without a ticker are dropped, and the company
        // shown falls back from Name to Description to an empty string.
        return (symbols ?? [])
            .Where(s => !string.IsNullOrWhiteSpace(s?.Ticker))
            .Select(s => new SymbolSearchItem(s.Ticker, s.Name ?? s.Description ?? string.Empty, s.Exchange ?? string.Empty))
            .ToList();
    }
}
