using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace caltaVan.UI.MarketWatch
{
    /// <summary>
    /// One-way converter from <see cref="Color"/> to a frozen <see cref="SolidColorBrush"/>.
    /// Anything that is not a Color yields a transparent brush.
    /// </summary>
    public sealed class ColorToBrushConverter : IValueConverter
    {
        /// <summary>
        /// Returns a new brush for every call; freezing it makes it read-only and usable from any
        /// thread.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or non-Color input gives the shared transparent brush instead of throwing.
            if (value is not Color color)
                return Brushes.Transparent;

            var brush = new SolidColorBrush(color);
            brush.Freeze();
            return brush;
        }

        /// <summary>
        /// Brush-to-colour conversion is not supported; bindings must be one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
