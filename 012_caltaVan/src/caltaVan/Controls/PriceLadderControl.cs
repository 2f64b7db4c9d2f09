using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Threading;
using caltaVan.Behaviors;
using caltaVan.Services;
using caltaVan.UI.MicrostructureFeed;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace caltaVan.Controls;

/// <summary>
/// Renders an aggregated depth ladder (ask half on top, bid half on bottom, mid-strip in the
/// middle) directly to a <see cref="DrawingVisual"/> using the shared Basel Grotesk glyph
/// pipeline. Subscribes to a single symbol's book ladder via
/// <see cref="ILevel2BookService.ObserveBookLadder"/> at a 50/side cap and renders it.
///
/// <para>Geometry:</para>
/// <para>• rowHeight = 20 DIP, priceColumnWidth = 78 DIP, horizontalPad = 4 DIP</para>
/// <para>• midStripHeight = 20 DIP</para>
/// <para>• minLadderWidth = 206 DIP</para>
///
/// Subscription lifecycle is bound to control Loaded / Unloaded; symbol changes re-subscribe in place.
/// </summary>
public sealed class PriceLadderControl : FrameworkElement
{
    // -------------------------------------------------------------
    // Layout constants — kept in DIPs, scaled at render time.
    // -------------------------------------------------------------
    private const double RowHeight = 20;
    private const double PriceColumnWidth = 78;
    private const double HorizontalPad = 4;
    private const double PriceFontSize = 13;
    private const double SizeFontSize = 12;
    private const double MidFontSize = 10;
    private const double MidStripHeight = 20;
    private const double PlaceholderFontSize = 12;

    // Depth levels requested per side.
    private const int LadderLevelsPerSide = 50;
    private const double MinLadderWidth = 206;

    // -------------------------------------------------------------
    // Color choices — frozen Brushes, stable so we don't churn one per redraw.
    // -------------------------------------------------------------
    //
    // Toned buy/sell colors for the depth-bar fill so the bar reads as a subdued
    // backdrop behind the price text rather than competing with it.
    private static readonly Brush BidBarBrush = new SolidColorBrush(Color.FromArgb(0x55, 0x33, 0xC7, 0x55));   // #33C755 @ 33%
    private static readonly Brush AskBarBrush = new SolidColorBrush(Color.FromArgb(0x55, 0xE0, 0x5A, 0x3E));   // #E05A3E @ 33%

    private static readonly Brush BackgroundBrush = new SolidColorBrush(Color.FromRgb(0x1E, 0x1E, 0x1E));
    private static readonly Brush GridBrush = new SolidColorBrush(Color.FromRgb(0x2A, 0x2A, 0x2A));
    private static readonly Brush PriceTextBrush = new SolidColorBrush(Color.FromRgb(0xE0, 0xE0, 0xE0));
    private static readonly Brush SizeTextBrush = new SolidColorBrush(Color.FromRgb(0xD0, 0xD0, 0xD0));
    private static readonly Brush MidTextBrush = new SolidColorBrush(Color.FromRgb(0x90, 0x90, 0x90));
    private static readonly Brush PlaceholderBrush = new SolidColorBrush(Color.FromRgb(0x60, 0x60, 0x60));
    private static readonly Pen MidLinePen;
    private static readonly Brush HoverRowBrush;

    static PriceLadderControl()
    {
        // Freeze the static brushes post-construction so we can use them across cells without
        // any per-render allocation. (Freeze requires all values set first.)
        BidBarBrush.Freeze();
        AskBarBrush.Freeze();

        MidLinePen = new Pen(new SolidColorBrush(Color.FromRgb(0x4A, 0x4A, 0x4A)), 1.0);
        MidLinePen.Freeze();

        HoverRowBrush = new SolidColorBrush(Color.FromArgb(0x50, 0xFF, 0xC1, 0x07));  // amber @ ~30% alpha
        ((SolidColorBrush)HoverRowBrush).Freeze();

        ((SolidColorBrush)BackgroundBrush).Freeze();
        ((SolidColorBrush)GridBrush).Freeze();
        ((SolidColorBrush)PriceTextBrush).Freeze();
        ((SolidColorBrush)SizeTextBrush).Freeze();
        ((SolidColorBrush)MidTextBrush).Freeze();
        ((SolidColorBrush)PlaceholderBrush).Freeze();
    }

    // -------------------------------------------------------------
    // DP: Symbol — settable from XAML or VM.
    // -------------------------------------------------------------
    public static readonly DependencyProperty SymbolProperty = DependencyProperty.Register(
        nameof(Symbol), typeof(string), typeof(PriceLadderControl),
        new PropertyMetadata(null, SymbolPropertyChanged));

    public string? Symbol
    {
        get => (string?)GetValue(SymbolProperty);
        set => SetValue(SymbolProperty, value);
    }

    private static void SymbolPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((PriceLadderControl)d).SymbolChanged();
    }

    /// <summary>
    /// Symbol-switch hook: clear the current ladder back to the placeholder state and
    /// re-subscribe for the new symbol (the previous subscription is released).
    /// </summary>
    private void SymbolChanged()
    {
        // The ladder is reset before resubscribing so the old symbol's levels never show under the
        // new symbol while the first snapshot is awaited.
        Ladder = BookLadderSnapshot.Empty;
        Subscribe();
    }

    // -------------------------------------------------------------
    // DP: Ladder snapshot pushed from the Rx subscriber.
    // -------------------------------------------------------------
    public static readonly DependencyProperty LadderProperty = DependencyProperty.Register(
        nameof(Ladder), typeof(BookLadderSnapshot), typeof(PriceLadderControl),
        new FrameworkPropertyMetadata(
            default(BookLadderSnapshot),
            FrameworkPropertyMetadataOptions.AffectsRender,
            (d, _) => ((PriceLadderControl)d).ScheduleRender()));

    public BookLadderSnapshot? Ladder
    {
        get => (BookLadderSnapshot?)GetValue(LadderProperty);
        set => SetValue(LadderProperty, value);
    }

    // -------------------------------------------------------------
    // DP: Zoom — how many native depth levels aggregate into one visual tick.
    // -------------------------------------------------------------
    public const int MinZoomLevels = 1;

    /// <summary>Maximum zoom: how many native depth levels aggregate into one visual tick.</summary>
    public const int MaxZoomLevels = 20;

    public static readonly DependencyProperty ZoomLevelsProperty = DependencyProperty.Register(
        nameof(ZoomLevels), typeof(int), typeof(PriceLadderControl),
        new FrameworkPropertyMetadata(
            MinZoomLevels,
            FrameworkPropertyMetadataOptions.AffectsRender,
            (d, _) => ((PriceLadderControl)d).ScheduleRender(),
            (_, baseValue) =>
            {
                // The coercion keeps ZoomLevels within 1..20 whatever a binding or code sets.
                int z = (int)baseValue;
                if (z < MinZoomLevels) return MinZoomLevels;
                return z > MaxZoomLevels ? MaxZoomLevels : z;
            }));

    public int ZoomLevels
    {
        get => (int)GetValue(ZoomLevelsProperty);
        set => SetValue(ZoomLevelsProperty, value);
    }

    public static readonly DependencyProperty HoveredBandProperty = DependencyProperty.Register(
        nameof(HoveredBand), typeof(PriceBand?), typeof(PriceLadderControl),
        new FrameworkPropertyMetadata(
            default(PriceBand?),
            FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            (d, _) => ((PriceLadderControl)d).ScheduleRender()));

    public PriceBand? HoveredBand
    {
        get => (PriceBand?)GetValue(HoveredBandProperty);
        set => SetValue(HoveredBandProperty, value);
    }

    public event EventHandler<LadderRowDoubleClickEventArgs>? RowDoubleClicked;

    // Lazy-resolved glyph helpers, shared by every ladder instance. Mono-figure for sizes,
    // prices and the zoom badge' neighbours; proportional for the mid-strip and placeholder
    // labels. Both use the same typeface.
    private static GlyphRunHelper? _monoGlyphs;
    private static GlyphRunHelper? _uiGlyphs;
    /// <summary>
    /// The helpers are created once on first use. Each call passes its own font size.
    /// </summary>
    private static GlyphRunHelper MonoGlyphs => _monoGlyphs ??=
        new GlyphRunHelper(TypographyBehaviors.BaselGroteskBookGlyphTypeface, tabularFigures: true);
    private static GlyphRunHelper UiGlyphs => _uiGlyphs ??=
        new GlyphRunHelper(TypographyBehaviors.BaselGroteskBookGlyphTypeface, tabularFigures: false);

    // The rendering surface — a DrawingVisual hosted by this FrameworkElement.
    private readonly SmoothTextDrawingVisual _visual = new SmoothTextDrawingVisual();
    private double _pixelsPerDip = 1d;

    // Hit-test table rebuilt on each render — Y-range per drawn row in control coords.
    private readonly List<(double yTop, double yBottom, PriceBand band, double representativePrice)> _rowHits = new();

    public PriceLadderControl()
    {
        // This captures the context of the constructing thread and throws if there is none. The
        // control must therefore be created on the UI thread so snapshots are delivered there.
        _scheduler = new SynchronizationContextScheduler(SynchronizationContext.Current!);
        _service = ServicesUtils.ServiceForView<ILevel2BookService>();
        AddVisualChild(_visual);
        SnapsToDevicePixels = true;
        UseLayoutRounding = true;
        // The minimum width keeps room for the 78 DIP price column plus both size halves.
        MinWidth = MinLadderWidth;
        Focusable = true;
        Loaded += OnLoaded;
        Unloaded += OnUnloaded;
        MouseLeftButtonDown += OnLadderMouseLeftButtonDown;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        // Cache the DPI for glyph runs. PixelsPerDip is captured at the moment we realise
        // the visual; DPI changes (display move) recompute on the next Loaded.
        _pixelsPerDip = VisualTreeHelper.GetDpi(this).PixelsPerDip;
        Subscribe();
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        // Release the book subscription and drop any pending render.
        _subscription.Disposable = null;
        // Aborting the queued flush stops it from painting after the control leaves the tree.
        // Nulling the field lets ScheduleRender queue again after a later Loaded.
        _pendingFlush?.Abort();
        _pendingFlush = null;
    }

    private void OnLadderMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // Only the second click of a double-click is handled. Single clicks pass through
        // untouched.
        if (e.ClickCount != 2)
        {
            return;
        }

        Point p = e.GetPosition(this);
        foreach ((double yTop, double yBottom, PriceBand band, double representativePrice) in
                 _rowHits)
        {
            // Ranges are half-open, so a point on a shared edge belongs to the lower row and never
            // matches two rows.
            if (p.Y >= yTop && p.Y < yBottom)
            {
                RowDoubleClicked?.Invoke(this, new LadderRowDoubleClickEventArgs(band, representativePrice));
                e.Handled = true;
                return;
            }
        }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        UpdateHover(e.GetPosition(this));
    }

    protected override void OnMouseLeave(MouseEventArgs e)
    {
        base.OnMouseLeave(e);
        if (HoveredBand is not null)
        {
            HoveredBand = null;
        }
    }

    private void UpdateHover(Point pos)
    {
        PriceBand? hit = null;
        foreach ((double yTop, double yBottom, PriceBand band, double _) in _rowHits)
        {
            if (pos.Y >= yTop && pos.Y < yBottom)
            {
                hit = band;
                break;
            }
        }

        // HoveredBand is written only when the hit actually changes. This avoids a redraw and a
        // two-way binding push on every mouse move within the same row.
        if (!Nullable.Equals(HoveredBand, hit))
        {
            HoveredBand = hit;
        }
    }

    protected override void OnMouseWheel(MouseWheelEventArgs e)
    {
        base.OnMouseWheel(e);
        if (e.Delta == 0)
        {
            return;
        }

        // Each wheel notch changes zoom by exactly one level whatever the size of Delta, and up
        // zooms out into larger buckets.
        int step = e.Delta > 0 ? 1 : -1;
        int next = ZoomLevels + step;
        if (next < MinZoomLevels)
        {
            next = MinZoomLevels;
        }

        if (next > MaxZoomLevels)
        {
            next = MaxZoomLevels;
        }

        if (next != ZoomLevels)
        {
            ZoomLevels = next;
        }

        // The wheel is marked handled even at the 1 or 20 limit, so it doesn't scroll a parent
        // while over the ladder.
        e.Handled = true;
    }

    private readonly SerialDisposable _subscription = new();
    private readonly ILevel2BookService _service;
    private readonly SynchronizationContextScheduler _scheduler;

    /// <summary>
    /// Open the aggregated-book observable on this symbol via <see cref="ILevel2BookService.ObserveBookLadder"/>
    /// at a fixed 50/side cap. The view forwards each ladder into the <see cref="LadderProperty"/>
    /// dependency property on <see cref="_scheduler"/> (captured at construction — UI dispatcher).
    /// </summary>
    private void Subscribe()
    {
        // A blank symbol drops the current feed without opening a new one. The cleared Ladder then
        // keeps the placeholder showing.
        if (string.IsNullOrWhiteSpace(Symbol))
        {
            _subscription.Disposable = null;
            return;
        }

        // Assigning to the SerialDisposable disposes the previous subscription first, so a symbol
        // switch never leaves two feeds writing to Ladder. A null service leaves no subscription
        // at all.
        _subscription.Disposable = _service?
            .ObserveBookLadder(Symbol!, () => LadderLevelsPerSide, _scheduler)
            .Subscribe(x => Ladder = x);
    }

    protected override int VisualChildrenCount => 1;
    protected override Visual GetVisualChild(int index) => _visual;

    protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
    {
        base.OnRenderSizeChanged(sizeInfo);
        ScheduleRender();
    }

    // Coalesce property-driven invalidations onto a single Render-priority job so we never
    // paint more often than the compositor draws a frame. Ladder geometry is purely a function
    // of the cached Ladder + ActualSize — no layout pass needs to happen for the visual to be correct.
    private DispatcherOperation? _pendingFlush;

    /// <summary>
    /// True while the dispatcher is running <see cref="Flush"/> through <see cref="Render"/>.
    /// Property changes raised during that pass must not schedule a new <c>Flush</c>; it would be
    /// redundant and re-enters the dispatcher while the visual tree is mid-update.
    /// </summary>
    private bool _insideFlush;

    /// <summary>
    /// Any number of property or size changes before the queued job runs collapse into one Flush at
    /// Render priority.
    /// </summary>
    private void ScheduleRender()
    {
        if (_insideFlush)
        {
            return;
        }

        if (_pendingFlush is not null)
        {
            return;
        }

        _pendingFlush = Dispatcher.BeginInvoke(new Action(Flush), DispatcherPriority.Render);
    }

    private void Flush()
    {
        // Cleared before rendering so a change arriving after this point can queue the next frame.
        _pendingFlush = null;
        // Any ScheduleRender raised while Render runs, such as from a property change, is dropped
        // for this pass.
        _insideFlush = true;
        try
        {
            Render();
        }
        finally
        {
            _insideFlush = false;
        }
    }

    private void Render()
    {
        // Keep the shared GlyphRunHelpers' PixelsPerDip in sync with the current display.
        // (The helpers are class-level statics shared across every PriceLadderControl.)
        MonoGlyphs.PixelsPerDip = _pixelsPerDip;
        UiGlyphs.PixelsPerDip = _pixelsPerDip;

        double w = ActualWidth;
        double h = ActualHeight;

        using DrawingContext dc = _visual.RenderOpen();
        // Hit rows are cleared before the size check, so a zero-sized control leaves no stale rows
        // for hover or double-click.
        _rowHits.Clear();

        if (w <= 0 || h <= 0)
        {
            return;
        }

        // Background fill — full control bounds.
        dc.DrawRectangle(BackgroundBrush, null, new Rect(0, 0, w, h));

        BookLadderSnapshot? snap = Ladder;
        if (snap is null || (snap.Asks.Count == 0 && snap.Bids.Count == 0))
        {
            DrawPlaceholder(dc, w, h);
            return;
        }

        // Zoom is clamped here as well as by the coercion callback, so rendering never sees a
        // group size outside 1..20.
        int zoom = Math.Max(MinZoomLevels, Math.Min(MaxZoomLevels, ZoomLevels));

        var aggAsks = AggregateAsks(snap.Asks, zoom);
        var aggBids = AggregateBids(snap.Bids, zoom);

        // Layout: [asks above mid strip][mid strip][bids below mid strip], all centered vertically.
        // Strict-fit channel: only whole rows that fit in each half are drawn.
        double channelHeight = (h - MidStripHeight) / 2.0;
        // The ask half ends exactly where the mid strip begins, so askTop and midTop are the same
        // Y.
        double askTop = channelHeight;
        double midTop = askTop;
        double bidTop0 = midTop + MidStripHeight;
        // Clamped at zero so a control shorter than the strip draws no rows, rather than a
        // negative count.
        int rowsFit = (int)Math.Max(0, Math.Floor(channelHeight / RowHeight));
        int askRowsToDraw = Math.Min(aggAsks.Length, rowsFit);
        int bidRowsToDraw = Math.Min(aggBids.Length, rowsFit);

        // Size scaling: the largest aggregated level on either side sets the full bar width.
        uint maxSize = 0;
        for (int i = 0; i < aggAsks.Length; i++)
        {
            if (aggAsks[i].Size > maxSize) maxSize = aggAsks[i].Size;
        }
        for (int i = 0; i < aggBids.Length; i++)
        {
            if (aggBids[i].Size > maxSize) maxSize = aggBids[i].Size;
        }
        // A book whose sizes are all zero falls back to 1, so the bar fractions become 0 instead
        // of NaN.
        double scaleMax = maxSize > 0 ? maxSize : 1;

        // The price column is centred horizontally. Bid bars and sizes go in the left half and ask
        // bars and sizes in the right half.
        double priceColumnLeft = (w - PriceColumnWidth) / 2;
        double priceColumnRight = priceColumnLeft + PriceColumnWidth;
        double leftHalfRight = priceColumnLeft;
        double rightHalfLeft = priceColumnRight;
        double leftHalfWidth = Math.Max(0, leftHalfRight - HorizontalPad);
        double rightHalfWidth = Math.Max(0, w - rightHalfLeft - HorizontalPad);

        PriceBand? hovered = HoveredBand;

        // ---- ASK half: highest price at TOP, best ask immediately above mid strip. ----
        // Slot 0 (closest to mid) shows the strip price with the highest index in aggAsks.
        for (int slot = 0; slot < askRowsToDraw; slot++)
        {
            // Slot 0 is the row just above the mid strip and reads the last aggregated ask, the
            // best one. Higher slots move up the screen and deeper into the book.
            int levelIdx = aggAsks.Length - 1 - slot;
            var level = aggAsks[levelIdx];
            // Rows grow upward from askTop. Slot 0 covers askTop-20 to askTop, and each later slot
            // sits 20 DIP higher.
            double y = askTop - (slot + 1) * RowHeight;
            var band = new PriceBand(level.PriceLow, level.PriceHigh, BookSide.Ask);
            _rowHits.Add((y, y + RowHeight, band, level.Price));
            bool isHovered = hovered is { } hb && BandsMatch(hb, band);
            DrawAskRow(dc, level, y, priceColumnLeft, priceColumnRight,
                rightHalfLeft, rightHalfWidth, scaleMax, w, isHovered);
        }

        DrawMidStrip(dc, snap, zoom, w, midTop, priceColumnLeft, priceColumnRight);

        // ---- BID half: highest bid immediately below mid strip. ----
        for (int row = 0; row < bidRowsToDraw; row++)
        {
            var level = aggBids[row];
            double y = bidTop0 + row * RowHeight;
            var band = new PriceBand(level.PriceLow, level.PriceHigh, BookSide.Bid);
            _rowHits.Add((y, y + RowHeight, band, level.Price));
            bool isHovered = hovered is { } hb && BandsMatch(hb, band);
            DrawBidRow(dc, level, y, priceColumnLeft, priceColumnRight,
                leftHalfRight, leftHalfWidth, scaleMax, w, isHovered);
        }

        // Subtle vertical divider lines bracketing the price column.
        dc.DrawRectangle(GridBrush, null, new Rect(priceColumnLeft - 1, 0, 1, h));
        dc.DrawRectangle(GridBrush, null, new Rect(priceColumnRight, 0, 1, h));
    }

    /// <summary>
    /// Bands are compared field by field, so the hover survives a new snapshot as long as the same
    /// low, high and side appear again.
    /// </summary>
    private static bool BandsMatch(PriceBand a, PriceBand b) =>
        a.Side == b.Side && a.Low == b.Low && a.High == b.High;

    // ----- Per-cell draw helpers ---------------------------------------------------------

    private void DrawAskRow(
        DrawingContext dc,
        AggregatedRow level, double y,
        double priceLeft, double priceRight,
        double rightHalfLeft, double rightHalfWidth,
        double scaleMax, double controlWidth,
        bool hovered)
    {
        if (hovered)
        {
            dc.DrawRectangle(HoverRowBrush, null, new Rect(0, y, controlWidth, RowHeight));
        }

        // Capped at 1 because one level's size can't exceed the shared maximum. The cap is a guard
        // against overflowing the half.
        double barFraction = Math.Min(1.0, level.Size / scaleMax);
        double barWidth = barFraction * rightHalfWidth;
        if (barWidth > 0)
        {
            // The bar is inset by 1 DIP top and bottom so neighbouring rows keep a visible gap.
            dc.DrawRectangle(AskBarBrush, null, new Rect(rightHalfLeft, y + 1, barWidth, RowHeight - 2));
        }

        DrawPriceCell(dc, level, y, priceLeft, priceRight);
        DrawSizeRight(dc, level.Size, y, rightHalfLeft, rightHalfWidth);
    }

    private void DrawBidRow(
        DrawingContext dc,
        AggregatedRow level, double y,
        double priceLeft, double priceRight,
        double leftHalfRight, double leftHalfWidth,
        double scaleMax, double controlWidth,
        bool hovered)
    {
        if (hovered)
        {
            dc.DrawRectangle(HoverRowBrush, null, new Rect(0, y, controlWidth, RowHeight));
        }

        double barFraction = Math.Min(1.0, level.Size / scaleMax);
        double barWidth = barFraction * leftHalfWidth;
        if (barWidth > 0)
        {
            // Bid bars are anchored at the price column and grow leftward, mirroring the ask bars.
            dc.DrawRectangle(BidBarBrush, null, new Rect(leftHalfRight - barWidth, y + 1, barWidth, RowHeight - 2));
        }

        DrawPriceCell(dc, level, y, priceLeft, priceRight);
        DrawSizeLeft(dc, level.Size, y, leftHalfRight, leftHalfWidth);
    }

    private static void DrawSizeRight(DrawingContext dc, uint size, double y, double leftEdge, double width)
    {
        if (width <= 0)
        {
            return;
        }

        string text = FormatSize(size);
        double textHeight = MonoGlyphs.GetLineHeight(SizeFontSize);
        double x = leftEdge + HorizontalPad;
        double textY = y + (RowHeight - textHeight) / 2;
        var run = MonoGlyphs.Create(text, SizeFontSize, new Point(x, textY + MonoGlyphs.GetBaselineOffset(SizeFontSize)));
        if (run is not null)
        {
            dc.DrawGlyphRun(SizeTextBrush, run);
        }
    }

    private static void DrawSizeLeft(DrawingContext dc, uint size, double y, double rightEdge, double width)
    {
        if (width <= 0)
        {
            return;
        }

        string text = FormatSize(size);
        double totalText = MonoGlyphs.MeasureWidth(text, SizeFontSize);
        double textHeight = MonoGlyphs.GetLineHeight(SizeFontSize);
        double x = rightEdge - totalText - HorizontalPad;
        double textY = y + (RowHeight - textHeight) / 2;
        var run = MonoGlyphs.Create(text, SizeFontSize, new Point(x, textY + MonoGlyphs.GetBaselineOffset(SizeFontSize)));
        if (run is not null)
        {
            dc.DrawGlyphRun(SizeTextBrush, run);
        }
    }

    private static void DrawPriceCell(DrawingContext dc, AggregatedRow level, double y, double left, double right)
    {
        double cellWidth = right - left;
        // Aggregated rows show "low-high", for example "101.250-101.500". A single level shows
        // only its price.
        string text = level.PriceHigh > level.PriceLow
            ? level.PriceLow.ToString("F3", CultureInfo.InvariantCulture) + "-" + level.PriceHigh.ToString("F3", CultureInfo.InvariantCulture)
            : level.Price.ToString("F3", CultureInfo.InvariantCulture);
        // Font-size step-down to fit texts wider than the cell: drop the size by 0.5 unit
        // (down to 7) until the text measures under cell width minus 2.
        double fontSize = PriceFontSize;
        double textWidth = MonoGlyphs.MeasureWidth(text, fontSize);
        double maxWidth = cellWidth - 2;
        // The size steps down by 0.5 until the text fits within cell width minus 2. It stops at 7
        // even if the text is still too wide, and the text is then centred and may overflow the
        // cell.
        while (textWidth > maxWidth && fontSize > 7)
        {
            fontSize -= 0.5;
            textWidth = MonoGlyphs.MeasureWidth(text, fontSize);
        }

        double textHeight = MonoGlyphs.GetLineHeight(fontSize);
        double textX = (left + right) / 2 - textWidth / 2;
        double textY = y + (RowHeight - textHeight) / 2;
        var run = MonoGlyphs.Create(text, fontSize, new Point(textX, textY + MonoGlyphs.GetBaselineOffset(fontSize)));
        if (run is not null)
        {
            dc.DrawGlyphRun(PriceTextBrush, run);
        }
    }

    private void DrawMidStrip(
        DrawingContext dc,
        BookLadderSnapshot snap, int zoom,
        double width, double midTop,
        double priceLeft, double priceRight)
    {
        // Divider lines bracketing the mid strip (top + bottom of the strip).
        dc.DrawLine(MidLinePen, new Point(0, midTop + 0.5), new Point(width, midTop + 0.5));
        dc.DrawLine(MidLinePen, new Point(0, midTop + MidStripHeight - 0.5), new Point(width, midTop + MidStripHeight - 0.5));

        // Bid·Ask spread label plus a "×N" zoom badge when zoom is non-default.
        string topRow;
        // A spread is shown only when both best prices are positive. Otherwise a dash stands in
        // for it.
        if (snap.BestBid > 0 && snap.BestAsk > 0)
        {
            double spread = snap.BestAsk - snap.BestBid;
            topRow = $"spread {spread:F2}";
        }
        else
        {
            topRow = "—";
        }

        double topWidth = UiGlyphs.MeasureWidth(topRow, MidFontSize);
        double topHeight = UiGlyphs.GetLineHeight(MidFontSize);
        double topX = (priceLeft + priceRight) / 2 - topWidth / 2;
        double topY = midTop + (MidStripHeight - topHeight) / 2;
        var topRun = UiGlyphs.Create(topRow, MidFontSize, new Point(topX, topY + UiGlyphs.GetBaselineOffset(MidFontSize)));
        if (topRun is not null)
        {
            dc.DrawGlyphRun(MidTextBrush, topRun);
        }

        // Zoom 1 is the default, so the badge appears only when levels are actually grouped.
        if (zoom > 1)
        {
            string zoomText = $"×{zoom}";
            double zoomWidth = UiGlyphs.MeasureWidth(zoomText, MidFontSize);
            double zoomHeight = UiGlyphs.GetLineHeight(MidFontSize);
            // Right-aligned, one pad inside the control's right edge.
            double zoomX = width - zoomWidth - HorizontalPad;
            double zoomY = midTop + (MidStripHeight - zoomHeight) / 2;
            var zoomRun = UiGlyphs.Create(zoomText, MidFontSize, new Point(zoomX, zoomY + UiGlyphs.GetBaselineOffset(MidFontSize)));
            if (zoomRun is not null)
            {
                dc.DrawGlyphRun(MidTextBrush, zoomRun);
            }
        }
    }

    // ----- Bucketing + placeholder helpers -----------------------------------------------

    /// <summary>
    /// Bucketing for the ask half (best ask at the end, deeper levels toward lower indices).
    /// Result index 0 is the deepest bucket (highest prices); the rendering loop reads from
    /// the end so the deepest sits at the top of the half and best-ask sits at the bottom
    /// of the half (just above the mid strip). Adds price-range tracking per bucket so
    /// PriceCell can show the low-high range.
    /// </summary>
    private static AggregatedRow[] AggregateAsks(IReadOnlyList<BookLadderLevel> src, int groupSize)
    {
        int count = src.Count;
        if (count == 0)
        {
            return Array.Empty<AggregatedRow>();
        }

        // A zoom of 1 or less copies the levels one-to-one, with low and high both set to the
        // level price. DrawPriceCell then shows a single price instead of a range.
        if (groupSize <= 1)
        {
            var raw = new AggregatedRow[count];
            for (int i = 0; i < count; i++)
            {
                var lvl = src[i];
                raw[i] = new AggregatedRow(lvl.Price, lvl.Size, lvl.Price, lvl.Price);
            }
            return raw;
        }

        // Bucket count rounds up so a partial group still gets a row, for example 5 levels at zoom
        // 2 give 3 buckets.
        int buckets = (count + groupSize - 1) / groupSize;
        var outArr = new AggregatedRow[buckets];
        for (int b = 0; b < buckets; b++)
        {
            // Buckets are cut from the end of the list, the best-ask side, so every bucket
            // touching the mid strip holds a full group and any short remainder lands in the
            // deepest bucket at index 0. With 5 levels at zoom 2: b=0 takes indices 3..4, b=1
            // takes 1..2, and b=2 takes only index 0.
            int end = count - b * groupSize;
            int start = Math.Max(0, end - groupSize);
            ulong sizeSum = 0UL;
            double rowMin = double.PositiveInfinity;
            double rowMax = double.NegativeInfinity;
            for (int i = start; i < end; i++)
            {
                sizeSum += src[i].Size;
                double p = src[i].Price;
                if (p < rowMin) rowMin = p;
                if (p > rowMax) rowMax = p;
            }
            // The sum is kept in a ulong so many uint sizes can't wrap, then clamped to
            // uint.MaxValue. A clamped bucket just draws a full-width bar.
            uint combined = sizeSum > uint.MaxValue ? uint.MaxValue : (uint)sizeSum;
            // The representative price is the last level in the slice, which is the one nearest
            // the best ask. It is what a double-click reports, not the bucket midpoint.
            double representative = src[end - 1].Price;
            // Written in reverse so result index 0 stays the deepest bucket, matching the source
            // order the ask loop in Render expects.
            outArr[buckets - 1 - b] = new AggregatedRow(representative, combined, rowMin, rowMax);
        }

        return outArr;
    }

    /// <summary>
    /// Bucketing for the bid half (best bid at index 0, deeper levels toward higher indices).
    /// </summary>
    private static AggregatedRow[] AggregateBids(IReadOnlyList<BookLadderLevel> src, int groupSize)
    {
        int count = src.Count;
        if (count == 0)
        {
            return Array.Empty<AggregatedRow>();
        }

        if (groupSize <= 1)
        {
            var raw = new AggregatedRow[count];
            for (int i = 0; i < count; i++)
            {
                var lvl = src[i];
                raw[i] = new AggregatedRow(lvl.Price, lvl.Size, lvl.Price, lvl.Price);
            }
            return raw;
        }

        // Same rounding-up as the ask side, but bids are cut from index 0, the best bid. Full
        // groups sit next to the mid strip and any short remainder is the last, deepest bucket.
        int buckets = (count + groupSize - 1) / groupSize;
        var outArr = new AggregatedRow[buckets];
        for (int b = 0; b < buckets; b++)
        {
            int start = b * groupSize;
            int end = Math.Min(start + groupSize, count);
            ulong sizeSum = 0UL;
            double rowMin = double.PositiveInfinity;
            double rowMax = double.NegativeInfinity;
            for (int i = start; i < end; i++)
            {
                sizeSum += src[i].Size;
                double p = src[i].Price;
                if (p < rowMin) rowMin = p;
                if (p > rowMax) rowMax = p;
            }
            uint combined = sizeSum > uint.MaxValue ? uint.MaxValue : (uint)sizeSum;
            // The first level of the slice is the one nearest the best bid, so a double-click
            // reports the inside edge of the bucket.
            double representative = src[start].Price;
            outArr[b] = new AggregatedRow(representative, combined, rowMin, rowMax);
        }

        return outArr;
    }

    private static void DrawPlaceholder(DrawingContext dc, double w, double h)
    {
        const string text = "Waiting for book…";
        double textWidth = UiGlyphs.MeasureWidth(text, PlaceholderFontSize);
        double textHeight = UiGlyphs.GetLineHeight(PlaceholderFontSize);
        double x = (w - textWidth) / 2;
        double y = (h - textHeight) / 2;
        var run = UiGlyphs.Create(text, PlaceholderFontSize, new Point(x, y + UiGlyphs.GetBaselineOffset(PlaceholderFontSize)));
        if (run is not null)
        {
            dc.DrawGlyphRun(PlaceholderBrush, run);
        }
    }

    private static string FormatSize(uint size)
    {
        // Compact formatting for the narrow size column. Format: 1.2K, 12K, 1.5M.
        if (size >= 1_000_000u) return (size / 1_000_000.0).ToString("F1", CultureInfo.InvariantCulture) + "M";
        // Examples: 1234 becomes "1.2K", 12345 becomes "12K", 1500000 becomes "1.5M", and 999
        // stays "999".
        if (size >= 10_000u) return (size / 1000.0).ToString("F0", CultureInfo.InvariantCulture) + "K";
        if (size >= 1000u) return (size / 1000.0).ToString("F1", CultureInfo.InvariantCulture) + "K";
        return size.ToString(CultureInfo.InvariantCulture);
    }

    private readonly record struct AggregatedRow(double Price, uint Size, double PriceLow, double PriceHigh);
}
