/*
 * Connects the host element's frame callbacks to the owner's ChartModel. Before each frame it
 * reports the rounded DIP size to the owner. During paint it wraps the Skia surface in a
 * SkiaChartCanvas with the model's profile and asks the model to draw. Invalidation requests from
 * outside are throttled by the time of the last paint.
 */
using System;
using BaseUtils;
using CybeVio.ChartControl;
using CybeVio.Skia;
using SkiaSharp;

namespace CybeVio.WpfControl;

/// <summary>
/// One WPF chart UI: <see cref="WpfSkiaCanvasElement"/> host + <see cref="ChartModel"/> + DIP layout scale (<see cref="ChartModel.ScreenScale"/>).
/// </summary>
internal sealed class WpfChartSurface : WpfSkiaCanvasElement
{
    private readonly WpfChart _owner;
    private DateTime _lastRedraw = DateTime.MinValue;

    public WpfChartSurface(WpfChart owner)
    {
        _owner = owner ?? throw new ArgumentNullException(nameof(owner));
    }

    public void RequestInvalidate(bool force = false)
    {
        DateTime now = DateTime.UtcNow;
        if (!force)
        {
            // A non-forced request within 30 ms of the last paint start is dropped, not queued:
            // after a paint at t, a request at t+20 ms is ignored and one at t+35 ms invalidates.
            if (now.Subtract(_lastRedraw).TotalMilliseconds < 30)
            {
                return;
            }
        }

        Invalidate();
    }

    protected override void OnDpiChangedInvalidateCaches()
    {
        ApplyDipLayoutScale();
    }

    protected override void OnPrepareFrame(double widthDip, double heightDip, int widthPx, int heightPx)
    {
        // Rounds to whole DIPs with a floor of 1, so a 0.4-DIP width is reported as 1 rather than
        // 0.
        int widthDipInt = Math.Max(1, (int)Math.Round(widthDip));
        int heightDipInt = Math.Max(1, (int)Math.Round(heightDip));

        _owner.NotifySurfaceSize(widthDipInt, heightDipInt);
    }

    protected override void OnPaintSurface(SKSurface surface, double widthDip, double heightDip)
    {
        ChartModel model = _owner.Model;
        if (model == null || model.IsDisposed)
        {
            return;
        }

        try
        {
            // Stamped before drawing, so the throttle in RequestInvalidate counts from when a
            // paint starts.
            _lastRedraw = DateTime.UtcNow;
            ApplyDipLayoutScale();
            SkiaChartCanvas canvas = new SkiaChartCanvas(surface, model.Profile)
            {
                TextVerticalOffsetPx = 0,
                RemainingTimeVerticalOffsetPx = 4,
                AxisLabelVerticalOffsetPx = 0,
                NoteFontSizeDelta = 0,
            };

            model.Draw(canvas);
        }
        catch (Exception error)
        {
            // Drawing failures are logged here and do not propagate out of the element's render
            // pass.
            Logging.LogException(error);
        }
    }

    /// <summary>
    /// Keeps <see cref="ChartModel.ScreenScale"/> at 1: layout works in DIP units and the canvas is already scaled to device pixels.
    /// Called from <see cref="OnDpiChangedInvalidateCaches"/> and each <see cref="OnPaintSurface"/>.
    /// </summary>
    private void ApplyDipLayoutScale()
    {
        ChartModel model = _owner.Model;
        if (model == null || model.IsDisposed)
        {
            return;
        }

        model.ScreenScale = 1D;
    }
}
