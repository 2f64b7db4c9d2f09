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

        /// <summary>
        /// What one unit of the quoted price is worth in money per contract (100 for a standard
        /// equity option); 1 unless the data says otherwise.
        /// </summary>
        double ContractMultiplier => 1d;
    }
}
