namespace BaseUtils.Markets
{
    /// <summary>
    /// What an open position is worth against a price. Amounts are in money: shares x price x the
    /// contract multiplier; a short position has negative shares.
    /// </summary>
    public readonly struct PnLCalculationResult
    {
        public PnLCalculationResult(decimal unrealizedPnL, decimal dayUnrealizedPnL, decimal exposure, decimal pctPnLMove)
        {
            UnrealizedPnL = unrealizedPnL;
            DayUnrealizedPnL = dayUnrealizedPnL;
            Exposure = exposure;
            PctPnLMove = pctPnLMove;
        }

        /// <summary>
        /// Gain (or loss, negative) since the position was opened at its average price.
        /// </summary>
        public decimal UnrealizedPnL { get; }

        /// <summary>
        /// Gain today: from the previous close for a position held overnight, else the same as
        /// <see cref="UnrealizedPnL"/>.
        /// </summary>
        public decimal DayUnrealizedPnL { get; }

        /// <summary>
        /// The position's market value at the price, negative when short.
        /// </summary>
        public decimal Exposure { get; }

        /// <summary>
        /// <see cref="UnrealizedPnL"/> in percent of what the position cost.
        /// </summary>
        public decimal PctPnLMove { get; }
    }

    public static class PnLCalculation
    {
        /// <summary>
        /// Values a position of <paramref name="shares"/> bought (or sold short) at
        /// <paramref name="averagePrice"/> against <paramref name="referencePrice"/>, or without
        /// one against the last trade of <paramref name="prices"/>. With no price (none given and
        /// no trade yet) everything is 0; an overnight position with no previous close has no day
        /// gain.
        /// </summary>
        public static PnLCalculationResult CalculateUnrealizedPnL(IPriceData prices, decimal shares, decimal averagePrice, bool overnight, decimal? referencePrice = null)
        {
            decimal price = referencePrice ?? (decimal)(prices?.Last ?? 0d);
            if (price == 0m)
            {
                return default;
            }
            decimal multiplier = (decimal)(prices?.ContractMultiplier ?? 1d);
            decimal unrealized = (price - averagePrice) * shares * multiplier;
            decimal dayUnrealized = unrealized;
            if (overnight)
            {
                decimal previousClose = (decimal)(prices?.PrevClose ?? 0d);
                dayUnrealized = previousClose > 0m ? (price - previousClose) * shares * multiplier : 0m;
            }
            decimal cost = System.Math.Abs(averagePrice * shares * multiplier);
            return new PnLCalculationResult(unrealized, dayUnrealized, price * shares * multiplier, 100m * unrealized.SafeDiv(cost));
        }
    }

    public static class PctCalculationHelper
    {
        /// <summary>
        /// The change from <paramref name="from"/> to <paramref name="to"/> in percent of
        /// <paramref name="from"/> (of its size with <paramref name="absoluteBase"/>, so a move up
        /// from a negative base reads as a rise); 0 from a base of 0.
        /// </summary>
        public static decimal CalculatePctChange(decimal to, decimal from, bool absoluteBase)
        {
            decimal denominator = absoluteBase ? System.Math.Abs(from) : from;
            return 100m * (to - from).SafeDiv(denominator);
        }
    }
}
