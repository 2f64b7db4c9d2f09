namespace caltaVan.UI.MarketWatch;

/// <summary>
/// Why a MarketWatch list entry changed.
/// </summary>
public enum NotificationKind
{
    /// <summary>
    /// Tells listeners how an entry changed.
    /// </summary>
    Add,
    Remove,
    Modify,
}
