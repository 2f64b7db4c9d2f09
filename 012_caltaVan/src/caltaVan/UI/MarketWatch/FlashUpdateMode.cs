namespace caltaVan.UI.MarketWatch;

/// <summary>
/// Where and whether row updates are flash-highlighted.
/// </summary>
public enum FlashUpdateMode
{
    /// <summary>
    /// Zero is the default, so rows flash the background unless set otherwise.
    /// </summary>
    Background = 0,

    Foreground = 1,

    Off = 2,
}
