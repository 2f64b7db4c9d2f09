/*
 * Turns a Level 2 quote store into a read-only, price-aggregated book snapshot. Build keeps the
 * latest quote per market maker and feed. It sums sizes by price into PriceLevel entries, with
 * bids high to low and asks low to high, and totals each MMID into MmidDepth. It then feeds every
 * level size into a caller-owned RollingMedian. Because that RollingMedian persists between calls,
 * the stored median spans recent snapshots, not only this one.
 */
using BaseUtils.Interfaces;
using BaseUtils.Markets;
using RalvoLio.Models.DataClient.Interfaces;

namespace caltaVan.UI.MicrostructureFeed;

public sealed class L2BookSnapshot
{
    public string Symbol { get; }
    public DateTime Timestamp { get; }
    public IReadOnlyList<PriceLevel> Bids { get; }
    public IReadOnlyList<PriceLevel> Asks { get; }
    public double BestBid { get; }
    public double BestAsk { get; }
    public double Spread { get; }
    public uint TotalBidSize { get; }
    public uint TotalAskSize { get; }
    public double MedianLevelSize { get; }
    public IReadOnlyDictionary<string, MmidDepth> BidMmidBreakdown { get; }
    public IReadOnlyDictionary<string, MmidDepth> AskMmidBreakdown { get; }
    public long QuoteUpdateCount { get; }

    /// <summary>
    /// Expects bids and asks already sorted best-first. BestBid and BestAsk are simply element 0,
    /// so unsorted lists would give wrong best prices.
    /// </summary>
    private L2BookSnapshot(string symbol, DateTime timestamp,
        IReadOnlyList<PriceLevel> bids, IReadOnlyList<PriceLevel> asks,
        double medianLevelSize,
        IReadOnlyDictionary<string, MmidDepth> bidMmid,
        IReadOnlyDictionary<string, MmidDepth> askMmid,
        long quoteUpdateCount)
    {
        Symbol = symbol;
        Timestamp = timestamp;
        Bids = bids;
        Asks = asks;
        MedianLevelSize = medianLevelSize;
        BidMmidBreakdown = bidMmid;
        AskMmidBreakdown = askMmid;
        QuoteUpdateCount = quoteUpdateCount;

        BestBid = bids.Count > 0 ? bids[0].Price : 0;
        BestAsk = asks.Count > 0 ? asks[0].Price : 0;
        // Spread is 0 whenever either side is empty or priced at 0. For example, a bid of 10.00
        // with no asks gives 0 rather than a negative value.
        Spread = BestBid > 0 && BestAsk > 0 ? BestAsk - BestBid : 0;

        uint bidSum = 0;
        foreach (var l in bids) bidSum += l.Size;
        TotalBidSize = bidSum;

        uint askSum = 0;
        foreach (var l in asks) askSum += l.Size;
        TotalAskSize = askSum;
    }

    public static L2BookSnapshot Build(ILevel2Data l2Data, RollingMedian rollingMedian,
        long quoteUpdateCount)
    {
        // Extract individual quotes directly — no pair processing here.
        // Quotes are keyed by MMID and source feed; a later quote replaces an earlier one.
        var allQuotes = new Dictionary<(string, SourceFeed), ILevel2QuoteData>();
        for (long i = 0; i < l2Data.LastInsertedDepth; i++)
        {
            var q = l2Data.DepthByIndex(i);
            if (q != null)
                allQuotes[(q.MMID, q.SourceFeed)] = q;
        }

        // With no quotes, both sides are empty and the median is reported as it stands, without
        // adding any samples.
        if (allQuotes.Count == 0)
            return new L2BookSnapshot(l2Data.Symbol, DateTime.UtcNow,
                Array.Empty<PriceLevel>(), Array.Empty<PriceLevel>(),
                rollingMedian.Current,
                new Dictionary<string, MmidDepth>(), new Dictionary<string, MmidDepth>(),
                quoteUpdateCount);

        var bidByPrice = new Dictionary<double, uint>();
        var askByPrice = new Dictionary<double, uint>();
        Dictionary<double, int> bidCountByPrice = new();
        Dictionary<double, int> askCountByPrice = new();
        var bidMmid = new Dictionary<string, MmidDepth>();
        var askMmid = new Dictionary<string, MmidDepth>();

        foreach (var q in allQuotes.Values)
        {
            if (q == null) continue;
            // Extract bid side
            if (q.Bid > 0 && q.BidSize > 0)
            {
                // Quotes from different market makers at the same price merge into one level. Bids
                // of 300 and 200 at 10.05 give a size of 500 with a count of 2.
                bidByPrice[q.Bid] = (bidByPrice.TryGetValue(q.Bid, out var ex) ? ex : 0) + q.BidSize;
                bidCountByPrice[q.Bid] = (bidCountByPrice.TryGetValue(q.Bid, out var bc) ? bc : 0) + 1;
                if (!string.IsNullOrEmpty(q.MMID))
                {
                    // An MMID's depth accumulates across all of its feeds, so LevelCount counts
                    // quotes, not distinct prices. Quotes without an MMID still count toward the
                    // price levels.
                    if (!bidMmid.TryGetValue(q.MMID, out var depth))
                    {
                        depth = new MmidDepth(q.MMID);
                        bidMmid[q.MMID] = depth;
                    }
                    depth.AddSize(q.BidSize);
                }
            }
            // Extract ask side
            if (q.Ask > 0 && q.AskSize > 0)
            {
                askByPrice[q.Ask] = (askByPrice.TryGetValue(q.Ask, out var ex) ? ex : 0) + q.AskSize;
                askCountByPrice[q.Ask] = (askCountByPrice.TryGetValue(q.Ask, out var ac) ? ac : 0) + 1;
                if (!string.IsNullOrEmpty(q.MMID))
                {
                    if (!askMmid.TryGetValue(q.MMID, out var depth))
                    {
                        depth = new MmidDepth(q.MMID);
                        askMmid[q.MMID] = depth;
                    }
                    depth.AddSize(q.AskSize);
                }
            }
        }

        // Sort by price: bids descending, asks ascending.
        var bids = bidByPrice.Select(kv => new PriceLevel(kv.Key, kv.Value, bidCountByPrice.TryGetValue(kv.Key, out var bc) ? bc : 0)).OrderByDescending(x => x.Price).ToArray();
        var asks = askByPrice.Select(kv => new PriceLevel(kv.Key, kv.Value, askCountByPrice.TryGetValue(kv.Key, out var ac) ? ac : 0)).OrderBy(x => x.Price).ToArray();

        // Each level on both sides becomes one median sample, bids first. A large book can
        // therefore push out samples left by earlier snapshots.
        foreach (var l in bids) rollingMedian.Add(l.Size);
        foreach (var l in asks) rollingMedian.Add(l.Size);

        return new L2BookSnapshot(l2Data.Symbol, DateTime.UtcNow, bids, asks,
            rollingMedian.Current, bidMmid, askMmid, quoteUpdateCount);
    }
}

public readonly record struct PriceLevel(double Price, uint Size, int OrderCount = 0);

public sealed class MmidDepth
{
    public string MMID { get; }
    public uint TotalSize { get; private set; }
    public int LevelCount { get; private set; }

    public MmidDepth(string mmid) => MMID = mmid;

    public void AddSize(uint size)
    {
        TotalSize += size;
        LevelCount++;
    }
}

/// <summary>
/// Keeps the median of the last capacity samples in a ring buffer. Current starts at 1.0 and never
/// drops below 1.
/// </summary>
public sealed class RollingMedian
{
    private readonly double[] _buffer;
    private int _count;
    private int _index;
    public double Current { get; private set; } = 1.0;

    public RollingMedian(int capacity = 200)
    {
        _buffer = new double[capacity];
    }

    public void Add(uint value)
    {
        // Until the buffer is full, slots 0 to _count-1 hold exactly the samples written, because
        // _index starts at 0 and wraps only after the last slot. Once the buffer is full, each add
        // overwrites the oldest sample.
        _buffer[_index] = value;
        _index = (_index + 1) % _buffer.Length;
        if (_count < _buffer.Length) _count++;

        // The median is recomputed from a sorted copy on every add. Samples 4, 10 and 6 sort to 4,
        // 6, 10 and give 6. Adding 8 makes the middle pair 6 and 8, which gives 7.
        var sorted = new double[_count];
        Array.Copy(_buffer, sorted, _count);
        Array.Sort(sorted);
        Current = _count % 2 == 0
            ? (sorted[_count / 2 - 1] + sorted[_count / 2]) / 2.0
            : sorted[_count / 2];
        if (Current < 1) Current = 1;
    }
}
