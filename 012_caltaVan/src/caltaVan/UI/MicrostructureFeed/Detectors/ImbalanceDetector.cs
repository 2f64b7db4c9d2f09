/*
 * Measures each side's share of the current total displayed size and reports one imbalance event
 * for the side that reaches the threshold percent. In that event Size is that side's total and
 * PreviousSize is the opposite side's total, not an earlier value. An empty book reports nothing.
 */
namespace caltaVan.UI.MicrostructureFeed.Detectors;

public sealed class ImbalanceDetector : IMicrostructureDetector
{
    public IReadOnlyList<MicrostructureFeedEvent> Detect(L2BookSnapshot current,
        L2BookSnapshot? previous, MicrostructureFeedSettings settings)
    {
        var totalBid = current.TotalBidSize;
        var totalAsk = current.TotalAskSize;
        var total = totalBid + totalAsk;
        if (total == 0) return Array.Empty<MicrostructureFeedEvent>();

        // Multiplied before dividing, as the contraction's percent, so 570 of 1000 is 57, not 56.99999.
        var bidPct = totalBid * 100.0 / total;
        // The ask share is the complement, so the two shares always sum to 100.
        var askPct = 100.0 - bidPct;
        var threshold = settings.ImbalanceThresholdPercent;

        // The bid is checked first, so at a threshold of 50 or less a 500 versus 500 book reports
        // the bid side.
        if (bidPct >= threshold)
        {
            return new[]
            {
                new MicrostructureFeedEvent
                {
                    Type = FeedEventType.BookImbalance,
                    Side = BookSide.Bid,
                    Percent = bidPct,
                    Size = totalBid,
                    PreviousSize = totalAsk,
                },
            };
        }

        if (askPct >= threshold)
        {
            return new[]
            {
                new MicrostructureFeedEvent
                {
                    Type = FeedEventType.BookImbalance,
                    Side = BookSide.Ask,
                    Percent = askPct,
                    Size = totalAsk,
                    PreviousSize = totalBid,
                },
            };
        }

        return Array.Empty<MicrostructureFeedEvent>();
    }
}
