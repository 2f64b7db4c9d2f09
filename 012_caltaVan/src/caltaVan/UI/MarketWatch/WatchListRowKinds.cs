namespace caltaVan.UI.MarketWatch;

/// <summary>
/// Kind discriminator strings for a MarketWatch list row: a group row or a symbol row.
/// </summary>
public static class WatchlistRowKinds
{
    /// <summary>
    /// These strings tag rows; changing them breaks matches against stored or compared values.
    /// </summary>
    public const string Group = "group";
    public const string Symbol = "symbol";
}
