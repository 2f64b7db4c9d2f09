/*
 * Draws a live bid/ask price chart as a WPF element, with an optional order-book heatmap, trade
 * prints, market events, significant-price lines and a crosshair readout. Drawing is split across
 * two child visuals. RenderBase rebuilds the heavy base layer: it collects the data for the time
 * window, computes the price bounds, paints, and stores the plot geometry in fields. RenderOverlay
 * then reuses those fields to draw the crosshair, the hovered ladder band and event halos without
 * collecting data again. Most redraw requests go through ScheduleRender, which merges them into
 * one Flush at Render priority, while a 500 ms timer keeps the live window sliding. Mouse wheel
 * and drag change WindowDuration, ManualXEnd and the manual price bounds, and hovering events sets
 * FeedItem.IsHighlighted, which this control also listens to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using BaseUtils.Markets;
using caltaVan.Behaviors;
using caltaVan.UI.MicrostructureFeed.Intention;
using caltaVan.UI.MicrostructureFeed.Skia;

namespace caltaVan.UI.MicrostructureFeed
{
    /// <summary>
    /// Owns its two visuals directly through VisualChildrenCount and GetVisualChild, so the base
    /// layer can keep its bitmap cache while the overlay is rebuilt on its own.
    /// </summary>
    public sealed class BidAskChartControl : FrameworkElement
    {
        /// <summary>
        /// The bid and ask colours are reused for the price lines, last-price tags, event dots and
        /// crosshair text, and with scaled alpha for the heatmap brushes built in the static
        /// constructor.
        /// </summary>
        private static readonly Brush BidBrush = new SolidColorBrush(Color.FromRgb(0x33, 0xC7, 0x55));
        private static readonly Brush AskBrush = new SolidColorBrush(Color.FromRgb(0xE0, 0x5A, 0x3E));
        private static readonly Brush GridBrush = new SolidColorBrush(Color.FromRgb(0x3A, 0x3A, 0x3A));
        private static readonly Brush AxisTextBrush = new SolidColorBrush(Color.FromRgb(0x90, 0x90, 0x90));
        private static readonly Brush BackgroundBrush = new SolidColorBrush(Color.FromRgb(0x1E, 0x1E, 0x1E));
        /// <summary>
        /// The thin pens are used while the heatmap is hidden. The thick ones replace them whenever
        /// ShowHeatmap is true.
        /// </summary>
        private static readonly Pen BidPen = new Pen(BidBrush, 1.3) { LineJoin = PenLineJoin.Round };
        private static readonly Pen AskPen = new Pen(AskBrush, 1.3) { LineJoin = PenLineJoin.Round };
        private static readonly Pen BidPenThick = new Pen(BidBrush, 2.2) { LineJoin = PenLineJoin.Round };
        private static readonly Pen AskPenThick = new Pen(AskBrush, 2.2) { LineJoin = PenLineJoin.Round };
        private static readonly Pen GridPen = new Pen(GridBrush, 0.5);
        private static readonly Pen DotOutlinePen = new Pen(Brushes.White, 0.8);

        /// <summary>
        /// Created lazily on first use and shared by every instance. Its PixelsPerDip is
        /// overwritten with the current instance's value at the start of each base and overlay
        /// render.
        /// </summary>
        private static GlyphRunHelper? _glyphs;
        private static GlyphRunHelper Glyphs =>
            _glyphs ?? (_glyphs = new GlyphRunHelper(TypographyBehaviors.BaselGroteskBookGlyphTypeface));

        /// <summary>
        /// Dashed pen for the horizontal lines drawn at round price multiples chosen by
        /// NicePriceStep.
        /// </summary>
        private static readonly Pen SignificantPricePen = new Pen(
            new SolidColorBrush(Color.FromRgb(0x6A, 0x78, 0x8C)), 0.7)
        {
            DashStyle = new DashStyle(new double[] { 3, 4 }, 0)
        };
        private static readonly Brush SignificantLabelBg = new SolidColorBrush(Color.FromRgb(0x1E, 0x1E, 0x1E));
        private static readonly Pen SignificantLabelBorder = new Pen(
            new SolidColorBrush(Color.FromRgb(0x6A, 0x78, 0x8C)), 1.0);
        private static readonly Brush SignificantLabelText = new SolidColorBrush(Color.FromRgb(0xE0, 0xE6, 0xEE));
        /// <summary>
        /// Translucent glow (alpha 0x70) behind a hovered or highlighted event, chosen by the feed
        /// item's intention direction.
        /// </summary>
        private static readonly SolidColorBrush HaloBullishBrush = new SolidColorBrush(Color.FromArgb(0x70, 0x33, 0xC7, 0x55));
        private static readonly SolidColorBrush HaloBearishBrush = new SolidColorBrush(Color.FromArgb(0x70, 0xE0, 0x5A, 0x3E));
        private static readonly SolidColorBrush HaloNeutralBrush = new SolidColorBrush(Color.FromArgb(0x70, 0xFF, 0xD7, 0x00));

        /// <summary>
        /// Assigned in the static constructor, which sets each dash style before freezing the pen.
        /// </summary>
        private static readonly Pen CrosshairPen;
        private static readonly Pen FeedListCrosshairPen;
        private static readonly Pen FeedListTagBorderPen;
        private static readonly Brush CrosshairTagFill;

        /// <summary>
        /// Fill, edge pen and single-line pen used by DrawLadderBand for HoveredLadderBand.
        /// </summary>
        private static readonly Brush LadderBandFill;
        private static readonly Pen LadderBandEdgePen;
        private static readonly Pen LadderLinePen;

        /// <summary>
        /// Heatmap opacity is quantised into eight frozen brushes per side, spanning alpha 0.05 to
        /// 0.55. DrawHeatmap maps each level's size to one of these indices instead of creating a
        /// brush per cell.
        /// </summary>
        private const int HeatmapAlphaLevels = 8;
        private const double HeatmapMaxAlpha = 0.55;
        private const double HeatmapMinAlpha = 0.05;
        private static readonly SolidColorBrush[] HeatmapBidBrushes = new SolidColorBrush[HeatmapAlphaLevels];
        private static readonly SolidColorBrush[] HeatmapAskBrushes = new SolidColorBrush[HeatmapAlphaLevels];

        /// <summary>
        /// Plot margins in device-independent pixels. The 72-px right pad is the price gutter that
        /// holds grid labels and tags, and mouse positions right of it are treated as Y-axis
        /// gestures.
        /// </summary>
        private const double PlotLeftPad = 0;
        private const double PlotRightPad = 72;
        private const double LastPriceTagGap = 3;
        private const double PlotTopPad = 6;
        /// <summary>
        /// Leaves room under the plot for the time labels and the crosshair time tag.
        /// </summary>
        private const double PlotBottomPad = 20;
        private const double TimeLabelGap = 4;
        private const double AxisFontSize = 13;
        private const double TimeLabelFontSize = 11;
        private const double PlaceholderFontSize = 12;

        /// <summary>
        /// Limits for WindowDuration when the time axis is zoomed with the wheel; each notch
        /// multiplies or divides the window by ZoomStep.
        /// </summary>
        private const double MinWindowSeconds = 10;
        private const double MaxWindowSeconds = 3600;
        private const double ZoomStep = 1.15;

        /// <summary>
        /// Half the size of the square around the cursor that readouts must not cover. It is also
        /// the vertical gap used when placing them.
        /// </summary>
        private const double CursorReadoutClearance = 14;

        /// <summary>
        /// Fires every 500 ms at Background priority and asks for a full render, so the live window
        /// keeps moving with the clock.
        /// </summary>
        private readonly DispatcherTimer _redrawTimer;

        /// <summary>
        /// One shared cache, assigned to the base visual's CacheMode in every Y mode except
        /// FreeZoom.
        /// </summary>
        private static readonly BitmapCache BaseLayerBitmapCache = new BitmapCache();

        /// <summary>
        /// The queued Flush, if any. ScheduleRender checks its status so that a second flush is not
        /// queued.
        /// </summary>
        private DispatcherOperation? _pendingFlush;
        /// <summary>
        /// Set by ScheduleRender(full: true) and consumed by Flush. It stays set through
        /// overlay-only requests until a flush runs the base render.
        /// </summary>
        private bool _needFullRender;
        /// <summary>
        /// True while Flush runs, so state changes made during rendering that call ScheduleRender
        /// do not queue another flush.
        /// </summary>
        private bool _insideFlush;

        /// <summary>
        /// Snapshot from the last successful base render: plot rectangle, price range and time
        /// range. The overlay, crosshair and hover code convert between pixels and values with
        /// these, so they must come from the same render as _eventHits.
        /// </summary>
        private double _plotLeft;
        private double _plotTop;
        private double _plotWidth;
        private double _plotHeight;
        private double _pMin;
        private double _pMax;
        private double _tMinTicks;
        private double _tRange;
        /// <summary>
        /// False until a base render draws a plot, and reset at the start of each render. Overlay
        /// drawing and crosshair updates do nothing while it is false.
        /// </summary>
        private bool _hasPlot;

        /// <summary>
        /// Glyph runs and positions for the five grid labels, reused while the grid's price range
        /// and vertical extent stay unchanged.
        /// </summary>
        private (GlyphRun? Run, Point Pos)[]? _gridLabelCache;

        /// <summary>
        /// Price range set by wheel zoom, a gutter drag or the switch to FreeZoom. When both values
        /// are set and max exceeds min, they override every Y mode in ComputePriceBounds.
        /// </summary>
        private double? _manualPriceMin;
        private double? _manualPriceMax;
        /// <summary>
        /// Mouse position where the left-button drag began, or null when no drag is in progress;
        /// mouse move uses this to tell hovering from panning.
        /// </summary>
        private Point? _dragStart;
        /// <summary>
        /// True when the drag started in the price gutter, which makes it a vertical-only pan.
        /// </summary>
        private bool _dragOnYGutter;
        /// <summary>
        /// Window end and price bounds captured at drag start. PanX and PanY offset from these, so
        /// each move computes the view from the total drag distance instead of adding up deltas.
        /// </summary>
        private DateTime _dragStartXEnd;
        private double _dragStartPMin;
        private double _dragStartPMax;

        /// <summary>
        /// Normal and hovered icon sizes, the minimum hit radius in icon mode, and the cap on
        /// events listed in one tooltip.
        /// </summary>
        private const double EventIconSize = 16;
        private const double EventIconHoverSize = 22;
        private const double EventHitRadius = 12;
        private const int MaxTooltipEvents = 6;
        /// <summary>
        /// Event tooltip popup and its text, created on the first hover by EnsureTooltip.
        /// </summary>
        private Popup? _eventTooltipPopup;
        private TextBlock? _eventTooltipText;
        /// <summary>
        /// Crosshair readout popup and its text, created on first use by EnsureCrosshairTooltip.
        /// </summary>
        private Popup? _crosshairPopup;
        private TextBlock? _crosshairText;
        /// <summary>
        /// Mouse Y of the local crosshair. It is null when the crosshair comes from an external
        /// CrosshairTime or has been cleared.
        /// </summary>
        private double? _crosshairY;
        /// <summary>
        /// Set while this control writes CrosshairTime, so OnCrosshairTimeChanged can tell a local
        /// update from one pushed in through a binding.
        /// </summary>
        private bool _isSettingCrosshairLocally;
        /// <summary>
        /// Time-sorted samples from the last base render; FindNearestSample binary-searches them to
        /// snap the crosshair.
        /// </summary>
        private List<BidAskChartPoint>? _lastRenderedSamples;

        /// <summary>
        /// Base layer (child index 0) and overlay (child index 1), with the overlay drawn on top.
        /// </summary>
        private readonly SmoothTextDrawingVisual _baseVisual = new SmoothTextDrawingVisual();
        private readonly SmoothTextDrawingVisual _overlayVisual = new SmoothTextDrawingVisual();
        /// <summary>
        /// Refreshed from the control's DPI on each Loaded event; it is 1.0 until then.
        /// </summary>
        private double _pixelsPerDip = 1.0;

        /// <summary>
        /// Key values for _gridLabelCache. NaN never compares equal, so the first DrawGrid always
        /// builds the cache.
        /// </summary>
        private double _gridCachePMin = double.NaN;
        private double _gridCachePMax = double.NaN;
        private double _gridCacheTop = double.NaN;
        private double _gridCacheBottom = double.NaN;

        /// <summary>
        /// Screen rectangles of the events drawn in the last base render, in drawing order. They
        /// are used for hover hit-tests and to find highlighted events.
        /// </summary>
        private readonly List<(BidAskChartEvent Evt, Rect Rect)> _eventHits = new List<(BidAskChartEvent, Rect)>();
        /// <summary>
        /// Events currently under the mouse, in the order UpdateHover found them.
        /// </summary>
        private readonly List<BidAskChartEvent> _hoveredEvents = new List<BidAskChartEvent>();
        /// <summary>
        /// Feed items on which this control set IsHighlighted, so it can turn exactly those off
        /// again.
        /// </summary>
        private readonly List<FeedItem> _highlightedFeedItems = new List<FeedItem>();
        /// <summary>
        /// Feed items whose PropertyChanged this control subscribed to. The set keeps each item
        /// subscribed once, even if it appears in several collections or is added twice.
        /// </summary>
        private readonly HashSet<FeedItem> _trackedFeedItems = new HashSet<FeedItem>();
        /// <summary>
        /// Per-pixel accumulator for dense trade prints, reused and cleared on each call instead of
        /// being reallocated.
        /// </summary>
        private readonly Dictionary<int, TradeBucketAcc> _tradeBucketAcc = new Dictionary<int, TradeBucketAcc>(2048);

        public BidAskChartControl()
        {
            // Adds both visuals as children, in the order that GetVisualChild's indices expect.
            AddVisualChild(_baseVisual);
            AddVisualChild(_overlayVisual);
            // Applies the cache mode for the initial YZoomMode.
            SyncBaseVisualBitmapCache();
            _redrawTimer = new DispatcherTimer(DispatcherPriority.Background)
            {
                Interval = TimeSpan.FromMilliseconds(500)
            };
            // While ManualXEnd is set the window is fixed, so the tick skips rendering.
            _redrawTimer.Tick += (_, _) =>
            {
                if (!ManualXEnd.HasValue) ScheduleRender(full: true);
            };
            _redrawTimer.Start();
            Focusable = true;
            Cursor = Cursors.Arrow;
            // Restarts the timer that Unloaded stops, so a control that is loaded again resumes
            // live updates. The DPI scale is refreshed at the same time.
            Loaded += (_, _) =>
            {
                _pixelsPerDip = VisualTreeHelper.GetDpi(this).PixelsPerDip;
                _redrawTimer.Start();
            };
            Unloaded += (_, _) => _redrawTimer.Stop();
        }

        /// <summary>
        /// Always two children; any index other than 0 returns the overlay.
        /// </summary>
        protected override int VisualChildrenCount => 2;
        protected override Visual GetVisualChild(int index) => index == 0 ? _baseVisual : _overlayVisual;

        /// <summary>
        /// A size change moves every coordinate, so it forces a full base render.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            ScheduleRender(full: true);
        }

        /// <summary>
        /// Merges redraw requests. A full request marks the base layer dirty, and at most one Flush
        /// is queued at Render priority. Calls made during a flush only set the flag, and a later
        /// flush consumes it.
        /// </summary>
        private void ScheduleRender(bool full = false)
        {
            if (full) _needFullRender = true;
            // Nothing is queued from inside Flush, because Flush renders the overlay after the
            // base anyway.
            if (_insideFlush) return;
            var pending = _pendingFlush;
            // A flush that is queued but has not run yet will pick up the flag, so no second one
            // is queued.
            if (pending != null && pending.Status == DispatcherOperationStatus.Pending) return;
            _pendingFlush = Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(Flush));
        }

        /// <summary>
        /// Runs the queued render. The base layer is drawn only if a full render was requested, and
        /// the overlay is always drawn after it, because it reads the plot snapshot the base render
        /// writes.
        /// </summary>
        private void Flush()
        {
            // Cleared first, so a request that arrives after this point queues a new flush.
            _pendingFlush = null;
            bool wantFull = _needFullRender;
            // Reset before rendering, so a full request raised during the render stays pending for
            // the next flush instead of being lost.
            _needFullRender = false;
            _insideFlush = true;
            try
            {
                if (wantFull) RenderBase();
                RenderOverlay();
            }
            finally
            {
                // Cleared in finally, so an exception during rendering does not block all later
                // scheduling.
                _insideFlush = false;
            }
        }

        /// <summary>
        /// Bid/ask samples; only BidAskChartPoint items are used. Replacing the collection forces a
        /// full render. In-place changes do so only for INotifyCollectionChanged collections, and
        /// only while the chart is live.
        /// </summary>
        public IEnumerable? Points
        {
            get => (IEnumerable?)GetValue(PointsProperty);
            set => SetValue(PointsProperty, value);
        }

        public static readonly DependencyProperty PointsProperty =
            DependencyProperty.Register(nameof(Points), typeof(IEnumerable), typeof(BidAskChartControl),
                new PropertyMetadata(null, OnCollectionPropertyChanged));

        /// <summary>
        /// Market events drawn as icons or dots. Their FeedItem instances are subscribed for
        /// IsHighlighted changes.
        /// </summary>
        public IEnumerable? Events
        {
            get => (IEnumerable?)GetValue(EventsProperty);
            set => SetValue(EventsProperty, value);
        }

        public static readonly DependencyProperty EventsProperty =
            DependencyProperty.Register(nameof(Events), typeof(IEnumerable), typeof(BidAskChartControl),
                new PropertyMetadata(null, OnCollectionPropertyChanged));

        /// <summary>
        /// Individual trade prints, drawn only when ShowTradePrintsOnChart is on and filtered by
        /// the per-tick-type switches.
        /// </summary>
        public IEnumerable? Trades
        {
            get => (IEnumerable?)GetValue(TradesProperty);
            set => SetValue(TradesProperty, value);
        }

        public static readonly DependencyProperty TradesProperty =
            DependencyProperty.Register(nameof(Trades), typeof(IEnumerable), typeof(BidAskChartControl),
                new PropertyMetadata(null, OnCollectionPropertyChanged));

        /// <summary>
        /// Pre-aggregated trade buckets, drawn together with Trades under the same visibility
        /// switches.
        /// </summary>
        public IEnumerable? TradeBuckets
        {
            get => (IEnumerable?)GetValue(TradeBucketsProperty);
            set => SetValue(TradeBucketsProperty, value);
        }

        public static readonly DependencyProperty TradeBucketsProperty =
            DependencyProperty.Register(nameof(TradeBuckets), typeof(IEnumerable), typeof(BidAskChartControl),
                new PropertyMetadata(null, OnCollectionPropertyChanged));

        /// <summary>
        /// Toggles both Trades and TradeBuckets. When false, neither is collected, so they also
        /// stop widening the auto price bounds.
        /// </summary>
        public bool ShowTradePrintsOnChart
        {
            get => (bool)GetValue(ShowTradePrintsOnChartProperty);
            set => SetValue(ShowTradePrintsOnChartProperty, value);
        }

        public static readonly DependencyProperty ShowTradePrintsOnChartProperty =
            DependencyProperty.Register(nameof(ShowTradePrintsOnChart), typeof(bool), typeof(BidAskChartControl),
                new PropertyMetadata(false, (d, _) => ((BidAskChartControl)d).ScheduleRender(full: true)));

        /// <summary>
        /// The five tick-type switches default to true. Each change forces a full render, because
        /// collection and bucket drawing filter on them.
        /// </summary>
        public static readonly DependencyProperty ShowTradePrintTypeAboveAskProperty =
            DependencyProperty.Register(nameof(ShowTradePrintTypeAboveAsk), typeof(bool), typeof(BidAskChartControl),
                new PropertyMetadata(true, OnTradePrintTypeFilterChanged));

        public bool ShowTradePrintTypeAboveAsk
        {
            get => (bool)GetValue(ShowTradePrintTypeAboveAskProperty);
            set => SetValue(ShowTradePrintTypeAboveAskProperty, value);
        }

        public static readonly DependencyProperty ShowTradePrintTypeAtAskProperty =
            DependencyProperty.Register(nameof(ShowTradePrintTypeAtAsk), typeof(bool), typeof(BidAskChartControl),
                new PropertyMetadata(true, OnTradePrintTypeFilterChanged));

        public bool ShowTradePrintTypeAtAsk
        {
            get => (bool)GetValue(ShowTradePrintTypeAtAskProperty);
            set => SetValue(ShowTradePrintTypeAtAskProperty, value);
        }

        public static readonly DependencyProperty ShowTradePrintTypeInsideProperty =
            DependencyProperty.Register(nameof(ShowTradePrintTypeInside), typeof(bool), typeof(BidAskChartControl),
                new PropertyMetadata(true, OnTradePrintTypeFilterChanged));

        public bool ShowTradePrintTypeInside
        {
            get => (bool)GetValue(ShowTradePrintTypeInsideProperty);
            set => SetValue(ShowTradePrintTypeInsideProperty, value);
        }

        public static readonly DependencyProperty ShowTradePrintTypeAtBidProperty =
            DependencyProperty.Register(nameof(ShowTradePrintTypeAtBid), typeof(bool), typeof(BidAskChartControl),
                new PropertyMetadata(true, OnTradePrintTypeFilterChanged));

        public bool ShowTradePrintTypeAtBid
        {
            get => (bool)GetValue(ShowTradePrintTypeAtBidProperty);
            set => SetValue(ShowTradePrintTypeAtBidProperty, value);
        }

        public static readonly DependencyProperty ShowTradePrintTypeBelowBidProperty =
            DependencyProperty.Register(nameof(ShowTradePrintTypeBelowBid), typeof(bool), typeof(BidAskChartControl),
                new PropertyMetadata(true, OnTradePrintTypeFilterChanged));

        public bool ShowTradePrintTypeBelowBid
        {
            get => (bool)GetValue(ShowTradePrintTypeBelowBidProperty);
            set => SetValue(ShowTradePrintTypeBelowBidProperty, value);
        }

        private static void OnTradePrintTypeFilterChanged(DependencyObject d, DependencyPropertyChangedEventArgs a)
        {
            ((BidAskChartControl)d).ScheduleRender(full: true);
        }

        /// <summary>
        /// Maps a print's tick type to its switch. Unknown types follow the Inside switch, the same
        /// way BrushForTradeTick and the bucketed accumulator treat them.
        /// </summary>
        private bool IsTradePrintTickTypeVisible(TradeTickType tickType)
        {
            switch (tickType)
            {
                case TradeTickType.AboveAsk: return ShowTradePrintTypeAboveAsk;
                case TradeTickType.AtAsk: return ShowTradePrintTypeAtAsk;
                case TradeTickType.Inside: return ShowTradePrintTypeInside;
                case TradeTickType.AtBid: return ShowTradePrintTypeAtBid;
                case TradeTickType.BelowBid: return ShowTradePrintTypeBelowBid;
                default: return ShowTradePrintTypeInside;
            }
        }

        /// <summary>
        /// Length of the visible window, ending at ManualXEnd or now. It defaults to three minutes,
        /// and wheel zoom keeps it between 10 s and 3600 s.
        /// </summary>
        public TimeSpan WindowDuration
        {
            get => (TimeSpan)GetValue(WindowDurationProperty);
            set => SetValue(WindowDurationProperty, value);
        }

        public static readonly DependencyProperty WindowDurationProperty =
            DependencyProperty.Register(nameof(WindowDuration), typeof(TimeSpan), typeof(BidAskChartControl),
                new PropertyMetadata(TimeSpan.FromMinutes(3), (d, _) => ((BidAskChartControl)d).ScheduleRender(full: true)));

        /// <summary>
        /// How events are drawn: Icons, dots in any other mode, or nothing for None, which also
        /// leaves no hit rectangles.
        /// </summary>
        public ChartEventDisplay EventDisplay
        {
            get => (ChartEventDisplay)GetValue(EventDisplayProperty);
            set => SetValue(EventDisplayProperty, value);
        }

        public static readonly DependencyProperty EventDisplayProperty =
            DependencyProperty.Register(nameof(EventDisplay), typeof(ChartEventDisplay), typeof(BidAskChartControl),
                new PropertyMetadata(ChartEventDisplay.Icons, OnEventDisplayChanged));

        /// <summary>
        /// Switching to None clears the hover first, so highlighted feed items and the tooltip do
        /// not outlive the hidden events.
        /// </summary>
        private static void OnEventDisplayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = (BidAskChartControl)d;
            if ((ChartEventDisplay)e.NewValue == ChartEventDisplay.None)
                ctrl.SetHoveredEvent(null, null);
            ctrl.ScheduleRender(full: true);
        }

        /// <summary>
        /// Intention readings shown in the crosshair readout. There is no change callback; the
        /// values are read only when the crosshair moves.
        /// </summary>
        public IEnumerable? IntentionPoints
        {
            get => (IEnumerable?)GetValue(IntentionPointsProperty);
            set => SetValue(IntentionPointsProperty, value);
        }

        public static readonly DependencyProperty IntentionPointsProperty =
            DependencyProperty.Register(nameof(IntentionPoints), typeof(IEnumerable), typeof(BidAskChartControl),
                new PropertyMetadata(null));

        /// <summary>
        /// Order-book snapshots drawn behind the price lines while ShowHeatmap is true.
        /// </summary>
        public IEnumerable? Heatmap
        {
            get => (IEnumerable?)GetValue(HeatmapProperty);
            set => SetValue(HeatmapProperty, value);
        }

        public static readonly DependencyProperty HeatmapProperty =
            DependencyProperty.Register(nameof(Heatmap), typeof(IEnumerable), typeof(BidAskChartControl),
                new PropertyMetadata(null, OnCollectionPropertyChanged));

        /// <summary>
        /// Also switches the bid and ask lines to the thicker pens while the heatmap is visible.
        /// </summary>
        public bool ShowHeatmap
        {
            get => (bool)GetValue(ShowHeatmapProperty);
            set => SetValue(ShowHeatmapProperty, value);
        }

        public static readonly DependencyProperty ShowHeatmapProperty =
            DependencyProperty.Register(nameof(ShowHeatmap), typeof(bool), typeof(BidAskChartControl),
                new PropertyMetadata(true, (d, _) => ((BidAskChartControl)d).ScheduleRender(full: true)));

        /// <summary>
        /// End of the visible window, or null to follow DateTime.Now. It binds two-way by default,
        /// so panning is pushed to the binding source. While it is set, the timer and collection
        /// changes do not re-render.
        /// </summary>
        public DateTime? ManualXEnd
        {
            get => (DateTime?)GetValue(ManualXEndProperty);
            set => SetValue(ManualXEndProperty, value);
        }

        public static readonly DependencyProperty ManualXEndProperty =
            DependencyProperty.Register(nameof(ManualXEnd), typeof(DateTime?), typeof(BidAskChartControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (d, _) => ((BidAskChartControl)d).ScheduleRender(full: true)));

        /// <summary>
        /// Reset trigger: any change of value drops the manual price bounds (unless in FreeZoom)
        /// and re-renders. The number itself is never read.
        /// </summary>
        public int HomeSignal
        {
            get => (int)GetValue(HomeSignalProperty);
            set => SetValue(HomeSignalProperty, value);
        }

        public static readonly DependencyProperty HomeSignalProperty =
            DependencyProperty.Register(nameof(HomeSignal), typeof(int), typeof(BidAskChartControl),
                new PropertyMetadata(0, OnHomeSignalChanged));


        /// <summary>
        /// Y-axis fitting mode. It binds two-way because gestures on the price gutter switch it to
        /// FreeZoom and a double-click switches it back to BidAsk.
        /// </summary>
        public ChartYZoomMode YZoomMode
        {
            get => (ChartYZoomMode)GetValue(YZoomModeProperty);
            set => SetValue(YZoomModeProperty, value);
        }

        public static readonly DependencyProperty YZoomModeProperty =
            DependencyProperty.Register(nameof(YZoomMode), typeof(ChartYZoomMode), typeof(BidAskChartControl),
                new FrameworkPropertyMetadata(ChartYZoomMode.BidAsk,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    new PropertyChangedCallback(OnYZoomModeChanged)));

        /// <summary>
        /// Leaving FreeZoom discards the manual bounds so the chosen mode fits the axis again. The
        /// bitmap cache is switched too, since FreeZoom removes it.
        /// </summary>
        private static void OnYZoomModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs a)
        {
            var ctrl = (BidAskChartControl)d;
            if (ctrl.YZoomMode != ChartYZoomMode.FreeZoom)
            {
                ctrl._manualPriceMin = null;
                ctrl._manualPriceMax = null;
            }

            ctrl.SyncBaseVisualBitmapCache();
            ctrl.ScheduleRender(full: true);
        }

        /// <summary>
        /// Same reset as a mode change: in a fitted mode the manual bounds are dropped, and in
        /// FreeZoom they are kept.
        /// </summary>
        private static void OnHomeSignalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = (BidAskChartControl)d;
            if (ctrl.YZoomMode != ChartYZoomMode.FreeZoom)
            {
                ctrl._manualPriceMin = null;
                ctrl._manualPriceMax = null;
            }
            ctrl.SyncBaseVisualBitmapCache();
            ctrl.ScheduleRender(full: true);
        }

        /// <summary>
        /// The base visual is bitmap-cached in fitted modes; in FreeZoom the cache is removed.
        /// </summary>
        private void SyncBaseVisualBitmapCache()
        {
            _baseVisual.CacheMode = YZoomMode == ChartYZoomMode.FreeZoom ? null : BaseLayerBitmapCache;
        }

        /// <summary>
        /// BidAsk mode leaves 20 % of the height as margin above and below the spread, and never
        /// shows a range smaller than 0.1.
        /// </summary>
        private const double TightHomeMarginFraction = 0.2;
        private const double MinTightHomePriceRange = 0.1;

        /// <summary>
        /// Finds the sample with the latest Time across all Points, not only those in the window;
        /// on equal times, the one enumerated later wins. Returns false when there is no sample or
        /// either side is not positive, and tight bounds then fall back to the auto range.
        /// </summary>
        private bool TryGetLatestBidAsk(out double bid, out double ask)
        {
            bid = 0;
            ask = 0;
            if (Points == null) return false;
            BidAskChartPoint? latest = null;
            foreach (var item in Points)
            {
                if (item is BidAskChartPoint p && (latest == null || p.Time >= latest.Value.Time))
                    latest = p;
            }

            if (latest == null) return false;
            bid = latest.Value.Bid;
            ask = latest.Value.Ask;
            return bid > 0 && ask > 0;
        }

        /// <summary>
        /// Price band to highlight across the plot. Changes redraw the overlay synchronously
        /// instead of going through ScheduleRender.
        /// </summary>
        public static readonly DependencyProperty HoveredLadderBandProperty =
            DependencyProperty.Register(nameof(HoveredLadderBand), typeof(PriceBand?), typeof(BidAskChartControl),
                new PropertyMetadata(null, OnHoveredLadderBandChanged));

        public PriceBand? HoveredLadderBand
        {
            get => (PriceBand?)GetValue(HoveredLadderBandProperty);
            set => SetValue(HoveredLadderBandProperty, value);
        }

        private static void OnHoveredLadderBandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BidAskChartControl)d).RenderOverlay();
        }

        /// <summary>
        /// Time of the vertical crosshair. It binds two-way by default, so a local hover is
        /// reported out and an external value is shown here. An external value carries no Y, so
        /// only the vertical line and the time tag appear.
        /// </summary>
        public static readonly DependencyProperty CrosshairTimeProperty =
            DependencyProperty.Register(nameof(CrosshairTime), typeof(DateTime?), typeof(BidAskChartControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnCrosshairTimeChanged));

        public DateTime? CrosshairTime
        {
            get => (DateTime?)GetValue(CrosshairTimeProperty);
            set => SetValue(CrosshairTimeProperty, value);
        }

        /// <summary>
        /// Only external changes clear the local horizontal line and readout; local writes from
        /// UpdateCrosshair and ClearCrosshair are flagged. In both cases only an overlay render is
        /// requested.
        /// </summary>
        private static void OnCrosshairTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = (BidAskChartControl)d;
            if (!ctrl._isSettingCrosshairLocally)
            {
                if (ctrl._crosshairPopup != null) ctrl._crosshairPopup.IsOpen = false;
                ctrl._crosshairY = null;
            }

            ctrl.ScheduleRender();
        }

        /// <summary>
        /// Shared callback for Points, Events, Trades, TradeBuckets and Heatmap. It moves the
        /// CollectionChanged subscription from the old collection to the new one, and moves feed
        /// item tracking with it. A collection without change notification is still rendered but is
        /// neither subscribed nor tracked.
        /// </summary>
        private static void OnCollectionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = (BidAskChartControl)d;
            if (e.OldValue is INotifyCollectionChanged oldCol)
            {
                oldCol.CollectionChanged -= ctrl.OnCollectionChanged;
                // Untrack feed items from old collection
                if (e.OldValue is IEnumerable oldEnum)
                    ctrl.UntrackFeedItems(oldEnum);
            }

            if (e.NewValue is INotifyCollectionChanged newCol)
            {
                newCol.CollectionChanged += ctrl.OnCollectionChanged;
                // Track feed items from new collection
                if (e.NewValue is IEnumerable newEnum)
                    ctrl.TrackFeedItems(newEnum);
            }

            ctrl.ScheduleRender(full: true);
        }

        /// <summary>
        /// Handles in-place edits of any bound collection that raises CollectionChanged.
        /// </summary>
        private void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // Untrack removed items, track added items
            if (e.OldItems != null)
                UntrackFeedItems(e.OldItems);
            if (e.NewItems != null)
                TrackFeedItems(e.NewItems);
            // A Reset carries no OldItems, so for Events all tracking is dropped and the current
            // contents are tracked again. This also untracks feed items that came from the other
            // collections.
            if (e.Action == NotifyCollectionChangedAction.Reset && sender == Events)
            {
                UntrackAllFeedItems();
                if (sender is IEnumerable enumerable)
                    TrackFeedItems(enumerable);
            }

            // While ManualXEnd is set, data edits do not trigger a render, though the item
            // tracking above still runs.
            if (!ManualXEnd.HasValue) ScheduleRender(full: true);
        }

        // Feed item tracking for highlight-based render invalidation

        private void TrackFeedItems(IEnumerable items)
        {
            // Only BidAskChartEvent items that have a feed item are tracked. HashSet.Add returns
            // false for an item already held, which prevents a second subscription.
            foreach (var item in items)
            {
                if (item is BidAskChartEvent evt)
                {
                    var fi = evt.FeedItem;
                    if (fi != null && _trackedFeedItems.Add(fi))
                        fi.PropertyChanged += OnFeedItemPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Mirror of TrackFeedItems. It unsubscribes only items the set held, so removing an item
        /// that was never tracked does nothing.
        /// </summary>
        private void UntrackFeedItems(IEnumerable items)
        {
            foreach (var item in items)
            {
                if (item is BidAskChartEvent evt)
                {
                    var fi = evt.FeedItem;
                    if (fi != null && _trackedFeedItems.Remove(fi))
                        fi.PropertyChanged -= OnFeedItemPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Unsubscribes every tracked item before clearing the set, so none keeps a handler
        /// pointing into this control.
        /// </summary>
        private void UntrackAllFeedItems()
        {
            foreach (var fi in _trackedFeedItems)
                fi.PropertyChanged -= OnFeedItemPropertyChanged;
            _trackedFeedItems.Clear();
        }

        /// <summary>
        /// Reacts only to IsHighlighted, redrawing the overlay synchronously so that a highlight
        /// set elsewhere shows a halo or the list crosshair.
        /// </summary>
        private void OnFeedItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(FeedItem.IsHighlighted))
                return;
            // Skip when a synchronous flush is already underway — the flush's own RenderOverlay
            // (triggered by property-change handlers upstream) will pick up the new state.
            if (!_insideFlush)
                RenderOverlay();
        }

        /// <summary>
        /// Rebuilds the base layer for the window from end minus WindowDuration to end. Inside the
        /// clip it draws grid, heatmap, time ticks, significant-price lines, bid and ask lines,
        /// trades and events. Labels and tags are drawn outside it. At the end it stores the plot
        /// geometry and ranges that the overlay and mouse code read.
        /// </summary>
        private void RenderBase()
        {
            using (ChartRenderProfiler.BeginFrame("BidAskChart.WPF.Base"))
            {
                Glyphs.PixelsPerDip = _pixelsPerDip;
                using (DrawingContext dc = _baseVisual.RenderOpen())
                {
                    // Cleared first, so any early return leaves the overlay and crosshair disabled
                    // until a plot is drawn.
                    _hasPlot = false;
                    double w = ActualWidth;
                    double h = ActualHeight;
                    // Too small to draw: the visual is left empty, and stale hit rectangles are
                    // dropped so hovering cannot find events that are no longer shown.
                    if (w <= 4 || h <= 4)
                    {
                        _eventHits.Clear();
                        return;
                    }

                    dc.DrawRectangle(BackgroundBrush, null, new Rect(0, 0, w, h));

                    // In live mode the window ends at DateTime.Now, and sample times are compared
                    // against it directly.
                    DateTime windowEnd = ManualXEnd ?? DateTime.Now;
                    DateTime windowStart = windowEnd - WindowDuration;

                    var samples = CollectSamples(windowStart, windowEnd);
                    // No samples in the window: show the placeholder text and skip the plot.
                    if (samples.Count < 1)
                    {
                        DrawPlaceholder(dc, w, h);
                        _eventHits.Clear();
                        return;
                    }

                    double left = PlotLeftPad;
                    double right = w - PlotRightPad;
                    double top = PlotTopPad;
                    double bottom = h - PlotBottomPad;
                    double width = right - left;
                    double height = bottom - top;
                    // The pads can leave no room on a small control. For example, a width of 74
                    // leaves a 2-px plot and returns here.
                    if (width <= 2 || height <= 2)
                    {
                        _eventHits.Clear();
                        return;
                    }

                    var events = CollectEvents(windowStart, windowEnd);
                    var trades = CollectTrades(windowStart, windowEnd);
                    var tradeBuckets = CollectTradeBuckets(windowStart, windowEnd);

                    // The bounds depend on the Y mode; events, trades and buckets only widen them
                    // in the auto modes.
                    ComputePriceBounds(samples, events, trades, tradeBuckets, out double pMin, out double pMax);

                    double tMin = windowStart.Ticks;
                    double tMax = windowEnd.Ticks;
                    // At least one tick, so the later divisions by tRange never divide by zero.
                    double tRange = Math.Max(1, tMax - tMin);

                    DrawGrid(dc, left, top, right, bottom, pMin, pMax);
                    // Step for the dashed significant-price lines; for example, a range of 2.37
                    // gives 0.5.
                    double sigStep = NicePriceStep(pMax - pMin);

                    // Everything drawn inside the plot is clipped to it. The labels and tags drawn
                    // after the Pop go into the right gutter and below the plot.
                    var clip = new RectangleGeometry(new Rect(left, top, width, height));
                    clip.Freeze();
                    dc.PushClip(clip);
                    try
                    {
                        if (ShowHeatmap)
                        {
                            var heatmap = CollectHeatmap(windowStart, windowEnd);
                            if (heatmap.Count > 0)
                                DrawHeatmap(dc, heatmap, left, top, width, height, tMin, tRange, pMin, pMax);
                        }

                        TimeAxisGridPainter.DrawVerticalTimeTicks(dc, left, top, bottom, width, tMin, tRange, windowStart, windowEnd);
                        DrawSignificantPriceLines(dc, left, right, top, height, pMin, pMax, sigStep);

                        // Drawing order sets the stacking: heatmap, ticks, significant lines, bid,
                        // ask, trade buckets, trades, and finally events on top.
                        bool heatmapVisible = ShowHeatmap;
                        Pen bidPenUse = heatmapVisible ? BidPenThick : BidPen;
                        Pen askPenUse = heatmapVisible ? AskPenThick : AskPen;

                        DrawPriceLine(dc, samples, s => s.Bid, bidPenUse, left, top, width, height, tMin, tRange, pMin,
                            pMax);
                        DrawPriceLine(dc, samples, s => s.Ask, askPenUse, left, top, width, height, tMin, tRange, pMin,
                            pMax);
                        if (ShowTradePrintsOnChart)
                        {
                            DrawTradeBuckets(dc, tradeBuckets, left, top, width, height, tMin, tRange, pMin,
                                pMax);
                            DrawTrades(dc, trades, left, top, width, height, tMin, tRange, pMin, pMax);
                        }

                        DrawEvents(dc, events, left, top, width, height, tMin, tRange, pMin, pMax);
                    }
                    finally
                    {
                        dc.Pop();
                    }

                    // Runs after DrawEvents has rebuilt _eventHits for this window, and drops
                    // hovered events that are no longer in it.
                    PruneStaleHoverIfMissing(events);
                    DrawSignificantPriceLabels(dc, right, top, height, pMin, pMax, sigStep, w);
                    DrawTimeAxisLabels(dc, left, bottom, width, tMin, tRange, windowStart, windowEnd);
                    DrawLastPriceTags(dc, samples, left, top, width, height, tMin, tRange, pMin, pMax);

                    // Published only after a successful render. The overlay, crosshair mapping and
                    // hover code all assume these values match _eventHits.
                    _plotLeft = left;
                    _plotTop = top;
                    _plotWidth = width;
                    _plotHeight = height;
                    _pMin = pMin;
                    _pMax = pMax;
                    _tMinTicks = tMin;
                    _tRange = tRange;
                    _hasPlot = true;
                    _lastRenderedSamples = samples;
                }
            }
        }

        /// <summary>
        /// Redraws the overlay from the stored plot snapshot. Inside the clip it draws the ladder
        /// band, the crosshair lines from CrosshairTime and the local Y, the list-highlight
        /// crosshair and event halos. Outside it, it draws the price and time tags.
        /// </summary>
        private void RenderOverlay()
        {
            Glyphs.PixelsPerDip = _pixelsPerDip;
            using (DrawingContext dc = _overlayVisual.RenderOpen())
            {
                // Returning inside the using block still closes the context, which leaves the
                // overlay empty.
                if (!_hasPlot) return;
                var clip = new RectangleGeometry(new Rect(_plotLeft, _plotTop, _plotWidth, _plotHeight));
                clip.Freeze();
                dc.PushClip(clip);
                try
                {
                    DrawLadderBand(dc);

                    if (CrosshairTime is { } cursor && _tRange > 0 && _plotWidth > 0)
                    {
                        // Maps time to X linearly; for example, a time halfway through the window
                        // lands at _plotLeft + _plotWidth / 2.
                        double cx = _plotLeft + (cursor.Ticks - _tMinTicks) / _tRange * _plotWidth;
                        if (cx >= _plotLeft && cx <= _plotLeft + _plotWidth)
                            dc.DrawLine(CrosshairPen, new Point(cx, _plotTop), new Point(cx, _plotTop + _plotHeight));
                    }

                    if (_crosshairY is { } cy && cy >= _plotTop && cy <= _plotTop + _plotHeight)
                        dc.DrawLine(CrosshairPen, new Point(_plotLeft, cy), new Point(_plotLeft + _plotWidth, cy));

                    DrawListEventCrosshairLines(dc);

                    DrawEventHaloIfAny(dc);
                }
                finally
                {
                    dc.Pop();
                }

                DrawCrosshairPriceTag(dc);
                DrawCrosshairTimeTag(dc);
                DrawListEventCrosshairTags(dc);
            }
        }

        /// <summary>
        /// Dashed crosshair through the event whose feed item is highlighted elsewhere. It is shown
        /// only when neither a mouse crosshair nor an external CrosshairTime is active.
        /// </summary>
        private void DrawListEventCrosshairLines(DrawingContext dc)
        {
            if (_crosshairY.HasValue || CrosshairTime.HasValue) return;
            if (_tRange <= 0 || _plotWidth <= 0) return;
            double height = _pMax - _pMin;
            if (height <= 0) return;
            var target = FindListHighlightedEvent();
            // Events without a positive price have no Y position, so they get no crosshair.
            if (target == null || target.Price <= 0) return;

            double cx = _plotLeft + (target.Time.Ticks - _tMinTicks) / _tRange * _plotWidth;
            double cy = _plotTop + (_pMax - target.Price) / height * _plotHeight;
            if (cx < _plotLeft || cx > _plotLeft + _plotWidth) return;
            if (cy < _plotTop || cy > _plotTop + _plotHeight) return;

            dc.DrawLine(FeedListCrosshairPen, new Point(cx, _plotTop), new Point(cx, _plotTop + _plotHeight));
            dc.DrawLine(FeedListCrosshairPen, new Point(_plotLeft, cy), new Point(_plotLeft + _plotWidth, cy));
        }

        /// <summary>
        /// Marks HoveredLadderBand's price range across the plot as a filled band with edge lines,
        /// or as one line when the band is thinner than 3 px.
        /// </summary>
        private void DrawLadderBand(DrawingContext dc)
        {
            if (HoveredLadderBand is not { } band) return;
            if (!_hasPlot || _plotWidth <= 0 || _plotHeight <= 0) return;
            double pRange = _pMax - _pMin;
            if (pRange <= 0) return;

            double plotBottom = _plotTop + _plotHeight;

            double unclampedHighY = _plotTop + (_pMax - band.High) / pRange * _plotHeight;
            double unclampedLowY = _plotTop + (_pMax - band.Low) / pRange * _plotHeight;

            // Example: a range of 4 over 400 px gives 100 px per unit, so a band 0.01 wide is 1 px
            // tall and becomes a single line at its middle.
            if (unclampedLowY - unclampedHighY < 3.0)
            {
                double lineY = (unclampedHighY + unclampedLowY) / 2.0;
                // The line is drawn only when the middle lies within 1 px of the plot, and is then
                // clamped to the plot edges.
                if (lineY < _plotTop - 1 || lineY > plotBottom + 1) return;
                lineY = Math.Max(_plotTop, Math.Min(plotBottom, lineY));
                dc.DrawLine(LadderLinePen, new Point(_plotLeft, lineY), new Point(_plotLeft + _plotWidth, lineY));
                return;
            }

            // The fill is clamped to the plot; each edge line below is drawn only if that edge
            // lies inside the plot.
            double topY = Math.Max(_plotTop, unclampedHighY);
            double bottomY = Math.Min(plotBottom, unclampedLowY);
            if (bottomY <= topY) return;

            dc.DrawRectangle(LadderBandFill, null, new Rect(_plotLeft, topY, _plotWidth, bottomY - topY));

            if (unclampedHighY >= _plotTop && unclampedHighY <= plotBottom)
                dc.DrawLine(LadderBandEdgePen, new Point(_plotLeft, unclampedHighY),
                    new Point(_plotLeft + _plotWidth, unclampedHighY));
            if (unclampedLowY >= _plotTop && unclampedLowY <= plotBottom)
                dc.DrawLine(LadderBandEdgePen, new Point(_plotLeft, unclampedLowY),
                    new Point(_plotLeft + _plotWidth, unclampedLowY));
        }

        /// <summary>
        /// Tag counterpart of DrawListEventCrosshairLines, with the same conditions. It draws
        /// outside the clip and uses bordered tags.
        /// </summary>
        private void DrawListEventCrosshairTags(DrawingContext dc)
        {
            if (_crosshairY.HasValue || CrosshairTime.HasValue) return;
            if (!_hasPlot || _tRange <= 0 || _plotWidth <= 0) return;
            double height = _pMax - _pMin;
            if (height <= 0) return;
            var target = FindListHighlightedEvent();
            if (target == null || target.Price <= 0) return;

            double cx = _plotLeft + (target.Time.Ticks - _tMinTicks) / _tRange * _plotWidth;
            double cy = _plotTop + (_pMax - target.Price) / height * _plotHeight;
            if (cx < _plotLeft || cx > _plotLeft + _plotWidth) return;
            if (cy < _plotTop || cy > _plotTop + _plotHeight) return;

            DrawPriceTagAt(dc, cy, target.Price, true);
            DrawTimeTagAt(dc, cx, target.Time, true);
        }

        /// <summary>
        /// Time tag under the plot for the vertical crosshair, skipped when the time falls outside
        /// the visible window.
        /// </summary>
        private void DrawCrosshairTimeTag(DrawingContext dc)
        {
            if (!_hasPlot) return;
            if (CrosshairTime is not { } t) return;
            if (_tRange <= 0 || _plotWidth <= 0) return;
            double cx = _plotLeft + (t.Ticks - _tMinTicks) / _tRange * _plotWidth;
            if (cx < _plotLeft || cx > _plotLeft + _plotWidth) return;
            DrawTimeTagAt(dc, cx, t);
        }

        /// <summary>
        /// Converts the local crosshair Y back to a price with the inverse of the price-to-Y
        /// mapping; for example, the plot's vertical middle gives (pMin + pMax) / 2.
        /// </summary>
        private void DrawCrosshairPriceTag(DrawingContext dc)
        {
            if (!_hasPlot) return;
            if (_crosshairY is not { } cy) return;
            if (cy < _plotTop || cy > _plotTop + _plotHeight) return;
            double pRange = _pMax - _pMin;
            if (pRange <= 0 || _plotHeight <= 0) return;
            double price = _pMax - (cy - _plotTop) / _plotHeight * pRange;
            DrawPriceTagAt(dc, cy, price);
        }

        /// <summary>
        /// Centres an HH:mm:ss tag on cx just below the plot, shifting it to stay within the plot's
        /// horizontal extent. Feed-list tags get a border.
        /// </summary>
        private void DrawTimeTagAt(DrawingContext dc, double cx, DateTime time, bool feedListCrosshair = false)
        {
            string label = time.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
            double textW = Glyphs.MeasureWidth(label, fontSize: TimeLabelFontSize);
            double lineHeight = Glyphs.GetLineHeight(TimeLabelFontSize);
            double tagW = textW + 8;
            double tagH = lineHeight;
            double tagX = cx - tagW / 2;
            double maxX = _plotLeft + _plotWidth;
            if (tagX < _plotLeft) tagX = _plotLeft;
            if (tagX + tagW > maxX) tagX = maxX - tagW;
            double tagY = _plotTop + _plotHeight + TimeLabelGap - 1;
            var tagRect = new Rect(tagX, tagY, tagW, tagH);
            dc.DrawRectangle(CrosshairTagFill, feedListCrosshair ? FeedListTagBorderPen : null, tagRect);

            var glyphs = Glyphs.Create(label, TimeLabelFontSize,
                new Point(tagRect.X + 4, tagRect.Y + Glyphs.GetBaselineOffset(TimeLabelFontSize)));
            if (glyphs != null)
                dc.DrawGlyphRun(Brushes.White, glyphs);
        }

        /// <summary>
        /// Price tag in the right gutter, centred vertically on cy, with up to four decimals.
        /// </summary>
        private void DrawPriceTagAt(DrawingContext dc, double cy, double price, bool feedListCrosshair = false)
        {
            string label = price.ToString("0.####", CultureInfo.InvariantCulture);
            double textW = Glyphs.MeasureWidth(label, fontSize: TimeLabelFontSize);
            double lineHeight = Glyphs.GetLineHeight(TimeLabelFontSize);
            double tagX = _plotLeft + _plotWidth + LastPriceTagGap;
            var tagRect = new Rect(tagX, cy - lineHeight / 2, textW + 8, lineHeight);
            dc.DrawRectangle(CrosshairTagFill, feedListCrosshair ? FeedListTagBorderPen : null, tagRect);
            var glyphs = Glyphs.Create(label, TimeLabelFontSize,
                new Point(tagRect.X + 4, tagRect.Y + Glyphs.GetBaselineOffset(TimeLabelFontSize)));
            if (glyphs != null) dc.DrawGlyphRun(Brushes.White, glyphs);
        }

        /// <summary>
        /// Prefers a highlighted event among those drawn. Only when events are hidden (None, so
        /// there are no hit rectangles) does it scan the whole Events collection. The first match
        /// wins.
        /// </summary>
        private BidAskChartEvent? FindListHighlightedEvent()
        {
            for (int i = 0; i < _eventHits.Count; i++)
            {
                if (_eventHits[i].Evt.FeedItem?.IsHighlighted == true)
                    return _eventHits[i].Evt;
            }

            if (EventDisplay != ChartEventDisplay.None) return null;
            if (Events == null) return null;
            foreach (var obj in Events)
            {
                if (obj is BidAskChartEvent evt && evt.FeedItem?.IsHighlighted == true)
                    return evt;
            }

            return null;
        }

        /// <summary>
        /// Hovered events take precedence and each gets a halo. Otherwise the first drawn event
        /// whose feed item is highlighted gets one.
        /// </summary>
        private void DrawEventHaloIfAny(DrawingContext dc)
        {
            var displayMode = EventDisplay;
            if (displayMode == ChartEventDisplay.None) return;
            double pRange = _pMax - _pMin;
            if (pRange <= 0) return;

            if (_hoveredEvents.Count > 0)
            {
                for (int i = 0; i < _hoveredEvents.Count; i++)
                    DrawHalo(dc, _hoveredEvents[i], displayMode, pRange);
                return;
            }

            for (int i = 0; i < _eventHits.Count; i++)
            {
                if (_eventHits[i].Evt.FeedItem?.IsHighlighted == true)
                {
                    DrawHalo(dc, _eventHits[i].Evt, displayMode, pRange);
                    break;
                }
            }
        }

        /// <summary>
        /// Draws a glow and then an enlarged icon or dot over the event, on top of the base layer's
        /// marker.
        /// </summary>
        private void DrawHalo(DrawingContext dc, BidAskChartEvent target, ChartEventDisplay mode, double pRange)
        {
            double plotWidth = _plotWidth;
            if (target.Price <= 0) return;
            double plotLeft = _plotLeft;
            double tMinTicks = _tMinTicks;
            double tRange = _tRange;
            double plotTop = _plotTop;
            double pMax = _pMax;

            double cx = plotLeft + (target.Time.Ticks - tMinTicks) / tRange * plotWidth;
            double cy = plotTop + (pMax - target.Price) / pRange * _plotHeight;
            bool useIcons = mode == ChartEventDisplay.Icons;

            // Glow sizing: scale-sized events (absorptions with a Strength) use a
            // fixed-ratio 35% larger halo so the inner dot/icon stays visible
            // through the glow. Discrete kinds keep the classic shape.
            bool isAbsorption = IsAbsorption(target.Type) && target.Strength > 0;
            // Example: strength 50 gives a 19-px icon scaled to 25.65, or a 5.5 dot radius scaled
            // to 7.7. Other events use the 22-px hover icon or a 5-px dot.
            double iconSize = isAbsorption ? ScaleIconSize(target.Strength) * 1.35 : EventIconHoverSize;
            double dotRadius = isAbsorption ? ScaleDotRadius(target.Strength) * 1.4 : 5.0;
            // In icon mode the glow radius is 0.75 of the icon size (25.65 gives about 19.2). In
            // dot mode it is 1.4 times the dot radius with a 7-px minimum (7.7 gives 10.78).
            double glowRadius = useIcons ? iconSize * 0.75 : Math.Max(7.0, dotRadius * 1.4);

            var glowBrush = GetHaloBrush(target.FeedItem?.Intention ?? IntentionDirection.Neutral);
            dc.DrawEllipse(glowBrush, null, new Point(cx, cy), glowRadius, glowRadius);

            // Falls back to a coloured dot when the mode is not Icons or no icon exists for the
            // type.
            var icon = useIcons ? GetEventIcon(target.Type) : null;
            if (icon != null)
            {
                var r = new Rect(cx - iconSize / 2, cy - iconSize / 2, iconSize, iconSize);
                dc.DrawImage(icon, r);
            }
            else
            {
                var dotBrush = target.FeedItem?.Intention switch
                {
                    IntentionDirection.Bullish => (Brush)BidBrush,
                    IntentionDirection.Bearish => AskBrush,
                    _ => Brushes.Gold
                };
                dc.DrawEllipse(dotBrush, null, new Point(cx, cy), dotRadius, dotRadius);
                dc.DrawEllipse(null, DotOutlinePen, new Point(cx, cy), dotRadius, dotRadius);
            }
        }

        /// <summary>
        /// Keeps only the hovered events still present in visibleEvents. If any were dropped, the
        /// hover set is replaced: the old highlights are cleared, and if none remain the tooltip is
        /// hidden.
        /// </summary>
        private void PruneStaleHoverIfMissing(List<BidAskChartEvent> visibleEvents)
        {
            if (_hoveredEvents.Count == 0) return;
            List<BidAskChartEvent>? keep = null;
            bool any = false;
            for (int i = 0; i < _hoveredEvents.Count; i++)
            {
                if (visibleEvents.Contains(_hoveredEvents[i]))
                {
                    if (keep == null) keep = new List<BidAskChartEvent>(_hoveredEvents.Count);
                    keep.Add(_hoveredEvents[i]);
                }
                else any = true;
            }
            // Every hovered event is still visible, so the hover is left untouched.
            if (!any) return;

            SetHoveredEvents(keep, null);
        }

        /// <summary>
        /// Returns the points inside the window, inclusive at both ends, sorted by time.
        /// DrawPriceLine, DrawLastPriceTags and FindNearestSample rely on that order.
        /// </summary>
        private List<BidAskChartPoint> CollectSamples(DateTime windowStart, DateTime windowEnd)
        {
            var result = new List<BidAskChartPoint>(128);
            if (Points == null) return result;
            foreach (var item in Points)
            {
                if (item is BidAskChartPoint p && p.Time >= windowStart && p.Time <= windowEnd)
                    result.Add(p);
            }

            result.Sort((a, b) => a.Time.CompareTo(b.Time));
            return result;
        }

        /// <summary>
        /// Events are not sorted, so they are drawn in collection order: later events paint over
        /// earlier ones, and UpdateHover searches from the end.
        /// </summary>
        private List<BidAskChartEvent> CollectEvents(DateTime windowStart, DateTime windowEnd)
        {
            var result = new List<BidAskChartEvent>(32);
            if (Events == null) return result;
            foreach (var item in Events)
            {
                if (item is BidAskChartEvent e && e.Time >= windowStart && e.Time <= windowEnd)
                    result.Add(e);
            }

            return result;
        }

        /// <summary>
        /// Sorted because DrawHeatmap uses each snapshot's successor to find the right edge of its
        /// column.
        /// </summary>
        private List<BidAskHeatmapSample> CollectHeatmap(DateTime windowStart, DateTime windowEnd)
        {
            var result = new List<BidAskHeatmapSample>(256);
            if (Heatmap == null) return result;
            foreach (var item in Heatmap)
            {
                if (item is BidAskHeatmapSample s && s.Time >= windowStart && s.Time <= windowEnd)
                    result.Add(s);
            }

            result.Sort((a, b) => a.Time.CompareTo(b.Time));
            return result;
        }

        /// <summary>
        /// Empty when trade prints are off. Otherwise prints are filtered by window and by the
        /// tick-type switches, then sorted by time.
        /// </summary>
        private List<ChartTradePrint> CollectTrades(DateTime windowStart, DateTime windowEnd)
        {
            var result = new List<ChartTradePrint>(256);
            if (!ShowTradePrintsOnChart || Trades == null) return result;
            foreach (var item in Trades)
            {
                if (item is ChartTradePrint p && p.Time >= windowStart && p.Time <= windowEnd
                    && IsTradePrintTickTypeVisible(p.TickType))
                    result.Add(p);
            }

            result.Sort((a, b) => a.Time.CompareTo(b.Time));
            return result;
        }

        /// <summary>
        /// Buckets are filtered here only by time; tick-type filtering happens per size field in
        /// DrawTradeBuckets, since one bucket holds several types.
        /// </summary>
        private List<ChartTradeBucket> CollectTradeBuckets(DateTime windowStart, DateTime windowEnd)
        {
            var result = new List<ChartTradeBucket>(256);
            if (!ShowTradePrintsOnChart || TradeBuckets == null) return result;
            foreach (var item in TradeBuckets)
            {
                if (item is ChartTradeBucket b && b.Time >= windowStart && b.Time <= windowEnd)
                    result.Add(b);
            }

            result.Sort((a, b) => a.Time.CompareTo(b.Time));
            return result;
        }

        /// <summary>
        /// Valid manual bounds override every mode. Otherwise FreeZoom and BidAskEvents fit the
        /// lines together with events and trades, and BidAsk centres on the latest spread.
        /// </summary>
        private void ComputePriceBounds(List<BidAskChartPoint> samples, List<BidAskChartEvent> events,
            List<ChartTradePrint> trades, List<ChartTradeBucket> tradeBuckets,
            out double pMin, out double pMax)
        {
            if (_manualPriceMin.HasValue && _manualPriceMax.HasValue && _manualPriceMax.Value > _manualPriceMin.Value)
            {
                pMin = _manualPriceMin.Value;
                pMax = _manualPriceMax.Value;
                return;
            }

            switch (YZoomMode)
            {
                case ChartYZoomMode.FreeZoom:
                    ComputeBidAskEventsAutoBounds(samples, events, trades, tradeBuckets, out pMin, out pMax);
                    return;
                case ChartYZoomMode.BidAsk:
                    ComputeBidAskTightBounds(samples, out pMin, out pMax);
                    return;
                case ChartYZoomMode.BidAskEvents:
                    ComputeBidAskEventsAutoBounds(samples, events, trades, tradeBuckets, out pMin, out pMax);
                    return;
                default:
                    ComputeBidAskEventsAutoBounds(samples, events, trades, tradeBuckets, out pMin, out pMax);
                    return;
            }
        }

        /// <summary>
        /// Takes the range of positive bids and asks, widens it with positive event, trade and
        /// bucket prices, then pads 8 % on each side; for example, 100 to 101 becomes 99.92 to
        /// 101.08. A single price is first given a 0.01 range.
        /// </summary>
        private static void ComputeBidAskEventsAutoBounds(List<BidAskChartPoint> samples,
            List<BidAskChartEvent> events, List<ChartTradePrint> trades, List<ChartTradeBucket> tradeBuckets,
            out double pMin, out double pMax)
        {
            GetAutoPriceRange(samples, out pMin, out pMax);
            IncludeEventPrices(events, ref pMin, ref pMax);
            IncludeTradePrices(trades, ref pMin, ref pMax);
            IncludeTradeBucketPrices(tradeBuckets, ref pMin, ref pMax);
            if (pMax <= pMin) pMax = pMin + 0.01;
            double pad = (pMax - pMin) * 0.08;
            pMin -= pad;
            pMax += pad;
        }

        /// <summary>
        /// Centres the axis on the latest spread and sizes it so the spread fills 60 % of the
        /// height. Example: bid 100.00 and ask 100.30 give span 0.30, range 0.50 and an axis from
        /// 99.90 to 100.40. With 100.00 and 100.02 the 0.1 floor applies, giving 99.96 to 100.06.
        /// </summary>
        private void ComputeBidAskTightBounds(List<BidAskChartPoint> samples, out double pMin, out double pMax)
        {
            // Without a usable latest quote, falls back to the padded range of the lines only,
            // ignoring events and trades.
            if (!TryGetLatestBidAsk(out double bid, out double ask))
            {
                GetAutoPriceRange(samples, out pMin, out pMax);
                if (pMax <= pMin) pMax = pMin + 0.01;
                double pad = (pMax - pMin) * 0.08;
                pMin -= pad;
                pMax += pad;
                return;
            }

            double lo = Math.Min(bid, ask);
            double hi = Math.Max(bid, ask);
            double span = hi - lo;
            // For a locked or zero spread, a tiny positive span keeps the range finite, and the
            // 0.1 floor then decides the size.
            if (span <= 0)
                span = Math.Max(Math.Abs(hi) * 1e-9, 1e-6);

            double range = Math.Max(span / (1.0 - 2.0 * TightHomeMarginFraction), MinTightHomePriceRange);
            double mid = (lo + hi) * 0.5;
            pMax = mid + 0.5 * range;
            pMin = mid - 0.5 * range;
            if (pMax <= pMin) pMax = pMin + 1e-6;
        }

        /// <summary>
        /// Non-positive bids and asks count as missing. If none are left, the range defaults to 0
        /// to 1.
        /// </summary>
        private static void GetAutoPriceRange(List<BidAskChartPoint> samples, out double pMin, out double pMax)
        {
            pMin = double.MaxValue;
            pMax = double.MinValue;
            foreach (var s in samples)
            {
                if (s.Bid > 0)
                {
                    if (s.Bid < pMin) pMin = s.Bid;
                    if (s.Bid > pMax) pMax = s.Bid;
                }

                if (s.Ask > 0)
                {
                    if (s.Ask < pMin) pMin = s.Ask;
                    if (s.Ask > pMax) pMax = s.Ask;
                }
            }

            if (pMin == double.MaxValue)
            {
                pMin = 0;
                pMax = 1;
            }
        }

        /// <summary>
        /// Events with a non-positive price are skipped, as are trades and buckets in the next two
        /// methods, so they never stretch the axis.
        /// </summary>
        private static void IncludeEventPrices(List<BidAskChartEvent> events, ref double pMin, ref double pMax)
        {
            foreach (var e in events)
            {
                if (e.Price <= 0) continue;
                if (e.Price < pMin) pMin = e.Price;
                if (e.Price > pMax) pMax = e.Price;
            }
        }

        private static void IncludeTradePrices(List<ChartTradePrint> trades, ref double pMin, ref double pMax)
        {
            foreach (var t in trades)
            {
                if (t.Price <= 0) continue;
                if (t.Price < pMin) pMin = t.Price;
                if (t.Price > pMax) pMax = t.Price;
            }
        }

        private static void IncludeTradeBucketPrices(List<ChartTradeBucket> buckets, ref double pMin, ref double pMax)
        {
            foreach (var b in buckets)
            {
                if (b.Price <= 0) continue;
                if (b.Price < pMin) pMin = b.Price;
                if (b.Price > pMax) pMax = b.Price;
            }
        }

        /// <summary>
        /// Colour per tick type; unknown types use the Inside brush.
        /// </summary>
        private static SolidColorBrush BrushForTradeTick(TradeTickType tickType)
        {
            switch (tickType)
            {
                case TradeTickType.AboveAsk: return TradeAboveAskBrush;
                case TradeTickType.AtAsk: return TradeAtAskBrush;
                case TradeTickType.AtBid: return TradeAtBidBrush;
                case TradeTickType.BelowBid: return TradeBelowBidBrush;
                default: return TradeInsideBrush;
            }
        }

        /// <summary>
        /// Radius grows with log2 of the size: 1 lot is 2.2 px, 100 lots about 5.19 px, and from
        /// 16384 lots on it stays at the 8.5-px cap. Non-positive sizes get the minimum.
        /// </summary>
        private static double TradeRadiusForSize(int size)
        {
            if (size <= 0) return 2.2;
            double r = 2.2 + Math.Log(Math.Max(1, size), 2.0) * 0.45;
            return r > 8.5 ? 8.5 : r;
        }

        /// <summary>
        /// Draws each print as its own circle while there are at most max(1500, plot width in px)
        /// of them. Beyond that, prints are merged per pixel cell.
        /// </summary>
        private void DrawTrades(DrawingContext dc, List<ChartTradePrint> trades,
            double plotLeft, double plotTop, double plotWidth, double plotHeight,
            double tMinTicks, double tRange, double pMin, double pMax)
        {
            double pRange = pMax - pMin;
            if (pRange <= 0 || trades.Count == 0) return;

            int plotWPx = (int)Math.Ceiling(plotWidth);
            int plotHPx = (int)Math.Ceiling(plotHeight);
            if (plotWPx <= 0 || plotHPx <= 0) return;

            if (trades.Count > Math.Max(TradeBucketingMinCount, plotWPx))
            {
                DrawTradesBucketed(dc, trades, plotLeft, plotTop, plotWidth, plotHeight,
                    plotHPx, tMinTicks, tRange, pMin, pMax, pRange);
                return;
            }

            DrawTradesRaw(dc, trades, plotLeft, plotTop, plotWidth, plotHeight,
                tMinTicks, tRange, pMin, pMax, pRange);
        }

        /// <summary>
        /// Draws one filled circle per print with a positive price, sized by TradeRadiusForSize and
        /// coloured by tick type. Prints are drawn in time order, so later ones cover earlier ones.
        /// </summary>
        private static void DrawTradesRaw(DrawingContext dc, List<ChartTradePrint> trades,
            double plotLeft, double plotTop, double plotWidth, double plotHeight,
            double tMinTicks, double tRange, double pMin, double pMax, double pRange)
        {
            foreach (var t in trades)
            {
                if (t.Price <= 0) continue;
                double cx = plotLeft + (t.Time.Ticks - tMinTicks) / tRange * plotWidth;
                double cy = plotTop + (pMax - t.Price) / pRange * plotHeight;
                double r = TradeRadiusForSize(t.Size);
                var center = new Point(cx, cy);
                Brush brush = BrushForTradeTick(t.TickType);
                // Filled circle (no stroke)
                dc.DrawEllipse(brush, null, center, r, r);
            }
        }

        /// <summary>
        /// Draws each pre-aggregated bucket as one circle at its time and price. Hidden tick types
        /// count as zero, and a bucket whose visible sizes sum to zero is skipped.
        /// </summary>
        private void DrawTradeBuckets(DrawingContext dc, List<ChartTradeBucket> buckets,
            double plotLeft, double plotTop, double plotWidth, double plotHeight,
            double tMinTicks, double tRange, double pMin, double pMax)
        {
            if (buckets.Count == 0) return;
            double pRange = pMax - pMin;
            if (pRange <= 0) return;

            bool vAbove = ShowTradePrintTypeAboveAsk;
            bool vAtAsk = ShowTradePrintTypeAtAsk;
            bool vInside = ShowTradePrintTypeInside;
            bool vAtBid = ShowTradePrintTypeAtBid;
            bool vBelow = ShowTradePrintTypeBelowBid;
            foreach (var b in buckets)
            {
                if (b.Price <= 0) continue;
                var acc = new TradeBucketAcc
                {
                    SizeAbove = vAbove ? b.SizeAboveAsk : 0,
                    SizeAtAsk = vAtAsk ? b.SizeAtAsk : 0,
                    SizeInside = vInside ? b.SizeInside : 0,
                    SizeAtBid = vAtBid ? b.SizeAtBid : 0,
                    SizeBelow = vBelow ? b.SizeBelowBid : 0
                };
                if (acc.SizeAbove + acc.SizeAtAsk + acc.SizeInside + acc.SizeAtBid + acc.SizeBelow <= 0L)
                    continue;

                double cx = plotLeft + (b.Time.Ticks - tMinTicks) / tRange * plotWidth;
                double cy = plotTop + (pMax - b.Price) / pRange * plotHeight;
                PaintTradeBucketLayers(dc, in acc, cx, cy);
            }
        }

        /// <summary>
        /// Merges prints into integer pixel cells keyed by px * plotHPx + py, so the dictionary
        /// holds at most one entry per plot pixel. Each cell sums sizes per tick type plus a
        /// size-weighted Y, and is drawn as one circle at its column centre and weighted Y.
        /// </summary>
        private void DrawTradesBucketed(DrawingContext dc, List<ChartTradePrint> trades,
            double plotLeft, double plotTop, double plotWidth, double plotHeight,
            int plotHPx, double tMinTicks, double tRange, double pMin, double pMax, double pRange)
        {
            var acc = _tradeBucketAcc;
            // Shared accumulator, cleared so cells from the previous render are not carried over.
            acc.Clear();

            foreach (var t in trades)
            {
                if (t.Price <= 0 || t.Size <= 0) continue;
                double fx = (t.Time.Ticks - tMinTicks) / tRange * plotWidth;
                double fy = (pMax - t.Price) / pRange * plotHeight;
                int px = (int)fx;
                int py = (int)fy;
                // The unsigned casts reject negative pixel indices, as well as those past the plot
                // size, in one comparison each.
                if ((uint)px >= (uint)plotWidth || (uint)py >= (uint)plotHeight) continue;
                // Example: with plotHPx 400, pixel (10, 25) becomes key 4025, which decodes below
                // as px 4025 / 400 = 10.
                int key = px * plotHPx + py;
                // Returns a reference into the dictionary's storage, so the struct is updated in
                // place without a second lookup; the dictionary must not be modified while b is in
                // use.
                ref var b = ref CollectionsMarshal.GetValueRefOrAddDefault(acc, key, out _);
                b.SizeSum += t.Size;
                // Size-weighted Y: sizes 100 at 10.2 and 300 at 10.8 put the centre at 10.65 px.
                b.WeightedYSum += fy * t.Size;
                switch (t.TickType)
                {
                    case TradeTickType.AboveAsk:
                        b.SizeAbove += t.Size;
                        break;
                    case TradeTickType.AtAsk:
                        b.SizeAtAsk += t.Size;
                        break;
                    case TradeTickType.AtBid:
                        b.SizeAtBid += t.Size;
                        break;
                    case TradeTickType.BelowBid:
                        b.SizeBelow += t.Size;
                        break;
                    default:
                        b.SizeInside += t.Size;
                        break;
                }
            }

            foreach (var kv in acc)
            {
                int key = kv.Key;
                var agg = kv.Value;
                int px = key / plotHPx;
                double cx = plotLeft + px + 0.5;
                double cy = plotTop + agg.WeightedYSum / agg.SizeSum;
                PaintTradeBucketLayers(dc, in agg, cx, cy);
            }
        }

        /// <summary>
        /// Draws one circle for the cell: it picks the tick type with the largest size, colours the
        /// circle by that type and sizes it from that size alone. Ties keep the earlier type in the
        /// order above ask, at ask, inside, at bid, below bid.
        /// </summary>
        private void PaintTradeBucketLayers(DrawingContext dc, in TradeBucketAcc acc, double centerX,
            double centerY)
        {
            long best = acc.SizeAbove;
            var brush = TradeAboveAskBrush;
            if (acc.SizeAtAsk > best)
            {
                best = acc.SizeAtAsk;
                brush = TradeAtAskBrush;
            }

            if (acc.SizeInside > best)
            {
                best = acc.SizeInside;
                brush = TradeInsideBrush;
            }

            if (acc.SizeAtBid > best)
            {
                best = acc.SizeAtBid;
                brush = TradeAtBidBrush;
            }

            if (acc.SizeBelow > best)
            {
                best = acc.SizeBelow;
                brush = TradeBelowBidBrush;
            }

            if (best <= 0) return;

            // Clamped to int because TradeRadiusForSize takes an int.
            int drawSize = best > int.MaxValue ? int.MaxValue : (int)best;
            double r = TradeRadiusForSize(drawSize);
            var center = new Point(centerX, centerY);
            // Filled circle (no stroke) for bucketed aggregates
            dc.DrawEllipse(brush, null, center, r, r);
        }

        /// <summary>
        /// Wheel over the price gutter zooms Y around the cursor and enters FreeZoom; elsewhere it
        /// scales WindowDuration. Wheel up (positive Delta) zooms in by dividing the range by 1.15.
        /// </summary>
        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            if (e.Delta == 0) return;
            double w = ActualWidth;
            double h = ActualHeight;
            if (w <= 4 || h <= 4) return;
            double top = PlotTopPad;
            double right = w - PlotRightPad;
            // Holds the plot height (the bottom edge minus the top pad) and is passed as
            // ZoomYAxis's plotHeight argument.
            double bottom = h - PlotBottomPad - top;

            Point mouse = e.GetPosition(this);
            double factor = e.Delta > 0 ? (1.0 / ZoomStep) : ZoomStep;

            // Same gutter test as mouse down: anything right of width minus 72.
            if (mouse.X > right)
            {
                SwitchToFreeZoom();
                ZoomYAxis(mouse.Y, top, bottom, factor);
            }
            else
            {
                ZoomXAxis(factor);
            }

            ScheduleRender(full: true);
            e.Handled = true;
        }

        /// <summary>
        /// Scales the current range about the price under the cursor, so that price stays in place.
        /// Example: for a range of 100 to 104 with the cursor a quarter of the way down, the anchor
        /// is 103, and factor 1/1.15 gives 100.391 to 103.870.
        /// </summary>
        private void ZoomYAxis(double mouseY, double plotTop, double plotHeight, double factor)
        {
            if (plotHeight <= 0) return;

            double yMin, yMax;
            // Uses the existing manual bounds; otherwise it recomputes what the current mode
            // shows, so the zoom starts from the visible range.
            if (_manualPriceMin.HasValue && _manualPriceMax.HasValue && _manualPriceMax.Value > _manualPriceMin.Value)
            {
                yMin = _manualPriceMin.Value;
                yMax = _manualPriceMax.Value;
            }
            else
            {
                DateTime we = ManualXEnd ?? DateTime.Now;
                DateTime ws = we - WindowDuration;
                var samples = CollectSamples(ws, we);
                var events = CollectEvents(ws, we);
                var trades = CollectTrades(ws, we);
                var tradeBuckets = CollectTradeBuckets(ws, we);
                ComputePriceBounds(samples, events, trades, tradeBuckets, out yMin, out yMax);
            }

            double frac = (mouseY - plotTop) / plotHeight;
            if (frac < 0) frac = 0;
            if (frac > 1) frac = 1;

            double anchor = yMax - (yMax - yMin) * frac;
            double newMin = anchor - (anchor - yMin) * factor;
            double newMax = anchor + (yMax - anchor) * factor;

            // Refuses to zoom below a range of 1e-9, so the price mapping never divides by a
            // near-zero range.
            if (newMax - newMin < 1e-9) return;
            _manualPriceMin = newMin;
            _manualPriceMax = newMax;
        }

        /// <summary>
        /// Example: 180 s times 1.15 is 207 s, and results are clamped to 10 to 3600 s. Setting
        /// WindowDuration already schedules a full render through its callback.
        /// </summary>
        private void ZoomXAxis(double factor)
        {
            double seconds = WindowDuration.TotalSeconds * factor;
            if (seconds < MinWindowSeconds) seconds = MinWindowSeconds;
            if (seconds > MaxWindowSeconds) seconds = MaxWindowSeconds;
            WindowDuration = TimeSpan.FromSeconds(seconds);
        }

        /// <summary>
        /// Seeds the manual bounds from the range the current fitted mode shows, then switches to
        /// FreeZoom, so the first zoom or pan starts from what is on screen. The old mode is read
        /// before it is changed, and existing valid bounds are kept.
        /// </summary>
        private void SwitchToFreeZoom()
        {
            if (YZoomMode == ChartYZoomMode.FreeZoom) return;

            if (!_manualPriceMin.HasValue || !_manualPriceMax.HasValue || _manualPriceMax.Value <= _manualPriceMin.Value)
            {
                DateTime we = ManualXEnd ?? DateTime.Now;
                DateTime ws = we - WindowDuration;
                var samples = CollectSamples(ws, we);
                var events = CollectEvents(ws, we);
                var trades = CollectTrades(ws, we);
                var tradeBuckets = CollectTradeBuckets(ws, we);
                switch (YZoomMode)
                {
                    case ChartYZoomMode.BidAsk:
                        ComputeBidAskTightBounds(samples, out double tMin, out double tMax);
                        _manualPriceMin = tMin;
                        _manualPriceMax = tMax;
                        break;
                    case ChartYZoomMode.BidAskEvents:
                        ComputeBidAskEventsAutoBounds(samples, events, trades, tradeBuckets, out double eMin, out double eMax);
                        _manualPriceMin = eMin;
                        _manualPriceMax = eMax;
                        break;
                }
            }

            // The mode callback keeps the bounds, because the new mode is FreeZoom, and removes
            // the bitmap cache.
            YZoomMode = ChartYZoomMode.FreeZoom;
        }

        /// <summary>
        /// A double-click resets to live time with the BidAsk fit. A single click starts a drag,
        /// capturing the window end and the currently shown price bounds as the pan origin.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (ActualWidth <= 4 || ActualHeight <= 4) return;

            if (e.ClickCount >= 2)
            {
                _manualPriceMin = null;
                _manualPriceMax = null;
                ManualXEnd = null;
                // The mode callback clears the manual bounds again and restores the bitmap cache.
                YZoomMode = ChartYZoomMode.BidAsk;
                ScheduleRender(full: true);
                e.Handled = true;
                return;
            }

            Point start = e.GetPosition(this);
            _dragStart = start;
            _dragOnYGutter = start.X > ActualWidth - PlotRightPad;
            // Gutter drags need manual bounds to move, so FreeZoom is forced first; this must
            // happen before the bounds are captured below.
            if (_dragOnYGutter) SwitchToFreeZoom();
            ClearCrosshair();

            _dragStartXEnd = ManualXEnd ?? DateTime.Now;
            var samples = CollectSamples(_dragStartXEnd - WindowDuration, _dragStartXEnd);
            var events = CollectEvents(_dragStartXEnd - WindowDuration, _dragStartXEnd);
            var trades = CollectTrades(_dragStartXEnd - WindowDuration, _dragStartXEnd);
            var tradeBuckets = CollectTradeBuckets(_dragStartXEnd - WindowDuration, _dragStartXEnd);
            ComputePriceBounds(samples, events, trades, tradeBuckets, out double pMin, out double pMax);
            _dragStartPMin = pMin;
            _dragStartPMax = pMax;
            Cursor = Cursors.SizeAll;
            // Mouse capture keeps move and up events arriving even when the pointer leaves the
            // control during a drag.
            CaptureMouse();
            e.Handled = true;
        }

        /// <summary>
        /// Without a drag, this updates hover and crosshair. During a drag it clears both and pans
        /// from the drag origin.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Point p = e.GetPosition(this);

            if (_dragStart == null)
            {
                UpdateHover(p);
                UpdateCrosshair(p);
                return;
            }

            SetHoveredEvent(null, null);
            ClearCrosshair();

            double w = ActualWidth;
            double h = ActualHeight;
            double left = PlotLeftPad;
            double right = w - PlotRightPad;
            double top = PlotTopPad;
            double bottom = h - PlotBottomPad;
            double width = right - left;
            double height = bottom - top;
            if (width <= 2 || height <= 2) return;

            double dx = p.X - _dragStart.Value.X;
            double dy = p.Y - _dragStart.Value.Y;

            // Vertical panning applies on the gutter or in FreeZoom; horizontal panning applies
            // everywhere except the gutter.
            if (_dragOnYGutter || YZoomMode == ChartYZoomMode.FreeZoom)
                PanY(dy, height);

            if (!_dragOnYGutter)
                PanX(dx, width);

            ScheduleRender(full: true);
        }

        /// <summary>
        /// Ends a drag. If no drag is in progress, the event is left unhandled.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (_dragStart == null) return;
            _dragStart = null;
            Cursor = Cursors.Arrow;
            if (IsMouseCaptured) ReleaseMouseCapture();
            e.Handled = true;
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            SetHoveredEvent(null, null);
            ClearCrosshair();
        }

        /// <summary>
        /// Shifts both bounds by the drag's share of the price range. Dragging 60 px down over a
        /// 600-px plot with a range of 4 adds 0.4, so the content follows the pointer down.
        /// </summary>
        private void PanY(double dy, double plotHeight)
        {
            double range = _dragStartPMax - _dragStartPMin;
            if (range <= 0) return;
            double priceShift = dy / plotHeight * range;
            _manualPriceMin = _dragStartPMin + priceShift;
            _manualPriceMax = _dragStartPMax + priceShift;
        }

        /// <summary>
        /// Dragging right by 100 px over a 600-px plot with a 180-s window moves the end 30 s
        /// earlier. An end at or past now returns to live mode by clearing ManualXEnd.
        /// </summary>
        private void PanX(double dx, double plotWidth)
        {
            double timeShift = dx / plotWidth * WindowDuration.TotalSeconds;
            DateTime newEnd = _dragStartXEnd - TimeSpan.FromSeconds(timeShift);
            DateTime now = DateTime.Now;
            ManualXEnd = newEnd >= now ? null : (DateTime?)newEnd;
        }

        /// <summary>
        /// Draws the right and bottom axis lines and five evenly spaced horizontal grid lines, with
        /// price labels in the gutter running from pMax at the top to pMin at the bottom.
        /// </summary>
        private void DrawGrid(DrawingContext dc, double left, double top, double right, double bottom, double pMin,
            double pMax)
        {
            dc.DrawLine(GridPen, new Point(right, top), new Point(right, bottom));
            dc.DrawLine(GridPen, new Point(left, bottom), new Point(right, bottom));

            double plotH = bottom - top;
            const int gridLines = 4;
            // Label glyph runs are rebuilt only when pMin, pMax, top or bottom differ from the
            // cached values.
            if (_gridLabelCache == null
                || _gridCachePMin != pMin || _gridCachePMax != pMax
                || _gridCacheTop != top || _gridCacheBottom != bottom)
            {
                var cache = new (GlyphRun?, Point)[gridLines + 1];
                double lineHeight = Glyphs.GetLineHeight(AxisFontSize);
                double baselineOffset = Glyphs.GetBaselineOffset(AxisFontSize);
                for (int i = 0; i <= gridLines; i++)
                {
                    double y = top + plotH * i / gridLines;
                    double price = pMax - (pMax - pMin) * i / gridLines;
                    string label = price.ToString("0.####", CultureInfo.InvariantCulture);
                    var textPos = new Point(right + 4, y - lineHeight / 2 + baselineOffset);
                    cache[i] = (Glyphs.Create(label, fontSize: AxisFontSize, origin: textPos), textPos);
                }

                _gridLabelCache = cache;
                _gridCachePMin = pMin;
                _gridCachePMax = pMax;
                _gridCacheTop = top;
                _gridCacheBottom = bottom;
            }

            for (int i = 0; i <= gridLines; i++)
            {
                double y = top + plotH * i / gridLines;
                dc.DrawLine(GridPen, new Point(left, y), new Point(right, y));
                var run = _gridLabelCache![i].Run;
                if (run != null) dc.DrawGlyphRun(AxisTextBrush, run);
            }
        }

        /// <summary>
        /// Picks a 1, 2 or 5 times 10^n step near a fifth of the range. For a range of 2.37 the
        /// target is 0.474, the exponent 0.1 and the mantissa 4.74, giving a step of 0.5.
        /// Non-positive or non-finite ranges get 1.
        /// </summary>
        private static double NicePriceStep(double range)
        {
            if (range <= 0 || !double.IsFinite(range)) return 1;
            // Aim for ~6 grid lines (range/5).
            double target = range / 5.0;
            double exp = Math.Pow(10, Math.Floor(Math.Log10(target)));
            double mantissa = target / exp;
            double mult = mantissa < 1.5 ? 1 : (mantissa < 3 ? 2 : (mantissa < 7 ? 5 : 10));
            return mult * exp;
        }

        /// <summary>
        /// Number of decimals needed to show multiples of the step: 0.5 needs 1, 0.05 needs 2, and
        /// steps of 1 or more need none. The result is capped at 6.
        /// </summary>
        private static int FractionalDigitsForStep(double step)
        {
            if (step >= 1 || step <= 0) return 0;
            int d = (int)Math.Ceiling(-Math.Log10(step));
            if (d < 0) d = 0;
            if (d > 6) d = 6;
            return d;
        }

        /// <summary>
        /// Draws dashed lines at each multiple of step within the range; for example, step 0.5 with
        /// pMin 99.96 starts at 100.0. The slack of 1e-6 times step lets the last multiple survive
        /// rounding in the repeated additions.
        /// </summary>
        private static void DrawSignificantPriceLines(DrawingContext dc, double plotLeft, double plotRight,
            double plotTop, double plotHeight, double pMin, double pMax, double step)
        {
            if (step <= 0 || !double.IsFinite(step)) return;
            double pRange = pMax - pMin;
            if (pRange <= 0) return;

            double first = Math.Ceiling(pMin / step) * step;
            for (double p = first; p <= pMax + step * 1e-6; p += step)
            {
                double y = plotTop + (pMax - p) / pRange * plotHeight;
                dc.DrawLine(SignificantPricePen, new Point(plotLeft, y), new Point(plotRight, y));
            }
        }

        /// <summary>
        /// Draws bordered labels in the gutter for the same multiples, with just enough decimals. A
        /// label that would pass the control's right edge is pushed left.
        /// </summary>
        private static void DrawSignificantPriceLabels(DrawingContext dc, double plotRight, double plotTop,
            double plotHeight, double pMin, double pMax, double step, double controlWidth)
        {
            if (step <= 0 || !double.IsFinite(step)) return;
            double pRange = pMax - pMin;
            if (pRange <= 0) return;

            int digits = FractionalDigitsForStep(step);
            string fmt = digits == 0 ? "0" : "0." + new string('0', digits);

            double first = Math.Ceiling(pMin / step) * step;
            for (double p = first; p <= pMax + step * 1e-6; p += step)
            {
                double y = plotTop + (pMax - p) / pRange * plotHeight;
                // Skips labels more than 1 px outside the plot's vertical extent, since these
                // labels are drawn outside the clip.
                if (y < plotTop - 1 || y > plotTop + plotHeight + 1) continue;

                string label = p.ToString(fmt, CultureInfo.InvariantCulture);
                double textW = Glyphs.MeasureWidth(label, fontSize: AxisFontSize);
                double lineHeight = Glyphs.GetLineHeight(AxisFontSize);
                double labelH = lineHeight + 2;
                double labelW = textW + 8;
                double maxX = controlWidth;
                double lx = plotRight + 2;
                double ly = y - labelH / 2;
                if (lx + labelW > maxX) lx = maxX - labelW;

                var rect = new Rect(lx, ly, labelW, labelH);
                dc.DrawRectangle(SignificantLabelBg, SignificantLabelBorder, rect);

                var glyphs = Glyphs.Create(label, fontSize: AxisFontSize,
                    origin: new Point(lx + 4, ly + 1 + Glyphs.GetBaselineOffset(AxisFontSize)));
                if (glyphs != null) dc.DrawGlyphRun(SignificantLabelText, glyphs);
            }
        }

        /// <summary>
        /// Draws minute labels under the plot, using the smallest step of 1, 5, 10, 30 or 60
        /// minutes that keeps ticks at least 50 px apart. For example, 600 px for 180 s is 200 px
        /// per minute (step 1), and 600 px for 3600 s is 10 px per minute (step 5).
        /// </summary>
        private static void DrawTimeAxisLabels(DrawingContext dc, double plotLeft, double plotBottom, double plotWidth,
            double tMinTicks, double tRange, DateTime windowStart, DateTime windowEnd)
        {
            if (tRange <= 0 || plotWidth <= 0) return;
            double windowSeconds = (windowEnd - windowStart).TotalSeconds;
            if (windowSeconds <= 0) return;
            double pxPerMinute = plotWidth * 60.0 / windowSeconds;
            int tickStepMinutes;
            if (pxPerMinute >= 50) tickStepMinutes = 1;
            else if (pxPerMinute * 5 >= 50) tickStepMinutes = 5;
            else if (pxPerMinute * 10 >= 50) tickStepMinutes = 10;
            else if (pxPerMinute * 30 >= 50) tickStepMinutes = 30;
            else tickStepMinutes = 60;

            // Rounds down to the minute, moves to the next minute if that is before the window,
            // then advances to a multiple of the step: 10:02:37 with step 5 goes to 10:02, then
            // 10:03, then 10:05.
            DateTime first = new DateTime(windowStart.Year, windowStart.Month, windowStart.Day,
                windowStart.Hour, windowStart.Minute, 0, windowStart.Kind);
            if (first < windowStart) first = first.AddMinutes(1);
            int modRem = first.Minute % tickStepMinutes;
            if (modRem != 0) first = first.AddMinutes(tickStepMinutes - modRem);

            double plotRight = plotLeft + plotWidth;
            for (DateTime t = first; t <= windowEnd; t = t.AddMinutes(tickStepMinutes))
            {
                double x = plotLeft + (t.Ticks - tMinTicks) / tRange * plotWidth;
                string label = t.ToString("HH:mm", CultureInfo.InvariantCulture);
                double textW = Glyphs.MeasureWidth(label, fontSize: TimeLabelFontSize);
                double labelX = x - textW / 2;
                // Labels near the ends may overhang the plot by up to 4 px; labels further out are
                // skipped.
                if (labelX + textW < plotLeft - 4 || labelX > plotRight + 4) continue;
                var glyphs = Glyphs.Create(label, fontSize: TimeLabelFontSize,
                    origin: new Point(labelX, plotBottom + TimeLabelGap + Glyphs.GetBaselineOffset(TimeLabelFontSize)));
                if (glyphs != null) dc.DrawGlyphRun(AxisTextBrush, glyphs);
            }
        }

        /// <summary>
        /// Draws each snapshot as a column that reaches to the next snapshot's time, or to the
        /// plot's right edge for the last one. Each price level gets a 3-px band whose opacity
        /// grows with size.
        /// </summary>
        private static void DrawHeatmap(DrawingContext dc, List<BidAskHeatmapSample> samples,
            double plotLeft, double plotTop, double plotWidth, double plotHeight,
            double tMinTicks, double tRange, double pMin, double pMax)
        {
            double pRange = pMax - pMin;
            if (pRange <= 0 || samples.Count == 0) return;

            for (int i = 0; i < samples.Count; i++)
            {
                var s = samples[i];
                double x0 = plotLeft + (s.Time.Ticks - tMinTicks) / tRange * plotWidth;
                double x1 = i + 1 < samples.Count
                    ? plotLeft + (samples[i + 1].Time.Ticks - tMinTicks) / tRange * plotWidth
                    : plotLeft + plotWidth;
                double w = x1 - x0;
                if (w <= 0) continue;
                // One extra pixel of width so adjacent columns overlap instead of leaving hairline
                // gaps at fractional edges.
                w += 1;

                // Opacity saturates at three times the reference size; a missing or non-positive
                // reference counts as 1.
                double refSize = s.ReferenceSize > 0 ? s.ReferenceSize : 1.0;
                double invSat = 1.0 / (refSize * 3.0);

                void DrawSide(IReadOnlyList<BidAskHeatmapLevel> levels, SolidColorBrush[] brushes)
                {
                    for (int j = 0; j < levels.Count; j++)
                    {
                        var h = levels[j];
                        if (h.Price <= 0 || h.Size == 0) continue;
                        if (h.Price < pMin || h.Price > pMax) continue;
                        // Example: reference 100 and size 60 give alpha 0.2, and index (0.2 -
                        // 0.05) / 0.5 * 8 = 2.4, which truncates to 2. Levels below alpha 0.05 are
                        // not drawn.
                        double a = h.Size * invSat;
                        if (a > HeatmapMaxAlpha) a = HeatmapMaxAlpha;
                        if (a < HeatmapMinAlpha) continue;
                        int idx = (int)((a - HeatmapMinAlpha) / (HeatmapMaxAlpha - HeatmapMinAlpha)
                                        * HeatmapAlphaLevels);
                        if (idx < 0) idx = 0;
                        else if (idx >= HeatmapAlphaLevels) idx = HeatmapAlphaLevels - 1;

                        double y = plotTop + (pMax - h.Price) / pRange * plotHeight;
                        dc.DrawRectangle(brushes[idx], null, new Rect(x0, y - 1.5, w, 3.0));
                    }
                }

                DrawSide(s.Bids, HeatmapBidBrushes);
                DrawSide(s.Asks, HeatmapAskBrushes);
            }
        }

        /// <summary>
        /// Builds one stroked open path per run of positive values. A non-positive value ends the
        /// run, so gaps show as breaks, and a run of a single sample has no segment to stroke.
        /// </summary>
        private static void DrawPriceLine(DrawingContext dc, List<BidAskChartPoint> samples,
            Func<BidAskChartPoint, double> selector, Pen pen,
            double plotLeft, double plotTop, double plotWidth, double plotHeight,
            double tMinTicks, double tRange, double pMin, double pMax)
        {
            if (samples.Count < 1) return;
            double pRange = pMax - pMin;
            if (pRange <= 0) return;

            var geometry = new StreamGeometry();
            using (var ctx = geometry.Open())
            {
                bool inFigure = false;
                foreach (var s in samples)
                {
                    double v = selector(s);
                    if (v <= 0)
                    {
                        inFigure = false;
                        continue;
                    }

                    double x = plotLeft + (s.Time.Ticks - tMinTicks) / tRange * plotWidth;
                    double y = plotTop + (pMax - v) / pRange * plotHeight;
                    var pt = new Point(x, y);
                    if (!inFigure)
                    {
                        ctx.BeginFigure(pt, isFilled: false, isClosed: false);
                        inFigure = true;
                    }
                    else
                    {
                        ctx.LineTo(pt, isStroked: true, isSmoothJoin: false);
                    }
                }
            }

            // Frozen before drawing, so the drawing holds an unchangeable geometry.
            geometry.Freeze();
            dc.DrawGeometry(null, pen, geometry);
        }

        /// <summary>
        /// Draws the events and rebuilds _eventHits with one square hit rectangle per drawn event.
        /// The hit radius is at least 12 px in icon mode and 7 px in dot mode, and larger for big
        /// absorption markers: strength 100 gives a 24-px icon and an 18-px hit radius.
        /// </summary>
        private void DrawEvents(DrawingContext dc, List<BidAskChartEvent> events,
            double plotLeft, double plotTop, double plotWidth, double plotHeight,
            double tMinTicks, double tRange, double pMin, double pMax)
        {
            _eventHits.Clear();
            double pRange = pMax - pMin;
            if (pRange <= 0) return;
            ChartEventDisplay displayMode = EventDisplay;
            if (displayMode == ChartEventDisplay.None) return;
            bool useIcons = displayMode == ChartEventDisplay.Icons;
            double iconSize = EventIconSize;
            double dotRadius = useIcons ? EventHitRadius : 7.0;
            foreach (var e in events)
            {
                if (e.Price <= 0) continue;
                double cx = plotLeft + (e.Time.Ticks - tMinTicks) / tRange * plotWidth;
                double cy = plotTop + (pMax - e.Price) / pRange * plotHeight;

                // Absorption events with a positive Strength scale their marker, mapping 0 to 100
                // onto 14 to 24 px icons or 3 to 8 px dots. Other events use 16-px icons or 3.5-px
                // dots.
                bool scaled = IsAbsorption(e.Type) && e.Strength > 0;
                double drawIconSize = scaled ? ScaleIconSize(e.Strength) : iconSize;
                double drawDotRadius = scaled ? ScaleDotRadius(e.Strength) : 3.5;
                double hitRadius = Math.Max(dotRadius, (useIcons ? drawIconSize : drawDotRadius * 2) * 0.75);

                var icon = useIcons ? GetEventIcon(e.Type) : null;
                if (icon != null)
                {
                    var rect = new Rect(cx - drawIconSize / 2, cy - drawIconSize / 2, drawIconSize, drawIconSize);
                    dc.DrawImage(icon, rect);
                }
                else
                {
                    // Dot colour follows the feed item's intention; neutral, any other value, or
                    // no feed item gives gold.
                    Brush brush = e.FeedItem?.Intention switch
                    {
                        IntentionDirection.Bullish => BidBrush,
                        IntentionDirection.Bearish => AskBrush,
                        _ => Brushes.Gold
                    };
                    dc.DrawEllipse(brush, null, new Point(cx, cy), drawDotRadius, drawDotRadius);
                    dc.DrawEllipse(null, DotOutlinePen, new Point(cx, cy), drawDotRadius, drawDotRadius);
                }

                _eventHits.Add((e, new Rect(cx - hitRadius, cy - hitRadius,
                    hitRadius * 2, hitRadius * 2)));
            }
        }

        private static bool IsAbsorption(FeedEventType type) =>
            type == FeedEventType.BuyAbsorption || type == FeedEventType.SellAbsorption;

        /// <summary>
        /// Linear in strength clamped to 0 to 100; strength 50 gives 19 px.
        /// </summary>
        private static double ScaleIconSize(double strength)
        {
            return 14.0 + Math.Clamp(strength, 0, 100) / 100.0 * (24.0 - 14.0);
        }

        /// <summary>
        /// Linear in strength clamped to 0 to 100; strength 50 gives a 5.5-px radius.
        /// </summary>
        private static double ScaleDotRadius(double strength)
        {
            return 3.0 + Math.Clamp(strength, 0, 100) / 100.0 * (8.0 - 3.0);
        }

        /// <summary>
        /// May return null, in which case callers draw a dot instead.
        /// </summary>
        private static ImageSource? GetEventIcon(FeedEventType type) => FeedEventIcons.GetDrawingImage(type);

        private static SolidColorBrush GetHaloBrush(IntentionDirection intention) => intention switch
        {
            IntentionDirection.Bullish => HaloBullishBrush,
            IntentionDirection.Bearish => HaloBearishBrush,
            _ => HaloNeutralBrush
        };

        /// <summary>
        /// Collects every hit rectangle that contains the point, last drawn first, so the topmost
        /// event leads both the list and the tooltip.
        /// </summary>
        private void UpdateHover(Point pos)
        {
            List<BidAskChartEvent>? overlap = null;
            for (int i = _eventHits.Count - 1; i >= 0; i--)
            {
                if (!_eventHits[i].Rect.Contains(pos)) continue;
                if (overlap == null) overlap = new List<BidAskChartEvent>(2);
                overlap.Add(_eventHits[i].Evt);
            }

            SetHoveredEvents(overlap, pos);
        }

        /// <summary>
        /// Single-event form of SetHoveredEvents; null clears the hover.
        /// </summary>
        private void SetHoveredEvent(BidAskChartEvent? evt, Point? pos)
        {
            if (evt == null)
                SetHoveredEvents(null, pos);
            else
                SetHoveredEvents(new[] {evt}, pos);
        }

        /// <summary>
        /// Replaces the hover set. An identical set (same instances in the same order) only moves
        /// the tooltip. Otherwise it clears the highlights it set before, highlights the new
        /// events' feed items, shows or hides the tooltip and sets the cursor, then schedules an
        /// overlay render for the halo.
        /// </summary>
        private void SetHoveredEvents(IReadOnlyList<BidAskChartEvent>? evts, Point? pos)
        {
            if (SameHoverSet(evts))
            {
                if (_hoveredEvents.Count > 0 && pos.HasValue) UpdateTooltipPosition(pos.Value);
                return;
            }

            for (int i = 0; i < _highlightedFeedItems.Count; i++)
                _highlightedFeedItems[i].IsHighlighted = false;
            _highlightedFeedItems.Clear();
            _hoveredEvents.Clear();

            if (evts != null && evts.Count > 0)
            {
                for (int i = 0; i < evts.Count; i++)
                {
                    var evt = evts[i];
                    _hoveredEvents.Add(evt);
                    var fi = evt.FeedItem;
                    if (fi != null)
                    {
                        fi.IsHighlighted = true;
                        _highlightedFeedItems.Add(fi);
                    }
                }

                // Without a position, the tooltip is placed relative to the control's origin.
                ShowTooltip(_hoveredEvents, pos ?? new Point());
                Cursor = Cursors.Hand;
            }
            else
            {
                HideTooltip();
                // Keeps the SizeAll cursor while a drag is in progress.
                if (_dragStart == null) Cursor = Cursors.Arrow;
            }

            ScheduleRender();
        }

        /// <summary>
        /// Order-sensitive reference comparison. UpdateHover always walks the hit list the same
        /// way, so an unchanged hover compares equal.
        /// </summary>
        private bool SameHoverSet(IReadOnlyList<BidAskChartEvent>? evts)
        {
            int n = _hoveredEvents.Count;
            int m = evts?.Count ?? 0;
            if (n != m) return false;
            if (n == 0) return true;
            for (int i = 0; i < n; i++)
            {
                if (!ReferenceEquals(_hoveredEvents[i], evts![i])) return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the event tooltip popup once. It is placed relative to this control and is not
        /// hit-testable.
        /// </summary>
        private void EnsureTooltip()
        {
            if (_eventTooltipPopup != null) return;
            _eventTooltipText = new TextBlock
            {
                Foreground = Brushes.White,
                FontSize = TimeLabelFontSize,
                FontFamily = TypographyBehaviors.BaselGroteskBook,
                TextWrapping = TextWrapping.Wrap,
                MaxWidth = 280,
                IsHitTestVisible = false
            };
            var border = new Border
            {
                Background = new SolidColorBrush(Color.FromRgb(0x2A, 0x2A, 0x2A)),
                BorderBrush = new SolidColorBrush(Color.FromRgb(0x55, 0x55, 0x55)),
                BorderThickness = new Thickness(1),
                Padding = new Thickness(6, 4, 6, 4),
                Child = _eventTooltipText,
                SnapsToDevicePixels = true,
                IsHitTestVisible = false
            };
            _eventTooltipPopup = new Popup
            {
                Child = border,
                AllowsTransparency = true,
                Placement = PlacementMode.Relative,
                PlacementTarget = this,
                IsHitTestVisible = false,
                Focusable = false
            };
        }

        /// <summary>
        /// Lists up to six events separated by divider lines, each with type label, side, price and
        /// time. Any further events are summarised in one line.
        /// </summary>
        private void ShowTooltip(IReadOnlyList<BidAskChartEvent> events, Point pos)
        {
            EnsureTooltip();
            _eventTooltipText!.Inlines.Clear();
            var divider = new SolidColorBrush(Color.FromRgb(0x90, 0x90, 0x90));
            int n = Math.Min(events.Count, MaxTooltipEvents);
            for (int k = 0; k < n; k++)
            {
                if (k > 0)
                {
                    _eventTooltipText.Inlines.Add(new LineBreak());
                    _eventTooltipText.Inlines.Add(new Run("─────") { Foreground = divider });
                    _eventTooltipText.Inlines.Add(new LineBreak());
                }

                var evt = events[k];
                _eventTooltipText.Inlines.Add(new Run(GetEventTypeLabel(evt.Type)) { FontWeight = FontWeights.SemiBold });
                _eventTooltipText.Inlines.Add(new LineBreak());
                _eventTooltipText.Inlines.Add(new Run(
                    GetSideLabel(evt.Side) + "  @  " +
                    evt.Price.ToString("0.####", CultureInfo.InvariantCulture)));
                _eventTooltipText.Inlines.Add(new LineBreak());
                _eventTooltipText.Inlines.Add(new Run(evt.Time.ToString("HH:mm:ss")) { Foreground = divider });
            }

            if (events.Count > n)
            {
                _eventTooltipText.Inlines.Add(new LineBreak());
                _eventTooltipText.Inlines.Add(new Run("... too many events at this price") { Foreground = divider });
            }

            UpdateTooltipPosition(pos);
            _eventTooltipPopup!.IsOpen = true;
        }

        /// <summary>
        /// Prefers a spot up and to the left of the cursor. It flips to the right or below when
        /// that would cross the left or top edge, then pulls back from the right and bottom edges.
        /// If the result still covers the cursor box, fixed corners are tried instead. The size is
        /// measured from the content, with a floor of 80 by 32.
        /// </summary>
        private void UpdateTooltipPosition(Point pos)
        {
            if (_eventTooltipPopup == null) return;
            if (_eventTooltipPopup.Child is not Border border) return;
            border.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            double tw = Math.Max(80, border.DesiredSize.Width);
            double th = Math.Max(32, border.DesiredSize.Height);

            const double gap = CursorReadoutClearance;
            double ox = pos.X - gap - tw;
            if (ox < 0) ox = pos.X + gap;
            if (ox + tw > ActualWidth) ox = Math.Max(0, ActualWidth - tw);
            double oy = pos.Y - th - gap;
            if (oy < 0) oy = pos.Y + gap;
            if (oy + th > ActualHeight) oy = Math.Max(0, ActualHeight - th);
            var readout = new Rect(ox, oy, tw, th);
            if (ReadoutRectHitsCursorBox(readout, pos))
                PickReadoutCornerAvoidingCursor(pos, tw, th, out ox, out oy);
            _eventTooltipPopup.HorizontalOffset = ox;
            _eventTooltipPopup.VerticalOffset = oy;
        }

        private void HideTooltip()
        {
            if (_eventTooltipPopup != null) _eventTooltipPopup.IsOpen = false;
        }

        /// <summary>
        /// Maps the mouse X to a time, snaps it to the nearest rendered sample and publishes that
        /// as CrosshairTime, keeping the raw Y for the horizontal line. Outside the plot the
        /// crosshair is cleared.
        /// </summary>
        private void UpdateCrosshair(Point pos)
        {
            if (!_hasPlot ||
                pos.X < _plotLeft || pos.X > _plotLeft + _plotWidth ||
                pos.Y < _plotTop || pos.Y > _plotTop + _plotHeight ||
                _tRange <= 0 || _plotWidth <= 0)
            {
                ClearCrosshair();
                return;
            }

            // Example: an X a quarter of the way across the plot gives _tMinTicks + 0.25 *
            // _tRange.
            double tTicks = _tMinTicks + ((pos.X - _plotLeft) / _plotWidth) * _tRange;
            double tMax = _tMinTicks + _tRange;
            if (tTicks < _tMinTicks) tTicks = _tMinTicks;
            if (tTicks > tMax) tTicks = tMax;
            var cursorTime = new DateTime((long)tTicks);

            var sample = FindNearestSample(cursorTime);
            var intention = FindNearestIntention(cursorTime);

            _crosshairY = pos.Y;
            DateTime snapTime = sample?.Time ?? cursorTime;
            // Flagged so that OnCrosshairTimeChanged leaves _crosshairY and the popup alone.
            _isSettingCrosshairLocally = true;
            try
            {
                CrosshairTime = snapTime;
            }
            finally
            {
                _isSettingCrosshairLocally = false;
            }

            double snapX = _plotLeft + (snapTime.Ticks - _tMinTicks) / _tRange * _plotWidth;
            UpdateCrosshairTooltip(pos, snapX, sample, intention, cursorTime);
            ScheduleRender();
        }

        /// <summary>
        /// Returns early when there is nothing to clear, so repeated calls during drags and outside
        /// the plot neither write the property nor re-render.
        /// </summary>
        private void ClearCrosshair()
        {
            if (CrosshairTime == null && _crosshairY == null && (_crosshairPopup == null || !_crosshairPopup.IsOpen))
                return;
            _isSettingCrosshairLocally = true;
            try
            {
                CrosshairTime = null;
            }
            finally
            {
                _isSettingCrosshairLocally = false;
            }

            _crosshairY = null;
            if (_crosshairPopup != null) _crosshairPopup.IsOpen = false;
            ScheduleRender();
        }

        /// <summary>
        /// Binary search for the first sample at or after t, then steps back one if the previous
        /// sample is strictly closer; ties go to the later sample. A t past the last sample returns
        /// the last sample.
        /// </summary>
        private BidAskChartPoint? FindNearestSample(DateTime t)
        {
            var list = _lastRenderedSamples;
            if (list == null || list.Count == 0) return null;
            int lo = 0, hi = list.Count - 1;
            while (lo < hi)
            {
                int mid = (lo + hi) >> 1;
                if (list[mid].Time < t) lo = mid + 1;
                else hi = mid;
            }

            int idx = lo;
            if (idx > 0)
            {
                var a = list[idx - 1];
                var b = list[idx];
                if ((t - a.Time).Duration() < (b.Time - t).Duration()) idx--;
            }

            return list[idx];
        }

        /// <summary>
        /// Linear scan over all intention points for the smallest tick distance; the first one
        /// found wins ties.
        /// </summary>
        private IntentionPoint? FindNearestIntention(DateTime t)
        {
            if (IntentionPoints == null) return null;
            IntentionPoint? best = null;
            long bestDist = long.MaxValue;
            foreach (var obj in IntentionPoints)
            {
                if (obj is not IntentionPoint p) continue;
                long dist = Math.Abs(p.Time.Ticks - t.Ticks);
                if (dist < bestDist)
                {
                    bestDist = dist;
                    best = p;
                }
            }

            return best;
        }

        private void EnsureCrosshairTooltip()
        {
            if (_crosshairPopup != null) return;
            _crosshairText = new TextBlock
            {
                FontSize = TimeLabelFontSize,
                FontFamily = TypographyBehaviors.BaselGroteskBook,
                Foreground = Brushes.White,
                IsHitTestVisible = false
            };
            TypographyBehaviors.SetMonospace(_crosshairText, true);
            var border = new Border
            {
                Background = new SolidColorBrush(Color.FromArgb(0xE8, 0x26, 0x26, 0x26)),
                BorderBrush = new SolidColorBrush(Color.FromRgb(0x55, 0x55, 0x55)),
                BorderThickness = new Thickness(1),
                Padding = new Thickness(6, 4, 6, 4),
                Child = _crosshairText,
                SnapsToDevicePixels = true,
                IsHitTestVisible = false
            };
            _crosshairPopup = new Popup
            {
                Child = border,
                AllowsTransparency = true,
                Placement = PlacementMode.Relative,
                PlacementTarget = this,
                IsHitTestVisible = false,
                Focusable = false
            };
        }

        /// <summary>
        /// Fills the readout with the time, bid and ask (a dash for a missing side) and the
        /// intention. It places the readout beside the snapped line, on its left if it would pass
        /// the right edge, and above the cursor, or near the plot top when there is no room above.
        /// </summary>
        private void UpdateCrosshairTooltip(Point pos, double xLine, BidAskChartPoint? sample,
            IntentionPoint? intention, DateTime cursorTime)
        {
            EnsureCrosshairTooltip();
            var tag = AxisTextBrush;
            DateTime displayTime = sample?.Time ?? cursorTime;

            _crosshairText!.Inlines.Clear();
            _crosshairText.Inlines.Add(new Run(displayTime.ToString("HH:mm:ss", CultureInfo.InvariantCulture))
                { Foreground = tag });
            if (sample is { } samp)
            {
                _crosshairText.Inlines.Add(new LineBreak());
                _crosshairText.Inlines.Add(new Run("Bid ") { Foreground = BidBrush });
                _crosshairText.Inlines.Add(new Run(samp.Bid > 0 ? samp.Bid.ToString("0.####", CultureInfo.InvariantCulture) : "—")
                    { FontWeight = FontWeights.SemiBold });
                _crosshairText.Inlines.Add(new Run("   "));
                _crosshairText.Inlines.Add(new Run("Ask ") { Foreground = AskBrush });
                _crosshairText.Inlines.Add(new Run(samp.Ask > 0 ? samp.Ask.ToString("0.####", CultureInfo.InvariantCulture) : "—")
                    { FontWeight = FontWeights.SemiBold });
            }

            if (intention is { } intn)
            {
                _crosshairText.Inlines.Add(new LineBreak());
                _crosshairText.Inlines.Add(new Run("Intent ") { Foreground = tag });
                var valBrush = intn.Value >= 0 ? BidBrush : AskBrush;
                _crosshairText.Inlines.Add(new Run((intn.Value >= 0 ? "+" : "") +
                                                   intn.Value.ToString("0", CultureInfo.InvariantCulture))
                {
                    Foreground = valBrush,
                    FontWeight = FontWeights.SemiBold
                });
                // Confidence is shown as a whole percent, so 0.734 appears as 73%.
                _crosshairText.Inlines.Add(new Run("  conf " +
                                                   (intn.Confidence * 100.0).ToString("0",
                                                       CultureInfo.InvariantCulture) + "%"){ Foreground = tag});
            }

            if (_crosshairPopup!.Child is not Border border) return;
            border.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            double tw = Math.Max(100, border.DesiredSize.Width);
            double th = Math.Max(40, border.DesiredSize.Height);

            double ox = xLine + MinWindowSeconds;
            if (ox + tw > ActualWidth) ox = xLine - MinWindowSeconds - tw;
            if (ox < 0) ox = 0;
            double oy = pos.Y - th - CursorReadoutClearance;
            if (oy < _plotTop)
                oy = Math.Min(_plotTop + 2, ActualHeight - th);
            var readout = new Rect(ox, oy, tw, th);
            if (ReadoutRectHitsCursorBox(readout, pos))
                PickReadoutCornerAvoidingCursor(pos, tw, th, out ox, out oy);
            _crosshairPopup.HorizontalOffset = ox;
            _crosshairPopup.VerticalOffset = oy;
            _crosshairPopup.IsOpen = true;
        }

        /// <summary>
        /// The cursor box is 28 by 28 px, centred on the pointer.
        /// </summary>
        private static bool ReadoutRectHitsCursorBox(Rect readout, Point cursor)
        {
            var cursorBox = new Rect(
                cursor.X - CursorReadoutClearance,
                cursor.Y - CursorReadoutClearance,
                CursorReadoutClearance * 2,
                CursorReadoutClearance * 2);
            return readout.IntersectsWith(cursorBox);
        }

        /// <summary>
        /// Tries six positions around the cursor in order: above-right, above-left, below-right,
        /// below-left, above-centre, below-centre. Each is clamped to the control, and the first
        /// that clears the cursor box is taken. If none does, it falls back to below-right,
        /// clamped.
        /// </summary>
        private void PickReadoutCornerAvoidingCursor(Point cursor, double w, double h, out double ox, out double oy)
        {
            double minX = PlotLeftPad;
            double minY = 0;
            double maxX = ActualWidth;
            double maxY = ActualHeight;

            (double X, double Y)[] candidates =
            {
                (cursor.X + CursorReadoutClearance, cursor.Y - h - CursorReadoutClearance),
                (cursor.X - w - CursorReadoutClearance, cursor.Y - h - CursorReadoutClearance),
                (cursor.X + CursorReadoutClearance, cursor.Y + CursorReadoutClearance),
                (cursor.X - w - CursorReadoutClearance, cursor.Y + CursorReadoutClearance),
                (cursor.X - w / 2, cursor.Y - h - CursorReadoutClearance),
                (cursor.X - w / 2, cursor.Y + CursorReadoutClearance),
            };

            foreach (var (cx0, cy0) in candidates)
            {
                double cx = cx0, cy = cy0;
                ClampReadoutToControl(ref cx, ref cy, w, h, minX, minY, maxX, maxY);
                if (!ReadoutRectHitsCursorBox(new Rect(cx, cy, w, h), cursor))
                {
                    ox = cx;
                    oy = cy;
                    return;
                }
            }

            ox = Math.Min(maxX - w, cursor.X + CursorReadoutClearance);
            oy = Math.Min(maxY - h, cursor.Y + CursorReadoutClearance);
            ClampReadoutToControl(ref ox, ref oy, w, h, minX, minY, maxX, maxY);
        }

        /// <summary>
        /// Clamps the rectangle so it fits inside the bounds when it can; if it is larger than the
        /// bounds, the minimum edge wins.
        /// </summary>
        private static void ClampReadoutToControl(ref double x, ref double y, double w, double h,
            double minX, double minY, double maxX, double maxY)
        {
            if (x < minX) x = minX;
            if (y < minY) y = minY;
            if (x + w > maxX) x = Math.Max(minX, maxX - w);
            if (y + h > maxY) y = Math.Max(minY, maxY - h);
        }

        /// <summary>
        /// Uses the enum member's Description attribute when it has one, otherwise its name. A
        /// value with no matching field also falls back to the name.
        /// </summary>
        private static string GetEventTypeLabel(FeedEventType t)
        {
            var fi = typeof(FeedEventType).GetField(t.ToString());
            var desc = fi?.GetCustomAttribute<System.ComponentModel.DescriptionAttribute>();
            return desc?.Description ?? t.ToString();
        }

        /// <summary>
        /// Any side other than Bid or Ask is labelled Book.
        /// </summary>
        private static string GetSideLabel(BookSide s) => s switch
        {
            BookSide.Bid => "Bid",
            BookSide.Ask => "Ask",
            _ => "Book"
        };

        /// <summary>
        /// Draws coloured tags in the gutter for the last sample's bid and ask. RenderBase calls
        /// this only with at least one sample, and non-positive prices get no tag.
        /// </summary>
        private static void DrawLastPriceTags(DrawingContext dc, List<BidAskChartPoint> samples,
            double plotLeft, double plotTop, double plotWidth, double plotHeight,
            double tMinTicks, double tRange, double pMin, double pMax)
        {
            var last = samples[samples.Count - 1];
            double pRange = pMax - pMin;
            if (pRange <= 0) return;

            double plotRight = plotLeft + plotWidth;
            double tagLeft = plotRight + LastPriceTagGap;

            void DrawTag(DrawingContext ctx, double price, Brush brush)
            {
                if (price <= 0) return;
                double y = plotTop + (pMax - price) / pRange * plotHeight;
                string label = price.ToString("0.####", CultureInfo.InvariantCulture);
                const double pad = 4;
                double textW = Glyphs.MeasureWidth(label, fontSize: TimeLabelFontSize);
                double lineHeight = Glyphs.GetLineHeight(TimeLabelFontSize);
                double tagHPad = pad;
                double tagW = textW + tagHPad * 2;
                double tagH = lineHeight;
                double tagY = y - tagH / 2;
                var tagRect = new Rect(tagLeft, tagY, tagW, tagH);
                ctx.DrawRectangle(brush, null, tagRect);
                var textPos = new Point(tagRect.X + tagHPad, tagRect.Y + Glyphs.GetBaselineOffset(TimeLabelFontSize));

                var glyphs = Glyphs.Create(label, fontSize: TimeLabelFontSize, origin: textPos);
                if (glyphs != null) ctx.DrawGlyphRun(Brushes.White, glyphs);
            }

            DrawTag(dc, last.Bid, BidBrush);
            DrawTag(dc, last.Ask, AskBrush);
        }

        /// <summary>
        /// Centred text shown until a sample falls inside the window.
        /// </summary>
        private static void DrawPlaceholder(DrawingContext dc, double width, double height)
        {
            const string label = "Waiting for L2...";
            double textW = Glyphs.MeasureWidth(label, fontSize: PlaceholderFontSize);
            double lineHeight = Glyphs.GetLineHeight(PlaceholderFontSize);
            double baselineOffset = Glyphs.GetBaselineOffset(PlaceholderFontSize);
            var origin = new Point((width - textW) / 2, (height - lineHeight) / 2 + baselineOffset);

            var glyphs = Glyphs.Create(label, fontSize: PlaceholderFontSize, origin: origin);
            if (glyphs != null) dc.DrawGlyphRun(AxisTextBrush, glyphs);
        }

        /// <summary>
        /// Lower bound of the threshold in DrawTrades that decides between raw and bucketed prints.
        /// </summary>
        private const int TradeBucketingMinCount = 1500;

        /// <summary>
        /// Per-cell totals for bucketed trades. DrawTradeBuckets fills only the per-type sizes,
        /// while DrawTradesBucketed also fills the size sum and the weighted Y. Sizes are long, so
        /// sums of int sizes do not overflow.
        /// </summary>
        private struct TradeBucketAcc
        {
            public long SizeSum;
            /// <summary>Size-weighted sum of the y offsets inside the plot.</summary>
            public double WeightedYSum;

            public long SizeAbove;
            public long SizeAtAsk;
            public long SizeInside;
            public long SizeAtBid;
            public long SizeBelow;
        }
        /// <summary>
        /// Trade colours: green shades on the ask side, red shades on the bid side, more opaque
        /// outside the spread, and a faint olive for inside prints.
        /// </summary>
        private static readonly SolidColorBrush TradeAboveAskBrush = new SolidColorBrush(Color.FromArgb(0xE0, 0x50, 0xE0, 0x70));
        private static readonly SolidColorBrush TradeAtAskBrush = new SolidColorBrush(Color.FromArgb(0xB8, 0x33, 0xC7, 0x55));
        private static readonly SolidColorBrush TradeInsideBrush = new SolidColorBrush(Color.FromArgb(0x52, 0x86, 0x6A, 0x14));
        private static readonly SolidColorBrush TradeAtBidBrush = new SolidColorBrush(Color.FromArgb(0xB8, 0xE0, 0x5A, 0x3E));
        private static readonly SolidColorBrush TradeBelowBidBrush = new SolidColorBrush(Color.FromArgb(0xE0, 0xFF, 0x42, 0x6A));

        /// <summary>
        /// Freezes every shared pen and brush, which WPF requires before a Freezable can be shared
        /// across threads, then builds the heatmap, crosshair and ladder-band resources.
        /// </summary>
        static BidAskChartControl()
        {
            BidPen.Freeze();
            AskPen.Freeze();
            BidPenThick.Freeze();
            AskPenThick.Freeze();
            GridPen.Freeze();
            DotOutlinePen.Freeze();
            BidBrush.Freeze();
            AskBrush.Freeze();
            GridBrush.Freeze();
            AxisTextBrush.Freeze();
            BackgroundBrush.Freeze();
            HaloBullishBrush.Freeze();
            HaloBearishBrush.Freeze();
            HaloNeutralBrush.Freeze();
            TradeAboveAskBrush.Freeze();
            TradeAtAskBrush.Freeze();
            TradeInsideBrush.Freeze();
            TradeAtBidBrush.Freeze();
            TradeBelowBidBrush.Freeze();
            SignificantPricePen.Freeze();
            SignificantLabelBg.Freeze();
            SignificantLabelBorder.Freeze();
            SignificantLabelText.Freeze();

            // The heatmap brushes reuse the bid and ask RGB with alpha stepping from about 0.11 at
            // index 0 to 0.55 at index 7; index 0 gives (0.05 + 0.125 * 0.5) * 255, about 29.
            var bid = ((SolidColorBrush)BidBrush).Color;
            var ask = ((SolidColorBrush)AskBrush).Color;
            for (int i = 0; i < HeatmapAlphaLevels; i++)
            {
                double t = (i + 1) / (double)HeatmapAlphaLevels;
                byte a = (byte)Math.Round((HeatmapMinAlpha + t * (HeatmapMaxAlpha - HeatmapMinAlpha)) * 255.0);
                var bb = new SolidColorBrush(Color.FromArgb(a, bid.R, bid.G, bid.B));
                bb.Freeze();
                HeatmapBidBrushes[i] = bb;
                var ab = new SolidColorBrush(Color.FromArgb(a, ask.R, ask.G, ask.B));
                ab.Freeze();
                HeatmapAskBrushes[i] = ab;
            }

            // Light grey dashed crosshair pen; the amber pens and fills that follow mark feed-list
            // highlights and the hovered ladder band.
            var trGray = new SolidColorBrush(Color.FromArgb(0xA0, 0xE0, 0xE0, 0xE0));
            trGray.Freeze();
            CrosshairPen = new Pen(trGray, 0.8);
            CrosshairPen.DashStyle = new DashStyle(new double[] { 2, 3 }, 0);
            CrosshairPen.Freeze();
            var listTpl = new SolidColorBrush(Color.FromRgb(0xFF, 0xC1, 0x07));
            listTpl.Freeze();
            FeedListCrosshairPen = new Pen(listTpl, 0.9);
            FeedListCrosshairPen.DashStyle = new DashStyle(new double[] { 2, 3 }, 0);
            FeedListCrosshairPen.Freeze();
            FeedListTagBorderPen = new Pen(listTpl, 1.0);
            FeedListTagBorderPen.Freeze();
            var tagBg = new SolidColorBrush(Color.FromRgb(0x44, 0x48, 0x50));
            tagBg.Freeze();
            CrosshairTagFill = tagBg;

            var bandFill = new SolidColorBrush(Color.FromArgb(0x3E, 0xFF, 0xC1, 0x07));
            bandFill.Freeze();
            LadderBandFill = bandFill;
            var bandEdge = new SolidColorBrush(Color.FromArgb(0xA0, 0xFF, 0xC1, 0x07));
            bandEdge.Freeze();
            LadderBandEdgePen = new Pen(bandEdge, 0.8);
            LadderBandEdgePen.Freeze();
            var ladderPriceLine = new SolidColorBrush(Color.FromRgb(0xFF, 0xC1, 0x07));
            ladderPriceLine.Freeze();
            LadderLinePen = new Pen(ladderPriceLine, 1.6);
            LadderLinePen.Freeze();
        }
    }
}
