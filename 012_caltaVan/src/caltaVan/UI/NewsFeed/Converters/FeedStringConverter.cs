/*
 * Converts between feed codes and short display labels in WPF bindings. Both directions share one
 * self-inverse mapping.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace caltaVan.UI.NewsFeed.Converters;

public class FeedStringConverter : IValueConverter
{
    public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture) => value is string s ? Map(s) : null;

    public object? ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo? culture) => value is string s ? Map(s) : null;

    /// <summary>
    /// Each pair maps both ways, so "BZ_WIRE" becomes "Wire" and "Wire" becomes "BZ_WIRE". Unknown
    /// strings pass through unchanged, and non-string values become null.
    /// </summary>
    private static string Map(string value) => value switch
    {
        "BZ_PR" => "Press",
        "Press" => "BZ_PR",
        "BZ_SEC" => "SEC",
        "SEC" => "BZ_SEC",
        "BZ_WIRE" => "Wire",
        "Wire" => "BZ_WIRE",
        _ => value,
    };
}
