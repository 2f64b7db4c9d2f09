/*
 * Turns an HTML color string into a WPF brush for one-way bindings. Convert tries the bound value
 * first and then the converter parameter, and ends at a transparent brush, so no input makes it
 * throw. For example, value "#zz" fails to parse and parameter "#FFFFFF" yields a white brush.
 * ConvertBack is not supported.
 */
using System.Windows.Data;
using System.Windows.Media;

namespace caltaVan.UI.HotKeyControls
{
    public sealed class HtmlColorToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is string htmlColor && string.IsNullOrWhiteSpace(htmlColor) == false)
            {
                return BrushFromHtml(htmlColor) ?? BrushFromHtml(parameter as string) ?? Brushes.Transparent;
            }

            return BrushFromHtml(parameter as string) ?? Brushes.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// ColorTranslator.FromHtml throws on text it cannot parse; that case and blank input both
        /// return null, which is how Convert moves on to the next choice.
        /// </summary>
        private static SolidColorBrush BrushFromHtml(string htmlColor)
        {
            if (string.IsNullOrWhiteSpace(htmlColor))
            {
                return null;
            }

            try
            {
                var brushColor = System.Drawing.ColorTranslator.FromHtml(htmlColor);
                return new SolidColorBrush(Color.FromArgb(brushColor.A, brushColor.R, brushColor.G, brushColor.B));
            }
            catch
            {
                return null;
            }
        }
    }
}
