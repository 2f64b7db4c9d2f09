/*
 * Holds one tier's tunable thresholds for order-book event detection as observable properties that
 * a UI can bind to. Each property reads its backing field and writes through SetProperty, which
 * raises change notifications only when the stored value actually changes. Several integer and
 * double setters clamp the incoming value first, so the clamped value is both what gets compared
 * and what gets stored. CopyFrom pushes every value from another instance through these same
 * setters, so a copy re-applies the clamps and fires one notification per changed property.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;

namespace caltaVan.UI.MicrostructureFeed;

/// <summary>
/// Per-market-cap-tier numeric thresholds for microstructure detection.
/// </summary>
public sealed class MicrostructureFeedSensitivityTier : ObservableObject
{
    // Wall detection
    private double _wallSizeMultiplier = 4.0;
    /// <summary>
    /// uint thresholds like this one cannot go negative by type, and their setters do no range
    /// check, so 0 is stored as given.
    /// </summary>
    private uint _wallAbsoluteMinSize = 2000;
    private double _wallRemovalPercent = 70.0;

    // Imbalance
    private int _clusterLevels = 3;
    /// <summary>
    /// Field initializers never pass through the setters' clamps; the default of 3 cluster levels
    /// happens to lie inside ClusterLevels' 1..20 range.
    /// </summary>
    private uint _clusterSize = 8000;
    private double _imbalanceThresholdPercent = 65.0;

    // Pressure
    private double _pressureSizeChangeMultiplier = 3.0;
    private uint _pressureMinSizeChange = 200;

    // Liquidity gap
    private int _liquidityGapMinLevels = 2;
    /// <summary>
    /// Default of 2 gap levels lies inside the setter's 1..20 clamp.
    /// </summary>
    private uint _liquidityGapMaxShares = 2000;

    // Spread
    private double _spreadWideningMultiplier = 2.0;

    // Quote activity
    private int _quoteActivityUpdatesPerSec = 80;
    /// <summary>
    /// Updates-per-second default 80 lies inside its 1..500 clamp, while this window has no clamp
    /// at all.
    /// </summary>
    private double _quoteActivityWindowSec = 2.0;

    // Liquidity build
    private double _liquidityBuildWindowSec = 10.0;
    private uint _liquidityBuildMinSizeIncrease = 5000;

    // Depth drop
    private double _depthDropPercent = 30.0;
    private double _depthDropWindowSec = 5.0;

    // Book contraction
    private int _bookContractionMinPreviousLevels = 10;
    private int _bookContractionMinLevelsDropped = 2;
    /// <summary>
    /// Defaults 10, 2 and 8 lie inside the setters' 3..200, 1..100 and 1..95 ranges; a new default
    /// outside a range would survive until the first assignment through the property.
    /// </summary>
    private double _bookContractionLevelDropPercent = 8.0;

    // Absorption analysis
    private double _absorptionFlowThreshold = 60.0;
    private double _absorptionSmallMoveTicks = 2.0;
    private double _absorptionSmallMoveBps = 2.0;
    private double _absorptionMinDurationSec = 4.0;
    private uint _absorptionMinVolume = 20000;
    /// <summary>
    /// Flow default 60 lies inside 10..100, ticks and bps default 2 inside 0..50 and 0..100,
    /// duration 4 inside 1..120, and window 15 inside 3..120.
    /// </summary>
    private double _absorptionWindowSec = 15.0;

    // ────────────────────────────────────────
    //  Properties
    // ────────────────────────────────────────

    public double WallSizeMultiplier
    {
        get => _wallSizeMultiplier;
        // Unclamped double setters store any value as given; SetProperty compares it with the
        // current field and raises PropertyChanging and PropertyChanged only if they differ.
        set => SetProperty(ref _wallSizeMultiplier, value);
    }

    public uint WallAbsoluteMinSize
    {
        get => _wallAbsoluteMinSize;
        set => SetProperty(ref _wallAbsoluteMinSize, value);
    }

    public double WallRemovalPercent
    {
        get => _wallRemovalPercent;
        set => SetProperty(ref _wallRemovalPercent, value);
    }

    public int ClusterLevels
    {
        get => _clusterLevels;
        // Clamping happens before the comparison: assigning 25 stores 20, and if the field already
        // holds 20 no notification is raised.
        set => SetProperty(ref _clusterLevels, Math.Clamp(value, 1, 20));
    }

    public uint ClusterSize
    {
        get => _clusterSize;
        set => SetProperty(ref _clusterSize, value);
    }

    public double ImbalanceThresholdPercent
    {
        get => _imbalanceThresholdPercent;
        set => SetProperty(ref _imbalanceThresholdPercent, value);
    }

    public double PressureSizeChangeMultiplier
    {
        get => _pressureSizeChangeMultiplier;
        set => SetProperty(ref _pressureSizeChangeMultiplier, value);
    }

    public uint PressureMinSizeChange
    {
        get => _pressureMinSizeChange;
        set => SetProperty(ref _pressureMinSizeChange, value);
    }

    public int LiquidityGapMinLevels
    {
        get => _liquidityGapMinLevels;
        // Assigning 0 stores 1, so at least one level is always required.
        set => SetProperty(ref _liquidityGapMinLevels, Math.Clamp(value, 1, 20));
    }

    public uint LiquidityGapMaxShares
    {
        get => _liquidityGapMaxShares;
        set => SetProperty(ref _liquidityGapMaxShares, value);
    }

    public double SpreadWideningMultiplier
    {
        get => _spreadWideningMultiplier;
        set => SetProperty(ref _spreadWideningMultiplier, value);
    }

    public int QuoteActivityUpdatesPerSec
    {
        get => _quoteActivityUpdatesPerSec;
        // Assigning 0 stores 1 and 800 stores 500.
        set => SetProperty(ref _quoteActivityUpdatesPerSec, Math.Clamp(value, 1, 500));
    }

    public double QuoteActivityWindowSec
    {
        get => _quoteActivityWindowSec;
        set => SetProperty(ref _quoteActivityWindowSec, value);
    }

    public double LiquidityBuildWindowSec
    {
        get => _liquidityBuildWindowSec;
        set => SetProperty(ref _liquidityBuildWindowSec, value);
    }

    public uint LiquidityBuildMinSizeIncrease
    {
        get => _liquidityBuildMinSizeIncrease;
        set => SetProperty(ref _liquidityBuildMinSizeIncrease, value);
    }

    public double DepthDropPercent
    {
        get => _depthDropPercent;
        set => SetProperty(ref _depthDropPercent, value);
    }

    public double DepthDropWindowSec
    {
        get => _depthDropWindowSec;
        set => SetProperty(ref _depthDropWindowSec, value);
    }

    public int BookContractionMinPreviousLevels
    {
        get => _bookContractionMinPreviousLevels;
        // Assigning 2 stores 3, so a contraction check always needs at least three earlier levels.
        set => SetProperty(ref _bookContractionMinPreviousLevels, Math.Clamp(value, 3, 200));
    }

    public int BookContractionMinLevelsDropped
    {
        get => _bookContractionMinLevelsDropped;
        set => SetProperty(ref _bookContractionMinLevelsDropped, Math.Clamp(value, 1, 100));
    }

    /// <summary>% of levels (above best) that must have decreased for a contraction event. Default 8%.</summary>
    public double BookContractionLevelDropPercent
    {
        get => _bookContractionLevelDropPercent;
        // Assigning 0.5 stores 1 and 99 stores 95, so this percentage never reaches 0 or 100.
        set => SetProperty(ref _bookContractionLevelDropPercent, Math.Clamp(value, 1, 95));
    }

    public double AbsorptionFlowThreshold
    {
        get => _absorptionFlowThreshold;
        // Assigning 5 stores 10, and anything above 100 stores 100.
        set => SetProperty(ref _absorptionFlowThreshold, Math.Clamp(value, 10, 100));
    }

    public double AbsorptionSmallMoveTicks
    {
        get => _absorptionSmallMoveTicks;
        // Zero is allowed here, unlike the duration and window clamps, which start at 1 and 3.
        set => SetProperty(ref _absorptionSmallMoveTicks, Math.Clamp(value, 0, 50));
    }

    public double AbsorptionSmallMoveBps
    {
        get => _absorptionSmallMoveBps;
        set => SetProperty(ref _absorptionSmallMoveBps, Math.Clamp(value, 0, 100));
    }

    public double AbsorptionMinDurationSec
    {
        get => _absorptionMinDurationSec;
        set => SetProperty(ref _absorptionMinDurationSec, Math.Clamp(value, 1, 120));
    }

    public uint AbsorptionMinVolume
    {
        get => _absorptionMinVolume;
        set => SetProperty(ref _absorptionMinVolume, value);
    }

    public double AbsorptionWindowSec
    {
        get => _absorptionWindowSec;
        // Assigning 2 stores 3 and 200 stores 120.
        set => SetProperty(ref _absorptionWindowSec, Math.Clamp(value, 3, 120));
    }

    /// <summary>Copies all threshold values from another tier instance.</summary>
    public void CopyFrom(MicrostructureFeedSensitivityTier other)
    {
        // If other is null this first read throws before any value changes. Assignments then run
        // one by one through the setters, so a handler reacting to one change sees later
        // properties still holding their old values.
        WallSizeMultiplier = other.WallSizeMultiplier;
        WallAbsoluteMinSize = other.WallAbsoluteMinSize;
        WallRemovalPercent = other.WallRemovalPercent;
        ClusterLevels = other.ClusterLevels;
        ClusterSize = other.ClusterSize;
        ImbalanceThresholdPercent = other.ImbalanceThresholdPercent;
        PressureSizeChangeMultiplier = other.PressureSizeChangeMultiplier;
        PressureMinSizeChange = other.PressureMinSizeChange;
        LiquidityGapMinLevels = other.LiquidityGapMinLevels;
        LiquidityGapMaxShares = other.LiquidityGapMaxShares;
        SpreadWideningMultiplier = other.SpreadWideningMultiplier;
        QuoteActivityUpdatesPerSec = other.QuoteActivityUpdatesPerSec;
        QuoteActivityWindowSec = other.QuoteActivityWindowSec;
        LiquidityBuildWindowSec = other.LiquidityBuildWindowSec;
        LiquidityBuildMinSizeIncrease = other.LiquidityBuildMinSizeIncrease;
        DepthDropPercent = other.DepthDropPercent;
        DepthDropWindowSec = other.DepthDropWindowSec;
        BookContractionMinPreviousLevels = other.BookContractionMinPreviousLevels;
        BookContractionMinLevelsDropped = other.BookContractionMinLevelsDropped;
        BookContractionLevelDropPercent = other.BookContractionLevelDropPercent;
        AbsorptionFlowThreshold = other.AbsorptionFlowThreshold;
        AbsorptionSmallMoveTicks = other.AbsorptionSmallMoveTicks;
        AbsorptionSmallMoveBps = other.AbsorptionSmallMoveBps;
        AbsorptionMinDurationSec = other.AbsorptionMinDurationSec;
        AbsorptionMinVolume = other.AbsorptionMinVolume;
        // Values read from other already passed the same clamps, so re-applying them here leaves
        // every value as it was in other.
        AbsorptionWindowSec = other.AbsorptionWindowSec;
    }
}
