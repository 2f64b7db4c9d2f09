/*
 * Compares the current snapshot with the previous one for each side. A relative change in total
 * size gives a thinning or expansion event, and a loss of price levels gives a contraction event.
 * Nothing is reported without a previous snapshot. Events are appended as bid size, ask size, bid
 * levels, then ask levels, so one side can yield both a size event and a contraction event in the
 * same call.
 */
namespace caltaVan.UI.MicrostructureFeed.Detectors;

public sealed class DepthChangeDetector : IMicrostructureDetector
{
    public IReadOnlyList<MicrostructureFeedEvent> Detect(L2BookSnapshot current,
        L2BookSnapshot? previous, MicrostructureFeedSettings settings)
    {
        if (previous is null) return Array.Empty<MicrostructureFeedEvent>();

        var events = new List<MicrostructureFeedEvent>();
        // The setting is in percent. For example, 20 becomes 0.2, and that one threshold is used
        // both for drops and for growth.
        var dropThreshold = settings.DepthDropPercent / 100.0;

        DetectSide(current.TotalBidSize, previous.TotalBidSize, BookSide.Bid, dropThreshold, events);
        DetectSide(current.TotalAskSize, previous.TotalAskSize, BookSide.Ask, dropThreshold, events);
        DetectLevelContraction(previous.Bids.Count, current.Bids.Count, BookSide.Bid, settings, events);
        DetectLevelContraction(previous.Asks.Count, current.Asks.Count, BookSide.Ask, settings, events);

        return events;
    }

    private static void DetectLevelContraction(int previousLevelCount, int currentLevelCount,
        BookSide side, MicrostructureFeedSettings settings,
        List<MicrostructureFeedEvent> events)
    {
        // A minimum previous depth stops shallow books from reporting contractions. A book that
        // gained levels gives a negative drop here.
        if (previousLevelCount < settings.BookContractionMinPreviousLevels) return;

        var levelsDropped = previousLevelCount - currentLevelCount;
        if (levelsDropped < settings.BookContractionMinLevelsDropped) return;

        // Both an absolute count and a percentage must be met. For example, 12 previous levels at
        // 30% give Ceiling(3.6) = 4 required dropped levels (multiplied before dividing, so 50 at
        // 14% give 7, not Ceiling(7.000001) = 8).
        var requiredDrop = Math.Ceiling(previousLevelCount
            * settings.BookContractionLevelDropPercent / 100.0);
        if (levelsDropped < requiredDrop) return;

        // For example, 12 levels falling to 8 gives 4 dropped and 33.3 percent. In this event Size
        // and PreviousSize carry level counts, not shares.
        var percent = 100.0 * levelsDropped / previousLevelCount;
        events.Add(new MicrostructureFeedEvent
        {
            Type = FeedEventType.BookContraction,
            Side = side,
            LevelCount = levelsDropped,
            Percent = percent,
            Size = (uint)currentLevelCount,
            PreviousSize = (uint)previousLevelCount,
        });
    }

    private static void DetectSide(uint currentTotal, uint previousTotal,
        BookSide side, double dropThreshold,
        List<MicrostructureFeedEvent> events)
    {
        // Without a previous total there is no ratio, so a side that was empty never reports, even
        // when depth appears.
        if (previousTotal == 0) return;

        // The change is a relative figure. For example, 8,000 after 10,000 gives −0.2, which is
        // thinning at a 20% threshold (the difference divided once: 8,000 / 10,000 − 1 is −0.19999).
        var change = ((double)currentTotal - previousTotal) / previousTotal;

        // The boundary counts, so 8,000 after 10,000 at a 20 percent threshold reports thinning.
        // An unchanged total gives 0, which falls between both branches for any positive
        // threshold.
        if (change <= -dropThreshold)
        {
            events.Add(new MicrostructureFeedEvent
            {
                Type = FeedEventType.LiquidityThinning,
                Side = side,
                Size = currentTotal,
                PreviousSize = previousTotal,
                Percent = Math.Abs(change) * 100.0,
            });
        }
        else if (change >= dropThreshold)
        {
            events.Add(new MicrostructureFeedEvent
            {
                Type = FeedEventType.BookExpansion,
                Side = side,
                Size = currentTotal,
                PreviousSize = previousTotal,
                Percent = change * 100.0,
            });
        }
    }
}
