/*
 * Turns large numbers into short K/M/B text and back, and rewrites numeric literals inside filter
 * expression strings in both directions. The number overloads, the humanize pass over filters and
 * FormatAutoFilterValue all end in ToFinanceHuman. TryParseFinanceHuman does the reverse and is
 * what ExpandHumanizedLiteralsInFilter applies to each quoted literal.
 * HumanizeNumericLiteralsInFilter writes invariant-culture text such as '20M' for display, and
 * ExpandHumanizedLiteralsInFilter reads it back as 20000000L. The four regexes are static,
 * compiled once and shared by every call.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace caltaVan.Converters;

public static class NumberHumanizerConverter
{
    /// <summary>
    /// int and long default to format "0", so the fraction is rounded away: 1_234_000 gives "1M",
    /// not "1.2M".
    /// </summary>
    public static string ToFinanceHuman(int value, string format = "0") =>
        ToFinanceHuman((decimal)value, format);

    public static string ToFinanceHuman(long value, string format = "0") =>
        ToFinanceHuman((decimal)value, format);

    /// <summary>
    /// float values from FormatAutoFilterValue also land here, since float converts implicitly to
    /// double but not to decimal.
    /// </summary>
    public static string ToFinanceHuman(double value, string format = "0.#") =>
        ToFinanceHuman((decimal)value, format);

    /// <summary>
    /// Only positive values are shortened, so negatives print plainly in the format; 1_500_000
    /// with "0.#" gives "1.5M", 2.5 with "0.##" gives "2.5". The formats use the current culture
    /// unless a provider is given.
    /// </summary>
    public static string ToFinanceHuman(decimal value, string format = "0.#", IFormatProvider? provider = null) =>
        value >= 1_000_000m
            ? value >= 1_000_000_000m
                ? (value / 1_000_000_000m).ToString(format, provider) + "B"
                : (value / 1_000_000m).ToString(format, provider) + "M"
            : value >= 1_000m
                ? (value / 1_000m).ToString(format, provider) + "K"
                : value.ToString(format, provider);

    /// <summary>
    /// Accepts only a number followed by a suffix, such as "1.5M" or "2 thousand". A plain "1500"
    /// fails the pattern and returns false with value 0. The number is read in the invariant
    /// culture, so the decimal separator must be a dot.
    /// </summary>
    public static bool TryParseFinanceHuman(string text, out decimal value)
    {
        value = 0m;

        if (string.IsNullOrWhiteSpace(text))
            return false;

        var trimmed = text.Trim();
        var match = FinanceHumanRegex.Match(trimmed);
        if (!match.Success || !decimal.TryParse(match.Groups["num"].Value, NumberStyles.Number, CultureInfo.InvariantCulture, out var number))
            return false;

        // The pattern ignores case, so the suffix is lowered before the switch. For example,
        // "1.5M" gives 1.5 × 1_000_000 = 1_500_000.
        var multiplier = match.Groups["suffix"].Value.ToLowerInvariant() switch
        {
            "k" or "thousand" => 1000m,
            "m" or "million" => 1_000_000m,
            "b" or "billion" => 1_000_000_000m,
            _ => 1m
        };

        value = number * multiplier;
        return true;
    }

    /// <summary>
    /// Replaces each single-quoted literal that parses as a humanized number with its plain value
    /// and drops the quotes. Quoted text that does not parse, such as 'abc' or '20000', is left as
    /// written.
    /// </summary>
    public static string ExpandHumanizedLiteralsInFilter(string filter)
    {
        if (string.IsNullOrEmpty(filter))
            return filter ?? string.Empty;

        return HumanizedFilterLiteralRegex.Replace(filter, match =>
        {
            var inner = match.Groups["inner"].Value;
            if (!TryParseFinanceHuman(inner, out var value))
                return match.Value;

            // Whole values within long range become a literal with an L suffix, so '2.5K' becomes
            // 2500L. Fractional values stay as decimal text, so '1.2345K' becomes 1234.5.
            if (value == decimal.Truncate(value)

                && value <= long.MaxValue
                && value >= long.MinValue)
            {
                return ((long)value).ToString(CultureInfo.InvariantCulture) + "L";
            }

            return value.ToString(CultureInfo.InvariantCulture);
        });
    }

    /// <summary>
    /// This reverses the expansion for display, in the invariant culture the expansion reads and
    /// with every digit kept, so 1234 shows as '1.234K' and expands back to 1234.
    /// Quoted digits run first, then bare literals; the lookarounds on the second pattern skip
    /// digits next to quotes, letters or dots, so numbers already quoted are not handled twice.
    /// </summary>
    public static string HumanizeNumericLiteralsInFilter(string filter)
    {
        if (string.IsNullOrEmpty(filter))
            return filter ?? string.Empty;

        // '20000', can_sell == '40000'
        var quoted = QuotedNumericLiteralRegex.Replace(filter, match =>
        {
            // Values under 1000 keep their original text, quotes included. Larger values are
            // shortened with up to nine decimals so no digit is lost; for example, '20000' becomes
            // '20K'.
            if (!decimal.TryParse(match.Groups["num"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value)
                || Math.Abs(value) < 1_000m)
            {
                return match.Value;
            }

            return "'" + ToFinanceHuman(value, "0.#########", CultureInfo.InvariantCulture) + "'";
        });

        // 160L, 20000000L, can_sell == 200000000
        return NumericFilterLiteralRegex.Replace(quoted, match =>
        {
            // Any L, M, D or F suffix is part of the match and is dropped, and the result is
            // quoted. So 20000000L becomes '20M', while 160L stays as it is.
            if (!decimal.TryParse(match.Groups["num"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value)
                || Math.Abs(value) < 1_000m)
            {
                return match.Value;
            }

            return "'" + ToFinanceHuman(value, "0.#########", CultureInfo.InvariantCulture) + "'";
        });
    }

    public static object? FormatAutoFilterValue(object? value)
    {
        switch (value)
        {
            case null:
                return null;
            case string s:
                if (TryParseFinanceHuman(s, out _))
                    return s;
                // Numeric strings of 1000 or more are shortened with the default "0.#" in the
                // current culture, so "1500" becomes "1.5K" where the separator is a dot. Any
                // other string is returned as typed.
                return decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out var dec)
                    && Math.Abs(dec) >= 1_000m
                    ? ToFinanceHuman(dec)
                    : s;
            case long l:
                return Math.Abs(l) >= 1_000L ? ToFinanceHuman(l) : l.ToString(CultureInfo.InvariantCulture);
            case int i:
                return Math.Abs(i) >= 1_000 ? ToFinanceHuman(i) : i.ToString(CultureInfo.InvariantCulture);
            case decimal dm:
                return Math.Abs(dm) >= 1_000m ? ToFinanceHuman(dm) : dm.ToString(CultureInfo.InvariantCulture);
            case double dbl:
                return Math.Abs(dbl) >= 1_000 ? ToFinanceHuman(dbl) : dbl.ToString(CultureInfo.InvariantCulture);
            case float fl:
                return Math.Abs(fl) >= 1_000f ? ToFinanceHuman(fl) : fl.ToString(CultureInfo.InvariantCulture);
            default:
                return value;
        }
    }

    private static readonly Regex HumanizedFilterLiteralRegex = new(
        "'(?<inner>[^']*)'",
        RegexOptions.Compiled | RegexOptions.CultureInvariant);

    /// <summary>
    /// The suffix group is required, so text without K, M, B or their words never matches.
    /// </summary>
    private static readonly Regex FinanceHumanRegex = new(
        "^(?<num>[+-]?\\d+(?:\\.\\d+)?)\\s*(?<suffix>k|m|b|thousand|million|billion)$",
        RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

    private static readonly Regex QuotedNumericLiteralRegex = new(
        "'(?<num>\\d+)'",
        RegexOptions.Compiled | RegexOptions.CultureInvariant);

    /// <summary>
    /// The lookarounds reject digits that touch word characters, dots or quotes, so digits inside
    /// identifiers, decimals and quoted values are skipped.
    /// </summary>
    private static readonly Regex NumericFilterLiteralRegex = new(
        @"(?<![\w.'])(?<num>\d+)(?<suffix>[LlMmDdFf])?(?![\w.'])",
        RegexOptions.Compiled | RegexOptions.CultureInvariant);
}
