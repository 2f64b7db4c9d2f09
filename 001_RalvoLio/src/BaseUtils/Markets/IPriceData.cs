namespace BaseUtils.Markets
{
    /// <summary>
    /// The latest prices of one symbol: quote sides, last trade, the day's range and the
    /// previous close. Zero means no price.
    /// </summary>
    public interface IPriceData
    {
        double Bid { get; }
        double Ask { get; }
        double Last { get; }
        double High { get; }
        double Low { get; }
        double PrevClose { get; }
    }
}
