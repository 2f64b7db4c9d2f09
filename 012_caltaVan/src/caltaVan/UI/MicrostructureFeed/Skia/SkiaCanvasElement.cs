/*
 * Renders a WPF element through Skia. Each WPF render pass paints into a WriteableBitmap sized in
 * device pixels, then draws that bitmap over the element's DIP bounds. OnRender reads the current
 * DPI and reallocates the bitmap when its pixel size changes. It then calls OnPrepareFrame, locks
 * the back buffer, wraps it in an SKSurface scaled from DIPs to pixels, and passes that canvas to
 * the subclass's OnPaintSurface. OnDpiChanged discards the bitmap and calls a hook so subclasses
 * can drop DPI-dependent caches before the next pass.
 */
using SkiaSharp;
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace caltaVan.UI.MicrostructureFeed.Skia;

public abstract
    class SkiaCanvasElement
    : System.Windows.FrameworkElement
{
    private WriteableBitmap? _bitmap;
    private int _bmpWidthPx;
    private int _bmpHeightPx;

    private double _dpiPxPerInchX = 96.0;
    private double _dpiPxPerInchY = 96.0;
    private double _dpiScaleX = 1.0;
    private double _dpiScaleY = 1.0;

    protected SkiaCanvasElement()
    {
        // With rounding and snapping off, ActualWidth and ActualHeight can stay fractional;
        // OnRender rounds them up itself when it sizes the bitmap.
        base.SnapsToDevicePixels = false;
        base.UseLayoutRounding = false;
    }

    protected double DpiScaleX =>
        _dpiScaleX;

    protected double DpiScaleY =>
        _dpiScaleY;

    /// <summary>
    /// Receives a canvas that is already cleared to transparent and scaled to DIPs, so subclasses
    /// draw in DIP coordinates. It is skipped for any frame whose back buffer could not be locked
    /// or wrapped in a surface.
    /// </summary>
    protected abstract void
        OnPaintSurface(
            SKCanvas canvas,
            double widthDip,
            double heightDip);

    protected void Invalidate()
    {
        base.InvalidateVisual();
    }

    protected override void
        OnDpiChanged(
            DpiScale oldDpi,
            DpiScale newDpi)
    {
        base.OnDpiChanged(
            oldDpi,
            newDpi);
        // DPI changed: invalidate bitmap so it re-allocates at new DPI,
        // and let subclasses drop render-time caches so stroke
        // widths / text metrics / geometry bounds recompute at the
        // new DPI.
        _bitmap = null;
        _bmpWidthPx = 0;
        _bmpHeightPx = 0;
        _dpiScaleX = newDpi.DpiScaleX;
        _dpiScaleY = newDpi.DpiScaleY;
        _dpiPxPerInchX =
            newDpi.PixelsPerInchX;
        _dpiPxPerInchY =
            newDpi.PixelsPerInchY;
        // Runs before InvalidateVisual, so the caches are already empty when the next OnRender
        // paints at the new DPI.
        OnDpiChangedInvalidateCaches();
        base.InvalidateVisual();
    }

    protected virtual
        void OnDpiChangedInvalidateCaches() { }

    protected sealed override
        void OnRender(
            DrawingContext
                drawingContext)
    {
        base.OnRender(
            drawingContext);

        double widthDip =
            base.ActualWidth;
        double heightDip =
            base.ActualHeight;
        // A zero or negative size returns before the DrawImage call, so nothing at all is drawn
        // for this pass.
        if (widthDip <= 0.0 ||
            heightDip <= 0.0)
            return;

        // The DPI is read again on every pass, so the scale fields stay current even if
        // OnDpiChanged was never raised for this element.
        DpiScale dpiScale =
            VisualTreeHelper.GetDpi(
                this);
        _dpiScaleX =
            dpiScale.DpiScaleX;
        _dpiScaleY =
            dpiScale.DpiScaleY;
        _dpiPxPerInchX =
            dpiScale.PixelsPerInchX;
        _dpiPxPerInchY =
            dpiScale.PixelsPerInchY;

        // Rounds up so the bitmap covers every partial device pixel. Example: 100.3 DIP at scale
        // 1.25 is 125.375 px, which becomes 126; Max keeps the size at least 1.
        int bitmapWidth =
            System.Math.Max(
                1,
                (int)
                System.Math.Ceiling(
                    widthDip *
                    _dpiScaleX));
        int bitmapHeight =
            System.Math.Max(
                1,
                (int)
                System.Math.Ceiling(
                    heightDip *
                    _dpiScaleY));

        bool forceFullRepaint =
            false;
        // A size change or a bitmap nulled by OnDpiChanged forces a new bitmap, and the new one
        // always gets a blocking lock.
        if (_bitmap == null ||
            _bmpWidthPx !=
            bitmapWidth ||
            _bmpHeightPx !=
            bitmapHeight)
        {
            _bitmap =
                new WriteableBitmap(
                    bitmapWidth,
                    bitmapHeight,
                    _dpiPxPerInchX,
                    _dpiPxPerInchY,
                    PixelFormats
                        .Pbgra32,
                    null);
            _bmpWidthPx =
                bitmapWidth;
            _bmpHeightPx =
                bitmapHeight;
            forceFullRepaint = true;
        }

        // Runs before the lock attempt, so subclass state is prepared even on frames whose
        // painting is skipped.
        OnPrepareFrame(
            widthDip,
            heightDip);

        // A freshly allocated bitmap is always locked; otherwise only
        // try, so a busy back buffer doesn't block the render thread.
        bool lockAcquired;
        if (forceFullRepaint)
        {
            _bitmap.Lock();
            lockAcquired = true;
        }
        else
        {
            lockAcquired =
                _bitmap
                    .TryLock(
                        System
                            .TimeSpan
                            .Zero);
        }

        if (lockAcquired)
        {
            // The Skia surface points straight at the WPF back buffer; Bgra8888 with premultiplied
            // alpha matches the Pbgra32 layout, so no pixel copy is needed.
            try
            {
                using SKSurface?
                    surface =
                    SKSurface
                        .Create(
                            new SKImageInfo(
                                bitmapWidth,
                                bitmapHeight,
                                SKColorType
                                    .Bgra8888,
                                SKAlphaType
                                    .Premul),
                            _bitmap
                                .BackBuffer,
                            _bitmap
                                .BackBufferStride);
                if (surface != null)
                {
                    SKCanvas
                        canvas =
                            surface.Canvas;

                    // The back buffer keeps the previous frame, so it must be cleared before the
                    // subclass paints.
                    canvas.Clear(
                        SKColors
                            .Transparent);

                    // SKCanvas covers the device-pixel bitmap; DIP-space is
                    // widthDip × heightDip — scale DIPs to device pixels.
                    canvas.Scale(
                        (float)
                        _dpiScaleX,
                        (float)
                        _dpiScaleY);

                    OnPaintSurface(
                        canvas,
                        widthDip,
                        heightDip);
                    canvas.Flush();
                    // The whole bitmap is marked dirty on each paint, because the subclass may
                    // have drawn anywhere on it.
                    _bitmap.AddDirtyRect(new System.Windows.Int32Rect(0, 0, bitmapWidth, bitmapHeight));
                }
            }
            finally
            {
                // Unlocking in finally releases the back buffer even if OnPaintSurface throws.
                _bitmap
                    .Unlock();
            }
        }
        else
        {
            // BackBuffer is busy.
            // Request another frame instead; the next render pass
            // will retry.
            base.InvalidateVisual();
        }

        // When the lock failed, this draws whatever the back buffer last held, so the previous
        // frame stays on screen until the retry.
        drawingContext.DrawImage(
            _bitmap,
            new Rect(
                0,
                0,
                widthDip,
                heightDip));
    }

    // Per-frame state prep
    // hook, called on every render before painting,
    // whether or not the bitmap was re-allocated.
    // Default no-op.

    protected
        virtual void
        OnPrepareFrame(
            double widthDip,
            double heightDip)
    { }

    /// <summary>
    /// Returns the DIP x of the centre of the device pixel that contains dip, which keeps one-pixel
    /// lines crisp. Example: 10.3 DIP at scale 1.5 gives 15.45 px, which floors to 15; adding 0.5
    /// gives 15.5, which is 10.333 DIP. Only the X scale is used.
    /// </summary>
    protected double SnapPx(
        double dip) =>
        (System.Math.Floor(
             dip *
             _dpiScaleX) +
         0.5) /
        _dpiScaleX;
}
