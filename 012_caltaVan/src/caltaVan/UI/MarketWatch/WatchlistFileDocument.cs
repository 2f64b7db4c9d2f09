/*
 * Root object of a saved watchlist: a format version, defaulting to the current one, and the
 * ordered list of rows.
 */
using System.Collections.Generic;

namespace caltaVan.UI.MarketWatch;

public sealed class WatchlistFileDocument
{
    public int Version { get; set; } = WatchlistFileSerializer.CurrentVersion;

    public List<WatchlistRowDocument> Rows { get; set; } = new();
}
