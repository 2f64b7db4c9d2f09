/*
 * Scans each side of the current book for the first run of consecutive levels whose summed size
 * reaches the cluster size and reports at most one cluster per side. The previous snapshot is not
 * used. Bids are scanned before asks, so a bid cluster, when there is one, comes first in the
 * list.
 */
namespace caltaVan.UI.MicrostructureFeed.Detectors;

public sealed class ClusterDetector : IMicrostructureDetector
{
    public IReadOnlyList<MicrostructureFeedEvent> Detect(L2BookSnapshot current,
        L2BookSnapshot? previous, MicrostructureFeedSettings settings)
    {
        var events = new List<MicrostructureFeedEvent>();
        var levels = settings.ClusterLevels;
        var size = settings.ClusterSize;

        FindClusters(current.Bids, BookSide.Bid, levels, size, events);
        FindClusters(current.Asks, BookSide.Ask, levels, size, events);

        return events;
    }

    private static void FindClusters(IReadOnlyList<PriceLevel> levels, BookSide side,
        int minLevels, uint minSize,
        List<MicrostructureFeedEvent> events)
    {
        if (levels.Count < minLevels) return;

        // The window has a fixed width of minLevels, and the last start leaves room for a full
        // window. For example, 5 levels at width 3 give starts 0, 1 and 2. Sizes 100, 400 and 300
        // sum to 800 and fire when the cluster size is 800 or less, spanning the first to the
        // third price.
        for (var start = 0; start <= levels.Count - minLevels; start++)
        {
            var windowSize = 0u;
            for (var i = start; i < start + minLevels && i < levels.Count; i++)
                windowSize += levels[i].Size;

            if (windowSize >= minSize)
            {
                events.Add(new MicrostructureFeedEvent
                {
                    Type = FeedEventType.Cluster,
                    Side = side,
                    Price = levels[start].Price,
                    PriceEnd = levels[start + minLevels - 1].Price,
                    Size = windowSize,
                    LevelCount = minLevels,
                });
                return; // report first cluster only
            }
        }
    }
}
