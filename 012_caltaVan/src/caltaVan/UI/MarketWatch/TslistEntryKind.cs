namespace caltaVan.UI.MarketWatch;

/// <summary>
/// Discriminator for a MarketWatch list entry: either a group header or a symbol.
/// </summary>
public enum TslistEntryKind
{
    /// <summary>
    /// Each entry is either a group header or a symbol.
    /// </summary>
    Group,
    Symbol,
}
