/*
 * Holds one detected microstructure event as init-only values that the classifier reads. Timestamp
 * defaults to the UTC time at which the object is created unless it is set explicitly.
 */
namespace caltaVan.UI.MicrostructureFeed;

public sealed class MicrostructureFeedEvent
{
    public FeedEventType Type { get; init; }
    public BookSide Side { get; init; }
    public double Price { get; init; }
    public double PriceEnd { get; init; }
    public uint Size { get; init; }
    public uint PreviousSize { get; init; }
    public double Ratio { get; init; }
    public double Percent { get; init; }
    public string? Mmid { get; init; }
    public int LevelCount { get; init; }
    public long UpdateCount { get; init; }
    public double Strength { get; init; }
    public double DurationSec { get; init; }
    public DateTime Timestamp { get; init; } = DateTime.UtcNow;
}
