using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SharpVectors.Converters;
using SharpVectors.Renderers.Wpf;
using SkiaSharp;

namespace caltaVan.UI.MicrostructureFeed.Skia;

/// <summary>
/// Rasterizes the feed event icon once per
/// <see cref="FeedEventType"/> and caches an immutable BGRA8888 bitmap at
/// the reference raster size.
///
/// <para>
/// Pipeline per type: SVG document -> SharpVectors
/// (<see cref="FileSvgReader"/>) -> frozen <see cref="DrawingImage"/> -> 64 px
/// <see cref="RenderTargetBitmap"/> -> BGRA copy -> SKBitmap with
/// premultiplied alpha preserved. Cached in a static
/// <see cref="ConcurrentDictionary{TKey,TValue}"/> so the build cost is paid
/// once per type for the process lifetime.
/// </para>
/// </summary>
public
    static
    class SkiaFeedEventIcons
{
    /// <summary>
    /// Icons are always rasterized at 64x64 px at 96 DPI; callers scale the cached bitmap.
    /// </summary>
    private const int RasterReferenceSize = 64;

    private static readonly
        ConcurrentDictionary<FeedEventType, SKBitmap>
        Cache =
            new ConcurrentDictionary<FeedEventType, SKBitmap>();

    /// <summary>
    /// GetOrAdd may call Build more than once when threads race, but only one result is stored. A
    /// null result is cached too, so a failed type is never retried.
    /// </summary>
    public static SKBitmap
        Get(
            FeedEventType type)
        => Cache.GetOrAdd(
            type,
            Build);

    private static SKBitmap
        Build(FeedEventType type)
    {
        try
        {
            string svg =
                FeedEventIcons
                    .GetSvg(type);
            // No SVG for the type means no icon; null is cached for it.
            if (string
                    .IsNullOrEmpty(
                        svg))
            {
                return null;
            }

            using MemoryStream svgStream = new MemoryStream(
                Encoding
                    .UTF8
                    .GetBytes(
                        svg));
            SharpVectors
                .Renderers
                .Wpf
                .WpfDrawingSettings settings = new WpfDrawingSettings
            {
                IncludeRuntime =
                        true,
                TextAsGeometry =
                        false
            };
            FileSvgReader
                reader =
                    new FileSvgReader(
                        settings);
            Drawing
                drawing =
                    reader
                        .Read(
                            svgStream);
            if (drawing == null) return null;

            DrawingImage image =
                new DrawingImage(
                    drawing);
            // Freezing makes the image immutable and usable off its creating thread.
            image.Freeze();

            // Render the drawing into a 64x64 premultiplied BGRA surface.
            DrawingVisual visual =
                new DrawingVisual();
            using (DrawingContext context =
                   visual
                       .RenderOpen())
            {
                context
                    .DrawImage(
                        image,
                        new Rect(
                            0,
                            0,
                            RasterReferenceSize,
                            RasterReferenceSize));
            }

            // Pbgra32 matches the Bgra8888 Premul SKBitmap below, so the bytes are copied without
            // any conversion.
            RenderTargetBitmap
                rtb =
                    new RenderTargetBitmap(
                        RasterReferenceSize,
                        RasterReferenceSize,
                        96,
                        96,
                        PixelFormats
                            .Pbgra32);
            rtb.Render(
                visual);

            // 4 bytes per pixel with no row padding; the SKBitmap is assumed to share this row
            // layout for the flat copy.
            int stride =
                RasterReferenceSize *
                4;
            byte[]
                pixels =
                    new byte[stride *
                        RasterReferenceSize];
            rtb.CopyPixels(
                pixels,
                stride,
                0);

            SKBitmap
                bitmap =
                    new SKBitmap(
                        new SKImageInfo(
                            RasterReferenceSize,
                            RasterReferenceSize,
                            SKColorType
                                .Bgra8888,
                            SKAlphaType
                                .Premul));
            System.Runtime
                .InteropServices
                .Marshal
                .Copy(
                    pixels,
                    0,
                    bitmap
                        .GetPixels(),
                    pixels
                        .Length);

            return bitmap;
        }
        catch
        {
            // SharpVectors / WPF rendering failure must never
            // crash the caller; only the glyph is skipped.
            return null;
        }
    }
}
