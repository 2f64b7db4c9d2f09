/*
 * Decodes image bytes into a bitmap shrunk or enlarged to fit a 50 by 50 box, makes it
 * semi-transparent, and stores it in Image in place of the previous one. Each step may hand back
 * its own input, so intermediate bitmaps are disposed only after a reference check. A failed
 * decode, an empty size or an exception leaves Image untouched, and exceptions are logged rather
 * than thrown.
 */
using BaseUtils;
using CybeVio.ChartControl.Renderer;
using CybeVio.Skia.Extensions;

namespace CybeVio.Skia;

public class SkiaImageHandler : IImage
{
    public const int WidthPixels = 50;
    public const int HeightPixels = 50;
    public const byte LogoAlpha = 128;

    public SKBitmap? Image { get; set; }

    public bool IsEmpty => Image is null;

    public void InflateImage(byte[] data)
    {
        try
        {
            var decoded = SKBitmap.Decode(data);
            if (decoded is null) return;

            var fitted = ScaleUniformToFitMaxBox(decoded, WidthPixels, HeightPixels);
            if (fitted is null)
            {
                decoded.Dispose();
                return;
            }
            
            // Skipped when no resize was needed, because fitted is then the decoded bitmap itself.
            if (!ReferenceEquals(fitted, decoded)) 
                decoded.Dispose();

            var translucent = fitted.WithOpacity(LogoAlpha); 
            if (!ReferenceEquals(translucent, fitted))
                fitted.Dispose();

            Image?.Dispose();
            Image = translucent;
        }
        catch (Exception exception)
        {
            Logging.LogException(exception, $"{nameof(InflateImage)} data.is.null:{data == null}; data.Length:{data?.Length}");
        }
    }
    
    static SKBitmap? ScaleUniformToFitMaxBox(SKBitmap source, int maxWidth, int maxHeight)
    {
        if (source.Width < 1 || source.Height < 1 || maxWidth < 1 || maxHeight < 1)
            return null;

        // The smaller ratio keeps the aspect ratio: 200 by 100 gives min(0.25, 0.5) = 0.25 and so
        // 50 by 25, while 10 by 10 is enlarged to 50 by 50.
        double scale = Math.Min((double)maxWidth / source.Width, (double)maxHeight / source.Height);
        int targetWidth = Math.Max(1, (int)Math.Floor(source.Width * scale));
        int targetHeight = Math.Max(1, (int)Math.Floor(source.Height * scale));

        if (targetWidth == source.Width && targetHeight == source.Height)
            return source;
        
        var result = new SKBitmap(new SKImageInfo(targetWidth, targetHeight, source.ColorType, source.AlphaType));
        
        source.ScalePixels(result, new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear));
        return result;
    }
}
