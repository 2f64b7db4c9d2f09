/*
 * Maps a detected feed event to a bullish, bearish or neutral direction. The mapping uses the
 * event type, and for most types also the book side; ladder and pressure shifts also read the
 * ratio.
 */
namespace caltaVan.UI.MicrostructureFeed;

public static class IntentionDirectionClassifier
{
    /// <summary>
    /// Any type not listed returns Neutral. LadderShift uses only the sign of Ratio, with 0
    /// counting as bullish. PressureShift flips at a ratio of 1: for example, ratio 1.2 on the Ask
    /// side gives Bearish, and ratio 0.8 on the Bid side gives Bearish.
    /// </summary>
    public static IntentionDirection Classify(MicrostructureFeedEvent evt) =>
        evt.Type switch
        {
            FeedEventType.WallAppearing    => SideBias(evt.Side, IntentionDirection.Bullish),
            FeedEventType.WallRemoved      => SideBias(evt.Side, IntentionDirection.Bearish),
            FeedEventType.LiquidityThinning => SideBias(evt.Side, IntentionDirection.Bearish),
            FeedEventType.BookImbalance    => SideBias(evt.Side, IntentionDirection.Bullish),
            FeedEventType.Cluster          => SideBias(evt.Side, IntentionDirection.Bullish),
            FeedEventType.LiquidityBuilding => SideBias(evt.Side, IntentionDirection.Bullish),
            FeedEventType.LiquidityMigration => SideBias(evt.Side, IntentionDirection.Bullish),
            FeedEventType.LadderShift      => evt.Ratio >= 0 ? IntentionDirection.Bullish : IntentionDirection.Bearish,
            FeedEventType.PressureShift    => evt.Ratio >= 1
                ? SideBias(evt.Side, IntentionDirection.Bullish)
                : SideBias(evt.Side, IntentionDirection.Bearish),
            FeedEventType.BuyAbsorption    => IntentionDirection.Bearish,
            FeedEventType.SellAbsorption   => IntentionDirection.Bullish,
            _ => IntentionDirection.Neutral,
        };

    /// <summary>
    /// Returns bidIs for the Bid side and its opposite for the Ask side, so a removed Ask wall
    /// reads as Bullish. Any other side, or a Neutral bidIs, yields Neutral.
    /// </summary>
    private static IntentionDirection SideBias(BookSide side, IntentionDirection bidIs)
    {
        var askIs = bidIs switch
        {
            IntentionDirection.Bullish => IntentionDirection.Bearish,
            IntentionDirection.Bearish => IntentionDirection.Bullish,
            _ => IntentionDirection.Neutral,
        };
        return side switch
        {
            BookSide.Bid => bidIs,
            BookSide.Ask => askIs,
            _ => IntentionDirection.Neutral,
        };
    }
}
