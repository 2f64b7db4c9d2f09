/*
 * Turns a ConnectionInfoDisplayPeriod into its display text for one-way WPF bindings. Any other
 * value, null included, yields an empty string, and converting back throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;


namespace caltaVan.UI.ConnectionInfo;

public sealed class ConnectionInfoPeriodConverter : IValueConverter
{
    public static ConnectionInfoPeriodConverter Instance { get; } = new ConnectionInfoPeriodConverter();

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value is ConnectionInfoDisplayPeriod period ? period.ToDisplayString() : string.Empty;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
