/*
 * Compares the top level's size on each side with the previous snapshot's top level. It reports a
 * pressure shift when the size changes by at least a minimum number of shares and also grows or
 * shrinks by the multiplier. Levels are matched by index 0, whether or not their prices are equal.
 * Nothing is reported without a previous snapshot.
 */
namespace caltaVan.UI.MicrostructureFeed.Detectors;

public sealed class PressureDetector : IMicrostructureDetector
{
    public IReadOnlyList<MicrostructureFeedEvent> Detect(L2BookSnapshot current,
        L2BookSnapshot? previous, MicrostructureFeedSettings settings)
    {
        if (previous is null) return Array.Empty<MicrostructureFeedEvent>();

        var events = new List<MicrostructureFeedEvent>();
        var multiplier = settings.PressureSizeChangeMultiplier;
        var minChange = settings.PressureMinSizeChange;

        CheckTopOfBook(current.Bids, previous.Bids, BookSide.Bid, multiplier, minChange, events);
        CheckTopOfBook(current.Asks, previous.Asks, BookSide.Ask, multiplier, minChange, events);

        return events;
    }

    private static void CheckTopOfBook(IReadOnlyList<PriceLevel> currentLevels,
        IReadOnlyList<PriceLevel> previousLevels, BookSide side, double multiplier,
        uint minChange, List<MicrostructureFeedEvent> events)
    {
        if (currentLevels.Count == 0 || previousLevels.Count == 0) return;

        var curSize = currentLevels[0].Size;
        var prevSize = previousLevels[0].Size;
        // This prevents division by zero, so a top level that held nothing never reports, however
        // much appears.
        if (prevSize == 0) return;

        // The long cast keeps a falling size negative instead of wrapping as an unsigned
        // difference.
        var change = (long)curSize - prevSize;
        if (Math.Abs(change) < minChange) return;

        var ratio = (double)curSize / prevSize;
        // With a multiplier of 2, 300 to 600 gives 2.0 and 300 to 150 gives 0.5, and both report.
        // 300 to 400 gives 1.33 and does not.
        if (ratio >= multiplier || (prevSize > 0 && ratio <= 1.0 / multiplier))
        {
            events.Add(new MicrostructureFeedEvent
            {
                Type = FeedEventType.PressureShift,
                Side = side,
                Price = currentLevels[0].Price,
                Size = curSize,
                PreviousSize = prevSize,
                Ratio = ratio,
            });
        }
    }
}
