/*
 * Flat JSON record for one watchlist row. Kind separates groups from symbols, and only the fields
 * for that kind are filled. Colors are hex strings. A missing Kind or IsExpanded reads as a symbol
 * row that is expanded.
 */
namespace caltaVan.UI.MarketWatch;

public sealed class WatchlistRowDocument
{
    public string Kind { get; set; } = "symbol";

    public int RowId { get; set; }

    public int ParentRowId { get; set; }

    public bool IsExpanded { get; set; } = true;

    public string Symbol { get; set; }

    public string Label { get; set; }

    public string BackgroundColor { get; set; }

    public string ForegroundColor { get; set; }

    public string StyleId { get; set; }
}
