/*
 * Draws a vertical gauge for a signed flow value clamped to ±100. The gauge has a fill from the
 * centre line toward the positive or negative side, a white marker at the value, an optional slope
 * arrow next to the marker, and a confidence strip on the right whose height follows Confidence in
 * 0–1. Changes to Value, Confidence or Slope, and resizes, all go through ScheduleRender.
 * ScheduleRender queues one Flush at Render priority, so a burst of changes produces a single
 * redraw into the only DrawingVisual child. The same three properties, plus Contributors, also
 * rebuild the text of a tooltip that is created once in the constructor and reused.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using caltaVan.Behaviors;

namespace caltaVan.UI.MicrostructureFeed.Flow;

public sealed class FlowBarControl : FrameworkElement
{
    private static Typeface MonoTypeface => TypographyBehaviors.MonospaceTypeface;

    /// <summary>
    /// Value, Confidence and Slope each mark AffectsRender and call OnVisualInputChanged, so a
    /// change both schedules the dispatcher redraw and refreshes the tooltip text.
    /// </summary>
    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register(nameof(Value), typeof(double), typeof(FlowBarControl),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender,
                (d, _) => ((FlowBarControl)d).OnVisualInputChanged()));

    public static readonly DependencyProperty ConfidenceProperty =
        DependencyProperty.Register(nameof(Confidence), typeof(double), typeof(FlowBarControl),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender,
                (d, _) => ((FlowBarControl)d).OnVisualInputChanged()));

    public static readonly DependencyProperty SlopeProperty =
        DependencyProperty.Register(nameof(Slope), typeof(double), typeof(FlowBarControl),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender,
                (d, _) => ((FlowBarControl)d).OnVisualInputChanged()));

    /// <summary>
    /// Contributors only feed the tooltip: a change rebuilds its text without redrawing the bar.
    /// </summary>
    public static readonly DependencyProperty ContributorsProperty =
        DependencyProperty.Register(nameof(Contributors), typeof(IReadOnlyList<FlowContributor>), typeof(FlowBarControl),
            new FrameworkPropertyMetadata(null, (d, _) => ((FlowBarControl)d).RebuildTooltip()));

    /// <summary>
    /// Every brush and pen is frozen once and shared by all instances; frozen objects are
    /// read-only, so no instance can alter the colours another one uses.
    /// </summary>
    private static readonly Brush BackgroundBrush = Freeze(new SolidColorBrush(Color.FromRgb(0x1E, 0x1E, 0x1E)));
    private static readonly Brush FrameBrush = Freeze(new SolidColorBrush(Color.FromRgb(0x2A, 0x2A, 0x2A)));
    private static readonly Brush BullBrush = Freeze(new SolidColorBrush(Color.FromArgb(0xCC, 0x33, 0xC7, 0x55)));
    private static readonly Brush BearBrush = Freeze(new SolidColorBrush(Color.FromArgb(0xCC, 0xE0, 0x5A, 0x3E)));
    private static readonly Brush MarkerBrush = Freeze(new SolidColorBrush(Colors.White));
    private static readonly Brush ZeroLineBrush = Freeze(new SolidColorBrush(Color.FromRgb(0x90, 0x90, 0x90)));
    private static readonly Brush GuideBrush = Freeze(new SolidColorBrush(Color.FromRgb(0x3A, 0x3A, 0x3A)));
    private static readonly Brush ConfidenceTrackBrush = Freeze(new SolidColorBrush(Color.FromRgb(0x33, 0x33, 0x33)));
    private static readonly Brush ConfidenceFillBrush = Freeze(new SolidColorBrush(Color.FromRgb(0xB8, 0xC0, 0xCE)));
    private static readonly Brush LabelBrush = Freeze(new SolidColorBrush(Color.FromRgb(0xB0, 0xB0, 0xB0)));
    private static readonly Brush HeaderBrush = Freeze(new SolidColorBrush(Color.FromRgb(0x80, 0xA0, 0xC0)));
    private static readonly Brush ToolTipBackgroundBrush = Freeze(new SolidColorBrush(Color.FromRgb(0x1E, 0x1E, 0x1E)));
    private static readonly Brush ToolTipForegroundBrush = Freeze(new SolidColorBrush(Color.FromRgb(0xE0, 0xE0, 0xE0)));
    private static readonly Brush ToolTipBorderBrush = Freeze(new SolidColorBrush(Color.FromRgb(0x3C, 0x3C, 0x3C)));
    private static readonly Pen ZeroLinePen = Freeze(new Pen(ZeroLineBrush, 1));
    /// <summary>
    /// Dashed pen, 3 units on and 3 off, used for the two half-range guide lines.
    /// </summary>
    private static readonly Pen GuidePen = Freeze(new Pen(GuideBrush, 1) { DashStyle = new DashStyle(new double[] { 3, 3 }, 0) });

    private const double ScaleFontSize = 10.0;
    private const double ValueFontSize = 13.0;
    private const double HeaderFontSize = 10.0;
    /// <summary>
    /// The strip width and gap are taken from the right edge before the bar is laid out, so the bar
    /// ends 6 px short of the control's right edge.
    /// </summary>
    private const double ConfidenceStripWidth = 4.0;
    private const double ConfidenceStripGap = 2.0;
    private const double HorizontalPad = 2.0;
    /// <summary>
    /// Reserves a top band for the header text and a bottom band for the scale label; the bar uses
    /// only the height between them.
    /// </summary>
    private const double VerticalPad = 18.0;

    /// <summary>
    /// Returns the frozen object itself so the call can sit directly in a field initialiser.
    /// </summary>
    private static T Freeze<T>(T f) where T : Freezable { f.Freeze(); return f; }

    public double Value
    {
        get => (double)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public double Confidence
    {
        get => (double)GetValue(ConfidenceProperty);
        set => SetValue(ConfidenceProperty, value);
    }

    public double Slope
    {
        get => (double)GetValue(SlopeProperty);
        set => SetValue(SlopeProperty, value);
    }

    public IReadOnlyList<FlowContributor>? Contributors
    {
        get => (IReadOnlyList<FlowContributor>?)GetValue(ContributorsProperty);
        set => SetValue(ContributorsProperty, value);
    }

    /// <summary>
    /// The single drawing surface. Each Render reopens it, which replaces all earlier content.
    /// </summary>
    private readonly DrawingVisual _visual = new();
    private readonly TextBlock _tooltipBody;
    private readonly ToolTip _tooltip;
    /// <summary>
    /// DPI scale passed to FormattedText. It stays 1.0 until Loaded reads the real value, so any
    /// text drawn before then uses the default scale.
    /// </summary>
    private double _pixelsPerDip = 1.0;

    public FlowBarControl()
    {
        _tooltipBody = new TextBlock
        {
            FontFamily = TypographyBehaviors.BaselGroteskBook,
            FontSize = 11,
            LineHeight = 15,
            TextWrapping = TextWrapping.Wrap,
            Foreground = ToolTipForegroundBrush
        };
        _tooltip = new ToolTip
        {
            Background = ToolTipBackgroundBrush,
            Foreground = ToolTipForegroundBrush,
            BorderBrush = ToolTipBorderBrush,
            BorderThickness = new Thickness(1),
            Padding = new Thickness(8),
            HasDropShadow = true,
            MaxWidth = 320,
            Content = _tooltipBody
        };

        // Registering the DrawingVisual as a child, together with the two overrides below, is what
        // makes its drawing appear as this element's content.
        AddVisualChild(_visual);
        SnapsToDevicePixels = true;
        UseLayoutRounding = true;

        Loaded += (_, _) => _pixelsPerDip = VisualTreeHelper.GetDpi(this).PixelsPerDip;

        ToolTip = _tooltip;
        // Fills the tooltip at construction so it shows the zero defaults before any property is
        // set.
        RebuildTooltip();
    }

    protected override int VisualChildrenCount => 1;
    /// <summary>
    /// There is exactly one child, so the index is ignored.
    /// </summary>
    protected override Visual GetVisualChild(int index) => _visual;

    protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
    {
        base.OnRenderSizeChanged(sizeInfo);
        // All geometry is derived from ActualWidth and ActualHeight, so a size change needs a
        // fresh render.
        ScheduleRender();
    }

    private void OnVisualInputChanged()
    {
        ScheduleRender();
        RebuildTooltip();
    }

    /// <summary>
    /// Non-null while a redraw is queued on the dispatcher.
    /// </summary>
    private DispatcherOperation? _pendingFlush;
    /// <summary>
    /// True only while Render runs; together with _pendingFlush it gates ScheduleRender.
    /// </summary>
    private bool _insideFlush;

    private void ScheduleRender()
    {
        // Requests made during Render are dropped, not queued, so drawing cannot schedule another
        // redraw of itself.
        if (_insideFlush) return;
        // A queued flush reads the property values current when it runs, so one render covers
        // every change made before it.
        if (_pendingFlush != null) return;
        _pendingFlush = Dispatcher.BeginInvoke(new Action(Flush), DispatcherPriority.Render);
    }

    private void Flush()
    {
        // Cleared before rendering, so a change arriving from here on queues a fresh flush.
        _pendingFlush = null;
        _insideFlush = true;
        // The finally block resets the flag even if Render throws; otherwise every later
        // ScheduleRender would return early.
        try { Render(); }
        finally { _insideFlush = false; }
    }

    private void Render()
    {
        double w = ActualWidth;
        double h = ActualHeight;

        using DrawingContext dc = _visual.RenderOpen();
        // Returning here still closes the context, which leaves the visual empty: a control too
        // small to draw shows nothing rather than a stale image.
        if (w <= HorizontalPad || h <= HorizontalPad)
        {
            return;
        }

        dc.DrawRectangle(BackgroundBrush, null, new Rect(0, 0, w, h));

        double left = HorizontalPad;
        double right = w - ConfidenceStripWidth - ConfidenceStripGap;
        // The bar is kept at least 2 px wide even when the control is narrower than the pad and
        // strip together.
        double barWidth = Math.Max(2, right - left);
        double top = VerticalPad;
        double bottom = h - VerticalPad;
        double barHeight = bottom - top;
        // With 18 px pads, any height under 40 px leaves less than 4 px of bar, so only the
        // background is drawn.
        if (barHeight < 4) return;

        double centerY = (top + bottom) / 2.0;

        dc.DrawRectangle(null, new Pen(FrameBrush, 1), new Rect(left, top, barWidth, barHeight));

        double halfRange = barHeight / 2.0;
        // The guides sit halfway between the centre and each edge, at +50 and -50 on the value
        // scale; with barHeight 100 they are 25 px above and below centre.
        double visualCenter = centerY - halfRange * 0.5;
        double farCenter = centerY + halfRange * 0.5;
        dc.DrawLine(GuidePen, new Point(left, visualCenter), new Point(right, visualCenter));
        dc.DrawLine(GuidePen, new Point(left, farCenter), new Point(right, farCenter));

        double clampedValue = Math.Clamp(Value, -100, 100);
        // Example: barHeight 100 gives halfRange 50, so Value 40 fills 20 px above centre and
        // Value -100 fills the full 50 px below it.
        double fillMagnitude = (Math.Abs(clampedValue) / 100.0) * halfRange;

        // Fills thinner than half a pixel are skipped.
        if (fillMagnitude > 0.5)
        {
            if (clampedValue >= 0)
            {
                dc.DrawRectangle(BullBrush, null, new Rect(left, centerY - fillMagnitude, barWidth, fillMagnitude));
            }
            else
            {
                dc.DrawRectangle(BearBrush, null, new Rect(left, centerY, barWidth, fillMagnitude));
            }
        }

        // The zero line is drawn after the fill so it stays visible on top of it.
        dc.DrawLine(ZeroLinePen, new Point(left, centerY), new Point(right, centerY));

        // Screen y grows downward, hence the subtraction: Value 40 with halfRange 50 puts the
        // marker 20 px above centre.
        double markerY = centerY - clampedValue / 100.0 * halfRange;
        // The marker is 3 px tall, centred on markerY, and extends 1 px past the bar on each side.
        dc.DrawRectangle(MarkerBrush, null, new Rect(left - 1, markerY - 1.5, barWidth + 2, 3));

        // The arrow appears only when the magnitude of Slope exceeds 0.5 and the bar is wider than
        // 10 px.
        if (Math.Abs(Slope) > 0.5 && barWidth > 10)
        {
            // The arrow size is capped at 8 px; narrower bars get 0.6 times their width, so a 12
            // px bar gives 7.2 px.
            double arrowSize = Math.Min(barWidth * 0.6, 8);
            double arrowCenterX = left + barWidth / 2.0;
            // The arrow's centre sits 6 px past the marker in the slope's direction. Its apex is
            // at the far end, so the triangle points up for a positive slope and down for a
            // negative one.
            double arrowY = Slope > 0 ? markerY - 6 : markerY + 6;
            var g = new StreamGeometry();
            using (var gc = g.Open())
            {
                if (Slope > 0)
                {
                    gc.BeginFigure(new Point(arrowCenterX, arrowY - arrowSize / 2), isFilled: true, isClosed: true);
                    gc.LineTo(new Point(arrowCenterX - arrowSize / 2, arrowY + arrowSize / 2), true, false);
                    gc.LineTo(new Point(arrowCenterX + arrowSize / 2, arrowY + arrowSize / 2), true, false);
                }
                else
                {
                    gc.BeginFigure(new Point(arrowCenterX, arrowY + arrowSize / 2), isFilled: true, isClosed: true);
                    gc.LineTo(new Point(arrowCenterX - arrowSize / 2, arrowY - arrowSize / 2), true, false);
                    gc.LineTo(new Point(arrowCenterX + arrowSize / 2, arrowY - arrowSize / 2), true, false);
                }
            }
            g.Freeze();
            dc.DrawGeometry(MarkerBrush, null, g);
        }

        // Confidence is clamped to 0–1 for drawing only; the tooltip shows the unclamped value.
        double conf = Math.Clamp(Confidence, 0, 1);
        double stripLeft = right + ConfidenceStripGap;

        dc.DrawRectangle(ConfidenceTrackBrush, null, new Rect(stripLeft, top, ConfidenceStripWidth, barHeight));
        // The fill grows up from the bottom: Confidence 0.25 on a 100 px bar fills the lower 25
        // px.
        double fillH = barHeight * conf;
        dc.DrawRectangle(ConfidenceFillBrush, null, new Rect(stripLeft, bottom - fillH, ConfidenceStripWidth, fillH));

        // The header goes in the top pad and the scale label in the bottom pad, each centred
        // across w - 2.
        DrawText(dc, "FLOW", left, 2, w - 2, HeaderFontSize, HeaderBrush);
        DrawText(dc, "-100", left, h - VerticalPad + 4, w - 2, ScaleFontSize, LabelBrush);

        // The format gives an explicit sign and no decimals, so 37.6 becomes +38 and exact zero
        // becomes 0.
        string valueText = clampedValue.ToString("+0;-0;0", CultureInfo.InvariantCulture);
        // The top edge is set 6.5 + ScaleFontSize px above centre, which places the number above
        // the zero line.
        DrawText(dc, valueText, left, centerY - 6.5 - ScaleFontSize, w - 2, ValueFontSize, MarkerBrush);
    }

    private void DrawText(DrawingContext dc, string text, double left, double top, double maxWidth, double fontSize, Brush brush)
    {
        var ft = new FormattedText(text, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
            MonoTypeface, fontSize, brush, _pixelsPerDip);
        // Centres the text within maxWidth starting at left; text wider than maxWidth starts at
        // left instead.
        double x = left + Math.Max(0, (maxWidth - ft.Width) / 2.0);
        dc.DrawText(ft, new Point(x, top));
    }

    private void RebuildTooltip()
    {
        var sb = new StringBuilder();
        // The tooltip shows the unclamped Value with one decimal, whereas the bar shows the
        // clamped whole number.
        sb.Append("Flow: ").Append(Value.ToString("+0.0;-0.0;0.0", CultureInfo.InvariantCulture));
        // Confidence is shown as a whole percentage: 0.42 gives 42%.
        sb.Append("   Confidence: ").Append((Confidence * 100).ToString("0", CultureInfo.InvariantCulture)).Append('%');
        sb.Append("   Slope: ").Append(Slope.ToString("+0.0;-0.0;0.0", CultureInfo.InvariantCulture));

        IReadOnlyList<FlowContributor>? list = Contributors;
        // Contributor rows follow a blank line, one per line, with each label padded to 14
        // characters; no newline follows the last row.
        if (list != null && list.Count > 0)
        {
            sb.AppendLine();
            sb.AppendLine();
            for (int i = 0; i < list.Count; i++)
            {
                FlowContributor c = list[i];
                sb.Append(c.Label.PadRight(14)).Append(c.Text);
                if (i < list.Count - 1) sb.AppendLine();
            }
        }

        _tooltipBody.Text = sb.ToString();
    }
}
