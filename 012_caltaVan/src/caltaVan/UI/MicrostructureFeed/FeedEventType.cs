/*
 * Kinds of microstructure feed event, each paired with display text in its Description attribute.
 * Values are implicit from 0 in declaration order, WallAppearing 0 through SellAbsorption 16, so
 * inserting a member renumbers every later one.
 */
namespace caltaVan.UI.MicrostructureFeed;

using System.ComponentModel;

public enum FeedEventType
{
    [Description("Liquidity wall appearing")]
    WallAppearing,

    [Description("Liquidity wall removed")]
    WallRemoved,

    [Description("Liquidity thinning")]
    LiquidityThinning,

    [Description("Order book imbalance")]
    BookImbalance,

    [Description("Support/resistance cluster")]
    Cluster,

    [Description("Ladder shift")]
    LadderShift,

    [Description("Best bid/ask pressure")]
    PressureShift,

    [Description("Liquidity gap")]
    LiquidityGap,

    [Description("Liquidity building")]
    LiquidityBuilding,

    [Description("Spread behavior")]
    SpreadChange,

    [Description("Book expansion")]
    BookExpansion,

    [Description("Book contraction")]
    BookContraction,

    [Description("MM concentration")]
    MmConcentration,

    [Description("Liquidity migration")]
    LiquidityMigration,

    [Description("Quote churn")]
    QuoteChurn,

    /// <summary>
    /// The two absorption kinds are last, at 15 and 16, and mirror the Buy and Sell absorbing
    /// sides.
    /// </summary>
    [Description("Heavy buying absorbed")]
    BuyAbsorption,

    [Description("Heavy selling absorbed")]
    SellAbsorption
}
