namespace caltaVan.UI.MicrostructureFeed.Intention;

using System;

/// <summary>
/// Intraday confidence. Highest while the book is tight and well-supported; low when
/// thin/wide/asymmetric. It multiplies the published score.
/// </summary>
public static class IntentionConfidence
{
    // Depth and symmetry are scaled over the number of rows per side the live feed delivers.
    public const int TargetLevelsPerSide = 10;

    /// <summary>
    /// Always returns a value in 0.25..1.0, so even a degraded book keeps a quarter of the smoothed
    /// score.
    /// </summary>
    public static double Compute(L2BookSnapshot snap, RollingMad spreadMad)
    {
        // 1) Spread tightness vs its rolling typical (z)
        double spreadQuality = ComputeSpreadQuality(snap, spreadMad);

        // 2) Depth support (min side count / target level count)
        double depthQuality = ComputeDepthQuality(snap);

        // 3) Cross-side symmetry (1 - normalized count difference)
        double symmetryQuality = ComputeSymmetryQuality(snap);

        // Combine (multiplicative), mapped onto 0.25..1.0
        double combined = spreadQuality * depthQuality * symmetryQuality;
        return 0.25 + 0.75 * Math.Clamp(combined, 0.0, 1.0);
    }

    private static double ComputeSpreadQuality(L2BookSnapshot snap, RollingMad spreadMad)
    {
        if (snap.Spread <= 0 || snap.BestBid <= 0 || snap.BestAsk <= 0)
            return 0.0;

        // Spreads that are not positive, or frames missing a best bid or ask, are never added to
        // the rolling window.
        spreadMad.Add(snap.Spread);
        double z = spreadMad.RobustZ(snap.Spread);
        // A spread at or tighter than its typical value gets full quality. Example: z = 2 gives
        // 0.5, and z of 4 or more gives 0.
        if (z <= 0)
            return 1.0;
        // Inverse linear: z=0 -> 1.0, z=4 -> 0.0
        return Math.Clamp(1.0 - z / 4.0, 0.0, 1.0);
    }

    private static double ComputeDepthQuality(L2BookSnapshot snap)
    {
        int n = Math.Min(snap.Bids.Count, snap.Asks.Count);
        if (n <= 0)
            return 0.0;
        // Example: 6 levels on the thinner side gives 0.6; 10 or more levels gives 1.0.
        return Math.Clamp(n / (double)TargetLevelsPerSide, 0.0, 1.0);
    }

    private static double ComputeSymmetryQuality(L2BookSnapshot snap)
    {
        int nb = snap.Bids.Count, na = snap.Asks.Count;
        if (nb + na <= 0)
            return 0.0;
        // 1 - normalized count difference
        return 1.0 - Math.Abs(nb - na) / (double)(nb + na);
    }
}
