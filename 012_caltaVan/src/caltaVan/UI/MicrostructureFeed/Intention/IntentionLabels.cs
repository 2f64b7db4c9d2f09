/*
 * Converts a row's Raw number to display text chosen by its Format key, either from a row object
 * or from a multi-binding of the two values. Both converters share FormatRaw, so the same key
 * gives the same text; neither converts back.
 */
namespace caltaVan.UI.MicrostructureFeed.Intention;

using System;
using System.Globalization;
using System.Windows.Data;

/// <summary>
/// Formats a row's Raw value according to its Format
/// (score, confidence, slope, volume, count, or signed by default).
/// </summary>
public sealed class IntentionRawValueConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        double raw;
        string format;
        switch (value)
        {
            // Any other value, including null, formats as 0 with the default pattern, giving
            // "0.000".
            case IntentionRowVm row:
                (raw, format) = (row.Raw, row.Format);
                break;
            case IntentionFeatureRow row:
                (raw, format) = (row.Raw, row.Format);
                break;
            case caltaVan.UI.MicrostructureFeed.Flow.FlowRowVm row:
                (raw, format) = (row.Raw, row.Format);
                break;
            default:
                (raw, format) = (0d, "");
                break;
        }

        return FormatRaw(raw, format);
    }

    /// <summary>
    /// Examples: score 12.345 gives "+12.3" and 0 gives "0"; confidence 0.756 gives "76%"; volume
    /// 12345.6 gives "12,346". An unknown or empty key uses three signed decimals.
    /// </summary>
    internal static string FormatRaw(double raw, string format) => format switch
    {
        "score" => raw.ToString("+0.0;-0.0;0", CultureInfo.InvariantCulture),
        "confidence" => (raw * 100.0).ToString("F0", CultureInfo.InvariantCulture) + "%",
        "slope" => raw.ToString("+0.00;-0.00;0.00", CultureInfo.InvariantCulture),
        "volume" => raw.ToString("N0", CultureInfo.InvariantCulture),
        "count" => raw.ToString("N0", CultureInfo.InvariantCulture),
        _ => raw.ToString("+0.000;-0.000;0.000", CultureInfo.InvariantCulture),
    };

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotSupportedException();

}

/// <summary>
/// MultiBinding raw-value converter: formats Raw + Format together.
/// </summary>
public sealed class IntentionRawValueMultiConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // Fewer than two values, or an unset Raw, give empty text. A null Raw counts as 0, and a
        // null Format uses the default pattern.
        if (values.Length < 2)
            return string.Empty;

        if (values[0] == System.Windows.DependencyProperty.UnsetValue)
            return string.Empty;
        // A string Raw is parsed using the binding culture's separators.
        double raw = values[0] == null ? 0d : System.Convert.ToDouble(values[0], culture);
        string format = values[1]?.ToString() ?? string.Empty;
        return IntentionRawValueConverter.FormatRaw(raw, format);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        => throw new NotSupportedException();
}
