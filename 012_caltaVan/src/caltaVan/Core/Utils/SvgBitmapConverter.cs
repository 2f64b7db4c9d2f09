using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SharpVectors.Converters;
using SharpVectors.Renderers.Wpf;

namespace caltaVan.Core.Utils;

/// <summary>
/// Renders SVG text into a frozen bitmap, scaled to fit the asked size with its proportions kept
/// and centred in it.
/// </summary>
public static class SvgBitmapConverter
{
    /// <summary>
    /// Renders on a thread of its own (WPF drawing needs an STA thread); text that is no SVG, or a
    /// failed render, gives null. A size of 0 or below takes the drawing's own size.
    /// </summary>
    public static Task<BitmapSource?> SvgToBitmapSourceAsync(string svg, int width, int height)
    {
        var completion = new TaskCompletionSource<BitmapSource?>(TaskCreationOptions.RunContinuationsAsynchronously);
        var thread = new Thread(() =>
        {
            try
            {
                completion.SetResult(SvgToBitmapSource(svg, width, height));
            }
            catch (Exception ex)
            {
                BaseUtils.Logging.LogException(ex, "Failed to render SVG");
                completion.SetResult(null);
            }
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.IsBackground = true;
        thread.Start();
        return completion.Task;
    }

    private static BitmapSource? SvgToBitmapSource(string svg, int width, int height)
    {
        using var stream = new MemoryStream(Encoding.UTF8.GetBytes(svg));
        var drawing = new FileSvgReader(new WpfDrawingSettings()).Read(stream);
        if (drawing == null || drawing.Bounds.IsEmpty || drawing.Bounds.Width <= 0 || drawing.Bounds.Height <= 0)
            return null;

        var bounds = drawing.Bounds;
        if (width <= 0) width = (int)Math.Ceiling(bounds.Width);
        if (height <= 0) height = (int)Math.Ceiling(bounds.Height);

        var scale = Math.Min(width / bounds.Width, height / bounds.Height);
        var target = new Rect((width - bounds.Width * scale) / 2, (height - bounds.Height * scale) / 2, bounds.Width * scale, bounds.Height * scale);

        var image = new DrawingImage(drawing);
        image.Freeze();
        var visual = new DrawingVisual();
        using (var context = visual.RenderOpen())
            context.DrawImage(image, target);

        var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
        bitmap.Render(visual);
        // Frozen, so the control may show it on its own thread.
        bitmap.Freeze();
        return bitmap;
    }
}
