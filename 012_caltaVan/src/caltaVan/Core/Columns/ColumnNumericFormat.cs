/*
 * Reads, classifies and writes numeric column format strings in two shapes: standard .NET codes
 * such as N2 or P, and custom sectioned patterns of positive;negative;zero. Parse turns a string
 * into a ColumnNumericFormatSpec of decimals, style, zero display and percent flags, Build turns a
 * spec back into a custom pattern, and WithDecimalDigits changes only the decimal count of an
 * existing string. CanCustomize gates which columns and formats these helpers accept.
 */
using System;
using System.Text.RegularExpressions;

namespace caltaVan.Core.Columns;

/// <summary>
/// Pure helpers for WinForms-compatible <see cref="Column.Format"/> strings.
/// Classifies, parses and builds standard .NET and custom numeric format strings and changes
/// their decimal count.
/// </summary>
public static class ColumnNumericFormat
{
    /// <summary>
    /// Bounds applied by Build and WithDecimalDigits to every requested count.
    /// </summary>
    public const int MinDecimalDigits = 0;
    public const int MaxDecimalDigits = 6;

    /// <summary>
    /// Sections run positive;negative;zero; a third section of '' makes zero print empty, and -
    /// prints a dash.
    /// </summary>
    public const string Number0 = "#,##0;-#,##0";
    public const string Number2 = "#,##0.00;-#,##0.00";
    public const string Number3 = "#,##0.000;-#,##0.000";
    public const string Number4 = "#,##0.0000;-#,##0.0000";
    public const string Number0Blank = "#,##0;-#,##0;''";
    public const string Number2Blank = "#,##0.00;-#,##0.00;''";
    public const string Number3Blank = "#,##0.000;-#,##0.000;''";
    public const string Number4Blank = "#,##0.0000;-#,##0.0000;''";
    public const string Change2 = "+#,##0.00;-#,##0.00";
    public const string Change3 = "+#,##0.000;-#,##0.000";
    public const string Change2Blank = "+#,##0.00;-#,##0.00;''";
    public const string Change2Dash = "+#,##0.00;-#,##0.00;-";
    public const string Change3Blank = "+#,##0.000;-#,##0.000;''";
    public const string Money2 = "#,##0.00;(#,##0.00)";
    public const string Money3 = "#,##0.000;(#,##0.000)";
    public const string Money2Blank = "#,##0.00;(#,##0.00);''";
    public const string Money3Blank = "#,##0.000;(#,##0.000);''";
    public const string Money2Dash = "#,##0.00;(#,##0.00);-";
    public const string Percent2 = @"#,##0.00\%;-#,##0.00\%";
    public const string ChangePercent2 = @"+#,##0.00\%;-#,##0.00\%";
    public const string Price = "#,##0.000;-#,##0.000";
    public const string PriceBlank = "#,##0.000;-#,##0.000;''";
    public const string Integer = "#,##0;-#,##0";
    public const string Time = "HH:mm:ss";

    /// <summary>
    /// Matches a whole standard format code with an optional digit count, for example N2, F or p4.
    /// </summary>
    private static readonly Regex StandardFormatRegex = new(@"^(?<type>[NnFfPpCc])(?<digits>\d+)?$", RegexOptions.Compiled);
    /// <summary>
    /// Finds the first unescaped decimal point and its run of 0 or # placeholders; in "#,##0.00"
    /// the digits group is "00".
    /// </summary>
    private static readonly Regex CustomDecimalRegex = new(@"(?<!\\)\.(?<digits>[0#]+)", RegexOptions.Compiled);
    /// <summary>
    /// Characters removed by IsExplicitZeroNumber; whatever is left means the section holds other
    /// text.
    /// </summary>
    private static readonly Regex NonPlaceholderRegex = new(@"[\\#0.,%\s']", RegexOptions.Compiled);

    /// <summary>Builds a standard-style format string from the given decimal count and zero display.</summary>
    public static string Standard(int decimalDigits, ColumnZeroDisplay zeroDisplay = ColumnZeroDisplay.Number,
        string customZeroText = "")
        => Build(new ColumnNumericFormatSpec(decimalDigits, ColumnNumericStyle.Standard, zeroDisplay, customZeroText, false));

    public static string ChangeFormat(int decimalDigits, ColumnZeroDisplay zeroDisplay = ColumnZeroDisplay.Number,
        string customZeroText = "")
        => Build(new ColumnNumericFormatSpec(decimalDigits, ColumnNumericStyle.Change, zeroDisplay, customZeroText, false));

    public static string Money(int decimalDigits, ColumnZeroDisplay zeroDisplay = ColumnZeroDisplay.Number,
        string customZeroText = "")
        => Build(new ColumnNumericFormatSpec(decimalDigits, ColumnNumericStyle.Money, zeroDisplay, customZeroText, false));

    public static bool CanCustomize(Column column)
    {
        if (column == null) return false;
        // Date and time columns are never customized.
        if (column.Type is ColumnType.DateTime or ColumnType.Time or ColumnType.TakenTime) return false;

        // A set format decides alone, so a Double column with a date pattern is rejected.
        if (!string.IsNullOrWhiteSpace(column.Format))
            return CanCustomize(column.Format);

        // Without a format only numeric columns qualify.
        return column.Type is ColumnType.Int or ColumnType.Double;
    }

    public static bool CanCustomize(string format)
    {
        // Date patterns are ruled out first because one such as "HH:mm:ss.000" holds a 0 and would
        // otherwise pass LooksCustomNumeric.
        if (string.IsNullOrWhiteSpace(format) || IsDateTimeFormat(format))
            return false;
        return IsStandardNumeric(format) || LooksCustomNumeric(format);
    }

    /// <summary>Decimal count from <c>N0</c> or from fraction placeholders in the first section.</summary>
    public static int GetDecimalDigits(string format)
    {
        if (string.IsNullOrEmpty(format))
            return 0;

        var std = StandardFormatRegex.Match(format);
        if (std.Success)
            return std.Groups["digits"].Success && int.TryParse(std.Groups["digits"].Value, out var d)
                ? d
                : 2;

        // Only the positive section is read: "#,##0.000;(#,##0.00)" gives 3.
        var firstSection = format.Split(';')[0];
        var m = CustomDecimalRegex.Match(firstSection);
        return m.Success ? m.Groups["digits"].Length : 0;
    }

    /// <summary>Parses a format string into its palette parts (for dialog display).</summary>
    public static ColumnNumericFormatSpec Parse(string format)
    {
        var decimals = GetDecimalDigits(format);
        if (string.IsNullOrEmpty(format))
            return new ColumnNumericFormatSpec(decimals, ColumnNumericStyle.Standard, ColumnZeroDisplay.Number, "", false);

        var std = StandardFormatRegex.Match(format);
        if (std.Success)
        {
            // Standard codes always parse as Standard style with a numeric zero; only P sets both
            // percent flags.
            var type = char.ToUpperInvariant(std.Groups["type"].Value[0]);
            return new ColumnNumericFormatSpec(decimals, ColumnNumericStyle.Standard, ColumnZeroDisplay.Number, "", type == 'P', type == 'P');
        }

        // A '%' anywhere in the string, including the escaped "\%" that Build writes, marks the
        // format as percent; an unescaped one also scales the value by 100.
        var isPercent = format.Contains('%');
        var isScaledPercent = format.Replace(@"\%", "").Contains('%');
        var sections = format.Split(';');
        var positive = sections[0].TrimStart();

        // Money wins when the negative section holds a parenthesis, then Change when the positive
        // section starts with +, so "+#,##0.00;-#,##0.00" is Change.
        var style = sections.Length > 1 && sections[1].Contains('(')
            ? ColumnNumericStyle.Money
            : positive.StartsWith('+')
                ? ColumnNumericStyle.Change
                : ColumnNumericStyle.Standard;

        var zeroDisplay = ColumnZeroDisplay.Number;
        var customZeroText = "";
        if (sections.Length >= 3)
        {
            var zero = sections[2];
            var literal = UnquoteLiteral(zero);
            // A quoted empty section '' or a bare # means Blank, a dash of any of the three widths
            // means Dash, a section of only placeholders like 0.00 keeps Number, and any other
            // text such as 'n/a' becomes Custom with the quotes removed.
            if (string.IsNullOrEmpty(literal) || literal == "#")
            {
                zeroDisplay = ColumnZeroDisplay.Blank;
            }
            else if (literal == "-" || literal == "—" || literal == "–")
            {
                zeroDisplay = ColumnZeroDisplay.Dash;
            }
            else if (!IsExplicitZeroNumber(zero))
            {
                zeroDisplay = ColumnZeroDisplay.Custom;
                customZeroText = literal;
            }
        }

        return new ColumnNumericFormatSpec(decimals, style, zeroDisplay, customZeroText, isPercent, isScaledPercent);
    }

    /// <summary>Builds a two-section format string, with a third section for the zero display when needed.</summary>
    public static string Build(ColumnNumericFormatSpec spec)
    {
        // Out-of-range counts are clamped, so 9 decimals produce six zeros and -1 produces none.
        var decimals = Math.Clamp(spec.DecimalDigits, MinDecimalDigits, MaxDecimalDigits);
        var number = decimals == 0 ? "#,##0" : "#,##0." + new string('0', decimals);
        if (spec.IsPercent)
            number += spec.IsScaledPercent ? "%" : @"\%";

        var positive = spec.Style == ColumnNumericStyle.Change ? "+" + number : number;
        var negative = spec.Style == ColumnNumericStyle.Money ? "(" + number + ")" : "-" + number;
        var twoSections = positive + ";" + negative;

        // Example: 2 decimals, Money style and Blank zero give "#,##0.00;(#,##0.00);''", while a
        // Number zero leaves the string at two sections.
        var third = spec.ZeroDisplay switch
        {
            ColumnZeroDisplay.Dash => ";-",
            ColumnZeroDisplay.Blank => ";''",
            ColumnZeroDisplay.Custom => ";" + QuoteLiteral(spec.CustomZeroText),
            _ => ""
        };
        return twoSections + third;
    }

    /// <summary>
    /// Applies a decimal count to a standard or custom numeric format string; an empty format
    /// yields a plain placeholder format.
    /// </summary>
    public static string WithDecimalDigits(string format, int decimals)
    {
        decimals = Math.Clamp(decimals, MinDecimalDigits, MaxDecimalDigits);
        if (string.IsNullOrEmpty(format))
            return BuildPlaceholderFormat(decimals);

        var std = StandardFormatRegex.Match(format);
        if (std.Success)
            return std.Groups["type"].Value + decimals.ToString();

        var sections = format.Split(';');
        for (var i = 0; i < sections.Length; i++)
        {
            // A blank zero section is normalized to "''" and kept free of digits. A dash or custom
            // text zero section is kept as is; every other section is rewritten.
            if (i == 2 && (string.IsNullOrEmpty(sections[i]) || sections[i] == "''" || sections[i] == "#"))
                sections[i] = "''";
            else if (i != 2 || IsExplicitZeroNumber(sections[i]))
                sections[i] = RewriteCustomSection(sections[i], decimals);
        }
        // Example: "#,##0.00;(#,##0.00);-" with 3 becomes "#,##0.000;(#,##0.000);-".
        return string.Join(";", sections);
    }

    public static string ApplyDecimalDigits(Column column, int decimals)
    {
        ArgumentNullException.ThrowIfNull(column);
        // A non-empty DefaultFormat is used as the base in preference to Format.
        var source = string.IsNullOrEmpty(column.DefaultFormat) ? column.Format : column.DefaultFormat;
        return WithDecimalDigits(source, decimals);
    }

    private static bool IsStandardNumeric(string format) => StandardFormatRegex.IsMatch(format);

    /// <summary>True when the format holds any digit placeholder.</summary>
    private static bool LooksCustomNumeric(string format) => format.IndexOfAny(new[] { '0', '#' }) >= 0;

    /// <summary>
    /// A plain substring test, so any format holding HH, mm, ss, yyyy or ddd counts as a date or
    /// time.
    /// </summary>
    private static bool IsDateTimeFormat(string format)
        => format.Contains("HH", StringComparison.Ordinal)
           || format.Contains("mm", StringComparison.Ordinal)
           || format.Contains("ss", StringComparison.Ordinal)
           || format.Contains("yyyy", StringComparison.Ordinal)
           || format.Contains("ddd", StringComparison.Ordinal);

    private static string RewriteCustomSection(string section, int decimals)
    {
        var m = CustomDecimalRegex.Match(section);
        if (m.Success)
        {
            // With an existing fraction, 0 decimals drop the point and its placeholders
            // ("#,##0.00" becomes "#,##0"); otherwise the run is replaced by that many zeros.
            if (decimals == 0)
                return section.Remove(m.Index, m.Length);
            return section[..m.Index] + "." + new string('0', decimals) + section[(m.Index + m.Length)..];
        }

        if (decimals == 0)
            return section;
        // Without a fraction, the zeros go right after the last placeholder, so "#,##0\%" with 2
        // becomes "#,##0.00\%"; a section with no placeholder gets them appended.
        var lastPlaceholder = section.LastIndexOfAny(new[] { '0', '#' });
        var insert = "." + new string('0', decimals);
        return lastPlaceholder < 0 ? section + insert : section.Insert(lastPlaceholder + 1, insert);
    }

    private static string BuildPlaceholderFormat(int decimals)
        => decimals == 0 ? "#,##0" : "#,##0." + new string('0', decimals);

    /// <summary>True when the section holds a '0' and nothing but placeholders, separators and quotes.</summary>
    private static bool IsExplicitZeroNumber(string section)
    {
        // Requiring a 0 keeps sections like '' or # from counting as numbers.
        if (!section.Contains('0'))
            return false;
        return NonPlaceholderRegex.Replace(section, "").Length == 0;
    }

    private static string QuoteLiteral(string text)
    {
        if (string.IsNullOrEmpty(text))
            return "''";
        // A single dash stays unquoted to match what Build writes for Dash, and embedded quotes
        // are doubled: it's becomes 'it''s'.
        if (text == "-")
            return "-";
        return "'" + text.Replace("'", "''", StringComparison.Ordinal) + "'";
    }

    private static string UnquoteLiteral(string section)
    {
        var trimmed = section.Trim();
        // Only a section that both starts and ends with a quote is unwrapped, with doubled quotes
        // collapsed back to one.
        if (trimmed.Length >= 2 && trimmed[0] == '\'' && trimmed[^1] == '\'')
            return trimmed[1..^1].Replace("''", "'", StringComparison.Ordinal);
        return trimmed;
    }
}
