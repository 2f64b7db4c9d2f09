using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace caltaVan.UI.Locates;

/// <summary>
/// Converts a quantity&gt;100 condition to <see cref="Visibility.Visible">Visible</see>
/// when the bound value exceeds 100 shares, otherwise
/// <see cref="Visibility.Collapsed">Collapsed</see>. Returns
/// <see cref="Visibility.Collapsed">Collapsed</see> when the bound value is not an
/// integer. ConvertBack is not supported.
/// </summary>
public class FromLocateQtyToVisibilityConverter : IValueConverter
{
    /// <summary>
    /// Translates a 100-share quantity threshold into WPF visibility for the UI layer.
    /// </summary>
    /// <param name="value">
    /// Integer share quantity that decides whether the UI is visible.
    /// </param>
    /// <param name="targetType">
    /// WPF target type requested by the binding engine. This converter always returns a <see cref="Visibility" /> value.
    /// </param>
    /// <param name="parameter">
    /// Optional binding converter parameter; ignored.
    /// </param>
    /// <param name="culture">
    /// Culture supplied by WPF binding infrastructure; ignored.
    /// </param>
    /// <returns>
    /// <see cref="Visibility.Visible" /> when <paramref name="value" /> is an integer greater than 100, otherwise
    /// <see cref="Visibility.Collapsed" />.
    /// </returns>
    public object? Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Only a boxed int passes; long, decimal, string or null quantities all collapse.
        if (value is int)
        {
            var intValue = (int)value;
            // The threshold is exclusive: 100 collapses and 101 shows.
            return intValue > 100 ? Visibility.Visible : Visibility.Collapsed;
        }
        return Visibility.Collapsed;
    }

    /// <summary>
    /// Rejects converting quantity visibility back into a model value.
    /// </summary>
    /// <param name="value">
    /// Visibility value supplied by WPF binding infrastructure.
    /// </param>
    /// <param name="targetType">
    /// Target type supplied by WPF binding infrastructure.
    /// </param>
    /// <param name="parameter">
    /// Optional binding converter parameter.
    /// </param>
    /// <param name="culture">
    /// Culture supplied by WPF binding infrastructure.
    /// </param>
    /// <returns>
    /// This method throws instead of returning a value.
    /// </returns>
    public object? ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // The converter is one-way; a two-way binding using it throws on write-back.
        throw new NotSupportedException();
    }
}
