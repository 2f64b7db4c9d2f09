/*
 * Turns a symbol's Level 2 feed into sampled book snapshots and, from those, display ladders. Each
 * (symbol, interval) pair gets one cached observable: the feed is sampled at the interval, each
 * sample updates a running count and a rolling spread median, and Publish/RefCount lets all
 * subscribers share one upstream subscription. The scheduler overloads only add ObserveOn, and the
 * ladder overload converts each snapshot using the current depth from levelsProvider.
 */
using System.Collections.Concurrent;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using caltaVan.UI.MicrostructureFeed;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Interfaces;

namespace caltaVan.Services;

public class Level2BookService : ILevel2BookService
{
    /// <summary>
    /// Entries are never removed, so repeated calls with the same symbol and interval return the
    /// same stream.
    /// </summary>
    private readonly ConcurrentDictionary<BookCacheKey, IObservable<L2BookSnapshot>> _bookCache = new();

    public IMarketDataProvider MarketDataProvider { get; }

    public Level2BookService(IMarketDataProvider marketDataProvider)
    {
        MarketDataProvider = marketDataProvider;
    }

    public IObservable<L2BookSnapshot> ObserveBook(string symbol, TimeSpan? interval = null)
    {
        interval ??= TimeSpan.FromMilliseconds(300);

        return _bookCache.GetOrAdd(
            new BookCacheKey(symbol, interval.Value),
            key =>
            {
                // These live in the factory closure, so all subscribers of the cached stream share
                // them and they persist when RefCount reconnects.
                var cumulativeCount = 0;
                var spreadMedian = new RollingMedian(200);

                return MarketDataProvider.GetLevel2Observable(key.Symbol)
                    .Sample(key.Interval)
                    .Select(l2 =>
                    {
                        // Only sampled updates reach this sum, since Sample drops the ones in
                        // between.
                        cumulativeCount += l2.Count;

                        var result = L2BookSnapshot.Build(l2, spreadMedian, cumulativeCount);

                        return result;
                    })
                    .Publish()
                    .RefCount();
            });
    }

    public IObservable<L2BookSnapshot> ObserveBook(
        string symbol,
        SynchronizationContextScheduler scheduler,
        TimeSpan? interval = null)
        => ObserveBook(symbol, interval).ObserveOn(scheduler);

    /// <summary>
    /// levelsProvider is called for every snapshot, so a changed depth applies from the next
    /// update.
    /// </summary>
    public IObservable<BookLadderSnapshot> ObserveBookLadder(
        string symbol,
        Func<int> levelsProvider,
        SynchronizationContextScheduler scheduler,
        TimeSpan? interval = null)
        => ObserveBook(symbol, scheduler, interval)
            .Select(x => ToBookLadderSnapshot(x, levelsProvider()));

    public static BookLadderSnapshot ToBookLadderSnapshot(L2BookSnapshot snapshot, int levels)
    {
        if (snapshot.Bids.Count == 0 && snapshot.Asks.Count == 0)
            return BookLadderSnapshot.Empty;

        // Each side is cut to at most levels entries; with levels 2 and 5 asks, askCount is 2.
        var askCount = Math.Min(snapshot.Asks.Count, levels);
        var bidCount = Math.Min(snapshot.Bids.Count, levels);

        var askLevels = new BookLadderLevel[askCount];
        for (var i = 0; i < askCount; i++)
        {
            // Asks are copied in reverse: with askCount 2, askLevels is [Asks[1], Asks[0]], while
            // bids keep their order.
            var level = snapshot.Asks[askCount - 1 - i];
            askLevels[i] = new BookLadderLevel(level.Price, level.Size, BookSide.Ask, level.OrderCount);
        }

        var bidLevels = new BookLadderLevel[bidCount];
        for (var i = 0; i < bidCount; i++)
        {
            var level = snapshot.Bids[i];
            bidLevels[i] = new BookLadderLevel(level.Price, level.Size, BookSide.Bid, level.OrderCount);
        }

        // maxSize covers only the levels kept on both sides; it stays 0 if both are cut to
        // nothing, e.g. with levels 0.
        uint maxSize = 0;
        for (var i = 0; i < askCount; i++)
            if (askLevels[i].Size > maxSize) maxSize = askLevels[i].Size;
        for (var i = 0; i < bidCount; i++)
            if (bidLevels[i].Size > maxSize) maxSize = bidLevels[i].Size;

        return new BookLadderSnapshot(
            DateTime.Now,
            askLevels,
            bidLevels,
            snapshot.BestBid,
            snapshot.BestAsk,
            maxSize);
    }

    private readonly record struct BookCacheKey(string Symbol, TimeSpan Interval);
}
