/*
 * Computes order-book features from L2 snapshots and a decaying event-impulse score for the
 * intention display. Each feature compares bid-side terms against ask-side terms and mostly
 * squashes the difference with tanh into the range -1..+1. The three methods that take RollingMad
 * buffers call Add on the new sample before calling RobustZ, so each buffer gets one sample per
 * snapshot and must be fed in snapshot order. IntentionImpulseState adds signed per-event
 * magnitudes and decays them exponentially between calls to Update or Tick. The record structs
 * carry breakdown rows, the composed live read and history points to the UI.
 */
using System;
using System.Collections.Generic;

namespace caltaVan.UI.MicrostructureFeed.Intention;

/// <summary>
/// One breakdown row. The converters read only Contribution and Category, and they show no
/// contribution text for Summary rows.
/// </summary>
public readonly record struct IntentionFeatureRow(
  string Key,
  string Label,
  IntentionFeatureCategory Category,
  double Raw,
  double Weight,
  double Contribution,
  string Format);

/// <summary>
/// Feature set used by the intention render path. All inputs are either a current
/// <see cref="L2BookSnapshot"/>, the previous snapshot, or a small rolling MAD buffer for
/// robust z-scoring. The calling compute service is responsible for ordering calls and
/// maintaining buffers.
/// </summary>
public static class IntentionFeatures
{
  /// <summary>
  /// Serves both as a zero guard for denominators and as the tolerance for treating two prices as
  /// the same level.
  /// </summary>
  private const double Eps = 1e-9;

  /// <summary>
  /// Level i is weighted by exp(-decayK*i); with the default 0.15, level 5 weighs about 0.47 of
  /// level 0. For example, a bid of 100 against an ask of 50, both at level 0, gives 50/150 ≈ 0.33.
  /// </summary>
  public static double NearMidWeightedImbalance(L2BookSnapshot snap, double decayK = 0.15)
  {
    var bidVol = 0.0;
    var askVol = 0.0;
    for (var i = 0; i < snap.Bids.Count; i++) bidVol += snap.Bids[i].Size * Math.Exp(-decayK * i);
    for (var i = 0; i < snap.Asks.Count; i++) askVol += snap.Asks[i].Size * Math.Exp(-decayK * i);

    var sum = bidVol + askVol;
    return sum < Eps ? 0.0 : (bidVol - askVol) / sum;
  }

  /// <summary>
  /// Compares top-of-book size only while that side's best price is unchanged; a moved price gives
  /// a delta of 0, which is still fed to the buffer. An empty side in either snapshot returns 0
  /// without touching the buffers.
  /// </summary>
  public static double TopLevelPressureDelta(
    L2BookSnapshot cur, L2BookSnapshot? prev, RollingMad bidMad, RollingMad askMad)
  {
    if (prev == null || cur.Bids.Count == 0 || cur.Asks.Count == 0
        || prev.Bids.Count == 0 || prev.Asks.Count == 0)
      return 0.0;

    var bD = 0.0;
    var aD = 0.0;
    if (Math.Abs(cur.Bids[0].Price - prev.Bids[0].Price) < Eps)
      bD = cur.Bids[0].Size - (double)prev.Bids[0].Size;
    if (Math.Abs(cur.Asks[0].Price - prev.Asks[0].Price) < Eps)
      aD = cur.Asks[0].Size - (double)prev.Asks[0].Size;

    // Adding before RobustZ makes the current sample part of its own baseline.
    bidMad.Add(bD);
    askMad.Add(aD);
    var zD = bidMad.RobustZ(bD) - askMad.RobustZ(aD);
    // Scaling by 0.4 softens the output; a z difference of 2.5 gives tanh(1) ≈ 0.76.
    return Math.Tanh(0.4 * zD);
  }

  public static double LiquidityFlowNearMid(
    L2BookSnapshot cur, L2BookSnapshot? prev, RollingMad flowMad, int windowLevels = 12)
  {
    if (prev == null) return 0.0;

    DiffNearMid(cur.Bids, prev.Bids, windowLevels, out var bidAdd, out var bidRem);
    DiffNearMid(cur.Asks, prev.Asks, windowLevels, out var askAdd, out var askRem);

    // Bid additions and ask removals both count as positive flow, and bid removals and ask
    // additions as negative.
    var flow = (bidAdd - bidRem) + (askRem - askAdd);
    // The floor of 1 keeps a near-zero median from blowing up the ratio.
    var depth = Math.Max(1.0, cur.MedianLevelSize);
    var z = flow / depth;
    flowMad.Add(z);
    return Math.Tanh(0.5 * flowMad.RobustZ(z));
  }

  public static double WallAsymmetry(L2BookSnapshot snap, double multiplier = 3.0, double proximityK = 0.3)
  {
    var med = Math.Max(1.0, snap.MedianLevelSize);
    var bidStrength = SideWallStrength(snap.Bids, med, multiplier, proximityK);
    var askStrength = SideWallStrength(snap.Asks, med, multiplier, proximityK);
    // One bid level at 5× the median at index 0, with multiplier 3, gives strength 2 and tanh(0.5)
    // ≈ 0.46.
    return Math.Tanh((bidStrength - askStrength) / 4.0);
  }

  public static double ClusterAsymmetry(L2BookSnapshot snap, double minOversize = 1.3)
  {
    var med = Math.Max(1.0, snap.MedianLevelSize);
    var bidCluster = SideClusterStrength(snap.Bids, med, minOversize);
    var askCluster = SideClusterStrength(snap.Asks, med, minOversize);
    return Math.Tanh((bidCluster - askCluster) / 3.0);
  }

  /// <summary>
  /// The centre of mass is taken by level index on each side. The result is positive when the ask
  /// mass moves away from the top by more than the bid mass does.
  /// </summary>
  public static double MigrationVelocity(L2BookSnapshot cur, L2BookSnapshot? prev)
  {
    if (prev == null) return 0.0;
    var bidCom  = IndexWeightedCom(cur.Bids);
    var bidComP = IndexWeightedCom(prev.Bids);
    var askCom  = IndexWeightedCom(cur.Asks);
    var askComP = IndexWeightedCom(prev.Asks);

    var bidShift = bidCom  - bidComP;
    return Math.Tanh((askCom - askComP - bidShift) / 2.0);
  }

  public static double DepthGradient(L2BookSnapshot snap, int nearLevels = 5)
  {
    var bidNear = 0.0;
    var bidFar = 0.0;
    for (var i = 0; i < snap.Bids.Count; i++)
    {
      if (i < nearLevels) bidNear += snap.Bids[i].Size;
      else bidFar += snap.Bids[i].Size;
    }
    var askNear = 0.0;
    var askFar = 0.0;
    for (var i = 0; i < snap.Asks.Count; i++)
    {
      if (i < nearLevels) askNear += snap.Asks[i].Size;
      else askFar += snap.Asks[i].Size;
    }

    // Eps keeps an empty side at ratio 0 instead of dividing by zero. Ratios of 0.6 (bid) and 0.4
    // (ask) give tanh(0.4) ≈ 0.38.
    var bidRatio = bidNear / (bidNear + bidFar + Eps);
    var askRatio = askNear / (askNear + askFar + Eps);
    return Math.Tanh(2.0 * (bidRatio - askRatio));
  }

  public static double LadderCenterOfMass(L2BookSnapshot snap)
  {
    var bidCom = IndexWeightedCom(snap.Bids);
    var askCom = IndexWeightedCom(snap.Asks);
    // Positive when ask size sits deeper in the ladder than bid size.
    return Math.Tanh((askCom - bidCom) / 5.0);
  }

  // ----- helpers -----

  /// <summary>
  /// Total added/removed volume near-mid between two snapshots. Added = size grown at a price
  /// (or newly present) in cur; removed = price present in prev only (or shrunk).
  /// </summary>
  private static void DiffNearMid(
    IReadOnlyList<PriceLevel> cur, IReadOnlyList<PriceLevel> prev, int windowLevels,
    out double added, out double removed)
  {
    added = 0.0;
    removed = 0.0;
    // Only the first windowLevels levels of each side are compared.
    var cn = Math.Min(cur.Count, windowLevels);
    var pn = Math.Min(prev.Count, windowLevels);

    for (var ci = 0; ci < cn; ci++)
    {
      var p = cur[ci].Price;
      var s = cur[ci].Size;
      // Starts at 0 so a price that is new in cur counts its whole size as added.
      uint ps = 0;
      for (var pi = 0; pi < pn; pi++)
      {
        if (Math.Abs(prev[pi].Price - p) < Eps) { ps = prev[pi].Size; break; }
      }
      if (s > ps) added += (s - ps);
      else if (ps > s) removed += (ps - s);
    }
    // levels removed entirely beyond cur (e.g. price left the window)
    for (var pi = 0; pi < pn; pi++)
    {
      var p = prev[pi].Price;
      var found = false;
      for (var ci = 0; ci < cn; ci++)
      {
        if (Math.Abs(cur[ci].Price - p) < Eps) { found = true; break; }
      }
      // A prev price with no match in the cur window counts its whole size as removed.
      if (!found) removed += prev[pi].Size;
    }
  }

  /// <summary>
  /// Only the first 20 levels count. A level adds its excess over multiplier×median, discounted by
  /// exp(-proximityK*i), so oversized levels near the top weigh most.
  /// </summary>
  private static double SideWallStrength(
    IReadOnlyList<PriceLevel> side, double median, double multiplier, double proximityK)
  {
    double s = 0;
    var n = Math.Min(side.Count, 20);
    for (var i = 0; i < n; i++)
    {
      var ratio = side[i].Size / median;
      if (ratio >= multiplier)
        s += (ratio - multiplier) * Math.Exp(-proximityK * i);
    }
    return s;
  }

  /// <summary>
  /// Scores runs of consecutive levels, each at least minOversize×median, within the first 20
  /// levels. A lone oversized level scores 0.
  /// </summary>
  private static double SideClusterStrength(
    IReadOnlyList<PriceLevel> side, double median, double minOversize)
  {
    var n = Math.Min(side.Count, 20);
    var score = 0.0;
    var runLen = 0;
    var runSum = 0.0;
    var runStart = 0;

    double ScoreRun(int len, double sumOversize, int start)
    {
      if (len < 2) return 0.0;
      // Ratios 1.5, 2.0 and 1.6 starting at index 0 give 2 × 1.7 × 1 = 3.4.
      return (len - 1) * (sumOversize / len) * Math.Exp(-0.2 * start);
    }

    for (var i = 0; i < n; i++)
    {
      var ratio = side[i].Size / median;
      if (ratio >= minOversize)
      {
        if (runLen == 0) runStart = i;
        runLen++;
        runSum += ratio;
      }
      else
      {
        if (runLen > 0) { score += ScoreRun(runLen, runSum, runStart); runLen = 0; runSum = 0; }
      }
    }
    // Flushes a run that reaches the last scanned level.
    if (runLen > 0) score += ScoreRun(runLen, runSum, runStart);
    return score;
  }

  /// <summary>
  /// The result is the size-weighted mean index over the first 20 levels. Sizes [10, 0, 30] give
  /// 60/40 = 1.5; an empty side gives 0, the same as all size at the top.
  /// </summary>
  private static double IndexWeightedCom(IReadOnlyList<PriceLevel> side)
  {
    double num = 0, den = 0;
    var n = Math.Min(side.Count, 20);
    for (var i = 0; i < n; i++)
    {
      num += i * side[i].Size;
      den += side[i].Size;
    }
    return den < Eps ? 0.0 : num / den;
  }
}

/// <summary>
/// Running signed impulse score. Update decays the score and then adds the events. Tick only
/// decays.
/// </summary>
public sealed class IntentionImpulseState
{
  private double _value;
  private DateTime _lastUpdate;
  private bool _initialized;

  public double Raw => _value;

  public void Update(IReadOnlyList<MicrostructureFeedEvent> events, DateTime now)
  {
    // Decaying first lets this batch enter at full strength.
    Decay(now);
    for (var i = 0; i < events.Count; i++)
    {
      var ev = events[i];
      var mag = Magnitude(ev.Type);
      if (mag == 0) continue;
      // Magnitudes can be negative, so WallRemoved on the bid side subtracts 0.20; a side other
      // than Bid or Ask adds nothing.
      _value += mag * Sign(ev.Side);
    }
  }

  public void Tick(DateTime now) => Decay(now);

  /// <summary>
  /// Only this score is clamped; Raw can exceed ±1 when many events pile up.
  /// </summary>
  public double SignedScore() => Math.Clamp(_value, -1.0, 1.0);

  private void Decay(DateTime now)
  {
    // The first call only starts the clock, so there is no decay from the default DateTime.
    if (!_initialized)
    {
      _lastUpdate = now;
      _initialized = true;
      return;
    }
    var dt = (now - _lastUpdate).TotalSeconds;
    // A zero or backward time step resets the clock without decaying.
    if (dt <= 0) { _lastUpdate = now; return; }

    // half-life 2.5s
    var factor = Math.Exp(-dt * Math.Log(2) / 2.5);
    // dt of 2.5 s halves the value; 5 s leaves a quarter.
    _value *= factor;
    // Snaps tiny residues to exact zero.
    if (Math.Abs(_value) < 1e-5) _value = 0.0;
    _lastUpdate = now;
  }

  private static double Sign(BookSide side) => side switch
  {
    BookSide.Bid => +1.0,
    BookSide.Ask => -1.0,
    _ => 0.0
  };

  /// <summary>
  /// Per-event magnitude. The final sign is applied from the event's <c>Side</c>.
  /// </summary>
  private static double Magnitude(FeedEventType type) => type switch
  {
    FeedEventType.WallAppearing      => +0.18,
    FeedEventType.WallRemoved        => -0.20,
    FeedEventType.LiquidityThinning  => -0.12,
    FeedEventType.LiquidityBuilding  => +0.12,
    FeedEventType.PressureShift      => +0.14,
    FeedEventType.LiquidityGap       => -0.10,
    FeedEventType.Cluster            => +0.12,
    FeedEventType.LadderShift        => +0.10,
    FeedEventType.LiquidityMigration => +0.10,
    FeedEventType.BookExpansion      => +0.08,
    FeedEventType.BookContraction    => -0.08,
    FeedEventType.BookImbalance      => +0.10,
    FeedEventType.MmConcentration    => +0.06,
    FeedEventType.QuoteChurn         => 0.00,
    FeedEventType.SpreadChange       => 0.00,
    _ => 0.0
  };

  /// <summary>
  /// Per-type half-life in seconds: 4 for walls and clusters, 3 for ladder, gap, expansion,
  /// contraction and migration events, and 2 for all other types.
  /// </summary>
  public static double HalfLife(FeedEventType type) => type switch
  {
    FeedEventType.WallAppearing or FeedEventType.WallRemoved or FeedEventType.Cluster => 4.0,
    FeedEventType.LadderShift or FeedEventType.LiquidityGap or FeedEventType.BookExpansion
      or FeedEventType.BookContraction or FeedEventType.LiquidityMigration => 3.0,
    _ => 2.0
  };
}

/// <summary>
/// Composed live read consumed by the intention render path.
/// </summary>
public readonly record struct IntentionLive(
  double Value,
  double Confidence,
  double Slope,
  IReadOnlyList<IntentionContributor> TopContributors,
  IReadOnlyList<IntentionFeatureRow> Breakdown);

/// <summary>
/// One timestamped value-and-confidence sample.
/// </summary>
public readonly record struct IntentionPoint(DateTime Time, double Value, double Confidence);
