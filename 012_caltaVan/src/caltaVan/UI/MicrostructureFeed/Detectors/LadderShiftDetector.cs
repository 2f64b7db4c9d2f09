/*
 * Compares the best bid and best ask with the previous snapshot and reports a shift for each side
 * whose best price moved at least two 0.01 ticks in either direction. That gives up to two events,
 * and none without a previous snapshot.
 */
namespace caltaVan.UI.MicrostructureFeed.Detectors;

public sealed class LadderShiftDetector : IMicrostructureDetector
{
    private const double TickSize = 0.01;
    private const int MinShiftTicks = 2;

    public IReadOnlyList<MicrostructureFeedEvent> Detect(L2BookSnapshot current,
        L2BookSnapshot? previous, MicrostructureFeedSettings settings)
    {
        if (previous is null) return Array.Empty<MicrostructureFeedEvent>();

        var events = new List<MicrostructureFeedEvent>();

        // A non-positive best price in either snapshot skips the side, so an emptied side never
        // shows a jump to or from zero.
        if (current.BestBid > 0 && previous.BestBid > 0)
        {
            var bidShiftRaw = current.BestBid - previous.BestBid;
            // For example, 10.00 to 10.03 rounds to 3 ticks and is reported, while 10.00 to 10.01
            // rounds to 1 and is ignored. PreviousSize holds the unsigned tick count and Ratio the
            // signed price difference, so Ratio keeps the direction.
            var bidShiftTicks = (int)Math.Round(bidShiftRaw / TickSize);
            if (Math.Abs(bidShiftTicks) >= MinShiftTicks)
            {
                events.Add(new MicrostructureFeedEvent
                {
                    Type = FeedEventType.LadderShift,
                    Side = BookSide.Bid,
                    Price = current.BestBid,
                    PreviousSize = (uint)Math.Abs(bidShiftTicks),
                    Ratio = bidShiftRaw,
                });
            }
        }

        if (current.BestAsk > 0 && previous.BestAsk > 0)
        {
            var askShiftRaw = current.BestAsk - previous.BestAsk;
            var askShiftTicks = (int)Math.Round(askShiftRaw / TickSize);
            if (Math.Abs(askShiftTicks) >= MinShiftTicks)
            {
                events.Add(new MicrostructureFeedEvent
                {
                    Type = FeedEventType.LadderShift,
                    Side = BookSide.Ask,
                    Price = current.BestAsk,
                    PreviousSize = (uint)Math.Abs(askShiftTicks),
                    Ratio = askShiftRaw,
                });
            }
        }

        return events;
    }
}
