/*
 * Detects absorption, meaning strong one-sided aggressor flow that fails to move price past a
 * small limit, from buffered trades and price samples. Callers feed trades through Append and
 * price context through PushMarketContext. Evaluate then trims both buffers to the settings
 * window, sums buy and sell aggressor volume and measures the price move from the oldest to the
 * newest price sample in the window. From these it picks a candidate side. A three-state machine
 * turns that candidate into Begin, Update and End events, and every call also returns a live
 * snapshot with a 0–100 strength and labelled contributors. Reset clears buffers and episode
 * state.
 */
using BaseUtils.Markets;

namespace caltaVan.UI.MicrostructureFeed.Absorption;

public sealed class AbsorptionCalculator
{
    /// <summary>
    /// Idle has no candidate. Arming has seen a candidate side that has not yet held for the
    /// minimum duration. Active is a running episode.
    /// </summary>
    private enum EpisodeState { Idle, Arming, Active }

    private readonly struct TradeSample
    {
        public TradeSample(DateTime time, int size, TradeTickType tickType)
        {
            Time = time;
            Size = size;
            TickType = tickType;
        }

        public DateTime Time { get; }
        public int Size { get; }
        public TradeTickType TickType { get; }
    }

    private readonly struct MidSample
    {
        public MidSample(DateTime time, double mid, double last)
        {
            Time = time;
            Mid = mid;
            Last = last;
        }

        public DateTime Time { get; }
        public double Mid { get; }
        public double Last { get; }
    }

    private readonly Queue<TradeSample> _trades = new();
    private readonly Queue<MidSample> _mids = new();

    /// <summary>
    /// Converts price differences to ticks; it keeps 0.01 until PushMarketContext supplies a
    /// positive size.
    /// </summary>
    private double _tickSize = 0.01;

    public double UpdateIntervalSec { get; set; } = 5.0;
    /// <summary>
    /// The volume and duration at which those strength components reach their full weight; a value
    /// of zero or less makes the component 0.
    /// </summary>
    public long StrengthFullVolume { get; set; } = 100_000;
    public double StrengthFullDurationSec { get; set; } = 30.0;
    /// <summary>
    /// Hard caps on the buffers that drop the oldest entries first, independent of the time window.
    /// </summary>
    public int MaxBufferedTrades { get; set; } = 10_000;
    public int MaxMidSamples { get; set; } = 4096;

    private EpisodeState _state = EpisodeState.Idle;
    /// <summary>
    /// Holds the candidate side through both Arming and Active, so the Active branch compares
    /// against it too.
    /// </summary>
    private AbsorptionSide _armingSide = AbsorptionSide.None;
    private DateTime _armedAt;
    /// <summary>
    /// Set from _armedAt, so an episode's duration includes its arming time.
    /// </summary>
    private DateTime _episodeStartedAt;
    private DateTime _lastUpdateEmittedAt;
    /// <summary>
    /// Highest strength seen while Active; the End event reports it.
    /// </summary>
    private double _peakStrength;

    public void Reset()
    {
        _trades.Clear();
        _mids.Clear();
        _state = EpisodeState.Idle;
        _armingSide = AbsorptionSide.None;
        _armedAt = default;
        _episodeStartedAt = default;
        _lastUpdateEmittedAt = default;
        _peakStrength = 0.0;
    }

    public void PushMarketContext(double mid, double last, double tickSize, DateTime now)
    {
        if (tickSize > 0) _tickSize = tickSize;

        // A sample is kept if either price is positive; ExtractPriceFrame substitutes the other
        // field for a non-positive one.
        if (mid <= 0.0 && last <= 0.0) return;

        _mids.Enqueue(new MidSample(now, mid, last));
        while (_mids.Count > MaxMidSamples)
            _mids.Dequeue();
    }

    public void Append(IReadOnlyList<ITimeSaleData> batch, DateTime arrivalTime)
    {
        for (var i = 0; i < batch.Count; i++)
        {
            var ts = batch[i];
            if (ts.Size <= 0) continue;
            // Every trade in the batch is stamped with the batch's arrival time, not its own time,
            // so window eviction goes by arrival. Trades with zero or negative size are skipped.
            _trades.Enqueue(new TradeSample(arrivalTime, ts.Size, ts.TickType));
        }

        while (_trades.Count > MaxBufferedTrades)
            _trades.Dequeue();
    }

    public (AbsorptionLive Live, AbsorptionEventKind Event) Evaluate(DateTime now, MicrostructureFeedSettings settings)
    {
        // The window is never shorter than 1 second.
        var window = Math.Max(1.0, settings.AbsorptionWindowSec);
        var cutoff = now - TimeSpan.FromSeconds(window);

        // Eviction must run before the sums and the price frame so that both cover only the
        // window.
        EvictToWindow(cutoff);

        var (buyVol, sellVol) = SumVolumes();
        var aggressorVol = buyVol + sellVol;

        // E.g. buy 7,000 and sell 3,000 give (4,000 / 10,000) × 100 = +40; with no aggressor
        // volume the score is 0.
        var flowScore = aggressorVol > 0
            ? Math.Clamp((buyVol - sellVol) / (double)aggressorVol * 100.0, -100.0, 100.0)
            : 0.0;

        var (midNow, lastNow, midThen, lastThen, hasFrame) = ExtractPriceFrame();

        var deltaPrice = ComputeDeltaPrice(settings.AbsorptionPriceMetric, midNow, midThen, lastNow, lastThen);
        // The small-move limit takes the metric's unit, basis points for MidBps and ticks
        // otherwise.
        var smallMove = settings.AbsorptionPriceMetric == AbsorptionPriceMetric.MidBps
            ? settings.AbsorptionSmallMoveBps
            : settings.AbsorptionSmallMoveTicks;

        var candidateSide = DetermineCandidateSide(flowScore, buyVol, sellVol, deltaPrice, smallMove, settings);

        var evt = AbsorptionEventKind.None;
        double eventDurationSec = 0.0;
        var endedSide = AbsorptionSide.None;

        switch (_state)
        {
            case EpisodeState.Idle:
                if (candidateSide != AbsorptionSide.None)
                {
                    _state = EpisodeState.Arming;
                    _armingSide = candidateSide;
                    _armedAt = now;
                }
                break;

            case EpisodeState.Arming:
                // Any change of candidate, including to None, cancels arming without an event. A
                // candidate that holds for the minimum duration starts an episode instead.
                if (candidateSide != _armingSide)
                {
                    _state = EpisodeState.Idle;
                    _armingSide = AbsorptionSide.None;
                }
                else if ((now - _armedAt).TotalSeconds >= settings.AbsorptionMinDurationSec)
                {
                    _state = EpisodeState.Active;
                    // Backdated to the arming time. E.g. armed at 10:00:00 with a 3 s minimum, the
                    // call at 10:00:03 emits Begin with a 3 s duration.
                    _episodeStartedAt = _armedAt;
                    _lastUpdateEmittedAt = now;
                    _peakStrength = 0.0;
                    evt = AbsorptionEventKind.Begin;
                }
                break;

            case EpisodeState.Active:
                if (candidateSide != _armingSide)
                {
                    evt = AbsorptionEventKind.End;
                    // Measured here, before the state resets, because the code below recomputes
                    // duration only for Active or Arming.
                    eventDurationSec = (now - _episodeStartedAt).TotalSeconds;
                    endedSide = _armingSide;
                    _state = EpisodeState.Idle;
                    _armingSide = AbsorptionSide.None;
                }
                else if ((now - _lastUpdateEmittedAt).TotalSeconds >= UpdateIntervalSec)
                {
                    // Updates are throttled to at most one per UpdateIntervalSec while the side
                    // holds.
                    evt = AbsorptionEventKind.Update;
                    _lastUpdateEmittedAt = now;
                }
                break;
        }

        // After an End the state is Idle, so the End's duration is kept. Otherwise, when idle,
        // duration stays 0.
        if (_state == EpisodeState.Active)
        {
            eventDurationSec = (now - _episodeStartedAt).TotalSeconds;
        }
        else if (_state == EpisodeState.Arming)
        {
            eventDurationSec = (now - _armedAt).TotalSeconds;
        }

        // Strength is computed on every call, idle included; only Active calls raise the peak.
        var strength = ComputeStrength(flowScore, aggressorVol, eventDurationSec, deltaPrice, smallMove);
        if (_state == EpisodeState.Active && strength > _peakStrength)
            _peakStrength = strength;

        // An End reports the episode's peak when that exceeds the strength at the ending call.
        var emittedStrength = evt switch
        {
            AbsorptionEventKind.End => Math.Max(strength, _peakStrength),
            _ => strength
        };

        // The End evaluation reports the side of the episode it ends, as it does its length and
        // peak strength, so the feed can word and place the end of that episode.
        var reportedSide = evt == AbsorptionEventKind.End ? endedSide
            : _state == EpisodeState.Active ? _armingSide
            : _state == EpisodeState.Arming ? _armingSide
            : AbsorptionSide.None;

        var contributors = BuildContributors(buyVol, sellVol, aggressorVol, flowScore, deltaPrice, smallMove,
            eventDurationSec, emittedStrength, window);

        var live = new AbsorptionLive(
            flowScore, buyVol, sellVol, deltaPrice, eventDurationSec, emittedStrength, reportedSide,
            hasFrame ? midNow : 0.0,
            contributors);

        return (live, evt);
    }

    /// <summary>
    /// Stops at the first entry not older than the cutoff, so it relies on entries being queued in
    /// time order.
    /// </summary>
    private void EvictToWindow(DateTime cutoff)
    {
        while (_trades.Count > 0 && _trades.Peek().Time < cutoff)
            _trades.Dequeue();

        while (_mids.Count > 0 && _mids.Peek().Time < cutoff)
            _mids.Dequeue();
    }

    /// <summary>
    /// Tick types outside the six listed count toward neither side.
    /// </summary>
    private (long buy, long sell) SumVolumes()
    {
        long buy = 0L;
        long sell = 0L;
        foreach (var s in _trades)
        {
            switch (s.TickType)
            {
                case TradeTickType.Ask:
                case TradeTickType.AtAsk:
                case TradeTickType.AboveAsk:
                    buy += s.Size;
                    break;

                case TradeTickType.Bid:
                case TradeTickType.AtBid:
                case TradeTickType.BelowBid:
                    sell += s.Size;
                    break;
            }
        }
        return (buy, sell);
    }

    private (double midNow, double lastNow, double midThen, double lastThen, bool valid) ExtractPriceFrame()
    {
        if (_mids.Count == 0) return (0.0, 0.0, 0.0, 0.0, false);

        // The head is the oldest sample in the window; the whole queue is walked to reach the
        // newest.
        var first = _mids.Peek();
        MidSample last = first;
        foreach (var m in _mids) last = m;

        var midNow = last.Mid > 0 ? last.Mid : last.Last;
        var lastNow = last.Last > 0 ? last.Last : last.Mid;
        var midThen = first.Mid > 0 ? first.Mid : first.Last;
        var lastThen = first.Last > 0 ? first.Last : first.Mid;

        return (midNow, lastNow, midThen, lastThen, true);
    }

    private double ComputeDeltaPrice(AbsorptionPriceMetric metric, double midNow, double midThen, double lastNow, double lastThen)
    {
        // The tick is floored at 1e-6 so the division below cannot be by zero.
        var tick = Math.Max(1e-6, _tickSize);
        // Rounded to absorb floating-point error, so a move of just the small-move limit is not
        // more than it: 1.02 − 1.00 is 2 ticks, not 2.0000000000000018.
        return Math.Round(metric switch
        {
            AbsorptionPriceMetric.MidTicks when midNow > 0 && midThen > 0 => (midNow - midThen) / tick,
            AbsorptionPriceMetric.MidBps when midNow > 0 && midThen > 0 => (midNow - midThen) / midThen * 10_000.0,
            AbsorptionPriceMetric.LastTrade when lastNow > 0 && lastThen > 0 => (lastNow - lastThen) / tick,
            _ => 0.0,
        }, 9);
    }

    /// <summary>
    /// Buy means buy flow at or above the threshold with enough volume while price has not risen
    /// more than the small move; a fall is allowed. Sell is the mirror. Buy is checked first.
    /// </summary>
    private static AbsorptionSide DetermineCandidateSide(
        double flowScore, long buy, long sell, double deltaPrice, double smallMove,
        MicrostructureFeedSettings settings)
    {
        // E.g. threshold 60, flow +70, buy 5,000 against a minimum of 2,000 and Δ +1 tick against
        // a small move of 2 give Buy.
        if (flowScore >= settings.AbsorptionFlowThreshold &&
            buy >= settings.AbsorptionMinVolume &&
            deltaPrice <= smallMove)
            return AbsorptionSide.Buy;

        if (flowScore <= -settings.AbsorptionFlowThreshold &&
            sell >= settings.AbsorptionMinVolume &&
            deltaPrice >= -smallMove)
            return AbsorptionSide.Sell;

        return AbsorptionSide.None;
    }

    /// <summary>
    /// Weighted 35/25/20/20 over flow, volume, duration and price. E.g. flow 80 gives 0.8, 50,000
    /// of 100,000 gives 0.5, 15 of 30 s gives 0.5 and Δ 1 of 2 gives 0.5, so the total is (0.28 +
    /// 0.125 + 0.1 + 0.1) × 100 = 60.5.
    /// </summary>
    private double ComputeStrength(double flowScore, long aggressor, double duration, double deltaPrice, double smallMove)
    {
        var flowComponent = Math.Min(1.0, Math.Abs(flowScore) / 100.0);
        var volumeComponent = StrengthFullVolume > 0 ? Math.Min(1.0, aggressor / (double)StrengthFullVolume) : 0.0;
        var durationComponent = StrengthFullDurationSec > 0 ? Math.Min(1.0, duration / StrengthFullDurationSec) : 0.0;
        // The price component falls linearly to 0 at the small-move limit, and is 1 when that
        // limit is zero or less.
        var priceComponent = smallMove > 0 ? Math.Max(0.0, 1.0 - Math.Abs(deltaPrice) / smallMove) : 1.0;

        var raw = (0.35 * flowComponent + 0.25 * volumeComponent + 0.20 * durationComponent + 0.20 * priceComponent) * 100.0;
        return Math.Clamp(raw, 0.0, 100.0);
    }

    private IReadOnlyList<AbsorptionContributor> BuildContributors(
        long buy, long sell, long aggressor, double flowScore, double deltaPrice, double smallMove,
        double duration, double strength, double windowSec)
    {
        var inv = System.Globalization.CultureInfo.InvariantCulture;
        // The label reflects the state after this call's transition, so after an End it reads
        // Idle.
        var stateLabel = _state switch
        {
            EpisodeState.Idle => "Idle",
            EpisodeState.Arming => $"Arming ({_armingSide})",
            EpisodeState.Active => $"Active ({_armingSide})",
            _ => "Idle"
        };

        // Invariant culture keeps the texts independent of locale. Δ price shows its sign and up
        // to two decimals, with zero printed as "0".
        return new[]
        {
            new AbsorptionContributor("State", stateLabel),
            new AbsorptionContributor("Flow score", (flowScore >= 0 ? "+" : "") + flowScore.ToString("F0", inv)),
            new AbsorptionContributor("Buy volume", buy.ToString("N0", inv)),
            new AbsorptionContributor("Sell volume", sell.ToString("N0", inv)),
            new AbsorptionContributor("Δ price", deltaPrice.ToString("+0.##;-0.##;0", inv)),
            new AbsorptionContributor("Small move", "±" + smallMove.ToString("0.##", inv)),
            new AbsorptionContributor("Duration", duration.ToString("0.0", inv) + " s"),
            new AbsorptionContributor("Strength", strength.ToString("F0", inv)),
            new AbsorptionContributor("Window", windowSec.ToString("0", inv) + " s"),
        };
    }
}
