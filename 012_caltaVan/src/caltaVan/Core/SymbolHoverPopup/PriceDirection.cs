namespace caltaVan.Core.SymbolHoverPopup;

/// <summary>Which way a price moved; None while it is unknown.</summary>
public enum PriceDirection
{
    None,
    Positive,
    Negative,
    Neutral,
}
