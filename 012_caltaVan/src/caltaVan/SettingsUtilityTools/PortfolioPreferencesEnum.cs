namespace caltaVan.SettingsUtilityTools;

/// <summary>
/// Keys of the portfolio window's saved preferences: the open tab, and one flag per account
/// navigator field. A field is stored under its member name, so a rename changes its key.
/// </summary>
public enum PortfolioPreferencesEnum
{
    OpenTab,
    DayUnrealized,
    DayRealized,
    DayTotal,
    SharesTraded,
    Equity,
    EquityRatio,
    BuyingPower,
    TotalExposure,
    OptionsCash,
    TotalCommissions,
    TotalLocateCosts,
    TotalMarginReq,
    MarginDeficit,
}
