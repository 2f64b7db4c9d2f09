/*
 * Picks a cell background for an order row, where values[0] is the row and values[1] is the column
 * key. When the row marks that column (Shares, LimitPrice or StopPrice) as edited, the
 * application's "Brushes.Surface.100" resource is returned, with gray if it cannot be found. Any
 * other input gives transparent.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using caltaVan.UI.PortfolioWatch.Models;

namespace caltaVan.UI.PortfolioWatch.Views;

public sealed class ReplaceCellBackgroundConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        if (!(values?.Length >= 2 &&
              values[0] is PortfolioOrderDataRow row &&
              values[1] is string key))
        {
            return Brushes.Transparent;
        }

        // Keys other than the three editable columns count as not edited.
        bool edited = key switch
        {
            "Shares" => row.EditShares,
            "LimitPrice" => row.EditLimit,
            "StopPrice" => row.EditStop,
            _ => false,
        };

        if (!edited)
        {
            return Brushes.Transparent;
        }

        return Application.Current?.TryFindResource("Brushes.Surface.100") as Brush ?? Brushes.Gray;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        // The converter works one way only, from the row to the brush.
        throw new NotSupportedException();
    }
}
