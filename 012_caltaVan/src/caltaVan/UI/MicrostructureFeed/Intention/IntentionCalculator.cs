/*
 * Turns the current and previous order-book snapshots plus recent events into one published
 * intention score per call, along with confidence, a smoothed slope, the top three drivers and a
 * full breakdown. Update blends structural, dynamic and event features into a raw score in points.
 * It then applies an EMA, compresses values inside the deadzone, scales the result by confidence
 * and clamps it to ±100. The EMA, slope, rolling MADs and impulse state all carry over between
 * calls, so calls must come in frame order for one symbol.
 */
namespace caltaVan.UI.MicrostructureFeed.Intention;

using System;
using System.Collections.Generic;

/// <summary>
/// Stateful AI 3x3 'INTENTION' calculator. Owns all per-symbol rolling state
/// (robust-z MADs, EMA smoothing, event impulses, slope smoothing),
/// so callers never have to thread previous frames manually.
/// </summary>
public sealed class IntentionCalculator
{
    /// <summary>
    /// _prevSmoothed holds the EMA before deadzone compression. _prevPublished feeds the slope.
    /// _hasPrev marks whether either holds a real frame.
    /// </summary>
    private double _prevSmoothed;
    private double _prevPublished;
    private bool _hasPrev;
    private double _slopeSmoothed;
    /// <summary>
    /// Only the EMA and slope state are cleared. The rolling MADs and impulse state keep their
    /// history.
    /// </summary>
    public void Reset()
    {
        _prevSmoothed = 0;
        _prevPublished = 0;
        _slopeSmoothed = 0;
        _hasPrev = false;
    }

    public IntentionLive Update(
        L2BookSnapshot cur,
        L2BookSnapshot prev,
        IReadOnlyList<MicrostructureFeedEvent> events,
        DateTime now)
    {
        // 1) Features
        double fImb = IntentionFeatures.NearMidWeightedImbalance(cur, 0.15);
        double fWalls = IntentionFeatures.WallAsymmetry(cur, 3.0, 0.30);
        double fCluster = IntentionFeatures.ClusterAsymmetry(cur, 1.3);
        double fGrad = IntentionFeatures.DepthGradient(cur, 5);
        double fCom = IntentionFeatures.LadderCenterOfMass(cur);

        double fTop = IntentionFeatures.TopLevelPressureDelta(cur, prev, _madTopBid, _madTopAsk);
        double fFlow = IntentionFeatures.LiquidityFlowNearMid(cur, prev, _madFlow, 12);
        double fMig = IntentionFeatures.MigrationVelocity(cur, prev);

        // 2) Event impulses
        _impulses.Update(events, now);
        double fEvent = _impulses.SignedScore();

        // 3) Group scores
        double structural = 0.35 * fImb + 0.20 * fWalls + 0.15 * fCluster + 0.15 * fGrad + 0.15 * fCom;
        // The in-group weights sum to 1, and so do the group weights 0.45, 0.35 and 0.20. So if
        // every feature lies in -1..1, raw stays within ±100.
        double dynamic = 0.40 * fTop + 0.35 * fFlow + 0.25 * fMig;

        // 4) Raw composite (INTRADAY CALIBRATED)
        // Structural 0.45: current book state (imbalance, walls, gradient).
        // Dynamic 0.35: change vs previous frame (flow, migration, top-level pressure).
        // EventImpulse 0.20: triggering events.
        double raw = 100.0 * (0.45 * structural + 0.35 * dynamic + 0.20 * fEvent);

        // No-trade deadzone: below DeadZone the intention compresses toward neutral to kill chop noise.
        double alpha = Math.Clamp(SmoothingAlpha, 0.01, 1.0);
        // The first frame after Reset seeds the EMA with raw. The value stored as _prevSmoothed
        // is the EMA before the deadzone compression below.
        double smoothed = _hasPrev ? (alpha * raw + (1.0 - alpha) * _prevSmoothed) : raw;
        // With alpha 0.40, a previous EMA of 20 and a raw of 10 give 16, which is outside a
        // deadzone of 8 and stays 16. An EMA of 5 would publish as 1.75 while 5 is still stored,
        // so compression never feeds back into the EMA.
        double ema = smoothed;
        if (Math.Abs(smoothed) < DeadZone)
            smoothed *= 0.35;

        // 5) Confidence
        double confidence = IntentionConfidence.Compute(cur, _madSpread);

        // 6) Published = clamp(smoothed * confidence)
        double published = Math.Clamp(smoothed * confidence, -100.0, 100.0);

        // 7) Slope: frame-to-frame diff of the published score, EMA-smoothed
        double rawSlope = _hasPrev ? (published - _prevPublished) : 0.0;
        // Published 12.8 after 10 gives a rawSlope of 2.8; with a previous smoothed slope of 0,
        // the new slope is 1.4.
        _slopeSmoothed = 0.50 * rawSlope + 0.50 * _slopeSmoothed;

        _prevSmoothed = ema;
        _prevPublished = published;
        _hasPrev = true;

        // 8) Contributors (the 3 largest |score*weight|, signed) + full breakdown (component raw x weight).
        const double wStructImb = 0.35 * 0.45;
        // Each effective weight is the in-group weight times the group weight, e.g. 0.35 × 0.45 =
        // 0.1575. Summing 100 × weight × feature over the nine rows reproduces raw.
        const double wStructWall = 0.20 * 0.45;
        const double wStructCluster = 0.15 * 0.45;
        const double wStructGrad = 0.15 * 0.45;
        const double wStructCom = 0.15 * 0.45;
        const double wDynTop = 0.40 * 0.35;
        const double wDynFlow = 0.35 * 0.35;
        const double wDynMig = 0.25 * 0.35;
        const double wEvt = 0.20;

        IReadOnlyList<IntentionContributor> contributors = RankContributors(
            ("fImb", wStructImb * fImb, "Near-mid imbalance"),
            ("fWalls", wStructWall * fWalls, "Wall asymmetry"),
            ("fCluster", wStructCluster * fCluster, "Cluster asymmetry"),
            ("fGradient", wStructGrad * fGrad, "Depth gradient"),
            ("fCom", wStructCom * fCom, "Ladder center of mass"),
            ("fTop", wDynTop * fTop, "Top-level pressure Δ"),
            ("fFlow", wDynFlow * fFlow, "Liquidity flow"),
            ("fMigration", wDynMig * fMig, "Migration velocity"),
            ("fEventImpulse", wEvt * fEvent, "Event impulses"));

        // Each feature row's last number is its share of raw in score points. Summary rows carry 0
        // for that number and for the weight. Their Format key picks the display format.
        var breakdown = new[]
        {
            new IntentionFeatureRow("fImb", "Near-mid imbalance", IntentionFeatureCategory.Structural,
                fImb, wStructImb, 100.0 * wStructImb * fImb, "signed"),
            new IntentionFeatureRow("fWalls", "Wall asymmetry", IntentionFeatureCategory.Structural,
                fWalls, wStructWall, 100.0 * wStructWall * fWalls, "signed"),
            new IntentionFeatureRow("fCluster", "Cluster asymmetry", IntentionFeatureCategory.Structural,
                fCluster, wStructCluster, 100.0 * wStructCluster * fCluster, "signed"),
            new IntentionFeatureRow("fGradient", "Depth gradient", IntentionFeatureCategory.Structural,
                fGrad, wStructGrad, 100.0 * wStructGrad * fGrad, "signed"),
            new IntentionFeatureRow("fCom", "Ladder center of mass", IntentionFeatureCategory.Structural,
                fCom, wStructCom, 100.0 * wStructCom * fCom, "signed"),
            new IntentionFeatureRow("fTop", "Top-level pressure Δ", IntentionFeatureCategory.Dynamic,
                fTop, wDynTop, 100.0 * wDynTop * fTop, "signed"),
            new IntentionFeatureRow("fFlow", "Liquidity flow", IntentionFeatureCategory.Dynamic,
                fFlow, wDynFlow, 100.0 * wDynFlow * fFlow, "signed"),
            new IntentionFeatureRow("fMigration", "Migration velocity", IntentionFeatureCategory.Dynamic,
                fMig, wDynMig, 100.0 * wDynMig * fMig, "signed"),
            new IntentionFeatureRow("fEventImpulse", "Event impulses", IntentionFeatureCategory.EventImpulse,
                fEvent, wEvt, 100.0 * wEvt * fEvent, "signed"),
            new IntentionFeatureRow("raw", "Raw score", IntentionFeatureCategory.Summary,
                raw, 0, 0, "score"),
            new IntentionFeatureRow("smoothed", "Smoothed (EMA)", IntentionFeatureCategory.Summary,
                smoothed, 0, 0, "score"),
            new IntentionFeatureRow("confidence", "Confidence ×", IntentionFeatureCategory.Summary,
                confidence, 0, 0, "confidence"),
            new IntentionFeatureRow("published", "Published score", IntentionFeatureCategory.Summary,
                published, 0, 0, "score"),
            new IntentionFeatureRow("slope", "Slope (per tick)", IntentionFeatureCategory.Summary,
                _slopeSmoothed, 0, 0, "slope"),
        };

        return new IntentionLive(published, confidence, _slopeSmoothed, contributors, breakdown);
    }

    private static IReadOnlyList<IntentionContributor> RankContributors(
        params (string Key, double Signed, string Label)[] items)
    {
        // Sorted by absolute contribution, largest first, with the sign kept. Array.Sort is
        // unstable, so the order of equal magnitudes is not fixed. The params array is fresh per
        // call, so sorting it in place is local.
        Array.Sort(items, static (a, b) => Math.Abs(b.Signed).CompareTo(Math.Abs(a.Signed)));
        int n = Math.Min(3, items.Length);
        var result = new IntentionContributor[n];
        for (int i = 0; i < n; i++)
            result[i] = new IntentionContributor(items[i].Label, items[i].Signed);
        return result;
    }

    // Long-lived rolling MADs owned by the calculator, not threaded through Update.
    private readonly RollingMad _madTopBid = new(200, 20);
    private readonly RollingMad _madTopAsk = new(200, 20);
    private readonly RollingMad _madFlow = new(200, 20);
    private readonly RollingMad _madSpread = new(200, 20);

    private readonly IntentionImpulseState _impulses = new();

    // === CALIBRATION DEFAULTS (editable at runtime) ===
    public double SmoothingAlpha { get; set; } = 0.40;
    /// <summary>
    /// DeadZone is compared against |EMA| in score points. SmoothingAlpha is clamped to 0.01..1.0
    /// when used, so a value of 1.0 turns smoothing off.
    /// </summary>
    public double DeadZone { get; set; } = 8.0;
}
