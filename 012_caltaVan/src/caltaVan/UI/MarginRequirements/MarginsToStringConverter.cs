/*
 * Formats one field of a MarginRequirements as display text; the MarginParameter converter
 * parameter picks which field. Missing input, a missing parameter or a null field yields "--".
 * Prices show as absolute dollar amounts, percentages have no decimals, and share counts are
 * absolute with group separators. Formatting uses the current culture; the culture argument is
 * ignored.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using RalvoLio.Models.Accounts;

namespace caltaVan.UI.MarginRequirements;

public class MarginsToStringConverter : IValueConverter
{
    #region Fields

    private readonly string stringDefault = "--";

    #endregion

    #region IValueConverter

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is RalvoLio.Models.Accounts.MarginRequirements margins)
        {
            if (parameter is MarginParameter margin)
            {
                // A MarginParameter value with no case here throws SwitchExpressionException.
                return margin switch
                {
                    MarginParameter.LongMarginPrice => GetFormattedMarginPrice(margins.LongPrice),
                    MarginParameter.ShortMarginPrice => GetFormattedMarginPrice(margins.ShortPrice),
                    MarginParameter.LongMarginPercent => GetFormattedMarginPercent(margins.LongPercentage),
                    MarginParameter.ShortMarginPercent => GetFormattedMarginPercent(margins.ShortPercentage),
                    MarginParameter.LongMaxShares => GetFormattedShares(margins.LongMaxTradableShares),
                    MarginParameter.ShortMaxShares => GetFormattedShares(margins.ShortMaxTradableShares),
                    _ => throw new SwitchExpressionException(margin)
                };
            }

            return stringDefault;
        }

        return stringDefault;
    }

    private string GetFormattedMarginPrice(decimal? price)
    {
        if (price.HasValue)
        {
            var marginPrice = (decimal)price;
            // The sign is dropped and the value is rounded to two decimals, e.g. -12.345 becomes
            // "$12.35".
            return $"${Math.Abs(marginPrice):F2}";
        }

        return stringDefault;
    }

    private string GetFormattedMarginPercent(decimal? percent)
    {
        if (percent.HasValue)
        {
            var marginPercent = (decimal)percent;
            // P0 multiplies by 100 and keeps the sign, e.g. 0.25 becomes "25%" or "25 %",
            // depending on culture.
            return $"{marginPercent:P0}";
        }

        return stringDefault;
    }

    private string GetFormattedShares(decimal? shares)
    {
        if (shares == null) return stringDefault;

        var abs = Math.Abs((decimal)shares);
        // For example, -1500.6 becomes "1,501" under en-US.
        return $"{abs:N0}";
    }

    /// <summary>
    /// Only one-way bindings are supported; any write-back throws.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }

    #endregion
}
