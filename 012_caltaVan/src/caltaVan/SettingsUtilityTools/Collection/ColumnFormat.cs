using System.Globalization;

namespace caltaVan.SettingsUtilityTools.Collection;

/// <summary>
/// A grid column's number format as the legacy portfolio window saves it in its column format
/// table: the number format and the format string.
/// </summary>
public class ColumnFormat
{
    public ColumnFormat(NumberFormatInfo numberFormat, string format)
    {
        NumberFormat = numberFormat;
        Format = format;
    }

    public NumberFormatInfo NumberFormat { get; }

    public string Format { get; }
}
