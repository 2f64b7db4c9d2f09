namespace caltaVan.SettingsUtilityTools;

/// <summary>
/// Keys of the order ticket's saved preferences. A value is stored under its member name, so a
/// rename changes its key.
/// </summary>
public enum NewOrderTicketPreferencesEnum
{
    ConfirmOrderPlacement,
    ConfirmRplLast,
    ConfirmCxlLast,
    DisplayOrderEntry,
    DisplayPositionBar,
    UseAbbreviatedPositionLabels,
    DisplayPositionButton,
    DisplayCancelLastButton,
    DisplayReplaceLastButton,
    DisplayHotKeyDeck,
    HotKeyDeckId,
    DisplayLevel2MMaker,
    ShowLevel2Header,
    DisplayDepthChart,
    IsCumulative,
    DisplayMarketMakerSizesInLots,
    DisplayTimeInSales,
    ShowTimeSalesHeader,
    ShowBestBidAskTimeAndSales,
    MinSharesDisplayTimeAndSales,
    ShowLULD,
    UseLeftRightArrowKeyForQtyChange,
    QuantityIncrement,
    PriceIncrement,
    CurrentTheme,
    LeftColumnStar,
    RightColumnStar,
    Level2RowStar,
    DepthChartRowStar,
}
