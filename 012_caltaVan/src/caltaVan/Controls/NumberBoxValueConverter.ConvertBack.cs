using System;
using System.Globalization;
using System.Numerics;
using System.Windows.Data;

namespace caltaVan.Controls;

public partial class NumberBoxValueConverter<T>
{
    /// <summary>
    /// Reads the typed text in the given culture: empty text gives the fallback, text still being
    /// typed ("-", "12.") and text that is no number leave the value as it was.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var text = (value as string)?.Trim() ?? string.Empty;
        if (text.Length == 0)
            return FallBack is T fallBack ? fallBack : T.Zero;

        var format = NumberFormatInfo.GetInstance(culture);
        if (IsIncompleteNumberText(text, format))
            return System.Windows.Data.Binding.DoNothing;

        return T.TryParse(text, NumberStyles.Number, format, out var parsed) ? parsed : System.Windows.Data.Binding.DoNothing;
    }
}
