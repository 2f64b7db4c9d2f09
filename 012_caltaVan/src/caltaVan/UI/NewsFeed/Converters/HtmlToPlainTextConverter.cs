using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Data;
using HtmlAgilityPack;

namespace caltaVan.UI.NewsFeed.Converters;

public sealed class HtmlToPlainTextConverter : IValueConverter
{
    public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
    {
        // Null, non-string and blank input give an empty string, never null, so the bound text
        // never shows null.
        if (value is not string html || string.IsNullOrWhiteSpace(html))
        {
            return string.Empty;
        }

        return ToPlainText(html);
    }

    public object? ConvertBack(
        object? value,
        Type? targetType,
        object? parameter,
        CultureInfo? culture
    )
    {
        throw new NotSupportedException();
    }

    public static string ToPlainText(string html)
    {
        var doc = new HtmlDocument();
        doc.LoadHtml(html);

        // InnerText still carries entities and raw line breaks. For example, "a&amp;b\n  c"
        // becomes "a&b c" after the next two steps.
        var text = doc.DocumentNode.InnerText ?? string.Empty;

        // decode entities, normalize whitespace
        text = HtmlEntity.DeEntitize(text);
        // This must run after DeEntitize so that decoded spaces are also collapsed.
        text = Regex.Replace(text, @"\s+", " ").Trim();

        return text;
    }
}
