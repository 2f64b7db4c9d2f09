/*
 * Turns a context group name into a brush for one-way WPF bindings, taking the foreground or the
 * background brush from ContextGroups depending on UseForeground.
 */
using caltaVan.Context;
using System.Windows.Data;
using System;

namespace caltaVan.Converters;

public sealed class ContextGroupToBrushConverter : IValueConverter
{
    public bool UseForeground { get; set; }

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // A value that is not a string becomes null here and is still passed on to ContextGroups.
        var group = value as string;
        return UseForeground
            ? ContextGroups.GetForeground(group)
            : ContextGroups.GetBrush(group);
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
        throw new NotSupportedException("ContextGroupToBrushConverter does not support ConvertBack.");
}
