using CybeVio;
using CybeVio.ChartControl;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Skia;
using SkiaSharp;

namespace DalmeTix.Tests.Chart;

public class SkiaChartCanvasTests
{
    [Fact]
    public void Draws_bars_lines_and_text_into_a_bitmap_and_restores_saved_transforms()
    {
        using var bitmap = new SKBitmap(new SKImageInfo(120, 60, SKColorType.Bgra8888, SKAlphaType.Premul));
        using var surface = SKSurface.Create(bitmap.Info, bitmap.GetPixels(), bitmap.RowBytes);
        var canvas = new SkiaChartCanvas(surface, new ChartProfile());

        canvas.Clear(ChartColor.ChartBackground);
        canvas.FillRectangle(ChartColor.CandleUp, 10, 10, 5, 20);

        var state = canvas.Save();
        canvas.TranslateTransform(50, 0);
        canvas.DrawLine(0, 40, 10, 40, ChartColor.CandleDown);
        canvas.Restore(state);
        // Drawn after Restore: the translation no longer applies.
        canvas.FillRectangle(ChartColor.CandleDown, 0, 50, 3, 3);

        // The embedded fonts do not ship: text is drawn with the system typeface instead.
        Assert.True(canvas.MeasureString("WWW", FontItemType.AxisText).Width > 0);
        canvas.TextOut(FontItemType.ChartText, 80, 5, "WWW", ChartColor.ChartText);
        canvas.Flush();

        Assert.Equal(SKColors.White, bitmap.GetPixel(30, 5));
        Assert.Equal(new SKColor(0, 128, 0), bitmap.GetPixel(12, 20));
        Assert.Equal(SKColors.Red, bitmap.GetPixel(55, 40));
        Assert.Equal(SKColors.White, bitmap.GetPixel(5, 40));
        Assert.Equal(SKColors.Red, bitmap.GetPixel(1, 51));
        Assert.Equal(SKColors.White, bitmap.GetPixel(51, 51));

        int inked = 0;
        for (int x = 80; x < 120; x++)
            for (int y = 0; y < 25; y++)
                if (bitmap.GetPixel(x, y).Red < 128)
                    inked++;
        Assert.True(inked > 10);
    }

    // A font the cache handed out stays usable after UpdateFonts replaces its entry (with the same
    // definition here) and the replaced entry is collected.
    [Fact]
    public void A_handed_out_font_stays_usable_after_UpdateFonts_replaces_its_entry()
    {
        var font = SkiaCache.Default.GetFont(FontItemType.SymbolText);
        SkiaCache.UpdateFonts(new SkiaCache.FontItem(FontItemType.SymbolText, FontManager.Default.ChartDefaultFont, 48, ChartFontStyle.Bold | ChartFontStyle.Italic));
        GC.Collect();
        GC.WaitForPendingFinalizers();
        Assert.NotEqual(IntPtr.Zero, font.Handle);
    }
}
