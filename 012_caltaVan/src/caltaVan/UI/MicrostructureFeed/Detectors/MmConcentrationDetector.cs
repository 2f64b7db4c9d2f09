/*
 * Takes, for each side, the breakdown entry with the largest total size in the current snapshot.
 * It reports that entry when it holds at least 40 percent of the side's total size. This threshold
 * is the fixed constant, not a setting, and the previous snapshot is not used.
 */
namespace caltaVan.UI.MicrostructureFeed.Detectors;

public sealed class MmConcentrationDetector : IMicrostructureDetector
{
    private const double DefaultThresholdPercent = 40.0;

    public IReadOnlyList<MicrostructureFeedEvent> Detect(L2BookSnapshot current,
        L2BookSnapshot? previous, MicrostructureFeedSettings settings)
    {
        var events = new List<MicrostructureFeedEvent>();
        CheckSide(current.BidMmidBreakdown, current.TotalBidSize, BookSide.Bid, events);
        CheckSide(current.AskMmidBreakdown, current.TotalAskSize, BookSide.Ask, events);
        return events;
    }

    private static void CheckSide(IReadOnlyDictionary<string, MmidDepth> mmidBreakdown,
        uint totalSize, BookSide side, List<MicrostructureFeedEvent> events)
    {
        if (totalSize == 0 || mmidBreakdown.Count == 0) return;

        // OrderByDescending is stable, so on a tie the entry met first in the dictionary's
        // enumeration wins. For example, 4,000 of 10,000 gives exactly 40 and reports.
        var dominant = mmidBreakdown.Values.OrderByDescending(m => m.TotalSize).First();
        var percent = (double)dominant.TotalSize / totalSize * 100.0;

        if (percent >= DefaultThresholdPercent)
        {
            events.Add(new MicrostructureFeedEvent
            {
                Type = FeedEventType.MmConcentration,
                Side = side,
                Mmid = dominant.MMID,
                Size = dominant.TotalSize,
                Percent = percent,
                LevelCount = dominant.LevelCount,
            });
        }
    }
}
