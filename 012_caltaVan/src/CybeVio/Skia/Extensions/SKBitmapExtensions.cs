/*
 * Builds a copy of a bitmap with every pixel's alpha scaled by a factor, returning the source
 * itself when the factor is 255.
 */
namespace CybeVio.Skia.Extensions;

public static class SKBitmapExtensions
{
    public static SKBitmap WithOpacity(this SKBitmap source, byte alpha)
    {
        if (alpha == 255)
            return source;

        var bmp = new SKBitmap(source.Info.WithAlphaType(SKAlphaType.Premul));

        for (int y = 0; y < source.Height; y++)
        for (int x = 0; x < source.Width; x++)
        {
            var pixel = source.GetPixel(x, y);
            // Integer scaling, so alpha 200 at factor 128 gives 25600 / 255 = 100.
            pixel = pixel.WithAlpha((byte)(pixel.Alpha * alpha / 255));
            bmp.SetPixel(x, y, pixel);
        }

        return bmp;
    }
}
