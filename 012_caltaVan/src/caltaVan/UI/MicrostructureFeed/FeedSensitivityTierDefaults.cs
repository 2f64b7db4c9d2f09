/*
 * Writes three fixed presets of detection thresholds into MicrostructureFeedSensitivityTier
 * objects. ApplyToTiers fills a low, a mid and a high tier in that order. Each preset method sets
 * the same 26 properties, overwriting whatever the tier held before. From low to high, most values
 * fall: size multipliers, minimum sizes, percentages, level counts and most windows.
 * LiquidityGapMaxShares, QuoteActivityWindowSec and the two absorption small-move values rise
 * instead.
 */
namespace caltaVan.UI.MicrostructureFeed
{
    public static class FeedSensitivityTierDefaults
    {
        /// <summary>
        /// The tiers are changed in place and nothing links them. Passing the same instance more
        /// than once leaves it with whichever preset ran last; one object passed for all three ends
        /// up with the high values.
        /// </summary>
        public static void ApplyToTiers(
            MicrostructureFeedSensitivityTier low,
            MicrostructureFeedSensitivityTier mid,
            MicrostructureFeedSensitivityTier high)
        {
            ApplyLow(low);
            ApplyMid(mid);
            ApplyHigh(high);
        }

        /// <summary>
        /// Low preset has the largest multipliers and minimums of the three. For example, it uses a
        /// 6× wall multiplier with a 4000-share floor, against 4× and 2000 in the mid preset.
        /// </summary>
        public static void ApplyLow(MicrostructureFeedSensitivityTier t)
        {
            t.WallSizeMultiplier               = 6.00;
            t.WallAbsoluteMinSize              = 4000;
            t.WallRemovalPercent               = 82;
            t.ClusterLevels                    = 4;
            t.ClusterSize                      = 12000;
            t.ImbalanceThresholdPercent        = 74;
            t.PressureSizeChangeMultiplier     = 4.50;
            t.PressureMinSizeChange            = 450;
            // The two gap limits move in opposite directions across presets. Here the minimum is 3
            // levels with at most 1200 shares, against 1 level and 3200 shares in the high preset.
            t.LiquidityGapMinLevels            = 3;
            t.LiquidityGapMaxShares            = 1200;
            t.SpreadWideningMultiplier         = 2.80;
            t.QuoteActivityUpdatesPerSec       = 130;
            // This window is the shortest of the three presets (1.2 s against 2.0 and 3.0), while
            // the update-rate threshold just above is the highest.
            t.QuoteActivityWindowSec           = 1.2;
            t.LiquidityBuildWindowSec          = 14;
            t.LiquidityBuildMinSizeIncrease    = 8500;
            t.DepthDropPercent                 = 42;
            t.DepthDropWindowSec               = 6.5;
            t.BookContractionMinPreviousLevels = 14;
            t.BookContractionMinLevelsDropped  = 3;
            t.BookContractionLevelDropPercent  = 14;
            t.AbsorptionFlowThreshold          = 72;
            // The small-move tolerances are 1 tick and 1 bp here, rising to 2 in the mid preset
            // and 3 in the high preset.
            t.AbsorptionSmallMoveTicks         = 1;
            t.AbsorptionSmallMoveBps           = 1;
            t.AbsorptionMinDurationSec         = 6;
            t.AbsorptionMinVolume              = 40000;
            t.AbsorptionWindowSec              = 20;
        }

        /// <summary>
        /// Mid preset: every value lies between the low and high presets.
        /// </summary>
        public static void ApplyMid(MicrostructureFeedSensitivityTier t)
        {
            t.WallSizeMultiplier               = 4.00;
            t.WallAbsoluteMinSize              = 2000;
            t.WallRemovalPercent               = 70;
            t.ClusterLevels                    = 3;
            t.ClusterSize                      = 8000;
            t.ImbalanceThresholdPercent        = 65;
            t.PressureSizeChangeMultiplier     = 3.00;
            t.PressureMinSizeChange            = 200;
            t.LiquidityGapMinLevels            = 2;
            t.LiquidityGapMaxShares            = 2000;
            t.SpreadWideningMultiplier         = 2.00;
            t.QuoteActivityUpdatesPerSec       = 80;
            t.QuoteActivityWindowSec           = 2.0;
            t.LiquidityBuildWindowSec          = 10;
            t.LiquidityBuildMinSizeIncrease    = 5000;
            t.DepthDropPercent                 = 30;
            t.DepthDropWindowSec               = 5.0;
            t.BookContractionMinPreviousLevels = 10;
            t.BookContractionMinLevelsDropped  = 2;
            t.BookContractionLevelDropPercent  = 8;
            t.AbsorptionFlowThreshold          = 60;
            t.AbsorptionSmallMoveTicks         = 2;
            t.AbsorptionSmallMoveBps           = 2;
            t.AbsorptionMinDurationSec         = 4;
            t.AbsorptionMinVolume              = 20000;
            t.AbsorptionWindowSec              = 15;
        }

        /// <summary>
        /// High preset has the smallest multipliers, minimums and percentages: a 2.5× wall
        /// multiplier, a 900-share floor, and a single dropped level for book contraction.
        /// </summary>
        public static void ApplyHigh(MicrostructureFeedSensitivityTier t)
        {
            t.WallSizeMultiplier               = 2.50;
            t.WallAbsoluteMinSize              = 900;
            t.WallRemovalPercent               = 58;
            t.ClusterLevels                    = 2;
            t.ClusterSize                      = 4500;
            t.ImbalanceThresholdPercent        = 57;
            t.PressureSizeChangeMultiplier     = 2.00;
            t.PressureMinSizeChange            = 100;
            t.LiquidityGapMinLevels            = 1;
            t.LiquidityGapMaxShares            = 3200;
            t.SpreadWideningMultiplier         = 1.45;
            t.QuoteActivityUpdatesPerSec       = 48;
            t.QuoteActivityWindowSec           = 3.0;
            t.LiquidityBuildWindowSec          = 6;
            t.LiquidityBuildMinSizeIncrease    = 2800;
            t.DepthDropPercent                 = 18;
            t.DepthDropWindowSec               = 3.5;
            t.BookContractionMinPreviousLevels = 6;
            // One dropped level is enough here, against 2 in the mid preset and 3 in the low
            // preset, provided the prior book had at least 6 levels.
            t.BookContractionMinLevelsDropped  = 1;
            t.BookContractionLevelDropPercent  = 4;
            t.AbsorptionFlowThreshold          = 50;
            t.AbsorptionSmallMoveTicks         = 3;
            t.AbsorptionSmallMoveBps           = 3;
            t.AbsorptionMinDurationSec         = 3;
            t.AbsorptionMinVolume              = 10000;
            t.AbsorptionWindowSec              = 10;
        }
    }
}
