using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Skia;
using SkiaSharp;

namespace DalmeTix.Tests.Chart;

public class SkiaImageResourcesTests
{
    [Fact]
    public void Trade_arrows_are_drawn_as_scaled_triangles()
    {
        var resources = new SkiaImageResources();

        var (up, rect) = resources.Get(ChartImageAsset.LongArrow, 2f);
        Assert.Equal(new ChartRectangle(0, 0, 18, 18), rect);
        // Tip at the top: the base row is filled green, the top corners stay clear.
        Assert.Equal(new SKColor(0, 170, 70), up.GetPixel(9, 15));
        Assert.Equal(0, up.GetPixel(1, 1).Alpha);
        Assert.Same(up, resources.Get(ChartImageAsset.LongArrow, 2f).Bitmap);

        // An entry tick has no image file here, so it falls back to a white triangle; below
        // scale 0.78 the side stays at 7 pixels, and a scale of 0 counts as 1.
        var (tick, tickRect) = resources.Get(ChartImageAsset.EntryTick, 0.5f);
        Assert.Equal(7, tickRect.Width);
        Assert.Equal(SKColors.White, tick.GetPixel(3, 5));
        Assert.Equal(9, resources.Get(ChartImageAsset.ShortArrow, 0f).Rect.Width);

        // Assets with neither a file nor a drawing give no bitmap and an empty rectangle.
        Assert.Null(resources.Get(ChartImageAsset.EntryArrowTriangle).Bitmap);
        Assert.Equal(ChartRectangle.Empty, resources.Get(ChartImageAsset.EntryArrowTriangle).Rect);
    }

    [Fact]
    public void Logo_is_shrunk_into_its_box_at_half_opacity_and_kept_when_new_data_is_bad()
    {
        using var source = new SKBitmap(new SKImageInfo(200, 100, SKColorType.Rgba8888, SKAlphaType.Premul));
        source.Erase(SKColors.Red);
        byte[] png = source.Encode(SKEncodedImageFormat.Png, 100).ToArray();

        var logo = new SkiaImageHandler();
        Assert.True(logo.IsEmpty);
        logo.InflateImage(png);

        // 200 by 100 scales by 0.25 to 50 by 25; alpha 255 becomes 255 * 128 / 255 = 128.
        Assert.Equal(50, logo.Image.Width);
        Assert.Equal(25, logo.Image.Height);
        Assert.Equal(128, logo.Image.GetPixel(25, 12).Alpha);

        var kept = logo.Image;
        logo.InflateImage(new byte[] { 1, 2, 3 });
        logo.InflateImage(null);
        Assert.Same(kept, logo.Image);
    }
}
