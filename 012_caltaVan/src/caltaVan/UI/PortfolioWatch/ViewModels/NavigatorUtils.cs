/*
 * Builds the ordered set of navigator fields shown for a portfolio account. Each entry pairs a
 * title, a .NET number format, a getter for the displayed value, a tone rule from
 * NavigatorValueColoring and the preference key used for hiding it. The sequence is produced
 * lazily with yield, so nothing is created until it is enumerated. The back-office flag adds one
 * extra field.
 */
using System.Collections.Generic;
using RalvoLio.DataClient.Portfolio.Interfaces;

namespace caltaVan.UI.PortfolioWatch.ViewModels;

public static class NavigatorUtils
{
    /// <summary>
    /// Fields are yielded in display order, which is the default order before any saved order is
    /// applied. Titles also serve as keys for the saved order, the hidden lists and the column
    /// headers, so they must stay unique, and renaming one drops its saved state.
    /// </summary>
    public static IEnumerable<NavigatorFieldViewModelBase> CreateFields(bool isBackOffice)
    {
        // General
        yield return new NavigatorFieldViewModel<decimal>
        {
            Title = "Day Unrealized", Format = "#,##0.00;-#,##0.00",
            Binding = static account => account.DayUnrealized,
            Color = static account => NavigatorValueColoring.Signed(account.DayUnrealized),
            Preferences = SettingsUtilityTools.PortfolioPreferencesEnum.DayUnrealized
        };
        // The two-section format gives both positives and negatives two decimals with group
        // separators, so -1234.5 shows as -1,234.50. The second section writes the minus sign
        // itself.
        yield return new NavigatorFieldViewModel<decimal>
        {
            Title = "Day Realized", Format = "#,##0.00;-#,##0.00",
            Binding = static account => account.DayRealized,
            Color = static account => NavigatorValueColoring.Signed(account.DayRealized),
            Preferences = SettingsUtilityTools.PortfolioPreferencesEnum.DayRealized
        };
        // Signed with its default threshold of zero makes a value above zero positive, one below
        // zero negative, and exactly zero neutral.
        yield return new NavigatorFieldViewModel<decimal>
        {
            Title = "Day Total", Format = "#,##0.00;-#,##0.00",
            Binding = static account => account.DayTotal,
            Color = static account => NavigatorValueColoring.Signed(account.DayTotal),
            Preferences = SettingsUtilityTools.PortfolioPreferencesEnum.DayTotal
        };
        // Neither section has decimals, so 1500 shows as 1,500. NonZeroPositive gives any nonzero
        // count, even a negative one, a positive tone, and only zero is neutral.
        yield return new NavigatorFieldViewModel<decimal>
        {
            Title = "Shares Traded", Format = "#,##0;-#,##0",
            Binding = static account => account.SharesTraded,
            Color = static account => NavigatorValueColoring.NonZeroPositive(account.SharesTraded),
            Preferences = SettingsUtilityTools.PortfolioPreferencesEnum.SharesTraded
        };

        // Margin
        yield return new NavigatorFieldViewModel<decimal>
        {
            Title = "Account Value", Format = "#,##0.00;-#,##0.00",
            Binding = static account => account.AccountValue,
            Color = static account => NavigatorValueColoring.Signed(account.AccountValue),
            Preferences = SettingsUtilityTools.PortfolioPreferencesEnum.Equity
        };
        // Binding returns a double, so this field is typed on double. The backslash escapes the
        // percent sign so it prints as a literal instead of scaling by 100: 25.5 shows as 25.50%.
        // Color takes the whole account because its threshold comes from the account. With allowed
        // leverage 2 the threshold is 50, so a ratio of 40 is negative.
        yield return new NavigatorFieldViewModel<double>
        {
            Title = "Equity Ratio", Format = "#,##0.00\\%;-#,##0.00\\%",
            Binding = static account => account.EquityRatio,
            Color = NavigatorValueColoring.EquityRatio,
            Preferences = SettingsUtilityTools.PortfolioPreferencesEnum.EquityRatio
        };
        yield return new NavigatorFieldViewModel<decimal>
        {
            Title = "Buying Power", Format = "#,##0.00;-#,##0.00",
            Binding = static account => account.BuyingPower,
            Color = static account => NavigatorValueColoring.Signed(account.BuyingPower),
            Preferences = SettingsUtilityTools.PortfolioPreferencesEnum.BuyingPower
        };
        // The preference key is TotalExposure rather than a name matching the title, so the enum
        // overload of ApplyHiddenFields hides this row by that value.
        yield return new NavigatorFieldViewModel<decimal>
        {
            Title = "Equity Exposure", Format = "#,##0.00;-#,##0.00",
            Binding = static account => account.EquityExposure,
            Color = static account => NavigatorValueColoring.Signed(account.EquityExposure),
            Preferences = SettingsUtilityTools.PortfolioPreferencesEnum.TotalExposure
        };
        // Only back-office sessions get this row. The view model reads the flag once when it
        // builds its fields, so a later change neither adds nor removes it.
        if (isBackOffice)
        {
            yield return new NavigatorFieldViewModel<decimal>
            {
                Title = "Options Cash Used", Format = "#,##0.00;-#,##0.00",
                Binding = static account => account.OptionsCashUsed,
                Color = static account => NavigatorValueColoring.Signed(account.OptionsCashUsed),
                Preferences = SettingsUtilityTools.PortfolioPreferencesEnum.OptionsCash
            };
        }
        // Cost tones the absolute value with inversion. Any nonzero commission, whether stored as
        // positive or negative, is negative, and only zero is neutral.
        yield return new NavigatorFieldViewModel<decimal>
        {
            Title = "Commissions", Format = "#,##0.00;-#,##0.00",
            Binding = static account => account.TotalCommissions,
            Color = static account => NavigatorValueColoring.Cost(account.TotalCommissions),
            Preferences = SettingsUtilityTools.PortfolioPreferencesEnum.TotalCommissions
        };
        yield return new NavigatorFieldViewModel<decimal>
        {
            Title = "Locate Costs", Format = "#,##0.00;-#,##0.00",
            Binding = static account => account.TotalLocateCosts,
            Color = static account => NavigatorValueColoring.Cost(account.TotalLocateCosts),
            Preferences = SettingsUtilityTools.PortfolioPreferencesEnum.TotalLocateCosts
        };
        yield return new NavigatorFieldViewModel<decimal>
        {
            Title = "Maintenance Req", Format = "#,##0.00;-#,##0.00",
            Binding = static account => account.TotalMarginRequirement,
            Color = static account => NavigatorValueColoring.Signed(account.TotalMarginRequirement),
            Preferences = SettingsUtilityTools.PortfolioPreferencesEnum.TotalMarginReq
        };
        // invert flips the rule. A deficit above zero is negative, zero is neutral, and a value
        // below zero is positive.
        yield return new NavigatorFieldViewModel<decimal>
        {
            Title = "Maintenance Deficit", Format = "#,##0.00;-#,##0.00",
            Binding = static account => account.MarginDeficit,
            Color = static account => NavigatorValueColoring.Signed(account.MarginDeficit, invert: true),
            Preferences = SettingsUtilityTools.PortfolioPreferencesEnum.MarginDeficit
        };
    }

}
