/*
 * Reports, for each side, growth in total displayed size since the previous snapshot once the
 * increase reaches a configured minimum. Each event carries the price span of the current top
 * levels of that side. Nothing is reported without a previous snapshot.
 */
namespace caltaVan.UI.MicrostructureFeed.Detectors;

public sealed class LiquidityBuildDetector : IMicrostructureDetector
{
    public IReadOnlyList<MicrostructureFeedEvent> Detect(L2BookSnapshot current,
        L2BookSnapshot? previous, MicrostructureFeedSettings settings)
    {
        if (previous is null) return Array.Empty<MicrostructureFeedEvent>();

        var events = new List<MicrostructureFeedEvent>();
        var minIncrease = settings.LiquidityBuildMinSizeIncrease;

        CheckSide(current.TotalBidSize, previous.TotalBidSize, current.Bids,
            BookSide.Bid, minIncrease, events);
        CheckSide(current.TotalAskSize, previous.TotalAskSize, current.Asks,
            BookSide.Ask, minIncrease, events);

        return events;
    }

    private static void CheckSide(uint currentTotal, uint previousTotal,
        IReadOnlyList<PriceLevel> levels, BookSide side, uint minIncrease,
        List<MicrostructureFeedEvent> events)
    {
        // The sizes are unsigned, so this return has to come before the subtraction below, which
        // would otherwise wrap around.
        if (currentTotal <= previousTotal) return;

        var increase = currentTotal - previousTotal;
        if (increase < minIncrease) return;

        var addedLevels = 0;
        var topPrice = 0.0;
        var bottomPrice = 0.0;

        // The span covers at most the first five levels. With 3 levels, LevelCount is 3 and
        // PriceEnd is the third price. With 8 levels, LevelCount is 5 and PriceEnd is the fifth
        // price. An empty side leaves both prices at 0.
        if (levels.Count > 0)
        {
            topPrice = levels[0].Price;
            var topCount = Math.Min(levels.Count, 5);
            bottomPrice = levels[Math.Min(levels.Count - 1, 4)].Price;
            addedLevels = topCount;
        }

        events.Add(new MicrostructureFeedEvent
        {
            Type = FeedEventType.LiquidityBuilding,
            Side = side,
            Size = increase,
            PreviousSize = previousTotal,
            LevelCount = addedLevels,
            Price = topPrice,
            PriceEnd = bottomPrice,
        });
    }
}
