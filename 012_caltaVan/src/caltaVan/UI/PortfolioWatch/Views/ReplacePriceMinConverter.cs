/*
 * Supplies the minimum value for a price editor. A LimitPrice key on an option row gets
 * decimal.MinValue, which in effect removes the lower bound. Every other row, key or malformed
 * input gets zero.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using BaseUtils.Markets;
using caltaVan.UI.PortfolioWatch.Models;

namespace caltaVan.UI.PortfolioWatch.Views;

public sealed class ReplacePriceMinConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        if (values?.Length >= 2 &&
            values[0] is PortfolioOrderDataRow row &&
            row.SecurityType == SecurityType.Option &&
            values[1] is string key &&
            key == nameof(PortfolioOrderDataRow.LimitPrice))
        {
            return decimal.MinValue;
        }

        return 0m;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
