/*
 * Draws a live order-book depth chart for one symbol with SkiaSharp inside a WPF element. Setting
 * Symbol rebuilds two Rx subscriptions: sampled level-1 updates set CenterPrice from the last
 * trade, and sampled level-2 updates set L2Data. Each change calls RequestRender, which marks a
 * cached SKPicture dirty. OnPrepareFrame then re-records it through PaintBase, which aggregates
 * the book, fixes the price window and stores the plot geometry and visible series. OnPaintSurface
 * replays that picture and draws the mouse overlay on top from the stored snapshot. Axes, hover
 * and wheel zoom are active only in full view, which is chosen from the element size with
 * hysteresis.
 */
using BaseUtils.Interfaces;
using BaseUtils.Markets;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using caltaVan.Core.Utils;
using caltaVan.UI.MicrostructureFeed.Skia;
using SkiaSharp;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Interfaces;

namespace caltaVan.UI.MarketDepth
{
    public class MarketDepthChart : SkiaCanvasElement
    {
        /// <summary>
        /// Full view turns on once the element reaches 280x160 DIP. It turns off only when the size
        /// drops below 256x136 (each minimum less the 24 DIP hysteresis), so a size that sits near
        /// the limit does not flip modes on every resize.
        /// </summary>
        public const double FullViewMinWidth = 280.0;
        public const double FullViewMinHeight = 160.0;
        public const double FullViewHysteresis = 24.0;
        /// <summary>
        /// In full view the margins make room for the size labels on the left, the skew tag on the
        /// right and the price labels under the baseline. Simple view uses a uniform 4 DIP border.
        /// </summary>
        private const float FullMarginLeft = 52f;
        private const float FullMarginRight = 40f;
        private const float FullMarginTop = 12f;
        private const float FullMarginBottom = 24f;
        private const float SimpleMargin = 4f;
        private const float BarWidth = 4f;
        private const float PipHeight = 4f;
        private const int MaxLabelsPerSide = 2;
        private const int GridLineCount = 5;
        private const float AxisFontSize = 9f;
        private const float CenterPriceFontSize = 10f;
        private const float HoverFontSize = 10f;
        private const float PopupTitleFontSize = 11f;
        private const float PointSize = 10f;
        private const float PopupOffset = 14f;
        /// <summary>
        /// The half span is in price units around the center price. The default 2.0 shows center±2,
        /// and the wheel keeps it within 0.1..20.
        /// </summary>
        private const double MinPriceHalfSpan = 0.1;
        private const double MaxPriceHalfSpan = 20.0;
        private const double DefaultPriceHalfSpan = 2.0;
        /// <summary>
        /// Cap on the number of aggregated levels per side that are plotted after the price-range
        /// filter.
        /// </summary>
        private const int MaxLevelsInView = 200;
        private const double ZoomFactor = 1.15;
        /// <summary>
        /// Used only to express the hover popup's distance from center in ticks. A 0.30 difference
        /// counts as 30 ticks whatever the symbol's real increment.
        /// </summary>
        private const double DefaultTickSize = 0.01;
        /// <summary>
        /// Sampling intervals for the two feeds. Sample forwards at most the latest value per
        /// interval, which bounds how often the picture is rebuilt.
        /// </summary>
        public static readonly TimeSpan L2RefreshInterval = TimeSpan.FromMilliseconds(300.0);
        public static readonly TimeSpan L1RefreshInterval = TimeSpan.FromMilliseconds(500.0);
        /// <summary>
        /// The callback resets the price window only when the book becomes null. Ordinary book
        /// updates keep the current window.
        /// </summary>
        public static readonly DependencyProperty L2DataProperty = DependencyProperty.Register(
            "L2Data", typeof(ILevel2Data), typeof(MarketDepthChart), new PropertyMetadata(null, OnL2DataChanged));
        public static readonly DependencyProperty CenterPriceProperty = DependencyProperty.Register(
            "CenterPrice", typeof(decimal?), typeof(MarketDepthChart), new PropertyMetadata(null, OnCenterPriceChanged));
        public static readonly DependencyProperty IsCumulativeProperty = DependencyProperty.Register(
            "IsCumulative", typeof(bool), typeof(MarketDepthChart), new PropertyMetadata(false, OnIsCumulativeChanged));
        public static readonly DependencyProperty SymbolProperty = DependencyProperty.Register(
            "Symbol", typeof(string), typeof(MarketDepthChart), new PropertyMetadata(null, OnSymbolChanged));

        private static readonly SKColor BackgroundColor = new SKColor(13, 13, 13);
        private static readonly SKColor BidColor = new SKColor(0, 180, 0);
        private static readonly SKColor AskColor = new SKColor(220, 0, 0);
        private static readonly SKColor BidFillColor = new SKColor(0, 180, 0, 80);
        private static readonly SKColor AskFillColor = new SKColor(220, 0, 0, 80);
        private static readonly SKColor GridColor = new SKColor(255, 255, 255, 80);
        private static readonly SKColor SoftGridColor = new SKColor(255, 255, 255, 45);
        private static readonly SKColor NoDataColor = new SKColor(128, 128, 128);
        private static readonly SKColor AxisTextColor = new SKColor(245, 245, 245);
        private static readonly SKColor CrosshairColor = new SKColor(245, 245, 245);
        private static readonly SKColor HoverLabelBgColor = new SKColor(28, 28, 28, 200);
        private static readonly SKColor PopupSubTextColor = new SKColor(245, 245, 245);
        private static readonly SKColor SkewPositiveColor = new SKColor(124, 252, 0);
        private static readonly SKColor SkewNegativeColor = new SKColor(255, 69, 0);
        /// <summary>
        /// Resolved once when the type is initialised and shared by every chart. The Scheduler
        /// property wraps it at Render priority so that subscription callbacks set the dependency
        /// properties on that dispatcher.
        /// </summary>
        private static readonly Dispatcher ServiceDispatcher = ServicesUtils.ServiceForView<Dispatcher>();

        private static SKTypeface AxisTypeface => SkiaTypography.BaselGroteskBook;
        /// <summary>
        /// A new scheduler instance is created on each access, so each subscription gets its own.
        /// </summary>
        private static ViewDispatcherRxScheduler Scheduler => new ViewDispatcherRxScheduler(ServiceDispatcher, DispatcherPriority.Render);
        private readonly SKPaint _bgPaint = new SKPaint { Style = SKPaintStyle.Fill, Color = BackgroundColor, IsAntialias = false };
        private readonly SKPaint _gridPaint = new SKPaint
        {
            Style = SKPaintStyle.Stroke,
            Color = SoftGridColor,
            StrokeWidth = 1f,
            IsAntialias = false,
            PathEffect = SKPathEffect.CreateDash(new float[] { 4f, 4f }, 0f)
        };
        private readonly SKPaint _axisPaint = new SKPaint { Style = SKPaintStyle.Stroke, Color = GridColor, StrokeWidth = 1f, IsAntialias = false };
        private readonly SKPaint _centerPaint = new SKPaint { Style = SKPaintStyle.Stroke, Color = GridColor, StrokeWidth = 1.5f, IsAntialias = false };
        private readonly SKPaint _bidFillPaint = new SKPaint { Style = SKPaintStyle.Fill, Color = BidFillColor, IsAntialias = true };
        private readonly SKPaint _bidStrokePaint = new SKPaint { Style = SKPaintStyle.Stroke, Color = BidColor, StrokeWidth = 1.5f, IsAntialias = true, StrokeJoin = SKStrokeJoin.Round };
        private readonly SKPaint _askFillPaint = new SKPaint { Style = SKPaintStyle.Fill, Color = AskFillColor, IsAntialias = true };
        private readonly SKPaint _askStrokePaint = new SKPaint { Style = SKPaintStyle.Stroke, Color = AskColor, StrokeWidth = 1.5f, IsAntialias = true, StrokeJoin = SKStrokeJoin.Round };
        private readonly SKPaint _bidBarPaint = new SKPaint { Style = SKPaintStyle.Fill, Color = BidColor, IsAntialias = false };
        private readonly SKPaint _askBarPaint = new SKPaint { Style = SKPaintStyle.Fill, Color = AskColor, IsAntialias = false };
        private readonly SKPaint _noDataPaint = new SKPaint { Color = NoDataColor, IsAntialias = true };
        private readonly SKPaint _axisTextPaint = new SKPaint { Color = AxisTextColor, IsAntialias = true };
        private readonly SKPaint _centerPriceTextPaint = new SKPaint { Color = AxisTextColor, IsAntialias = true };
        private readonly SKPaint _crosshairPaint = new SKPaint
        {
            Style = SKPaintStyle.Stroke,
            Color = CrosshairColor,
            StrokeWidth = 1f,
            IsAntialias = true,
            PathEffect = SKPathEffect.CreateDash(new float[] { 2f, 2f }, 0f)
        };
        private readonly SKPaint _hoverLabelBgPaint = new SKPaint { Style = SKPaintStyle.Fill, Color = HoverLabelBgColor, IsAntialias = false };
        private readonly SKPaint _hoverTextPaint = new SKPaint { Color = SKColors.White, IsAntialias = true };
        private readonly SKPaint _popupSubTextPaint = new SKPaint { Color = PopupSubTextColor, IsAntialias = true };
        private readonly SKPaint _pointStrokePaint = new SKPaint { Style = SKPaintStyle.Stroke, Color = SKColors.White, StrokeWidth = 1f, IsAntialias = true };
        private readonly SKPaint _pointFillPaint = new SKPaint { Style = SKPaintStyle.Fill, IsAntialias = true };
        private readonly SKPaint _skewTextPaint = new SKPaint { IsAntialias = true };
        /// <summary>
        /// Reused across builds and Reset before each use, so every rebuild allocates no new paths.
        /// </summary>
        private readonly SKPath _bidPath = new SKPath();
        private readonly SKPath _askPath = new SKPath();

        /// <summary>
        /// The visible price window in price units. Both the recorded picture and the hover overlay
        /// map x through this window.
        /// </summary>
        private double _priceMin;
        private double _priceMax;
        private bool _hasPriceRange;
        /// <summary>
        /// The center price used for the last window update. The next build slides the window by
        /// the difference between the new center and this value.
        /// </summary>
        private double _centerPriceAtLastRangeUpdate;
        private SKPicture? _picture;

        /// <summary>
        /// Geometry and series captured by the last successful PaintBase. RenderHoverOverlay reads
        /// only these fields, so the overlay always matches the picture it is drawn over. _hasPlot
        /// is false whenever the last build drew no plot.
        /// </summary>
        private bool _isFullView;
        private bool _hasPlot;
        private float _plotLeft;
        private float _plotRight;
        private float _plotTop;
        private float _baselineY;
        private float _plotHeight;
        private float _plotWidth;
        private float _centerX;
        private double _maxSizeRendered;
        private double _lastCenterPriceRendered;
        private bool _lastIsCumulative;
        private double _chartWidthDip;
        private double _chartHeightDip;

        private bool _hasHover;
        private Point _hoverPos;
        private double _priceHalfSpan = DefaultPriceHalfSpan;
        /// <summary>
        /// Both flags start true so that the first frame records a picture and centers the window.
        /// </summary>
        private bool _updatePriceRangeOnNextBuild = true;
        private bool _pictureDirty = true;
        /// <summary>
        /// Snapshot of the visible (price, size) points per side. PaintBase replaces these lists
        /// rather than mutating them.
        /// </summary>
        private List<(double Price, double Size)> _lastBidValues = new List<(double Price, double Size)>();
        private List<(double Price, double Size)> _lastAskValues = new List<(double Price, double Size)>();

        private readonly IMarketDataProvider _marketDataProvider = ServicesUtils.ServiceForView<IMarketDataProvider>();
        private readonly CompositeDisposable _disposables = new CompositeDisposable();

        /// <summary>
        /// The element starts in simple mode, so it neither takes focus nor receives mouse input.
        /// UpdateFullViewMode turns both on.
        /// </summary>
        public MarketDepthChart()
        {
            Focusable = false;
            IsHitTestVisible = false;
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        public ILevel2Data? L2Data
        {
            get => (ILevel2Data?)GetValue(L2DataProperty);
            private set => SetValue(L2DataProperty, value);
        }

        public decimal? CenterPrice
        {
            get => (decimal?)GetValue(CenterPriceProperty);
            private set => SetValue(CenterPriceProperty, value);
        }

        public bool IsCumulative
        {
            get => (bool)GetValue(IsCumulativeProperty);
            set => SetValue(IsCumulativeProperty, value);
        }

        public string? Symbol
        {
            get => (string?)GetValue(SymbolProperty);
            // An off-thread set is queued, so the caller returns before Symbol actually changes.
            set => RunOnDispatcher(() => SetValue(SymbolProperty, value));
        }

        public bool IsFullView => _isFullView;

        /// <summary>
        /// Runs the action inline on the element's thread. Otherwise it posts it with BeginInvoke,
        /// asynchronously and at default priority.
        /// </summary>
        private void RunOnDispatcher(Action action)
        {
            if (Dispatcher.CheckAccess())
            {
                action();
                return;
            }

            Dispatcher.BeginInvoke(action);
        }

        private static void OnL2DataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MarketDepthChart chart)
                chart.RequestRender(updatePriceRange: chart.L2Data == null);
        }

        private static void OnCenterPriceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MarketDepthChart chart)
                chart.RequestRender(updatePriceRange: false);
        }

        private static void OnIsCumulativeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MarketDepthChart chart)
                chart.RequestRender(updatePriceRange: false);
        }

        private static void OnSymbolChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MarketDepthChart chart)
                chart.RunOnDispatcher(chart.OnSymbolChanged);
        }

        /// <summary>
        /// Resets zoom and forgets the window, so the new symbol starts at center±2. It also
        /// disposes the old feeds before subscribing again. With an empty symbol it clears the book
        /// and price instead, and the chart draws its no-data state.
        /// </summary>
        private void OnSymbolChanged()
        {
            _priceHalfSpan = DefaultPriceHalfSpan;
            _hasPriceRange = false;
            ClearHover();
            // Clear disposes the current subscriptions but leaves the CompositeDisposable usable
            // for the next Add, unlike Dispose.
            _disposables.Clear();
            if (string.IsNullOrEmpty(Symbol))
            {
                L2Data = null;
                CenterPrice = null;
                RequestRender(updatePriceRange: true);
                return;
            }
            SubscribeToMarketData();
            RequestRender(updatePriceRange: true);
        }

        /// <summary>
        /// Both feeds are sampled first and then observed on the dispatcher scheduler, so the
        /// L2Data and CenterPrice setters run on the UI thread. The caller must have cleared
        /// _disposables beforehand, or each call adds a second pair of subscriptions.
        /// </summary>
        private void SubscribeToMarketData()
        {
            _disposables.Add(_marketDataProvider.GetLevel1Observable(Symbol)
                .Sample(L1RefreshInterval)
                .ObserveOn(Scheduler)
                .Subscribe(OnL1DataChanged));

            _disposables.Add(_marketDataProvider.GetLevel2Observable(Symbol)
                .Sample(L2RefreshInterval)
                .ObserveOn(Scheduler)
                .Subscribe(l2 =>
                {
                    L2Data = l2;
                    // The provider hands on the symbol's one book object with each update, which
                    // raises no property change after the first, so the update redraws here.
                    RequestRender(updatePriceRange: false);
                }));
        }

        private void OnL1DataChanged(ILevel1DataEx? l1)
        {
            // A missing or non-positive last price becomes null. PaintBase then falls back to the
            // best bid/ask mid as the center.
            CenterPrice = l1 != null && ((IPriceData)l1).Last > 0 ? (decimal?)((IPriceData)l1).Last : null;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Count is zero after OnUnloaded or before the first subscription. Checking it stops a
            // Loaded that follows a Symbol set from subscribing twice.
            if (!string.IsNullOrEmpty(Symbol) && _disposables.Count == 0)
                SubscribeToMarketData();
            RequestRender(updatePriceRange: true);
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Unloading stops both feeds and frees the cached picture. OnLoaded restores the feeds
            // and forces a fresh picture.
            _disposables.Clear();
            ClearHover();
            DisposePicture();
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // Re-evaluates full view for the new size. The rebuild keeps the current window width
            // and only relays out the plot.
            UpdateFullViewMode(sizeInfo.NewSize.Width, sizeInfo.NewSize.Height);
            RequestRender(updatePriceRange: false);
        }

        protected override void OnDpiChangedInvalidateCaches()
        {
            // Marks the picture for re-recording on the next frame after a DPI change.
            _pictureDirty = true;
            DisposePicture();
        }

        /// <summary>
        /// Returns true only when the mode actually changes. For example, a full-view chart at 270
        /// DIP wide stays full (270 ≥ 256), while a simple chart at 270 stays simple (270 &lt;
        /// 280). On a switch to simple mode any hover is cleared, because the element stops
        /// receiving mouse input.
        /// </summary>
        private bool UpdateFullViewMode(double widthDip, double heightDip)
        {
            var nextState = _isFullView
                ? widthDip >= FullViewMinWidth - FullViewHysteresis && heightDip >= FullViewMinHeight - FullViewHysteresis
                : widthDip >= FullViewMinWidth && heightDip >= FullViewMinHeight;
            if (nextState == _isFullView)
                return false;

            _isFullView = nextState;
            IsHitTestVisible = _isFullView;
            Focusable = _isFullView;
            if (!_isFullView)
                ClearHover();
            return true;
        }

        /// <summary>
        /// The range flag is only ever set here and is cleared after a build. A later request with
        /// false therefore never cancels a pending true.
        /// </summary>
        private void RequestRender(bool updatePriceRange)
        {
            if (updatePriceRange)
                _updatePriceRangeOnNextBuild = true;
            _pictureDirty = true;
            Invalidate();
        }

        /// <summary>
        /// Repaints without dirtying the picture, so mouse movement only replays the cached
        /// recording and redraws the overlay.
        /// </summary>
        private void RequestOverlayOnly()
        {
            Invalidate();
        }

        private void DisposePicture()
        {
            _picture?.Dispose();
            _picture = null;
        }

        private void ClearHover()
        {
            // Skips the invalidate when no hover is showing, so repeated leaves and mode checks
            // cost nothing.
            if (!_hasHover)
                return;
            _hasHover = false;
            RequestOverlayOnly();
        }

        /// <summary>
        /// Re-records only when something marked the picture dirty, the picture is missing, or the
        /// size crossed the full-view threshold. Both flags are cleared after recording, even when
        /// PaintBase returned early without a plot.
        /// </summary>
        protected override void OnPrepareFrame(double widthDip, double heightDip)
        {
            if (widthDip <= 0 || heightDip <= 0)
                return;
            if (UpdateFullViewMode(widthDip, heightDip))
                _pictureDirty = true;
            if (!_pictureDirty && _picture != null)
                return;

            DisposePicture();
            using var recorder = new SKPictureRecorder();
            // The recording bounds and every coordinate inside it are in DIPs, the same units as
            // the mouse positions used by the overlay.
            var canvas = recorder.BeginRecording(new SKRect(0f, 0f, (float)widthDip, (float)heightDip));
            PaintBase(canvas, widthDip, heightDip);
            _picture = recorder.EndRecording();
            _pictureDirty = false;
            _updatePriceRangeOnNextBuild = false;
        }

        /// <summary>
        /// The overlay is drawn fresh each frame on top of the replayed picture and is never
        /// recorded into it.
        /// </summary>
        protected override void OnPaintSurface(SKCanvas canvas, double widthDip, double heightDip)
        {
            if (widthDip <= 0 || heightDip <= 0)
                return;

            if (_picture != null)
                canvas.DrawPicture(_picture);

            if (_isFullView && _hasHover && _hasPlot)
                RenderHoverOverlay(canvas);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Outside full view, or when the last build produced no plot, a move only removes any
            // stale hover.
            if (!_isFullView || !_hasPlot)
            {
                ClearHover();
                return;
            }
            // The position is relative to this element in DIPs, the same space as the stored plot
            // fields.
            _hoverPos = e.GetPosition(this);
            _hasHover = true;
            RequestOverlayOnly();
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            ClearHover();
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            if (!_isFullView)
                return;
            // A positive delta zooms in by dividing the half span: 2.0 becomes 1.739, then 1.512.
            // Zooming out multiplies instead: 2.0 becomes 2.3. Both directions are clamped to
            // 0.1..20.
            _priceHalfSpan = e.Delta > 0
                ? Math.Max(MinPriceHalfSpan, _priceHalfSpan / ZoomFactor)
                : Math.Min(MaxPriceHalfSpan, _priceHalfSpan * ZoomFactor);
            e.Handled = true;
            // The range update is required. Without it PaintBase would slide the old window and
            // keep its old width, so the zoom would not show.
            RequestRender(updatePriceRange: true);
        }

        private void PaintBase(SKCanvas canvas, double widthDip, double heightDip)
        {
            _chartWidthDip = widthDip;
            _chartHeightDip = heightDip;
            _hasPlot = false;
            // The background fill covers the whole element, so each recording fully replaces the
            // previous frame.
            canvas.DrawRect(0f, 0f, (float)widthDip, (float)heightDip, _bgPaint);

            var l2 = L2Data;
            // With no book the window is still set around the last price, or around 1.0 when there
            // is none. The series are emptied so the overlay has nothing to show, and _hasPlot
            // stays false.
            if (l2 == null || l2.QuoteData == null || l2.QuoteData.Length == 0)
            {
                var noDataCenter = (double)(CenterPrice ?? 0m);
                if (noDataCenter <= 0)
                    noDataCenter = 1.0;
                var noDataHalfSpan = Math.Clamp(_priceHalfSpan, MinPriceHalfSpan, MaxPriceHalfSpan);
                _priceMin = noDataCenter - noDataHalfSpan;
                _priceMax = noDataCenter + noDataHalfSpan;
                _centerPriceAtLastRangeUpdate = noDataCenter;
                _hasPriceRange = true;
                _lastBidValues = new List<(double Price, double Size)>();
                _lastAskValues = new List<(double Price, double Size)>();
                DrawNoData(canvas, widthDip, heightDip);
                return;
            }

            // Sums the sizes of duplicate prices per side. Only best bid (highest) and best ask
            // (lowest) are needed here, to find a fallback center.
            var (bidAggregated, askAggregated) = AggregateByPrice(l2.QuoteData);
            var bestBids = bidAggregated.OrderByDescending(x => x.Price).Take(1).ToList();
            var bestAsks = askAggregated.OrderBy(x => x.Price).Take(1).ToList();
            var centerPrice = (double)(CenterPrice ?? 0m);
            // Fallback center: the mid of the best bid and best ask, for example (99.98 + 100.02)
            // / 2 = 100.00. If only one side exists its best price is used, and with neither side
            // the center is 1.0.
            if (centerPrice <= 0)
            {
                if (bestBids.Count > 0 && bestAsks.Count > 0)
                    centerPrice = (bestBids[0].Price + bestAsks[0].Price) / 2.0;
                else if (bestBids.Count > 0)
                    centerPrice = bestBids[0].Price;
                else if (bestAsks.Count > 0)
                    centerPrice = bestAsks[0].Price;
                else
                    centerPrice = 1.0;
            }
            if (centerPrice <= 0)
                centerPrice = 1.0;

            // The filters below use this center±span window. It is set before the window-update
            // branch, which may replace it.
            var priceHalfSpan = Math.Clamp(_priceHalfSpan, MinPriceHalfSpan, MaxPriceHalfSpan);
            var previousPriceMin = _priceMin;
            var previousPriceMax = _priceMax;
            _priceMin = centerPrice - priceHalfSpan;
            _priceMax = centerPrice + priceHalfSpan;

            // Bids are taken best first (highest price) and asks best first (lowest price). This
            // order matters because the cumulative sums start at the level nearest the center.
            var bidsInRange = bidAggregated
                .Where(x => x.Price >= _priceMin && x.Price <= _priceMax)
                .OrderByDescending(x => x.Price)
                .Take(MaxLevelsInView)
                .ToList();
            var asksInRange = askAggregated
                .Where(x => x.Price >= _priceMin && x.Price <= _priceMax)
                .OrderBy(x => x.Price)
                .Take(MaxLevelsInView)
                .ToList();
            // A requested or missing range recenters at center±span. Otherwise the previous window
            // keeps its width and slides by the center's move: 98..102 at center 100 becomes
            // 98.5..102.5 when the center moves to 100.5.
            if (_updatePriceRangeOnNextBuild || !_hasPriceRange)
            {
                _priceMin = centerPrice - priceHalfSpan;
                _priceMax = centerPrice + priceHalfSpan;
                _centerPriceAtLastRangeUpdate = centerPrice;
                _hasPriceRange = true;
            }
            else
            {
                var shift = centerPrice - _centerPriceAtLastRangeUpdate;
                _priceMin = previousPriceMin + shift;
                _priceMax = previousPriceMax + shift;
                _centerPriceAtLastRangeUpdate = centerPrice;
            }
            // Cumulative mode turns each side into running totals from the best price outward.
            // Otherwise the uint sizes are only widened to double.
            var bidsToPlot = IsCumulative
                ? ToCumulativeBids(bidsInRange)
                : bidsInRange.Select(b => (b.Price, Size: (double)b.Size)).ToList();
            var asksToPlot = IsCumulative
                ? ToCumulativeAsks(asksInRange)
                : asksInRange.Select(a => (a.Price, Size: (double)a.Size)).ToList();

            // Only bids strictly below and asks strictly above the center are drawn, so a level
            // exactly at the center, or on the wrong side of it, is dropped. In cumulative mode
            // the sums are formed before this filter, so a dropped bid's size is still counted in
            // the totals of the lower bids.
            var bidsVisible = bidsToPlot.Where(b => b.Price < centerPrice).ToList();
            var asksVisible = asksToPlot.Where(a => a.Price > centerPrice).ToList();
            // One shared scale for both sides keeps bid and ask heights comparable. The 1.0
            // fallback keeps later divisions by maxSize finite when a side is empty or all sizes
            // are zero.
            var maxBidSize = bidsVisible.Count > 0 ? bidsVisible.Max(x => x.Size) : 1.0;
            var maxAskSize = asksVisible.Count > 0 ? asksVisible.Max(x => x.Size) : 1.0;
            if (maxBidSize <= 0) maxBidSize = 1;
            if (maxAskSize <= 0) maxAskSize = 1;
            var maxSize = Math.Max(maxBidSize, maxAskSize);
            if (maxSize <= 0) maxSize = 1;

            bool fullView = _isFullView;
            float marginLeft = fullView ? FullMarginLeft : SimpleMargin;
            float marginRight = fullView ? FullMarginRight : SimpleMargin;
            float marginTop = fullView ? FullMarginTop : SimpleMargin;
            float marginBottom = fullView ? FullMarginBottom : SimpleMargin;
            var plotLeft = marginLeft;
            var plotRight = (float)widthDip - marginRight;
            var plotWidth = plotRight - plotLeft;
            var baselineY = (float)heightDip - marginBottom;
            var plotHeight = baselineY - marginTop;
            // In simple mode a 100x50 DIP element gives a 92x42 plot. When the size leaves no
            // positive width or height, the method returns with _hasPlot still false and only the
            // background recorded.
            if (plotWidth <= 0 || plotHeight <= 0)
                return;

            // When the window is symmetric around the center, priceToX maps the center price
            // exactly to this x.
            var centerX = plotLeft + plotWidth / 2f;
            _plotLeft = plotLeft;
            _plotRight = plotRight;
            _plotTop = marginTop;
            _baselineY = baselineY;
            _plotHeight = plotHeight;
            _plotWidth = plotWidth;
            _centerX = centerX;
            _maxSizeRendered = maxSize;
            // The overlay snapshot holds only the points that were actually drawn, already
            // cumulative in cumulative mode.
            _lastBidValues = bidsVisible;
            _lastAskValues = asksVisible;
            _lastIsCumulative = IsCumulative;
            _lastCenterPriceRendered = centerPrice;
            _hasPlot = true;

            // Six lines for five intervals: i = 0 lies on the baseline and i = 5 on the plot top.
            for (int i = 0; i <= GridLineCount; i++)
            {
                float frac = i / (float)GridLineCount;
                float y = baselineY - frac * plotHeight;
                canvas.DrawLine(plotLeft, y, plotRight, y, _gridPaint);
            }

            if (fullView)
                DrawYAxisLabels(canvas, maxSize, plotLeft, baselineY, plotHeight);

            canvas.DrawLine(centerX, marginTop, centerX, baselineY, _centerPaint);
            canvas.DrawLine(plotLeft, baselineY, plotRight, baselineY, _axisPaint);

            // A linear map from the window to the plot width. With a 98..102 window, a plot left
            // edge of 52 and a width of 200, price 101 maps to 52 + 200 × 0.75 = 202.
            var priceToX = new Func<double, float>(price => plotLeft + plotWidth * (float)((price - _priceMin) / (_priceMax - _priceMin)));
            var clampX = new Func<float, float>(x => Math.Max(plotLeft, Math.Min(plotRight, x)));
            // Each side is pinned to its own half of the plot, so a bid can never be drawn right
            // of the center line or an ask left of it.
            var bidX = new Func<double, float>(p => Math.Min(centerX, clampX(priceToX(p))));
            var askX = new Func<double, float>(p => Math.Max(centerX, clampX(priceToX(p))));

            if (IsCumulative)
                DrawCumulativeBanks(canvas, bidsVisible, asksVisible, bidX, askX, centerX, plotLeft, plotRight, baselineY, plotHeight, maxSize);
            else
                DrawLevelBars(canvas, bidsVisible, asksVisible, bidX, askX, centerX, plotLeft, plotRight, baselineY, plotHeight, maxSize);

            if (fullView)
                DrawXAxisLabels(canvas, centerPrice, plotLeft, plotRight, marginTop, baselineY, priceToX, clampX);
        }

        /// <summary>
        /// Places one label per gridline with the value frac × maxSize. A maxSize of 5000 gives 0,
        /// 1.0K, 2.0K, 3.0K, 4.0K and 5.0K. Each label is right-aligned 4 DIP left of the plot but
        /// starts no closer than 2 DIP to the edge. The font.Size / 3 offset roughly centers the
        /// text vertically on its line.
        /// </summary>
        private void DrawYAxisLabels(SKCanvas canvas, double maxSize, float plotLeft, float baselineY, float plotHeight)
        {
            using var font = new SKFont(AxisTypeface, AxisFontSize);
            for (int i = 0; i <= GridLineCount; i++)
            {
                float frac = i / (float)GridLineCount;
                double sizeAtLine = frac * maxSize;
                float y = baselineY - frac * plotHeight;
                string label = FormatSize(sizeAtLine);
                float labelWidth = font.MeasureText(label);
                float baselinePx = y + font.Size / 3f;
                canvas.DrawText(label, Math.Max(2f, plotLeft - labelWidth - 4f), baselinePx, font, _axisTextPaint);
            }
        }

        private void DrawXAxisLabels(SKCanvas canvas, double centerPrice, float plotLeft, float plotRight, float marginTop, float baselineY,
            Func<double, float> priceToX, Func<float, float> clampX)
        {
            using var fontSmall = new SKFont(AxisTypeface, AxisFontSize);
            using var fontCenter = new SKFont(AxisTypeface, CenterPriceFontSize);

            // Prints the center price under the center tick, the window minimum under the left
            // edge and the maximum right-aligned under the right edge, each with two decimals.
            string centerLabel = centerPrice.ToString("F2");
            float centerWidth = fontCenter.MeasureText(centerLabel);
            canvas.DrawText(centerLabel, _centerX - centerWidth / 2f, baselineY + fontCenter.Size + 2f, fontCenter, _centerPriceTextPaint);
            canvas.DrawLine(_centerX, baselineY, _centerX, baselineY + 4f, _axisPaint);

            string minLabel = _priceMin.ToString("F2");
            canvas.DrawText(minLabel, plotLeft, baselineY + fontSmall.Size + 2f, fontSmall, _axisTextPaint);
            canvas.DrawLine(plotLeft, baselineY, plotLeft, baselineY + 4f, _axisPaint);
            string maxLabel = _priceMax.ToString("F2");
            float maxWidth = fontSmall.MeasureText(maxLabel);
            canvas.DrawText(maxLabel, plotRight - maxWidth, baselineY + fontSmall.Size + 2f, fontSmall, _axisTextPaint);
            canvas.DrawLine(plotRight, baselineY, plotRight, baselineY + 4f, _axisPaint);

            // Whole-number price markers are added only when the window spans at least one price
            // unit.
            if (_priceMax - _priceMin < 1)
                return;
            var roundBids = GetRoundPricesInRange(_priceMin, centerPrice, MaxLabelsPerSide, bidSide: true);
            var roundAsks = GetRoundPricesInRange(centerPrice, _priceMax, MaxLabelsPerSide, bidSide: false);
            foreach (var price in roundBids.Concat(roundAsks))
            {
                float x = clampX(priceToX(price));
                canvas.DrawLine(x, marginTop, x, baselineY, _gridPaint);
                canvas.DrawLine(x, baselineY, x, baselineY + 4f, _axisPaint);
                string label = price.ToString("F2");
                float lw = fontSmall.MeasureText(label);
                // The marker labels are drawn near the top of the element at y = 10. Each label is
                // centered on its line unless half its width exceeds marginTop, in which case the
                // leftward shift is capped at 12.
                canvas.DrawText(label, x - Math.Min(marginTop, lw / 2f), 10f, fontSmall, _axisTextPaint);
            }
        }

        private void DrawCumulativeBanks(SKCanvas canvas, List<(double Price, double Size)> bids, List<(double Price, double Size)> asks,
            Func<double, float> bidX, Func<double, float> askX, float centerX, float plotLeft, float plotRight, float baselineY, float plotHeight, double maxSize)
        {
            // Bid points run from the center outward, so the path starts on the baseline at the
            // center and slopes through each point. It then runs flat at the last height to the
            // left edge and drops to the baseline, closing a filled bank. The same path is filled
            // and then stroked. An empty side shows only a baseline segment.
            if (bids.Count > 0)
            {
                _bidPath.Reset();
                _bidPath.MoveTo(centerX, baselineY);
                float lastY = baselineY;
                foreach (var (price, size) in bids)
                {
                    float x = bidX(price);
                    // The height scales against plotHeight - 2 and is kept to at least 1 DIP, so a
                    // tiny level still shows.
                    float barHeight = (float)(size / maxSize) * (plotHeight - 2f);
                    if (barHeight < 1) barHeight = 1;
                    float y = baselineY - barHeight;
                    lastY = y;
                    _bidPath.LineTo(x, y);
                }
                _bidPath.LineTo(plotLeft, lastY);
                _bidPath.LineTo(plotLeft, baselineY);
                _bidPath.Close();
                canvas.DrawPath(_bidPath, _bidFillPaint);
                canvas.DrawPath(_bidPath, _bidStrokePaint);
            }
            else
            {
                canvas.DrawLine(centerX, baselineY, plotLeft, baselineY, _bidStrokePaint);
            }

            // Mirrors the bid bank to the right, from the center out to the right edge.
            if (asks.Count > 0)
            {
                _askPath.Reset();
                _askPath.MoveTo(centerX, baselineY);
                float lastY = baselineY;
                foreach (var (price, size) in asks)
                {
                    float x = askX(price);
                    float barHeight = (float)(size / maxSize) * (plotHeight - 2f);
                    if (barHeight < 1) barHeight = 1;
                    float y = baselineY - barHeight;
                    lastY = y;
                    _askPath.LineTo(x, y);
                }
                _askPath.LineTo(plotRight, lastY);
                _askPath.LineTo(plotRight, baselineY);
                _askPath.Close();
                canvas.DrawPath(_askPath, _askFillPaint);
                canvas.DrawPath(_askPath, _askStrokePaint);
            }
            else
            {
                canvas.DrawLine(centerX, baselineY, plotRight, baselineY, _askStrokePaint);
            }
        }

        /// <summary>
        /// Draws one 4 DIP bar per level, centered on its price x. Bid bars are clamped between the
        /// plot's left edge and centerX - 4, and ask bars between centerX and plotRight - 4, so no
        /// bar crosses the center line or the plot edges. For example, a bid at centerX - 1 starts
        /// at centerX - 4.
        /// </summary>
        private void DrawLevelBars(SKCanvas canvas, List<(double Price, double Size)> bids, List<(double Price, double Size)> asks,
            Func<double, float> bidX, Func<double, float> askX, float centerX, float plotLeft, float plotRight, float baselineY, float plotHeight, double maxSize)
        {
            foreach (var (price, size) in bids)
            {
                float x = bidX(price);
                float barHeight = (float)(size / maxSize) * (plotHeight - 2f);
                if (barHeight < 1) barHeight = 1;
                float centerMinusBar = centerX - BarWidth;
                float barLeft = Math.Max(plotLeft, Math.Min(centerMinusBar, x - BarWidth / 2f));
                canvas.DrawRect(barLeft, baselineY - barHeight, BarWidth, barHeight, _bidBarPaint);
            }

            foreach (var (price, size) in asks)
            {
                float x = askX(price);
                float barHeight = (float)(size / maxSize) * (plotHeight - 2f);
                if (barHeight < 1) barHeight = 1;
                float barLeft = Math.Min(plotRight - BarWidth, Math.Max(centerX, x - BarWidth / 2f));
                canvas.DrawRect(barLeft, baselineY - barHeight, BarWidth, barHeight, _askBarPaint);
            }
        }

        private void DrawNoData(SKCanvas canvas, double widthDip, double heightDip)
        {
            // The font size reuses FullMarginTop, which is 12. The message is centered in the
            // whole element rather than in the plot.
            using var font = new SKFont(AxisTypeface, FullMarginTop);
            const string message = "No market depth";
            float w = font.MeasureText(message);
            float y = (float)heightDip / 2f + font.Size / 3f;
            canvas.DrawText(message, (float)(widthDip - w) / 2f, y, font, _noDataPaint);
        }

        /// <summary>
        /// Draws the crosshair, the axis tags, the matched points, the skew and an info popup from
        /// the snapshot of the last build. It returns without drawing when the mouse is outside the
        /// plot rectangle or both sides are empty. The side comes from comparing the price under
        /// the mouse, the inverse of priceToX, with the last rendered center.
        /// </summary>
        private void RenderHoverOverlay(SKCanvas canvas)
        {
            float mx = (float)_hoverPos.X;
            float my = (float)_hoverPos.Y;
            float sPlotLeft = _plotLeft;
            float sPlotWidth = _plotWidth;
            double sPriceMin = _priceMin;
            double sPriceMax = _priceMax;
            float sBaselineY = _baselineY;
            float sPlotHeight = _plotHeight;
            double sMaxSize = _maxSizeRendered;
            float plotRightH = _plotRight;
            float plotTopH = _plotTop;
            if (sPlotWidth <= 0 || sPlotHeight <= 0 || mx < sPlotLeft || mx > plotRightH || my < plotTopH || my > sBaselineY)
                return;

            var bidsValues = _lastBidValues;
            var asksValues = _lastAskValues;
            double centerPriceForHover = _lastCenterPriceRendered;
            if (bidsValues.Count == 0 && asksValues.Count == 0)
                return;

            double priceAtMouse = sPriceMin + (mx - sPlotLeft) / sPlotWidth * (sPriceMax - sPriceMin);
            bool isBidSide = priceAtMouse < centerPriceForHover;
            var sideValues = isBidSide ? bidsValues : asksValues;
            var oppositeValues = isBidSide ? asksValues : bidsValues;
            if (sideValues.Count == 0)
                return;

            float XFor(double p) => sPlotLeft + sPlotWidth * (float)((p - sPriceMin) / (sPriceMax - sPriceMin));
            // The size ratio is clamped to 0..1, so a point always maps inside the plot's vertical
            // range.
            float YFor(double s) => sBaselineY - sPlotHeight * (float)Math.Clamp(s / sMaxSize, 0.0, 1.0);

            (double Price, double Size) selected = _lastIsCumulative
                ? sideValues.OrderBy(p =>
                {
                    double dx = XFor(p.Price) - mx;
                    double dy = YFor(p.Size) - my;
                    return dx * dx + dy * dy;
                }).First()
                : sideValues.OrderBy(p => Math.Abs(p.Price - priceAtMouse)).First();
            float xPoint = XFor(selected.Price);
            float yPoint = YFor(selected.Size);
            // In cumulative mode the crosshair snaps to the chosen point. In level mode it follows
            // the mouse.
            float verticalX = _lastIsCumulative ? xPoint : mx;
            float horizontalY = _lastIsCumulative ? yPoint : my;

            canvas.DrawLine(verticalX, plotTopH, verticalX, sBaselineY, _crosshairPaint);
            canvas.DrawLine(sPlotLeft, horizontalY, plotRightH, horizontalY, _crosshairPaint);

            using var font = new SKFont(AxisTypeface, HoverFontSize);
            using var fontTitle = new SKFont(AxisTypeface, PopupTitleFontSize);
            using var fontSmall = new SKFont(AxisTypeface, 10f);

            // Size tag on Y-axis (left edge)
            string yLabel = FormatSize(selected.Size);
            // Keeps the 14 DIP tall tag (font size 10 plus 4) between the plot top and the
            // baseline. The tag sits in the left margin at x = 2.
            float yTagY = Math.Clamp(yPoint - 5f, plotTopH, sBaselineY - 10f - 4f);
            DrawHoverTag(canvas, font, yLabel, 2f, yTagY, _hoverTextPaint);

            // Price tag on X-axis (bottom edge)
            string xLabel = selected.Price.ToString("F2");
            float xTagWidth = font.MeasureText(xLabel) + 8f;
            // Centers the price tag under the point, clamped so the tag stays within the plot
            // horizontally.
            float xTagX = Math.Clamp(xPoint - xTagWidth / 2f, sPlotLeft, plotRightH - xTagWidth);
            DrawHoverTag(canvas, font, xLabel, xTagX, sBaselineY + 2f, _hoverTextPaint);

            // Highlight intersection point
            _pointFillPaint.Color = isBidSide ? BidColor : AskColor;
            canvas.DrawCircle(xPoint, yPoint, PointSize / 2f, _pointFillPaint);
            canvas.DrawCircle(xPoint, yPoint, PointSize / 2f, _pointStrokePaint);

            // Both values stay 0 when the opposite side has no points. The check below then skips
            // the second marker, and the level-mode skew treats that side as empty.
            double oppPrice = 0;
            double oppSize = 0;
            if (_lastIsCumulative)
            {
                if (oppositeValues.Count > 0)
                {
                    // In cumulative mode the opposite point with the closest cumulative size is
                    // matched, which marks equal depth on the other side.
                    var opp = oppositeValues.OrderBy(p => Math.Abs(p.Size - selected.Size)).First();
                    oppPrice = opp.Price;
                    oppSize = opp.Size;
                }
            }
            else
            {
                double distFromCenter = Math.Abs(selected.Price - centerPriceForHover);
                // In level mode the match is the level nearest the mirror price: at center 100, a
                // bid at 99.70 looks for an ask near 100.30.
                double targetPrice = isBidSide ? centerPriceForHover + distFromCenter : centerPriceForHover - distFromCenter;
                if (oppositeValues.Count > 0)
                {
                    var opp = oppositeValues.OrderBy(p => Math.Abs(p.Price - targetPrice)).First();
                    oppPrice = opp.Price;
                    oppSize = opp.Size;
                }
            }
            if (oppPrice > 0)
            {
                float oppX = Math.Clamp(XFor(oppPrice), sPlotLeft, plotRightH);
                float oppY = Math.Clamp(YFor(oppSize), plotTopH, sBaselineY);
                _pointFillPaint.Color = isBidSide ? AskColor : BidColor;
                canvas.DrawCircle(oppX, oppY, PointSize / 2f, _pointFillPaint);
                canvas.DrawCircle(oppX, oppY, PointSize / 2f, _pointStrokePaint);
            }

            // Skew tag on right edge of chart
            double skew;
            if (_lastIsCumulative)
            {
                // Cumulative skew compares the largest running totals, that is the whole visible
                // depth per side. The result, (bid - ask) / (bid + ask), lies in -1..+1: 3000 bid
                // against 1000 ask gives +0.50. Level mode compares only the selected and matched
                // levels.
                double askSize = asksValues.Count > 0 ? asksValues.Max(p => p.Size) : 0;
                double bidSize = bidsValues.Count > 0 ? bidsValues.Max(p => p.Size) : 0;
                double totalSize = askSize + bidSize;
                skew = totalSize > 0 ? (bidSize - askSize) / totalSize : 0;
            }
            else
            {
                double shownBid = isBidSide ? selected.Size : oppSize;
                double shownAsk = isBidSide ? oppSize : selected.Size;
                double totalShown = shownBid + shownAsk;
                skew = totalShown > 0 ? (shownBid - shownAsk) / totalShown : 0;
            }
            string skewLabel = skew >= 0 ? $"+{skew:F2}" : skew.ToString("F2");
            _skewTextPaint.Color = skew >= 0 ? SkewPositiveColor : SkewNegativeColor;
            float skewTagY = Math.Clamp(yPoint - 5f, plotTopH, sBaselineY - 10f - 4f);
            // The tag goes in the right margin at the same height as the size tag.
            DrawHoverTag(canvas, font, skewLabel, plotRightH + 4f, skewTagY, _skewTextPaint);

            double cumVol;
            if (_lastIsCumulative)
            {
                cumVol = selected.Size;
            }
            else
            {
                // Level mode totals the levels from the center out to the selected one. Bids at
                // 99.9 (100) and 99.8 (200) give 300 when 99.8 is selected.
                var btc = isBidSide ? bidsValues : asksValues;
                cumVol = isBidSide
                    ? btc.Where(p => p.Price >= selected.Price).Sum(p => p.Size)
                    : btc.Where(p => p.Price <= selected.Price).Sum(p => p.Size);
            }

            string label = isBidSide ? "Bid" : "Ask";
            double priceDiff = selected.Price - centerPriceForHover;
            double priceDiffPct = centerPriceForHover != 0 ? (priceDiff / centerPriceForHover) * 100 : 0;
            // Computes the price difference, its percentage of the center, and its tick count at
            // the 0.01 tick size. A -0.30 difference at center 100 reads -0.30 (-0.300%) -30
            // ticks. The "+" is added only for non-negative values, because negative numbers carry
            // their own minus sign.
            int diffTicks = (int)Math.Round(priceDiff / DefaultTickSize);
            string diffSign = priceDiff >= 0 ? "+" : "";
            string infoLine1 = $"{label} @ {selected.Price:F2}";
            string infoLine2 = $"Cum Vol: {cumVol:N0}";
            string infoLine3 = $"{diffSign}{priceDiff:F2} ({diffSign}{priceDiffPct:F3}%)  {diffSign}{diffTicks} ticks";

            float padding = 6f;
            float lineGap = 4f;
            float lineStep = 2f;
            float w1 = fontTitle.MeasureText(infoLine1);
            float w2 = fontSmall.MeasureText(infoLine2);
            float w3 = fontSmall.MeasureText(infoLine3);
            // The box is the widest line plus 6 DIP of padding per side. Its height is 11 + 20 + 4
            // + 8 = 43 DIP.
            float boxW = Math.Max(w1, Math.Max(w2, w3)) + padding * 2f;
            float boxH = PopupTitleFontSize + 10f * 2 + lineStep * 2f + lineGap * 2f;
            // The popup opens 14 DIP below and right of the cursor. It flips left or up when it
            // would come within 4 DIP of the element's edge, then is kept at least 2 DIP from the
            // top-left.
            float boxX = mx + PopupOffset;
            float boxY = my + PopupOffset;
            if (boxX + boxW > _chartWidthDip - 4)
                boxX = mx - boxW - PopupOffset;
            if (boxY + boxH > _chartHeightDip - 4)
                boxY = my - boxH - PopupOffset;
            if (boxX < 2) boxX = 2;
            if (boxY < 2) boxY = 2;

            canvas.DrawRect(boxX, boxY, boxW, boxH, _hoverLabelBgPaint);
            // The first baseline sits a 4 DIP gap plus the title size below the box top. Each
            // following line moves down by 12 DIP.
            float cy = boxY + lineGap + PopupTitleFontSize;
            canvas.DrawText(infoLine1, boxX + padding, cy, fontTitle, _hoverTextPaint);
            cy += 10f + lineStep;
            canvas.DrawText(infoLine2, boxX + padding, cy, fontSmall, _popupSubTextPaint);
            cy += 10f + lineStep;
            canvas.DrawText(infoLine3, boxX + padding, cy, fontSmall, _popupSubTextPaint);
        }

        /// <summary>
        /// Draws a text tag on a dark box with 4 DIP horizontal padding and a height of font size +
        /// 4. The 0.85 factor approximates the font's ascent so the text sits inside the box.
        /// </summary>
        private void DrawHoverTag(SKCanvas canvas, SKFont font, string text, float x, float y, SKPaint textPaint)
        {
            float w = font.MeasureText(text);
            float h = font.Size + 4f;
            canvas.DrawRect(x, y, w + 8f, h, _hoverLabelBgPaint);
            canvas.DrawText(text, x + 4f, y + 2f + font.Size * 0.85f, font, textPaint);
        }

        /// <summary>
        /// Takes evenly spaced fractions of the range, 1/3 and 2/3 for two labels, and floors each
        /// one to a whole price. A result is skipped when it is on or outside a bound or repeats an
        /// earlier one. With 98..100 the candidates 98 and 99 reduce to just 99; with 100..102 only
        /// 101 remains. The bid side is returned in descending order.
        /// </summary>
        private static List<double> GetRoundPricesInRange(double minPrice, double maxPrice, int maxCount, bool bidSide)
        {
            double range = maxPrice - minPrice;
            if (range <= 0 || maxCount <= 0) return new List<double>();
            var candidates = new List<double>(maxCount);
            var used = new HashSet<int>();
            for (int k = 0; k < maxCount; k++)
            {
                double frac = (k + 1) / (double)(maxCount + 1);
                double raw = minPrice + range * frac;
                double rounded = Math.Floor(raw);
                if (rounded <= minPrice || rounded >= maxPrice) continue;
                int key = (int)rounded;
                if (!used.Add(key)) continue;
                candidates.Add(rounded);
            }
            if (bidSide) candidates.Sort((a, b) => b.CompareTo(a));
            return candidates;
        }

        /// <summary>
        /// Running totals in the order given, which is best bid first, so each point holds the size
        /// from the best bid down to that level. The sum is kept as uint like the inputs and
        /// widened to double when stored.
        /// </summary>
        private static List<(double Price, double Size)> ToCumulativeBids(List<(double Price, uint Size)> bids)
        {
            if (bids.Count == 0) return new List<(double Price, double Size)>();
            var result = new List<(double Price, double Size)>(bids.Count);
            uint cum = 0;
            foreach (var b in bids)
            {
                cum += b.Size;
                result.Add((b.Price, cum));
            }
            return result;
        }

        /// <summary>
        /// Same running total for asks in lowest-price-first order. Levels 100.01 (50) and 100.02
        /// (30) become 50 and 80.
        /// </summary>
        private static List<(double Price, double Size)> ToCumulativeAsks(List<(double Price, uint Size)> asks)
        {
            if (asks.Count == 0) return new List<(double Price, double Size)>();
            var result = new List<(double Price, double Size)>(asks.Count);
            uint cum = 0;
            foreach (var a in asks)
            {
                cum += a.Size;
                result.Add((a.Price, cum));
            }
            return result;
        }

        /// <summary>
        /// Picks the unit from the raw value before rounding: 2,500 shows as 2.5K, but 999.6 rounds
        /// to "1000". Decimal formatting follows the current culture.
        /// </summary>
        private static string FormatSize(double size)
        {
            if (size >= 1_000_000) return (size / 1_000_000.0).ToString("F1") + "M";
            if (size >= 1_000) return (size / 1_000.0).ToString("F1") + "K";
            return ((long)Math.Round(size)).ToString();
        }

        /// <summary>
        /// Each quote row can carry both a bid and an ask. A side is counted only when its price is
        /// above zero, null rows are skipped, and equal prices are summed: two 99.9 bids of 100 and
        /// 50 become 150. Keys use exact double equality. The lists come out in dictionary order,
        /// so callers sort them.
        /// </summary>
        private static (List<(double Price, uint Size)> bids, List<(double Price, uint Size)> asks) AggregateByPrice(ILevel2QuoteData[] quoteData)
        {
            var bidByPrice = new Dictionary<double, uint>();
            var askByPrice = new Dictionary<double, uint>();
            foreach (var q in quoteData)
            {
                if (q == null) continue;
                if (q.Bid > 0)
                {
                    bidByPrice[q.Bid] = bidByPrice.TryGetValue(q.Bid, out var v) ? v + q.BidSize : q.BidSize;
                }
                if (q.Ask > 0)
                {
                    askByPrice[q.Ask] = askByPrice.TryGetValue(q.Ask, out var v) ? v + q.AskSize : q.AskSize;
                }
            }
            var bids = bidByPrice.Select(kv => (Price: kv.Key, Size: kv.Value)).ToList();
            var asks = askByPrice.Select(kv => (Price: kv.Key, Size: kv.Value)).ToList();
            return (bids, asks);
        }
    }
}
