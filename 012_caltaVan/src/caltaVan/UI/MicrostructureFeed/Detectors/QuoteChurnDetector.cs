/*
 * Turns the growth of the quote update counter between two snapshots into a rate per second. It
 * returns one churn event covering both sides when that rate reaches the configured threshold.
 */
namespace caltaVan.UI.MicrostructureFeed.Detectors;

public sealed class QuoteChurnDetector : IMicrostructureDetector
{
    public IReadOnlyList<MicrostructureFeedEvent> Detect(L2BookSnapshot current,
        L2BookSnapshot? previous, MicrostructureFeedSettings settings)
    {
        if (previous is null) return Array.Empty<MicrostructureFeedEvent>();

        var elapsedSec = (current.Timestamp - previous.Timestamp).TotalSeconds;
        // Non-positive elapsed time or counter growth returns nothing. This avoids dividing by
        // zero and ignores a counter that fell, for example after a reset.
        if (elapsedSec <= 0) return Array.Empty<MicrostructureFeedEvent>();

        var updatesDelta = current.QuoteUpdateCount - previous.QuoteUpdateCount;
        if (updatesDelta <= 0) return Array.Empty<MicrostructureFeedEvent>();

        // For example, 150 updates over 0.5 seconds gives 300 per second.
        var updatesPerSec = updatesDelta / elapsedSec;
        var threshold = settings.QuoteActivityUpdatesPerSec;

        if (updatesPerSec >= threshold)
        {
            return new[]
            {
                new MicrostructureFeedEvent
                {
                    Type = FeedEventType.QuoteChurn,
                    Side = BookSide.Both,
                    UpdateCount = updatesDelta,
                    Ratio = updatesPerSec,
                },
            };
        }

        return Array.Empty<MicrostructureFeedEvent>();
    }
}
