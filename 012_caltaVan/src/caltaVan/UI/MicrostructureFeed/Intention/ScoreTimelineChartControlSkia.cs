/*
 * Draws a live scrolling chart of four time series (intention, flow, absorption and absorption
 * strength) onto a Skia canvas, split into a cached base picture and an overlay redrawn every
 * frame. Property changes, size changes, a 100 ms ticker and collection events mark the base dirty
 * through ScheduleFullRender, or through ScheduleDataRender, which skips the rebuild while the
 * window's right edge stays in the same pixel column. OnPrepareFrame calls RebuildBasePicture,
 * which filters and sorts each series into the _rendered* lists and stores the plot geometry
 * fields; OnPaintSurface replays the picture and runs RenderOverlay. Mouse handlers read that
 * stored geometry to set a snapped CrosshairTime and a Y value, and the wheel zooms either the Y
 * half-range or WindowDuration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Threading;
using SkiaSharp;
using caltaVan.UI.MicrostructureFeed.Absorption;
using caltaVan.UI.MicrostructureFeed.Flow;
using caltaVan.UI.MicrostructureFeed.Skia;

namespace caltaVan.UI.MicrostructureFeed.Intention;

/// <summary>
/// SkiaSharp-rendered port of <see cref="ScoreTimelineChartControl"/>. Bottom-center dock under MICRO: signed
/// Intention line (green/red) plus absorption flow overlay and confidence strength band.
///
/// Y axis is a symmetric half-range around zero (default <see cref="DefaultYHalfRange"/>), zoomable with the mouse
/// wheel over the right-side axis area.
///
/// This control does NOT resample. The visible window is filtered by timestamp and rendered 1:1.
/// </summary>
public sealed partial class ScoreTimelineChartControlSkia : SkiaCanvasElement
{
    // Plot insets. The right inset holds the Y axis labels and the crosshair value tag.
    private const double PlotLeftPad = 0;
    /// <summary>
    /// Besides holding the labels, this width is the boundary both the wheel handler and
    /// GetZoomCursor use: a pointer X greater than ActualWidth minus 72 counts as being over the Y
    /// axis.
    /// </summary>
    private const double PlotRightPad = 72;
    private const double PlotTopPad = 0;
    /// <summary>
    /// Leaves a small strip under the plot so the bottom frame line and the lower axis label are
    /// not drawn on the control's last pixel row.
    /// </summary>
    private const double PlotBottomPad = 4;
    /// <summary>
    /// Used for the Y axis labels, the crosshair value tag and the emphasized legend rows; the
    /// secondary legend rows use a literal 10 instead.
    /// </summary>
    private const double AxisFontSize = 11;

    // ---- Label fonts (Basel Grotesk via the shared SkiaTypography cache; Windows font-link fallback) -----------

    // One API for Basel, system UI fallback, and .NET 8 glyph/font linking. This control is intentionally the "label-heavy"
    // variant: labels should always match the app-wide typography instead of the SkiaSharp default face.
    private static SKTypeface LabelTypeface => SkiaTypography.BaselGroteskBook;

    /// <summary>
    /// A value equal to the half-range maps to the plot's top edge, and its negative maps to the
    /// bottom edge; at 100, a value of 50 sits halfway between the zero line and the top.
    /// </summary>
    private const double DefaultYHalfRange = 100;
    /// <summary>
    /// Lower bound for wheel zoom-in; the wheel handler checks it both before and after rounding.
    /// </summary>
    private const double MinYHalfRange = 5;
    /// <summary>
    /// The upper bound equals the default, so the wheel can only zoom in from the default and back
    /// out to it.
    /// </summary>
    private const double MaxYHalfRange = 100;
    /// <summary>
    /// One wheel notch divides or multiplies the half-range by this step. From 100, one notch in
    /// gives 86.96, which rounds to 87.
    /// </summary>
    private const double YZoomStep = 1.15;

    /// <summary>
    /// Only OnMouseWheel clamps to these bounds; a WindowDuration set through the binding is used
    /// exactly as given.
    /// </summary>
    private const double MinWindowSeconds = 10;
    private const double MaxWindowSeconds = 3600;

    /// <summary>
    /// Width (in DIPs) reserved on the right of the plot for a "present-forward" future area. Extends seam lines (flow,
    /// intention, absorption, strength) horizontally through the gap as a trend projection. Suppressed when
    /// <see cref="ShowFutureGap"/> is false, when the plot is historical, or when the plot is too narrow to spare the gap.
    /// </summary>
    private const double FutureGapPx = 50;

    /// <summary>
    /// Used twice in the legend: as the extra width added to the widest text row, and as the
    /// vertical gap kept between the legend and the pointer.
    /// </summary>
    private const double CrosshairLabelCursorClearance = 12;

    // ---- Colors -----------------------------------------------------------------------------------------------

    private static readonly SKColor BackgroundColor = new(30, 30, 30);
    /// <summary>
    /// The zero line uses this solid gray; the dashed guides at half the range use the darker
    /// GuideColor.
    /// </summary>
    private static readonly SKColor ZeroColor = new(144, 144, 144);
    private static readonly SKColor GuideColor = new(58, 58, 58);
    private static readonly SKColor AxisTextColor = new(160, 160, 160);
    /// <summary>
    /// Bull and bear colors only tint the intention crosshair dot and legend row, chosen by the
    /// value's sign; the intention line itself is drawn in LineColor.
    /// </summary>
    private static readonly SKColor BullColor = new(51, 199, 85);
    private static readonly SKColor BearColor = new(224, 90, 62);
    private static readonly SKColor FlowColor = new(255, 166, 61);
    private static readonly SKColor AbsorptionColor = new(199, 77, 210);
    private static readonly SKColor AbsorptionStrengthColor = new(110, 212, 232);
    private static readonly SKColor LineColor = new(224, 224, 224);
    /// <summary>
    /// The alpha of 160 lets the dashed crosshair read as lighter than the data lines it crosses.
    /// </summary>
    private static readonly SKColor CrosshairLineColor = new(224, 224, 224, 160);
    private static readonly SKColor CrosshairLabelBg = new(38, 38, 38, 232);
    private static readonly SKColor CrosshairLabelBorder = new(85, 85, 85);
    private static readonly SKColor AxisFrameColor = new(58, 58, 58);

    // ---- Cached base picture ----------------------------------------------------------------------------------

    private SKPicture? _basePicture;

    // ---- Plot layout state (reset each rebuild) ---------------------------------------------------------------

    private double _plotLeft, _plotTop, _plotWidth, _plotHeight;
    /// <summary>
    /// _plotMid is the zero line's Y and _plotHalf is the pixel distance from it to either edge;
    /// both are copied from the last rebuild so the overlay and the value tag map values the same
    /// way the base picture did.
    /// </summary>
    private double _plotMid, _plotHalf;
    /// <summary>
    /// _windowStart anchors TimeToX and the pointer-to-time mapping. Both window bounds are fixed
    /// at rebuild time, not at paint time.
    /// </summary>
    private DateTime _windowStart, _windowEnd;
    /// <summary>
    /// False whenever the last rebuild found the plot too small; RenderOverlay and UpdateCrosshair
    /// then draw nothing or clear the crosshair.
    /// </summary>
    private bool _hasPlot;
    /// <summary>
    /// These lists hold the filtered, time-sorted samples of the last rebuild; the nearest-point
    /// lookups binary-search them, so they must stay sorted by Time.
    /// </summary>
    private List<IntentionPoint>? _renderedPoints;
    private List<FlowPoint>? _renderedFlowPoints;
    private List<AbsorptionPoint>? _renderedAbsorptionPoints;
    private List<AbsorptionStrengthPoint>? _renderedAbsorptionStrengthPoints;

    // Reusable paint instances.
    private readonly SKPaint _bgPaint = new() { IsAntialias = false, Style = SKPaintStyle.Fill, Color = BackgroundColor };
    /// <summary>
    /// Paints are created once per control and reused on every rebuild and frame.
    /// </summary>
    private readonly SKPaint _zeroPaint = new() { IsAntialias = false, Style = SKPaintStyle.Stroke, Color = ZeroColor, StrokeWidth = 1f };
    /// <summary>
    /// Dash intervals of 3 on and 3 off; these guides mark half of the current half-range above and
    /// below zero.
    /// </summary>
    private readonly SKPaint _guidePaint = new() { IsAntialias = true, Style = SKPaintStyle.Stroke, Color = GuideColor, StrokeWidth = 1f, PathEffect = SKPathEffect.CreateDash(new float[] { 3f, 3f }, 0f) };
    private readonly SKPaint _axisFramePaint = new() { IsAntialias = false, Style = SKPaintStyle.Stroke, Color = AxisFrameColor, StrokeWidth = 0.5f };
    private readonly SKPaint _intentionLinePaint = new() { IsAntialias = true, Style = SKPaintStyle.Stroke, Color = LineColor, StrokeWidth = 1.4f, StrokeJoin = SKStrokeJoin.Round, StrokeCap = SKStrokeCap.Round };
    private readonly SKPaint _flowLinePaint = new() { IsAntialias = true, Style = SKPaintStyle.Stroke, Color = FlowColor, StrokeWidth = 1.2f, StrokeJoin = SKStrokeJoin.Round, StrokeCap = SKStrokeCap.Round };
    private readonly SKPaint _absorptionLinePaint = new() { IsAntialias = true, Style = SKPaintStyle.Stroke, Color = AbsorptionColor, StrokeWidth = 1.2f, StrokeJoin = SKStrokeJoin.Round, StrokeCap = SKStrokeCap.Round };
    private readonly SKPaint _absorptionStrengthLinePaint = new() { IsAntialias = true, Style = SKPaintStyle.Stroke, Color = AbsorptionStrengthColor, StrokeWidth = 1f, PathEffect = SKPathEffect.CreateDash(new float[] { 4f, 3f }, 0f) };
    private readonly SKPaint _crosshairPaint = new() { IsAntialias = true, Style = SKPaintStyle.Stroke, Color = CrosshairLineColor, StrokeWidth = 0.8f, PathEffect = SKPathEffect.CreateDash(new float[] { 2f, 3f }, 0f) };
    private readonly SKPaint _labelBgPaint = new() { IsAntialias = false, Style = SKPaintStyle.Fill, Color = CrosshairLabelBg };
    private readonly SKPaint _labelBorderPaint = new() { IsAntialias = false, Style = SKPaintStyle.Stroke, Color = CrosshairLabelBorder, StrokeWidth = 1f };
    /// <summary>
    /// The dot paint has no fixed color; RenderOverlay sets Color before each circle, so every draw
    /// must assign it first.
    /// </summary>
    private readonly SKPaint _dotPaint = new() { IsAntialias = true, Style = SKPaintStyle.Fill };
    /// <summary>
    /// The text paint's Color is also overwritten by each text draw, so callers pass the color they
    /// want instead of relying on its current value.
    /// </summary>
    private readonly SKPaint _textPaint = new() { IsAntialias = true, Color = AxisTextColor };
    /// <summary>
    /// The seam between the past area and the future gap, faded to alpha 112.
    /// </summary>
    private readonly SKPaint _nowBoundaryPaint = new() { IsAntialias = true, Style = SKPaintStyle.Stroke, Color = new SKColor(160, 160, 160, 112), StrokeWidth = 0.8f, PathEffect = SKPathEffect.CreateDash(new float[] { 2f, 3f }, 0f) };
    /// <summary>
    /// The future-gap paints reuse each series color at alpha 128 so the flat projections read as
    /// weaker than the real lines.
    /// </summary>
    private readonly SKPaint _intentionFuturePaint = new() { IsAntialias = true, Style = SKPaintStyle.Stroke, Color = LineColor.WithAlpha(128), StrokeWidth = 1.4f, StrokeCap = SKStrokeCap.Round };
    private readonly SKPaint _flowFuturePaint = new() { IsAntialias = true, Style = SKPaintStyle.Stroke, Color = FlowColor.WithAlpha(128), StrokeWidth = 1.2f, StrokeCap = SKStrokeCap.Round };
    private readonly SKPaint _absorptionFuturePaint = new() { IsAntialias = true, Style = SKPaintStyle.Stroke, Color = AbsorptionColor.WithAlpha(128), StrokeWidth = 1.2f, StrokeCap = SKStrokeCap.Round };
    private readonly SKPaint _strengthFuturePaint = new() { IsAntialias = true, Style = SKPaintStyle.Stroke, Color = AbsorptionStrengthColor.WithAlpha(128), StrokeWidth = 1f, StrokeCap = SKStrokeCap.Round, PathEffect = SKPathEffect.CreateDash(new float[] { 4f, 3f }, 0f) };

    /// <summary>
    /// One path per series, reused across rebuilds; the series builders call Reset before adding
    /// the new points.
    /// </summary>
    private readonly SKPath _intentionPath = new();
    private readonly SKPath _flowPath = new();
    private readonly SKPath _absorptionPath = new();
    private readonly SKPath _strengthPath = new();

    // ---- Dependency properties --------------------------------------------------------------------------------

    public static readonly DependencyProperty PointsProperty =
        DependencyProperty.Register(nameof(Points), typeof(IEnumerable), typeof(ScoreTimelineChartControlSkia),
            new FrameworkPropertyMetadata(default(IEnumerable), FrameworkPropertyMetadataOptions.AffectsRender, OnPointsChanged));

    /// <summary>
    /// All four series properties accept any IEnumerable. Items that are not of the expected point
    /// type are skipped when the visible window is collected, and a replaced collection triggers a
    /// full rebuild.
    /// </summary>
    public static readonly DependencyProperty FlowPointsProperty =
        DependencyProperty.Register(nameof(FlowPoints), typeof(IEnumerable), typeof(ScoreTimelineChartControlSkia),
            new FrameworkPropertyMetadata(default(IEnumerable), FrameworkPropertyMetadataOptions.AffectsRender, OnFlowPointsChanged));

    public static readonly DependencyProperty AbsorptionPointsProperty =
        DependencyProperty.Register(nameof(AbsorptionPoints), typeof(IEnumerable), typeof(ScoreTimelineChartControlSkia),
            new FrameworkPropertyMetadata(default(IEnumerable), FrameworkPropertyMetadataOptions.AffectsRender, OnAbsorptionPointsChanged));

    public static readonly DependencyProperty AbsorptionStrengthPointsProperty =
        DependencyProperty.Register(nameof(AbsorptionStrengthPoints), typeof(IEnumerable), typeof(ScoreTimelineChartControlSkia),
            new FrameworkPropertyMetadata(default(IEnumerable), FrameworkPropertyMetadataOptions.AffectsRender, OnAbsorptionStrengthPointsChanged));

    /// <summary>
    /// Defaults to three minutes. It binds two-way by default so wheel zoom on the time axis writes
    /// the new duration back to the source.
    /// </summary>
    public static readonly DependencyProperty WindowDurationProperty =
        DependencyProperty.Register(nameof(WindowDuration), typeof(TimeSpan), typeof(ScoreTimelineChartControlSkia),
            new FrameworkPropertyMetadata(TimeSpan.FromMinutes(3),
                FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, _) => ((ScoreTimelineChartControlSkia)d).ScheduleFullRender()));

    /// <summary>
    /// Null means live mode, where the window ends at DateTime.Now. A value pins the right edge to
    /// that time, which also turns off the future gap, the ticker-driven rebuilds and the
    /// data-driven rebuilds.
    /// </summary>
    public static readonly DependencyProperty ManualXEndProperty =
        DependencyProperty.Register(nameof(ManualXEnd), typeof(DateTime?), typeof(ScoreTimelineChartControlSkia),
            new FrameworkPropertyMetadata(default(DateTime?),
                FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, _) => ((ScoreTimelineChartControlSkia)d).ScheduleFullRender()));

    /// <summary>
    /// Any change of this value resets the vertical zoom to its default half-range.
    /// </summary>
    public static readonly DependencyProperty HomeSignalProperty =
        DependencyProperty.Register(nameof(HomeSignal), typeof(int), typeof(ScoreTimelineChartControlSkia),
            new PropertyMetadata(0, OnHomeSignalChanged));

    /// <summary>
    /// A property-changed callback runs only when the value actually changes, so a host must change
    /// the number, for example by incrementing it, to trigger a reset.
    /// </summary>
    private static void OnHomeSignalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var ctrl = (ScoreTimelineChartControlSkia)d;
        // Resets only the vertical zoom; WindowDuration and ManualXEnd are left untouched here.
        ctrl._yHalfRange = DefaultYHalfRange;
        ctrl.ScheduleFullRender();
    }

    /// <summary>
    /// Bindable both ways so several charts can share one crosshair time. It is not AffectsRender,
    /// so a change only repaints the overlay.
    /// </summary>
    public static readonly DependencyProperty CrosshairTimeProperty =
        DependencyProperty.Register(nameof(CrosshairTime), typeof(DateTime?), typeof(ScoreTimelineChartControlSkia),
            new FrameworkPropertyMetadata(default(DateTime?), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnCrosshairTimeChanged));

    private static void OnCrosshairTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var ctrl = (ScoreTimelineChartControlSkia)d;
        // A time set from outside carries no pointer Y, so the horizontal crosshair line is
        // dropped; a time set by UpdateCrosshair keeps the Y it just stored.
        if (!ctrl._isSettingCrosshairLocally)
            ctrl._crosshairY = null;
        // Invalidate without marking the base dirty: the cached picture is replayed and only the
        // overlay changes.
        ctrl.Invalidate();
    }

    public DateTime? CrosshairTime
    {
        get => (DateTime?)GetValue(CrosshairTimeProperty);
        set => SetValue(CrosshairTimeProperty, value);
    }

    // Future-area switch; defaults to enabled for the "present-forward" view.
    public static readonly DependencyProperty ShowFutureGapProperty =
        DependencyProperty.Register(nameof(ShowFutureGap), typeof(bool), typeof(ScoreTimelineChartControlSkia),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender,
                (d, _) => ((ScoreTimelineChartControlSkia)d).ScheduleFullRender()));

    /// <summary>
    /// When false, the past area uses the full plot width and no projections or seam line are
    /// drawn.
    /// </summary>
    public bool ShowFutureGap
    {
        get => (bool)GetValue(ShowFutureGapProperty);
        set => SetValue(ShowFutureGapProperty, value);
    }

    public IEnumerable? Points
    {
        get => (IEnumerable?)GetValue(PointsProperty);
        set => SetValue(PointsProperty, value);
    }

    public IEnumerable? FlowPoints
    {
        get => (IEnumerable?)GetValue(FlowPointsProperty);
        set => SetValue(FlowPointsProperty, value);
    }

    public IEnumerable? AbsorptionPoints
    {
        get => (IEnumerable?)GetValue(AbsorptionPointsProperty);
        set => SetValue(AbsorptionPointsProperty, value);
    }

    public IEnumerable? AbsorptionStrengthPoints
    {
        get => (IEnumerable?)GetValue(AbsorptionStrengthPointsProperty);
        set => SetValue(AbsorptionStrengthPointsProperty, value);
    }

    public DateTime? ManualXEnd
    {
        get => (DateTime?)GetValue(ManualXEndProperty);
        set => SetValue(ManualXEndProperty, value);
    }

    public int HomeSignal
    {
        get => (int)GetValue(HomeSignalProperty);
        set => SetValue(HomeSignalProperty, value);
    }

    public TimeSpan WindowDuration
    {
        get => (TimeSpan)GetValue(WindowDurationProperty);
        set => SetValue(WindowDurationProperty, value);
    }
    /// <summary>
    /// Not a dependency property, so it cannot be bound. The wheel keeps it within 5 to 100, and
    /// HomeSignal or a double-click resets it to 100.
    /// </summary>
    private double _yHalfRange = DefaultYHalfRange;

    /// <summary>
    /// Starts true so the first prepared frame builds the picture.
    /// </summary>
    private bool _baseDirty = true;
    /// <summary>
    /// Negative infinity marks that no pointer is over the control; OnMouseLeave restores this
    /// value.
    /// </summary>
    private Point _lastPointerPos = new(double.NegativeInfinity, double.NegativeInfinity);
    /// <summary>
    /// Lets OnCrosshairTimeChanged tell this control's own writes apart from binding-driven ones.
    /// </summary>
    private bool _isSettingCrosshairLocally = false;
    /// <summary>
    /// Pointer Y in control DIPs, or null when no horizontal crosshair line should be shown.
    /// </summary>
    private double? _crosshairY = null;
    /// <summary>
    /// Pixel column index of the window's right edge at the last live rebuild, computed as
    /// now.Ticks divided by the ticks per pixel; -1 never matches, so it forces the next data event
    /// to rebuild.
    /// </summary>
    private long _lastBaseRebuildPixelEdge = -1;

    private readonly DispatcherTimer _liveTicker;

    public ScoreTimelineChartControlSkia()
    {
        // Render priority keeps ticks from running ahead of drawing. Each tick rebuilds in live
        // mode so the window scrolls even when no new data arrives.
        _liveTicker = new DispatcherTimer(DispatcherPriority.Render) { Interval = TimeSpan.FromMilliseconds(100) };
        _liveTicker.Tick += (_, _) => { if (!ManualXEnd.HasValue) ScheduleFullRender(); };
        // The timer runs only while the control is in the visual tree; Unloaded stops it so a
        // detached chart does not keep rebuilding.
        Loaded += (_, _) => _liveTicker.Start();
        Unloaded += (_, _) => _liveTicker.Stop();
    }

    /// <summary>
    /// Moves the CollectionChanged subscription from the old collection to the new one so a
    /// replaced collection stops triggering renders. A collection that does not raise change events
    /// is redrawn only on replacement or by the live ticker.
    /// </summary>
    private static void OnPointsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var ctrl = (ScoreTimelineChartControlSkia)d;
        if (e.OldValue is INotifyCollectionChanged oldEvt) oldEvt.CollectionChanged -= ctrl.OnCollectionChanged;
        if (e.NewValue is INotifyCollectionChanged newEvt) newEvt.CollectionChanged += ctrl.OnCollectionChanged;
        ctrl.ScheduleFullRender();
    }

    private static void OnFlowPointsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var ctrl = (ScoreTimelineChartControlSkia)d;
        if (e.OldValue is INotifyCollectionChanged oldEvt) oldEvt.CollectionChanged -= ctrl.OnFlowCollectionChanged;
        if (e.NewValue is INotifyCollectionChanged newEvt) newEvt.CollectionChanged += ctrl.OnFlowCollectionChanged;
        ctrl.ScheduleFullRender();
    }

    private static void OnAbsorptionPointsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var ctrl = (ScoreTimelineChartControlSkia)d;
        if (e.OldValue is INotifyCollectionChanged oldEvt) oldEvt.CollectionChanged -= ctrl.OnAbsorptionCollectionChanged;
        if (e.NewValue is INotifyCollectionChanged newEvt) newEvt.CollectionChanged += ctrl.OnAbsorptionCollectionChanged;
        ctrl.ScheduleFullRender();
    }

    private static void OnAbsorptionStrengthPointsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var ctrl = (ScoreTimelineChartControlSkia)d;
        if (e.OldValue is INotifyCollectionChanged oldEvt) oldEvt.CollectionChanged -= ctrl.OnAbsorptionStrengthCollectionChanged;
        if (e.NewValue is INotifyCollectionChanged newEvt) newEvt.CollectionChanged += ctrl.OnAbsorptionStrengthCollectionChanged;
        ctrl.ScheduleFullRender();
    }

    private void OnCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        // All four collection handlers take the throttled path rather than forcing a rebuild on
        // every insert.
        ScheduleDataRender();
    }

    private void OnFlowCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        ScheduleDataRender();
    }

    private void OnAbsorptionCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        ScheduleDataRender();
    }

    private void OnAbsorptionStrengthCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        ScheduleDataRender();
    }

    private void ScheduleFullRender()
    {
        // The rebuild itself is deferred to OnPrepareFrame; setting the flag and invalidating only
        // requests it.
        _baseDirty = true;
        _lastBaseRebuildPixelEdge = -1; // Forces immediate redraw on Render dispatch.
        Invalidate();
    }

    private void ScheduleDataRender()
    {
        // With a pinned window the visible range does not move, so new tail data is ignored until
        // something else forces a full render.
        if (ManualXEnd.HasValue) return; // Static views do not update on tails
        // Width of the plot area, measured from the pads alone.
        double w = ActualWidth - PlotLeftPad - PlotRightPad;
        if (w > 2)
        {
            // Example: a 572 DIP wide control gives w = 500; three minutes is 1,800,000,000 ticks,
            // so one pixel covers 3,600,000 ticks, which is 0.36 s.
            double pixelDurationTicks = WindowDuration.Ticks / w;
            if (pixelDurationTicks > 0)
            {
                // The double is truncated to a long before it is compared with the index
                // RebuildBasePicture stored, so data arriving within the same 0.36 s column
                // returns early.
                var currentEdge = DateTime.Now.Ticks / pixelDurationTicks;
                if ((long)currentEdge == _lastBaseRebuildPixelEdge)
                {
                    return; // Sub-pixel update, no need to rebuild path buffers.
                }
            }
        }
        // Reached when the column has moved or the width is too small to measure; both cases
        // rebuild.
        ScheduleFullRender();
    }

    protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
    {
        base.OnRenderSizeChanged(sizeInfo);
        // The layout depends on the control size, so any resize invalidates the cached picture.
        ScheduleFullRender();
    }

    protected override void OnDpiChangedInvalidateCaches()
    {
        // The picture is disposed here as well as marked dirty, so OnPrepareFrame rebuilds it even
        // if the flag is cleared later.
        _baseDirty = true;
        DisposePicture();
    }

    private void DisposePicture()
    {
        // The SKPicture holds native resources, so it is disposed before the reference is dropped.
        _basePicture?.Dispose();
        _basePicture = null;
    }

    // ---- Render path ------------------------------------------------------------------------------------------

    protected override void OnPrepareFrame(double widthDip, double heightDip)
    {
        // Below 4 DIP in either direction no layout is possible; the stale picture, if any, is
        // kept.
        if (widthDip <= 4 || heightDip <= 4) return;
        // The null check also catches the case where the last rebuild returned early without
        // recording a picture, so that case is retried on every frame.
        if (_baseDirty || _basePicture == null)
        {
            // The profiler scope is disposed when the block ends, so it times only the rebuild.
            using (ChartRenderProfiler.BeginFrame("ScoreTimelineChart.Skia.Base"))
            {
                RebuildBasePicture(widthDip, heightDip);
                _baseDirty = false;
            }
        }
    }

    protected override void OnPaintSurface(SKCanvas canvas, double widthDip, double heightDip)
    {
        using (ChartRenderProfiler.BeginFrame("ScoreTimelineChart.Skia.Paint"))
        {
            if (widthDip <= 4 || heightDip <= 4) return;
            // The picture can be null after an early return in RebuildBasePicture; the overlay
            // still runs and exits on _hasPlot.
            if (_basePicture != null)
                canvas.DrawPicture(_basePicture);

            // The overlay is drawn after the picture so the crosshair, dots and legend sit on top
            // of the series.
            using (ChartRenderProfiler.BeginFrame("ScoreTimelineChart.Skia.Overlay"))
                RenderOverlay(canvas);
        }
    }

    /// <summary>
    /// Order matters: the old picture is disposed, the shared render state is cleared before the
    /// size check can return, and the window and geometry fields are stored before any series is
    /// drawn, because TimeToX reads _windowStart and _plotWidth.
    /// </summary>
    private void RebuildBasePicture(double widthDip, double heightDip)
    {
        DisposePicture();
        double left = PlotLeftPad;
        double right = widthDip - PlotRightPad;
        double top = PlotTopPad;
        double bottom = heightDip - PlotBottomPad;
        double plotWidth = right - left;
        double plotHeight = bottom - top;
        // Cleared first so an undersized rebuild leaves no stale geometry or point lists for the
        // overlay and the crosshair to use.
        _hasPlot = false;
        _renderedPoints = null;
        _renderedFlowPoints = null;
        _renderedAbsorptionPoints = null;
        _renderedAbsorptionStrengthPoints = null;
        if (plotWidth <= 4 || plotHeight <= 4) return;

        // DateTime.Now is local time, so point timestamps are compared against local times.
        DateTime now = ManualXEnd ?? DateTime.Now;
        DateTime windowStart = now - WindowDuration;
        double tStart = windowStart.Ticks;
        double tEnd = now.Ticks;
        // Kept to at least one tick so the time-axis painter never divides by zero on an empty
        // window.
        double tSpan = Math.Max(1, tEnd - tStart);

        // The plot spans [left, left + plotWidthPast + FutureGapPx]. The trailing strip is the rightmost
        // FutureGapPx pixels and is reserved as a "present-forward" area. It is used ONLY when the
        // caller hasn't pinned a historical ManualXEnd (default null = live tail) AND the plot is wide enough to
        // spare the gap.
        double futureGapPx = (ShowFutureGap && ManualXEnd == null && plotWidth > 100)
            ? FutureGapPx
            : 0;
        // Example: a 600 DIP control gives plotWidth 528; with the 50 DIP gap the past area is 478
        // wide and nowX is 478.
        double plotWidthPast = plotWidth - futureGapPx;
        // Seam X derives from plotWidthPast (NOT the full plotWidth).
        double nowX = left + plotWidthPast;

        // mid is the zero line, and half is the pixel distance from it to the top or bottom edge.
        double mid = top + plotHeight / 2.0;
        double half = plotHeight / 2.0;

        // Each series is collected for the same inclusive window and sorted by time.
        List<IntentionPoint> visiblePoints = CollectIntentionVisible(windowStart, now);
        List<FlowPoint> visibleFlow = CollectFlowVisible(windowStart, now);
        List<AbsorptionPoint> visibleAbsorption = CollectAbsorptionVisible(windowStart, now);
        List<AbsorptionStrengthPoint> visibleStrength = CollectAbsorptionStrengthVisible(windowStart, now);

        // These fields are written before the picture is recorded because TimeToX, called by the
        // series builders below, reads them.
        _plotLeft = left;
        _plotTop = top;
        _plotWidth = plotWidthPast; // Past area width (mouse-driven geometry math stays anchored to it).
        _plotHeight = plotHeight;
        _plotMid = mid;
        _plotHalf = half;
        _windowStart = windowStart;
        _windowEnd = now;
        _renderedPoints = visiblePoints;
        _renderedFlowPoints = visibleFlow;
        _renderedAbsorptionPoints = visibleAbsorption;
        _renderedAbsorptionStrengthPoints = visibleStrength;
        _hasPlot = true;

        // The recording bounds cover the whole control, including the right inset where the labels
        // go.
        var recorder = new SKPictureRecorder();
        SKCanvas rc = recorder.BeginRecording(new SKRect(0, 0, (float)widthDip, (float)heightDip));

        // 1. Background.
        rc.DrawRect(new SKRect(0, 0, (float)widthDip, (float)heightDip), _bgPaint);

        // 2. Clip to plot rect.
        rc.Save();
        // Clips to the full plot including the future gap; values beyond the half-range are cut at
        // the edges instead of being drawn into the insets.
        rc.ClipRect(new SKRect((float)left, (float)top, (float)right, (float)bottom), SKClipOperation.Intersect, antialias: false);

        // The ticks are spaced over the past width only, so they line up with the series X
        // positions.
        SkiaTimeAxisGridPainter.DrawVerticalTimeTicks(rc, left, top, bottom, plotWidthPast, tStart, tSpan, windowStart, now);
        // Guides at plus and minus half the half-range, for example at plus and minus 50 at the
        // default zoom; they extend across the future gap to the right edge.
        rc.DrawLine((float)left, (float)(mid - half * 0.5), (float)right, (float)(mid - half * 0.5), _guidePaint);
        rc.DrawLine((float)left, (float)(mid + half * 0.5), (float)right, (float)(mid + half * 0.5), _guidePaint);
        rc.DrawLine((float)left, (float)mid, (float)right, (float)mid, _zeroPaint);

        // Falls back to the default so a non-positive half-range never becomes a divisor.
        double scale = _yHalfRange > 0 ? _yHalfRange : DefaultYHalfRange;

        // Draw layers from back to front.
        BuildAndDrawSeries(rc, _absorptionPath, visibleAbsorption, a => a.Time, a => a.Value, scale, mid, half, _absorptionLinePaint, signedClip: false);
        // Later draws cover earlier ones: absorption first, then strength, then flow, and
        // intention last, on top.
        BuildAndDrawStrengthSeries(rc, _strengthPath, visibleStrength, scale, mid, half);
        BuildAndDrawSeries(rc, _flowPath, visibleFlow, f => f.Time, f => f.Value, scale, mid, half, _flowLinePaint, signedClip: false);
        BuildAndDrawSeries(rc, _intentionPath, visiblePoints, p => p.Time, p => p.Value, scale, mid, half, _intentionLinePaint, signedClip: false);

        // Drawn while the plot clip is still in effect so projection endpoints stay in the reserved gap.
        if (futureGapPx > 0)
            DrawFutureExtensions(rc, nowX, right, scale, mid, half, visibleAbsorption, visibleStrength, visibleFlow, visiblePoints);

        // Restores the state saved before the clip so the seam, frame and labels can reach outside
        // the plot.
        rc.Restore();

        // "Now" seam line between past and future areas (alpha-faded for distinction).
        if (futureGapPx > 0)
            rc.DrawLine((float)nowX, (float)top, (float)nowX, (float)bottom, _nowBoundaryPaint);

        // 3. Frame lines along the right and bottom edges of the plot rect.
        rc.DrawLine((float)right, (float)top, (float)right, (float)bottom, _axisFramePaint);
        // The axis labels are placed in the inset next to the right frame line.
        rc.DrawLine((float)left, (float)bottom, (float)right, (float)bottom, _axisFramePaint);

        // 4. Right-side Y axis labels: +range, zero, -range.
        string scaleLabel = _yHalfRange.ToString("0", CultureInfo.InvariantCulture);
        // The upper label's top sits one DIP below the plot top, the zero label is lifted by half
        // its height around mid, and the lower label is raised by its font size plus two to stay
        // above the bottom.
        DrawAxisLabel(rc, "+" + scaleLabel, right + 4, top + 1, AxisTextColor, AxisFontSize, false);
        DrawAxisLabel(rc, "0", right + 4, mid - 5.5, AxisTextColor, AxisFontSize, false);
        DrawAxisLabel(rc, "-" + scaleLabel, right + 4, bottom - AxisFontSize - 2, AxisTextColor, AxisFontSize, false);

        // 5. Remember the pixel edge of this rebuild so sub-pixel data updates can skip a rebuild, then cache the picture.
        if (ManualXEnd == null && plotWidthPast > 2)
        {
            // Uses the same ticks-per-pixel formula as ScheduleDataRender, so the stored column
            // index can be compared with the one computed there.
            double pixelDurationTicks = WindowDuration.Ticks / plotWidthPast;
            if (pixelDurationTicks > 0)
            {
                _lastBaseRebuildPixelEdge = (long)(now.Ticks / pixelDurationTicks);
            }
        }
        // EndRecording produces the immutable picture that each paint replays until the next
        // rebuild.
        _basePicture = recorder.EndRecording();
    }

    /// <summary>
    /// Both window ends are inclusive. The result is sorted because the path is built from left to
    /// right and NearestIndex binary-searches the list; a null source returns an empty list.
    /// </summary>
    private List<IntentionPoint> CollectIntentionVisible(DateTime windowStart, DateTime windowEnd)
    {
        var output = new List<IntentionPoint>(64);
        if (Points == null) return output;
        foreach (object o in Points)
        {
            if (o is not IntentionPoint p) continue;
            if (p.Time < windowStart || p.Time > windowEnd) continue;
            output.Add(p);
        }
        // Samples with equal times may come out in any order, since List.Sort is not stable.
        output.Sort((a, b) => a.Time.CompareTo(b.Time));
        return output;
    }

    private List<FlowPoint> CollectFlowVisible(DateTime windowStart, DateTime windowEnd)
    {
        var output = new List<FlowPoint>(64);
        if (FlowPoints == null) return output;
        foreach (object o in FlowPoints)
        {
            if (o is not FlowPoint p) continue;
            if (p.Time < windowStart || p.Time > windowEnd) continue;
            output.Add(p);
        }
        output.Sort((a, b) => a.Time.CompareTo(b.Time));
        return output;
    }

    private List<AbsorptionPoint> CollectAbsorptionVisible(DateTime windowStart, DateTime windowEnd)
    {
        var output = new List<AbsorptionPoint>(64);
        if (AbsorptionPoints == null) return output;
        foreach (object o in AbsorptionPoints)
        {
            if (o is not AbsorptionPoint p) continue;
            if (p.Time < windowStart || p.Time > windowEnd) continue;
            output.Add(p);
        }
        output.Sort((a, b) => a.Time.CompareTo(b.Time));
        return output;
    }

    private List<AbsorptionStrengthPoint> CollectAbsorptionStrengthVisible(DateTime windowStart, DateTime windowEnd)
    {
        var output = new List<AbsorptionStrengthPoint>(64);
        if (AbsorptionStrengthPoints == null) return output;
        foreach (object o in AbsorptionStrengthPoints)
        {
            if (o is not AbsorptionStrengthPoint p) continue;
            if (p.Time < windowStart || p.Time > windowEnd) continue;
            output.Add(p);
        }
        output.Sort((a, b) => a.Time.CompareTo(b.Time));
        return output;
    }

    /// <summary>
    /// Maps each sample to x through TimeToX and to y = mid - (v / scale) * half. Example: with mid
    /// 100, half 100 and scale 100, a value of -40 gives y = 140. Values beyond the scale land
    /// outside the plot and are cut off by the caller's clip.
    /// </summary>
    private void BuildAndDrawSeries<T>(
        SKCanvas canvas,
        SKPath path,
        List<T> samples,
        Func<T, DateTime> timeOf,
        Func<T, double> valueOf,
        double scale,
        double mid,
        double half,
        SKPaint paint,
        bool signedClip)
    {
        // An empty series draws nothing, and the path keeps its old contents without drawing them.
        if (samples.Count == 0) return;
        path.Reset();
        bool started = false;
        for (int i = 0; i < samples.Count; i++)
        {
            T s = samples[i];
            float x = (float)TimeToX(timeOf(s));
            double v = valueOf(s);
            // With signedClip set, negative values are drawn at zero; every caller in this class
            // passes false.
            if (signedClip && v < 0) v = 0;
            float y = (float)(mid - (v / scale) * half);
            // The first sample starts a new contour, and each later one extends it, so the series
            // is one unbroken polyline.
            if (!started) { path.MoveTo(x, y); started = true; }
            else path.LineTo(x, y);
        }
        canvas.DrawPath(path, paint);
    }

    /// <summary>
    /// Strength is clamped to the 0 to 100 range before it is mapped, so it never goes below the
    /// zero line; with a half-range under 100, high strengths run off the top and are clipped.
    /// </summary>
    private void BuildAndDrawStrengthSeries(
        SKCanvas canvas,
        SKPath path,
        List<AbsorptionStrengthPoint> samples,
        double scale,
        double mid,
        double half)
    {
        if (samples.Count == 0) return;
        path.Reset();
        bool started = false;
        for (int i = 0; i < samples.Count; i++)
        {
            AbsorptionStrengthPoint s = samples[i];
            float x = (float)TimeToX(s.Time);
            double v = Math.Clamp(s.Strength, 0, 100);
            float y = (float)(mid - (v / scale) * half);
            if (!started) { path.MoveTo(x, y); started = true; }
            else path.LineTo(x, y);
        }
        canvas.DrawPath(path, _absorptionStrengthLinePaint);
    }

    /// <summary>
    /// Extends each seam's last-known value horizontally through the reserved future gap as a "present-forward" trend
    /// projection. Line seams (absorption / strength / flow / intention) are drawn at reduced alpha for visual
    /// distinction. Called inside the plot clip.
    /// </summary>
    private void DrawFutureExtensions(
        SKCanvas canvas,
        double nowX,
        double plotRight,
        double scale,
        double mid,
        double half,
        List<AbsorptionPoint> abs,
        List<AbsorptionStrengthPoint> str,
        List<FlowPoint> flow,
        List<IntentionPoint> intention)
    {
        // Each projection is a flat line at the last sample's value, drawn from the now seam to
        // the plot's right edge. The last element is the latest sample because the lists are
        // sorted.
        float x0 = (float)nowX;
        float x1 = (float)plotRight;

        if (abs.Count > 0)
        {
            double v = abs[^1].Value;
            // The projections are pinned to the plot edge with ClampToPlot, whereas the past lines
            // are clipped.
            float y = (float)ClampToPlot(mid - ((v / scale) * half));
            canvas.DrawLine(x0, y, x1, y, _absorptionFuturePaint);
        }
        if (str.Count > 0)
        {
            double v = Math.Clamp(str[^1].Strength, 0, 100);
            float y = (float)ClampToPlot(mid - ((v / scale) * half));
            canvas.DrawLine(x0, y, x1, y, _strengthFuturePaint);
        }
        if (flow.Count > 0)
        {
            double v = flow[^1].Value;
            float y = (float)ClampToPlot(mid - ((v / scale) * half));
            canvas.DrawLine(x0, y, x1, y, _flowFuturePaint);
        }
        if (intention.Count > 0)
        {
            double v = intention[^1].Value;
            float y = (float)ClampToPlot(mid - ((v / scale) * half));
            canvas.DrawLine(x0, y, x1, y, _intentionFuturePaint);
        }
    }

    /// <summary>
    /// Example: in a 180 s window, a point 90 s after the start gives f = 0.5, so x is the left
    /// edge plus half of the 478 DIP past width, which is 239.
    /// </summary>
    private double TimeToX(DateTime t)
    {
        double span = WindowDuration.TotalSeconds;
        // A zero or negative duration maps every time to the left edge instead of dividing by
        // zero.
        if (span <= 0) return _plotLeft;
        double f = (t - _windowStart).TotalSeconds / span;
        // Times outside the window are pinned to the nearest edge, so they never reach into the
        // future gap.
        if (f < 0) f = 0; else if (f > 1) f = 1;
        return _plotLeft + f * _plotWidth;
    }

    /// <summary>
    /// Uses only the geometry and lists stored by the last rebuild, so the crosshair matches the
    /// cached picture even if data has changed since then.
    /// </summary>
    private void RenderOverlay(SKCanvas canvas)
    {
        if (!_hasPlot) return;
        double scale = _yHalfRange > 0 ? _yHalfRange : DefaultYHalfRange;

        double plotRight = _plotLeft + _plotWidth;
        double plotBottom = _plotTop + _plotHeight;
        IntentionPoint? pt = null;
        FlowPoint? flowAtT = null;
        AbsorptionPoint? absAtT = null;
        AbsorptionStrengthPoint? strAtT = null;
        double? cx = null;

        // CrosshairTime may come from another chart through the binding, so it need not match a
        // sample in this chart.
        System.Nullable<DateTime> ct = CrosshairTime;
        if (ct != null)
        {
            DateTime dt = ct.Value;
            var cxRaw = TimeToX(dt);
            if (cxRaw >= _plotLeft && cxRaw <= plotRight)
            {
                cx = cxRaw;
                // Each series is searched separately for the sample closest in time; the dots are
                // drawn at the crosshair X, not at each sample's own X.
                pt = FindNearestPoint(dt);
                flowAtT = FindNearestFlowPoint(dt);
                absAtT = FindNearestAbsorptionPoint(dt);
                strAtT = FindNearestAbsorptionStrengthPoint(dt);
            }
        }

        canvas.Save();
        // The clip covers only the past area, so the crosshair lines stop at the now seam.
        canvas.ClipRect(new SKRect((float)_plotLeft, (float)_plotTop, (float)plotRight, (float)plotBottom), SKClipOperation.Intersect, antialias: false);

        if (cx != null)
        {
            double cxVal = cx.Value;
            canvas.DrawLine((float)cxVal, (float)_plotTop, (float)cxVal, (float)plotBottom, _crosshairPaint);
            if (absAtT != null)
            {
                AbsorptionPoint p = absAtT.Value;
                // Dots for values beyond the half-range are pinned to the plot edge so they stay
                // visible.
                double py = ClampToPlot(_plotMid - ((p.Value / scale) * _plotHalf));
                _dotPaint.Color = AbsorptionColor;
                canvas.DrawCircle((float)cxVal, (float)py, 2.5f, _dotPaint);
            }
            if (strAtT != null)
            {
                var p = strAtT.Value;
                double v = Math.Clamp(p.Strength, 0, 100);
                double py = ClampToPlot(_plotMid - ((v / scale) * _plotHalf));
                _dotPaint.Color = AbsorptionStrengthColor;
                canvas.DrawCircle((float)cxVal, (float)py, 2.2f, _dotPaint);
            }
            if (flowAtT != null)
            {
                FlowPoint p = flowAtT.Value;
                double py = ClampToPlot(_plotMid - ((p.Value / scale) * _plotHalf));
                _dotPaint.Color = FlowColor;
                canvas.DrawCircle((float)cxVal, (float)py, 2.5f, _dotPaint);
            }
            if (pt != null)
            {
                IntentionPoint p = pt.Value;
                double py = ClampToPlot(_plotMid - ((p.Value / scale) * _plotHalf));
                // The intention dot is the largest at radius 3 and is drawn last, so it sits on
                // top of the other dots.
                _dotPaint.Color = p.Value >= 0 ? BullColor : BearColor;
                canvas.DrawCircle((float)cxVal, (float)py, 3.0f, _dotPaint);
            }
        }

        if (_crosshairY != null)
        {
            var cy = _crosshairY.Value;
            // A stored Y outside the plot, which can remain after a resize, is not drawn.
            if (cy >= _plotTop && cy <= plotBottom)
            {
                canvas.DrawLine((float)_plotLeft, (float)cy, (float)plotRight, (float)cy, _crosshairPaint);
            }
        }

        canvas.Restore();

        // Drawn after the clip is restored because the tag extends past the past area's right
        // edge.
        if (_crosshairY != null)
        {
            var cy = _crosshairY.Value;
            if (cy >= _plotTop && cy <= plotBottom)
            {
                // Inverts the value mapping. Example: with mid 100, half 100, scale 100 and cy 50,
                // the value is +50. Max(..., 1) keeps the divisor at least one.
                double valueUnits = (_plotMid - cy) / Math.Max(_plotHalf, 1.0) * scale;
                DrawCrosshairValueTag(canvas, cy, valueUnits);
            }
        }

        if (cx != null)
        {
            double cxVal = cx.Value;
            // The legend is shown only when at least one series has a sample to report.
            if (pt != null || flowAtT != null || absAtT != null || strAtT != null)
            {
                // When the pointer is over the chart, the legend is placed so it does not cover the pointer;
                // otherwise it sits at the top of the plot.
                Point? pointerAvoid = IsMouseOver ? _lastPointerPos : null;
                DrawCrosshairLabel(canvas, cxVal, pt, flowAtT, absAtT, strAtT, pointerAvoid);
            }
        }
    }

    /// <summary>
    /// The tag's left edge is two DIP right of the past area, so when the future gap is shown the
    /// tag sits inside that gap instead of the axis inset.
    /// </summary>
    private void DrawCrosshairValueTag(SKCanvas canvas, double cy, double value)
    {
        // Negative values already carry their minus sign, so only non-negative values get a plus
        // sign prepended.
        string label = (value >= 0 ? "+" : "") + value.ToString("0", CultureInfo.InvariantCulture);
        using var font = new SKFont(LabelTypeface, (float)AxisFontSize);
        var metrics = font.Metrics;
        double labelHeight = metrics.Descent - metrics.Ascent;
        float textWidth = font.MeasureText(label);
        double x = _plotLeft + _plotWidth + 2;
        double width = textWidth + 8;
        // The height is one line of text, ascent to descent, plus one DIP above and below.
        double height = labelHeight + 2;
        var tag = new SKRect((float)x, (float)(cy - height / 2.0), (float)(x + width), (float)(cy + height / 2.0));

        canvas.DrawRect(tag, _labelBgPaint);
        canvas.DrawRect(tag, _labelBorderPaint);

        // Centers the text line vertically in the tag; Ascent is negative, so subtracting it moves
        // the baseline down.
        float baselineY = (float)(tag.Top + (tag.Height - labelHeight) / 2.0 - metrics.Ascent);
        _textPaint.Color = AxisTextColor;
        canvas.DrawText(label, tag.Left + 4, baselineY, font, _textPaint);
    }

    /// <summary>
    /// Pins a Y coordinate to the plot's vertical range; X is not clamped.
    /// </summary>
    private double ClampToPlot(double y)
    {
        if (y < _plotTop) return _plotTop;
        if (y > _plotTop + _plotHeight) return _plotTop + _plotHeight;
        return y;
    }

    /// <summary>
    /// One legend line. LineHeight is 1.25 times the font size, so 13.75 for 11 and 12.5 for 10.
    /// </summary>
    private readonly record struct RowSpec(string Text, double FontSize, SKColor Color, bool Bold)
    {
        public double LineHeight => FontSize * 1.25;
    }

    /// <param name="pointerAvoid">Mouse position in control-local DIP space, or null when the pointer is not over the control.</param>
    private void DrawCrosshairLabel(SKCanvas canvas, double cx, IntentionPoint? pt, FlowPoint? flowAtT, AbsorptionPoint? absAtT, AbsorptionStrengthPoint? strAtT, Point? pointerAvoid)
    {
        // Exactly one present series is emphasized: intention if present, otherwise flow, then
        // absorption, then strength. The emphasized row uses the 11 size with a time row below it;
        // intention always adds its own confidence and time row.
        bool flowEmphasized = !pt.HasValue && flowAtT.HasValue;
        bool absEmphasized = !pt.HasValue && !flowAtT.HasValue && absAtT.HasValue;
        bool strEmphasized = !pt.HasValue && !flowAtT.HasValue && !absAtT.HasValue && strAtT.HasValue;

        var rows = new List<RowSpec>(5);
        if (pt.HasValue)
        {
            IntentionPoint intentionPoint = pt.Value;
            rows.Add(new RowSpec($"int {(intentionPoint.Value >= 0 ? "+" : "")}{intentionPoint.Value.ToString("0", CultureInfo.InvariantCulture)}", AxisFontSize, (intentionPoint.Value >= 0 ? BullColor : BearColor), true));
            // Confidence is multiplied by 100, so 0.734 shows as "conf 73%".
            rows.Add(new RowSpec($"conf {(intentionPoint.Confidence * 100).ToString("0", CultureInfo.InvariantCulture)}%  {intentionPoint.Time.ToString("HH:mm:ss", CultureInfo.InvariantCulture)}", 10.0, AxisTextColor, false));
        }
        if (flowAtT.HasValue)
        {
            FlowPoint flowPoint = flowAtT.Value;
            rows.Add(new RowSpec($"flow {(flowPoint.Value >= 0 ? "+" : "")}{flowPoint.Value.ToString("0", CultureInfo.InvariantCulture)}", flowEmphasized ? AxisFontSize : 10.0, FlowColor, flowEmphasized));
            if (flowEmphasized)
            {
                rows.Add(new RowSpec(flowPoint.Time.ToString("HH:mm:ss", CultureInfo.InvariantCulture), 10.0, AxisTextColor, false));
            }
        }
        if (absAtT.HasValue)
        {
            AbsorptionPoint absorptionPoint = absAtT.Value;
            rows.Add(new RowSpec($"abs {(absorptionPoint.Value >= 0 ? "+" : "")}{absorptionPoint.Value.ToString("0", CultureInfo.InvariantCulture)}", absEmphasized ? AxisFontSize : 10.0, AbsorptionColor, absEmphasized));
            if (absEmphasized)
            {
                rows.Add(new RowSpec(absorptionPoint.Time.ToString("HH:mm:ss", CultureInfo.InvariantCulture), 10.0, AxisTextColor, false));
            }
        }
        if (strAtT.HasValue)
        {
            AbsorptionStrengthPoint strengthPoint = strAtT.Value;
            rows.Add(new RowSpec($"str {strengthPoint.Strength.ToString("0", CultureInfo.InvariantCulture)}", strEmphasized ? AxisFontSize : 10.0, AbsorptionStrengthColor, strEmphasized));
            if (strEmphasized)
            {
                rows.Add(new RowSpec(strengthPoint.Time.ToString("HH:mm:ss", CultureInfo.InvariantCulture), 10.0, AxisTextColor, false));
            }
        }

        // Starts at 8 DIP of padding. Example: intention plus flow gives rows of 13.75, 12.5 and
        // 12.5 with 2 DIP gaps, so the height is 8 + 13.75 + 14.5 + 14.5 = 50.75.
        double maxTextWidth = 0;
        double maxLineHeight = 8;
        for (int i = 0; i < rows.Count; i++)
        {
            RowSpec r = rows[i];
            double w = MeasureText(r.Text, r.FontSize, r.Bold);
            if (w > maxTextWidth) maxTextWidth = w;
            maxLineHeight += r.LineHeight + (i == 0 ? 0 : 2);
        }

        // Horizontal sizing: widest row plus padding.
        double labelWidth = maxTextWidth + CrosshairLabelCursorClearance;
        // The legend is confined to the past area, the same bounds the overlay clip uses.
        double plotRight = _plotLeft + _plotWidth;
        double plotBottom = _plotTop + _plotHeight;
        // The pointer is avoided only when it is inside the past area; otherwise the legend is
        // pinned to the top.
        bool pointerInPlot = pointerAvoid != null &&
                             pointerAvoid.Value.X >= _plotLeft && pointerAvoid.Value.X <= plotRight &&
                             pointerAvoid.Value.Y >= _plotTop && pointerAvoid.Value.Y <= plotBottom;

        // Default placement is 8 DIP right of the crosshair, flipped to the left when it would overflow, then
        // clamped inside the plot. Vertically the label goes above or below the pointer when it is in the plot.
        double labelX = cx + 8;
        // Example: with cx 470, a plot right edge of 478 and a width of 80, 558 overflows, so the
        // legend moves to 470 - 8 - 80 = 382.
        if (labelX + labelWidth > plotRight) labelX = cx - 8 - labelWidth;
        // On a plot narrower than the legend, it is pinned to the left edge and may run past the
        // right.
        if (labelX < _plotLeft) labelX = _plotLeft;

        double labelY;
        if (pointerInPlot)
        {
            var pos = pointerAvoid!.Value;
            // The legend goes above the pointer with a 12 DIP gap if it fits; otherwise it goes
            // below the pointer, moved up if needed so its bottom stays inside the plot.
            double labelAbove = pos.Y - maxLineHeight - CrosshairLabelCursorClearance;
            double labelBelow = pos.Y + CrosshairLabelCursorClearance;
            labelY = labelAbove >= _plotTop
                    ? labelAbove
                    : Math.Min(labelBelow, plotBottom - maxLineHeight);
            // If the legend would still cover the pointer, with a 2 DIP margin, it is skipped for
            // this frame rather than drawn under the cursor.
            if (LabelContainsCursor(new Rect(labelX, labelY, labelWidth, maxLineHeight), pos)) return;
        }
        else
        {
            // Pointer is outside the plot: the legend anchors just inside the plot top with a small padding.
            labelY = _plotTop + 2;
        }

        var rect = new SKRect((float)labelX, (float)labelY, (float)(labelX + labelWidth), (float)(labelY + maxLineHeight));
        canvas.DrawRect(rect, _labelBgPaint);
        canvas.DrawRect(rect, _labelBorderPaint);

        // Rows start 3 DIP below the top with 2 DIP between rows, matching the height sum above;
        // text starts 6 DIP in, so the 12 DIP of added width splits evenly on both sides.
        double dy = labelY + 3;
        for (int i = 0; i < rows.Count; i++)
        {
            if (i > 0) dy += 2;
            RowSpec row = rows[i];
            DrawAxisLabel(canvas, row.Text, labelX + 6, dy, row.Color, row.FontSize, row.Bold);
            dy += row.LineHeight;
        }
    }

    /// <summary>Tests a candidate legend rect against a square of <see cref="CrosshairLabelCursorClearance"/> around the pointer.</summary>
    private static bool LabelHitsCursorBox(Rect label, Point cursor)
    {
        // The knockout square is 24 by 24 DIP, centered on the pointer.
        var knockout = new Rect(
            cursor.X - CrosshairLabelCursorClearance,
            cursor.Y - CrosshairLabelCursorClearance,
            CrosshairLabelCursorClearance * 2,
            CrosshairLabelCursorClearance * 2);
        return label.IntersectsWith(knockout);
    }

    private static bool LabelContainsCursor(Rect label, Point cursor)
    {
        // Strict comparisons with a 2 DIP margin, so a pointer exactly 2 DIP outside an edge does
        // not count as contained.
        return cursor.X > label.X - 2 && cursor.X < label.Right + 2 &&
               cursor.Y > label.Y - 2 && cursor.Y < label.Bottom + 2;
    }

    private double MeasureText(string text, double fontSize, bool bold)
    {
        // Measured with the same typeface and size that DrawAxisLabel uses, so the legend box fits
        // the drawn text.
        using var font = new SKFont(LabelTypeface, (float)fontSize);
        return font.MeasureText(text);
    }

    private void DrawAxisLabel(SKCanvas canvas, string text, double x, double y, SKColor color, double fontSize, bool bold)
    {
        // y is the top of the text; the baseline sits one ascent below it.
        using var font = new SKFont(LabelTypeface, (float)fontSize);
        // Skia's Ascent is negative, so subtracting it moves the baseline below the requested top.
        var metrics = font.Metrics;
        float baselineY = (float)(y - metrics.Ascent);
        // The shared text paint is recolored for every call.
        _textPaint.Color = color;
        canvas.DrawText(text, (float)x, baselineY, font, _textPaint);
    }

    // ---- Cursor / crosshair -----------------------------------------------------------------------------------

    protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
    {
        base.OnMouseMove(e);
        // The position is kept so the legend can avoid the pointer on later frames, including
        // repaints that come from the ticker.
        _lastPointerPos = e.GetPosition(this);
        UpdateCrosshair(_lastPointerPos);

        // Cursor shows which axis the wheel zooms.
        Cursor = GetZoomCursor(_lastPointerPos, ActualWidth);
    }

    /// <summary>
    /// Resetting the sentinel and clearing the crosshair happen together so no legend placement
    /// uses a position that is no longer under the pointer.
    /// </summary>
    protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
    {
        base.OnMouseLeave(e);
        _lastPointerPos = new(double.NegativeInfinity, double.NegativeInfinity);
        ClearCrosshair();
        Cursor = System.Windows.Input.Cursors.Arrow;
    }

    /// <summary>
    /// Uses the same boundary as OnMouseWheel, so the cursor shape matches the axis a wheel turn
    /// would zoom.
    /// </summary>
    private static System.Windows.Input.Cursor GetZoomCursor(Point pos, double width)
    {
        if (width <= 4) return System.Windows.Input.Cursors.Arrow;
        double labelStart = width - PlotRightPad;

        if (pos.X > labelStart)
        {
            return System.Windows.Input.Cursors.SizeNS; // Y axis zoom
        }
        else
        {
            return System.Windows.Input.Cursors.SizeWE; // X axis zoom
        }
    }

    protected override void OnMouseWheel(System.Windows.Input.MouseWheelEventArgs e)
    {
        base.OnMouseWheel(e);
        // A zero delta would leave the range as it is, so the event is ignored.
        if (e.Delta == 0) return;

        double widthDip = ActualWidth;
        double heightDip = ActualHeight;
        if (widthDip <= 4 || heightDip <= 4) return;

        Point pos = e.GetPosition(this);
        // A positive delta, the wheel turned away from the user, zooms in, which shrinks the
        // visible range.
        bool zoomIn = e.Delta > 0;

        // Zooming in divides by the step and zooming out multiplies by it, so the two round-trip exactly.
        double factor = zoomIn ? 1.0 / YZoomStep : YZoomStep;

        // Example: from 87, zooming out gives 100.05, which is clamped to 100; from 5, zooming in
        // gives 4.35, which is clamped back to 5, equals the current range and returns without a
        // render.
        if (pos.X > widthDip - PlotRightPad) // Y Axis
        {
            double newYRange = _yHalfRange * factor;
            if (newYRange < MinYHalfRange) newYRange = MinYHalfRange;
            if (newYRange > MaxYHalfRange) newYRange = MaxYHalfRange;
            // Round to the nearest integer so the Y labels (which are integer-formatted via
            // `ToString("0")`) stay aligned with the visible bounds.
            newYRange = Math.Round(newYRange);
            // The second check is needed because rounding could move a clamped value below the
            // minimum.
            if (newYRange < MinYHalfRange) newYRange = MinYHalfRange;
            if (Math.Abs(newYRange - _yHalfRange) < 1e-9)
            {
                e.Handled = true;
                return;
            }
            // The half-range is not a dependency property, so the rebuild is scheduled here
            // directly.
            _yHalfRange = newYRange;
            ScheduleFullRender();
        }
        else // X Axis
        {
            // Example: 180 s zoomed in once gives 156.52 s. Writing WindowDuration runs its change
            // callback, which schedules the rebuild, and pushes the value back through the two-way
            // binding.
            double newSec = WindowDuration.TotalSeconds * factor;
            if (newSec < MinWindowSeconds) newSec = MinWindowSeconds;
            if (newSec > MaxWindowSeconds) newSec = MaxWindowSeconds;
            WindowDuration = TimeSpan.FromSeconds(newSec);
        }
        e.Handled = true;
    }

    protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
    {
        base.OnMouseLeftButtonDown(e);

        // The first click of a double-click is not handled, so only the second click resets the
        // view.
        if (e.ClickCount >= 2)
        {
            bool changed = false;

            // Reset vertical zoom.
            if (Math.Abs(_yHalfRange - DefaultYHalfRange) > 1e-9)
            {
                _yHalfRange = DefaultYHalfRange;
                changed = true;
            }

            // Reset time scroll (return to present).
            if (ManualXEnd.HasValue)
            {
                // Clearing ManualXEnd runs its own change callback as well, returning the chart to
                // live mode.
                ManualXEnd = null;
                changed = true;
            }

            if (changed)
            {
                ScheduleFullRender();
            }

            // Marked handled even when nothing changed, so the double-click is not passed on.
            e.Handled = true;
        }
    }

    private void UpdateCrosshair(Point pos)
    {
        double plotRight = _plotLeft + _plotWidth;
        double plotBottom = _plotTop + _plotHeight;
        // The bounds come from the last rebuild, so a pointer over the future gap or the axis
        // inset clears the crosshair.
        if (!_hasPlot ||
            pos.X < _plotLeft ||
            pos.X > plotRight ||
            pos.Y < _plotTop ||
            pos.Y > plotBottom)
        {
            ClearCrosshair();
            return;
        }

        double span = WindowDuration.TotalSeconds;
        // Clears the crosshair instead of dividing by a zero width or duration.
        if (span <= 0 || _plotWidth <= 0)
        {
            ClearCrosshair();
            return;
        }

        // Derive the timestamp linearly from the mouse x-pos within the chart's physical width
        double frac = (pos.X - _plotLeft) / _plotWidth;
        // Example: a pointer 239 DIP into a 478 DIP past area in a 180 s window gives frac 0.5, so
        // the time is 90 s after the window start.
        if (frac < 0) frac = 0; else if (frac > 1) frac = 1;
        DateTime virtualTime = _windowStart + TimeSpan.FromSeconds(frac * span);

        // Only the intention series sets the snap; the other series are looked up again in
        // RenderOverlay using the snapped time.
        IntentionPoint? p = FindNearestPoint(virtualTime);

        // Snap the crosshair to the actual data point time so it perfectly matches the rendered plot geometry
        // Fallback to virtualTime if no points exist in the window to prevent clearing the crosshair on silence
        DateTime snappedTime = (p.HasValue) ? p.Value.Time : virtualTime;

        // Y-axis crosshair stores the framework Y (DIP, Y-down), the same space ClampToPlot and the value tag use.
        _crosshairY = pos.Y;

        // The flag keeps OnCrosshairTimeChanged from clearing the Y just stored; the finally block
        // clears it even if a binding throws.
        _isSettingCrosshairLocally = true;
        try
        {
            CrosshairTime = snappedTime;
        }
        finally
        {
            _isSettingCrosshairLocally = false;
        }

        // Repaints even when the snapped time is unchanged, because the Y line and the legend
        // position depend on the pointer.
        Invalidate();
    }

    /// <summary>
    /// Returns null when the last rebuild had no intention points in the window; otherwise returns
    /// the sample nearest in time.
    /// </summary>
    private System.Nullable<IntentionPoint> FindNearestPoint(DateTime t)
    {
        var pts = _renderedPoints;
        if (pts is null || pts.Count == 0) return default;
        int index = NearestIndex(pts.Count, i => pts[i].Time, t);
        return pts[index];
    }

    private System.Nullable<FlowPoint> FindNearestFlowPoint(DateTime t)
    {
        var pts = _renderedFlowPoints;
        if (pts is null || pts.Count == 0) return default;
        int index = NearestIndex(pts.Count, i => pts[i].Time, t);
        return pts[index];
    }

    private System.Nullable<AbsorptionPoint> FindNearestAbsorptionPoint(DateTime t)
    {
        var pts = _renderedAbsorptionPoints;
        if (pts is null || pts.Count == 0) return default;
        int index = NearestIndex(pts.Count, i => pts[i].Time, t);
        return pts[index];
    }

    private System.Nullable<AbsorptionStrengthPoint> FindNearestAbsorptionStrengthPoint(DateTime t)
    {
        var pts = _renderedAbsorptionStrengthPoints;
        if (pts is null || pts.Count == 0) return default;
        int index = NearestIndex(pts.Count, i => pts[i].Time, t);
        return pts[index];
    }

    /// <summary>
    /// Binary search for the first index whose time is at or after t, then one step back if the
    /// previous sample is strictly closer. Example: times 10, 20, 30 with t = 24 give 20; with t =
    /// 25 the tie goes to 30. Requires count of at least one and sorted times.
    /// </summary>
    private static int NearestIndex(int count, Func<int, DateTime> at, DateTime t)
    {
        int lo = 0, hi = count - 1;
        // hi starts at count - 1, so a t later than every sample ends on the last index rather
        // than going out of range.
        while (lo < hi) { int mid = (lo + hi) >> 1; if (at(mid) < t) lo = mid + 1; else hi = mid; }
        if (lo > 0 && (t - at(lo - 1)).Duration() < (at(lo) - t).Duration()) lo--;
        return lo;
    }
}
