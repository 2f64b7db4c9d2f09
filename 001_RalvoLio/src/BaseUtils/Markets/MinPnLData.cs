namespace BaseUtils.Markets
{
    /// <summary>
    /// The least a profit and loss figure needs of a symbol's quote: its prices, the kind of
    /// instrument and the contract multiplier.
    /// </summary>
    public readonly struct MinPnLData
    {
        public MinPnLData(double bid, double ask, double last, double prevClose, SecurityType securityType, double multiplier)
        {
            Bid = bid;
            Ask = ask;
            Last = last;
            PrevClose = prevClose;
            SecurityType = securityType;
            Multiplier = multiplier;
        }

        public double Bid { get; }
        public double Ask { get; }
        public double Last { get; }
        public double PrevClose { get; }
        public SecurityType SecurityType { get; }
        public double Multiplier { get; }
    }
}
