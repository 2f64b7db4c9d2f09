/*
 * Plots profit-and-loss curves over the underlying's price. Show stores the curves and requests a
 * redraw. OnRender pools every curve's points to find one shared price and profit range, maps each
 * point into the element's area, draws the zero line, then draws each curve as joined segments in
 * a cycling colour, with its name stacked at the top left.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace caltaVan.UI.OptionsMontage;

/// <summary>
/// Draws the profit analysis' curves: profit or loss up, the underlying's price across, the zero
/// line, and each curve's name in its colour.
/// </summary>
public sealed class ProfitChartView : FrameworkElement
{
    private static readonly Brush[] CurveBrushes = [Brushes.DeepSkyBlue, Brushes.MediumPurple, Brushes.Orange, Brushes.Gold, Brushes.LimeGreen];
    private static readonly Pen ZeroPen = new(Brushes.Gray, 1);
    private IReadOnlyList<ProfitCurve> _curves = [];

    public void Show(IReadOnlyList<ProfitCurve> curves)
    {
        _curves = curves ?? [];
        InvalidateVisual();
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
        base.OnRender(drawingContext);
        var points = _curves.SelectMany(c => c.Points).ToList();
        if (points.Count == 0 || ActualWidth <= 0 || ActualHeight <= 0)
            return;

        var (minX, maxX) = (points.Min(p => p.Price), points.Max(p => p.Price));
        // The profit range is widened to take in zero so the zero line is always on the chart:
        // profits from 5 to 20 give a range of 0 to 20.
        var (minY, maxY) = (Math.Min(0, points.Min(p => p.ProfitLoss)), Math.Max(0, points.Max(p => p.ProfitLoss)));
        // A single price, or an all-zero curve, would otherwise make a zero span and divide by
        // zero below.
        if (maxX <= minX) maxX = minX + 1;
        if (maxY <= minY) maxY = minY + 1;
        // Y is flipped because screen Y grows downward, so maxY lands at the top edge.
        Point At(ProfitPoint p) => new((p.Price - minX) / (maxX - minX) * ActualWidth, (maxY - p.ProfitLoss) / (maxY - minY) * ActualHeight);

        var zero = At(new ProfitPoint(minX, 0)).Y;
        drawingContext.DrawLine(ZeroPen, new Point(0, zero), new Point(ActualWidth, zero));

        var pixelsPerDip = VisualTreeHelper.GetDpi(this).PixelsPerDip;
        for (var i = 0; i < _curves.Count; i++)
        {
            // Colours repeat after five curves: the sixth curve gets the first curve's colour.
            var brush = CurveBrushes[i % CurveBrushes.Length];
            var pen = new Pen(brush, 2);
            var curve = _curves[i].Points;
            // A curve with fewer than two points draws no segment but still gets its label.
            for (var j = 1; j < curve.Count; j++)
                drawingContext.DrawLine(pen, At(curve[j - 1]), At(curve[j]));

            var label = new FormattedText(_curves[i].Name, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Segoe UI"), 11, brush, pixelsPerDip);
            // Each name sits 14 units below the one before it.
            drawingContext.DrawText(label, new Point(4, 4 + i * 14));
        }
    }
}
