namespace RalvoLio.DataClient.Portfolio
{
    /// <summary>
    /// The leg value a multi-leg aggregate adds up.
    /// </summary>
    public enum AggregateFieldEnum
    {
        Ask,
        Mid,
        Bid,
        LastPrice,
        Quantity
    }
}
