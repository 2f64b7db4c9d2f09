namespace BaseUtils.MultiLeg
{
    public static class PairTypeExtensions
    {
        /// <summary>
        /// A definition is equity-based when every leg is a stock: the equity underlier itself or
        /// a pair of stocks. Such a position shows as a common stock, the others as a multi-leg.
        /// </summary>
        public static bool IsEquityBased(this PairType pairType)
        {
            return pairType is PairType.EquityUnderlier or PairType.Pair;
        }
    }
}
