/*
 * Loads chart marker images and caches them in two dictionaries, one per asset for decoded
 * embedded PNGs and one per asset and scale for what callers draw. The scaled lookup generates
 * filled triangles for the long and short arrows, prefers an embedded PNG for entry and exit ticks
 * and arrows with a triangle as fallback, and otherwise returns the unscaled result. Results,
 * including null bitmaps from missing resources, stay cached for the object's lifetime, so each
 * cached result is built once and every caller receives the same bitmap instance.
 */
using System.IO;
using System.Reflection;
using CybeVio.ChartControl.ChartRenderer;

namespace CybeVio.Skia;

public class SkiaImageResources
{
    readonly Dictionary<ChartImageAsset, (SKBitmap? Bitmap, ChartRectangle Rect)> _dictionary = new ();
    readonly Dictionary<(ChartImageAsset asset, float scale), (SKBitmap? Bitmap, ChartRectangle Rect)> _scaled = new();
    
    /// <summary>
    /// Maps an asset to its embedded resource file name, then loads the PNG bytes from this assembly.
    /// Tries <see cref="Assembly.GetManifestResourceStream(string)"/> with the default namespace prefix, then falls back to a
    /// case-insensitive match on the manifest name suffix.
    /// </summary>
    static byte[]? GetAssetBytes(ChartImageAsset image)
    {
        // Only these four assets have embedded files; any other asset maps to null, so no resource
        // is read for it.
        string? resourceFileName = image switch
        {
            ChartImageAsset.EntryTick => "EntryTick.png",
            ChartImageAsset.ExitTick => "ExitTick.png",
            ChartImageAsset.EntryArrow => "EntryArrow.png",
            ChartImageAsset.ExitArrow => "ExitArrow.png",
            _ => null
        };

        if (resourceFileName is null)
            return null;

        var assembly = typeof(SkiaImageResources).Assembly;
        // Expands to CybeVio.Skia.Resources plus the file name, e.g.
        // CybeVio.Skia.Resources.EntryTick.png.
        string manifestName = $"{nameof(CybeVio)}.{nameof(Skia)}.Resources.{resourceFileName}";

        using var stream = assembly.GetManifestResourceStream(manifestName);
        if (stream is not null)
        {
            using var ms = new MemoryStream();
            stream.CopyTo(ms);
            return ms.ToArray();
        }

        // The first name ending with the file name wins, and if its stream is null the search
        // stops with null instead of trying further names.
        foreach (var name in assembly.GetManifestResourceNames())
        {
            if (!name.EndsWith(resourceFileName, StringComparison.OrdinalIgnoreCase))
                continue;

            using var alt = assembly.GetManifestResourceStream(name);
            if (alt is null)
                return null;
            
            using var ms = new MemoryStream();
            alt.CopyTo(ms);
            return ms.ToArray();
        }

        return null;
    }

    
    public (SKBitmap? Bitmap, ChartRectangle Rect) Get(ChartImageAsset image)
    {
        // A stored entry with a null bitmap is also returned, so a missing or undecodable resource
        // is not retried.
        if (_dictionary.TryGetValue(image, out var cached))
            return cached;
        var data = GetAssetBytes(image);
        var bitmap = data is null ? null : SKBitmap.Decode(data);
        // Missing bitmaps get ChartRectangle.Empty; otherwise the rectangle spans the whole bitmap
        // from the origin.
        var rect = bitmap is null ? ChartRectangle.Empty : new(0, 0, bitmap.Width, bitmap.Height);
        var result = (bitmap, rect);
        _dictionary[image] = result;
        return result;
    }

    public (SKBitmap? Bitmap, ChartRectangle Rect) Get(ChartImageAsset image, float scaleFactor)
    {
        // Zero or negative factors become 1; the float is part of the key, so only exactly equal
        // factors share an entry.
        if (scaleFactor <= 0) scaleFactor = 1;
        var key = (image, scaleFactor);
        if (_scaled.TryGetValue(key, out var cached))
            return cached;
        (SKBitmap? Bitmap, ChartRectangle Rect) result;
        switch (image)
        {
            case ChartImageAsset.LongArrow:
                result = CreateTriangle(tipAtTop: true, scaleFactor, new SKColor(0, 170, 70));
                break;
            case ChartImageAsset.ShortArrow:
                result = CreateTriangle(tipAtTop: false, scaleFactor, new SKColor(210, 50, 45));
                break;
            case ChartImageAsset.EntryTick:
                result = TriangleOrFile(image, tipAtTop: true, scaleFactor, SKColors.White);
                break;
            case ChartImageAsset.ExitTick:
                result = TriangleOrFile(image, tipAtTop: false, scaleFactor, SKColors.White);
                break;
            case ChartImageAsset.EntryArrow:
                result = TriangleOrFile(image, tipAtTop: true, scaleFactor, new SKColor(0, 170, 70));
                break;
            case ChartImageAsset.ExitArrow:
                result = TriangleOrFile(image, tipAtTop: false, scaleFactor, new SKColor(210, 50, 45));
                break;
            default:
                result = Get(image);
                break;
        }
        // A PNG returned from Get is stored here as well, so both dictionaries then hold the same
        // bitmap.
        _scaled[key] = result;
        return result;
    }

    /// <summary>
    /// Generates a filled triangle when no embedded PNG exists, using the scale factor the caller understands. Existing PNG assets
    /// are decoded as-is and are not resized.
    /// </summary>
    (SKBitmap? Bitmap, ChartRectangle Rect) TriangleOrFile(
        ChartImageAsset image,
        bool tipAtTop,
        float scaleFactor,
        SKColor color)
    {
        var fromFile = Get(image);
        if (fromFile.Bitmap is not null)
            return fromFile;

        return CreateTriangle(tipAtTop, scaleFactor, color);
    }
    
    static (SKBitmap Bitmap, ChartRectangle Rect) CreateTriangle(bool tipAtTop, float scaleFactor, SKColor color)
    {
        // Nine pixels per unit of scale with a floor of 7: scale 2 gives 18, while scale 0.5 is
        // raised to 7.
        int size = Math.Max(7, (int)Math.Round(9f * scaleFactor));
        var bmp = new SKBitmap(size, size, SKColorType.Bgra8888, SKAlphaType.Premul);
        using (var canvas = new SKCanvas(bmp))
        {
            canvas.Clear(SKColors.Transparent);
            using var paint = new SKPaint
            {
                Color = color,
                IsAntialias = true,
                Style = SKPaintStyle.Fill
            };

            using var path = new SKPath();
            // Vertices sit one pixel inside the square; with size 9 the upward tip is at (4.5, 1)
            // and the base runs from (8, 8) to (1, 8).
            if (tipAtTop)
            {
                path.MoveTo(size / 2f, 1);
                path.LineTo(size - 1, size - 1);
                path.LineTo(1, size - 1);
            }
            else
            {
                path.MoveTo(1, 1);
                path.LineTo(size - 1, 1);
                path.LineTo(size / 2f, size - 1);
            }

            path.Close();
            canvas.DrawPath(path, paint);
        }

        return (bmp, new ChartRectangle(0, 0, bmp.Width, bmp.Height));
    }
}
