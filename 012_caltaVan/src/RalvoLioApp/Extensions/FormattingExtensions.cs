using System;

namespace RalvoLioApp.Extensions;

/// <summary>
/// Text of the quote fields in the symbol header: two decimals for prices and changes, and large
/// volumes shortened with a metric suffix from a million up. A missing value shows the placeholder.
/// </summary>
public static class FormattingExtensions
{
    public const string NoDisplayValuePresentation = "--";

    public static string ToFormattedStringWithDecimals(this decimal? value, IFormatProvider provider) =>
        value?.ToString("N2", provider) ?? NoDisplayValuePresentation;

    /// <summary>
    /// Below a million the whole number is shown (999,999); from a million up it is divided down and
    /// rounded to a whole number with M, B or T after it (1,500,000 gives 2M).
    /// </summary>
    public static string ToFormattedStringWithMetricSystemSuffixFromMillionWithoutDecimal(this decimal value, IFormatProvider provider)
    {
        var size = Math.Abs(value);
        var (divisor, suffix) = size >= 1_000_000_000_000m ? (1_000_000_000_000m, "T")
            : size >= 1_000_000_000m ? (1_000_000_000m, "B")
            : size >= 1_000_000m ? (1_000_000m, "M")
            : (1m, string.Empty);
        return (value / divisor).ToString("N0", provider) + suffix;
    }
}
