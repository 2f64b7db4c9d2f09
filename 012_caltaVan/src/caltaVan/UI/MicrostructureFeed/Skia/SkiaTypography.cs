using System;
using System.IO;
using System.Windows;
using SkiaSharp;

namespace caltaVan.UI.MicrostructureFeed.Skia;

/// <summary>
/// Provides the shared Skia typography so the Skia renderers all use the
/// same typeface.
/// </summary>
internal static
    class SkiaTypography
{
    /// <summary>
    /// Lazily loaded with no lock, so concurrent first calls may each load a typeface and the last
    /// one is kept.
    /// </summary>
    private static SKTypeface
        _baselGroteskBook;

    /// <summary>
    /// Loads the shared BaselGrotesk Book typeface from the application
    /// resource URI; explicit loading keeps renderers independent of platform
    /// font lookup order. Without the resource, the system typeface of that name.
    /// </summary>
    public static SKTypeface
        BaselGroteskBook =>
        _baselGroteskBook ??=
            LoadBaselGroteskBook();

    private static SKTypeface
        LoadBaselGroteskBook()
    {
        // The URI comes from an application resource key, so this requires Application.Current
        // with that resource defined; if the key is missing, FindResource throws.
        System
                .Uri
            globUri =
                new System.Uri((string)System.Windows.Application.Current.FindResource("Font.BaselGrotesk.Book.GlyphFile"),
                    System.UriKind
                        .Absolute);
        Stream found;
        try
        {
            found = Application.GetResourceStream(globUri)?.Stream;
        }
        catch (IOException)
        {
            found = null;
        }
        using Stream resourceStream = found;
        // The font ships in no part: the system typeface of that name is taken instead, as the
        // chart's Skia cache does.
        if (resourceStream ==
            null)
        {
            BaseUtils.Logging.Log("SkiaTypography", $"Missing font resource: {globUri}");
            return SKTypeface.FromFamilyName("BaselGroteskBook");
        }

        SKTypeface typeface =
            SKTypeface
                .FromStream(
                    resourceStream);
        // An unparsable font throws, and since _baselGroteskBook stays null, every later access
        // retries the load.
        return typeface ?? throw
            new InvalidOperationException(
                $"Failed to load SKTypeface from {globUri}");
    }
}
