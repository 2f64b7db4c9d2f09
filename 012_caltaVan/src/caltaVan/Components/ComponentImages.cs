/*
 * Reads toolbar and notification images as PNG resources of the Trader.Common assembly and caches
 * each result by name, case-insensitively. A missing name or one that fails to load is cached as
 * null too, so later lookups return the first result without reading again.
 */
using System;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace caltaVan.Components;

/// <summary>
/// The toolbar and notification images, read once by name (such as "Light.Trade") from the
/// assembly's Images folder; null for a name with no image.
/// </summary>
public static class ComponentImages
{
    private static readonly ConcurrentDictionary<string, ImageSource> Cache = new(StringComparer.OrdinalIgnoreCase);

    public static ImageSource LoadLarge(ComponentInfo info) => LoadImageSource(info?.LargeImageName);

    public static ImageSource LoadSmall(ComponentInfo info) => LoadImageSource(info?.SmallImageName);

    public static ImageSource LoadImageSource(string key)
    {
        if (string.IsNullOrWhiteSpace(key))
            return null;

        // A static lambda captures nothing; it gets the name only through its parameter.
        return Cache.GetOrAdd(key, static name =>
        {
            try
            {
                var uri = new Uri($"pack://application:,,,/Trader.Common;component/Images/{name}.png", UriKind.Absolute);
                if (Application.GetResourceStream(uri) is not { } resource)
                    return null;

                using var stream = resource.Stream;
                var image = new BitmapImage();
                image.BeginInit();
                // OnLoad decodes the whole stream inside EndInit, so disposing the stream
                // afterwards is allowed.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
                // Frozen, the cached image can be used from any thread.
                image.Freeze();
                return image;
            }
            catch (Exception e) when (e is System.IO.IOException or UriFormatException or NotSupportedException or InvalidOperationException)
            {
                // Only these four exception types become null; any other propagates.
                return null;
            }
        });
    }
}
