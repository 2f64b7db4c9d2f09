/*
 * Enumerations and one struct that name preference and color entries for several trading windows,
 * their grid columns and a watch list hotkey action. Many enums repeat the same five column
 * aspects (visibility, width, order, format, alignment), sometimes with a prefix for each grid.
 * Members take implicit values starting at zero, so inserting or reordering a member shifts the
 * number of every member after it.
 */
namespace caltaVan.SettingsUtilityTools;

/// <summary>
/// The same member names recur in other enums with different numbers: ColumnsVisibility is 1 here
/// but 2 in TimeSalesPreferences, so values must never be swapped between enums by number.
/// </summary>
public enum RiskPositionManagerPreferencesEnum
{
    Symbol,
    ColumnsVisibility,
    ColumnsWidth,
    ColumnsOrder,
    ColumnsFormat,
    ColumnsAlignment,
}

public enum TimeSalesPreferences
{
    TimeSalesSymbol,
    TimeSalesShowConditions,
    ColumnsVisibility,
    ColumnsWidth,
    ColumnsOrder,
    ColumnsFormat,
    ColumnsAlignment,
    HighlightLotSize,
    DisplayTradesInBlocks,
}

#region enum TraderAgregatorPreferencesEnum
public enum TraderAgregatorPreferencesEnum
{
    TAColumnsVisibility,
    TAColumnsWidth,
    TAColumnsOrder,
    TAColumnsFormat,
    TAColumnsAlignment,
    TAFontName,
    TAFontSize,
}
#endregion

#region enum SymbolMarginPreferencesEnum
/// <summary>
/// The five column aspects take values 0 to 4; header, grid-line, general preference and portfolio
/// link entries follow at 5 to 9.
/// </summary>
public enum SymbolMarginPreferencesEnum
{
    ColumnsVisibility,
    ColumnsWidth,
    ColumnsOrder,
    ColumnsFormat,
    ColumnsAlignment,
    IsColHeadersLong,
    GridLinesHorizontal,
    GridLinesVertical,
    Preferences,
    LinkToPortfolio
}
#endregion

#region enum ShortLocatesFormPreferencesEnum
/// <summary>
/// Nine grids each take a block of five column aspects in the same order, so grid k starts at 5k;
/// for example the History block is the seventh, starting at 30, which makes SLHistoryColumnsOrder
/// 32.
/// </summary>
public enum ShortLocatesFormPreferencesEnum
{
    SLColumnsVisibility,
    SLColumnsWidth,
    SLColumnsOrder,
    SLColumnsFormat,
    SLColumnsAlignment,

    SLByAccountColumnsVisibility,
    SLByAccountColumnsWidth,
    SLByAccountColumnsOrder,
    SLByAccountColumnsFormat,
    SLByAccountColumnsAlignment,

    SLByBranchColumnsVisibility,
    SLByBranchColumnsWidth,
    SLByBranchColumnsOrder,
    SLByBranchColumnsFormat,
    SLByBranchColumnsAlignment,

    SLBySourceColumnsVisibility,
    SLBySourceColumnsWidth,
    SLBySourceColumnsOrder,
    SLBySourceColumnsFormat,
    SLBySourceColumnsAlignment,

    SLBySymbolColumnsVisibility,
    SLBySymbolColumnsWidth,
    SLBySymbolColumnsOrder,
    SLBySymbolColumnsFormat,
    SLBySymbolColumnsAlignment,

    SLETBColumnsVisibility,
    SLETBColumnsWidth,
    SLETBColumnsOrder,
    SLETBColumnsFormat,
    SLETBColumnsAlignment,

    SLHistoryColumnsVisibility,
    SLHistoryColumnsWidth,
    SLHistoryColumnsOrder,
    SLHistoryColumnsFormat,
    SLHistoryColumnsAlignment,

    SLInventoryColumnsVisibility,
    SLInventoryColumnsWidth,
    SLInventoryColumnsOrder,
    SLInventoryColumnsFormat,
    SLInventoryColumnsAlignment,

    SLPendingColumnsVisibility,
    SLPendingColumnsWidth,
    SLPendingColumnsOrder,
    SLPendingColumnsFormat,
    SLPendingColumnsAlignment,

    /// <summary>
    /// The splitter entries follow the nine grid blocks and take values 45, 46 and 47.
    /// </summary>
    SLSplitterSettings,
    SLSplitLeftDistance,
    SLSplitMainDistance
}
#endregion

#region enum SymbolSearchPreferencesEnum
public enum SymbolSearchPreferencesEnum
{
    SearchString
}
#endregion

#region enum SimpleOrderPreferencesEnum
public enum SimpleOrderPreferencesEnum
{
    Symbol,
    SimpleOrderDisplayPreferences
}
#endregion

#region enum TopTenPreferencesEnum
public enum TopTenPreferencesEnum
{
    TopTenColumnsVisibility,
    TopTenColumnsWidth,
    TopTenColumnsOrder,
    TopTenColumnsFormat,
    TopTenColumnsAlignment,
    TopTenFilters,
    TopTenGridFilters,
    TopTenSelectedFilter,
}
#endregion

#region enum TopTenColumnsEnum
/// <summary>
/// Ten columns with values 0 to 9, TopTenColumnID first.
/// </summary>
public enum TopTenColumnsEnum
{
    TopTenColumnID,
    TopTenColumnSymbol,
    TopTenColumnExch,
    TopTenColumnCompanyName,
    TopTenColumnChange,
    TopTenColumnPercentageChange,
    TopTenColumnLast,
    TopTenColumnPrevious,
    TopTenColumnVolume,
    TopTenColumnTraded
}
#endregion

#region enum TopTenColorsEnum
public enum TopTenColorsEnum
{
    TopTenRowColor,
    TopTenAlternateRowColor,
}
#endregion 

#region enum OrdersPositionColorsEnum
/// <summary>
/// Colors of the order and position grids of the Portfolio windows.
/// </summary>
public enum OrdersPositionColorsEnum
{
    /// <summary>
    /// TableDefaults is 0, so a default-initialized field of this enum reads as TableDefaults.
    /// </summary>
    TableDefaults,
    ReceivedColor,
    PlacedColor,
    CXLRequest,
    StopOrder,
    BuyConfirmedColor,
    SellConfirmedColor,
    ShortConfirmedColor,
    PartialFillColor,
    GridColor,
    FocusRectangle,
    HighlightRow,
}
#endregion

#region enum StockTickerPreferencesEnum
public enum StockTickerPreferencesEnum
{
    StockTickerDisplayPreferences,
    Group,
}
#endregion

#region enum WatchListPreferencesEnum
public enum WatchListPreferencesEnum
{
    FlashUpdates,
}
#endregion

#region enum WatchlistColorsEnum
public enum WatchlistColorsEnum
{
    SelectedRowBorder,
    HighlightedRowBackColor,
}
#endregion

#region enum StockTickerColorsEnum
public enum StockTickerColorsEnum
{
    Color1,
    Color2,
}
#endregion

#region enum TimeSalesColorsEnum
/// <summary>
/// Nine ForeColor members (0 to 8) are followed by nine BackColor members in the same order (9 to
/// 17), so each BackColor value is its ForeColor value plus 9; for example
/// TimeSalesTradeInsideColorForeColor is 6 and TimeSalesTradeInsideColorBackColor is 15.
/// </summary>
public enum TimeSalesColorsEnum
{
    TimeSalesTableDefaultsColorForeColor,
    TimeSalesTradesColorForeColor,
    TimeSalesBidAskColorForeColor,
    TimeSalesTradeAboveAskColorForeColor,
    TimeSalesTradeAttheAskColorForeColor,
    TimeSalesColorForeColor,
    TimeSalesTradeInsideColorForeColor,
    TimeSalesTradeAttheBidColorForeColor,
    TimeSalesTradeBelowBidColorForeColor,

    TimeSalesTableDefaultsColorBackColor,
    TimeSalesTradesColorBackColor,
    TimeSalesBidAskColorBackColor,
    TimeSalesTradeAboveAskColorBackColor,
    TimeSalesTradeAttheAskColorBackColor,
    TimeSalesColorBackColor,
    TimeSalesTradeInsideColorBackColor,
    TimeSalesTradeAttheBidColorBackColor,
    TimeSalesTradeBelowBidColorBackColor,
}
#endregion

#region enum TimeSalesIdentificationColorsEnum
/// <summary>
/// Lists the same nine entries in the same order as each half of TimeSalesColorsEnum, so
/// TimeSalesTradeInsideColor is also 6.
/// </summary>
public enum TimeSalesIdentificationColorsEnum
{
    TimeSalesTableDefaultsColor,
    TimeSalesTradesColor,
    TimeSalesBidAskColor,
    TimeSalesTradeAboveAskColor,
    TimeSalesTradeAttheAskColor,
    TimeSalesColor,
    TimeSalesTradeInsideColor,
    TimeSalesTradeAttheBidColor,
    TimeSalesTradeBelowBidColor,
}
#endregion

#region enum TraderAgregatorColorsEnum
public enum TraderAgregatorColorsEnum
{
    TableDefaults,
    HighlightRow,
    GridColor,
    FocusRectangle,
}
#endregion

#region struct TimeSalesShowConditions
/// <summary>
/// As a struct it is copied by value, and a default instance has every flag false and
/// MinSharesDisplay zero.
/// </summary>
public struct TimeSalesShowConditions
{
    public bool ShowTrades;
    public bool ShowBestBidAsk;
    public bool ShowSpecialTradeConditions;
    public bool BidAskDeterminesTradeColor;
    public int  MinSharesDisplay;
}
#endregion

#region enum WatchListHKActions
/// <summary>
/// The single member SearchSymbol is 0, which is also the default value of this enum.
/// </summary>
public enum WatchListHKActions
{
    SearchSymbol
}
#endregion
