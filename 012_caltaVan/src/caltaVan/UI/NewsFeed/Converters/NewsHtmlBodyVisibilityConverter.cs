using System;
using System.Windows;
using MultiBinding = System.Windows.Data.IMultiValueConverter;

namespace caltaVan.UI.NewsFeed.Converters;

public sealed class NewsHtmlBodyVisibilityConverter : MultiBinding
{
    public object Convert(
        object?[] values,
        Type? targetType,
        object? parameter,
        System.Globalization.CultureInfo culture
    )
    {
        // Fewer than two bound values hides the body instead of throwing on indexing.
        if (values.Length < 2)
        {
            return Visibility.Collapsed;
        }

        // StoryBody string (may be empty)
        var storyBody = values[0] as string;

        // BodyType string (may be empty/null)
        var bodyType = values[1] as string;

        // If there's no body at all, hide.
        if (string.IsNullOrWhiteSpace(storyBody))
        {
            return Visibility.Collapsed;
        }

        // If bodyType says JSON, don't show HTML tab.
        if (IsJsonBodyType(bodyType))
        {
            return Visibility.Collapsed;
        }

        // Otherwise treat as renderable HTML.
        return Visibility.Visible;
    }

    public object?[] ConvertBack(
        object? value,
        Type?[] targetTypes,
        object? parameter,
        System.Globalization.CultureInfo culture
    )
    {
        throw new NotSupportedException();
    }

    private static bool IsJsonBodyType(string? bodyType)
    {
        if (string.IsNullOrWhiteSpace(bodyType))
        {
            return false;
        }

        // The check ignores case and surrounding spaces, so " Application/JSON " counts as JSON.
        // Content types with parameters, such as "application/json; charset=utf-8", do not match.
        var normalized = bodyType.Trim().ToLowerInvariant();

        return normalized is "json" or "application/json" or "text/json";
    }
}
