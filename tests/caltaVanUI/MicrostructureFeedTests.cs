using BaseUtils.Interfaces;
using BaseUtils.Markets;
using caltaVan.UI.MicrostructureFeed;
using caltaVan.UI.MicrostructureFeed.Detectors;
using RalvoLio.Models.DataClient.Interfaces;

namespace DalmeTix.Tests.caltaVanUI;

// The microstructure feed: each level 2 update becomes a book snapshot (quotes merged per price),
// and the detectors compare it with the previous one to raise feed events.
public class MicrostructureFeedTests
{
    private sealed class Quote : ILevel2QuoteData
    {
        public double Bid { get; init; }
        public uint BidSize { get; init; }
        public byte BidMk => 0;
        public double Ask { get; init; }
        public uint AskSize { get; init; }
        public byte AskMk => 0;
        public uint MMIDAsInt => 0;
        public string MMID { get; init; } = "";
        public byte Condition => 0;
        public SourceFeed SourceFeed { get; init; }
    }

    // The depth log a level 2 subscription keeps: readers walk it from 0 to LastInsertedDepth.
    private sealed class Book(params ILevel2QuoteData[] log) : ILevel2Data
    {
        public string Symbol => "ABC";
        public ILevel2QuoteData[] QuoteData => log;
        public long LastInsertedDepth => log.Length;
        public ILevel2QuoteData DepthByIndex(long index) => log[index];
        public IObservable<System.Reactive.Unit> ClearedObservable() => System.Reactive.Linq.Observable.Never<System.Reactive.Unit>();
        public void SetAccessed() { }
        public int Count => 0;
    }

    private static L2BookSnapshot Snapshot(params ILevel2QuoteData[] log) =>
        L2BookSnapshot.Build(new Book(log), new RollingMedian(), log.Length);

    [Fact]
    public void SnapshotMergesQuotesPerPriceAndKeepsEachMakersLatestQuote()
    {
        var snap = Snapshot(
            new Quote { MMID = "ARCA", Bid = 10.00, BidSize = 100, Ask = 10.05, AskSize = 300 },
            new Quote { MMID = "NSDQ", Bid = 10.00, BidSize = 200, Ask = 10.04, AskSize = 50 },
            new Quote { MMID = "EDGX", Bid = 9.99, BidSize = 400 },
            new Quote { MMID = "ARCA", Bid = 10.01, BidSize = 700, Ask = 10.05, AskSize = 300 }); // ARCA moves up

        Assert.Equal([10.01, 10.00, 9.99], snap.Bids.Select(l => l.Price));
        Assert.Equal([700u, 200u, 400u], snap.Bids.Select(l => l.Size));
        Assert.Equal([10.04, 10.05], snap.Asks.Select(l => l.Price));
        Assert.Equal(10.01, snap.BestBid);
        Assert.Equal(0.03, snap.Spread, 6);
        Assert.Equal(1300u, snap.TotalBidSize);
        Assert.Equal(700u, snap.BidMmidBreakdown["ARCA"].TotalSize);
    }

    [Fact]
    public void SpreadDetectorFlagsWideningAndNarrowingBeyondTheMultiplier()
    {
        var settings = new MicrostructureFeedSettings();
        var multiplier = settings.SpreadWideningMultiplier;
        var narrow = Snapshot(new Quote { MMID = "A", Bid = 10.00, BidSize = 100, Ask = 10.02, AskSize = 100 });
        var wide = Snapshot(new Quote { MMID = "A", Bid = 10.00, BidSize = 100, Ask = 10.00 + 0.02 * (multiplier + 1), AskSize = 100 });
        var same = Snapshot(new Quote { MMID = "A", Bid = 10.00, BidSize = 100, Ask = 10.02, AskSize = 100 });
        var detector = new SpreadDetector();

        var widened = Assert.Single(detector.Detect(wide, narrow, settings));
        Assert.Equal(FeedEventType.SpreadChange, widened.Type);
        Assert.True(widened.Ratio >= multiplier);
        Assert.Single(detector.Detect(narrow, wide, settings));        // and back
        Assert.Empty(detector.Detect(same, narrow, settings));
        Assert.Empty(detector.Detect(narrow, null, settings));          // first book: nothing to compare
    }
}
