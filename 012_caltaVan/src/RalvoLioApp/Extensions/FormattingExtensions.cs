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

    /// <summary>
    /// Counts shortened from a thousand up, with two decimals and K, M, B or T after them
    /// (1,500 gives 1.50K, 2,345,678 gives 2.35M); below a thousand the whole number.
    /// </summary>
    public static string ToFormattedStringWithMetricSystemSuffix(this long value, IFormatProvider provider) =>
        WithSuffix(value, 1_000m, provider);

    public static string ToFormattedStringWithMetricSystemSuffix(this int value, IFormatProvider provider) =>
        WithSuffix(value, 1_000m, provider);

    /// <summary>
    /// As ToFormattedStringWithMetricSystemSuffix, but shortened only from a million up (999,999
    /// stays whole; 394,328,000,000 gives 394.33B).
    /// </summary>
    public static string ToFormattedStringWithMetricSystemSuffixFromMillion(this long value, IFormatProvider provider) =>
        WithSuffix(value, 1_000_000m, provider);

    /// <summary>
    /// A value that is already a percentage, with two decimals and a percent sign (61.5 gives
    /// 61.50%).
    /// </summary>
    public static string ToPercentageString(this decimal value) =>
        value.ToString("N2", System.Globalization.CultureInfo.InvariantCulture) + "%";

    /// <summary>
    /// A ratio shown as a percentage with two decimals (0.25 gives 25.00%).
    /// </summary>
    public static string ToFormattedPercentageValue(this decimal ratio) =>
        (ratio * 100m).ToString("N2", System.Globalization.CultureInfo.InvariantCulture) + "%";

    private static string WithSuffix(decimal value, decimal threshold, IFormatProvider provider)
    {
        var size = Math.Abs(value);
        if (size < threshold)
            return value.ToString("N0", provider);

        var (divisor, suffix) = size >= 1_000_000_000_000m ? (1_000_000_000_000m, "T")
            : size >= 1_000_000_000m ? (1_000_000_000m, "B")
            : size >= 1_000_000m ? (1_000_000m, "M")
            : (1_000m, "K");
        return (value / divisor).ToString("N2", provider) + suffix;
    }
}
