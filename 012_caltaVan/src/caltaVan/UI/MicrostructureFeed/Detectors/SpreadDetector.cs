namespace caltaVan.UI.MicrostructureFeed.Detectors;

/// <summary>
/// Flags a spread that widens or narrows by the configured multiplier. Non-positive spreads, such
/// as a crossed or missing quote, are skipped.
/// </summary>
public sealed class SpreadDetector : IMicrostructureDetector
{
    public IReadOnlyList<MicrostructureFeedEvent> Detect(L2BookSnapshot current,
        L2BookSnapshot? previous, MicrostructureFeedSettings settings)
    {
        if (previous is null || previous.Spread <= 0 || current.Spread <= 0)
            return Array.Empty<MicrostructureFeedEvent>();

        // For example, 0.02 to 0.06 gives a ratio of 3. With a multiplier of 2, that counts as
        // widening, and 0.01 to a ratio of 0.5 counts as narrowing. The spreads are compared in
        // the feed's 0.0001 units, rounded to absorb floating-point error: 1.13 − 1.11 over
        // 1.12 − 1.11 is 2, not 1.99999.
        var ratio = Math.Round(current.Spread * 10000) / Math.Round(previous.Spread * 10000);
        var threshold = settings.SpreadWideningMultiplier;

        if (ratio >= threshold)
        {
            return new[]
            {
                new MicrostructureFeedEvent
                {
                    Type = FeedEventType.SpreadChange,
                    Side = BookSide.Both,
                    Ratio = ratio,
                    Price = current.Spread,
                    PreviousSize = (uint)Math.Round(previous.Spread * 100),
                    Size = (uint)(current.Spread * 100),
                },
            };
        }

        if (ratio > 0 && ratio <= 1.0 / threshold)
        {
            return new[]
            {
                new MicrostructureFeedEvent
                {
                    Type = FeedEventType.SpreadChange,
                    Side = BookSide.Both,
                    Ratio = ratio,
                    Price = current.Spread,
                    PreviousSize = (uint)(previous.Spread * 100),
                    Size = (uint)(current.Spread * 100),
                },
            };
        }

        return Array.Empty<MicrostructureFeedEvent>();
    }
}
