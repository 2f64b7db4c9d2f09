namespace RalvoLio.DataClient.Portfolio.Interfaces
{
    /// <summary>
    /// What a leg (of an order or of a position) gives to the totals of its multi-leg parent.
    /// Qty carries the side in its sign: negative for a sold leg.
    /// </summary>
    public interface IAggregatedLeg
    {
        decimal Qty { get; }
        decimal Ask { get; }
        decimal Bid { get; }
        decimal Mid { get; }
        decimal? Last { get; }
    }
}
