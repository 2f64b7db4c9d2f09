/*
 * Pass-through converter for NumberBox: Convert hands Value to the TextBox unchanged, leaving
 * display formatting to the binding. It holds the FallBack value that NumberBox keeps in step with
 * FallBackValue, and a check for half-typed text.
 */
using System;
using System.Globalization;
using System.Numerics;
using System.Windows.Data;

namespace caltaVan.Controls;

public partial class NumberBoxValueConverter<T> : IValueConverter where T : INumber<T>, IMinMaxValue<T>, IMultiplyOperators<T, T, T>
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value;
    }

    /// <summary>
    /// True while the user is mid-entry (bare sign, bare decimal separator, or trailing decimal separator).
    /// </summary>
    internal static bool IsIncompleteNumberText(string s, NumberFormatInfo format)
    {
        string decSep = format.NumberDecimalSeparator;
        string negSign = format.NegativeSign;
        // With "-" and ".", the texts "-", ".", "-." and "12." count as incomplete, while "12.5"
        // does not.
        if (s == negSign || s == decSep || s == negSign + decSep)
        {
            return true;
        }

        return !string.IsNullOrEmpty(decSep) && s.EndsWith(decSep, StringComparison.Ordinal);
    }

    public INumber<T>? FallBack { get; set; }
}
