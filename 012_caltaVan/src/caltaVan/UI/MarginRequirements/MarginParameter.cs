/*
 * Margin parameters: price, percent and maximum shares, each for the long and the short side.
 */
namespace caltaVan.UI.MarginRequirements;

public enum MarginParameter
{
    LongMarginPrice,
    ShortMarginPrice,
    LongMarginPercent,
    ShortMarginPercent,
    LongMaxShares,
    ShortMaxShares
}
