/*
 * Flags large resting levels, or walls, in an L2 book by comparing the current snapshot with the
 * previous one, bids first and then asks, into one event list. A level is a wall when its size
 * reaches both a multiple of the median level size and an absolute minimum. It is reported as
 * appearing when its price was below either bar, or absent, in the previous snapshot. A former
 * wall is reported as removed when its size at the same price fell by at least the removal
 * percent, with both checks measured against the current threshold.
 */
namespace caltaVan.UI.MicrostructureFeed.Detectors;

public sealed class WallDetector : IMicrostructureDetector
{
    public IReadOnlyList<MicrostructureFeedEvent> Detect(L2BookSnapshot current, L2BookSnapshot? previous, MicrostructureFeedSettings settings)
    {
        var events = new List<MicrostructureFeedEvent>();
        // E.g. a multiplier of 5 and a median of 200 give a threshold of 1,000.
        var threshold = settings.WallSizeMultiplier * current.MedianLevelSize;
        var minSize = settings.WallAbsoluteMinSize;

        DetectSide(current.Bids, previous?.Bids, BookSide.Bid, threshold, current.MedianLevelSize, minSize, settings.WallRemovalPercent, events);
        DetectSide(current.Asks, previous?.Asks, BookSide.Ask, threshold, current.MedianLevelSize, minSize, settings.WallRemovalPercent, events);

        return events;
    }

    private static void DetectSide(
        IReadOnlyList<PriceLevel> currentLevels,
        IReadOnlyList<PriceLevel>? previousLevels,
        BookSide side,
        double threshold,
        double typicalSize,
        uint minSize,
        double removalPercent,
        List<MicrostructureFeedEvent> events)
    {
        // A price missing from the previous book reads as size 0 and so counts as appearing; with
        // no previous snapshot every wall appears.
        var priceLookup = BuildPriceLookup(previousLevels);

        foreach (var level in currentLevels)
        {
            if (level.Size < threshold) continue;
            if (level.Size < minSize) continue;

            priceLookup.TryGetValue(level.Price, out var prev);
            var appearing = prev < threshold || prev < minSize;
            if (!appearing) continue;

            // Ratio is the size over the median, with the median floored at 1.
            events.Add(new MicrostructureFeedEvent
            {
                Type = FeedEventType.WallAppearing,
                Side = side,
                Price = level.Price,
                Size = level.Size,
                PreviousSize = prev,
                Ratio = level.Size / Math.Max(1.0, typicalSize)
            });
        }

        // Removals need a previous snapshot to compare against.
        if (previousLevels == null) return;

        var currentLookup = BuildPriceLookup(currentLevels);

        foreach (var level in previousLevels)
        {
            if (level.Size < threshold) continue;
            if (level.Size < minSize) continue;

            // A price gone from the current book reads as 0, which counts as 100 percent removed.
            currentLookup.TryGetValue(level.Price, out var cur);

            // E.g. 1000 shrinking to 300 gives 70 percent removed; growth gives a negative value
            // and is skipped.
            // (1000 shrinking to 800 is 20, not 19.99999.)
            var removedPercent = level.Size > 0 ? ((double)level.Size - cur) * 100.0 / level.Size : 0.0;
            if (removedPercent < removalPercent) continue;

            events.Add(new MicrostructureFeedEvent
            {
                Type = FeedEventType.WallRemoved,
                Side = side,
                Price = level.Price,
                Size = cur,
                PreviousSize = level.Size,
                Percent = removedPercent
            });
        }
    }

    /// <summary>
    /// Keys are exact double prices; for a duplicated price the later level wins.
    /// </summary>
    private static Dictionary<double, uint> BuildPriceLookup(IReadOnlyList<PriceLevel>? levels)
    {
        var dict = new Dictionary<double, uint>();
        if (levels == null) return dict;
        foreach (var l in levels) dict[l.Price] = l.Size;
        return dict;
    }
}
