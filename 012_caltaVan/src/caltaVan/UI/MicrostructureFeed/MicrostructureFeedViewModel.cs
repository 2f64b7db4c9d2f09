using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using BaseUtils;
using BaseUtils.Markets;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using RalvoLio.DataClient.Connectivity;
using RalvoLio.DataClient.DataServices.MarketData;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.Login;
using caltaVan.Context;
using caltaVan.Core;
using caltaVan.Core.Component;
using caltaVan.Services;
using caltaVan.SettingsUtilityTools;
using caltaVan.UI.MicrostructureFeed.Absorption;
using caltaVan.UI.MicrostructureFeed.Flow;
using caltaVan.UI.MicrostructureFeed.Intention;
using caltaVan.UI.MicrostructureFeed.Skia;
using caltaVan.UIFramework;

namespace caltaVan.UI.MicrostructureFeed;

/// <summary>
/// Owns Level 2 ingestion, detector execution, intention continuity,
/// and the rolling event feed exposed to the microstructure view.
/// Level 2 patches are built on the source thread and applied on the UI scheduler.
/// The 5-second <see cref="_pruneTimer"/> refreshes relative row times and removes aged items.
/// </summary>
[ComponentDeclaration(
    "MicrostructureFeed",
    typeof(MicrostructureFeedView),
    FormType = FormTypeEnum.MicrostructureFeed,
    TypeWindows = TypeWindows.MicrostructureFeed,
    ToolbarKey = "MicrostructureFeed",
    Title = "Microstructure Feed",
    HostType = typeof(MicrostructureFeedWpfComponent),
    DefaultWidth = 900,
    DefaultHeight = 600,
    RibbonGroup = WpfShellRibbonGroup.Symbol)]
public sealed partial class MicrostructureFeedViewModel : SymbolViewModel, IDisposable
{
    private static readonly TimeSpan ReconnectDelay = TimeSpan.FromSeconds(2);
    private static readonly TimeSpan RawTradeRetention = TimeSpan.FromSeconds(20);
    private static readonly TimeSpan HistoricalBucketTime = TimeSpan.FromMilliseconds(200);
    private static readonly TimeSpan CoalesceWindow = TimeSpan.FromMilliseconds(50);
    private static readonly TimeSpan MaxClusterSpan = TimeSpan.FromMilliseconds(200);
    private static readonly TimeSpan MaxChartRetention = TimeSpan.FromHours(1);
    private const int MaxChartHistoryEntries = 16_384;
    private const int MaxChartTrades = 16_384;
    private const int MaxChartTradeBuckets = 65_536;
    private const double HistoricalBucketPriceStep = 0.001;

    /// <summary>
    /// Reference coalescing cluster start for the same-price same-tick-type
    /// window / cluster-span rules in <see cref="AppendChartTradeCoalesced"/>.
    /// The buffer keeps merging into the last entry while
    /// <c>(newTime - buffer.Last.Time) &lt;= CoalesceWindow</c> for the same
    /// price and tick type; this field pins the cluster's first timestamp so
    /// a burst stops merging once it has run for <see cref="MaxClusterSpan"/>.
    /// </summary>
    private DateTime _coalesceClusterStart;
    private readonly SerialDisposable _subscription = new();
    private readonly SerialDisposable _timeSalesSubscription = new();
    private readonly ILevel2BookService _level2BookService;
    private readonly IMarketDataProvider _marketDataProvider;
    private readonly IAppHealthMetrics _appHealthMetrics;
    private readonly SynchronizationContextScheduler _scheduler;
    private DetectorCoordinator _coordinator;
    private IntentionCalculator _intention;
    private readonly FlowCalculator _flow;
    private readonly AbsorptionCalculator _absorption;
    private readonly DispatcherTimer _flowDecayTimer;
    private readonly DispatcherTimer _pruneTimer;
    private readonly IDisposable _symbolWatcher;
    private readonly IDisposable _connectionWatcher;
    private readonly EventHandler<ChartRenderProfiler.LoadLevel> _onChartPaintLoadChanged;
    private DispatcherTimer _l2ReconnectTimer;
    private DispatcherTimer _tsReconnectTimer;
    private L2BookSnapshot _previousSnapshot;

    [ObservableProperty] private bool _hasSymbol;
    [ObservableProperty] private bool _hasReceivedEvents;

    /// <summary>
    /// Chart time window; changes are persisted with the feed settings.
    /// </summary>
    [ObservableProperty]
    private TimeSpan _windowDuration = TimeSpan.FromMinutes(3);

    /// <summary>
    /// Mouse-pinned X axis end when non-null: stops the trailing chart window (view shows history up to this time).
    /// Null restores live auto-follow.
    /// </summary>
    [ObservableProperty]
    private DateTime? _manualXEnd;

    /// <summary>
    /// Chart-local mouse position time while the pointer is over the Bookmap plot (drives vertical crosshair overlay).
    /// </summary>
    [ObservableProperty]
    private DateTime? _crosshairTime;

    [ObservableProperty]
    private PriceBand? _hoveredLadderBand;

    // ---- Flow Intention Engine read-only surfaces ---------------------------
    [ObservableProperty] private double _intentionValue;
    [ObservableProperty] private double _intentionConfidence;
    [ObservableProperty] private double _intentionSlope;
    [ObservableProperty] private IReadOnlyList<IntentionContributor> _intentionContributors = Array.Empty<IntentionContributor>();
    [ObservableProperty] private IReadOnlyList<IntentionFeatureRow> _intentionBreakdown = Array.Empty<IntentionFeatureRow>();
    public ObservableCollection<IntentionRowVm> IntentionRows { get; } = new();

    // ---- Volume / Flow Imbalance read-only surfaces -------------------------
    [ObservableProperty] private double _flowValue;
    [ObservableProperty] private double _flowConfidence;
    [ObservableProperty] private double _flowSlope;
    [ObservableProperty] private IReadOnlyList<FlowContributor> _flowContributors = Array.Empty<FlowContributor>();
    public ObservableCollection<FlowRowVm> FlowRows { get; } = new();

    // ---- Absorption / Defense read-only surfaces ----------------------------
    [ObservableProperty] private double _absorptionStrength;
    [ObservableProperty] private AbsorptionSide _absorptionActiveSide = AbsorptionSide.None;
    [ObservableProperty] private double _absorptionFlowScore;
    [ObservableProperty] private double _absorptionDurationSec;
    [ObservableProperty] private IReadOnlyList<AbsorptionContributor> _absorptionContributors = Array.Empty<AbsorptionContributor>();
    public ObservableCollection<AbsorptionRowVm> AbsorptionRows { get; } = new();

    public ObservableCollection<FeedItem> Items { get; } = new();
    /// <summary>Age in seconds after which rows are pruned from <see cref="Items"/>.</summary>
    public const int FeedItemRetentionSeconds = 300;
    public RingTimeSeries<BidAskChartPoint> ChartPoints { get; } = new(maxCapacity: MaxChartHistoryEntries);
    public ObservableCollection<BidAskChartEvent> ChartEvents { get; } = new();
    public RingTimeSeries<BidAskHeatmapSample> ChartHeatmap { get; } = new(maxCapacity: MaxChartHistoryEntries);
    public RingTimeSeries<ChartTradePrint> ChartTrades { get; } = new(maxCapacity: MaxChartTrades);
    public RingTimeSeries<ChartTradeBucket> ChartTradeBuckets { get; } = new(maxCapacity: MaxChartTradeBuckets);
    public RingTimeSeries<FlowPoint> FlowHistory { get; } = new(maxCapacity: MaxChartHistoryEntries);
    public RingTimeSeries<AbsorptionPoint> AbsorptionHistory { get; } = new(maxCapacity: MaxChartHistoryEntries);
    public RingTimeSeries<AbsorptionStrengthPoint> AbsorptionStrengthHistory { get; } = new(maxCapacity: MaxChartHistoryEntries);
    public RingTimeSeries<IntentionPoint> IntentionHistory { get; } = new(maxCapacity: MaxChartHistoryEntries);
    public MicrostructureFeedSettings Settings { get; init; } = new();

    /// <summary>Max newest-first rows before trim (resize transition defense).</summary>
    public int ItemsBacklogCap { get; } = 50;

    private int _visibleItemsCapacity = 16;

    /// <summary>
    /// Max <see cref="Items"/> size: at least feed column height, never less than <see cref="ItemsBacklogCap"/>.
    /// Setting this higher lets resize show more rows without waiting for new events.
    /// </summary>
    public int VisibleItemsCapacity
    {
        get => _visibleItemsCapacity;
        set
        {
            // Values below 1 are raised to 1; TrimItems still keeps at least ItemsBacklogCap rows.
            var capacity = Math.Max(1, value);
            if (_visibleItemsCapacity == capacity) return;

            _visibleItemsCapacity = capacity;
            TrimItems();
        }
    }

    /// <summary>
    /// Time bin that <see cref="_openHistoricalCells"/> currently aggregates
    /// against. <c>-1</c> means no flush has happened yet and any newly evicted
    /// trade seeds the accumulator. The flush boundary is anchored to the trade
    /// timestamp ticks divided by <see cref="HistoricalBucketTime"/>.
    /// </summary>
    private long _openHistoricalBinTicks = -1;
    private readonly Dictionary<long, HistoricalBucketAcc> _openHistoricalCells = new(capacity: 64);

    /// <summary>
    /// Per-cell rolling sums while a historical bin is still accumulating.
    /// Aggregated at flush time into one <see cref="ChartTradeBucket"/> per cell.
    /// </summary>
    private struct HistoricalBucketAcc
    {
        /// <summary>Size printed above the spread (TickType.Above, AboveAsk).</summary>
        public int SizeAbove;
        /// <summary>Size printed at the ask (TickType.Ask, AtAsk).</summary>
        public int SizeAtAsk;
        /// <summary>Size printed inside the spread (TickType.Inside).</summary>
        public int SizeInside;
        /// <summary>Size printed at the bid (TickType.Bid, AtBid).</summary>
        public int SizeAtBid;
        /// <summary>Size printed below the spread (TickType.Below, BelowBid).</summary>
        public int SizeBelow;
    }

    public MicrostructureFeedViewModel(ILevel2BookService level2BookService,
        IMarketDataProvider marketDataProvider,
        IMarketDataService marketDataService,
        ISecurityTokenProvider securityTokenProvider,
        IAppHealthMetrics appHealthMetrics,
        DetectorCoordinator detectorCoordinator,
        IntentionCalculator intentionCalculator,
        FlowCalculator flowCalculator,
        AbsorptionCalculator absorption)
    {
        _level2BookService = level2BookService;
        _marketDataProvider = marketDataProvider;
        _appHealthMetrics = appHealthMetrics;
        _coordinator = detectorCoordinator;
        _intention = intentionCalculator;
        _flow = flowCalculator;
        _absorption = absorption;
        // Captures the context of the constructing thread; the view model has to be built on the
        // UI thread for ObserveOn(_scheduler) to deliver there.
        _scheduler = new SynchronizationContextScheduler(SynchronizationContext.Current);

        // Settings-driven calculator sync (Flow/Intention knobs).
        Settings.PropertyChanged += OnMicrostructureSettingsPropertyChanged;
        Settings.TierLow.PropertyChanged += OnTierPropertyChanged;
        Settings.TierMid.PropertyChanged += OnTierPropertyChanged;
        Settings.TierHigh.PropertyChanged += OnTierPropertyChanged;
        _persistMicrostructureTimer.Tick += PersistMicrostructureTick;
        OpenSettingsCommand = new RelayCommand(OnOpenSettings);
        OpenLegendCommand = new RelayCommand(OnOpenLegend);
        DismissWelcomeCommand = new RelayCommand(OnDismissWelcome);
        HomeCommand = new RelayCommand(CycleYZoomMode);
        StopChartCommand = new RelayCommand(() => ManualXEnd = DateTime.Now);
        PlayChartCommand = new RelayCommand(() => ManualXEnd = null);

        _pruneTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(5) };
        _pruneTimer.Tick += (_, _) => PruneOldItems();
        _pruneTimer.Start();

        _flowDecayTimer = new DispatcherTimer(DispatcherPriority.Background) { Interval = TimeSpan.FromMilliseconds(500) };
        _flowDecayTimer.Tick += (_, _) =>
        {
            using var uiScope = _appHealthMetrics.MeasureUiUpdate("microstructure.decay", UiUpdateTrigger.Timer, Symbol);
            OnFlowDecayTick();
        };

        _symbolWatcher = this.Observe(x => x.Symbol, true, false)
            .Subscribe(OnSymbolChanged);

        // Pin or release the chart viewport as the live session (connection
        // plus security token) becomes unavailable or comes back.
        _connectionWatcher = marketDataService.ConnectionPhaseObservable
            .Select(status => status == ConnectionPhase.Connected)
            .CombineLatest(
                securityTokenProvider.SecurityTokenObservable.Select(t => t != null),
                (ready, hasToken) => ready && hasToken)
            .DistinctUntilChanged()
            .ObserveOn(_scheduler)
            .Subscribe(OnSessionLiveAvailabilityChanged);

        // ---- Wire paint-instrumentation back into the UI ------------------
        _onChartPaintLoadChanged = (_, level) =>
        {
            // The profiler event can be raised off the UI thread, so the property is set through
            // the UI scheduler.
            _scheduler.Schedule(() => ChartLoadLevel = level);
        };
        ChartRenderProfiler.BidAskPaintLoadLevelChanged += _onChartPaintLoadChanged;
        ChartLoadLevel = ChartRenderProfiler.BidAskPaintLoadLevel;

        // ---- View-side presentation defenses ------------------------------
        // Items stays unfiltered in the VM; the view binds to FilteredFeedItems
        // so rows older than MaxEventAgeSec or from disabled detectors are hidden.
        _feedItemsView = CollectionViewSource.GetDefaultView(Items);
        _feedItemsView.Filter = FeedItemMatchesMaxEventAgeFilter;

        // Seed the absorption rows with an empty snapshot.
        SyncAbsorptionRows(new AbsorptionLive(0, 0, 0, 0, 0, 0,
            AbsorptionSide.None, 0, Array.Empty<AbsorptionContributor>()));

        // ---- Load persisted UI settings ---------------------
        MicrostructureFeedPersistence.LoadInto(this);

        SyncCalculatorsFromSettings();

        // Show the welcome card only on first open; it is marked dismissed
        // right away so later opens skip it.
        IsWelcomeVisible = !Settings.WelcomeDismissed;
        if (IsWelcomeVisible)
        {
            Settings.WelcomeDismissed = true;
            FlushPersistMicrostructureSettings();
        }
    }

    /// <summary>
    /// Copies the current <see cref="MicrostructureFeedSettings"/> values into the flow and intention calculators.
    /// </summary>
    private void SyncCalculatorsFromSettings()
    {
        _flow.WindowSeconds = Settings.FlowWindowSeconds;
        _flow.SmoothingAlpha = Settings.FlowSmoothingAlpha;
        _flow.DeadZone = Settings.FlowDeadZone;
        _flow.ConfidenceFullVolume = Settings.FlowConfidenceFullVolume;
        _intention.SmoothingAlpha = Settings.IntentionSmoothingAlpha;
        _intention.DeadZone = Settings.IntentionDeadZone;
    }

    // ---- View-side ICollectionView with a per-event age cap --------------
    // Single live view instance for the lifetime of the VM. The filter is
    // wired once at construction; refresh on settings change and on the
    // five-second prune tick.
    private readonly ICollectionView _feedItemsView;

    /// <summary>
    /// View-side feed presentation collection. Bound to ItemsControl.ItemsSource
    /// in the XAML instead of <see cref="Items"/> so the per-event time text
    /// refresh can never resurrect an event older than
    /// <see cref="MicrostructureFeedSettings.MaxEventAgeSec"/>.
    /// </summary>
    public ICollectionView FilteredFeedItems => _feedItemsView;

    private bool FeedItemMatchesMaxEventAgeFilter(object obj)
    {
        if (obj is not FeedItem item) return false;
        // Event time is compared with local now, so events need a local or comparable Timestamp;
        // absorption events are stored as UTC.
        if (item.Timestamp < DateTime.Now.AddSeconds(-Settings.MaxEventAgeSec))
            return false;
        // Hide rows whose event type's detector is currently disabled in
        // settings without re-running detection — makes "disable this
        // detector" feel instant.
        return IsDetectorEventVisible(item.EventType);
    }

    private bool IsDetectorEventVisible(FeedEventType type) => type switch
    {
        FeedEventType.WallAppearing => Settings.EnableDetectorWalls,
        FeedEventType.WallRemoved => Settings.EnableDetectorWalls,
        FeedEventType.LiquidityThinning => Settings.EnableDetectorDepthBook,
        FeedEventType.BookExpansion => Settings.EnableDetectorDepthBook,
        FeedEventType.BookContraction => Settings.EnableDetectorDepthBook,
        FeedEventType.BookImbalance => Settings.EnableDetectorImbalance,
        FeedEventType.Cluster => Settings.EnableDetectorCluster,
        FeedEventType.LadderShift => Settings.EnableDetectorLadderShift,
        FeedEventType.PressureShift => Settings.EnableDetectorPressure,
        FeedEventType.LiquidityGap => Settings.EnableDetectorGap,
        FeedEventType.SpreadChange => Settings.EnableDetectorSpread,
        FeedEventType.LiquidityBuilding => Settings.EnableDetectorLiquidityBuild,
        FeedEventType.MmConcentration => Settings.EnableDetectorMmConcentration,
        FeedEventType.LiquidityMigration => Settings.EnableDetectorMigration,
        FeedEventType.QuoteChurn => Settings.EnableDetectorQuoteChurn,
        FeedEventType.BuyAbsorption => Settings.EnableDetectorAbsorption,
        FeedEventType.SellAbsorption => Settings.EnableDetectorAbsorption,
        _ => true,
    };

    public ICommand OpenSettingsCommand { get; }
    public ICommand OpenLegendCommand { get; }
    public ICommand DismissWelcomeCommand { get; }
    public ICommand HomeCommand { get; }
    public ICommand StopChartCommand { get; }
    public ICommand PlayChartCommand { get; }

    public bool IsChartLoadModerate => ChartLoadLevel == ChartRenderProfiler.LoadLevel.Moderate;
    public bool IsChartLoadHeavy => ChartLoadLevel == ChartRenderProfiler.LoadLevel.Heavy;
    public bool HasChartLoadWarning => ChartLoadLevel != ChartRenderProfiler.LoadLevel.Normal;

    /// <summary>
    /// Linked group the window belongs to, so the VM can publish a
    /// <see cref="SymbolPriceContext"/> back to the group when the user
    /// double-clicks a ladder row.
    /// </summary>
    public string LinkedGroupName { get; set; }

    /// <summary>
    /// Bound through the parent component so a double-click on any ladder row
    /// dispatches the chosen price to the linked group.
    /// </summary>
    public Action<SymbolPriceContext> SymbolPriceDispatch { get; set; }

    public void OnLadderRowDoubleClicked(double displayPrice, PriceBand rowClassification)
    {
        if (string.IsNullOrWhiteSpace(Symbol)) return;
        var ctx = new SymbolPriceContext(
            string.IsNullOrWhiteSpace(LinkedGroupName) ? null : LinkedGroupName,
            Symbol,
            displayPrice);
        SymbolPriceDispatch?.Invoke(ctx);
    }

    private void OnSymbolChanged(string symbol)
    {
        // Pending reconnect timers are cancelled first; otherwise one could fire after the switch
        // and subscribe the old symbol again.
        CancelL2Reconnect();
        CancelTimeSalesReconnect();
        // The L2 and T&S subscriptions are dropped before any state is cleared so no late push
        // from the old symbol lands in the freshly emptied collections.
        _subscription.Disposable = null;
        _timeSalesSubscription.Disposable = null;
        _previousSnapshot = null;
        // A new IntentionCalculator is created instead of being reset, so a build still running on
        // the source thread keeps its captured instance and cannot blend the old symbol's state
        // into the new one.
        _intention = new IntentionCalculator();
        Items.Clear();
        ChartPoints.Clear();
        ChartEvents.Clear();
        ChartHeatmap.Clear();
        ChartTrades.Clear();
        ChartTradeBuckets.Clear();
        ResetHistoricalBucketAccumulator();
        IntentionHistory.Clear();
        FlowHistory.Clear();
        AbsorptionHistory.Clear();
        AbsorptionStrengthHistory.Clear();
        RaiseTimeSeriesChanged();
        // Reset the per-symbol flow + absorption calculators so the new symbol
        // starts empty (no residual state from the previous symbol).
        _flow.Reset();
        _absorption.Reset();
        // Reset may restore the calculators' default knobs, so the persisted settings are copied
        // in again afterwards.
        SyncCalculatorsFromSettings();
        IntentionValue = 0;
        IntentionConfidence = 0;
        IntentionSlope = 0;
        IntentionContributors = Array.Empty<IntentionContributor>();
        IntentionBreakdown = Array.Empty<IntentionFeatureRow>();
        FlowValue = 0;
        FlowConfidence = 0;
        FlowSlope = 0;
        FlowContributors = Array.Empty<FlowContributor>();
        AbsorptionStrength = 0;
        AbsorptionActiveSide = AbsorptionSide.None;
        AbsorptionFlowScore = 0;
        AbsorptionDurationSec = 0;
        AbsorptionContributors = Array.Empty<AbsorptionContributor>();
        // Re-bind row arrays to empty live so a fresh symbol never leaks the
        // previous symbol's last-value cache into the new view.
        SyncAbsorptionRows(new AbsorptionLive(0, 0, 0, 0, 0, 0,
            AbsorptionSide.None, 0, Array.Empty<AbsorptionContributor>()));
        CrosshairTime = null;
        HoveredLadderBand = null;
        ResetChartViewportForNewSymbol();
        HasSymbol = !string.IsNullOrEmpty(symbol);
        HasReceivedEvents = false;

        if (!HasSymbol)
        {
            return;
        }

        SubscribeLevel2(symbol);
        RefreshTimeSalesSubscription();
    }

    private void SubscribeLevel2(string symbol)
    {
        CancelL2Reconnect();
        _subscription.Disposable = _level2BookService
            .ObserveBook(symbol)
            .Select(BuildL2PatchSafe)
            .Where(p => p != null)
            .ObserveOn(_scheduler)
            .Subscribe(
                p =>
                {
                    using var uiScope = _appHealthMetrics.MeasureUiUpdate("microstructure.l2", UiUpdateTrigger.Rx, symbol);
                    ApplyL2PatchSafe(p);
                },
                ex =>
                {
                    Logging.LogException(ex, "MicrostructureFeed L2 stream error");
                    ScheduleL2Resubscribe(symbol);
                },
                () => ScheduleL2Resubscribe(symbol));
    }

    /// <summary>
    /// Detector / intention failures must not tear down the Rx subscription.
    /// When this returns null the stream keeps running — the next L2 push
    /// will try again — and the exception is logged for diagnostics.
    /// </summary>
    private L2Patch BuildL2PatchSafe(L2BookSnapshot snapshot)
    {
        try
        {
            return BuildL2Patch(snapshot);
        }
        catch (Exception ex)
        {
            Logging.LogException(ex, "MicrostructureFeed BuildL2Patch");
            return null;
        }
    }

    private void ApplyL2PatchSafe(L2Patch patch)
    {
        try
        {
            ApplyL2Patch(patch);
        }
        catch (Exception ex)
        {
            Logging.LogException(ex, "MicrostructureFeed ApplyL2Patch");
        }
    }

    private void ScheduleL2Resubscribe(string symbol)
    {
        CancelL2Reconnect();

        // The resubscribe is skipped when the symbol has changed or been cleared since this stream
        // started, so a dead stream from an old symbol never re-arms.
        if (!HasSymbol || !string.Equals(Symbol, symbol, StringComparison.Ordinal))
            return;

        var timer = new DispatcherTimer { Interval = ReconnectDelay };
        _l2ReconnectTimer = timer;
        timer.Tick += (_, _) =>
        {
            timer.Stop();
            // Clears the field only when it still points at this timer; a newer timer set by a
            // later schedule call must stay cancellable.
            if (ReferenceEquals(_l2ReconnectTimer, timer))
                _l2ReconnectTimer = null;

            // The symbol is checked again at tick time because it can change during the 2 s
            // ReconnectDelay.
            if (HasSymbol && string.Equals(Symbol, symbol, StringComparison.Ordinal))
                SubscribeLevel2(symbol);
        };
        timer.Start();
    }

    private void CancelL2Reconnect()
    {
        _l2ReconnectTimer?.Stop();
        _l2ReconnectTimer = null;
    }

    private void OnMicrostructureSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            // Absorption toggles only refresh the view; the calculator checks Settings directly on
            // each push.
            case nameof(MicrostructureFeedSettings.EnableDetectorAbsorption):
                _feedItemsView.Refresh();
                break;
            case nameof(MicrostructureFeedSettings.EnableDetectorQuoteChurn):
            case nameof(MicrostructureFeedSettings.EnableDetectorPressure):
            case nameof(MicrostructureFeedSettings.EnableDetectorSpread):
            case nameof(MicrostructureFeedSettings.EnableDetectorCluster):
            case nameof(MicrostructureFeedSettings.EnableDetectorWalls):
            case nameof(MicrostructureFeedSettings.EnableDetectorDepthBook):
            case nameof(MicrostructureFeedSettings.EnableDetectorImbalance):
            case nameof(MicrostructureFeedSettings.EnableDetectorMigration):
            case nameof(MicrostructureFeedSettings.EnableDetectorLadderShift):
            case nameof(MicrostructureFeedSettings.EnableDetectorGap):
            case nameof(MicrostructureFeedSettings.EnableDetectorLiquidityBuild):
            case nameof(MicrostructureFeedSettings.EnableDetectorMmConcentration):
                _feedItemsView.Refresh();
                break;
            case nameof(MicrostructureFeedSettings.FlowWindowSeconds):
                _flow.WindowSeconds = Settings.FlowWindowSeconds;
                break;
            case nameof(MicrostructureFeedSettings.FlowSmoothingAlpha):
                _flow.SmoothingAlpha = Settings.FlowSmoothingAlpha;
                break;
            case nameof(MicrostructureFeedSettings.FlowDeadZone):
                _flow.DeadZone = Settings.FlowDeadZone;
                break;
            case nameof(MicrostructureFeedSettings.FlowConfidenceFullVolume):
                _flow.ConfidenceFullVolume = Settings.FlowConfidenceFullVolume;
                break;
            case nameof(MicrostructureFeedSettings.MaxEventAgeSec):
                _feedItemsView.Refresh();
                break;
        }

        // Every settings property, including ones not listed above, schedules a save.
        SchedulePersistMicrostructureSettings();
    }

    private void RefreshTimeSalesSubscription()
    {
        var needsSubscription = HasSymbol && !string.IsNullOrEmpty(Symbol);
        if (!needsSubscription)
        {
            CancelTimeSalesReconnect();
            _timeSalesSubscription.Disposable = null;
            _flowDecayTimer.Stop();
            return;
        }

        _flowDecayTimer.Start();
        _flow.WindowSeconds = Settings.FlowWindowSeconds;
        _flow.SmoothingAlpha = Settings.FlowSmoothingAlpha;
        _flow.DeadZone = Settings.FlowDeadZone;
        _flow.ConfidenceFullVolume = Settings.FlowConfidenceFullVolume;
        SubscribeTimeSales(Symbol);
    }

    private void SubscribeTimeSales(string symbol)
    {
        CancelTimeSalesReconnect();
        _timeSalesSubscription.Disposable = _marketDataProvider
            .GetTimeSalesObservable(symbol)
            .ObserveOn(_scheduler)
            .Subscribe(
                OnTimeSalesBatchSafe,
                ex =>
                {
                    Logging.LogException(ex, "MicrostructureFeed T&S stream error");
                    ScheduleTimeSalesResubscribe(symbol);
                },
                () => ScheduleTimeSalesResubscribe(symbol));
    }

    private void OnTimeSalesBatchSafe(IList<ITimeSaleData> batch)
    {
        try
        {
            OnTimeSalesBatch(batch);
        }
        catch (Exception ex)
        {
            Logging.LogException(ex, "MicrostructureFeed OnTimeSalesBatch");
        }
    }

    private void ScheduleTimeSalesResubscribe(string symbol)
    {
        CancelTimeSalesReconnect();

        if (!HasSymbol || !string.Equals(Symbol, symbol, StringComparison.Ordinal))
            return;

        var timer = new DispatcherTimer { Interval = ReconnectDelay };
        _tsReconnectTimer = timer;
        timer.Tick += (_, _) =>
        {
            timer.Stop();
            if (ReferenceEquals(_tsReconnectTimer, timer))
                _tsReconnectTimer = null;

            // Goes through RefreshTimeSalesSubscription rather than SubscribeTimeSales, so the
            // flow decay timer restarts and the flow knobs are reapplied along with the stream.
            if (HasSymbol && string.Equals(Symbol, symbol, StringComparison.Ordinal))
                RefreshTimeSalesSubscription();
        };
        timer.Start();
    }

    private void CancelTimeSalesReconnect()
    {
        _tsReconnectTimer?.Stop();
        _tsReconnectTimer = null;
    }

    private void OnTimeSalesBatch(IList<ITimeSaleData> batch)
    {
        // The stream also carries the level 1 bid/ask quote rows; only trades are prints.
        batch = batch.Where(t => t.DataType == TimeAndSaleDataType.Trade).ToList();
        if (batch.Count == 0) return;
        if (!HasReceivedEvents) HasReceivedEvents = true;

        // One timestamp is used for the whole batch, so prints are timed by arrival, not exchange
        // time.
        var now = DateTime.Now;

        // 1) Feed every trade into the chart trade ring.
        foreach (var t in batch)
        {
            if (t.Price <= 0 || t.Size <= 0) continue;
            AppendChartTradeCoalesced(now, t.Price, t.Size, t.TickType);
        }

        // 2) Age raw print cells into history and prune rings.
        TrimChartTrades();

        // 3) Flow calculator — receives the whole batch.
        var flow = _flow.Append((IReadOnlyList<ITimeSaleData>)batch, now);
        PublishFlow(flow, now);

        // 4) Absorption calculator — updates its own running state and
        //    emits levels/strength once per batch.
        _absorption.Append((IReadOnlyList<ITimeSaleData>)batch, now);
        EvaluateAndPublishAbsorption(now);
        RaiseTimeSeriesChanged();
    }

    private void OnFlowDecayTick()
    {
        // Tick-time decay keeps the score moving even when no trades arrive
        // for a few seconds. Absorption also re-evaluates each decay tick.
        var now = DateTime.Now;
        var live = _flow.Tick(now);
        PublishFlow(live, now);
        EvaluateAndPublishAbsorption(now);
        RaiseTimeSeriesChanged();
    }

    private void PublishFlow(FlowLive live, DateTime at)
    {
        FlowValue = live.Value;
        FlowConfidence = live.Confidence;
        FlowSlope = live.Slope;
        FlowContributors = live.Contributors;
        FlowHistory.Append(new FlowPoint(at, live.Value, live.Confidence));
        SyncFlowRows(live);
    }

    private void EvaluateAndPublishAbsorption(DateTime now)
    {
        var (live, kind) = _absorption.Evaluate(now, Settings);
        AbsorptionStrength = live.Strength;
        AbsorptionActiveSide = live.ActiveSide;
        AbsorptionFlowScore = live.FlowScore;
        AbsorptionDurationSec = live.DurationSec;
        AbsorptionContributors = live.Contributors;
        SyncAbsorptionRows(live);

        // Push the strength-history point so the AbsorptionStrengthChart
        // can show the rise/fall profile across the session.
        // Value axis: signed strength (buy -, sell +, neutral 0).
        var signedStrength = live.ActiveSide switch
        {
            AbsorptionSide.Buy => -live.Strength,
            AbsorptionSide.Sell => live.Strength,
            _ => 0,
        };
        AbsorptionHistory.Append(new AbsorptionPoint(now, signedStrength, live.ActiveSide));
        AbsorptionStrengthHistory.Append(new AbsorptionStrengthPoint(now, Math.Clamp(live.Strength, 0, 100)));

        // Strength, side and contributors above are always published, and the history points
        // always appended; only the discrete event below depends on kind, the toggle and side.
        if (kind == AbsorptionEventKind.None) return;

        // Respect the per-detector toggle so a user opting out of the
        // absorption feed event class gets neither the chart marker nor the
        // feed row. The strength / flow / contributor state above is still
        // published unconditionally.
        if (!Settings.EnableDetectorAbsorption) return;

        var side = live.ActiveSide;
        if (side == AbsorptionSide.None) return;

        // Translate the absorption event into a panel feed item + chart marker
        // so the user sees a discrete line in the left pane the same way they
        // see walls / clusters / pressure shifts from the other detectors.
        var feedEvt = new MicrostructureFeedEvent
        {
            Type = side == AbsorptionSide.Buy
                ? FeedEventType.BuyAbsorption
                : FeedEventType.SellAbsorption,
            // Buy-side absorption rides on the ask (passive sellers absorbing
            // buys); sell side rides on the bid.
            Side = side == AbsorptionSide.Buy ? BookSide.Ask : BookSide.Bid,
            Timestamp = now.ToUniversalTime(),
            Price = live.Mid,
            Size = (uint)Math.Min(uint.MaxValue,
                Math.Max(0, side == AbsorptionSide.Buy ? live.BuyVolume : live.SellVolume)),
            Strength = live.Strength,
            DurationSec = live.DurationSec,
        };
        var msg = FeedMessageGenerator.GenerateAbsorption(Symbol, feedEvt, kind);
        var item = new FeedItem(feedEvt, msg);
        Items.Insert(0, item);
        if (!HasReceivedEvents) HasReceivedEvents = true;

        // Push a discrete chart marker at the moment absorption was declared.
        if (Settings.ShowAbsorptionOnChart && feedEvt.Price > 0)
        {
            ChartEvents.Add(new BidAskChartEvent(
                feedEvt.Timestamp.ToLocalTime(),
                feedEvt.Price,
                feedEvt.Side,
                feedEvt.Type,
                feedEvt.Strength,
                item));
        }

        // Absorption inserts rows outside the L2 path, so the cap is applied here too.
        TrimItems();
    }

    private void AppendChartTradeCoalesced(DateTime time, double price, int size, TradeTickType tickType)
    {
        // Coalesce with the previous record when it is the same tick type
        // (same aggressor side) and at the same price within
        // <see cref="CoalesceWindow"/> (50 ms), so bursts do not fill the
        // ring with one marker per print. The <see cref="MaxClusterSpan"/>
        // ceiling stops one long-running cluster from chaining merges forever.
        if (ChartTrades.TryGetLast(out var last) &&
            last.TickType == tickType &&
            last.Price == price &&
            (time - last.Time) <= CoalesceWindow &&
            (time - _coalesceClusterStart) <= MaxClusterSpan)
        {
            // Clamp the merged size at int.MaxValue.
            var mergedSize = (long)last.Size + size;
            var capped = (int)Math.Min(int.MaxValue, mergedSize);
            // Mutate the tail in place rather than appending a second entry.
            ChartTrades.TryMutateLast(new ChartTradePrint(time, price, capped, tickType));
            return;
        }

        ChartTrades.Append(new ChartTradePrint(time, price, size, tickType));
        // New cluster start — the merge gate measures elapsed time from
        // here. Subsequent same-price merges continue until the run hits
        // MaxClusterSpan, at which point a fresh print on the same level
        // begins a new cluster instead of extending the marker indefinitely.
        _coalesceClusterStart = time;
    }

    /// <summary>
    /// Retires raw trade cells that have aged past <see cref="RawTradeRetention"/>
    /// into historical buckets, caps the raw ring at <see cref="MaxChartTrades"/>,
    /// and ages historical buckets out after <see cref="MaxChartRetention"/>.
    /// </summary>
    private void TrimChartTrades()
    {
        var now = DateTime.Now;
        var rawCutoff = now - RawTradeRetention;  // cells older than this are evicted
        var historicalCutoff = now - MaxChartRetention;

        // Age raw print cells out of the visible window into history buckets.
        PromoteAgedTradesToHistorical(rawCutoff);

        // Ring capacity is a hard upper bound — never exceed it on a busy
        // name even when the time filter alone would allow it.
        ChartTrades.TrimToCount(MaxChartTrades);

        // Historical bucket ring ages off at the wider retention so the user
        // can scroll back up to MaxChartRetention.
        ChartTradeBuckets.TrimWhileFront(historicalCutoff, (b, c) => b.Time < c);
    }

    /// <summary>
    /// Ages raw print cells older than <see cref="RawTradeRetention"/>
    /// into historical <see cref="ChartTradeBucket"/> cells, flushed per
    /// <see cref="HistoricalBucketTime"/> bin, while the raw ring keeps its
    /// short window.
    /// </summary>
    private void PromoteAgedTradesToHistorical(DateTime rawCutoff)
    {
        // Drain raw trades (oldest first) whose age exceeds the live window,
        // accumulating per-price cells.
        var binTicks = HistoricalBucketTime.Ticks;

        var count = ChartTrades.Count;
        // Assumes ChartTrades is in time order, oldest first, so the loop stops at the first trade
        // that is still inside the raw window.
        for (var i = 0; i < count; i++)
        {
            var trade = ChartTrades[i];
            if (trade.Time >= rawCutoff) break;

            // Bin-key the trade by its timestamp so a gap in the tape starts a
            // new bin instead of lumping trades into the previous one.
            var tradeBin = (trade.Time.Ticks / binTicks) * binTicks;

            // A trade in a different bin closes the open one first, so each flushed bucket holds
            // one 200 ms bin only.
            if (_openHistoricalBinTicks != -1 && tradeBin != _openHistoricalBinTicks)
                FlushOpenHistoricalBin();

            if (_openHistoricalBinTicks == -1)
                _openHistoricalBinTicks = tradeBin;

            // Price is quantised to 0.001 steps. 10.0004 and 10.0001 share key 10000, while
            // 10.0006 gets key 10001.
            var priceKey = (long)Math.Round(trade.Price / HistoricalBucketPriceStep);
            var acc = _openHistoricalCells.GetValueOrDefault(priceKey);
            // A trade carries AboveAsk, AtAsk, AtBid or BelowBid (as the level 1 data classes it
            // and the chart's raw prints read it), counted with Above, Ask, Bid and Below.
            switch (trade.TickType)
            {
                case TradeTickType.Above: case TradeTickType.AboveAsk: acc.SizeAbove = SaturatingAdd(acc.SizeAbove, trade.Size); break;
                case TradeTickType.Ask: case TradeTickType.AtAsk: acc.SizeAtAsk = SaturatingAdd(acc.SizeAtAsk, trade.Size); break;
                case TradeTickType.Bid: case TradeTickType.AtBid: acc.SizeAtBid = SaturatingAdd(acc.SizeAtBid, trade.Size); break;
                case TradeTickType.Below: case TradeTickType.BelowBid: acc.SizeBelow = SaturatingAdd(acc.SizeBelow, trade.Size); break;
                // Inside and any unlisted tick type are both counted as inside volume, so no size
                // is dropped from the bucket.
                default: acc.SizeInside = SaturatingAdd(acc.SizeInside, trade.Size); break;
            }
            _openHistoricalCells[priceKey] = acc;
        }

        // Removes exactly the trades the loop just accumulated, using the same time-below-cutoff
        // test, so no trade is counted twice or skipped.
        ChartTrades.TrimWhileFront(
            rawCutoff,
            (t, c) => t.Time < c);

        // Flush the open bin only once its whole window lies behind the cutoff.
        if (_openHistoricalBinTicks != -1
            && _openHistoricalBinTicks + binTicks <= rawCutoff.Ticks)
        {
            FlushOpenHistoricalBin();
        }
    }

    /// <summary>
    /// Emits one <see cref="ChartTradeBucket"/> per price cell aggregated by
    /// the accumulator, instead of one marker per print — collisions only
    /// happen when distinct prices share a <see cref="HistoricalBucketPriceStep"/> cell.
    /// </summary>
    private void FlushOpenHistoricalBin()
    {
        // An open bin with no cells, or no bin at all, is just reset, so no empty buckets are
        // appended.
        if (_openHistoricalBinTicks == -1 || _openHistoricalCells.Count == 0)
        {
            _openHistoricalBinTicks = -1;
            _openHistoricalCells.Clear();
            return;
        }

        // The bucket time is the bin start, rebuilt as local time because trade times come from
        // DateTime.Now.
        var barTime = new DateTime(_openHistoricalBinTicks, DateTimeKind.Local);
        foreach (var kvp in _openHistoricalCells)
        {
            // Turns the key back into a price. Key 10000 becomes 10.000, so the bucket price is
            // the rounded cell price, not any single print's price.
            var price = kvp.Key * HistoricalBucketPriceStep;
            var acc = kvp.Value;
            ChartTradeBuckets.Append(new ChartTradeBucket(
                barTime, price,
                acc.SizeAbove, acc.SizeAtAsk, acc.SizeInside, acc.SizeAtBid, acc.SizeBelow));
        }

        _openHistoricalBinTicks = -1;
        _openHistoricalCells.Clear();
    }

    /// <summary>
    /// Drops accumulated bin state when the user switches symbols so a fresh
    /// session does not inherit the previous symbol's leftover cells.
    /// </summary>
    private void ResetHistoricalBucketAccumulator()
    {
        _openHistoricalBinTicks = -1;
        _openHistoricalCells.Clear();
        _coalesceClusterStart = DateTime.MinValue;
    }

    /// <summary>
    /// Saturating addition for the small int accumulators used by
    /// <see cref="HistoricalBucketAcc"/>. Large sessions don't realistically
    /// exceed <c>int.MaxValue</c>, but the cap prevents silent overflow rather
    /// than relying on the assumption.
    /// </summary>
    private static int SaturatingAdd(int a, int b)
    {
        var sum = (long)a + b;
        // Caps at int.MaxValue. Adding 2,000,000,000 and 500,000,000 gives 2,147,483,647 instead
        // of wrapping negative.
        return sum <= int.MaxValue ? (int)sum : int.MaxValue;
    }

    private L2Patch BuildL2Patch(L2BookSnapshot snapshot)
    {
        // MicrostructureFeed view-model snapshot + detectors + Intention.
        var coordinator = _coordinator;
        var intention = _intention;
        var previousSnapshot = _previousSnapshot;
        var settings = Settings;

        var events = coordinator.RunAll(snapshot, previousSnapshot, settings);

        // Live settings tracking — operator changes propagate in next tick.
        intention.SmoothingAlpha = settings.IntentionSmoothingAlpha;
        intention.DeadZone = settings.IntentionDeadZone;

        var intentionLive = intention.Update(snapshot, previousSnapshot, events, snapshot.Timestamp);
        // Publishes this snapshot as the previous one only if no other build has replaced it since
        // it was read, so the next build diffs against the snapshot the detectors and intention
        // just consumed.
        Interlocked.CompareExchange(ref _previousSnapshot, snapshot, previousSnapshot);

        return new L2Patch(snapshot, events, intentionLive);
    }

    private void ApplyL2Patch(L2Patch patch)
    {
        var snapshot = patch.Snapshot;
        var events = patch.Events;
        var intentionLive = patch.Intention;

        IntentionValue = intentionLive.Value;
        IntentionConfidence = intentionLive.Confidence;
        IntentionSlope = intentionLive.Slope;
        IntentionContributors = intentionLive.TopContributors;
        IntentionBreakdown = intentionLive.Breakdown;
        SyncIntentionRows(intentionLive.Breakdown);
        IntentionHistory.Append(new IntentionPoint(DateTime.Now, intentionLive.Value, intentionLive.Confidence));

        // ---- Push L2 context into the Absorption calculator -----------------
        // Mid is the reference price for "did the market move while this side
        // defended the book?". One sample per L2 push.
        if (Settings.EnableDetectorAbsorption && (snapshot.BestBid > 0 || snapshot.BestAsk > 0))
        {
            // Use the mid when both sides are quoted, otherwise whichever side is.
            var mid = snapshot.BestBid > 0 && snapshot.BestAsk > 0
                ? (snapshot.BestBid + snapshot.BestAsk) / 2
                : snapshot.BestBid > 0 ? snapshot.BestBid : snapshot.BestAsk;
            _absorption.PushMarketContext(mid, 0, 0.01, DateTime.Now);
        }

        AddChartSample(snapshot);
        AddHeatmapSample(snapshot);
        foreach (var evt in events)
        {
            var message = FeedMessageGenerator.Generate(Symbol, evt);
            var feedItem = new FeedItem(evt, message);
            Items.Insert(0, feedItem);
            AddChartEvent(evt, snapshot, feedItem);
        }

        if (events.Count > 0 && !HasReceivedEvents)
        {
            HasReceivedEvents = true;
        }

        // Re-evaluate absorption after each L2 push; quiet-book periods are
        // covered by the 500 ms flow-decay timer.
        if (Settings.EnableDetectorAbsorption)
            EvaluateAndPublishAbsorption(DateTime.Now);

        TrimItems();
        TrimChart();
        RaiseTimeSeriesChanged();
    }

    private void AddChartSample(L2BookSnapshot snapshot)
    {
        // Skips empty books so the chart line never drops to zero; a one-sided book still plots,
        // with 0 on the empty side.
        if (snapshot.BestBid <= 0 && snapshot.BestAsk <= 0)
        {
            return;
        }

        ChartPoints.Append(new BidAskChartPoint(DateTime.Now, snapshot.BestBid, snapshot.BestAsk));
        if (!HasReceivedEvents) HasReceivedEvents = true;
    }

    private void AddHeatmapSample(L2BookSnapshot snapshot)
    {
        if (snapshot.Bids.Count == 0 && snapshot.Asks.Count == 0)
        {
            return;
        }

        // Only the top 25 levels per side are kept per sample, which bounds memory per heatmap
        // entry.
        const int maxLevels = 25;

        var bidCount = Math.Min(snapshot.Bids.Count, maxLevels);
        var askCount = Math.Min(snapshot.Asks.Count, maxLevels);

        var bids = new BidAskHeatmapLevel[bidCount];
        var asks = new BidAskHeatmapLevel[askCount];

        for (var i = 0; i < bidCount; i++)
        {
            bids[i] = new BidAskHeatmapLevel(snapshot.Bids[i].Price, snapshot.Bids[i].Size);
        }

        for (var i = 0; i < askCount; i++)
        {
            asks[i] = new BidAskHeatmapLevel(snapshot.Asks[i].Price, snapshot.Asks[i].Size);
        }

        ChartHeatmap.Append(new BidAskHeatmapSample(DateTime.Now, snapshot.MedianLevelSize, bids, asks));
    }

    private void AddChartEvent(MicrostructureFeedEvent evt, L2BookSnapshot snapshot, FeedItem feedItem)
    {
        var price = evt.Price;
        // Events without a price are placed at the matching best quote, or the mid when no side
        // applies; if that is still not positive, no marker is drawn.
        if (price <= 0)
        {
            price = evt.Side switch
            {
                BookSide.Bid => snapshot.BestBid,
                BookSide.Ask => snapshot.BestAsk,
                _ => (snapshot.BestBid + snapshot.BestAsk) / 2,
            };
        }

        if (price <= 0) return;

        ChartEvents.Add(new BidAskChartEvent(
            evt.Timestamp.ToLocalTime(),
            price,
            evt.Side,
            evt.Type,
            evt.Strength,
            feedItem));
    }

    private void TrimChart()
    {
        var cutoff = DateTime.Now - MaxChartRetention;
        ChartPoints.TrimWhileFront(cutoff, (p, c) => p.Time < c);
        ChartHeatmap.TrimWhileFront(cutoff, (s, c) => s.Time < c);
        IntentionHistory.TrimWhileFront(cutoff, (p, c) => p.Time < c);
        FlowHistory.TrimWhileFront(cutoff, (p, c) => p.Time < c);
        AbsorptionHistory.TrimWhileFront(cutoff, (p, c) => p.Time < c);
        AbsorptionStrengthHistory.TrimWhileFront(cutoff, (p, c) => p.Time < c);

        // Chart event list — plain collection, trimmed by index.
        for (var i = ChartEvents.Count - 1; i >= 0; i--)
        {
            if (ChartEvents[i].Time < cutoff)
            {
                ChartEvents.RemoveAt(i);
            }
        }

        // Trades buffer is aged inside TrimChartTrades.
        TrimChartTrades();
    }

    private void RaiseTimeSeriesChanged()
    {
        // RaiseChanged is what triggers the chart to pull the new snapshots
        // and request a paint.
        ChartPoints.RaiseChanged();
        ChartHeatmap.RaiseChanged();
        ChartTrades.RaiseChanged();
        ChartTradeBuckets.RaiseChanged();
        IntentionHistory.RaiseChanged();
        FlowHistory.RaiseChanged();
        AbsorptionHistory.RaiseChanged();
        AbsorptionStrengthHistory.RaiseChanged();
    }

    // ---- Panel row sync helpers -------------------------------------------
    // Reuse the existing row instances whenever the count is unchanged so
    // the rows don't rebuild every tick. The first invocation (count = 0)
    // initializes the rows.

    private void SyncIntentionRows(IReadOnlyList<IntentionFeatureRow> rows)
    {
        // An empty breakdown leaves the previous rows in place instead of clearing the panel.
        if (rows.Count == 0) return;

        // Rows are rebuilt only when the count changes; otherwise the existing row objects are
        // updated in place so bindings don't churn each tick.
        if (IntentionRows.Count != rows.Count)
        {
            IntentionRows.Clear();
            foreach (var r in rows) IntentionRows.Add(new IntentionRowVm(r));
            return;
        }
        for (var i = 0; i < rows.Count; i++) IntentionRows[i].UpdateFrom(rows[i]);
    }

    private void SyncFlowRows(FlowLive live)
    {
        // Buy/sell/delta rows carry a percent-of-total value so the user reads
        // imbalance directly.
        var total = live.BuyVolume + live.SellVolume;
        var delta = (double)(live.BuyVolume - live.SellVolume);
        // Shares are guarded against a zero total. For buy 300 and sell 100, delta is 200 and the
        // row shows 50, buy 75 and sell -75.
        var normDelta = total > 0 ? delta / total : 0;
        var buyShare = total > 0 ? (double)live.BuyVolume / total : 0;
        var sellShare = total > 0 ? (double)live.SellVolume / total : 0;

        var rows = new (string key, string label, IntentionFeatureCategory cat, string units, double current, double value)[]
        {
            ("flow.buy",        "Buy volume",  IntentionFeatureCategory.Dynamic,      "volume",     live.BuyVolume,     buyShare * 100),
            ("flow.sell",       "Sell volume", IntentionFeatureCategory.Dynamic,      "volume",     live.SellVolume,    -sellShare * 100),
            ("flow.delta",      "Delta",       IntentionFeatureCategory.Dynamic,      "volume",     delta,              normDelta * 100),
            ("flow.inside",     "Inside vol",  IntentionFeatureCategory.EventImpulse, "volume",     live.NeutralVolume, 0.0),
            ("flow.trades",     "Trades",      IntentionFeatureCategory.EventImpulse, "count",      live.TradeCount,    0.0),
            ("flow.window",     "Window (s)",  IntentionFeatureCategory.EventImpulse, "count",      _flow.WindowSeconds, 0.0),
            ("flow.score",      "Score",       IntentionFeatureCategory.Summary,      "score",      live.Value,         0.0),
            ("flow.confidence", "Confidence",  IntentionFeatureCategory.Summary,      "confidence", live.Confidence,    0.0),
            ("flow.slope",      "Slope",       IntentionFeatureCategory.Summary,      "slope",      live.Slope,         0.0),
        };

        // The row array has a fixed length of 9, so this rebuild happens only on the first call.
        if (FlowRows.Count != rows.Length)
        {
            FlowRows.Clear();
            foreach (var r in rows)
                FlowRows.Add(new FlowRowVm(r.key, r.label, r.cat, r.units, r.current, 0, r.value));
        }
        else
        {
            for (var i = 0; i < rows.Length; i++) FlowRows[i].UpdateFrom(rows[i].current, 0, rows[i].value);
        }
    }

    private void SyncAbsorptionRows(AbsorptionLive live)
    {
        // Sell volume is shown positive here while the strength chart signs sell as positive and
        // buy as negative.
        var rows = new (string key, string label, IntentionFeatureCategory cat, string units, double current)[]
        {
            ("abs.state",     "State",        IntentionFeatureCategory.Summary,      "count",  (int)live.ActiveSide),
            ("abs.flow",      "Flow score",   IntentionFeatureCategory.Dynamic,      "score",  live.FlowScore),
            ("abs.buy",       "Buy volume",   IntentionFeatureCategory.Dynamic,      "volume", live.BuyVolume),
            ("abs.sell",      "Sell volume",  IntentionFeatureCategory.Dynamic,      "volume", live.SellVolume),
            ("abs.delta",     "Δ price",      IntentionFeatureCategory.Dynamic,      "score",  live.DeltaPrice),
            ("abs.smallmove", "Small move",   IntentionFeatureCategory.Structural,   "score",  Settings.AbsorptionPriceMetric == AbsorptionPriceMetric.MidBps
                                              ? Settings.AbsorptionSmallMoveBps
                                              : Settings.AbsorptionSmallMoveTicks),
            ("abs.duration",  "Duration (s)", IntentionFeatureCategory.EventImpulse, "count",  live.DurationSec),
            ("abs.strength",  "Strength",     IntentionFeatureCategory.Summary,      "score",  live.Strength),
            ("abs.window",    "Window (s)",   IntentionFeatureCategory.EventImpulse, "count",  Settings.AbsorptionWindowSec),
        };

        if (AbsorptionRows.Count != rows.Length)
        {
            AbsorptionRows.Clear();
            foreach (var r in rows)
                AbsorptionRows.Add(new AbsorptionRowVm(r.key, r.label, r.cat, r.units, r.current, 0, 0));
        }
        else
        {
            for (var i = 0; i < rows.Length; i++) AbsorptionRows[i].UpdateFrom(rows[i].current, 0, 0);
        }
    }

    private void TrimItems()
    {
        // The cap is never below ItemsBacklogCap (50), even when the visible capacity is set
        // lower.
        var maxItems = Math.Max(_visibleItemsCapacity, ItemsBacklogCap);
        while (Items.Count > maxItems)
        {
            // Rows are inserted at index 0, so removing from the end drops the oldest.
            Items.RemoveAt(Items.Count - 1);
        }
    }

    /// <summary>
    /// Drops feed rows older than 300s (5 min). Bid/Ask chart events are separate; only this feed buffer is pruned here.
    /// </summary>
    private void PruneOldItems()
    {
        var cutoff = DateTime.Now.AddSeconds(-FeedItemRetentionSeconds);
        for (var i = Items.Count - 1; i >= 0; i--)
        {
            if (Items[i].Timestamp < cutoff)
            {
                Items.RemoveAt(i);
            }
        }

        // Re-evaluate the view so relative row times and the age filter stay current.
        _feedItemsView.Refresh();

        // Runs TrimChart on the 5 s timer too, so chart rings still age out while no L2 updates
        // arrive.
        TrimChart();
    }

    private void OnOpenSettings()
    {
        var dialog = new MicrostructureFeedSettingsWindow(Settings);

        if (dialog.ShowDialog() == true)
            FlushPersistMicrostructureSettings();
    }

    private void OnOpenLegend()
    {
        var legendWindow = new MicrostructureFeedLegendWindow(Settings);
        EventHandler showWelcome = (_, _) => IsWelcomeVisible = true;
        legendWindow.ShowWelcomeRequested += showWelcome;
        // The handler is detached on close so the closed window does not keep a delegate on this
        // view model.
        legendWindow.Closed += (_, _) => legendWindow.ShowWelcomeRequested -= showWelcome;
        legendWindow.Show();
    }

    private void OnDismissWelcome()
    {
        IsWelcomeVisible = false;
        if (!Settings.WelcomeDismissed)
        {
            Settings.WelcomeDismissed = true;
            FlushPersistMicrostructureSettings();
        }
    }

    private void ResetChartViewportForNewSymbol()
    {
        ChartYZoomMode = ChartYZoomMode.BidAsk;
        ManualXEnd = null;
        HomeSignal++;
    }

    private void CycleYZoomMode()
    {
        ChartYZoomMode = ChartYZoomMode switch
        {
            ChartYZoomMode.BidAsk => ChartYZoomMode.BidAskEvents,
            _ => ChartYZoomMode.BidAsk
        };
        // Changing the zoom mode also releases a pinned X end, and HomeSignal tells the view to
        // re-home.
        ManualXEnd = null;
        HomeSignal++;
    }

    /// <summary>
    /// Vertical zoom mode of the chart; changes are persisted.
    /// </summary>
    [ObservableProperty] private ChartYZoomMode _chartYZoomMode;

    /// <summary>
    /// MicrostructureFeedViewModel HomeSignal — applied by the Microstructure Feed View (X and Y modes).
    /// </summary>
    [ObservableProperty] private int _homeSignal;

    /// <summary>
    /// MicrostructureFeedViewModel IsWelcomeVisible — first-open welcome card; "Don't show again" persists WelcomeDismissed.
    /// </summary>
    [ObservableProperty] private bool _isWelcomeVisible;

    /// <summary>
    /// When the live session becomes unavailable, pin the chart viewport at
    /// the current time; when it returns, resume live auto-follow.
    /// </summary>
    private void OnSessionLiveAvailabilityChanged(bool canRunLive)
    {
        if (canRunLive)
        {
            ManualXEnd = null;
            return;
        }

        ManualXEnd = DateTime.Now;
    }

    public void Dispose()
    {
        // Settings are flushed before the handlers are detached so a save still pending in the
        // debounce timer is written, not lost.
        FlushPersistMicrostructureSettings();
        _persistMicrostructureTimer.Tick -= PersistMicrostructureTick;
        Settings.TierLow.PropertyChanged -= OnTierPropertyChanged;
        Settings.TierMid.PropertyChanged -= OnTierPropertyChanged;
        Settings.TierHigh.PropertyChanged -= OnTierPropertyChanged;
        Settings.PropertyChanged -= OnMicrostructureSettingsPropertyChanged;
        _pruneTimer.Stop();
        _flowDecayTimer.Stop();
        CancelL2Reconnect();
        CancelTimeSalesReconnect();
        _subscription.Dispose();
        _timeSalesSubscription.Dispose();
        _symbolWatcher.Dispose();
        _connectionWatcher.Dispose();
        // The static profiler event holds this handler, so it has to be detached or the view model
        // stays reachable after disposal.
        ChartRenderProfiler.BidAskPaintLoadLevelChanged -= _onChartPaintLoadChanged;
    }

    /// <summary>
    /// 400 ms debounce: every settings or tier change restarts this timer, so a burst of edits is
    /// saved once after the last change stops.
    /// </summary>
    private readonly DispatcherTimer _persistMicrostructureTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(400) };

    private void PersistMicrostructureTick(object sender, EventArgs e)
    {
        _persistMicrostructureTimer.Stop();
        MicrostructureFeedPersistence.SaveFrom(this);
    }

    private void SchedulePersistMicrostructureSettings()
    {
        // Stop then Start restarts the 400 ms interval, which is what makes this a trailing
        // debounce and not a fixed-rate save.
        _persistMicrostructureTimer.Stop();
        _persistMicrostructureTimer.Start();
    }

    private void FlushPersistMicrostructureSettings()
    {
        // The pending debounced save is cancelled so the flush cannot be followed by a second,
        // redundant save.
        _persistMicrostructureTimer.Stop();
        MicrostructureFeedPersistence.SaveFrom(this);
    }

    private void OnTierPropertyChanged(object sender, PropertyChangedEventArgs e) =>
        SchedulePersistMicrostructureSettings();

    // ---- Chart load indicator ---------------------------------------------

    /// <summary>
    /// Mirrors <see cref="ChartRenderProfiler.BidAskPaintLoadLevel"/> onto the
    /// UI thread.  Drives the "Chart load" badge that escalates when the
    /// painter is consuming most of the budget.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsChartLoadModerate))]
    [NotifyPropertyChangedFor(nameof(IsChartLoadHeavy))]
    [NotifyPropertyChangedFor(nameof(HasChartLoadWarning))]
    private ChartRenderProfiler.LoadLevel _chartLoadLevel;

    partial void OnWindowDurationChanged(TimeSpan value)
    {
        SchedulePersistMicrostructureSettings();
    }

    partial void OnManualXEndChanged(DateTime? value)
    {
        // Raised by name because the view listens for ChartViewportPinned whenever the manual end
        // changes.
        OnPropertyChanged("ChartViewportPinned");
    }

    partial void OnChartYZoomModeChanged(ChartYZoomMode value)
    {
        SchedulePersistMicrostructureSettings();
    }

    private sealed record L2Patch(
        L2BookSnapshot Snapshot,
        IReadOnlyList<MicrostructureFeedEvent> Events,
        IntentionLive Intention);
}
