/*
 * Reports when a side's best price moves toward the other side and the new top level holds more
 * size than the old top level did. For the bid that means up, and for the ask that means down.
 * Price is the old best price and PriceEnd the new one. There is at most one event per side, and
 * none without a previous snapshot.
 */
namespace caltaVan.UI.MicrostructureFeed.Detectors;

public sealed class MigrationDetector : IMicrostructureDetector
{
    public IReadOnlyList<MicrostructureFeedEvent> Detect(L2BookSnapshot current,
        L2BookSnapshot? previous, MicrostructureFeedSettings settings)
    {
        if (previous is null) return Array.Empty<MicrostructureFeedEvent>();
        var events = new List<MicrostructureFeedEvent>();

        if (current.BestBid > 0 && previous.BestBid > 0 && current.BestBid != previous.BestBid)
        {
            // Top sizes come from level 0 of each snapshot. An empty list counts as 0, so any
            // sized new top beats an empty old one.
            var prevBestSize = previous.Bids.Count > 0 ? previous.Bids[0].Size : 0;
            var currBestSize = current.Bids.Count > 0 ? current.Bids[0].Size : 0;
            // For example, a best bid of 10.00 holding 200 moving to 10.02 holding 500 fires. A
            // move down to 9.98, or to 10.02 holding only 150, does not fire.
            if (currBestSize > prevBestSize && current.BestBid > previous.BestBid)
            {
                events.Add(new MicrostructureFeedEvent
                {
                    Type = FeedEventType.LiquidityMigration,
                    Side = BookSide.Bid,
                    Price = previous.BestBid,
                    PriceEnd = current.BestBid,
                    Size = currBestSize,
                    PreviousSize = prevBestSize,
                });
            }
        }

        if (current.BestAsk > 0 && previous.BestAsk > 0 && current.BestAsk != previous.BestAsk)
        {
            var prevBestSize = previous.Asks.Count > 0 ? previous.Asks[0].Size : 0;
            var currBestSize = current.Asks.Count > 0 ? current.Asks[0].Size : 0;
            // The price test is reversed from the bid's because a better ask is a lower one.
            if (currBestSize > prevBestSize && current.BestAsk < previous.BestAsk)
            {
                events.Add(new MicrostructureFeedEvent
                {
                    Type = FeedEventType.LiquidityMigration,
                    Side = BookSide.Ask,
                    Price = previous.BestAsk,
                    PriceEnd = current.BestAsk,
                    Size = currBestSize,
                    PreviousSize = prevBestSize,
                });
            }
        }

        return events;
    }
}
