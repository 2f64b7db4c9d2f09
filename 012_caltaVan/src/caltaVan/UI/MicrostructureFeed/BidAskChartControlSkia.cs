using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Threading;
using SkiaSharp;
using caltaVan.Behaviors;
using caltaVan.UI.MicrostructureFeed.Intention;
using caltaVan.UI.MicrostructureFeed.Skia;
namespace caltaVan.UI.MicrostructureFeed;

/// <summary>
/// Skia twin of <see cref="BidAskChartControl"/>. Renders the same two-line (bid/ask)
/// real-time price chart with the same dependency properties, mouse / zoom / crosshair
/// behaviours and event-icon layer.
///
/// Performance characteristics:
///   • One UI element total (a single <see cref="SkiaCanvasElement"/>).
///   • Two-layer cache that mirrors RalvoLio's SKElement levels+bars picture pattern:
///       - Base layer  (grid, heatmap, price lines, trades, events, axis labels,
///         last-price tags) cached in <see cref="_basePicture"/>; rebuilt only when chart
///         data, window-duration, control width/height, or manual price/time pins change.
///       - Overlay layer (ladder band, crosshair, hover halo, crosshair tags) is painted
///         directly via DrawLine/DrawRect/DrawText using a set of permanent paint
///         objects — no per-frame allocation.
///   • Aggregated price-line render: per-pixel-column min/max instead of one
///     segment per sample. Work scales O(plot pixels) instead of O(samples);
///     an hour-long window has thousands of samples but only a few hundred
///     plot columns.
///   • Two staggered timers: a 100 ms idle timer keeps the right-edge "NOW" snapped to
///     real time, and a 33 ms throttle timer coalesces bursts of Points / Events
///     change notifications into at most ~30 invalidations per second.
/// </summary>
public sealed class BidAskChartControlSkia : SkiaCanvasElement
{
   // ---- Surface metrics (compact logical px, same as WPF version) ------------------

   private const double PlotLeftPad      = 0;
   private const double PlotRightPad     = 72;
   private const double LastPriceTagGap  = 3;
   private const double PlotTopPad       = 6;
   // Leaves room for the time-axis labels below the plot.
   private const double PlotBottomPad    = 20;
   private const double TimeLabelGap     = 4;

   // Smaller Y / X-axis readouts so labels stay readable in narrow charts (price axis vs plot width).
   private const double AxisFontSize     = 13;
   private const double TimeLabelFontSize = 11;
   private const double PlaceholderFontSize = 12;

   private const double MinWindowSeconds = 10;
   private const double MaxWindowSeconds = 3600;
   private const double ZoomStep         = 1.15;

   private const double CursorReadoutClearance = 14;
   private const double EventIconSize          = 16;
   private const double EventIconHoverSize     = 22;
   private const double EventHitRadius         = 12;
   private const int    MaxTooltipEvents       = 6;
   private const double FutureGapPx            = 50;

   // ---- Heatmap tuning -------------------------------------------------------------

   private const int    HeatmapMaxSamplesPerFrame     = 4000;
   private const int    MaxHeatmapDepthLevelsPerSide  = 48;
   private const double IncrementalHeatmapMaxDriftPx  = 4;
   private const int    HeatmapAlphaLevels            = 8;
   private const double HeatmapMaxAlpha               = 0.55;
   private const double HeatmapMinAlpha               = 0.05;
   private const double HeatmapCellHeight             = 3;

   private const double TightHomeMarginFraction = 0.2;
   private const double MinTightHomePriceRange  = 0.1;
   private const int    TradeBucketingMinCount  = 1500;

   // ---- Colors ---------------------------------------------------------------------

   private static readonly SKColor BidColor              = new(0x33, 0xC7, 0x55);
   private static readonly SKColor AskColor              = new(0xE0, 0x5A, 0x3E);
   private static readonly SKColor GridColor             = new(0x3A, 0x3A, 0x3A);
   private static readonly SKColor AxisTextColor         = new(0x90, 0x90, 0x90);
   private static readonly SKColor BackgroundColor       = new(0x1E, 0x1E, 0x1E);
   private static readonly SKColor SignificantPriceColor = new(0x6A, 0x78, 0x8C);
   private static readonly SKColor SignificantLabelTextColor = new(0xE0, 0xE6, 0xEE);
   private static readonly SKColor LadderBandFillColor   = new(0xFF, 0xC1, 0x07, 0x3E);
   private static readonly SKColor LadderBandEdgeColor   = new(0xFF, 0xC1, 0x07, 0xA0);
   private static readonly SKColor LadderLineColor       = new(0xFF, 0xC1, 0x07);
   private static readonly SKColor CrosshairColor        = new(0xE0, 0xE0, 0xE0, 0xA0);
   /// <summary>Horizontal hair under the Event-feed price header when no chart crosshair is active.</summary>
   private static readonly SKColor FeedListCrosshairColor = new(0xFF, 0xC1, 0x07);
   private static readonly SKColor CrosshairTagFillColor  = new(0x44, 0x48, 0x50);
   private static readonly SKColor HaloBullishColor = new(0x33, 0xC7, 0x55, 0x70);
   private static readonly SKColor HaloBearishColor = new(0xE0, 0x5A, 0x3E, 0x70);
   private static readonly SKColor HaloNeutralColor = new(0xFF, 0xD7, 0x00, 0x70);
   private static readonly SKColor GoldColor = new(0xFF, 0xD7, 0x00);
   private static readonly SKColor WhiteColor = SKColors.White;
   private static readonly SKColor TradeAboveAskColor = new(0x50, 0xE0, 0x70, 0xE0);
   private static readonly SKColor TradeAtAskColor    = new(0x33, 0xC7, 0x55, 0xB8);
   private static readonly SKColor TradeInsideColor   = new(0x86, 0x6A, 0x14, 0x52);
   private static readonly SKColor TradeAtBidColor    = new(0xE0, 0x5A, 0x3E, 0xB8);
   private static readonly SKColor TradeBelowBidColor = new(0xFF, 0x42, 0x6A, 0xE0);

   private static readonly SKColor[] HeatmapBidColors = BuildHeatmapColors(BidColor);
   private static readonly SKColor[] HeatmapAskColors = BuildHeatmapColors(AskColor);

   private static SKTypeface AxisTypeface => SkiaTypography.BaselGroteskBook;

   /// <summary>One color per alpha bucket, ramping from the minimum alpha up by 0.5 over the buckets.</summary>
   private static SKColor[] BuildHeatmapColors(SKColor baseColor)
   {
      var colors = new SKColor[HeatmapAlphaLevels];
      for (int i = 0; i < HeatmapAlphaLevels; i++)
      {
         // t runs from 1/8 to 1, so alpha runs from (0.05 + 0.0625) * 255 = 29 up to 0.55 * 255 =
         // 140.
         double t = (i + 1) / (double)HeatmapAlphaLevels;
         byte alpha = (byte)Math.Round((HeatmapMinAlpha + 0.5 * t) * 255.0);
         colors[i] = baseColor.WithAlpha(alpha);
      }
      return colors;
   }

   // ---- Paints and paths -----------------------------------------------------------

   private readonly SKPaint _bgPaint = new() { Style = SKPaintStyle.Fill, Color = BackgroundColor, IsAntialias = false };
   private readonly SKPaint _gridPaint = new() { Style = SKPaintStyle.Stroke, Color = GridColor, StrokeWidth = 0.5f, IsAntialias = false };
   private readonly SKPaint _axisTextPaint = new() { Color = AxisTextColor, IsAntialias = true };
   private readonly SKPaint _bidLinePaint = new() { Style = SKPaintStyle.Stroke, Color = BidColor, StrokeWidth = 1.3f, StrokeJoin = SKStrokeJoin.Round, StrokeCap = SKStrokeCap.Round, IsAntialias = true };
   private readonly SKPaint _askLinePaint = new() { Style = SKPaintStyle.Stroke, Color = AskColor, StrokeWidth = 1.3f, StrokeJoin = SKStrokeJoin.Round, StrokeCap = SKStrokeCap.Round, IsAntialias = true };
   private readonly SKPaint _bidLineThickPaint = new() { Style = SKPaintStyle.Stroke, Color = BidColor, StrokeWidth = 2.2f, StrokeJoin = SKStrokeJoin.Round, StrokeCap = SKStrokeCap.Round, IsAntialias = true };
   private readonly SKPaint _askLineThickPaint = new() { Style = SKPaintStyle.Stroke, Color = AskColor, StrokeWidth = 2.2f, StrokeJoin = SKStrokeJoin.Round, StrokeCap = SKStrokeCap.Round, IsAntialias = true };
   private readonly SKPaint _significantPricePaint = new() { Style = SKPaintStyle.Stroke, Color = SignificantPriceColor, StrokeWidth = 0.7f, IsAntialias = true, PathEffect = SKPathEffect.CreateDash(new float[] { 3f, 4f }, 0f) };
   private readonly SKPaint _significantLabelBgPaint = new() { Style = SKPaintStyle.Fill, Color = BackgroundColor, IsAntialias = false };
   private readonly SKPaint _significantLabelBorderPaint = new() { Style = SKPaintStyle.Stroke, Color = SignificantPriceColor, StrokeWidth = 1f, IsAntialias = false };
   private readonly SKPaint _significantLabelTextPaint = new() { Color = SignificantLabelTextColor, IsAntialias = true };
   private readonly SKPaint _crosshairPaint = new() { Style = SKPaintStyle.Stroke, Color = CrosshairColor, StrokeWidth = 0.8f, IsAntialias = true, PathEffect = SKPathEffect.CreateDash(new float[] { 2f, 3f }, 0f) };
   private readonly SKPaint _feedListCrosshairPaint = new() { Style = SKPaintStyle.Stroke, Color = FeedListCrosshairColor, StrokeWidth = 0.9f, IsAntialias = true, PathEffect = SKPathEffect.CreateDash(new float[] { 2f, 3f }, 0f) };
   private readonly SKPaint _feedListTagBorderPaint = new() { Style = SKPaintStyle.Stroke, Color = FeedListCrosshairColor, StrokeWidth = 1f, IsAntialias = false };
   private readonly SKPaint _crosshairTagFillPaint = new() { Style = SKPaintStyle.Fill, Color = CrosshairTagFillColor, IsAntialias = false };
   private readonly SKPaint _ladderBandFillPaint = new() { Style = SKPaintStyle.Fill, Color = LadderBandFillColor, IsAntialias = false };
   private readonly SKPaint _ladderBandEdgePaint = new() { Style = SKPaintStyle.Stroke, Color = LadderBandEdgeColor, StrokeWidth = 0.8f, IsAntialias = false };
   private readonly SKPaint _ladderLinePaint = new() { Style = SKPaintStyle.Stroke, Color = LadderLineColor, StrokeWidth = 1.6f, IsAntialias = false };
   private readonly SKPaint _whiteTextPaint = new() { Color = WhiteColor, IsAntialias = true };
   private readonly SKPaint _solidPaint = new() { Style = SKPaintStyle.Fill, IsAntialias = true };
   private readonly SKPaint _outlinePaint = new() { Style = SKPaintStyle.Stroke, Color = WhiteColor, StrokeWidth = 0.8f, IsAntialias = true };
   private readonly Dictionary<int, TradeBucketAcc> _tradeBucketAcc = new(2048);
   private readonly SKPaint _nowBoundaryPaint = new() { Style = SKPaintStyle.Stroke, Color = new SKColor(160, 160, 160, 112), StrokeWidth = 0.8f, IsAntialias = true, PathEffect = SKPathEffect.CreateDash(new float[] { 2f, 3f }, 0f) };
   private readonly SKPaint _bidFuturePaint = new() { Style = SKPaintStyle.Stroke, Color = BidColor.WithAlpha(128), StrokeWidth = 1.3f, StrokeCap = SKStrokeCap.Round, IsAntialias = true };
   private readonly SKPaint _askFuturePaint = new() { Style = SKPaintStyle.Stroke, Color = AskColor.WithAlpha(128), StrokeWidth = 1.3f, StrokeCap = SKStrokeCap.Round, IsAntialias = true };
   private readonly SKPath _bidPath = new();
   private readonly SKPath _askPath = new();
   private readonly SKPath _significantPricePath = new();
   private readonly SKPaint _heatmapBucketPaint = new() { Style = SKPaintStyle.Fill, IsAntialias = false };
   private readonly SKPath[] _heatmapBidPaths;
   private readonly SKPath[] _heatmapAskPaths;

   // ---- Cached pictures and heatmap caches -----------------------------------------

   private SKPicture? _basePicture;
   private bool _baseDirty = true;
   private SKPicture? _heatmapLayerCachePicture;
   private bool _heatmapLayerCacheValid;
   private int _hlCacheCount;
   private long _hlCacheFirstTicks;
   private long _hlCacheLastTicks;
   private double _hlCachePMin;
   private double _hlCachePMax;
   private double _hlCacheTMin;
   private double _hlCacheTRange;
   private double _hlCacheHistW;
   private double _hlCachePlotH;
   private double _hlCachePlotLeft;
   private double _hlCachePlotTop;

   private bool _hmGridCacheValid;
   private int _hmGridCachedSampleCount;
   private long _hmGridCachedFirstTicks;
   private long _hmGridCachedLastTicks;
   private double _hmGridCachedTMin;
   private double _hmGridCachedTRange;
   private double _hmGridCachedPMin;
   private double _hmGridCachedPMax;
   private double _hmGridCachedHistW;
   private double _hmGridCachedPlotH;
   private double _hmGridCachedPlotLeft;
   private double _hmGridCachedPlotTop;
   private int _hmGridCachedCols;
   private int _hmGridCachedRows;
   private int _hmGridCachedBoundsMinRow;
   private int _hmGridCachedBoundsMaxRow;
   private int _hmGridCachedBoundsMinCol;
   private int _hmGridCachedBoundsMaxCol;

   private int _heatmapGridCols;
   private int _heatmapGridRows;
   private int _heatmapLastBoundsMinRow;
   private int _heatmapLastBoundsMaxRow;
   private int _heatmapLastBoundsMinCol;
   private int _heatmapLastBoundsMaxCol;
   private byte[] _heatmapBidGrid = Array.Empty<byte>();
   private byte[] _heatmapAskGrid = Array.Empty<byte>();
   private (int, byte)[] _heatmapLevelScratch = new (int, byte)[64];
   private PriceColAcc[] _priceLineCols = Array.Empty<PriceColAcc>();

   // ---- Soft-stable y-axis ---------------------------------------------------------

   private bool _softYSeeded;
   private double _softYMin;
   private double _softYMax;

   // ---- Last rendered plot geometry ------------------------------------------------

   private double _plotLeft;
   private double _plotTop;
   private double _plotWidth;
   private double _plotHeight;
   private double _pMin;
   private double _pMax;
   private double _tMinTicks;
   private double _tRange;
   private bool _hasPlot;
   private List<BidAskChartPoint>? _lastRenderedSamples;
   private long _lastBaseRebuildPixelEdge = -1;

   // ---- Interaction state ----------------------------------------------------------

   private double? _manualPriceMin;
   private double? _manualPriceMax;
   private Point? _dragStart;
   private bool _dragOnYGutter;
   private DateTime _dragStartXEnd;
   private double _dragStartPMin;
   private double _dragStartPMax;
   private Popup? _eventTooltipPopup;
   private TextBlock _eventTooltipText = null!;
   private Popup? _crosshairPopup;
   private TextBlock _crosshairText = null!;
   private double? _crosshairY;
   private bool _isSettingCrosshairLocally;
   private bool _hasPublishedInitialFlags;
   private readonly List<(BidAskChartEvent evt, Rect rect)> _eventHits = new();
   private readonly List<BidAskChartEvent> _hoveredEvents = new();
   private readonly List<FeedItem> _highlightedFeedItems = new();

   // ---- Timers ---------------------------------------------------------------------

   private readonly DispatcherTimer _redrawTimer;
   private readonly DispatcherTimer _throttleTimer;
   private int _lastInvalidateTick;

   public BidAskChartControlSkia()
   {
      _heatmapBidPaths = new SKPath[HeatmapAlphaLevels];
      _heatmapAskPaths = new SKPath[HeatmapAlphaLevels];
      for (int i = 0; i < HeatmapAlphaLevels; i++)
      {
         _heatmapBidPaths[i] = new SKPath();
         _heatmapAskPaths[i] = new SKPath();
      }

      // Keeps the live right edge moving with the wall clock while not panned.
      _redrawTimer = new DispatcherTimer(DispatcherPriority.Background) { Interval = TimeSpan.FromMilliseconds(100) };
      _redrawTimer.Tick += (_, _) =>
      {
         // While panned, the window end is fixed, so the timer would only repeat the same frame.
         if (ManualXEnd == null)
            ScheduleFullRender();
      };
      _redrawTimer.Start();

      _throttleTimer = new DispatcherTimer(DispatcherPriority.Render) { Interval = TimeSpan.FromMilliseconds(MinFullRenderIntervalMs) };
      _throttleTimer.Tick += OnThrottleTimerTick;
      // The last invalidate is back-dated by one interval so the first request renders at once.
      _lastInvalidateTick = Environment.TickCount - MinFullRenderIntervalMs;

      Focusable = true;
      Cursor = Cursors.Arrow;
      // The redraw timer runs only while the chart is in the visual tree; a removed chart is
      // otherwise kept alive by the dispatcher and redrawn every 100 ms.
      Loaded += (_, _) => _redrawTimer.Start();
      Unloaded += (_, _) => _redrawTimer.Stop();
   }

   private void OnThrottleTimerTick(object? sender, EventArgs e)
   {
      _throttleTimer.Stop();
      _lastInvalidateTick = Environment.TickCount;
      Invalidate();
   }

   // ---- Dependency properties (same names + same semantics as the WPF control) ----

   public static readonly DependencyProperty PointsProperty =
      System.Windows.DependencyProperty.Register(nameof(Points), typeof(IEnumerable), typeof(BidAskChartControlSkia),
                                     new System.Windows.PropertyMetadata(null, OnCollectionPropertyChanged));

   public static readonly DependencyProperty EventsProperty =
      System.Windows.DependencyProperty.Register(nameof(Events), typeof(IEnumerable), typeof(BidAskChartControlSkia),
                                     new System.Windows.PropertyMetadata(null, OnCollectionPropertyChanged));

   public static readonly DependencyProperty TradesProperty =
      System.Windows.DependencyProperty.Register(nameof(Trades), typeof(IEnumerable), typeof(BidAskChartControlSkia),
                                     new System.Windows.PropertyMetadata(null, OnCollectionPropertyChanged));

   public static readonly DependencyProperty TradeBucketsProperty =
      System.Windows.DependencyProperty.Register(nameof(TradeBuckets), typeof(IEnumerable), typeof(BidAskChartControlSkia),
                                     new System.Windows.PropertyMetadata(null, OnCollectionPropertyChanged));

   public static readonly DependencyProperty ShowTradePrintsOnChartProperty =
      System.Windows.DependencyProperty.Register(nameof(ShowTradePrintsOnChart), typeof(bool), typeof(BidAskChartControlSkia),
                                     new System.Windows.PropertyMetadata(false, OnFlagToggleChanged));

   public static readonly DependencyProperty ShowTradePrintTypeAboveAskProperty =
      System.Windows.DependencyProperty.Register(nameof(ShowTradePrintTypeAboveAsk), typeof(bool), typeof(BidAskChartControlSkia),
                                     new System.Windows.PropertyMetadata(true, OnFlagToggleChanged));

   public static readonly DependencyProperty ShowTradePrintTypeAtAskProperty =
      System.Windows.DependencyProperty.Register(nameof(ShowTradePrintTypeAtAsk), typeof(bool), typeof(BidAskChartControlSkia),
                                     new System.Windows.PropertyMetadata(true, OnFlagToggleChanged));

   public static readonly DependencyProperty ShowTradePrintTypeInsideProperty =
      System.Windows.DependencyProperty.Register(nameof(ShowTradePrintTypeInside), typeof(bool), typeof(BidAskChartControlSkia),
                                     new System.Windows.PropertyMetadata(true, OnFlagToggleChanged));

   public static readonly DependencyProperty ShowTradePrintTypeAtBidProperty =
      System.Windows.DependencyProperty.Register(nameof(ShowTradePrintTypeAtBid), typeof(bool), typeof(BidAskChartControlSkia),
                                     new System.Windows.PropertyMetadata(true, OnFlagToggleChanged));

   public static readonly DependencyProperty ShowTradePrintTypeBelowBidProperty =
      System.Windows.DependencyProperty.Register(nameof(ShowTradePrintTypeBelowBid), typeof(bool), typeof(BidAskChartControlSkia),
                                     new System.Windows.PropertyMetadata(true, OnFlagToggleChanged));

   public bool ShowTradePrintsOnChart
   {
      get => (bool)GetValue(ShowTradePrintsOnChartProperty);
      set => SetValue(ShowTradePrintsOnChartProperty, value);
   }

   private static void OnFlagToggleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
   {
      var self = (BidAskChartControlSkia)d;
      self.InvalidateHeatmapLayerCache();
      self.PublishFlagsToProfiler();
      self.ScheduleFullRender();
   }

   public bool ShowTradePrintTypeAboveAsk
   {
      get => (bool)GetValue(ShowTradePrintTypeAboveAskProperty);
      set => SetValue(ShowTradePrintTypeAboveAskProperty, value);
   }

   public bool ShowTradePrintTypeAtAsk
   {
      get => (bool)GetValue(ShowTradePrintTypeAtAskProperty);
      set => SetValue(ShowTradePrintTypeAtAskProperty, value);
   }

   public bool ShowTradePrintTypeInside
   {
      get => (bool)GetValue(ShowTradePrintTypeInsideProperty);
      set => SetValue(ShowTradePrintTypeInsideProperty, value);
   }

   public bool ShowTradePrintTypeAtBid
   {
      get => (bool)GetValue(ShowTradePrintTypeAtBidProperty);
      set => SetValue(ShowTradePrintTypeAtBidProperty, value);
   }

   public bool ShowTradePrintTypeBelowBid
   {
      get => (bool)GetValue(ShowTradePrintTypeBelowBidProperty);
      set => SetValue(ShowTradePrintTypeBelowBidProperty, value);
   }

   private bool IsTradePrintTickTypeVisible(BaseUtils.Markets.TradeTickType tickType)
   {
      return tickType switch
      {
         BaseUtils.Markets.TradeTickType.AboveAsk => ShowTradePrintTypeAboveAsk,
         BaseUtils.Markets.TradeTickType.AtAsk    => ShowTradePrintTypeAtAsk,
         BaseUtils.Markets.TradeTickType.Inside   => ShowTradePrintTypeInside,
         BaseUtils.Markets.TradeTickType.AtBid    => ShowTradePrintTypeAtBid,
         BaseUtils.Markets.TradeTickType.BelowBid => ShowTradePrintTypeBelowBid,
         _ => ShowTradePrintTypeInside,
      };
   }

   public static readonly DependencyProperty WindowDurationProperty =
      System.Windows.DependencyProperty.Register(nameof(WindowDuration), typeof(TimeSpan), typeof(BidAskChartControlSkia),
                                     new System.Windows.PropertyMetadata(TimeSpan.FromMinutes(3), OnWindowDurationChanged));

   public static readonly DependencyProperty EventDisplayProperty =
      System.Windows.DependencyProperty.Register(nameof(EventDisplay), typeof(ChartEventDisplay), typeof(BidAskChartControlSkia),
                                     new System.Windows.PropertyMetadata(ChartEventDisplay.Icons, OnEventDisplayChanged));

   public static readonly DependencyProperty IntentionPointsProperty =
      System.Windows.DependencyProperty.Register(nameof(IntentionPoints), typeof(IEnumerable), typeof(BidAskChartControlSkia),
                                     new System.Windows.PropertyMetadata(null));

   public static readonly DependencyProperty HeatmapProperty =
      System.Windows.DependencyProperty.Register(nameof(Heatmap), typeof(IEnumerable), typeof(BidAskChartControlSkia),
                                     new System.Windows.PropertyMetadata(null, OnCollectionPropertyChanged));

   public static readonly DependencyProperty ShowHeatmapProperty =
      System.Windows.DependencyProperty.Register(nameof(ShowHeatmap), typeof(bool), typeof(BidAskChartControlSkia),
                                     new System.Windows.PropertyMetadata(true, OnFlagToggleChanged));

   public static readonly DependencyProperty ShowFutureGapProperty =
      System.Windows.DependencyProperty.Register(nameof(ShowFutureGap), typeof(bool), typeof(BidAskChartControlSkia),
                                     new System.Windows.PropertyMetadata(true, OnFlagToggleChanged));

   public static readonly DependencyProperty StableChartYAxisProperty =
      System.Windows.DependencyProperty.Register(nameof(StableChartYAxis), typeof(bool), typeof(BidAskChartControlSkia),
                                     new System.Windows.PropertyMetadata(true, OnStableChartYAxisChanged));

   public static readonly DependencyProperty ManualXEndProperty =
      System.Windows.DependencyProperty.Register(nameof(ManualXEnd), typeof(DateTime?), typeof(BidAskChartControlSkia),
         new FrameworkPropertyMetadata(null,
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnManualXEndChanged));

   public static readonly DependencyProperty HomeSignalProperty =
      System.Windows.DependencyProperty.Register(nameof(HomeSignal), typeof(int), typeof(BidAskChartControlSkia),
         new System.Windows.PropertyMetadata(0, OnHomeSignalChanged));

   public static readonly DependencyProperty YZoomModeProperty =
      System.Windows.DependencyProperty.Register(nameof(YZoomMode), typeof(ChartYZoomMode), typeof(BidAskChartControlSkia),
         new FrameworkPropertyMetadata(ChartYZoomMode.BidAsk,
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnYZoomModeChanged));

   public static readonly DependencyProperty HoveredLadderBandProperty =
      System.Windows.DependencyProperty.Register(nameof(HoveredLadderBand), typeof(PriceBand?), typeof(BidAskChartControlSkia),
         new System.Windows.PropertyMetadata(null, (d, _) => ((BidAskChartControlSkia)d).Invalidate()));

   public static readonly DependencyProperty CrosshairTimeProperty =
      System.Windows.DependencyProperty.Register(nameof(CrosshairTime), typeof(DateTime?), typeof(BidAskChartControlSkia),
         new FrameworkPropertyMetadata(null,
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnCrosshairTimeChanged));

   public IEnumerable? Points
   {
      get => (IEnumerable?)GetValue(PointsProperty);
      set => SetValue(PointsProperty, value);
   }

   public IEnumerable? Events
   {
      get => (IEnumerable?)GetValue(EventsProperty);
      set => SetValue(EventsProperty, value);
   }

   public IEnumerable? Trades
   {
      get => (IEnumerable?)GetValue(TradesProperty);
      set => SetValue(TradesProperty, value);
   }

   public IEnumerable? TradeBuckets
   {
      get => (IEnumerable?)GetValue(TradeBucketsProperty);
      set => SetValue(TradeBucketsProperty, value);
   }

   public TimeSpan WindowDuration
   {
      get => (TimeSpan)GetValue(WindowDurationProperty);
      set => SetValue(WindowDurationProperty, value);
   }

   private static void OnWindowDurationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
   {
      var self = (BidAskChartControlSkia)d;
      self.InvalidateHeatmapLayerCache();
      self.ResetStableDisplayedY();
      self.ScheduleFullRender();
   }

   private static void OnEventDisplayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
   {
      var self = (BidAskChartControlSkia)d;

      if ((ChartEventDisplay)e.NewValue == ChartEventDisplay.None)
         self.SetHoveredEvent(null, null);

      self.PublishFlagsToProfiler();
      self.ScheduleFullRender();
   }

   public ChartEventDisplay EventDisplay
   {
      get => (ChartEventDisplay)GetValue(EventDisplayProperty);
      set => SetValue(EventDisplayProperty, value);
   }

   public IEnumerable? IntentionPoints
   {
      get => (IEnumerable?)GetValue(IntentionPointsProperty);
      set => SetValue(IntentionPointsProperty, value);
   }

   public IEnumerable? Heatmap
   {
      get => (IEnumerable?)GetValue(HeatmapProperty);
      set => SetValue(HeatmapProperty, value);
   }

   public bool ShowHeatmap
   {
      get => (bool)GetValue(ShowHeatmapProperty);
      set => SetValue(ShowHeatmapProperty, value);
   }

   public bool ShowFutureGap
   {
      get => (bool)GetValue(ShowFutureGapProperty);
      set => SetValue(ShowFutureGapProperty, value);
   }

   public bool StableChartYAxis
   {
      get => (bool)GetValue(StableChartYAxisProperty);
      set => SetValue(StableChartYAxisProperty, value);
   }

   private static void OnStableChartYAxisChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
   {
      var self = (BidAskChartControlSkia)d;
      self.ResetStableDisplayedY();
      self.InvalidateHeatmapLayerCache();
      self.PublishFlagsToProfiler();
      self.ScheduleFullRender();
   }

   public DateTime? ManualXEnd
   {
      get => (DateTime?)GetValue(ManualXEndProperty);
      set => SetValue(ManualXEndProperty, value);
   }

   private static void OnManualXEndChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
   {
      var self = (BidAskChartControlSkia)d;
      self.InvalidateHeatmapLayerCache();
      self.ResetStableDisplayedY();
      self.ScheduleFullRender();
   }

   public int HomeSignal
   {
      get => (int)GetValue(HomeSignalProperty);
      set => SetValue(HomeSignalProperty, value);
   }

   private static void OnHomeSignalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
   {
      var self = (BidAskChartControlSkia)d;

      // In FreeZoom the manual price range survives Home; only the soft-Y state resets.
      if (self.YZoomMode != ChartYZoomMode.FreeZoom)
      {
         self._manualPriceMin = null;
         self._manualPriceMax = null;
      }

      self.ResetStableDisplayedY();
      self.InvalidateHeatmapLayerCache();
      self.ScheduleFullRender();
   }

   public ChartYZoomMode YZoomMode
   {
      get => (ChartYZoomMode)GetValue(YZoomModeProperty);
      set => SetValue(YZoomModeProperty, value);
   }

   private static void OnYZoomModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
   {
      var self = (BidAskChartControlSkia)d;

      // Leaving FreeZoom drops any custom pan/zoom so the chart fits cleanly again.
      if (self.YZoomMode != ChartYZoomMode.FreeZoom)
      {
         self._manualPriceMin = null;
         self._manualPriceMax = null;
      }

      self.PublishFlagsToProfiler();
      self.ResetStableDisplayedY();
      self.InvalidateHeatmapLayerCache();
      self.ScheduleFullRender();
   }

   private void PublishFlagsToProfiler()
   {
      var sb = new System.Text.StringBuilder(160);
      sb.Append("heatmap=").Append(ShowHeatmap ? "ON" : "OFF");
      sb.Append(" trades=").Append(ShowTradePrintsOnChart ? "ON" : "OFF");
      sb.Append(" above=").Append(ShowTradePrintTypeAboveAsk ? "ON" : "OFF");
      sb.Append(" atAsk=").Append(ShowTradePrintTypeAtAsk ? "ON" : "OFF");
      sb.Append(" inside=").Append(ShowTradePrintTypeInside ? "ON" : "OFF");
      sb.Append(" atBid=").Append(ShowTradePrintTypeAtBid ? "ON" : "OFF");
      sb.Append(" below=").Append(ShowTradePrintTypeBelowBid ? "ON" : "OFF");
      sb.Append(" future=").Append(ShowFutureGap ? "ON" : "OFF");
      sb.Append(" stableY=").Append(StableChartYAxis ? "ON" : "OFF");
      sb.Append(" events=").Append(EventDisplay);
      sb.Append(" yzoom=").Append(YZoomMode);
      caltaVan.UI.MicrostructureFeed.Skia.ChartRenderProfiler.SetChartFlags("BidAskChart", sb.ToString());
   }

   public PriceBand? HoveredLadderBand
   {
      get => (PriceBand?)GetValue(HoveredLadderBandProperty);
      set => SetValue(HoveredLadderBandProperty, value);
   }

   public DateTime? CrosshairTime
   {
      get => (DateTime?)GetValue(CrosshairTimeProperty);
      set => SetValue(CrosshairTimeProperty, value);
   }

   private bool _crosshairPopupSuppressed;
   private bool _eventTooltipSuppressed;

   private static void OnCrosshairTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
   {
      var self = (BidAskChartControlSkia)d;

      // External changes to CrosshairTime drop the local popup and horizontal hair. Changes made
      // inside this control set the flag to keep them.
      if (!self._isSettingCrosshairLocally)
      {
         if (self._crosshairPopup != null) self._crosshairPopup.IsOpen = false;
         self._crosshairY = null;
      }

      self.Invalidate();
   }

   private static void OnCollectionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
   {
      var self = (BidAskChartControlSkia)d;

      // The handler is removed from the old collection first, so a replaced collection cannot keep
      // invalidating the control.
      if (e.OldValue is INotifyCollectionChanged oldNotify)
      {
         oldNotify.CollectionChanged -= self.OnCollectionChanged;
         if (e.OldValue is IEnumerable oldCollection)
            self.UntrackFeedItems(oldCollection);
      }
      if (e.NewValue is INotifyCollectionChanged newNotify)
      {
         newNotify.CollectionChanged += self.OnCollectionChanged;
         if (e.NewValue is IEnumerable newCollection)
            self.TrackFeedItems(newCollection);
      }

      // Captured layer keyed off these collections — drop it so the next paint
      // re-bins. WindowDuration changes go through their own DP.
      if (ReferenceEquals(e.Property, PointsProperty) || ReferenceEquals(e.Property, HeatmapProperty))
         self.InvalidateHeatmapLayerCache();

      // Snapping the y-axis to new data resets the soft-stable state so the next
      // render fits to the new range instead of slowly drifting toward it.
      if (ReferenceEquals(e.Property, PointsProperty))
         self.ResetStableDisplayedY();

      self.ScheduleFullRender();
   }

   /// <summary>
   /// Keeps the tracked <see cref="BidAskChartEvent.FeedItem"/> set in step with the
   /// collection (a reset of the Events collection re-tracks everything) and schedules
   /// a data render.
   /// </summary>
   private void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
   {
      if (e.OldItems != null) UntrackFeedItems(e.OldItems);
      if (e.NewItems != null) TrackFeedItems(e.NewItems);
      // On Reset, NotifyCollectionChanged gives no OldItems, so tracking is rebuilt from the whole
      // Events collection.
      if (e.Action == NotifyCollectionChangedAction.Reset && ReferenceEquals(sender, Events))
      {
         UntrackAllFeedItems();
         if (sender is IEnumerable all) TrackFeedItems(all);
      }

      ScheduleDataRender();
   }

   private void TrackFeedItems(System.Collections.IEnumerable items)
   {
      foreach (var o in items)
      {
         if (o is not BidAskChartEvent evt) continue;
         var fi = evt.FeedItem;
         // HashSet.Add returning false stops a FeedItem shared by several events from being
         // subscribed twice.
         if (fi != null && _trackedFeedItems.Add(fi))
            fi.PropertyChanged += OnFeedItemPropertyChanged;
      }
   }

   private void UntrackFeedItems(System.Collections.IEnumerable items)
   {
      foreach (var o in items)
      {
         if (o is not BidAskChartEvent evt) continue;
         var fi = evt.FeedItem;
         if (fi != null && _trackedFeedItems.Remove(fi))
            fi.PropertyChanged -= OnFeedItemPropertyChanged;
      }
   }

   private void UntrackAllFeedItems()
   {
      foreach (FeedItem fi in _trackedFeedItems)
         fi.PropertyChanged -= OnFeedItemPropertyChanged;
      _trackedFeedItems.Clear();
   }

   private readonly HashSet<FeedItem> _trackedFeedItems = new();

   /// <summary>A highlight toggle only needs a cheap overlay refresh — no picture rebuild.</summary>
   private void OnFeedItemPropertyChanged(object? sender, PropertyChangedEventArgs e)
   {
      if (e.PropertyName != nameof(FeedItem.IsHighlighted)) return;
      Invalidate();
   }

   // ---- Two render scopes (mirroring RalvoLio SKElement split) --------------------

   /// <summary>Minimum spacing between full renders; requests inside it are coalesced
   /// by the throttle timer.</summary>
   private const int MinFullRenderIntervalMs = 33;

   private void ScheduleFullRender()
   {
      _baseDirty = true;
      // Resetting the remembered pixel edge makes the next data update render even if the clock is
      // still in the same column.
      _lastBaseRebuildPixelEdge = -1;
      int now = System.Environment.TickCount;
      int elapsed = now - _lastInvalidateTick;
      // A negative elapsed value covers the wrap of Environment.TickCount after about 24.9 days,
      // so rendering cannot stall.
      if (elapsed >= MinFullRenderIntervalMs || elapsed < 0)
      {
         _lastInvalidateTick = now;
         Invalidate();
      }
      else if (!_throttleTimer.IsEnabled)
      {
         // The timer waits only for the rest of the 33 ms interval. For example, a request 20 ms
         // after the last invalidate fires 13 ms later.
         _throttleTimer.Interval = TimeSpan.FromMilliseconds(MinFullRenderIntervalMs - elapsed);
         _throttleTimer.Start();
      }
   }

   /// <summary>
   /// Live-data updates schedule a render only when the data could possibly
   /// produce different pixels. Two cases where data updates MUST NOT trigger a
   /// re-render:
   ///
   ///   1) ManualXEnd is pinned. The visible x-range is locked, so new ticks land
   ///      past it (off-screen) and do not change anything visible.
   ///
   ///   2) ManualXEnd is auto (real-time) but the wall clock has not crossed a
   ///      pixel boundary yet. The 100 ms redraw timer fires anyway, so we just
   ///      wait for it.
   ///
   /// If we are NOT pinned and the pixel boundary HAS crossed, we call the full
   /// <see cref="ScheduleFullRender"/> because the x-axis must scroll.
   /// </summary>
   private void ScheduleDataRender()
   {
      if (ManualXEnd != null) return;
      double plotRightEdge = ActualWidth - PlotLeftPad - PlotRightPad;
      // This must use the same width as the base rebuild, or the column index would never match
      // _lastBaseRebuildPixelEdge.
      if (ShowFutureGap && plotRightEdge > 100) plotRightEdge -= FutureGapPx; // mirror RebuildBasePicture
      if (plotRightEdge > 2)
      {
         // Ticks per plot column. For example, a 3 min window (1.8e9 ticks) over 600 px gives 3e6
         // ticks, or 0.3 s per column.
         double td = WindowDuration.Ticks / plotRightEdge;
         if (td > 0)
         {
            long edge = (long)(DateTime.Now.Ticks / td);
            if (edge == _lastBaseRebuildPixelEdge) return;
         }
      }
      ScheduleFullRender();
   }

   protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
   {
      InvalidateHeatmapLayerCache();
      base.OnRenderSizeChanged(sizeInfo);
      ScheduleFullRender();
   }

   /// <summary>Per-monitor DPI change: every cached picture was rendered at the old
   /// <c>scaleX</c>, so they're stale even if the surface size in DIPs is unchanged
   /// (user dragged the window onto a 200% display). Force a full rebuild.</summary>
   protected override void OnDpiChangedInvalidateCaches()
   {
      _baseDirty = true;
      InvalidateHeatmapLayerCache();
      DisposePicture();
   }

   private void DisposePicture()
   {
      _basePicture?.Dispose();
      _basePicture = null;
   }

   /// <summary>Drop the captured layer and the cached grid; the next base rebuild
   /// bins the heatmap from scratch.</summary>
   private void InvalidateHeatmapLayerCache()
   {
      _heatmapLayerCacheValid = false;
      _heatmapLayerCachePicture?.Dispose();
      _heatmapLayerCachePicture = null;
      _hmGridCacheValid = false;
   }

   /// <summary>Clear persisted y-axis bounds (do not null explicit <c>_manualPriceMin/Max</c> — drag pan uses OnHomeSignal/OnYZoomMode for resets).</summary>
   private void ResetStableDisplayedY()
   {
      _softYSeeded = false;
   }

   private static bool NearlyEqDip(double a, double b)
   {
      return Math.Abs(a - b) <= Math.Max(0.0001, Math.Abs(a) * 1e-9);
   }

   private bool TryDrawHeatmapLayerFromCache(
      SKCanvas canvas,
      List<BidAskHeatmapSample> heatmap,
      double plotLeft, double plotTop,
      double historyWidth, double plotHeight,
      double tMinTicks, double tRange,
      double pMin, double pMax)
   {
      if (!_heatmapLayerCacheValid || _heatmapLayerCachePicture == null || heatmap.Count == 0) return false;

      // Count + first + last timestamps serve as a cheap structural identity for the
      // rolling depth window.
      if (heatmap.Count != _hlCacheCount) return false;
      if (heatmap[0].Time.Ticks != _hlCacheFirstTicks) return false;
      if (heatmap[^1].Time.Ticks != _hlCacheLastTicks) return false;

      // NearlyEqDip allows an absolute difference of 1e-4 or a relative difference of 1e-9,
      // whichever is larger, so float round-trips still hit the cache.
      if (!NearlyEqDip(pMin,       _hlCachePMin)) return false;
      if (!NearlyEqDip(pMax,       _hlCachePMax)) return false;
      if (!NearlyEqDip(tMinTicks,  _hlCacheTMin)) return false;
      if (!NearlyEqDip(tRange,     _hlCacheTRange)) return false;
      if (!NearlyEqDip(historyWidth, _hlCacheHistW)) return false;
      if (!NearlyEqDip(plotHeight,   _hlCachePlotH)) return false;
      if (!NearlyEqDip(plotLeft,     _hlCachePlotLeft)) return false;
      if (!NearlyEqDip(plotTop,      _hlCachePlotTop)) return false;

      canvas.DrawPicture(_heatmapLayerCachePicture, null);
      return true;
   }

   /// <summary>Redraw heatmap under the same plot clip, then <see cref="SKPictureRecorder.EndRecording"/> (must include at least the clipped heatmap ops).</summary>
   private void RecordHeatmapLayerCache(
      double widthDip, double heightDip,
      List<BidAskHeatmapSample> heatmap,
      double plotLeft, double plotTop,
      double historyWidth, double plotHeight,
      double tMinTicks, double tRange,
      double pMin, double pMax)
   {
      _heatmapLayerCachePicture?.Dispose();
      _heatmapLayerCachePicture = null;

      var recorder = new SKPictureRecorder();
      // Bounds span the whole control, while the clip below limits drawing to the history area.
      var c = recorder.BeginRecording(new SKRect(0, 0, (float)widthDip, (float)heightDip));
      c.Save();
      c.ClipRect(new SKRect(
         (float)plotLeft, (float)plotTop,
         (float)(plotLeft + historyWidth), (float)(plotTop + plotHeight)),
         SKClipOperation.Intersect);
      FlushHeatmapPaths(c);
      c.Restore();

      _heatmapLayerCachePicture = recorder.EndRecording();
      _heatmapLayerCacheValid = true;
      _hlCacheCount        = heatmap.Count;
      _hlCacheFirstTicks   = heatmap[0].Time.Ticks;
      _hlCacheLastTicks    = heatmap[^1].Time.Ticks;
      _hlCachePMin         = pMin;
      _hlCachePMax         = pMax;
      _hlCacheTMin         = tMinTicks;
      _hlCacheTRange       = tRange;
      _hlCacheHistW        = historyWidth;
      _hlCachePlotH        = plotHeight;
      _hlCachePlotLeft     = plotLeft;
      _hlCachePlotTop      = plotTop;
   }

   /// <summary>
   /// Flushes the per-row bid/ask alpha-bucket paths currently accumulated in
   /// <see cref="_heatmapBidPaths"/> / <see cref="_heatmapAskPaths"/> to the canvas, in
   /// bucket order, bid then ask per bucket. Caller is responsible for resetting the
   /// per-bucket paths before their next fill cycle (this method does not reset).
   /// </summary>
   private void FlushHeatmapPaths(SKCanvas canvas)
   {
      for (int i = 0; i < HeatmapAlphaLevels; i++)
      {
         if (!_heatmapBidPaths[i].IsEmpty)
         {
            _heatmapBucketPaint.Color = HeatmapBidColors[i];
            canvas.DrawPath(_heatmapBidPaths[i], _heatmapBucketPaint);
         }
         if (!_heatmapAskPaths[i].IsEmpty)
         {
            _heatmapBucketPaint.Color = HeatmapAskColors[i];
            canvas.DrawPath(_heatmapAskPaths[i], _heatmapBucketPaint);
         }
      }
   }

   /// <summary>
   /// Persists the live grid + bounds + plot snapshot so the next frame can run
   /// <see cref="TryDrawHeatmapIncremental"/> instead of rebinning every frame.
   /// </summary>
   private void SaveHeatmapGridCache(
      List<BidAskHeatmapSample> heatmap,
      double tMinTicks, double tRange,
      double pMin, double pMax,
      double historyWidth, double plotHeight,
      double plotLeft, double plotTop,
      int cols, int rows,
      int minRow, int maxRow, int minCol, int maxCol)
   {
      _hmGridCacheValid             = true;
      _hmGridCachedSampleCount      = heatmap.Count;
      _hmGridCachedFirstTicks       = heatmap[0].Time.Ticks;
      _hmGridCachedLastTicks        = heatmap[^1].Time.Ticks;
      _hmGridCachedTMin             = tMinTicks;
      _hmGridCachedTRange           = tRange;
      _hmGridCachedPMin             = pMin;
      _hmGridCachedPMax             = pMax;
      _hmGridCachedHistW            = historyWidth;
      _hmGridCachedPlotH            = plotHeight;
      _hmGridCachedPlotLeft         = plotLeft;
      _hmGridCachedPlotTop          = plotTop;
      _hmGridCachedCols             = cols;
      _hmGridCachedRows             = rows;
      _hmGridCachedBoundsMinRow     = minRow;
      _hmGridCachedBoundsMaxRow     = maxRow;
      _hmGridCachedBoundsMinCol     = minCol;
      _hmGridCachedBoundsMaxCol     = maxCol;
   }

   /// <summary>
   /// Rolling-window fast path. Returns true if the cached grid was reused (only the
   /// trailing new samples were smeared) and the alpha-bucket paths flushed to canvas.
   ///
   /// Applicability conditions (all must hold):
   ///  * cached grid exists for this geometry;
   ///  * <c>heatmap.Count &gt;= sampleCount, </c>first timestamp unchanged (no FIFO head trim);
   ///  * pMin / pMax / tRange / plotHeight / plotLeft / plotTop unchanged (so the row→top mapping
   ///    is stable across frames);
   ///  * the time origin has drifted by no more than <see cref="IncrementalHeatmapMaxDriftPx"/>
   ///    DIPs since the cache was saved.
   ///
   /// Algorithm: keep the cached grid in the cached time mapping, clear the columns from the
   /// last cached sample onward, and re-smear the samples from that point to the end.
   /// </summary>
   private bool TryDrawHeatmapIncremental(
      SKCanvas canvas,
      double widthDip, double heightDip,
      List<BidAskHeatmapSample> heatmap,
      double plotLeft, double plotTop,
      double historyWidth, double plotHeight,
      double tMinTicks, double tRange,
      double pMin, double pMax)
   {
      if (!_hmGridCacheValid) return false;
      if (heatmap.Count == 0) return false;
      if (heatmap.Count < _hmGridCachedSampleCount) return false;
      if (heatmap[0].Time.Ticks != _hmGridCachedFirstTicks) return false;
      // Strong-ish identity check on the previously-existing rows: ensure the last previously-cached
      // timestamp is still at the same index after any newly appended samples.
      if (_hmGridCachedSampleCount > 0 && _hmGridCachedSampleCount <= heatmap.Count
          && heatmap[_hmGridCachedSampleCount - 1].Time.Ticks != _hmGridCachedLastTicks) return false;
      if (!NearlyEqDip(pMin,        _hmGridCachedPMin)) return false;
      if (!NearlyEqDip(pMax,        _hmGridCachedPMax)) return false;
      if (!NearlyEqDip(tRange,      _hmGridCachedTRange)) return false;
      if (!NearlyEqDip(historyWidth, _hmGridCachedHistW)) return false;
      if (!NearlyEqDip(plotHeight,   _hmGridCachedPlotH)) return false;
      if (!NearlyEqDip(plotLeft,     _hmGridCachedPlotLeft)) return false;
      if (!NearlyEqDip(plotTop,      _hmGridCachedPlotTop)) return false;

      // Drift is the horizontal offset between the cached grid's time origin and the current one.
      // For example, with a 180 s window over 600 px, the 4 px limit is 1.2 s. Below that limit
      // the grid stays in its old mapping, so older columns are shifted by at most 4 px.
      double tDriftDip = Math.Abs(tMinTicks - _hmGridCachedTMin) / tRange * historyWidth;
      if (tDriftDip > IncrementalHeatmapMaxDriftPx) return false;

      int cols = Math.Max(1, (int)Math.Ceiling(historyWidth) + 1);
      int rows = Math.Max(1, (int)Math.Ceiling(plotHeight / HeatmapCellHeight) + 1);
      if (cols != _hmGridCachedCols || rows != _hmGridCachedRows) return false;

      int gridSize = cols * rows;
      // The shared buffers may have been reallocated smaller since the save; this check guards the
      // row offsets below.
      if (_heatmapBidGrid.Length < gridSize || _heatmapAskGrid.Length < gridSize) return false;

      double pRange = pMax - pMin;
      if (pRange <= 0) return false;

      // The whole grid stays in the time mapping it was first binned with. This origin is saved
      // again below, so drift is measured from the first full bin and not from the previous frame.
      double oldTMin = _hmGridCachedTMin;
      // The last cached sample is smeared again. On the earlier frame it had no successor, so its
      // span ran to the right edge; it must now stop where the first new sample starts.
      int firstNew = Math.Max(0, _hmGridCachedSampleCount - 1);
      int exclusiveEnd = heatmap.Count;

      // Clear the columns from the last cached sample onward.
      double xNew0 = plotLeft + (heatmap[firstNew].Time.Ticks - oldTMin) / tRange * historyWidth;
      // Only columns from the first re-smeared sample onward are cleared, so older cells keep
      // their max-merged levels.
      int newShiftCols = Math.Max(0, (int)Math.Floor(xNew0 - plotLeft));
      if (newShiftCols < cols)
      {
         int clearCount = cols - newShiftCols;
         for (int r = 0; r < rows; r++)
         {
            int rowOff = r * cols + newShiftCols;
            Array.Clear(_heatmapBidGrid, rowOff, clearCount);
            Array.Clear(_heatmapAskGrid, rowOff, clearCount);
         }
      }

      int minRow = _hmGridCachedBoundsMinRow, maxRow = _hmGridCachedBoundsMaxRow;
      int minCol = _hmGridCachedBoundsMinCol, maxCol = _hmGridCachedBoundsMaxCol;

      // Populate trailing strip [firstNew .. heatmap.Count) — overwritten every frame.
      for (int i = firstNew; i < exclusiveEnd; i++)
      {
         var s = heatmap[i];
         double xThis = plotLeft + (s.Time.Ticks - oldTMin) / tRange * historyWidth;
         double xNext = i + 1 < exclusiveEnd
            ? plotLeft + (heatmap[i + 1].Time.Ticks - oldTMin) / tRange * historyWidth
            : i + 1 < heatmap.Count
               ? plotLeft + (heatmap[i + 1].Time.Ticks - oldTMin) / tRange * historyWidth
               : plotLeft + historyWidth;
         if (xNext <= xThis) continue;

         int xPxMin = (int)Math.Floor(xThis - plotLeft);
         int xPxMax = (int)Math.Floor(xNext - plotLeft);
         if (xPxMin < 0) xPxMin = 0;
         if (xPxMax >= cols) xPxMax = cols - 1;
         if (xPxMax < xPxMin) continue;

         // A missing reference size counts as 1, which saturates at 3 shares.
         double refSize = s.ReferenceSize > 0 ? s.ReferenceSize : 1;
         double invSat = 1.0 / (refSize * 3.0);

         int bidScratch = BinLevelsToScratch(s.Bids, invSat, plotHeight, pMin, pMax, pRange, HeatmapMaxAlpha - HeatmapMinAlpha,
            rowsLimit: rows);
         SmearScratchAcrossCols(_heatmapBidGrid, cols, xPxMin, xPxMax, bidScratch,
            ref minRow, ref maxRow, ref minCol, ref maxCol);

         int askScratch = BinLevelsToScratch(s.Asks, invSat, plotHeight, pMin, pMax, pRange, HeatmapMaxAlpha - HeatmapMinAlpha,
            rowsLimit: rows);
         SmearScratchAcrossCols(_heatmapAskGrid, cols, xPxMin, xPxMax, askScratch,
            ref minRow, ref maxRow, ref minCol, ref maxCol);
      }

      // If no cell was ever filled, there is nothing to emit; the caller falls back to a full bin.
      if (maxRow < 0) return false;

      // Reset paths and emit row-runs across the new bounded range.
      for (int b = 0; b < HeatmapAlphaLevels; b++)
      {
         _heatmapBidPaths[b].Reset();
         _heatmapAskPaths[b].Reset();
      }
      for (int r = minRow; r <= maxRow; r++)
      {
         int rowOff = r * cols;
         float yTop = (float)(plotTop + r * HeatmapCellHeight);
         float yBot = (float)(yTop + HeatmapCellHeight);
         EmitRowRuns(_heatmapBidGrid, rowOff, minCol, maxCol, plotLeft, yTop, yBot, _heatmapBidPaths);
         EmitRowRuns(_heatmapAskGrid, rowOff, minCol, maxCol, plotLeft, yTop, yBot, _heatmapAskPaths);
      }

      FlushHeatmapPaths(canvas);
      // Persist the updated cache + captured alpha-bucket picture.
      SaveHeatmapGridCache(heatmap, oldTMin, tRange, pMin, pMax, historyWidth, plotHeight, plotLeft, plotTop,
         cols, rows, minRow, maxRow, minCol, maxCol);
      // The captured layer is keyed on the current tMinTicks, so an unchanged next frame replays
      // the picture without touching the grid.
      RecordHeatmapLayerCache(widthDip, heightDip, heatmap, plotLeft, plotTop, historyWidth, plotHeight,
         tMinTicks, tRange, pMin, pMax);
      return true;
   }

   /// <summary>
   /// Smooths the displayed y-bounds: widen at once (with a little extra) when data leaves the
   /// current range, ease toward the new range when data sits well inside it, otherwise hold.
   /// </summary>
   private void MaybeApplyStableDisplayedY(ref double pMin, ref double pMax)
   {
      // BidAsk mode always uses the tight live bounds and is never smoothed. A valid manual pin
      // also bypasses smoothing.
      if (!StableChartYAxis || YZoomMode == ChartYZoomMode.BidAsk) return;
      // A valid manual pin is shown as-is, without smoothing.
      if (_manualPriceMin != null && _manualPriceMax != null
          && _manualPriceMax.Value > _manualPriceMin.Value)
         return;

      if (pMax <= pMin || double.IsNaN(pMin) || double.IsNaN(pMax) || double.IsInfinity(pMin) || double.IsInfinity(pMax))
         return;

      double newMin = pMin, newMax = pMax;
      if (!_softYSeeded)
      {
         _softYMin = newMin;
         _softYMax = newMax;
         _softYSeeded = true;
         return;
      }

      // h is the currently displayed span. A zero span cannot scale the margins, so it is replaced
      // by the new range outright.
      double h = _softYMax - _softYMin;
      if (h <= 1e-12)
      {
         _softYMin = newMin;
         _softYMax = newMax;
         return;
      }

      // Out-of-range case: widen to cover the new range with a small margin so the
      // data does not sit on the chart edge.
      const double MARGIN = 0.12;
      const double RECENTER_BLEND = 0.07;

      // Three cases follow: the data leaves the range (widen now), the data sits inside a 12%
      // inner band (ease by 7% per rebuild), or neither (hold).
      bool outside = newMin < _softYMin || newMax > _softYMax;
      double slackLo = h * MARGIN;
      bool inSafeBand = newMin > _softYMin + slackLo && newMax < _softYMax - slackLo;

      if (outside)
      {
         // For example, with a held range of 100 to 101 and new data up to 101.2, the new top is
         // 101.2 + 0.04 = 101.24.
         double extend = h * 0.04;
         _softYMin = Math.Min(_softYMin, newMin) - extend;
         _softYMax = Math.Max(_softYMax, newMax) + extend;
      }
      else if (inSafeBand)
      {
         _softYMin += (newMin - _softYMin) * RECENTER_BLEND;
         _softYMax += (newMax - _softYMax) * RECENTER_BLEND;
      }

      pMin = _softYMin;
      pMax = _softYMax;
   }

   private static void DecimateHeatmapInPlace(List<BidAskHeatmapSample> list)
   {
      int n = list.Count;
      if (n <= HeatmapMaxSamplesPerFrame) return;

      // The stride rounds up, so at most 4000 samples are kept before the tail. For example, n =
      // 9000 gives stride 3 and 3000 samples.
      int stride = (n + HeatmapMaxSamplesPerFrame - 1) / HeatmapMaxSamplesPerFrame;
      var thinned = new List<BidAskHeatmapSample>(HeatmapMaxSamplesPerFrame + 2);
      for (int i = 0; i < n; i += stride)
         thinned.Add(list[i]);
      // The newest sample is always kept, so the heatmap still reaches the live edge after
      // thinning.
      if (thinned[^1].Time != list[^1].Time)
         thinned.Add(list[^1]);

      list.Clear();
      list.AddRange(thinned);
   }

   protected override void OnPrepareFrame(double widthDip, double heightDip)
   {
      if (!_hasPublishedInitialFlags)
      {
         _hasPublishedInitialFlags = true;
         PublishFlagsToProfiler();
      }

      // Tiny surfaces skip rendering and hit testing; the stale picture is kept but not painted.
      if (widthDip <= 4 || heightDip <= 4)
      {
         _eventHits.Clear();
         return;
      }

      // (Re)rasterize the cached layer if dirty. On steady-state frames (only
      // the overlay changed) this is a no-op, which is the entire point.
      if (_baseDirty || _basePicture == null)
      {
         // Rebuilding here, before paint, keeps paint to a picture blit plus the overlay.
         using (ChartRenderProfiler.BeginFrame("BidAskChart.Skia.Base"))
         {
            RebuildBasePicture(widthDip, heightDip);
            _baseDirty = false;
         }
      }
   }

   protected override void OnPaintSurface(SKCanvas canvas, double widthDip, double heightDip)
   {
      using (ChartRenderProfiler.BeginFrame("BidAskChart.Skia.Paint"))
      {
         if (widthDip <= 4 || heightDip <= 4)
            return;

         // Cheap path 1: blit the cached layer (grid + heatmap + price lines + trades + events + labels).
         if (_basePicture != null)
            canvas.DrawPicture(_basePicture);

         // Cheap path 2: overlay (all hover/crosshair state) — always redrawn since hover changes constantly.
         using (ChartRenderProfiler.BeginFrame("BidAskChart.Skia.Overlay"))
            RenderOverlay(canvas);
      }
   }

   // ---- Base picture build ---------------------------------------------------------

   /// <summary>
   /// Renders every expensive layer (axis grid, heatmap, price lines, trades, events,
   /// labels) once into a single SKPicture. The OnPaintSurface path then blits this
   /// in one draw call — no per-sample geometry rebuild on every WPF render pass.
   /// </summary>
   private void RebuildBasePicture(double widthDip, double heightDip)
   {
      // The old picture is freed before recording; every exit path below must assign a new one.
      DisposePicture();
      _hasPlot = false;

      DateTime windowEnd = ManualXEnd ?? DateTime.Now;
      DateTime windowStart = windowEnd - WindowDuration;
      var samples = CollectSamples(windowStart, windowEnd);

      var rec = new SKPictureRecorder();
      var c = rec.BeginRecording(new SKRect(0, 0, (float)widthDip, (float)heightDip));

      // Background — same color the WPF canvas filled with.
      c.DrawRect(new SKRect(0, 0, (float)widthDip, (float)heightDip), _bgPaint);

      // With no samples, _hasPlot stays false, so the overlay and crosshair draw nothing over
      // stale geometry.
      if (samples.Count < 1)
      {
         // Keep plot bounds unset so we don't capture a crosshair from a previous
         // render that was active when the data cleared.
         DrawPlaceholder(c, widthDip, heightDip);
         _eventHits.Clear();
         _basePicture = rec.EndRecording();
         return;
      }

      double plotLeft   = PlotLeftPad;
      double plotRight  = widthDip - PlotRightPad;
      double plotTop    = PlotTopPad;
      double plotBottom = heightDip - PlotBottomPad;
      double plotWidth  = plotRight - plotLeft;
      double plotHeight = plotBottom - plotTop;

      if (plotWidth <= 2 || plotHeight <= 2)
      {
         _eventHits.Clear();
         _basePicture = rec.EndRecording();
         return;
      }

      // Reserve a "future gap" on the right edge — only meaningful in live mode and only
      // when the plot is wide enough that 50 DIP doesn't dominate. When the user has
      // panned (ManualXEnd != null) window end already sits in the past, so nothing on
      // its line is "future" anymore; suppress the gap automatically in that case to
      // keep the split-time boundary aligned with the last candle.
      double futureGap = (ShowFutureGap && ManualXEnd == null && plotWidth > 100) ? FutureGapPx : 0;
      double plotWidthForRender = plotWidth - futureGap;
      double renderRight = plotLeft + plotWidthForRender;

      List<BidAskChartEvent> eventsForPrice;
      List<ChartTradePrint> tradesForPrice;
      List<ChartTradeBucket> tradeBucketsForPrice;
      double pMin, pMax;
      using (ChartRenderProfiler.BeginFrame("BidAskChart.Skia.Base.Collect"))
      {
         eventsForPrice = CollectEvents(windowStart, windowEnd);
         tradesForPrice = CollectTrades(windowStart, windowEnd);
         tradeBucketsForPrice = CollectTradeBuckets(windowStart, windowEnd);
         // Bounds come after collecting events and trades, because the events modes widen the
         // range to include them.
         ComputePriceBounds(samples, eventsForPrice, tradesForPrice, tradeBucketsForPrice, out pMin, out pMax);
         MaybeApplyStableDisplayedY(ref pMin, ref pMax);
      }
      double tMinTicks = windowStart.Ticks;
      double tMaxTicks = windowEnd.Ticks;
      double tRange = Math.Max(1, tMaxTicks - tMinTicks);

      DrawGrid(c, plotLeft, plotTop, plotRight, plotBottom, pMin, pMax);

      double priceStep = NicePriceStep(pMax - pMin);

      c.Save();
      c.ClipRect(new SKRect((float)plotLeft, (float)plotTop, (float)plotRight, (float)plotBottom), SKClipOperation.Intersect);

      bool showHeatmap = ShowHeatmap;
      if (!showHeatmap)
      {
         // With the heatmap hidden, the caches are dropped so that turning it back on starts from
         // a clean bin.
         InvalidateHeatmapLayerCache();
      }
      else
      {
         var heatmapSamples = CollectHeatmap(windowStart, windowEnd);
         if (heatmapSamples.Count == 0)
            InvalidateHeatmapLayerCache();
         else
         {
            using (ChartRenderProfiler.BeginFrame("BidAskChart.Skia.Base.Heatmap"))
            {
               // Three-tier render path (fastest → slowest):
               //  1) Captured-layer hit: inputs unchanged, so the recorded picture is replayed.
               //  2) Incremental rolling-window pass: reuse the cached grid + smear trailing samples.
               //  3) Full per-frame bin (cold start, structural changes, y-scale change).
               if (!TryDrawHeatmapLayerFromCache(c, heatmapSamples, plotLeft, plotTop, plotWidthForRender, plotHeight,
                  tMinTicks, tRange, pMin, pMax)
                  && !TryDrawHeatmapIncremental(c, widthDip, heightDip, heatmapSamples, plotLeft, plotTop,
                     plotWidthForRender, plotHeight, tMinTicks, tRange, pMin, pMax))
               {
                  DrawHeatmapRange(c, heatmapSamples, 0, heatmapSamples.Count, plotLeft, plotTop,
                     plotWidthForRender, plotHeight, tMinTicks, tRange, pMin, pMax);
                  // The full path leaves its grid in the shared buffers. Saving it here is what
                  // lets the next frame run incrementally.
                  SaveHeatmapGridCache(heatmapSamples, tMinTicks, tRange, pMin, pMax, plotWidthForRender,
                     plotHeight, plotLeft, plotTop, _heatmapGridCols, _heatmapGridRows,
                     _heatmapLastBoundsMinRow, _heatmapLastBoundsMaxRow,
                     _heatmapLastBoundsMinCol, _heatmapLastBoundsMaxCol);
                  RecordHeatmapLayerCache(widthDip, heightDip, heatmapSamples, plotLeft, plotTop,
                     plotWidthForRender, plotHeight, tMinTicks, tRange, pMin, pMax);
               }
            }
         }
      }

      // Time-axis gridline pass — drawn BEFORE the price lines so those still sit on top
      // of the grid, exactly like the y-gridlines do.
      caltaVan.UI.MicrostructureFeed.Skia.SkiaTimeAxisGridPainter.DrawVerticalTimeTicks(
         c, plotLeft, plotTop, plotBottom, plotWidthForRender, tMinTicks, tRange, windowStart, windowEnd);

      DrawSignificantPriceLines(c, plotLeft, plotRight, plotTop, plotHeight, pMin, pMax, priceStep);

      // Thicker price lines when the heatmap is on so they stay readable above it.
      SKPaint bidLinePaint = showHeatmap ? _bidLineThickPaint : _bidLinePaint;
      SKPaint askLinePaint = showHeatmap ? _askLineThickPaint : _askLinePaint;
      DrawPriceLine(c, samples, s => s.Bid, _bidPath, bidLinePaint,
         plotLeft, plotTop, plotWidthForRender, plotHeight, tMinTicks, tRange, pMin, pMax);
      DrawPriceLine(c, samples, s => s.Ask, _askPath, askLinePaint,
         plotLeft, plotTop, plotWidthForRender, plotHeight, tMinTicks, tRange, pMin, pMax);

      // Trade prints / aggregate buckets and order-flow icons are independent UI toggles.
      if (ShowTradePrintsOnChart)
      {
         using (ChartRenderProfiler.BeginFrame("BidAskChart.Skia.Base.Trades"))
         {
            DrawTradeBuckets(c, tradeBucketsForPrice, plotLeft, plotTop, plotWidthForRender, plotHeight, tMinTicks, tRange, pMin, pMax);
            DrawTrades(c, tradesForPrice, plotLeft, plotTop, plotWidthForRender, plotHeight, tMinTicks, tRange, pMin, pMax);
         }
      }
      using (ChartRenderProfiler.BeginFrame("BidAskChart.Skia.Base.Events"))
      {
         DrawEvents(c, eventsForPrice, plotLeft, plotTop, plotWidthForRender, plotHeight, tMinTicks, tRange, pMin, pMax);
      }

      // ---- "No data after now" indicator -----------------------------------------
      // When the future-gap is active, extend the bp1/ap1 line values straight to
      // the right edge of the plot. Also paint the dashed "now" boundary line itself
      // so the eye can see where the live tail begins.
      if (futureGap > 0)
         DrawFutureExtensionLines(c, samples, renderRight, plotRight, plotTop, plotHeight, pMin, pMax);

      // Labels and tags are drawn after the clip is removed, because they sit in the right-hand
      // gutter.
      c.Restore(); // Remove plot clip before drawing axes/labels: edgeline stays inside;
                   // Y-label column is outside [plotLeft, renderRight] so it can use this band.

      // Dashed boundary at "now".
      if (futureGap > 0)
      {
         c.DrawLine((float)renderRight, (float)plotTop, (float)renderRight, (float)plotBottom, _nowBoundaryPaint);
      }

      // Drop hovered events that are no longer visible in the current window so a stale
      // hover halo / tooltip does not linger after the item scrolls out.
      PruneStaleHoverIfMissing(eventsForPrice);
      DrawSignificantPriceLabels(c, plotRight, plotTop, plotHeight, pMin, pMax, priceStep, widthDip);
      DrawTimeAxisLabels(c, plotLeft, plotBottom, plotWidthForRender, tMinTicks, tRange, windowStart, windowEnd);
      DrawLastPriceTags(c, samples, plotLeft, plotTop, plotWidthForRender, plotHeight, tMinTicks, tRange, pMin, pMax);

      // These fields are the geometry that the overlay, crosshair and hover code map against until
      // the next rebuild.
      _plotLeft = plotLeft;
      _plotTop = plotTop;
      _plotWidth = plotWidthForRender;
      _plotHeight = plotHeight;
      _pMin = pMin;
      _pMax = pMax;
      _tMinTicks = tMinTicks;
      _tRange = tRange;
      _hasPlot = true;

      // Snapshot for FindNearestSample so the crosshair doesn't re-filter Points.
      _lastRenderedSamples = samples;

      // Remember which pixel column the live window end sat on when the base was built;
      // ScheduleDataRender skips rebuilds while the wall clock stays in that column.
      if (ManualXEnd == null && plotWidthForRender > 2)
      {
         // This must match the column arithmetic in ScheduleDataRender; both divide absolute ticks
         // by ticks-per-column.
         double td = WindowDuration.Ticks / plotWidthForRender;
         if (td > 0)
            _lastBaseRebuildPixelEdge = (long)(windowEnd.Ticks / td);
      }

      _basePicture = rec.EndRecording();
   }

   private List<BidAskChartPoint> CollectSamples(DateTime windowStart, DateTime windowEnd)
   {
      var list = new List<BidAskChartPoint>(128);
      if (Points == null) return list;
      foreach (var o in Points)
      {
         // Both ends are inclusive, so a sample exactly at window end is drawn.
         if (o is BidAskChartPoint p && p.Time >= windowStart && p.Time <= windowEnd)
            list.Add(p);
      }
      // Needed so DrawPriceLine pixel-column aggregation walks samples left-to-right and
      // the MoveTo/LineTo sequence connects through intermediate columns.
      list.Sort((a, b) => a.Time.CompareTo(b.Time));
      return list;
   }

   private List<BidAskChartEvent> CollectEvents(DateTime windowStart, DateTime windowEnd)
   {
      var list = new List<BidAskChartEvent>(32);
      if (Events == null) return list;
      foreach (var o in Events)
      {
         if (o is BidAskChartEvent ev && ev.Time >= windowStart && ev.Time <= windowEnd)
            list.Add(ev);
      }
      return list;
   }

   private List<BidAskHeatmapSample> CollectHeatmap(DateTime windowStart, DateTime windowEnd)
   {
      var list = new List<BidAskHeatmapSample>(256);
      if (Heatmap == null) return list;
      foreach (var o in Heatmap)
      {
         if (o is BidAskHeatmapSample s && s.Time >= windowStart && s.Time <= windowEnd)
            list.Add(s);
      }
      list.Sort((a, b) => a.Time.CompareTo(b.Time));
      DecimateHeatmapInPlace(list);
      return list;
   }

   private List<ChartTradePrint> CollectTrades(DateTime windowStart, DateTime windowEnd)
   {
      var list = new List<ChartTradePrint>(256);
      if (!ShowTradePrintsOnChart || Trades == null) return list;
      foreach (var o in Trades)
      {
         if (o is ChartTradePrint tp
             && tp.Time >= windowStart && tp.Time <= windowEnd
             && IsTradePrintTickTypeVisible(tp.TickType))
            list.Add(tp);
      }
      list.Sort((a, b) => a.Time.CompareTo(b.Time));
      return list;
   }

   private List<ChartTradeBucket> CollectTradeBuckets(DateTime windowStart, DateTime windowEnd)
   {
      var list = new List<ChartTradeBucket>(256);
      if (!ShowTradePrintsOnChart || TradeBuckets == null) return list;
      foreach (var o in TradeBuckets)
      {
         if (o is ChartTradeBucket bucket && bucket.Time >= windowStart && bucket.Time <= windowEnd)
            list.Add(bucket);
      }
      list.Sort((a, b) => a.Time.CompareTo(b.Time));
      return list;
   }

   private void ComputePriceBounds(
      List<BidAskChartPoint> samples,
      List<BidAskChartEvent> events,
      List<ChartTradePrint> trades,
      List<ChartTradeBucket> tradeBuckets,
      out double pMin,
      out double pMax)
   {
      // A manual range applies only when both ends are set and max > min. Otherwise the mode rules
      // decide.
      if (_manualPriceMin != null && _manualPriceMax != null && _manualPriceMax.Value > _manualPriceMin.Value)
      {
         // FreeZoom-pinned range takes absolute precedence over the other modes.
         pMin = _manualPriceMin.Value;
         pMax = _manualPriceMax.Value;
         return;
      }

      switch (YZoomMode)
      {
         case ChartYZoomMode.BidAsk:
            ComputeBidAskTightBounds(samples, out pMin, out pMax);
            return;
         case ChartYZoomMode.BidAskEvents:
            ComputeBidAskEventsAutoBounds(samples, events, trades, tradeBuckets, out pMin, out pMax);
            return;
         case ChartYZoomMode.FreeZoom:
            ComputeBidAskEventsAutoBounds(samples, events, trades, tradeBuckets, out pMin, out pMax);
            return;
         default:
            ComputeBidAskEventsAutoBounds(samples, events, trades, tradeBuckets, out pMin, out pMax);
            return;
      }
   }

   private static void ComputeBidAskEventsAutoBounds(
      List<BidAskChartPoint> samples,
      List<BidAskChartEvent> events,
      List<ChartTradePrint> trades,
      List<ChartTradeBucket> tradeBuckets,
      out double pMin,
      out double pMax)
   {
      GetAutoPriceRange(samples, out pMin, out pMax);
      IncludeEventPrices(events, ref pMin, ref pMax);
      IncludeTradePrices(trades, ref pMin, ref pMax);
      IncludeTradeBucketPrices(tradeBuckets, ref pMin, ref pMax);
      // A single price becomes a 0.01 span before the 8% pad, which avoids a zero range.
      if (pMax <= pMin) pMax = pMin + 0.01;
      double bandPad = (pMax - pMin) * 0.08;
      pMin -= bandPad;
      pMax += bandPad;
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

   private void ComputeBidAskTightBounds(
      List<BidAskChartPoint> samples,
      out double pMin,
      out double pMax)
   {
      if (!TryGetLatestBidAsk(out double bid, out double ask))
      {
         GetAutoPriceRange(samples, out pMin, out pMax);
         if (pMax <= pMin) pMax = pMin + 0.01;
         double fallbackBandPad = (pMax - pMin) * 0.08;
         pMin -= fallbackBandPad;
         pMax += fallbackBandPad;
         return;
      }

      double loBid = Math.Min(bid, ask);
      double hiAsk = Math.Max(bid, ask);
      double rawGap = hiAsk - loBid;
      // A crossed or locked quote still gets a non-zero span, so the mid-based bounds stay
      // ordered.
      if (rawGap <= 0) rawGap = Math.Max(Math.Abs(hiAsk) * 1e-9, 1e-6);

      // Tight Home view: make the live bid/ask occupy about 60% of the visible dollar
      // range, with a small floor so sub-penny prices still have readable line spacing.
      double tight = Math.Max(rawGap / (1.0 - 2.0 * TightHomeMarginFraction),
         MinTightHomePriceRange);
      double mid = (loBid + hiAsk) * 0.5;
      pMax = mid + 0.5 * tight;
      pMin = mid - 0.5 * tight;
      if (pMax <= pMin) pMax = pMin + 1e-6;
   }

   private bool TryGetLatestBidAsk(out double bid, out double ask)
   {
      bid = ask = 0;
      if (Points == null) return false;

      BidAskChartPoint? latest = null;
      foreach (var o in Points)
      {
         if (o is not BidAskChartPoint p) continue;
         // This scans all of Points, not just the window, so a panned chart still centres on the
         // newest quote. The >= comparison lets the later of two equal-time points win.
         if (latest is null || p.Time >= latest.Value.Time)
            latest = p;
      }
      if (latest is null) return false;

      bid = latest.Value.Bid;
      ask = latest.Value.Ask;
      // A zero or negative side counts as no quote; the caller then fits the windowed samples.
      return bid > 0 && ask > 0;
   }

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
      // When no sample has a positive bid or ask, the range falls back to 0 to 1.
      if (pMin == double.MaxValue) { pMin = 0; pMax = 1; }
   }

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

   // ---- Drawing primitives ---------------------------------------------------------

   private void DrawGrid(SKCanvas canvas, double left, double top, double right, double bottom, double pMin, double pMax)
   {
      // Thin right rule and bottom axis rule (time baseline), then five evenly spaced
      // horizontal gridlines with their prices in the axis gap.
      canvas.DrawLine((float)right, (float)top, (float)right, (float)bottom, _gridPaint);
      canvas.DrawLine((float)left, (float)bottom, (float)right, (float)bottom, _gridPaint);

      double height = bottom - top;
      using var axisFont = new SKFont(AxisTypeface, (float)AxisFontSize);
      SKFontMetrics metrics = axisFont.Metrics;
      double textHeight = metrics.Descent - metrics.Ascent;
      for (int i = 0; i <= 4; i++)
      {
         double y = top + (height * i / 4.0);
         double value = pMax - (pMax - pMin) * i / 4.0;
         canvas.DrawLine((float)left, (float)y, (float)right, (float)y, _gridPaint);
         string text = value.ToString("0.####", CultureInfo.InvariantCulture);
         float baselineY = (float)(y - textHeight / 2.0 - metrics.Ascent);
         canvas.DrawText(text, (float)(right + TimeLabelGap), baselineY, axisFont, _axisTextPaint);
      }
   }

   private static double NicePriceStep(double range)
   {
      if (range <= 0 || double.IsNaN(range) || double.IsInfinity(range)) return 1;

      const int TargetGridDivisions = 5;
      double rough = range / TargetGridDivisions;
      // For example, a range of 0.37 gives rough = 0.074, exp = 0.01 and f = 7.4, which rounds up
      // to 10 and gives a step of 0.1.
      double exp = Math.Pow(10, Math.Floor(Math.Log10(rough)));
      double f = rough / exp;
      double nice = f < 1.5 ? 1 : f < 3 ? 2 : f < 7 ? 5 : 10;
      return nice * exp;
   }

   private static int FractionalDigitsForStep(double step)
   {
      if (step >= 1 || step <= 0) return 0;
      // 0.0005 → 4 decimals, 0.001 → 3, 0.02 → 2, 0.1 → 1.
      int d = (int)Math.Ceiling(-Math.Log10(step));
      if (d < 0) d = 0;
      if (d > 6) d = 6;
      return d;
   }

   private void DrawSignificantPriceLines(
      SKCanvas canvas,
      double plotLeft, double plotRight, double plotTop, double plotHeight,
      double pMin, double pMax, double step)
   {
      if (step <= 0 || double.IsNaN(step) || double.IsInfinity(step)) return;
      double pRange = pMax - pMin;
      if (pRange <= 0) return;

      _significantPricePath.Reset();
      // The first line is the smallest step multiple at or above pMin. The 1e-6 slack keeps a line
      // that lands on pMax despite float error.
      for (double p = Math.Ceiling(pMin / step) * step; p <= pMax + step * 1e-6; p += step)
      {
         double y = plotTop + (pMax - p) / pRange * plotHeight;
         _significantPricePath.MoveTo((float)plotLeft, (float)y);
         _significantPricePath.LineTo((float)plotRight, (float)y);
      }
      canvas.DrawPath(_significantPricePath, _significantPricePaint);
   }

   private void DrawSignificantPriceLabels(
      SKCanvas canvas,
      double plotRight, double plotTop, double plotHeight,
      double pMin, double pMax, double step, double controlWidth)
   {
      if (step <= 0 || double.IsNaN(step) || double.IsInfinity(step)) return;
      double pRange = pMax - pMin;
      if (pRange <= 0) return;

      int decimals = FractionalDigitsForStep(step);
      string dataFormat = decimals == 0 ? "0" : "0." + new string('0', decimals);

      // Hoist font + metrics outside the per-line loop so we don't allocate a
      // fresh SKFont for each row of significant-price labels.
      using var labelFont = new SKFont(AxisTypeface, (float)AxisFontSize);
      SKFontMetrics fontMetrics = labelFont.Metrics;
      double textHeight = fontMetrics.Descent - fontMetrics.Ascent;

      for (double p = Math.Ceiling(pMin / step) * step; p <= pMax + step * 1e-6; p += step)
      {
         double y = plotTop + (pMax - p) / pRange * plotHeight;
         if (y < plotTop - 1 || y > plotTop + plotHeight + 1) continue;

         string text = p.ToString(dataFormat, CultureInfo.InvariantCulture);
         double width = labelFont.MeasureText(text) + 8;
         double height = textHeight + 2;
         // Anchor the badge at the left edge of the price axis, clamped to controlWidth.
         double x = plotRight + 2;
         if (x + width > controlWidth) x = controlWidth - width;
         double top = y - height / 2.0;
         var rect = new SKRect((float)x, (float)top, (float)(x + width), (float)(top + height));
         canvas.DrawRect(rect, _significantLabelBgPaint);
         canvas.DrawRect(rect, _significantLabelBorderPaint);
         float baselineY = (float)(top + 1.0 - fontMetrics.Ascent);
         canvas.DrawText(text, (float)(x + 4), baselineY, labelFont, _significantLabelTextPaint);
      }
   }

   private void DrawTimeAxisLabels(SKCanvas canvas,
      double plotLeft, double plotBottom,
      double plotWidth,
      double tMinTicks, double tRange,
      DateTime windowStart, DateTime windowEnd)
   {
      if (tRange <= 0 || plotWidth <= 0) return;
      double windowSeconds = (windowEnd - windowStart).TotalSeconds;
      if (windowSeconds <= 0) return;

      // One label every Nm; N chosen so adjacent labels stay at least 50 px apart.
      double secondsPerPixel = plotWidth * 60.0 / windowSeconds;
      int stepMinutes;
      if (secondsPerPixel >= 50) stepMinutes = 1;
      else if (secondsPerPixel * 5 >= 50) stepMinutes = 5;
      else if (secondsPerPixel * 10 >= 50) stepMinutes = 10;
      else if (secondsPerPixel * 30 >= 50) stepMinutes = 30;
      else stepMinutes = 60;

      // Align first tick to the next whole minute boundary that's also a step multiple.
      var first = new DateTime(windowStart.Year, windowStart.Month, windowStart.Day,
                               windowStart.Hour, windowStart.Minute, 0, windowStart.Kind);
      // The first label is rounded up to the next whole minute, then to the next multiple of the
      // step.
      if (first < windowStart) first = first.AddMinutes(1);
      int mod = first.Minute % stepMinutes;
      if (mod != 0) first = first.AddMinutes(stepMinutes - mod);

      using var timeFont = new SKFont(AxisTypeface, (float)TimeLabelFontSize);
      SKFontMetrics metrics = timeFont.Metrics;
      double plotRightEdge = plotLeft + plotWidth;

      for (DateTime t = first; t <= windowEnd; t = t.AddMinutes(stepMinutes))
      {
         double x = plotLeft + (t.Ticks - tMinTicks) / tRange * plotWidth;
         string text = t.ToString("HH:mm", CultureInfo.InvariantCulture);
         float textW = timeFont.MeasureText(text);
         // Center the label under the tick (allow a tiny overflow on either end).
         double labelLeft = x - textW / 2f;
         // Labels whose centre lands within 4 px outside the plot are still drawn.
         if (labelLeft + textW < plotLeft - 4 || labelLeft > plotRightEdge + 4) continue;
         float baselineY = (float)(plotBottom + TimeLabelGap - metrics.Ascent);
         canvas.DrawText(text, (float)labelLeft, baselineY, timeFont, _axisTextPaint);
      }
   }

   private void DrawHeatmap(SKCanvas canvas, List<BidAskHeatmapSample> samples,
      double plotLeft, double plotTop, double plotWidth, double plotHeight,
      double tMinTicks, double tRange, double pMin, double pMax)
   {
      DrawHeatmapRange(canvas, samples, 0, samples.Count, plotLeft, plotTop, plotWidth, plotHeight,
         tMinTicks, tRange, pMin, pMax);
   }

   /// <summary>
   /// Rasterises the bid/ask "book pressure" heatmap over the historical (non-future)
   /// area of the plot.
   ///
   /// Storage and aggregation:
   ///   1. Decide grid resolution from plot size: cols=⌈plotWidth⌉+1, rows=⌈plotHeight/3⌉+1.
   ///   2. Allocate (or reuse + clear) two byte arrays of <c>cols*rows</c> bucket levels.
   ///   3. For each heatmap sample, bin each depth level into one row and horizontally
   ///      smear it across the sample's column span (max-merged with the previous
   ///      value at that cell, so overlapping samples keep the strongest hit).
   ///   4. Reset the per-alpha path lists. Walk the grid row-by-row and emit horizontal
   ///      "same-bucket run" rects with a single <c>AddRect</c> per run.
   ///
   /// Render (one pass):
   ///   At most 16 <c>DrawPath</c> calls per frame (8 bid alpha buckets + 8 ask alpha buckets),
   ///   each with its own color. Each per-bucket path only contains cells with that alpha
   ///   level, so within one side the final pixel at any cell == the largest alpha among
   ///   samples covering it (max-merge in storage).
   ///
   /// The grids and paths are reused across frames.
   /// </summary>
   private void DrawHeatmapRange(SKCanvas canvas, List<BidAskHeatmapSample> samples,
      int startIdx, int endExclusive,
      double plotLeft, double plotTop, double plotWidth, double plotHeight,
      double tMinTicks, double tRange, double pMin, double pMax)
   {
      double pRange = pMax - pMin;
      if (pRange <= 0 || endExclusive <= startIdx || samples.Count == 0) return;

      // Target ~3 logical px per cell vertically, one logical px per column.
      int cols = (int)Math.Max(1, Math.Ceiling(plotWidth) + 1);
      int rows = (int)Math.Max(1, Math.Ceiling(plotHeight / HeatmapCellHeight) + 1);
      int gridSize = cols * rows;

      // Buffers only grow, and only the first gridSize cells are cleared and used.
      if (_heatmapBidGrid.Length < gridSize) _heatmapBidGrid = new byte[gridSize];
      if (_heatmapAskGrid.Length < gridSize) _heatmapAskGrid = new byte[gridSize];
      Array.Clear(_heatmapBidGrid, 0, gridSize);
      Array.Clear(_heatmapAskGrid, 0, gridSize);
      _heatmapGridCols = cols;
      _heatmapGridRows = rows;

      // Reset path buckets ready for this frame's emits.
      for (int i = 0; i < HeatmapAlphaLevels; i++)
      {
         _heatmapBidPaths[i].Reset();
         _heatmapAskPaths[i].Reset();
      }

      // The bounds start inverted, so maxRow stays at -1 when no level lands in the grid.
      int minRow = int.MaxValue, maxRow = -1, minCol = int.MaxValue, maxCol = -1;
      for (int si = startIdx; si < endExclusive; si++)
      {
         var sample = samples[si];

         double xThis = plotLeft + (sample.Time.Ticks - tMinTicks) / tRange * plotWidth;
         double xNext = si + 1 < endExclusive
            ? plotLeft + (samples[si + 1].Time.Ticks - tMinTicks) / tRange * plotWidth
            : si + 1 < samples.Count
               ? plotLeft + (samples[si + 1].Time.Ticks - tMinTicks) / tRange * plotWidth
               : plotLeft + plotWidth; // last sample extends to the right edge of plot
         // Samples with equal timestamps give zero width and are skipped. The later sample then
         // covers the span.
         if (xNext <= xThis) continue;

         int xPxMin = (int)Math.Floor(xThis - plotLeft);
         int xPxMax = (int)Math.Floor(xNext - plotLeft);
         if (xPxMin < 0) xPxMin = 0;
         if (xPxMax >= cols) xPxMax = cols - 1;
         if (xPxMax < xPxMin) continue;

         double referenceSize = sample.ReferenceSize > 0 ? sample.ReferenceSize : 1;
         double saturationSize = referenceSize * 3.0;
         double invSat = 1.0 / saturationSize;

         int bidScratchLevels = BinLevelsToScratch(sample.Bids, invSat, plotHeight, pMin, pMax, pRange,
            HeatmapMaxAlpha - HeatmapMinAlpha, rows);
         SmearScratchAcrossCols(_heatmapBidGrid, cols, xPxMin, xPxMax, bidScratchLevels,
            ref minRow, ref maxRow, ref minCol, ref maxCol);

         int askScratchLevels = BinLevelsToScratch(sample.Asks, invSat, plotHeight, pMin, pMax, pRange,
            HeatmapMaxAlpha - HeatmapMinAlpha, rows);
         SmearScratchAcrossCols(_heatmapAskGrid, cols, xPxMin, xPxMax, askScratchLevels,
            ref minRow, ref maxRow, ref minCol, ref maxCol);
      }

      if (maxRow < 0) return; // window had no visible depth this frame

      _heatmapLastBoundsMinRow = minRow;
      _heatmapLastBoundsMaxRow = maxRow;
      _heatmapLastBoundsMinCol = minCol;
      _heatmapLastBoundsMaxCol = maxCol;

      // Walk the grid in row order; emit horizontal runs of same-level cells with a
      // single AddRect call per run on the right per-alpha path.
      for (int r = minRow; r <= maxRow; r++)
      {
         int rowOffset = r * cols;
         float yTop = (float)(plotTop + r * HeatmapCellHeight);
         float yBot = (float)(yTop + HeatmapCellHeight);

         EmitRowRuns(_heatmapBidGrid, rowOffset, minCol, maxCol, plotLeft, yTop, yBot, _heatmapBidPaths);
         EmitRowRuns(_heatmapAskGrid, rowOffset, minCol, maxCol, plotLeft, yTop, yBot, _heatmapAskPaths);
      }

      FlushHeatmapPaths(canvas);
   }

   /// <summary>
   /// Bins <paramref name="levels"/> into (depthRowIndex, alphaLevel) pairs in
   /// <see cref="_heatmapLevelScratch"/> and returns the number of filled slots.
   /// Levels are capped at <see cref="MaxHeatmapDepthLevelsPerSide"/>, clamped to the
   /// visible price range, and gated on a minimum alpha so vacated zero-rows do not
   /// rasterise near-zero fills.
   /// </summary>
   private int BinLevelsToScratch(
      IReadOnlyList<BidAskHeatmapLevel> levels,
      double invSaturationSize, double plotHeight, double pMin, double pMax, double pRange,
      double alphaRange,
      int rowsLimit)
   {
      int n = levels.Count;
      if (_heatmapLevelScratch.Length < n)
         _heatmapLevelScratch = new (int, byte)[Math.Max(n, _heatmapLevelScratch.Length * 2)];

      int outCount = 0;
      // Only the first 48 levels of each side are binned, whatever their order in the list.
      int topN = Math.Min(n, MaxHeatmapDepthLevelsPerSide);
      for (int i = 0; i < topN; i++)
      {
         var l = levels[i];
         if (l.Price <= 0 || l.Size == 0) continue;
         if (l.Price < pMin || l.Price > pMax) continue;

         // The saturation size is three times the reference size. A level reaches the 0.55 alpha
         // cap at 1.65 times the reference size, and levels below 0.15 times the reference size
         // fall under the 0.05 floor and are dropped.
         double a = l.Size * invSaturationSize;
         if (a > HeatmapMaxAlpha) a = HeatmapMaxAlpha;
         if (a < HeatmapMinAlpha) continue; // skip vacated zero depth rows — no near-zero fill

         // Maps alpha from [0.05, 0.55] onto 8 buckets. For example, a = 0.30 gives (0.25 / 0.5) *
         // 8 = 4. Clamping keeps a = 0.55 at bucket 7.
         int alphaIdx = (int)((a - HeatmapMinAlpha) / alphaRange * HeatmapAlphaLevels);
         if (alphaIdx < 0) alphaIdx = 0; else if (alphaIdx >= HeatmapAlphaLevels) alphaIdx = HeatmapAlphaLevels - 1;

         // Subtracting half a cell centres the 3 px cell on the price. For example, a level 10.5
         // px below the top gives floor(9 / 3) = row 3, which covers 9 to 12 px.
         int rowIdx = (int)Math.Floor(((pMax - l.Price) / pRange * plotHeight - HeatmapCellHeight * 0.5) / HeatmapCellHeight);
         if (rowIdx < 0 || rowIdx >= rowsLimit) continue;

         // The stored level is the bucket plus one, so a grid byte of 0 always means an empty cell
         // and never the lowest bucket.
         _heatmapLevelScratch[outCount++] = (rowIdx, (byte)(alphaIdx + 1));
      }
      return outCount;
   }

   /// <summary>
   /// Smears the precomputed scratch (rowIdx, level) pairs across the integer-pixel
   /// column range <c>[xPxMin, xPxMax]</c> in the given grid via max-merge — the
   /// stronger level at any cell wins, so a deeper depth bucket and a shallower one
   /// sharing a row+column don't fight.
   /// </summary>
   private void SmearScratchAcrossCols(byte[] grid, int cols, int colStart, int colEnd, int scratchCount,
      ref int minRow, ref int maxRow, ref int minCol, ref int maxCol)
   {
      if (scratchCount == 0) return;
      if (colStart < minCol) minCol = colStart;
      if (colEnd > maxCol) maxCol = colEnd;

      for (int li = 0; li < scratchCount; li++)
      {
         var (rowIdx, levelByte) = _heatmapLevelScratch[li];
         if (rowIdx < minRow) minRow = rowIdx;
         if (rowIdx > maxRow) maxRow = rowIdx;
         int rowOffset = rowIdx * cols;

         for (int colIdx = colStart; colIdx <= colEnd; colIdx++)
         {
            int gi = rowOffset + colIdx;
            // Max-merge: a cell keeps the strongest level of any sample that covers it.
            if (grid[gi] < levelByte) grid[gi] = levelByte;
         }
      }
   }

   /// <summary>
   /// Walks a single row of the heatmap grid, emits horizontal same-level runs as
   /// rects directly into the per-bucket paths the caller will flush — level-0
   /// cells are skipped without contributing to any path.
   /// </summary>
   private static void EmitRowRuns(
      byte[] grid, int rowOffset, int minCol, int maxCol,
      double plotLeft, float yTop, float yBot,
      SKPath[] bucketPaths)
   {
      // minCol and maxCol must be real grid columns. Callers only reach this after at least one
      // smear has set them.
      int runStart = minCol;
      byte runLevel = grid[rowOffset + minCol];
      // The loop runs one column past maxCol. That extra column reads as 0, which forces the final
      // run to be emitted.
      for (int colIdx = minCol + 1; colIdx <= maxCol + 1; colIdx++)
      {
         byte thisLevel = colIdx <= maxCol ? grid[rowOffset + colIdx] : (byte)0;
         if (thisLevel == runLevel) continue;

         if (runLevel > 0)
         {
            float xStart = (float)(plotLeft + runStart);
            float xEnd = (float)(plotLeft + colIdx);
            bucketPaths[runLevel - 1].AddRect(new SKRect(xStart, yTop, xEnd, yBot), SKPathDirection.Clockwise);
         }
         runStart = colIdx;
         runLevel = thisLevel;
      }
   }

   private void DrawFutureExtensionLines(
      SKCanvas canvas,
      List<BidAskChartPoint> samples,
      double nowX, double plotRight,
      double plotTop, double plotHeight,
      double pMin, double pMax)
   {
      if (samples.Count == 0) return;
      double pRange = pMax - pMin;
      if (pRange <= 0) return;

      var latest = samples[^1];
      float xStart = (float)nowX;
      float xEnd = (float)plotRight;

      if (latest.Bid > 0)
      {
         float y = (float)(plotTop + (pMax - latest.Bid) / pRange * plotHeight);
         canvas.DrawLine(xStart, y, xEnd, y, _bidFuturePaint);
      }
      if (latest.Ask > 0)
      {
         float y = (float)(plotTop + (pMax - latest.Ask) / pRange * plotHeight);
         canvas.DrawLine(xStart, y, xEnd, y, _askFuturePaint);
      }
   }

   /// <summary>
   /// Y-aggregated render. Instead of one <c>LineTo</c> per sample (an hour-long window
   /// with one point per second is ~3.6K LineTos over a few hundred pixels), we accumulate
   /// per-pixel-column min/max/first/last over the price selector and emit a short
   /// MoveTo/LineTo run per column. O(pixels) instead of O(samples).
   /// </summary>
   private void DrawPriceLine(
      SKCanvas canvas,
      List<BidAskChartPoint> samples,
      Func<BidAskChartPoint, double> selector,
      SKPath path,
      SKPaint paint,
      double plotLeft, double plotTop, double plotWidth, double plotHeight,
      double tMinTicks, double tRange, double pMin, double pMax)
   {
      if (samples.Count < 1) return;
      double pRange = pMax - pMin;
      if (pRange <= 0) return;

      int pxCols = (int)Math.Max(1, Math.Ceiling(plotWidth) + 1);
      if (_priceLineCols.Length < pxCols) _priceLineCols = new PriceColAcc[pxCols];
      Array.Clear(_priceLineCols, 0, pxCols);

      int activeMin = int.MaxValue;
      int activeMax = -1;

      for (int i = 0; i < samples.Count; i++)
      {
         var s = samples[i];
         double v = selector(s);
         // Non-positive prices are gaps and are skipped, so the line never drops to zero.
         if (v <= 0) continue;
         double x = plotLeft + (s.Time.Ticks - tMinTicks) / tRange * plotWidth;
         int col = (int)Math.Floor(x - plotLeft);
         // Samples are sorted, so per column FirstY and LastY are the earliest and latest prices
         // in that column.
         if (col < 0 || col >= pxCols) continue;
         double y = plotTop + (pMax - v) / pRange * plotHeight;
         float fy = (float)y;
         ref PriceColAcc acc = ref _priceLineCols[col];
         if (!acc.HasData)
         {
            acc.HasData = true;
            acc.MinY = acc.MaxY = acc.FirstY = acc.LastY = fy;
            if (col < activeMin) activeMin = col;
            if (col > activeMax) activeMax = col;
         }
         else
         {
            if (fy < acc.MinY) acc.MinY = fy;
            if (fy > acc.MaxY) acc.MaxY = fy;
            acc.LastY = fy;
         }
      }

      if (activeMax < 0) return;

      path.Reset();
      bool started = false;
      for (int col = activeMin; col <= activeMax; col++)
      {
         ref PriceColAcc acc = ref _priceLineCols[col];
         if (!acc.HasData) continue;
         // Points sit at the column centre, col + 0.5.
         float cx = (float)(plotLeft + col + 0.5);

         if (!started)
         {
            path.MoveTo(cx, acc.FirstY);
            started = true;
         }
         else
         {
            path.LineTo(cx, acc.FirstY);
         }

         // Each column becomes a vertical stroke through first, min, max and last. Joining the
         // last of one column to the first of the next keeps the line continuous. Equal points are
         // skipped to avoid zero-length segments.
         if (acc.MinY != acc.FirstY) path.LineTo(cx, acc.MinY);
         if (acc.MaxY != acc.MinY)   path.LineTo(cx, acc.MaxY);
         if (acc.LastY != acc.MaxY)  path.LineTo(cx, acc.LastY);
      }

      if (started)
         canvas.DrawPath(path, paint);
   }

   private void DrawTrades(
      SKCanvas canvas,
      List<ChartTradePrint> trades,
      double plotLeft, double plotTop, double plotWidth, double plotHeight,
      double tMinTicks, double tRange, double pMin, double pMax)
   {
      double pRange = pMax - pMin;
      if (pRange <= 0 || trades.Count == 0) return;

      int plotWPx = (int)Math.Ceiling(plotWidth);
      int plotHPx = (int)Math.Ceiling(plotHeight);
      if (plotWPx <= 0 || plotHPx <= 0) return;

      // Busy symbols produce far more prints than the plot has pixels; one dot per print
      // piles into a saturated blob. When the print count exceeds either a print-count floor
      // or the plot-pixel budget we collapse the visible range onto a (pixel col × pixel row)
      // grid and emit one dot per occupied cell with a size-weighted barycenter Y position.
      int visibleCount = trades.Count;
      // With a 600 px plot, bucketing starts above 1500 prints. With a 2000 px plot it starts
      // above 2000.
      bool useBucketing = visibleCount > Math.Max(TradeBucketingMinCount, plotWPx)
                          || visibleCount > plotWPx * 3;

      if (useBucketing)
         DrawTradesBucketed(canvas, trades, plotLeft, plotTop, plotWidth, plotHeight, plotHPx,
                            tMinTicks, tRange, pMin, pMax, pRange);
      else
         DrawTradesRaw(canvas, trades, plotLeft, plotTop, plotWidth, plotHeight,
                       tMinTicks, tRange, pMin, pMax, pRange);
   }

   /// <summary>One dot per individual <see cref="ChartTradePrint"/>; sizing and color follow the
   /// same rules as the bucketed path so sparse windows look alike in both modes.</summary>
   private void DrawTradesRaw(
      SKCanvas canvas,
      List<ChartTradePrint> trades,
      double plotLeft, double plotTop, double plotWidth, double plotHeight,
      double tMinTicks, double tRange, double pMin, double pMax, double pRange)
   {
      foreach (var t in trades)
      {
         if (t.Price <= 0) continue;
         float x = (float)(plotLeft + (t.Time.Ticks - tMinTicks) / tRange * plotWidth);
         float y = (float)(plotTop  + (pMax - t.Price) / pRange * plotHeight);
         float radius = (float)TradeRadiusForSize(t.Size);
         _solidPaint.Color = ColorForTradeTick(t.TickType);
         canvas.DrawCircle(x, y, radius, _solidPaint);
      }
   }

   /// <summary>
   /// Pre-aggregated trade bucket path. Each bucket carries five tick-side sizes. At paint time
   /// the visible sides are considered, the dominant one chooses the color, and one radius-scaled
   /// dot is drawn.
   /// </summary>
   private void DrawTradeBuckets(
      SKCanvas canvas,
      List<ChartTradeBucket> buckets,
      double plotLeft, double plotTop, double plotWidth, double plotHeight,
      double tMinTicks, double tRange, double pMin, double pMax)
   {
      if (buckets.Count == 0) return;
      double pRange = pMax - pMin;
      if (pRange <= 0) return;

      bool aboveVisible = ShowTradePrintTypeAboveAsk;
      bool atAskVisible = ShowTradePrintTypeAtAsk;
      bool insideVisible = ShowTradePrintTypeInside;
      bool atBidVisible = ShowTradePrintTypeAtBid;
      bool belowVisible = ShowTradePrintTypeBelowBid;

      // Antialiasing is switched off only for these dots and restored in finally, because
      // _solidPaint is shared with other drawing.
      bool prevAntialias = _solidPaint.IsAntialias;
      _solidPaint.IsAntialias = false;
      try
      {
         foreach (var bucket in buckets)
         {
            if (bucket.Price <= 0) continue;
            // Hidden tick sides contribute 0, so they neither win the colour nor grow the dot. A
            // bucket with nothing visible is skipped.
            var acc = new TradeBucketAcc
            {
               SizeAbove = aboveVisible ? bucket.SizeAboveAsk : 0,
               SizeAtAsk = atAskVisible ? bucket.SizeAtAsk : 0,
               SizeInside = insideVisible ? bucket.SizeInside : 0,
               SizeAtBid = atBidVisible ? bucket.SizeAtBid : 0,
               SizeBelow = belowVisible ? bucket.SizeBelowBid : 0,
            };
            if (acc.SizeAbove + acc.SizeAtAsk + acc.SizeInside + acc.SizeAtBid + acc.SizeBelow <= 0)
               continue;

            float x = (float)(plotLeft + (bucket.Time.Ticks - tMinTicks) / tRange * plotWidth);
            float y = (float)(plotTop + (pMax - bucket.Price) / pRange * plotHeight);
            PaintTradeBucketLayers(canvas, acc, x, y);
         }
      }
      finally
      {
         _solidPaint.IsAntialias = prevAntialias;
      }
   }

   /// <summary>
   /// Buckets <paramref name="trades"/> by integer (col, row) cell and draws one dot per
   /// non-empty cell. The Y position is the size-weighted barycenter of the cell's trades,
   /// and the color and radius follow the dominant tick side in the cell.
   ///
   /// <para>Implementation notes:
   /// - Accumulators are stored in a <see cref="Dictionary{TKey,TValue}"/> keyed by
   ///   <c>col * plotHPx + row</c> so memory is O(occupied cells) instead of O(plotWpx * plotHpx).
   /// - The bucket dictionary is cleared in place each frame so its (already-grown) capacity
   ///   is reused — under steady-state, no fresh dictionary allocs.
   /// </para></summary>
   private void DrawTradesBucketed(
      SKCanvas canvas,
      List<ChartTradePrint> trades,
      double plotLeft, double plotTop, double plotWidth, double plotHeight,
      int plotHPx,
      double tMinTicks, double tRange, double pMin, double pMax, double pRange)
   {
      Dictionary<int, TradeBucketAcc> acc = _tradeBucketAcc;
      acc.Clear();

      foreach (var t in trades)
      {
         if (t.Price <= 0 || t.Size <= 0) continue;

         // Double math, floored to integer pixels — equivalent mapping to the
         // non-bucketed path, robust against plotHeight<1 edge cases.
         double xD = (t.Time.Ticks - tMinTicks) / tRange * plotWidth;
         double yD = (pMax - t.Price) / pRange * plotHeight;
         int col = (int)xD;
         int row = (int)yD;
         // The uint cast also rejects negative col and row in the same comparison.
         if ((uint)col >= (uint)plotWidth || (uint)row >= (uint)plotHeight) continue;

         // row is below plotHeight, which is at most plotHPx, so the key decodes back to a unique
         // column by dividing by plotHPx.
         int key = col * plotHPx + row;
         // Gets a ref to the stored struct, so the sums update in place without a second lookup.
         ref TradeBucketAcc a = ref CollectionsMarshal.GetValueRefOrAddDefault(acc, key, out _);
         a.SizeSum += t.Size;
         a.WeightedYSum += yD * t.Size;
         switch (t.TickType)
         {
            case BaseUtils.Markets.TradeTickType.AboveAsk: a.SizeAbove += t.Size; break;
            case BaseUtils.Markets.TradeTickType.AtAsk:    a.SizeAtAsk += t.Size; break;
            case BaseUtils.Markets.TradeTickType.AtBid:    a.SizeAtBid += t.Size; break;
            case BaseUtils.Markets.TradeTickType.BelowBid: a.SizeBelow += t.Size; break;
            default:                                       a.SizeInside += t.Size; break;
         }
      }

      // IsAntialias=false for these crisp small dots.
      bool prevAntialias = _solidPaint.IsAntialias;
      _solidPaint.IsAntialias = false;
      try
      {
         foreach (var kv in acc)
         {
            int key = kv.Key;
            var cell = kv.Value;
            int col = key / plotHPx;
            // Pixel band [col, col+1) → center at col + 0.5 so the dot looks
            // anchored inside its pixel rather than glued to the left edge.
            float x = (float)(plotLeft + col + 0.5);
            // The dot's Y is the size-weighted mean. For example, 100 shares at 10 px and 300 at
            // 14 px place it at 13 px.
            float y = (float)(plotTop + cell.WeightedYSum / cell.SizeSum);
            PaintTradeBucketLayers(canvas, in cell, x, y);
         }
      }
      finally
      {
         _solidPaint.IsAntialias = prevAntialias;
      }
   }

   private void PaintTradeBucketLayers(SKCanvas canvas, in TradeBucketAcc acc, float centerX, float centerY)
   {
      long sizeSum = acc.SizeAbove;
      SKColor color = TradeAboveAskColor;
      // Strict > means ties keep the earlier side in this order: above ask, at ask, inside, at
      // bid, below bid.
      if (acc.SizeAtAsk > sizeSum)
      {
         sizeSum = acc.SizeAtAsk;
         color = TradeAtAskColor;
      }
      if (acc.SizeInside > sizeSum)
      {
         sizeSum = acc.SizeInside;
         color = TradeInsideColor;
      }
      if (acc.SizeAtBid > sizeSum)
      {
         sizeSum = acc.SizeAtBid;
         color = TradeAtBidColor;
      }
      if (acc.SizeBelow > sizeSum)
      {
         sizeSum = acc.SizeBelow;
         color = TradeBelowBidColor;
      }
      if (sizeSum <= 0) return;

      // The radius comes from the dominant side's size only, not the cell total. It is clamped to
      // int for TradeRadiusForSize.
      float radius = (float)TradeRadiusForSize(sizeSum > int.MaxValue ? int.MaxValue : (int)sizeSum);
      _solidPaint.Color = color;
      canvas.DrawCircle(centerX, centerY, radius, _solidPaint);
   }

   // Tick colors:
   //   AtAsk / AboveAsk → green (buyer lifting an offer)
   //   BelowBid / AtBid → red (seller hitting a bid)
   //   Inside           → dim gold (no buyer/seller info)
   private static SKColor ColorForTradeTick(BaseUtils.Markets.TradeTickType tickType) => tickType switch
   {
      BaseUtils.Markets.TradeTickType.AboveAsk => TradeAboveAskColor, // above ask: strongest buy evidence
      BaseUtils.Markets.TradeTickType.AtAsk    => TradeAtAskColor,
      BaseUtils.Markets.TradeTickType.AtBid    => TradeAtBidColor,
      BaseUtils.Markets.TradeTickType.BelowBid => TradeBelowBidColor, // below bid: strongest sell evidence
      _                                        => TradeInsideColor,   // Inside or unclassified
   };

   private static double TradeRadiusForSize(int size)
   {
      // Log scale so large blocks don't dwarf small prints; capped at 8.5 px.
      if (size <= 0) return 2.2;
      double log = Math.Log(Math.Max(1, size), 2);
      double r = 2.2 + log * 0.45;
      return Math.Min(8.5, r);
   }

   private void DrawEvents(SKCanvas canvas, List<BidAskChartEvent> events,
      double plotLeft, double plotTop, double plotWidth, double plotHeight,
      double tMinTicks, double tRange, double pMin, double pMax)
   {
      _eventHits.Clear();
      double pRange = pMax - pMin;
      if (pRange <= 0) return;

      var mode = EventDisplay;
      if (mode == ChartEventDisplay.None) return;

      bool isIcons = mode == ChartEventDisplay.Icons;
      double iconSize = EventIconSize;
      // Compact solid dot (Dots) and hit target (both modes) — sized to read as a trade
      // print rather than overlapping the price line.
      double dotRadius = 3.5;
      double hitR = isIcons ? EventHitRadius : 7;

      foreach (var evt in events)
      {
         if (evt.Price <= 0) continue;
         double x = plotLeft + (evt.Time.Ticks - tMinTicks) / tRange * plotWidth;
         double y = plotTop + (pMax - evt.Price) / pRange * plotHeight;

         // Absorption events with a strength scale their marker by STRENGTH
         // (icons 14–24 px, dots 3–8 px radius).
         bool strengthCapped = IsAbsorption(evt.Type) && evt.Strength > 0;
         double drawSize = strengthCapped ? ScaleIconSize(evt.Strength) : iconSize;
         double drawDotR = strengthCapped ? ScaleDotRadius(evt.Strength) : dotRadius;

         // The hit area is never smaller than the base radius, and it grows with the drawn marker.
         // For example, a 24 px icon gives an 18 px radius.
         double r = Math.Max(hitR, (isIcons ? drawSize : drawDotR * 2) * 0.75);

         // Icons mode falls back to a dot when no bitmap exists for the event type.
         var bitmap = isIcons ? SkiaFeedEventIcons.Get(evt.Type) : null;
         if (bitmap != null)
         {
            var dest = new SKRect(
               (float)(x - drawSize / 2), (float)(y - drawSize / 2),
               (float)(x + drawSize / 2), (float)(y + drawSize / 2));
            canvas.DrawBitmap(bitmap, dest);
         }
         else
         {
            _solidPaint.Color = (evt.FeedItem?.Intention ?? IntentionDirection.Neutral) switch
            {
               IntentionDirection.Bullish => BidColor,
               IntentionDirection.Bearish => AskColor,
               _ => GoldColor,
            };
            canvas.DrawCircle((float)x, (float)y, (float)drawDotR, _solidPaint);
            canvas.DrawCircle((float)x, (float)y, (float)drawDotR, _outlinePaint);
         }

         // Hit rects follow draw order; the hover scan walks them in reverse so later-drawn
         // markers come first.
         _eventHits.Add((evt, new System.Windows.Rect(x - r, y - r, r * 2, r * 2)));
      }
   }

   /// <summary>Absorption events are the only type with strength-scaled markers.</summary>
   private static bool IsAbsorption(FeedEventType type) =>
      type == FeedEventType.BuyAbsorption || type == FeedEventType.SellAbsorption;

   /// <summary>Strength 0–100 → marker px (14 to 24).</summary>
   private static double ScaleIconSize(double strength) =>
      14 + (Math.Clamp(strength, 0, 100) / 100.0) * 10;

   /// <summary>Strength 0–100 → dot radius px (3 to 8).</summary>
   private static double ScaleDotRadius(double strength) =>
      3 + (Math.Clamp(strength, 0, 100) / 100.0) * 5;

   private static SKColor GetHaloColor(IntentionDirection intention) => intention switch
   {
      IntentionDirection.Bullish => HaloBullishColor,
      IntentionDirection.Bearish => HaloBearishColor,
      _ => HaloNeutralColor,
   };

   private void PruneStaleHoverIfMissing(List<BidAskChartEvent> visibleEvents)
   {
      if (_hoveredEvents.Count == 0) return;

      List<BidAskChartEvent>? keep = null;
      bool pruned = false;
      for (int i = 0; i < _hoveredEvents.Count; i++)
      {
         // Contains compares by the event's Equals. Survivors keep their order, so SameHoverSet
         // still matches them.
         if (visibleEvents.Contains(_hoveredEvents[i]))
         {
            keep ??= new List<BidAskChartEvent>(_hoveredEvents.Count);
            keep.Add(_hoveredEvents[i]);
         }
         else
         {
            pruned = true;
         }
      }

      if (pruned)
         SetHoveredEvents(keep, null);
   }

   private void DrawLastPriceTags(SKCanvas canvas, List<BidAskChartPoint> samples,
      double plotLeft, double plotTop, double plotWidth, double plotHeight,
      double tMinTicks, double tRange, double pMin, double pMax)
   {
      // Callers reach this only with at least one sample. Tags use the newest windowed sample, not
      // TryGetLatestBidAsk.
      var latest = samples[^1];
      double pRange = pMax - pMin;
      if (pRange <= 0) return;

      double renderRight = plotLeft + plotWidth;
      double tagLeft = renderRight + LastPriceTagGap;

      // Local function so the body is identical for bid and ask; _solidPaint is set to
      // the current side's color for each tag.
      void DrawTag(double price, SKColor color)
      {
         if (price <= 0) return;
         double y = plotTop + (pMax - price) / pRange * plotHeight;
         string text = price.ToString("0.####", CultureInfo.InvariantCulture);
         using var tagFont = new SKFont(AxisTypeface, (float)TimeLabelFontSize);
         SKFontMetrics metrics = tagFont.Metrics;
         double textHeight = metrics.Descent - metrics.Ascent;
         float textWidth = tagFont.MeasureText(text);
         var rect = new SKRect(
            (float)tagLeft,
            (float)(y - textHeight / 2.0),
            (float)(tagLeft + textWidth + 8),
            (float)(y + textHeight / 2.0));

         _solidPaint.Color = color;
         canvas.DrawRect(rect, _solidPaint);
         float baselineY = (float)(rect.Top - metrics.Ascent);
         canvas.DrawText(text, (float)(rect.Left + 4), baselineY, tagFont, _whiteTextPaint);
      }

      DrawTag(latest.Bid, BidColor);
      DrawTag(latest.Ask, AskColor);
   }

   private void DrawPlaceholder(SKCanvas canvas, double width, double height)
   {
      using var phFont = new SKFont(AxisTypeface, (float)PlaceholderFontSize);
      SKFontMetrics metrics = phFont.Metrics;
      double textHeight = metrics.Descent - metrics.Ascent;
      float textWidth = phFont.MeasureText("Waiting for L2...");
      float baselineY = (float)((height - textHeight) / 2.0 - metrics.Ascent);
      canvas.DrawText("Waiting for L2...", (float)((width - textWidth) / 2), baselineY, phFont, _axisTextPaint);
   }

   // ---- Overlay render (crosshair + hover) ---------------------------------------

   private void RenderOverlay(SKCanvas canvas)
   {
      if (!_hasPlot) return;

      canvas.Save();
      canvas.ClipRect(new SKRect(
         (float)_plotLeft,
         (float)_plotTop,
         (float)(_plotLeft + _plotWidth),
         (float)(_plotTop + _plotHeight)),
         SKClipOperation.Intersect);

      try
      {
         DrawLadderBand(canvas);

         if (CrosshairTime is DateTime crosshairValue && _tRange > 0 && _plotWidth > 0)
         {
            double x = _plotLeft + (crosshairValue.Ticks - _tMinTicks) / _tRange * _plotWidth;
            if (x >= _plotLeft && x <= _plotLeft + _plotWidth)
               canvas.DrawLine((float)x, (float)_plotTop, (float)x, (float)(_plotTop + _plotHeight), _crosshairPaint);
         }

         if (_crosshairY is double crosshairY)
         {
            if (crosshairY >= _plotTop && crosshairY <= _plotTop + _plotHeight)
               canvas.DrawLine((float)_plotLeft, (float)crosshairY, (float)(_plotLeft + _plotWidth), (float)crosshairY, _crosshairPaint);
         }

         // Event-feed selection: thin dashed cross through the row's event (not the chart
         // mouse crosshair — that already shows full-width/height dashed lines).
         DrawListEventCrosshairLines(canvas);

         DrawEventHaloIfAny(canvas);
      }
      finally
      {
         canvas.Restore();
      }

      DrawCrosshairPriceTag(canvas);
      DrawCrosshairTimeTag(canvas);
      DrawListEventCrosshairTags(canvas);
   }

   /// <summary>
   /// When an event-feed row is highlighted, draws a dashed horizontal and vertical line
   /// through its event's price/time. No-op while the mouse crosshair is active.
   /// </summary>
   private void DrawListEventCrosshairLines(SKCanvas canvas)
   {
      if (_crosshairY != null || CrosshairTime != null) return;
      if (_tRange <= 0 || _plotWidth <= 0) return;
      double pRange = _pMax - _pMin;
      if (pRange <= 0) return;
      var e = FindListHighlightedEvent();
      if (e == null || e.Price <= 0) return;
      double x = _plotLeft + (e.Time.Ticks - _tMinTicks) / _tRange * _plotWidth;
      double y = _plotTop + (_pMax - e.Price) / pRange * _plotHeight;
      if (x < _plotLeft || x > _plotLeft + _plotWidth) return;
      if (y < _plotTop || y > _plotTop + _plotHeight) return;
      canvas.DrawLine((float)x, (float)_plotTop, (float)x, (float)(_plotTop + _plotHeight), _feedListCrosshairPaint);
      canvas.DrawLine((float)_plotLeft, (float)y, (float)(_plotLeft + _plotWidth), (float)y, _feedListCrosshairPaint);
   }

   /// <summary>Highlights the hovered ladder price band in yellow: a filled band, or a single line for thin bands.</summary>
   private void DrawLadderBand(SKCanvas canvas)
   {
      if (HoveredLadderBand is not PriceBand band) return;
      if (!_hasPlot || _plotWidth <= 0 || _plotHeight <= 0) return;
      double pRange = _pMax - _pMin;
      if (pRange <= 0) return;

      double plotBottom = _plotTop + _plotHeight;
      double yHigh = _plotTop + (_pMax - band.High) / pRange * _plotHeight;
      double yLow = _plotTop + (_pMax - band.Low) / pRange * _plotHeight;

      // Bands thinner than 3 px collapse to a single line so the user still sees
      // the locked level even at default zoom.
      if (yLow - yHigh < 3)
      {
         double mid = (yHigh + yLow) / 2.0;
         if (mid < _plotTop - 1 || mid > plotBottom + 1) return;
         mid = Math.Max(_plotTop, Math.Min(plotBottom, mid));
         canvas.DrawLine((float)_plotLeft, (float)mid, (float)(_plotLeft + _plotWidth), (float)mid, _ladderLinePaint);
         return;
      }

      double top = Math.Max(_plotTop, yHigh);
      double bottom = Math.Min(plotBottom, yLow);
      if (bottom <= top) return;
      canvas.DrawRect(new SKRect((float)_plotLeft, (float)top, (float)(_plotLeft + _plotWidth), (float)bottom), _ladderBandFillPaint);
      if (yHigh >= _plotTop && yHigh <= plotBottom)
         canvas.DrawLine((float)_plotLeft, (float)yHigh, (float)(_plotLeft + _plotWidth), (float)yHigh, _ladderBandEdgePaint);
      if (yLow >= _plotTop && yLow <= plotBottom)
         canvas.DrawLine((float)_plotLeft, (float)yLow, (float)(_plotLeft + _plotWidth), (float)yLow, _ladderBandEdgePaint);
   }

   /// <summary>Chart-style time/price tags at the highlighted feed event's price + time.</summary>
   private void DrawListEventCrosshairTags(SKCanvas canvas)
   {
      if (_crosshairY != null || CrosshairTime != null) return;
      if (!_hasPlot || _tRange <= 0 || _plotWidth <= 0) return;
      double pRange = _pMax - _pMin;
      if (pRange <= 0) return;
      var e = FindListHighlightedEvent();
      if (e == null || e.Price <= 0) return;
      double x = _plotLeft + (e.Time.Ticks - _tMinTicks) / _tRange * _plotWidth;
      double y = _plotTop + (_pMax - e.Price) / pRange * _plotHeight;
      if (x < _plotLeft || x > _plotLeft + _plotWidth) return;
      if (y < _plotTop || y > _plotTop + _plotHeight) return;
      DrawPriceTagAt(canvas, y, e.Price, feedListCrosshair: true);
      DrawTimeTagAt(canvas, x, e.Time, feedListCrosshair: true);
   }

   private void DrawCrosshairTimeTag(SKCanvas canvas)
   {
      if (!_hasPlot) return;
      if (CrosshairTime is not DateTime crosshairUtc) return;
      if (_tRange <= 0 || _plotWidth <= 0) return;

      double x = _plotLeft + (crosshairUtc.Ticks - _tMinTicks) / _tRange * _plotWidth;
      if (x < _plotLeft || x > _plotLeft + _plotWidth) return;

      DrawTimeTagAt(canvas, x, crosshairUtc);
   }

   private void DrawCrosshairPriceTag(SKCanvas canvas)
   {
      if (!_hasPlot) return;
      if (_crosshairY is not double y) return;
      if (y < _plotTop || y > _plotTop + _plotHeight) return;

      double pRange = _pMax - _pMin;
      if (pRange <= 0 || _plotHeight <= 0) return;
      double price = _pMax - (y - _plotTop) / _plotHeight * pRange;
      DrawPriceTagAt(canvas, y, price);
   }

   private void DrawTimeTagAt(SKCanvas canvas, double cx, DateTime time, bool feedListCrosshair = false)
   {
      string text = time.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
      using var tagFont = new SKFont(AxisTypeface, (float)TimeLabelFontSize);
      SKFontMetrics metrics = tagFont.Metrics;
      double textHeight = metrics.Descent - metrics.Ascent;
      float textWidth = tagFont.MeasureText(text);

      double width = textWidth + 8;
      double height = textHeight;
      double left = cx - width / 2;
      const double floorEdgeAesthetic = 1;
      // The time tag sits in the time-label strip below the plot, raised 1 px.
      double top = _plotTop + _plotHeight + TimeLabelGap - floorEdgeAesthetic;
      // Tags are clamped to the plot width, so a crosshair near either edge keeps its tag fully
      // visible.
      if (left < _plotLeft) left = _plotLeft;
      if (left + width > _plotLeft + _plotWidth) left = _plotLeft + _plotWidth - width;

      var rect = new SKRect((float)left, (float)top, (float)(left + width), (float)(top + height));
      canvas.DrawRect(rect, _crosshairTagFillPaint);
      if (feedListCrosshair)
         canvas.DrawRect(rect, _feedListTagBorderPaint);
      float baselineY = (float)(top - metrics.Ascent);
      canvas.DrawText(text, (float)(left + 4), baselineY, tagFont, _whiteTextPaint);
   }

   private void DrawPriceTagAt(SKCanvas canvas, double cy, double price, bool feedListCrosshair = false)
   {
      string priceText = price.ToString("0.####", CultureInfo.InvariantCulture);

      using var tagFont = new SKFont(AxisTypeface, (float)TimeLabelFontSize);
      SKFontMetrics metrics = tagFont.Metrics;
      double textHeight = metrics.Descent - metrics.Ascent;
      float textWidth = tagFont.MeasureText(priceText);

      double left = _plotLeft + _plotWidth + LastPriceTagGap;
      var rect = new SKRect((float)left, (float)(cy - textHeight / 2), (float)(left + textWidth + 8), (float)(cy + textHeight / 2));

      canvas.DrawRect(rect, _crosshairTagFillPaint);
      if (feedListCrosshair)
         canvas.DrawRect(rect, _feedListTagBorderPaint);
      float baselineY = (float)(rect.Top - metrics.Ascent);
      canvas.DrawText(priceText, (float)(rect.Left + 4), baselineY, tagFont, _whiteTextPaint);
   }

   /// <summary>
   /// Returns the event whose feed-list row is highlighted, looking first among the
   /// rendered markers in <see cref="_eventHits"/>.
   /// </summary>
   private BidAskChartEvent? FindListHighlightedEvent()
   {
      for (int i = 0; i < _eventHits.Count; i++)
      {
         if (_eventHits[i].evt.FeedItem?.IsHighlighted == true) return _eventHits[i].evt;
      }

      // With event markers off, _eventHits is empty, so fall back to scanning the live
      // Events collection for the highlighted row's Price + Time.
      if (EventDisplay != ChartEventDisplay.None) return null;
      if (Events == null) return null;
      foreach (var o in Events)
      {
         if (o is BidAskChartEvent evt && evt.FeedItem?.IsHighlighted == true) return evt;
      }
      return null;
   }

   private void DrawEventHaloIfAny(SKCanvas canvas)
   {
      var mode = EventDisplay;
      if (mode == ChartEventDisplay.None) return;
      double pRange = _pMax - _pMin;
      if (pRange <= 0) return;

      // Hovered events take priority. Otherwise only the first highlighted marker gets a halo.
      if (_hoveredEvents.Count > 0)
      {
         for (int i = 0; i < _hoveredEvents.Count; i++)
            DrawHalo(canvas, _hoveredEvents[i], mode, pRange);
         return;
      }

      for (int i = 0; i < _eventHits.Count; i++)
      {
         if (_eventHits[i].evt.FeedItem?.IsHighlighted == true)
         {
            DrawHalo(canvas, _eventHits[i].evt, mode, pRange);
            return;
         }
      }
   }

   private void DrawHalo(SKCanvas canvas, BidAskChartEvent target, ChartEventDisplay mode, double pRange)
   {
      if (target.Price <= 0) return;
      double x = _plotLeft + (target.Time.Ticks - _tMinTicks) / _tRange * _plotWidth;
      double y = _plotTop + (_pMax - target.Price) / pRange * _plotHeight;

      bool isIcons = mode == ChartEventDisplay.Icons;

      // Strength-scaled markers grow by a fixed stretch factor when hovered
      // (1.35× for icons, 1.4× for dots); standard markers use fixed hover sizes.
      bool strengthCapped = IsAbsorption(target.Type) && target.Strength > 0;
      // For example, strength 50 gives a 25.65 px halo icon and a 7.7 px halo dot.
      double haloSize = strengthCapped
         ? ScaleIconSize(target.Strength) * 1.35
         : EventIconHoverSize;
      double haloDotR = strengthCapped
         ? ScaleDotRadius(target.Strength) * 1.4
         : 5;
      // The halo disc is drawn first so the enlarged marker sits on top of it.
      double haloClearance = isIcons ? haloSize * 0.75 : Math.Max(7, haloDotR * 1.4);

      // Halo color tracks the event's intention direction.
      _solidPaint.Color = GetHaloColor(target.FeedItem?.Intention ?? IntentionDirection.Neutral);
      canvas.DrawCircle((float)x, (float)y, (float)haloClearance, _solidPaint);

      var bitmap = isIcons ? SkiaFeedEventIcons.Get(target.Type) : null;
      if (bitmap != null)
      {
         var dest = new SKRect(
            (float)(x - haloSize / 2), (float)(y - haloSize / 2),
            (float)(x + haloSize / 2), (float)(y + haloSize / 2));
         canvas.DrawBitmap(bitmap, dest);
      }
      else
      {
         _solidPaint.Color = (target.FeedItem?.Intention ?? IntentionDirection.Neutral) switch
         {
            IntentionDirection.Bullish => BidColor,
            IntentionDirection.Bearish => AskColor,
            _ => GoldColor,
         };
         canvas.DrawCircle((float)x, (float)y, (float)haloDotR, _solidPaint);
         canvas.DrawCircle((float)x, (float)y, (float)haloDotR, _outlinePaint);
      }
   }

   // ---- Mouse behaviour -------------------------------------------------------------

   /// <summary>
   /// Wheel over the price axis zooms price around the cursor (switching to FreeZoom);
   /// anywhere else it zooms the time window.
   /// </summary>
   protected override void OnMouseWheel(MouseWheelEventArgs e)
   {
      base.OnMouseWheel(e);
      if (e.Delta == 0) return;

      double width = ActualWidth;
      double height = ActualHeight;
      if (width <= 4 || height <= 4) return;

      double plotTop = PlotTopPad;
      double plotRight = width - PlotRightPad;
      double plotHeight = height - PlotBottomPad - plotTop;
      var pos = e.GetPosition(this);

      // Wheel up gives a factor below 1, which narrows the range. For example, a 3 min window
      // becomes about 156.5 s.
      double factor = e.Delta > 0 ? 1 / ZoomStep : ZoomStep;
      // Anything to the right of the plot is the price gutter. The same split is used by
      // GetZoomCursor and drag start.
      if (pos.X > plotRight)
      {
         SwitchToFreeZoom();
         ZoomYAxis(pos.Y, plotTop, plotHeight, factor);
      }
      else ZoomXAxis(factor);

      ScheduleFullRender();
      e.Handled = true;
   }

   private void ZoomYAxis(double mouseY, double plotTop, double plotHeight, double factor)
   {
      if (plotHeight <= 0) return;

      double pMin, pMax;
      if (_manualPriceMin != null && _manualPriceMax != null && _manualPriceMax.Value > _manualPriceMin.Value)
      {
         pMin = _manualPriceMin.Value;
         pMax = _manualPriceMax.Value;
      }
      else
      {
         DateTime end = ManualXEnd ?? DateTime.Now;
         DateTime start = end - WindowDuration;
         var samples = CollectSamples(start, end);
         var eventsForPrice = CollectEvents(start, end);
         var tradesForPrice = CollectTrades(start, end);
         var tradeBucketsForPrice = CollectTradeBuckets(start, end);
         ComputePriceBounds(samples, eventsForPrice, tradesForPrice, tradeBucketsForPrice, out pMin, out pMax);
         MaybeApplyStableDisplayedY(ref pMin, ref pMax);
      }

      // The cursor price stays fixed while both ends scale around it. A click in the middle of the
      // range zooms symmetrically.
      double cursorFrac = (mouseY - plotTop) / plotHeight;
      if (cursorFrac < 0) cursorFrac = 0;
      if (cursorFrac > 1) cursorFrac = 1;

      double cursorPrice = pMax - (pMax - pMin) * cursorFrac;
      double newMin = cursorPrice - (cursorPrice - pMin) * factor;
      double newMax = cursorPrice + (pMax - cursorPrice) * factor;
      // A collapse below 1e-9 is ignored, so the manual range always keeps max > min.
      if (newMax - newMin < 1e-9) return;

      _manualPriceMin = newMin;
      _manualPriceMax = newMax;
   }

   private void ZoomXAxis(double factor)
   {
      // Smooth x-axis scaling (1.15× per wheel notch), clamped to the allowed window range.
      double newSeconds = WindowDuration.TotalSeconds * factor;
      if (newSeconds < MinWindowSeconds) newSeconds = MinWindowSeconds;
      if (newSeconds > MaxWindowSeconds) newSeconds = MaxWindowSeconds;
      WindowDuration = TimeSpan.FromSeconds(newSeconds);
   }

   private void SwitchToFreeZoom()
   {
      if (YZoomMode == ChartYZoomMode.FreeZoom) return;

      // The range currently on screen becomes the manual range before the switch, so the chart
      // does not jump.
      if (_manualPriceMin == null || _manualPriceMax == null || _manualPriceMax.Value <= _manualPriceMin.Value)
      {
         DateTime end = ManualXEnd ?? DateTime.Now;
         DateTime start = end - WindowDuration;
         var samples = CollectSamples(start, end);
         var eventsForPrice = CollectEvents(start, end);
         var tradesForPrice = CollectTrades(start, end);
         var tradeBucketsForPrice = CollectTradeBuckets(start, end);
         switch (YZoomMode)
         {
            case ChartYZoomMode.BidAsk:
               ComputeBidAskTightBounds(samples, out double tightMin, out double tightMax);
               _manualPriceMin = tightMin;
               _manualPriceMax = tightMax;
               break;
            case ChartYZoomMode.BidAskEvents:
               ComputeBidAskEventsAutoBounds(samples, eventsForPrice, tradesForPrice, tradeBucketsForPrice, out double autoMin, out double autoMax);
               _manualPriceMin = autoMin;
               _manualPriceMax = autoMax;
               break;
         }
      }
      // Setting the mode runs OnYZoomModeChanged, which keeps the manual range because the new
      // mode is FreeZoom.
      YZoomMode = ChartYZoomMode.FreeZoom;
   }

   protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
   {
      base.OnMouseLeftButtonDown(e);

      if (ActualWidth <= 4 || ActualHeight <= 4) return;

      // Double-click resets everything: manual price and time, zoom mode, soft Y and cached
      // heatmap.
      if (e.ClickCount >= 2)
      {
         _manualPriceMin = null;
         _manualPriceMax = null;
         ManualXEnd = null;
         YZoomMode = ChartYZoomMode.BidAsk;
         ResetStableDisplayedY();
         // Reset is the one moment the captured layer intentionally drops — force a
         // full rebake on the next paint so the new bounds/window are sampled cleanly.
         InvalidateHeatmapLayerCache();
         ScheduleFullRender();
         e.Handled = true;
         return;
      }

      var pos = e.GetPosition(this);
      _dragStart = pos;

      _dragOnYGutter = pos.X > ActualWidth - PlotRightPad;
      // A drag on the price-axis gutter switches to FreeZoom.
      if (_dragOnYGutter) SwitchToFreeZoom();

      // Stop showing the crosshair the moment the user starts dragging.
      ClearCrosshair();

      // Pan deltas are applied to the range at the moment of the press, so repeated moves do not
      // accumulate rounding.
      _dragStartXEnd = ManualXEnd ?? DateTime.Now;
      var samplesForLock = CollectSamples(_dragStartXEnd - WindowDuration, _dragStartXEnd);
      var eventsForLock = CollectEvents(_dragStartXEnd - WindowDuration, _dragStartXEnd);
      var tradesForLock = CollectTrades(_dragStartXEnd - WindowDuration, _dragStartXEnd);
      var tradeBucketsForLock = CollectTradeBuckets(_dragStartXEnd - WindowDuration, _dragStartXEnd);
      ComputePriceBounds(samplesForLock, eventsForLock, tradesForLock, tradeBucketsForLock, out double pMin, out double pMax);
      MaybeApplyStableDisplayedY(ref pMin, ref pMax);
      _dragStartPMin = pMin;
      _dragStartPMax = pMax;

      Cursor = Cursors.SizeAll;
      CaptureMouse();
      e.Handled = true;
   }

   protected override void OnMouseMove(MouseEventArgs e)
   {
      base.OnMouseMove(e);

      var pos = e.GetPosition(this);
      if (_dragStart == null)
      {
         UpdateHover(pos);
         UpdateCrosshair(pos);
         if (_hoveredEvents.Count == 0)
            Cursor = GetZoomCursor(pos, ActualWidth);
         return;
      }

      // Drag mode owns the cursor for its whole duration; any in-flight hover halo
      // and tooltip would just paint over the user's pan/zoom gesture, so clear them
      // before applying the drag delta.
      SetHoveredEvent(null, null);
      ClearCrosshair();

      // Match the same surface metrics the base render uses.
      double width = ActualWidth;
      // This is the plot height, derived from the same padding as the base render.
      double height = ActualHeight - PlotTopPad - PlotBottomPad;

      double plotWidth = _hasPlot && _plotWidth > 0 ? _plotWidth : (width - PlotLeftPad - PlotRightPad);
      if (plotWidth <= 2 || height <= 2) return;

      double deltaPixelX = pos.X - _dragStart.Value.X;
      double deltaPixelY = pos.Y - _dragStart.Value.Y;

      // Plot drags move the price range only in FreeZoom; otherwise they move time alone.
      if (_dragOnYGutter || YZoomMode == ChartYZoomMode.FreeZoom) PanY(deltaPixelY, height);
      if (!_dragOnYGutter) PanX(deltaPixelX, plotWidth);

      ScheduleFullRender();
   }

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

   private void PanY(double dy, double plotHeight)
   {
      double rangeAtDownPress = _dragStartPMax - _dragStartPMin;
      if (rangeAtDownPress <= 0) return;

      // Dragging down raises both bounds by the same price, so the content follows the pointer.
      double deltaPrice = (dy / plotHeight) * rangeAtDownPress;
      _manualPriceMin = _dragStartPMin + deltaPrice;
      _manualPriceMax = _dragStartPMax + deltaPrice;
   }

   private void PanX(double dx, double plotWidth)
   {
      double secondsPerPixel = WindowDuration.TotalSeconds / plotWidth;
      double deltaSeconds = dx * secondsPerPixel;
      DateTime newEnd = _dragStartXEnd - TimeSpan.FromSeconds(deltaSeconds);
      // An end at or past now goes back to live mode (null) instead of pinning a future time.
      ManualXEnd = newEnd < DateTime.Now ? (DateTime?)newEnd : null;
   }

   private void UpdateHover(Point pos)
   {
      List<BidAskChartEvent>? matched = null;
      // The walk is in reverse, so the topmost marker comes first in the hover set and tooltip.
      for (int i = _eventHits.Count - 1; i >= 0; i--)
      {
         var hit = _eventHits[i];
         if (hit.rect.Contains(pos))
         {
            matched ??= new List<BidAskChartEvent>(2);
            matched.Add(_eventHits[i].evt);
         }
      }
      SetHoveredEvents(matched, pos);
   }

   private void SetHoveredEvent(BidAskChartEvent? evt, Point? pos)
   {
      if (evt == null)
      {
         SetHoveredEvents(null, pos);
         return;
      }

      SetHoveredEvents(new[] { evt }, pos);
   }

   private void SetHoveredEvents(IReadOnlyList<BidAskChartEvent>? evts, Point? pos)
   {
      // Cheap equality check — only act when the hovered set actually changed
      // (compared element by element, so stacked feed items are handled too).
      if (SameHoverSet(evts))
      {
         // Same set; refresh tooltip position only (the user is wiggling the cursor
         // inside the same icon) without rebuilding everything.
         if (_hoveredEvents.Count > 0 && pos is Point p) UpdateTooltipPosition(p);
         return;
      }

      // Clear highlight flag on every previously highlighted item.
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
         ShowTooltip(_hoveredEvents, pos ?? new Point(0, 0));
         Cursor = Cursors.Hand;
      }
      else
      {
         HideTooltip();
         // During a drag the cursor stays as the drag cursor.
         if (_dragStart == null) Cursor = pos is Point p ? GetZoomCursor(p, ActualWidth) : Cursors.Arrow;
      }

      Invalidate();
   }

   /// <summary>
   /// Cursor for hover states: price-axis strip → vertical-resize (price zoom);
   /// main plot → horizontal-resize (time zoom). Matches the wheel-zoom mapping in
   /// <see cref="OnMouseWheel"/>.
   /// </summary>
   private static Cursor GetZoomCursor(Point pos, double width)
   {
      if (width <= 4) return Cursors.Arrow;
      double yAxisLeft = width - PlotRightPad;
      if (pos.X > yAxisLeft) return Cursors.SizeNS;
      return Cursors.SizeWE;
   }

   private bool SameHoverSet(IReadOnlyList<BidAskChartEvent>? evts)
   {
      int currentCount = _hoveredEvents.Count;
      int incomingCount = evts?.Count ?? 0;
      if (currentCount != incomingCount) return false;
      if (currentCount == 0) return true;
      for (int i = 0; i < currentCount; i++)
         if (!ReferenceEquals(_hoveredEvents[i], evts![i])) return false;
      return true;
   }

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
         Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(42, 42, 42)),
         BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(85, 85, 85)),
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

   private void ShowTooltip(IReadOnlyList<BidAskChartEvent> events, Point pos)
   {
      EnsureTooltip();
      _eventTooltipText.Inlines.Clear();

      var grayBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0x90, 0x90, 0x90));
      int count = Math.Min(events.Count, MaxTooltipEvents);
      for (int i = 0; i < count; i++)
      {
         if (i > 0)
         {
            _eventTooltipText.Inlines.Add(new LineBreak());
            _eventTooltipText.Inlines.Add(new Run { Text = "─────", Foreground = grayBrush });
            _eventTooltipText.Inlines.Add(new LineBreak());
         }

         var evt = events[i];
         _eventTooltipText.Inlines.Add(new Run { Text = GetEventTypeLabel(evt.Type), FontWeight = FontWeights.SemiBold });
         _eventTooltipText.Inlines.Add(new LineBreak());
         _eventTooltipText.Inlines.Add(new Run { Text = GetSideLabel(evt.Side) + "  @  " + evt.Price.ToString("0.####", CultureInfo.InvariantCulture) });
         _eventTooltipText.Inlines.Add(new LineBreak());
         _eventTooltipText.Inlines.Add(new Run { Text = evt.Time.ToString("HH:mm:ss"), Foreground = grayBrush });
      }
      if (events.Count > MaxTooltipEvents)
      {
         _eventTooltipText.Inlines.Add(new LineBreak());
         _eventTooltipText.Inlines.Add(new Run { Text = "... too many events at this price", Foreground = grayBrush });
      }

      UpdateTooltipPosition(pos);
      _eventTooltipPopup!.IsOpen = true;
   }

   private void UpdateTooltipPosition(Point pos)
   {
      if (_eventTooltipPopup == null) return;
      var border = _eventTooltipPopup.Child as Border;
      if (border == null) return;
      border.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
      double tooltipWidth = Math.Max(80, border.DesiredSize.Width);
      double tooltipHeight = Math.Max(32, border.DesiredSize.Height);
      const double cursorClearance = CursorReadoutClearance;

      double leftSideX = pos.X - cursorClearance - tooltipWidth;
      double rightSideX = pos.X + cursorClearance;
      // The tooltip prefers the left of the cursor and falls back to the right. It is then clamped
      // to the control width.
      double x = leftSideX >= 0 ? leftSideX : rightSideX;
      if (x + tooltipWidth > ActualWidth)
         x = Math.Max(0, ActualWidth - tooltipWidth);

      double belowY = pos.Y + cursorClearance;
      double aboveY = pos.Y - tooltipHeight - cursorClearance;
      double y = belowY + tooltipHeight <= ActualHeight - 2 ? belowY : Math.Max(2, aboveY);

      // If the placed box would still cover the pointer, the tooltip is hidden instead.
      if (ReadoutContainsCursor(new Rect(x, y, tooltipWidth, tooltipHeight), pos))
      {
         _eventTooltipSuppressed = true;
         _eventTooltipPopup.IsOpen = false;
         return;
      }

      _eventTooltipSuppressed = false;
      _eventTooltipPopup.HorizontalOffset = x;
      _eventTooltipPopup.VerticalOffset = y;
   }

   private void HideTooltip()
   {
      if (_eventTooltipPopup != null) _eventTooltipPopup.IsOpen = false;
   }

   private void UpdateCrosshair(Point pos)
   {
      if (!_hasPlot || pos.X < _plotLeft || pos.X > _plotLeft + _plotWidth
         || pos.Y < _plotTop || pos.Y > _plotTop + _plotHeight
         || _tRange <= 0 || _plotWidth <= 0)
      {
         ClearCrosshair();
         return;
      }

      // The cursor time is clamped to the window ends, so the readout never shows a time outside
      // the plotted range.
      double ticks = _tMinTicks + (pos.X - _plotLeft) / _plotWidth * _tRange;
      double windowEnd = _tMinTicks + _tRange;
      if (ticks < _tMinTicks) ticks = _tMinTicks;
      if (ticks > windowEnd) ticks = windowEnd;
      // Mapped back to ticks; truncation loses at most one tick.
      var cursorTime = new DateTime((long)ticks);

      var sample = FindNearestSample(cursorTime);
      var intention = FindNearestIntention(cursorTime);

      _crosshairY = pos.Y;

      // Snap the time line onto the closest sample's exact wall time so the vertical
      // line passes through any feed-list event sitting on that sample.
      DateTime snappedTime = sample?.Time ?? cursorTime;
      // The flag keeps OnCrosshairTimeChanged from clearing the hair this method just set.
      _isSettingCrosshairLocally = true;
      try { CrosshairTime = snappedTime; }
      finally { _isSettingCrosshairLocally = false; }

      // Resolve the snapped time back to a pixel x so the tooltip anchors next to the
      // vertical line rather than next to the cursor.
      double xAtSnap = _plotLeft + (snappedTime.Ticks - _tMinTicks) / _tRange * _plotWidth;

      UpdateCrosshairTooltip(pos, xAtSnap, sample, intention, cursorTime);
      Invalidate();
   }

   private void ClearCrosshair()
   {
      // Returns early when nothing is shown, to avoid an invalidate on every mouse move outside
      // the plot.
      if (CrosshairTime == null && _crosshairY == null && (_crosshairPopup == null || !_crosshairPopup.IsOpen)) return;
      _isSettingCrosshairLocally = true;
      try { CrosshairTime = null; }
      finally { _isSettingCrosshairLocally = false; }
      _crosshairY = null;
      if (_crosshairPopup != null) _crosshairPopup.IsOpen = false;
      Invalidate();
   }

   /// <summary>
   /// Binary search the rendered (windowed) sample list for the sample nearest the supplied
   /// wall time. The source list is sorted by construction in <see cref="CollectSamples"/>,
   /// so a lower-bound + neighbour-pick is sufficient. Uses the cached
   /// <see cref="_lastRenderedSamples"/> snapshot rather than re-filtering Points every
   /// mouse-move.
   /// </summary>
   private BidAskChartPoint? FindNearestSample(DateTime t)
   {
      var list = _lastRenderedSamples;
      if (list == null || list.Count == 0) return null;

      int lo = 0;
      int hi = list.Count - 1;
      while (lo < hi)
      {
         int mid = (lo + hi) >> 1;
         if (list[mid].Time < t) lo = mid + 1;
         else hi = mid;
      }
      // lo is the first index whose Time >= t; the closest sample is either lo or lo-1.
      int best = lo;
      if (best > 0)
      {
         var prev = list[best - 1];
         var curr = list[best];
         // Equal distances go to the later sample.
         if ((t - prev.Time).Duration() < (curr.Time - t).Duration()) best--;
      }
      return list[best];
   }

   private IntentionPoint? FindNearestIntention(DateTime t)
   {
      // IntentionPoints is scanned linearly on each crosshair move; the nearest point wins, and
      // equal distances keep the first one.
      if (IntentionPoints == null) return null;

      IntentionPoint? best = null;
      long bestDist = long.MaxValue;
      foreach (var o in IntentionPoints)
      {
         if (o is IntentionPoint p)
         {
            long d = Math.Abs(p.Time.Ticks - t.Ticks);
            if (d < bestDist) { bestDist = d; best = p; }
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
         Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(232, 38, 38, 38)),
         BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(85, 85, 85)),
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

   private void UpdateCrosshairTooltip(Point pos, double xLine, BidAskChartPoint? sample, IntentionPoint? intention, DateTime cursorTime)
   {
      EnsureCrosshairTooltip();

      var grayBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0x90, 0x90, 0x90));
      var bidBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0x33, 0xC7, 0x55));
      var askBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0xE0, 0x5A, 0x3E));

      DateTime headerTime = sample?.Time ?? cursorTime;
      _crosshairText.Inlines.Clear();
      _crosshairText.Inlines.Add(new Run
      {
         Text = headerTime.ToString("HH:mm:ss", CultureInfo.InvariantCulture),
         Foreground = grayBrush
      });

      if (sample is BidAskChartPoint s)
      {
         _crosshairText.Inlines.Add(new LineBreak());
         _crosshairText.Inlines.Add(new Run { Text = "Bid ", Foreground = bidBrush });
         _crosshairText.Inlines.Add(new Run { Text = s.Bid > 0 ? s.Bid.ToString("0.####", CultureInfo.InvariantCulture) : "—", FontWeight = FontWeights.SemiBold });
         _crosshairText.Inlines.Add(new Run { Text = "   " });
         _crosshairText.Inlines.Add(new Run { Text = "Ask ", Foreground = askBrush });
         _crosshairText.Inlines.Add(new Run { Text = s.Ask > 0 ? s.Ask.ToString("0.####", CultureInfo.InvariantCulture) : "—", FontWeight = FontWeights.SemiBold });
      }

      if (intention is IntentionPoint p)
      {
         _crosshairText.Inlines.Add(new LineBreak());
         _crosshairText.Inlines.Add(new Run { Text = "Intent ", Foreground = grayBrush });
         var valueBrush = p.Value >= 0 ? bidBrush : askBrush;
         _crosshairText.Inlines.Add(new Run { Text = (p.Value >= 0 ? "+" : "") + p.Value.ToString("0", CultureInfo.InvariantCulture), Foreground = valueBrush, FontWeight = FontWeights.SemiBold });
         _crosshairText.Inlines.Add(new Run { Text = "  conf " + (p.Confidence * 100.0).ToString("0", CultureInfo.InvariantCulture) + "%", Foreground = grayBrush });
      }

      if (_crosshairPopup!.Child is not Border tooltipBorder) return;
      // Measure first so the flip logic has the real popup size. The popup sits beside the
      // vertical line (flipping to its left near the right edge) and above the cursor when
      // there is room, otherwise below it.
      tooltipBorder.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
      double tooltipWidth = Math.Max(100, tooltipBorder.DesiredSize.Width);
      double tooltipHeight = Math.Max(40, tooltipBorder.DesiredSize.Height);

      const double cursorClearance = CursorReadoutClearance;
      const double lineGap = 10;
      const double plotEdgePad = 2;

      double xRight = xLine + lineGap;
      // The popup flips to the left of the line when it would overflow the right edge. It is then
      // clamped at 0.
      if (xRight + tooltipWidth > ActualWidth)
         xRight = xLine - lineGap - tooltipWidth;
      if (xRight < 0) xRight = 0;

      double yAbove = pos.Y - tooltipHeight - cursorClearance;
      double yBelow = pos.Y + cursorClearance;
      // Above the cursor is preferred; below is used when above would cross the top edge, clamped
      // to the control height.
      double yTop = yAbove >= plotEdgePad ? yAbove : Math.Min(yBelow, ActualHeight - tooltipHeight - plotEdgePad);

      if (ReadoutContainsCursor(new Rect(xRight, yTop, tooltipWidth, tooltipHeight), pos))
      {
         _crosshairPopupSuppressed = true;
         _crosshairPopup.IsOpen = false;
         return;
      }

      _crosshairPopupSuppressed = false;
      _crosshairPopup.HorizontalOffset = xRight;
      _crosshairPopup.VerticalOffset = yTop;
      _crosshairPopup.IsOpen = true;
   }

   private static bool ReadoutRectHitsCursorBox(Rect readout, Point cursor)
   {
      var cursorHit = new Rect(
         cursor.X - CursorReadoutClearance,
         cursor.Y - CursorReadoutClearance,
         CursorReadoutClearance * 2,
         CursorReadoutClearance * 2);
      return readout.IntersectsWith(cursorHit);
   }

   /// <summary>Expanded cursor rect so the readout never overlaps the visible pointer.</summary>
   private static bool ReadoutContainsCursor(Rect readout, Point cursor)
   {
      const double edge = 2;
      // Inside the readout plus a 2 px margin counts as covering the pointer.
      return cursor.X > readout.X - edge
         && cursor.X < readout.Right + edge
         && cursor.Y > readout.Y - edge
         && cursor.Y < readout.Bottom + edge;
   }

   private void PickReadoutCornerAvoidingCursor(Point cursor, double w, double h, out double ox, out double oy)
   {
      const double minX = 0;
      const double minY = 0;
      double maxX = ActualWidth;
      double maxY = ActualHeight;

      var candidates = new[]
      {
         (cursor.X + CursorReadoutClearance, cursor.Y - h - CursorReadoutClearance),
         (cursor.X - w - CursorReadoutClearance, cursor.Y - h - CursorReadoutClearance),
         (cursor.X + CursorReadoutClearance, cursor.Y + CursorReadoutClearance),
         (cursor.X - w - CursorReadoutClearance, cursor.Y + CursorReadoutClearance),
         (cursor.X - w / 2, cursor.Y - h - CursorReadoutClearance),
         (cursor.X - w / 2, cursor.Y + CursorReadoutClearance),
      };

      foreach (var (cx, cy) in candidates)
      {
         double px = cx;
         double py = cy;
         ClampReadoutToControl(ref px, ref py, w, h, minX, minY, maxX, maxY);
         var r = new Rect(px, py, w, h);
         if (!ReadoutRectHitsCursorBox(r, cursor))
         {
            ox = px;
            oy = py;
            return;
         }
      }

      // If every candidate touches the cursor box, the readout goes below and right of the cursor,
      // clamped to the control.
      ox = Math.Min(maxX - w, cursor.X + CursorReadoutClearance);
      oy = Math.Min(maxY - h, cursor.Y + CursorReadoutClearance);
      ClampReadoutToControl(ref ox, ref oy, w, h, minX, minY, maxX, maxY);
   }

   private static void ClampReadoutToControl(ref double x, ref double y, double w, double h, double minX, double minY, double maxX, double maxY)
   {
      if (x < minX) x = minX;
      if (y < minY) y = minY;
      // If the readout is wider than the control, it is pinned to minX.
      if (x + w > maxX) x = Math.Max(minX, maxX - w);
      if (y + h > maxY) y = Math.Max(minY, maxY - h);
   }

   private static string GetEventTypeLabel(FeedEventType t)
   {
      // The Description attribute is used when present; otherwise the enum name is shown.
      var field = typeof(FeedEventType).GetField(t.ToString());
      var attr = field?.GetCustomAttribute<System.ComponentModel.DescriptionAttribute>();
      return attr?.Description ?? t.ToString();
   }

   private static string GetSideLabel(BookSide s) => s switch
   {
      BookSide.Bid => "Bid",
      BookSide.Ask => "Ask",
      _ => "Book"
   };

   /// <summary>
   /// Per-column accumulator for DrawPriceLine. HasData separates an empty column from one whose Y
   /// is 0.
   /// </summary>
   private struct PriceColAcc
   {
      public bool HasData;
      public float MinY;
      public float MaxY;
      public float FirstY;
      public float LastY;
   }

   /// <summary>
   /// Per-cell trade accumulator. SizeSum and WeightedYSum give the barycentre, and the five side
   /// sizes pick the colour and radius.
   /// </summary>
   private struct TradeBucketAcc
   {
      public long SizeSum;
      public double WeightedYSum;
      public long SizeAbove;
      public long SizeAtAsk;
      public long SizeInside;
      public long SizeAtBid;
      public long SizeBelow;
   }
}
