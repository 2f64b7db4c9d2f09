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
        // The box lets in the decimal separator of the user's culture too (a comma on comma-decimal
        // systems, see NumberBox's key handling): it reads as the decimal separator, not as a group one.
        var typedSeparator = CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator;
        if (typedSeparator.Length > 0 && typedSeparator != format.NumberDecimalSeparator)
            text = text.Replace(typedSeparator, format.NumberDecimalSeparator);
        if (IsIncompleteNumberText(text, format))
            return System.Windows.Data.Binding.DoNothing;

        return T.TryParse(text, NumberStyles.Number, format, out var parsed) ? parsed : System.Windows.Data.Binding.DoNothing;
    }
}
