using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SkiaSharp;

namespace CybeVio.WpfControl;

/// <summary>
/// Compact Skia-as-<see cref="WriteableBitmap"/> host: the element draws its bitmap over
/// <see cref="FrameworkElement.ActualWidth"/>/<see cref="FrameworkElement.ActualHeight"/>. Bitmap backing size follows
/// <see cref="VisualTreeHelper.GetDpi"/> from the element's visual.
/// </summary>
public abstract class WpfSkiaCanvasElement : FrameworkElement
{
    private WriteableBitmap _bitmap;
    private int _bmpWidthPx;
    private int _bmpHeightPx;
    private double _dpiScaleX = 1.0;
    private double _dpiScaleY = 1.0;
    private double _dpiPxPerInchX = 96.0;
    private double _dpiPxPerInchY = 96.0;

    protected double DpiScaleX => _dpiScaleX;

    protected double DpiScaleY => _dpiScaleY;

    protected WpfSkiaCanvasElement()
    {
        // Layout rounding and pixel snapping are off so fractional DIP sizes reach OnRender
        // unchanged and the bitmap maps 1:1 to device pixels.
        SnapsToDevicePixels = false;
        UseLayoutRounding = false;
        Focusable = true;
    }

    /// <summary>Paints the frame in DIP coordinates; the canvas is already scaled to device pixels.</summary>
    protected abstract void OnPaintSurface(SKSurface surface, double widthDip, double heightDip);

    /// <summary>Forces a repaint on the next layout/render pass.</summary>
    protected void Invalidate() => InvalidateVisual();

    protected override void OnDpiChanged(DpiScale oldDpi, DpiScale newDpi)
    {
        base.OnDpiChanged(oldDpi, newDpi);
        // Dropping the bitmap forces a new one at the new DPI on the next render, which is then
        // locked blocking.
        _bitmap = null;
        _bmpWidthPx = _bmpHeightPx = 0;
        _dpiScaleX = newDpi.DpiScaleX;
        _dpiScaleY = newDpi.DpiScaleY;
        _dpiPxPerInchX = newDpi.PixelsPerInchX;
        _dpiPxPerInchY = newDpi.PixelsPerInchY;
        OnDpiChangedInvalidateCaches();
        InvalidateVisual();
    }

    /// <summary>Override to reset cached Skia rasterization when DPI changes.</summary>
    protected virtual void OnDpiChangedInvalidateCaches() { }

    protected sealed override void OnRender(System.Windows.Media.DrawingContext drawingContext)
    {
        base.OnRender(drawingContext);

        double wDip = ActualWidth;
        double hDip = ActualHeight;
        // A zero-size element, such as one collapsed or not yet measured, has nothing to draw.
        if (wDip <= 0 || hDip <= 0)
        {
            return;
        }

        // DPI is read again every frame, so a missed OnDpiChanged is still picked up.
        DpiScale dpi = VisualTreeHelper.GetDpi(this);
        _dpiScaleX = dpi.DpiScaleX;
        _dpiScaleY = dpi.DpiScaleY;
        _dpiPxPerInchX = dpi.PixelsPerInchX;
        _dpiPxPerInchY = dpi.PixelsPerInchY;

        // Rounded up so the bitmap covers the whole element. Example: 100.4 DIP at scale 1.5 gives
        // 151 px.
        int wPx = Math.Max(1, (int)Math.Ceiling(wDip * _dpiScaleX));
        int hPx = Math.Max(1, (int)Math.Ceiling(hDip * _dpiScaleY));

        bool sizeChanged = false;
        if (_bitmap == null || _bmpWidthPx != wPx || _bmpHeightPx != hPx)
        {
            _bitmap = new WriteableBitmap(wPx, hPx, _dpiPxPerInchX, _dpiPxPerInchY, System.Windows.Media.PixelFormats.Pbgra32, null);
            _bmpWidthPx = wPx;
            _bmpHeightPx = hPx;
            sizeChanged = true;
        }

        // Runs before locking so the owner can update the model size without holding the back
        // buffer.
        OnPrepareFrame(wDip, hDip, wPx, hPx);

        // A newly created bitmap is locked blocking; otherwise TryLock with zero timeout so the UI never blocks,
        // and another render is requested when the lock is not available.
        bool locked = sizeChanged ? LockBitmap() : _bitmap.TryLock(TimeSpan.Zero);
        if (!locked)
        {
            // The last completed frame is shown and another render is queued to try again.
            InvalidateVisual();
            drawingContext.DrawImage(_bitmap, new System.Windows.Rect(0, 0, wDip, hDip));
            return;
        }

        try
        {
            using SKSurface surface = SKSurface.Create(
                new SKImageInfo(wPx, hPx, SKColorType.Bgra8888, SKAlphaType.Premul),
                _bitmap.BackBuffer,
                _bitmap.BackBufferStride);

            if (surface != null)
            {
                // Clear to transparent so no pixels from the previous frame remain.
                SKCanvas canvas = surface.Canvas;
                canvas.Clear(SKColors.Transparent);
                // Lets OnPaintSurface draw in DIP coordinates.
                canvas.Scale((float)_dpiScaleX, (float)_dpiScaleY);

                OnPaintSurface(surface, wDip, hDip);

                // Skia must finish writing the back buffer before the dirty rect is reported and
                // the bitmap unlocked.
                canvas.Flush();
                _bitmap.AddDirtyRect(new System.Windows.Int32Rect(0, 0, wPx, hPx));
            }
        }
        finally
        {
            // Always unlocked, even if painting throws, or later TryLock calls would fail forever.
            _bitmap.Unlock();
        }

        drawingContext.DrawImage(_bitmap, new System.Windows.Rect(0, 0, wDip, hDip));
    }

    private bool LockBitmap()
    {
        _bitmap.Lock();
        return true;
    }

    /// <summary>
    /// Called once per frame before Skia paint. <paramref name="widthDip"/> / <paramref name="heightDip"/> use
    /// <see cref="FrameworkElement.ActualWidth"/> / <see cref="FrameworkElement.ActualHeight"/>.
    /// Native raster size is <paramref name="widthPx"/> × <paramref name="heightPx"/>, derived via
    /// <see cref="System.Windows.Media.VisualTreeHelper.GetDpi"/>, exposed as <see cref="DpiScaleX"/> / <see cref="DpiScaleY"/>.
    /// Callbacks run before the bitmap is locked for Skia paint — safe to read those DPI properties from here.
    /// </summary>
    protected virtual void OnPrepareFrame(double widthDip, double heightDip, int widthPx, int heightPx)
    {
    }
}
