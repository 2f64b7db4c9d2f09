/*
 * Looks for the first pair of adjacent levels on each side that are at least a minimum number of
 * 0.01 ticks apart and together hold no more than a share limit. At most one gap is reported per
 * side, asks first. The previous snapshot is not used.
 */
namespace caltaVan.UI.MicrostructureFeed.Detectors;

public sealed class GapDetector : IMicrostructureDetector
{
    public IReadOnlyList<MicrostructureFeedEvent> Detect(L2BookSnapshot current,
        L2BookSnapshot? previous, MicrostructureFeedSettings settings)
    {
        var events = new List<MicrostructureFeedEvent>();
        var minGapLevels = settings.LiquidityGapMinLevels;
        var maxShares = settings.LiquidityGapMaxShares;

        FindGaps(current.Asks, BookSide.Ask, minGapLevels, maxShares, events);
        FindGaps(current.Bids, BookSide.Bid, minGapLevels, maxShares, events);

        return events;
    }

    private static void FindGaps(IReadOnlyList<PriceLevel> levels, BookSide side,
        int minGapLevels, uint maxShares, List<MicrostructureFeedEvent> events)
    {
        // One more level than the tick minimum is required. For example, a minimum of 3 needs at
        // least 4 levels, although only adjacent pairs are compared.
        if (levels.Count < minGapLevels + 1) return;

        for (var i = 0; i < levels.Count - 1; i++)
        {
            // The absolute value makes the distance independent of which way prices run on the
            // side. The event then orders the two prices itself with Min and Max.
            var gapSize = Math.Abs(levels[i + 1].Price - levels[i].Price);
            const double tickSize = 0.01;
            // Rounding keeps a difference a hair below 0.03 counted as 3 ticks instead of
            // truncating it to 2.
            var gapLevels = (int)Math.Round(gapSize / tickSize);

            if (gapLevels < minGapLevels) continue;

            var gapShares = levels[i].Size + levels[i + 1].Size;
            if (gapShares <= maxShares)
            {
                events.Add(new MicrostructureFeedEvent
                {
                    Type = FeedEventType.LiquidityGap,
                    Side = side,
                    Price = Math.Min(levels[i].Price, levels[i + 1].Price),
                    PriceEnd = Math.Max(levels[i].Price, levels[i + 1].Price),
                    Size = gapShares,
                    LevelCount = gapLevels,
                });
                return; // report first gap only
            }
        }
    }
}
