/*
 * Turns an int into a bool that is true only when the int equals the number given as
 * ConverterParameter. When the bool becomes true, it writes that number back.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace caltaVan.Converters;

/// <summary>
/// Converts an int value to bool by comparing against a converter parameter.
/// </summary>
public sealed class IntEqualityConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is not int number || !TryParseParameter(parameter, out var compareValue))
            return false;

        return number == compareValue;
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // A false value, or a parameter that is not a number, returns Binding.DoNothing so the
        // source keeps its value. With parameter "2", a true value writes 2.
        if (value is bool and true && TryParseParameter(parameter, out var compareValue))
            return compareValue;

        return System.Windows.Data.Binding.DoNothing;
    }

    private static bool TryParseParameter(object? parameter, out int compareValue)
    {
        compareValue = 0;
        if (parameter == null)
            return false;

        // Any parameter type works, as long as its ToString text parses as an int.
        return int.TryParse(parameter.ToString(), out compareValue);
    }
}
