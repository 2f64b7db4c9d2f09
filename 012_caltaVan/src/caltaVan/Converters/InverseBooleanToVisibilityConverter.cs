using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace caltaVan.Converters;

/// <summary>
/// Converts a boolean value to Visibility.Visible if the value is false, and Visibility.Collapsed if the value is true.
/// </summary>
public sealed class InverseBooleanToVisibilityConverter : IValueConverter
{

    /// <summary>
    /// Null or non-bool values count as false and so show the element.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
		var val = false;
		if (value is bool)
		{
			val = (bool)value;
		}
        return (val == false) ? Visibility.Visible : Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Only Collapsed maps back to true; Hidden and Visible both give false.
        if (!(value is Visibility))
            return false;

        var visibility = (Visibility)value;
        return visibility == Visibility.Collapsed;
    }
}
