namespace caltaVan.UI.Enums;

/// <summary>
/// Scrubbing of prices to determine what to use when calculating the effective last price
/// </summary>
public enum L1PriceType
{
    /// <summary>
    /// None means no price source has been chosen yet for the effective last price.
    /// </summary>
    None = 0,
    Last = 1,
    Open = 2,
    Close = 3,
    High = 4,
    Low = 5,
    Bid = 6,
    Ask = 7
}
