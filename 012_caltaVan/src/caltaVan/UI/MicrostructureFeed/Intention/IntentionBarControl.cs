/*
 * Draws a signed intention level as a vertical bar into a single DrawingVisual child, and keeps a
 * text tooltip in step with the same inputs. Changes to Value, Confidence and Slope, and size
 * changes, all go through ScheduleRender, which queues one Render call on the dispatcher, so
 * several property sets in a row cost one redraw. Render reads ActualWidth and ActualHeight when
 * the queued call runs and derives every coordinate from them. RebuildTooltip rewrites the tooltip
 * text from the current property values on every input change, including changes to Contributors,
 * which never trigger a redraw.
 */
namespace caltaVan.UI.MicrostructureFeed.Intention;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

/// <summary>
/// Custom-drawn vertical bar (DrawingVisual) that renders the AI 3x3 'INTENTION' composite as
/// a signed level over a fixed -100..+100 plotting range, with a thin white marker line at the
/// current value, a slope chevron and a confidence strip at the right edge. The tooltip lists
/// value, confidence, slope and the top drivers.
/// </summary>
public sealed class IntentionBarControl : FrameworkElement
{
    /// <summary>
    /// AffectsRender alone does not redraw the bar, because drawing goes into the DrawingVisual and
    /// not into OnRender, so this callback queues that redraw and refreshes the tooltip.
    /// </summary>
    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register(nameof(Value), typeof(double), typeof(IntentionBarControl),
            new FrameworkPropertyMetadata(0.0,
            FrameworkPropertyMetadataOptions.AffectsRender,
            static (d, _) => ((IntentionBarControl)d).OnVisualInputChanged()));

    public static readonly DependencyProperty ConfidenceProperty =
        DependencyProperty.Register(nameof(Confidence), typeof(double), typeof(IntentionBarControl),
            new FrameworkPropertyMetadata(0.0,
            FrameworkPropertyMetadataOptions.AffectsRender,
            static (d, _) => ((IntentionBarControl)d).OnVisualInputChanged()));

    public static readonly DependencyProperty SlopeProperty =
        DependencyProperty.Register(nameof(Slope), typeof(double), typeof(IntentionBarControl),
            new FrameworkPropertyMetadata(0.0,
            FrameworkPropertyMetadataOptions.AffectsRender,
            static (d, _) => ((IntentionBarControl)d).OnVisualInputChanged()));

    /// <summary>
    /// Contributors has no AffectsRender flag and no redraw, because drivers appear only in the
    /// tooltip. A null or empty list just leaves the drivers section out.
    /// </summary>
    public static readonly DependencyProperty ContributorsProperty =
        DependencyProperty.Register(nameof(Contributors),
            typeof(IReadOnlyList<IntentionContributor>), typeof(IntentionBarControl),
            new FrameworkPropertyMetadata(null,
            static (d, _) => ((IntentionBarControl)d).RebuildTooltip()));

    private static Typeface MonoTypeface => caltaVan.Behaviors.TypographyBehaviors.MonospaceTypeface;

    private static readonly Brush BackgroundBrush;
    private static readonly Brush FrameBrush;
    private static readonly Brush BullBrush;       // 0x33C755
    private static readonly Brush BearBrush;       // 0xE05A3E
    private static readonly Brush MarkerBrush;     // White

    private static readonly Brush ZeroLineBrush;   // soft gray #909090
    private const double ScaleFontSize = 10;
    private const double HeaderFontSize = 10;
    private const double ValueFontSize = 13;
    private static readonly Brush GuideBrush;      // dashed guide ±50 #3A3A3A

    private static readonly Brush ConfidenceTrackBrush;
    private static readonly Brush ConfidenceFillBrush;  // ash/whitish

    private static readonly Brush LabelBrush;
    private static readonly Brush HeaderBrush;

    private static readonly Brush ToolTipBackgroundBrush;
    private static readonly Brush ToolTipForegroundBrush;
    private static readonly Brush ToolTipBorderBrush;


    private static readonly Pen ZeroLinePen;

    private static readonly Pen GuidePen;

    /// <summary>
    /// The strip and the gap take 6 units from the right edge: for a width of 30 the track ends at
    /// 24 and the strip covers 26..30.
    /// </summary>
    private const double ConfidenceStripWidth = 4;
    private const double ConfidenceStripGap = 2;
    private const double HorizontalPad = 2;
    private const double VerticalPad = 18;

    /// <summary>
    /// Freezing makes each brush and pen unmodifiable, so one static instance can be shared by
    /// every control.
    /// </summary>
    private static T Freeze<T>(T f) where T : Freezable { f.Freeze(); return f; }

    static IntentionBarControl()
    {
        BackgroundBrush = Freeze(new SolidColorBrush(Color.FromRgb(0x1E, 0x1E, 0x1E)));
        FrameBrush = Freeze(new SolidColorBrush(Color.FromRgb(0x2A, 0x2A, 0x2A)));
        BullBrush = Freeze(new SolidColorBrush(Color.FromArgb(204, 0x33, 0xC7, 0x55)));
        BearBrush = Freeze(new SolidColorBrush(Color.FromArgb(204, 0xE0, 0x5A, 0x3E)));
        MarkerBrush = Freeze(new SolidColorBrush(Colors.White));
        ZeroLineBrush = Freeze(new SolidColorBrush(Color.FromRgb(0x90, 0x90, 0x90)));
        GuideBrush = Freeze(new SolidColorBrush(Color.FromRgb(0x3A, 0x3A, 0x3A)));
        ConfidenceTrackBrush = Freeze(new SolidColorBrush(Color.FromRgb(0x33, 0x33, 0x33)));
        ConfidenceFillBrush = Freeze(new SolidColorBrush(Color.FromRgb(0xB8, 0xC0, 0xCE)));
        LabelBrush = Freeze(new SolidColorBrush(Color.FromRgb(0xB0, 0xB0, 0xB0)));
        HeaderBrush = Freeze(new SolidColorBrush(Color.FromRgb(0x80, 0xA0, 0xC0)));
        ToolTipBackgroundBrush = Freeze(new SolidColorBrush(Color.FromRgb(0x1E, 0x1E, 0x1E)));
        ToolTipForegroundBrush = Freeze(new SolidColorBrush(Color.FromRgb(0xE0, 0xE0, 0xE0)));
        ToolTipBorderBrush = Freeze(new SolidColorBrush(Color.FromRgb(0x3C, 0x3C, 0x3C)));
        ZeroLinePen = Freeze(new Pen(ZeroLineBrush, 1) { });
        GuidePen = Freeze(new Pen(GuideBrush, 1) { DashStyle = new DashStyle(new double[] { 3, 3 },0) });

    }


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

    public IReadOnlyList<IntentionContributor> Contributors
    {
        get => (IReadOnlyList<IntentionContributor>)GetValue(ContributorsProperty);
        set => SetValue(ContributorsProperty, value);
    }

    private readonly TextBlock _tooltipBody;
    private readonly ToolTip _tooltip;
    private readonly DrawingVisual _visual = new();
    /// <summary>
    /// _pendingFlush holds the queued call, so repeated requests add nothing. _insideFlush is set
    /// while Render runs, so requests raised during it are dropped rather than queued.
    /// </summary>
    private DispatcherOperation _pendingFlush;
    private bool _insideFlush;
    /// <summary>
    /// Starts at 1.0 and is replaced once, on Loaded, with the DPI scale. Text drawn before then
    /// uses 1.0.
    /// </summary>
    private double _pixelsPerDip = 1.0;

    public IntentionBarControl()
    {
        _tooltipBody = new TextBlock
        {
            FontFamily = caltaVan.Behaviors.TypographyBehaviors.BaselGroteskBook,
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

        // The visual must be added here and reported through VisualChildrenCount and
        // GetVisualChild, or WPF neither shows nor hit-tests what it draws.
        AddVisualChild(_visual);
        SnapsToDevicePixels = true;
        UseLayoutRounding = true;

        Loaded += (_, _) => _pixelsPerDip = VisualTreeHelper.GetDpi(this).PixelsPerDip;
        ToolTip = _tooltip;
        RebuildTooltip();
    }

    protected override int VisualChildrenCount => 1;
    protected override Visual GetVisualChild(int index) => _visual;

    protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
    {
        base.OnRenderSizeChanged(sizeInfo);
        ScheduleRender();
    }

    private void OnVisualInputChanged()
    {
        ScheduleRender();
        RebuildTooltip();
    }

    private void ScheduleRender()
    {
        if (_insideFlush) return;
        if (_pendingFlush is not null) return;
        // Setting Value, Confidence and Slope one after another queues a single Render, which then
        // reads all three.
        _pendingFlush = Dispatcher.BeginInvoke(new Action(Flush), DispatcherPriority.Render);
    }

    private void Flush()
    {
        // The handle is cleared before Render, and the finally resets _insideFlush, so a Render
        // that throws does not block later requests.
        _pendingFlush = null;
        _insideFlush = true;
        try { Render(); }
        finally { _insideFlush = false; }
    }

    private void Render()
    {
        // RenderOpen clears the earlier drawing, so each early return below leaves the bar blank
        // instead of showing the last frame.
        double w = ActualWidth, h = ActualHeight;
        using DrawingContext dc = _visual.RenderOpen();

        if (w <= 2 || h <= 2)
            return;

        // Background — must fill the whole cell; any area not drawn stays transparent.
        dc.DrawRectangle(BackgroundBrush, null, new Rect(0, 0, w, h));

        // === Thin vertical track ===
        // The track ends before the confidence strip, which sits at the right edge past a small gap.
        double trackRight = w - ConfidenceStripWidth - ConfidenceStripGap;
        double trackX = HorizontalPad;
        double trackW = Math.Max(2, trackRight - trackX);
        double yTop = VerticalPad;
        double yBot = h - VerticalPad;
        double height = yBot - yTop;
        if (height < 4)
            return;

        // The zero line sits mid-track, so +100 maps to yTop and -100 maps to yBot. For h = 200:
        // yTop = 18, yBot = 182, zeroY = 100 and halfRange = 82.
        double zeroY = (yTop + yBot) / 2.0;
        dc.DrawRectangle(null, new Pen(FrameBrush, 1), new Rect(trackX, yTop, trackW, height));

        // dashed guide lines ±50
        double halfRange = height / 2.0;
        // The ±50 guides lie half a halfRange from zero. In the h = 200 example they fall at 59
        // and 141.
        double y50 = zeroY - halfRange * 0.5;
        double yMinus50 = zeroY + halfRange * 0.5;
        dc.DrawLine(GuidePen, new Point(trackX, y50), new Point(trackRight, y50));
        dc.DrawLine(GuidePen, new Point(trackX, yMinus50), new Point(trackRight, yMinus50));

        // === Fill from zero line toward current value ===
        // Value clamped to ±100
        double value = Math.Clamp(Value, -100.0, 100.0);
        // Value 50 gives 0.5 × 82 = 41 units, so the bull fill spans 59..100. Value -25 gives 20.5
        // units, a bear fill over 100..120.5.
        double fillAbs = Math.Abs(value) / 100.0 * halfRange;
        // Fills under half a unit are skipped. With halfRange 82, that means |Value| below about
        // 0.61 draws no fill.
        if (fillAbs > 0.5)
        {
            if (value >= 0)
            {
                Rect r = new(trackX, zeroY - fillAbs, trackW, fillAbs);
                dc.DrawRectangle(BullBrush, null, r);
            }
            else
            {
                Rect r = new(trackX, zeroY, trackW, fillAbs);
                dc.DrawRectangle(BearBrush, null, r);
            }
        }

        // === Zero line (on top) ===
        dc.DrawLine(ZeroLinePen, new Point(trackX, zeroY), new Point(trackRight, zeroY));

        // === Thin marker line at the current value ===
        double markerY = zeroY - (value / 100.0 * halfRange);
        // The marker is 3 units tall, centred on markerY, and overhangs the track by one unit on
        // each side. It uses the clamped value, so values beyond ±100 pin to the track ends.
        Rect markerRect = new(trackX - 1, markerY - 1.5, trackW + 2, 3);
        dc.DrawRectangle(MarkerBrush, null, markerRect);

        // === Slope indicator: small chevron at center ===
        double slopeMag = Slope;
        // The chevron sits 6 units above the marker for a positive slope and 6 units below for a
        // negative one. Its width is capped at 8, so a 22-unit track gives min(13.2, 8) = 8.
        if (Math.Abs(slopeMag) > 0.5 && trackW > 10)
        {
            double chevronW = Math.Min(trackW * 0.6, 8.0);
            double cx = trackX + trackW / 2;
            double cy = slopeMag > 0 ? (markerY - 6) : (markerY + 6);
            var geom = new StreamGeometry();
            using (StreamGeometryContext gc = geom.Open())
            {
                if (slopeMag > 0)
                {
                    // Apex at the top and base chevronW below; the else branch mirrors this
                    // downward. The figure is closed, so two LineTo calls complete the triangle.
                    gc.BeginFigure(new Point(cx, cy - chevronW / 2), isFilled: true, isClosed: true);
                    gc.LineTo(new Point(cx - chevronW / 2, cy + chevronW / 2), true, false);
                    gc.LineTo(new Point(cx + chevronW / 2, cy + chevronW / 2), true, false);
                }
                else
                {
                    gc.BeginFigure(new Point(cx, cy + chevronW / 2), isFilled: true, isClosed: true);
                    gc.LineTo(new Point(cx - chevronW / 2, cy - chevronW / 2), true, false);
                    gc.LineTo(new Point(cx + chevronW / 2, cy - chevronW / 2), true, false);
                }
            }
            geom.Freeze();
            dc.DrawGeometry(MarkerBrush, null, geom);
        }

        // === Confidence strip (right edge) ===
        double conf = Math.Clamp(Confidence, 0.0, 1.0);
        double stripX = trackRight + ConfidenceStripGap;
        dc.DrawRectangle(ConfidenceTrackBrush, null, new Rect(stripX, yTop, ConfidenceStripWidth, height));
        // The fill grows up from yBot. Confidence 0.6 on a 164-unit track fills 98.4 units, from
        // 83.6 down to 182.
        double confH = height * conf;
        dc.DrawRectangle(ConfidenceFillBrush, null,
            new Rect(stripX, yBot - confH, ConfidenceStripWidth, confH));

        // === Labels: header on top, scale at the bottom, numeric value just above the zero line ===
        DrawText(dc, "INT", trackX, 2, w - 2, HeaderFontSize, HeaderBrush);
        // Header and scale label sit in the padding bands: "INT" at y = 2, and "-100" 4 units
        // below yBot.
        DrawText(dc, "-100", trackX, h - VerticalPad + 4, w - 2, ScaleFontSize, LabelBrush);
        // The value's own +/- sign distinguishes bullish from bearish.
        string valueText = value.ToString("+0;-0;0", CultureInfo.InvariantCulture);
        // The value text's top is 16.5 units above the zero line. The text rounds to a whole
        // number, so 12.6 shows as +13.
        DrawText(dc, valueText, trackX, zeroY - 6.5 - ScaleFontSize,
            w - 2, ValueFontSize, MarkerBrush);
    }

    // Draws text horizontally centered in the given width using the shared monospace typeface.
    private void DrawText(DrawingContext dc, string text, double left, double top,
        double maxWidth, double fontSize, Brush brush)
    {
        var ft = new FormattedText(text, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
            MonoTypeface, fontSize, brush, _pixelsPerDip);
        // With a 28-unit band and text 18 units wide, x = 2 + 5 = 7. Text wider than the band
        // starts at left rather than at a negative offset.
        double x = left + Math.Max(0, (maxWidth - ft.Width) / 2);
        dc.DrawText(ft, new Point(x, top));
    }

    private void RebuildTooltip()
    {

        StringBuilder sb = new();
        // Example: Value 12.34, Confidence 0.756 and Slope -1.2 give "Intention: +12.3
        // Confidence: 76%   Slope: -1.2". Unlike the bar, the tooltip shows Value unclamped.
        sb.Append("Intention: ").Append(Value.ToString("+0.0;-0.0;0.0", CultureInfo.InvariantCulture));
        sb.Append("   Confidence: ").Append((Confidence * 100.0).ToString("0", CultureInfo.InvariantCulture)).Append('%');
        sb.Append("   Slope: ").Append(Slope.ToString("+0.0;-0.0;0.0", CultureInfo.InvariantCulture));

        IReadOnlyList<IntentionContributor> list = Contributors;
        if (list is not null && list.Count > 0)
        {
            sb.AppendLine();
            sb.AppendLine();
            sb.AppendLine("Top drivers:");
            for (int i = 0; i < list.Count; i++)
            {
                IntentionContributor c = list[i];
                // A zero contribution counts as '+'. No newline follows the last driver, so the
                // text ends without a blank line.
                sb.Append(' ').Append(c.SignedContribution >= 0 ? '+' : '-');
                sb.Append(' ').Append(c.Label).Append("   ").Append(c.SignedContribution.ToString("+0.00;-0.00;0.00", CultureInfo.InvariantCulture));
                if (i < list.Count - 1)
                    sb.AppendLine();
            }
        }

        _tooltipBody.Text = sb.ToString();
    }
}
