/*
 * Holds the user-adjustable settings of the microstructure feed view as observable properties that
 * UI bindings can follow. Three sensitivity tiers hold threshold sets, and ActiveSensitivityColumn
 * picks one of them. Many threshold properties read straight through from that chosen tier. The
 * other properties switch detectors, chart surfaces and trade print types on or off, or hold
 * tuning numbers, several of them clamped on write. Computed panel and row flags are evaluated on
 * each read, and the setters they depend on raise change notifications for them. CopyFrom and
 * Clone copy values through the public setters, while the restore methods reset groups of settings
 * from a freshly built instance.
 */
using System;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using BaseUtils.Markets;
using caltaVan.UI.MicrostructureFeed.Absorption;

namespace caltaVan.UI.MicrostructureFeed
{
  /// <summary>
  /// Observable settings object. SetProperty stores a value and raises PropertyChanged only when it
  /// differs from the current one, and otherwise returns false. The compound setters below use that
  /// false to skip their dependent notifications.
  /// </summary>
  public sealed class MicrostructureFeedSettings : ObservableObject
  {
    // ??? Tiered sensitivity thresholds ??????????????????????????????????????????
    public MicrostructureFeedSettings()
    {
      // Each instance builds its own three tier objects, so two settings instances never share a
      // tier. ApplyToTiers then fills them, and the clone and restore paths below rely on a fresh
      // instance carrying these same starting values.
      TierLow = new MicrostructureFeedSensitivityTier();
      TierMid = new MicrostructureFeedSensitivityTier();
      TierHigh = new MicrostructureFeedSensitivityTier();
      FeedSensitivityTierDefaults.ApplyToTiers(TierLow, TierMid, TierHigh);
    }

    /// <summary>
    /// The tiers are get-only and fixed for the lifetime of the instance. Copying and restoring
    /// therefore change their contents in place instead of replacing them, so anything bound to a
    /// tier keeps the same reference.
    /// </summary>
    public MicrostructureFeedSensitivityTier TierLow { get; }
    public MicrostructureFeedSensitivityTier TierMid { get; }
    public MicrostructureFeedSensitivityTier TierHigh { get; }

    /// <summary>
    /// Starts on Mid, the same column that RestoreThresholdTiersToFactoryDefaults returns to.
    /// </summary>
    private FeedSensitivityColumn _activeSensitivityColumn = FeedSensitivityColumn.Mid;

    public FeedSensitivityColumn ActiveSensitivityColumn
    {
      get => _activeSensitivityColumn;
      set
      {
        // When the column is unchanged, SetProperty returns false and the flag notifications are
        // skipped. On a real change, IsLowActive, IsMidActive and IsHighActive are each
        // re-announced because they are computed from this field and have no storage of their own.
        if (!SetProperty(ref _activeSensitivityColumn, value))
          return;
        OnPropertyChanged(nameof(IsLowActive));
        OnPropertyChanged(nameof(IsMidActive));
        OnPropertyChanged(nameof(IsHighActive));
      }
    }

    /// <summary>
    /// For Low, Mid or High exactly one of these flags is true. For any other enum value all three
    /// are false, while ActiveTier still falls back to the Mid tier.
    /// </summary>
    public bool IsLowActive => ActiveSensitivityColumn == FeedSensitivityColumn.Low;
    public bool IsMidActive => ActiveSensitivityColumn == FeedSensitivityColumn.Mid;
    public bool IsHighActive => ActiveSensitivityColumn == FeedSensitivityColumn.High;

    /// <summary>
    /// Resolved on every read: Low maps to TierLow, High maps to TierHigh, and Mid or any other
    /// value maps to TierMid.
    /// </summary>
    public MicrostructureFeedSensitivityTier ActiveTier =>
      ActiveSensitivityColumn switch
      {
        FeedSensitivityColumn.Low => TierLow,
        FeedSensitivityColumn.High => TierHigh,
        _ => TierMid
      };

    // ??? Active thresholds derived from the selected tier ??????????????????????
    public double WallSizeMultiplier => ActiveTier.WallSizeMultiplier;
    /// <summary>
    /// Like WallSizeMultiplier above, each of these read-throughs asks ActiveTier at read time and
    /// caches nothing. So once ActiveSensitivityColumn moves from Mid to High, the next read
    /// returns the High tier's value.
    /// </summary>
    public uint WallAbsoluteMinSize => ActiveTier.WallAbsoluteMinSize;
    public double WallRemovalPercent => ActiveTier.WallRemovalPercent;
    public int ClusterLevels => ActiveTier.ClusterLevels;
    public uint ClusterSize => ActiveTier.ClusterSize;
    public double ImbalanceThresholdPercent => ActiveTier.ImbalanceThresholdPercent;
    public double PressureSizeChangeMultiplier => ActiveTier.PressureSizeChangeMultiplier;
    public uint PressureMinSizeChange => ActiveTier.PressureMinSizeChange;
    public int LiquidityGapMinLevels => ActiveTier.LiquidityGapMinLevels;
    public uint LiquidityGapMaxShares => ActiveTier.LiquidityGapMaxShares;
    public double SpreadWideningMultiplier => ActiveTier.SpreadWideningMultiplier;
    public int QuoteActivityUpdatesPerSec => ActiveTier.QuoteActivityUpdatesPerSec;
    public double QuoteActivityWindowSec => ActiveTier.QuoteActivityWindowSec;

    // Liquidity Build uses its own lookback window and ΔSize threshold
    public double LiquidityBuildWindowSec => ActiveTier.LiquidityBuildWindowSec;
    public uint LiquidityBuildMinSizeIncrease => ActiveTier.LiquidityBuildMinSizeIncrease;

    // Depth Drop tier-aware thresholds
    public double DepthDropPercent => ActiveTier.DepthDropPercent;
    public double DepthDropWindowSec => ActiveTier.DepthDropWindowSec;

    // Book Contraction tier-aware thresholds
    public int BookContractionMinPreviousLevels => ActiveTier.BookContractionMinPreviousLevels;
    public int BookContractionMinLevelsDropped => ActiveTier.BookContractionMinLevelsDropped;
    public double BookContractionLevelDropPercent => ActiveTier.BookContractionLevelDropPercent;

    // Absorption tier-aware thresholds
    public double AbsorptionFlowThreshold => ActiveTier.AbsorptionFlowThreshold;
    public double AbsorptionSmallMoveTicks => ActiveTier.AbsorptionSmallMoveTicks;
    public double AbsorptionSmallMoveBps => ActiveTier.AbsorptionSmallMoveBps;
    public double AbsorptionMinDurationSec => ActiveTier.AbsorptionMinDurationSec;
    public uint AbsorptionMinVolume => ActiveTier.AbsorptionMinVolume;
    public double AbsorptionWindowSec => ActiveTier.AbsorptionWindowSec;

    // ??? Live microstructure event display / chart ??????????? lifespan only ??????????????????????????????????
    private int _maxEventAgeSec = 90;
    public int MaxEventAgeSec
    {
      // Event lifespan only.
      get => _maxEventAgeSec;
      // The value is clamped to 1–300 seconds before SetProperty compares it. Setting 0 stores 1
      // and setting 500 stores 300. Setting 400 while already at 300 stores 300 again and raises
      // no change.
      set => SetProperty(ref _maxEventAgeSec, Math.Clamp(value, 1, 300));
    }

    private ChartEventDisplay _chartEventDisplay = ChartEventDisplay.Icons;
    public ChartEventDisplay ChartEventDisplay
    {
      get => _chartEventDisplay;
      set
      {
        // The three IsChartEventDisplay flags below are computed, so they are re-announced only
        // when the display mode really changed.
        if (!SetProperty(ref _chartEventDisplay, value)) return;
        OnPropertyChanged(nameof(IsChartEventDisplayNone));
        OnPropertyChanged(nameof(IsChartEventDisplayDots));
        OnPropertyChanged(nameof(IsChartEventDisplayIcons));
      }
    }
    /// <summary>
    /// At most one of these flags is true. A ChartEventDisplay value outside None, Dots and Icons
    /// leaves all three false.
    /// </summary>
    public bool IsChartEventDisplayNone  => ChartEventDisplay == ChartEventDisplay.None;
    public bool IsChartEventDisplayDots  => ChartEventDisplay == ChartEventDisplay.Dots;
    public bool IsChartEventDisplayIcons => ChartEventDisplay == ChartEventDisplay.Icons;

    /// <summary>
    /// Plain chart toggles. Each setter only stores the value and notifies through SetProperty,
    /// with no dependent flags.
    /// </summary>
    private bool _showHeatmap = true;
    public bool ShowHeatmap
    {
      get => _showHeatmap;
      set => SetProperty(ref _showHeatmap, value);
    }

    private bool _showVolumeChart;
    public bool ShowVolumeChart
    {
      get => _showVolumeChart;
      set => SetProperty(ref _showVolumeChart, value);
    }

    private bool _useSkiaCharts = true;
    public bool UseSkiaCharts
    {
      get => _useSkiaCharts;
      set => SetProperty(ref _useSkiaCharts, value);
    }

    private bool _showFutureGap = true;
    public bool ShowFutureGap
    {
      get => _showFutureGap;
      set => SetProperty(ref _showFutureGap, value);
    }

    private bool _showTradePrintsOnChart;
    public bool ShowTradePrintsOnChart
    {
      get => _showTradePrintsOnChart;
      set => SetProperty(ref _showTradePrintsOnChart, value);
    }


    // Per-TickType visibility toggles for trade prints on the chart.
    // Inside prints are hidden by default; all other types are shown.
    private bool _showTradePrintTypeAboveAsk = true;
    public bool ShowTradePrintTypeAboveAsk
    {
      get => _showTradePrintTypeAboveAsk;
      set => SetProperty(ref _showTradePrintTypeAboveAsk, value);
    }

    private bool _showTradePrintTypeAtAsk = true;
    public bool ShowTradePrintTypeAtAsk
    {
      get => _showTradePrintTypeAtAsk;
      set => SetProperty(ref _showTradePrintTypeAtAsk, value);
    }

    private bool _showTradePrintTypeInside;
    public bool ShowTradePrintTypeInside
    {
      get => _showTradePrintTypeInside;
      set => SetProperty(ref _showTradePrintTypeInside, value);
    }

    private bool _showTradePrintTypeAtBid = true;
    public bool ShowTradePrintTypeAtBid
    {
      get => _showTradePrintTypeAtBid;
      set => SetProperty(ref _showTradePrintTypeAtBid, value);
    }

    private bool _showTradePrintTypeBelowBid = true;
    public bool ShowTradePrintTypeBelowBid
    {
      get => _showTradePrintTypeBelowBid;
      set => SetProperty(ref _showTradePrintTypeBelowBid, value);
    }

    /// <summary>
    /// Maps a trade tick type to its visibility toggle. Any tick type not listed falls back to the
    /// Inside toggle, so such prints are hidden under the default settings and shown once
    /// ShowTradePrintTypeInside is turned on.
    /// </summary>
    public bool IsTradePrintTypeVisible(TradeTickType tickType) => tickType switch
    {
      TradeTickType.AboveAsk => ShowTradePrintTypeAboveAsk,
      TradeTickType.Ask => ShowTradePrintTypeAtAsk,
      TradeTickType.Inside => ShowTradePrintTypeInside,
      TradeTickType.Bid => ShowTradePrintTypeAtBid,
      TradeTickType.BelowBid => ShowTradePrintTypeBelowBid,
      _ => ShowTradePrintTypeInside,
    };


    // ??? Intention + Flow surface visibility / tuning ?????????????????????????
    // Two composite panels: Intention and Flow. Each has Bar / Chart /
    // Calculations mode toggles; only the bars are ON by default.
    private bool _showIntentionChart;
    public bool ShowIntentionChart
    {
      get => _showIntentionChart;
      set
      {
        // Besides the panel flags, this chart toggle also re-announces ShowChartRow. That row is
        // shown whenever any of the Intention, Flow or Absorption charts is on.
        if (!SetProperty(ref _showIntentionChart, value)) return;
        OnAnyIntentionSurfaceChanged();
        OnPropertyChanged(nameof(ShowChartRow));
      }
    }

    private bool _showIntentionBar = true;
    public bool ShowIntentionBar
    {
      get => _showIntentionBar;
      set
      {
        if (!SetProperty(ref _showIntentionBar, value)) return;
        OnAnyIntentionSurfaceChanged();
      }
    }

    private bool _showIntentionCalculations;
    public bool ShowIntentionCalculations
    {
      get => _showIntentionCalculations;
      set
      {
        // Calculations feed two kinds of computed flag. The Intention panel flags are refreshed
        // through OnAnyIntentionSurfaceChanged, and the calculation panel flag through
        // OnAnyCalculationsChanged.
        if (!SetProperty(ref _showIntentionCalculations, value)) return;
        OnAnyIntentionSurfaceChanged();
        OnAnyCalculationsChanged();
      }
    }

    /// <summary>
    /// The Intention panel is shown while any of its three surfaces is on. With the defaults (bar
    /// on, chart and calculations off) it evaluates to true.
    /// </summary>
    public bool ShowIntentionPanel => ShowIntentionChart || ShowIntentionBar || ShowIntentionCalculations;
    /// <summary>
    /// Requires both the shared calculations panel switch and the Intention calculations toggle.
    /// Both start false, so this starts false. The setters of ShowCalculationsPanel and
    /// ShowIntentionCalculations each raise its change.
    /// </summary>
    public bool ShowIntentionCalculationPanel => ShowCalculationsPanel && ShowIntentionCalculations;

    /// <summary>
    /// Called from each Intention surface setter after a real change, so bindings on the two
    /// computed panel flags refresh. Both flags read Intention toggles.
    /// </summary>
    private void OnAnyIntentionSurfaceChanged()
    {
      OnPropertyChanged(nameof(ShowIntentionPanel));
      OnPropertyChanged(nameof(ShowIntentionCalculationPanel));
    }

    private double _intentionSmoothingAlpha = 0.40;
    public double IntentionSmoothingAlpha
    {
      get => _intentionSmoothingAlpha;
      // Clamped to 0.05–1.0, so a zero or negative alpha is never stored. Setting 0 stores 0.05
      // and setting 2 stores 1.0; the default is 0.40.
      set => SetProperty(ref _intentionSmoothingAlpha, Math.Clamp(value, 0.05, 1.0));
    }

    private double _intentionDeadZone = 8.0;
    public double IntentionDeadZone
    {
      get => _intentionDeadZone;
      // Clamped to 0–50. Negative input stores 0 and 75 stores 50; the default is 8.
      set => SetProperty(ref _intentionDeadZone, Math.Clamp(value, 0.0, 50.0));
    }

    private bool _showFlowChart;
    public bool ShowFlowChart
    {
      get => _showFlowChart;
      set
      {
        // As with ShowIntentionChart, a real change also re-announces ShowChartRow.
        if (!SetProperty(ref _showFlowChart, value)) return;
        OnAnyFlowSurfaceChanged();
        OnPropertyChanged(nameof(ShowChartRow));
      }
    }

    private bool _showFlowBar = true;
    public bool ShowFlowBar
    {
      get => _showFlowBar;
      set
      {
        if (!SetProperty(ref _showFlowBar, value)) return;
        OnAnyFlowSurfaceChanged();
      }
    }

    private bool _showFlowCalculations;
    public bool ShowFlowCalculations
    {
      get => _showFlowCalculations;
      set
      {
        // Flow calculations re-announce ShowFlowPanel, and through OnAnyCalculationsChanged also
        // ShowIntentionCalculationPanel.
        if (!SetProperty(ref _showFlowCalculations, value)) return;
        OnAnyFlowSurfaceChanged();
        OnAnyCalculationsChanged();
      }
    }

    /// <summary>
    /// Uses the same any-surface rule as ShowIntentionPanel. It is true under the defaults because
    /// the Flow bar starts on.
    /// </summary>
    public bool ShowFlowPanel => ShowFlowChart || ShowFlowBar || ShowFlowCalculations;
    /// <summary>
    /// Computed from three chart toggles. The setters of ShowIntentionChart, ShowFlowChart and
    /// ShowAbsorptionChart each raise its change, so any further toggle added to this expression
    /// needs the same notification in its setter.
    /// </summary>
    public bool ShowChartRow => ShowIntentionChart || ShowFlowChart || ShowAbsorptionChart;

    private void OnAnyFlowSurfaceChanged()
    {
      OnPropertyChanged(nameof(ShowFlowPanel));
    }

    private bool _showCalculationsPanel;
    public bool ShowCalculationsPanel
    {
      get => _showCalculationsPanel;
      set
      {
        // Among the computed flags, this switch affects only ShowIntentionCalculationPanel, so
        // that is its single dependent notification.
        if (!SetProperty(ref _showCalculationsPanel, value)) return;
        OnAnyCalculationsChanged();
      }
    }

    private void OnAnyCalculationsChanged()
    {
      OnPropertyChanged(nameof(ShowIntentionCalculationPanel));
    }

    private double _flowWindowSeconds = 60.0;
    public double FlowWindowSeconds
    {
      get => _flowWindowSeconds;
      // Clamped to 5–600 seconds, so 2 stores 5 and 900 stores 600; the default is 60.
      set => SetProperty(ref _flowWindowSeconds, Math.Clamp(value, 5.0, 600.0));
    }

    private double _flowSmoothingAlpha = 0.35;
    public double FlowSmoothingAlpha
    {
      get => _flowSmoothingAlpha;
      // Same 0.05–1.0 clamp as the Intention alpha, with a default of 0.35.
      set => SetProperty(ref _flowSmoothingAlpha, Math.Clamp(value, 0.05, 1.0));
    }

    private double _flowDeadZone = 6.0;
    public double FlowDeadZone
    {
      get => _flowDeadZone;
      // Same 0–50 clamp as the Intention dead zone, with a default of 6.
      set => SetProperty(ref _flowDeadZone, Math.Clamp(value, 0.0, 50.0));
    }

    private int _flowConfidenceFullVolume = 50000;
    public int FlowConfidenceFullVolume
    {
      get => _flowConfidenceFullVolume;
      // Clamped to 1,000–1,000,000, so setting 0 stores 1,000 and the stored value always stays
      // above zero.
      set => SetProperty(ref _flowConfidenceFullVolume, Math.Clamp(value, 1000, 1000000));
    }

    // ??? Detector visibility (events drawn on the chart) ????????????????????????
    // Walls, Imbalance, Cluster, Ladder Shift and Absorption are enabled by default;
    // the other detectors start disabled.
    private bool _enableDetectorWalls = true;
    public bool EnableDetectorWalls
    {
      get => _enableDetectorWalls;
      set => SetProperty(ref _enableDetectorWalls, value);
    }

    private bool _enableDetectorDepthBook;
    public bool EnableDetectorDepthBook
    {
      get => _enableDetectorDepthBook;
      set => SetProperty(ref _enableDetectorDepthBook, value);
    }

    private bool _enableDetectorImbalance = true;
    public bool EnableDetectorImbalance
    {
      get => _enableDetectorImbalance;
      set => SetProperty(ref _enableDetectorImbalance, value);
    }

    private bool _enableDetectorCluster = true;
    public bool EnableDetectorCluster
    {
      get => _enableDetectorCluster;
      set => SetProperty(ref _enableDetectorCluster, value);
    }

    private bool _enableDetectorLadderShift = true;
    public bool EnableDetectorLadderShift
    {
      get => _enableDetectorLadderShift;
      set => SetProperty(ref _enableDetectorLadderShift, value);
    }

    private bool _enableDetectorPressure;
    public bool EnableDetectorPressure
    {
      get => _enableDetectorPressure;
      set => SetProperty(ref _enableDetectorPressure, value);
    }

    private bool _enableDetectorGap;
    public bool EnableDetectorGap
    {
      get => _enableDetectorGap;
      set => SetProperty(ref _enableDetectorGap, value);
    }

    private bool _enableDetectorSpread;
    public bool EnableDetectorSpread
    {
      get => _enableDetectorSpread;
      set => SetProperty(ref _enableDetectorSpread, value);
    }

    private bool _enableDetectorLiquidityBuild;
    public bool EnableDetectorLiquidityBuild
    {
      get => _enableDetectorLiquidityBuild;
      set => SetProperty(ref _enableDetectorLiquidityBuild, value);
    }

    private bool _enableDetectorMmConcentration;
    public bool EnableDetectorMmConcentration
    {
      get => _enableDetectorMmConcentration;
      set => SetProperty(ref _enableDetectorMmConcentration, value);
    }

    private bool _enableDetectorMigration;
    public bool EnableDetectorMigration
    {
      get => _enableDetectorMigration;
      set => SetProperty(ref _enableDetectorMigration, value);
    }

    private bool _enableDetectorQuoteChurn;
    public bool EnableDetectorQuoteChurn
    {
      get => _enableDetectorQuoteChurn;
      set => SetProperty(ref _enableDetectorQuoteChurn, value);
    }

    private bool _enableDetectorAbsorption = true;
    public bool EnableDetectorAbsorption
    {
      get => _enableDetectorAbsorption;
      set => SetProperty(ref _enableDetectorAbsorption, value);
    }

    // Visibility of Absorption / Sweep events on the chart, independent of the
    // specialized Absorption chart below.
    private bool _showAbsorptionOnChart = true;
    public bool ShowAbsorptionOnChart
    {
      get => _showAbsorptionOnChart;
      // Independent of ShowAbsorptionChart and does not feed ShowChartRow.
      set => SetProperty(ref _showAbsorptionOnChart, value);
    }


    // -- Absorption / Sweep Detector (visibility + calculation panel) -------------
    private bool _showAbsorptionChart;
    public bool ShowAbsorptionChart
    {
      get => _showAbsorptionChart;
      set
      {
        // Feeds ShowChartRow, so a real change re-announces it.
        if (!SetProperty(ref _showAbsorptionChart, value)) return;
        OnPropertyChanged(nameof(ShowChartRow));
      }
    }

    private bool _showAbsorptionCalculations;
    public bool ShowAbsorptionCalculations
    {
      get => _showAbsorptionCalculations;
      set => SetProperty(ref _showAbsorptionCalculations, value);
    }

    /// <summary>
    /// Has no initializer, so it starts at the enum's zero value. That is also the value the
    /// settings-tab restore copies from a fresh instance.
    /// </summary>
    private AbsorptionPriceMetric _absorptionPriceMetric;
    public AbsorptionPriceMetric AbsorptionPriceMetric
    {
      get => _absorptionPriceMetric;
      set => SetProperty(ref _absorptionPriceMetric, value);
    }

    private bool _useExpandedToolbar = false;
    public bool UseExpandedToolbar
    {
      get => _useExpandedToolbar;
      set => SetProperty(ref _useExpandedToolbar, value);
    }

    private bool _welcomeDismissed;
    public bool WelcomeDismissed
    {
      get => _welcomeDismissed;
      set => SetProperty(ref _welcomeDismissed, value);
    }

    // Chart row heights
    private double _intentionChartHeight;
    /// <summary>
    /// The row heights have no initializer and start at 0.0. CopyFrom carries them, but neither
    /// restore method resets them.
    /// </summary>
    public double IntentionChartHeight
    {
      get => _intentionChartHeight;
      set => SetProperty(ref _intentionChartHeight, value);
    }

    private double _volumeChartHeight;
    public double VolumeChartHeight
    {
      get => _volumeChartHeight;
      set => SetProperty(ref _volumeChartHeight, value);
    }

    private double _calcPanelHeight;
    public double CalcPanelHeight
    {
      get => _calcPanelHeight;
      set => SetProperty(ref _calcPanelHeight, value);
    }

    private bool _stableChartYAxis = true;
    public bool StableChartYAxis
    {
      get => _stableChartYAxis;
      set => SetProperty(ref _stableChartYAxis, value);
    }

    public MicrostructureFeedSettings Clone()
    {
      // Starts from a fully constructed instance with its own tier objects and then overwrites it,
      // so the clone shares no tier with this instance.
      var clone = new MicrostructureFeedSettings();
      clone.CopyFrom(this);
      return clone;
    }

    public void CopyFrom(MicrostructureFeedSettings other)
    {
      // Every assignment goes through a public setter, so clamps are applied again and this
      // instance raises PropertyChanged for each value that differs. The column is set before the
      // tier contents are copied, so a synchronous handler reacting to the column change still
      // sees the previous tier values.
      ActiveSensitivityColumn = other.ActiveSensitivityColumn;
      // Tier contents are copied into the existing tier objects, because the tier references are
      // get-only and cannot be replaced.
      TierLow.CopyFrom(other.TierLow);
      TierMid.CopyFrom(other.TierMid);
      TierHigh.CopyFrom(other.TierHigh);
      MaxEventAgeSec = other.MaxEventAgeSec;
      ChartEventDisplay = other.ChartEventDisplay;
      ShowHeatmap = other.ShowHeatmap;
      StableChartYAxis = other.StableChartYAxis;
      UseSkiaCharts = other.UseSkiaCharts;
      ShowFutureGap = other.ShowFutureGap;
      ShowVolumeChart = other.ShowVolumeChart;
      ShowTradePrintsOnChart = other.ShowTradePrintsOnChart;
      ShowTradePrintTypeAboveAsk = other.ShowTradePrintTypeAboveAsk;
      ShowTradePrintTypeAtAsk = other.ShowTradePrintTypeAtAsk;
      ShowTradePrintTypeInside = other.ShowTradePrintTypeInside;
      ShowTradePrintTypeAtBid = other.ShowTradePrintTypeAtBid;
      ShowTradePrintTypeBelowBid = other.ShowTradePrintTypeBelowBid;
      ShowIntentionChart = other.ShowIntentionChart;
      ShowIntentionBar = other.ShowIntentionBar;
      ShowIntentionCalculations = other.ShowIntentionCalculations;
      IntentionSmoothingAlpha = other.IntentionSmoothingAlpha;
      IntentionDeadZone = other.IntentionDeadZone;
      ShowFlowChart = other.ShowFlowChart;
      ShowFlowBar = other.ShowFlowBar;
      ShowFlowCalculations = other.ShowFlowCalculations;
      ShowCalculationsPanel = other.ShowCalculationsPanel;
      FlowWindowSeconds = other.FlowWindowSeconds;
      FlowSmoothingAlpha = other.FlowSmoothingAlpha;
      FlowDeadZone = other.FlowDeadZone;
      FlowConfidenceFullVolume = other.FlowConfidenceFullVolume;
      EnableDetectorWalls = other.EnableDetectorWalls;
      EnableDetectorDepthBook = other.EnableDetectorDepthBook;
      EnableDetectorImbalance = other.EnableDetectorImbalance;
      EnableDetectorCluster = other.EnableDetectorCluster;
      EnableDetectorLadderShift = other.EnableDetectorLadderShift;
      EnableDetectorPressure = other.EnableDetectorPressure;
      EnableDetectorGap = other.EnableDetectorGap;
      EnableDetectorSpread = other.EnableDetectorSpread;
      EnableDetectorLiquidityBuild = other.EnableDetectorLiquidityBuild;
      EnableDetectorMmConcentration = other.EnableDetectorMmConcentration;
      EnableDetectorMigration = other.EnableDetectorMigration;
      EnableDetectorQuoteChurn = other.EnableDetectorQuoteChurn;
      EnableDetectorAbsorption = other.EnableDetectorAbsorption;
      ShowAbsorptionOnChart = other.ShowAbsorptionOnChart;
      ShowAbsorptionChart = other.ShowAbsorptionChart;
      ShowAbsorptionCalculations = other.ShowAbsorptionCalculations;
      AbsorptionPriceMetric = other.AbsorptionPriceMetric;
      UseExpandedToolbar = other.UseExpandedToolbar;
      IntentionChartHeight = other.IntentionChartHeight;
      VolumeChartHeight = other.VolumeChartHeight;
      CalcPanelHeight = other.CalcPanelHeight;
    }


    /// <summary>Low / Mid / High thresholds only (does not touch detectors or intention/flow tuning).</summary>
    public void RestoreThresholdTiersToFactoryDefaults()
    {
      // Resets the existing tier objects in place with the same defaults the constructor applies,
      // then returns the column to Mid. If the column is already Mid, no change is raised for it.
      FeedSensitivityTierDefaults.ApplyToTiers(TierLow, TierMid, TierHigh);
      ActiveSensitivityColumn = FeedSensitivityColumn.Mid;
    }

    /// <summary>On/off for all microstructure detectors.</summary>
    public void RestoreVisibilityDetectorsToFactoryDefaults()
    {
      // A throwaway instance supplies the field initializer values, so each default is declared
      // only once, at its field. Afterwards Walls, Imbalance, Cluster, Ladder Shift and Absorption
      // are on and the other detectors are off. ShowAbsorptionOnChart is not touched here.
      var d = new MicrostructureFeedSettings();
      EnableDetectorWalls = d.EnableDetectorWalls;
      EnableDetectorDepthBook = d.EnableDetectorDepthBook;
      EnableDetectorImbalance = d.EnableDetectorImbalance;
      EnableDetectorCluster = d.EnableDetectorCluster;
      EnableDetectorLadderShift = d.EnableDetectorLadderShift;
      EnableDetectorPressure = d.EnableDetectorPressure;
      EnableDetectorGap = d.EnableDetectorGap;
      EnableDetectorSpread = d.EnableDetectorSpread;
      EnableDetectorLiquidityBuild = d.EnableDetectorLiquidityBuild;
      EnableDetectorMmConcentration = d.EnableDetectorMmConcentration;
      EnableDetectorMigration = d.EnableDetectorMigration;
      EnableDetectorQuoteChurn = d.EnableDetectorQuoteChurn;
      EnableDetectorAbsorption = d.EnableDetectorAbsorption;
    }

    /// <summary>
    /// Event lifespan, chart markers / dots, trade prints, Intention and Flow surfaces,
    /// and Absorption chart/calcs — but not detector on/off.
    /// </summary>
    public void RestoreSettingsTabToFactoryDefaults()
    {
      // Uses the same fresh-instance approach. Values not assigned here keep their current values,
      // including the tiers, the active column, the detector toggles, UseSkiaCharts,
      // ShowFutureGap, ShowVolumeChart, WelcomeDismissed and the row heights. Because setters are
      // used, clamps and dependent notifications such as ShowChartRow fire exactly as they would
      // for a manual change.
      var d = new MicrostructureFeedSettings();
      MaxEventAgeSec = d.MaxEventAgeSec;
      ChartEventDisplay = d.ChartEventDisplay;
      ShowHeatmap = d.ShowHeatmap;
      StableChartYAxis = d.StableChartYAxis;
      ShowTradePrintsOnChart = d.ShowTradePrintsOnChart;
      ShowTradePrintTypeAboveAsk = d.ShowTradePrintTypeAboveAsk;
      ShowTradePrintTypeAtAsk = d.ShowTradePrintTypeAtAsk;
      ShowTradePrintTypeInside = d.ShowTradePrintTypeInside;
      ShowTradePrintTypeAtBid = d.ShowTradePrintTypeAtBid;
      ShowTradePrintTypeBelowBid = d.ShowTradePrintTypeBelowBid;
      ShowIntentionChart = d.ShowIntentionChart;
      ShowIntentionBar = d.ShowIntentionBar;
      ShowIntentionCalculations = d.ShowIntentionCalculations;
      IntentionSmoothingAlpha = d.IntentionSmoothingAlpha;
      IntentionDeadZone = d.IntentionDeadZone;
      ShowFlowChart = d.ShowFlowChart;
      ShowFlowBar = d.ShowFlowBar;
      ShowFlowCalculations = d.ShowFlowCalculations;
      ShowCalculationsPanel = d.ShowCalculationsPanel;
      FlowWindowSeconds = d.FlowWindowSeconds;
      FlowSmoothingAlpha = d.FlowSmoothingAlpha;
      FlowDeadZone = d.FlowDeadZone;
      FlowConfidenceFullVolume = d.FlowConfidenceFullVolume;
      ShowAbsorptionOnChart = d.ShowAbsorptionOnChart;
      ShowAbsorptionChart = d.ShowAbsorptionChart;
      ShowAbsorptionCalculations = d.ShowAbsorptionCalculations;
      AbsorptionPriceMetric = d.AbsorptionPriceMetric;
      UseExpandedToolbar = d.UseExpandedToolbar;
    }
  }
}
