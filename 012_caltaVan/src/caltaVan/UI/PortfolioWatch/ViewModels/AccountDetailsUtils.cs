/*
 * Builds the fixed list of rows shown in the account-details navigator, grouped as day P&L, equity
 * and buying power, leverage, and costs and margin. Each row pairs a title and a .NET numeric
 * format string with a binding delegate that reads one value from an IPortfolioAccount, an
 * optional tone delegate that picks its colour, and a settings flag. No account is read here; the
 * delegates run only when a caller later passes an account to each field's Refresh.
 */
using caltaVan.SettingsUtilityTools;
using RalvoLio.DataClient.Portfolio.Interfaces;

namespace caltaVan.UI.PortfolioWatch.ViewModels;

/// <summary>
/// Holds no state, so every call to CreateFields yields a fresh, independent set of field objects.
/// </summary>
public static class AccountDetailsUtils
{
    /// <summary>
    /// An iterator: rows are created lazily as the sequence is walked, in the order of the yield
    /// statements, which also becomes their order in any list built from it. Enumerating twice
    /// produces two distinct sets of objects, so the result should be materialised once, as the
    /// view model does with ToList, before the fields are refreshed or bound.
    /// </summary>
    public static IEnumerable<NavigatorFieldViewModelBase> CreateFields()
    {
        // ===== DAY P&L =====
        yield return new NavigatorFieldViewModel<string>
        {
            Title       = "Account",
            Format      = string.Empty,
            Binding     = a => a.AccountMasked,
            Preferences = PortfolioPreferencesEnum.DayUnrealized,
        };

        // The two-section format gives positives and negatives the same layout with grouping and
        // two decimals, so -1234.5 shows as -1,234.50 and 0 as 0.00. Separators follow the current
        // culture because Refresh formats with CultureInfo.CurrentCulture.
        yield return new NavigatorFieldViewModel<decimal>
        {
            Title  = "Day Unrealized",
            Format = "#,##0.00;-#,##0.00",
            Binding = a => a.DayUnrealized,
            Color   = a => NavigatorValueColoring.Signed(a.DayUnrealized),
            Preferences = PortfolioPreferencesEnum.DayUnrealized,
        };

        yield return new NavigatorFieldViewModel<decimal>
        {
            Title  = "Day Realized",
            Format = "#,##0.00;-#,##0.00",
            Binding = a => a.DayRealized,
            Color   = a => NavigatorValueColoring.Signed(a.DayRealized),
            Preferences = PortfolioPreferencesEnum.DayRealized,
        };

        yield return new NavigatorFieldViewModel<decimal>
        {
            Title  = "Day Total",
            Format = "#,##0.00;-#,##0.00",
            Binding = a => a.DayTotal,
            Color   = a => NavigatorValueColoring.Signed(a.DayTotal),
            Preferences = PortfolioPreferencesEnum.DayTotal,
        };

        // The value is shown as it arrives with two decimals and no percent sign, so the account
        // is expected to supply the change already scaled, for example 1.25 for one and a quarter
        // percent.
        // An account with no start-of-day value gives decimal.MinValue: shown blank, uncoloured.
        yield return new NavigatorFieldViewModel<decimal?>
        {
            Title  = "Day %",
            Format = "#,##0.00;-#,##0.00",
            Binding = a => a.DayPctChange == decimal.MinValue ? null : a.DayPctChange,
            Color   = a => a.DayPctChange == decimal.MinValue ? NavigatorValueTone.Neutral : NavigatorValueColoring.Signed(a.DayPctChange),
            Preferences = PortfolioPreferencesEnum.DayUnrealized,
        };

        // No decimal places here, so 1500 shows as 1,500 and a fractional count is rounded in the
        // displayed text only; the bound Value itself keeps the unrounded number.
        yield return new NavigatorFieldViewModel<decimal>
        {
            Title  = "Shares Traded",
            Format = "#,##0;-#,##0",
            Binding = a => a.SharesTraded,
            Color   = a => NavigatorValueColoring.NonZeroPositive(a.SharesTraded),
            Preferences = PortfolioPreferencesEnum.SharesTraded,
        };

        // ===== EQUITY / BUYING POWER =====
        yield return new NavigatorFieldViewModel<decimal>
        {
            Title  = "Account Value",
            Format = "#,##0.00;-#,##0.00",
            Binding = a => a.AccountValue,
            Color   = a => NavigatorValueColoring.Signed(a.AccountValue),
            Preferences = PortfolioPreferencesEnum.Equity,
        };

        yield return new NavigatorFieldViewModel<decimal>
        {
            Title  = "SOD Equity",
            Format = "#,##0.00;-#,##0.00",
            Binding = a => a.SodAccountValue,
            Color   = a => NavigatorValueColoring.Signed(a.SodAccountValue),
            Preferences = PortfolioPreferencesEnum.DayUnrealized,
        };

        // The backslash keeps the percent sign literal, so the double is shown as supplied rather
        // than multiplied by 100: 45.5 displays as 45.50%, whereas an unescaped % would give
        // 4,550.00%. The tone here is a method group that receives the whole account rather than a
        // single value.
        yield return new NavigatorFieldViewModel<double>
        {
            Title  = "Equity Ratio",
            Format = "#,##0.00\\%;-#,##0.00\\%",
            Binding = a => a.EquityRatio,
            Color   = NavigatorValueColoring.EquityRatio,
            Preferences = PortfolioPreferencesEnum.EquityRatio,
        };

        yield return new NavigatorFieldViewModel<decimal>
        {
            Title  = "Buying Power",
            Format = "#,##0.00;-#,##0.00",
            Binding = a => a.BuyingPower,
            Color   = a => NavigatorValueColoring.Signed(a.BuyingPower),
            Preferences = PortfolioPreferencesEnum.BuyingPower,
        };

        yield return new NavigatorFieldViewModel<decimal>
        {
            Title  = "Cash BP",
            Format = "#,##0.00;-#,##0.00",
            Binding = a => a.AvailableCash,
            Color   = a => NavigatorValueColoring.Signed(a.AvailableCash),
            Preferences = PortfolioPreferencesEnum.DayUnrealized,
        };

        yield return new NavigatorFieldViewModel<decimal>
        {
            Title  = "Equity Exposure",
            Format = "#,##0.00;-#,##0.00",
            Binding = a => a.EquityExposure,
            Color   = a => NavigatorValueColoring.Signed(a.EquityExposure),
            Preferences = PortfolioPreferencesEnum.TotalExposure,
        };

        // ===== LEVERAGE =====
        yield return new NavigatorFieldViewModel<decimal>
        {
            Title  = "Allowed Leverage",
            Format = "#,##0.00;-#,##0.00",
            Binding = a => a.AllowedLeverage,
            Color   = a => NavigatorValueColoring.Signed(a.AllowedLeverage),
            Preferences = PortfolioPreferencesEnum.DayUnrealized,
        };

        // As with Equity Ratio, the tone is a method group handed the whole account, not a lambda
        // over UsedLeverage alone.
        yield return new NavigatorFieldViewModel<decimal>
        {
            Title  = "Used Leverage",
            Format = "#,##0.00;-#,##0.00",
            Binding = a => a.UsedLeverage,
            Color   = NavigatorValueColoring.UsedLeverage,
            Preferences = PortfolioPreferencesEnum.DayUnrealized,
        };

        // ===== COSTS & MARGIN =====
        yield return new NavigatorFieldViewModel<decimal>
        {
            Title  = "Options Cash",
            Format = "#,##0.00;-#,##0.00",
            Binding = a => a.OptionsCash,
            Color   = a => NavigatorValueColoring.Signed(a.OptionsCash),
            Preferences = PortfolioPreferencesEnum.DayUnrealized,
        };

        yield return new NavigatorFieldViewModel<decimal>
        {
            Title  = "Options Cash Used",
            Format = "#,##0.00;-#,##0.00",
            Binding = a => a.OptionsCashUsed,
            Color   = a => NavigatorValueColoring.Signed(a.OptionsCashUsed),
            Preferences = PortfolioPreferencesEnum.OptionsCash,
        };

        // Commissions and locate costs take their tone from Cost rather than Signed, while sharing
        // the same two-decimal format as the P&L rows.
        yield return new NavigatorFieldViewModel<decimal>
        {
            Title  = "Commissions",
            Format = "#,##0.00;-#,##0.00",
            Binding = a => a.TotalCommissions,
            Color   = a => NavigatorValueColoring.Cost(a.TotalCommissions),
            Preferences = PortfolioPreferencesEnum.TotalCommissions,
        };

        yield return new NavigatorFieldViewModel<decimal>
        {
            Title  = "Locate Costs",
            Format = "#,##0.00;-#,##0.00",
            Binding = a => a.TotalLocateCosts,
            Color   = a => NavigatorValueColoring.Cost(a.TotalLocateCosts),
            Preferences = PortfolioPreferencesEnum.TotalLocateCosts,
        };

        yield return new NavigatorFieldViewModel<decimal>
        {
            Title  = "Maintenance Req",
            Format = "#,##0.00;-#,##0.00",
            Binding = a => a.TotalMarginRequirement,
            Color   = a => NavigatorValueColoring.Signed(a.TotalMarginRequirement),
            Preferences = PortfolioPreferencesEnum.TotalMarginReq,
        };

        // The only row that passes extra arguments to Signed, a zero reference value and a flag,
        // so its tone is not the plain single-argument Signed call used by the other rows.
        yield return new NavigatorFieldViewModel<decimal>
        {
            Title  = "Maintenance Deficit",
            Format = "#,##0.00;-#,##0.00",
            Binding = a => a.MarginDeficit,
            Color   = a => NavigatorValueColoring.Signed(a.MarginDeficit, decimal.Zero, true),
            Preferences = PortfolioPreferencesEnum.MarginDeficit,
        };
    }
}
