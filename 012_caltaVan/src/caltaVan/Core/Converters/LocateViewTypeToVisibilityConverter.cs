/*
 * Shows an element only when the bound value is LocateViewType.Placing, and collapses it for any
 * other value, including null or a non-LocateViewType; binding back leaves the source unchanged.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using RalvoLio.Models.Locates.Enums;

namespace caltaVan.Core.Converters;

public class LocateViewTypeToVisibilityConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not LocateViewType v)
            return Visibility.Collapsed;

        return v == LocateViewType.Placing ? Visibility.Visible : Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => System.Windows.Data.Binding.DoNothing;
}
