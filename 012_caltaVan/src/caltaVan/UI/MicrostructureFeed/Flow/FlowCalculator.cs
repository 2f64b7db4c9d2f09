/*
 * Keeps a rolling window of trades and turns their buy and sell volume into a signed flow score in
 * -100..100. The score is smoothed, damped near zero and scaled by how much classified volume the
 * window holds. Append adds a batch, and Tick re-evaluates with no new trades. Both evict first
 * and then call Recompute, which overwrites the stored previous value, so every call advances the
 * smoothing and slope state. Reset clears the window and that history.
 */
using System.Collections.Generic;
using BaseUtils.Markets;

namespace caltaVan.UI.MicrostructureFeed.Flow;

public readonly record struct FlowLive(
    double Value,
    double Confidence,
    double Slope,
    long BuyVolume,
    long SellVolume,
    long NeutralVolume,
    int TradeCount,
    IReadOnlyList<FlowContributor> Contributors);

public sealed class FlowCalculator
{
    private readonly Queue<TradeSample> _trades = new();
    private double _prevPublished;
    private bool _hasPrev;

    public double WindowSeconds { get; set; } = 60.0;
    public double SmoothingAlpha { get; set; } = 0.35;
    public double DeadZone { get; set; } = 6.0;
    public long ConfidenceFullVolume { get; set; } = 50_000;
    public int MaxBufferedTrades { get; set; } = 10_000;

    public void Reset()
    {
        _trades.Clear();
        _prevPublished = 0.0;
        _hasPrev = false;
    }

    public FlowLive Append(IReadOnlyList<ITimeSaleData> batch, System.DateTime arrivalTime)
    {
        for (int i = 0; i < batch.Count; i++)
        {
            ITimeSaleData t = batch[i];
            if (t.Size <= 0) continue;
            // Each sample is stamped with the batch arrival time rather than a time of its own;
            // trades with a size of zero or less are skipped.
            _trades.Enqueue(new TradeSample(arrivalTime, t.Size, t.TickType));
        }
        EvictToCaps(arrivalTime);
        return Recompute(arrivalTime);
    }

    public FlowLive Tick(System.DateTime now)
    {
        EvictToCaps(now);
        return Recompute(now);
    }

    private void EvictToCaps(System.DateTime now)
    {
        // The window is at least 1 s long. Removal from the front stops at the first sample inside
        // the window, and the count cap then drops the oldest samples.
        System.DateTime cutoff = now - System.TimeSpan.FromSeconds(System.Math.Max(1.0, WindowSeconds));
        while (_trades.Count > 0 && _trades.Peek().Time < cutoff) _trades.Dequeue();
        while (_trades.Count > MaxBufferedTrades) _trades.Dequeue();
    }

    private FlowLive Recompute(System.DateTime now)
    {
        long buy = 0;
        long sell = 0;
        long neutral = 0;

        int count = _trades.Count;
        foreach (TradeSample t in _trades)
        {
            // At-ask and above-ask trades count as buys, at-bid and below-bid trades as sells, and
            // every other tick type as neutral, which is left out of the score.
            switch (t.TickType)
            {
                case TradeTickType.AtAsk:
                case TradeTickType.AboveAsk:
                    buy += t.Size;
                    break;
                case TradeTickType.AtBid:
                case TradeTickType.BelowBid:
                    sell += t.Size;
                    break;
                default:
                    neutral += t.Size;
                    break;
            }
        }

        long classified = buy + sell;
        double raw = 0.0;
        if (classified > 0)
        {
            // Example: buy 30,000 and sell 10,000 give (20,000 / 40,000) * 100 = 50.
            raw = System.Math.Clamp((buy - sell) / (double)classified * 100.0, -100.0, 100.0);
        }

        double alpha = System.Math.Clamp(SmoothingAlpha, 0.05, 1.0);
        // The blend uses the previously published value, which is the score after dead-zone and
        // confidence scaling. For example, alpha 0.35, raw 50 and previous 10 give 17.5 + 6.5 =
        // 24.
        double smoothed = _hasPrev ? alpha * raw + (1.0 - alpha) * _prevPublished : raw;

        // Scores smaller in magnitude than DeadZone are scaled by 0.35: 4 becomes 1.4.
        double deadZoned = System.Math.Abs(smoothed) < DeadZone ? smoothed * 0.35 : smoothed;

        double limit = System.Math.Max(1, ConfidenceFullVolume);
        // Example: 40,000 classified against 50,000 gives confidence 0.8, so the score 24 becomes
        // 19.2.
        double conf = System.Math.Clamp(classified / limit, 0.0, 1.0);
        double value = System.Math.Clamp(deadZoned * conf, -100.0, 100.0);

        // Slope is the change since the last published value, for example 19.2 - 10 = 9.2. The
        // first call after construction or Reset reports 0.
        double slope = _hasPrev ? value - _prevPublished : 0.0;
        _prevPublished = value;
        _hasPrev = true;

        IReadOnlyList<FlowContributor> contributors = BuildContributors(buy, sell, neutral, count, now);
        return new FlowLive(value, conf, slope, buy, sell, neutral, count, contributors);
    }

    private IReadOnlyList<FlowContributor> BuildContributors(long buy, long sell, long neutral, int count, System.DateTime now)
    {
        long delta = buy - sell;
        System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;
        // Builds six tooltip rows with invariant thousands separators, so 12345 becomes 12,345;
        // Delta gets an explicit + when it is zero or positive.
        return new FlowContributor[]
        {
            new("Buy volume", buy.ToString("N0", ci)),
            new("Sell volume", sell.ToString("N0", ci)),
            new("Delta", (delta >= 0 ? "+" : "") + delta.ToString("N0", ci)),
            new("Inside vol", neutral.ToString("N0", ci) + "  (not scored)"),
            new("Window", WindowSeconds.ToString("0", ci) + " s"),
            new("Trades", count.ToString("N0", ci))
        };
    }

    private readonly struct TradeSample
    {
        public TradeSample(System.DateTime time, int size, TradeTickType tickType)
        {
            Time = time;
            Size = size;
            TickType = tickType;
        }

        public System.DateTime Time { get; }
        public int Size { get; }
        public TradeTickType TickType { get; }
    }
}
