/*
 * Declares the string codes of the PRSPlus message types, one two-letter code per message kind,
 * grouped into trade, quotation, control, statistic, underlying, heartbeat, definition and status
 * messages.
 */
namespace obmeno.hkex.prsplus
{
    public class PRSPlusConstants
    {
    }

    /// <summary>
    /// Every code here is exactly two uppercase letters. Because they are const strings, their
    /// values are compiled into each assembly that references them, so changing one means
    /// rebuilding those assemblies.
    /// </summary>
    public class PRSPlusMessageType
    {
        public const string TradeDetail = "TT";
        public const string TradeVolumeAdjustment = "TV";
        public const string TradeStatistic = "TS";
        public const string PriceQuotationAsk = "QC";
        public const string PriceQuotationBid = "QD";
        public const string CalculatedOpeningPrice = "QE";
        public const string ControlStartOfDay = "CS";
        public const string ControlEndOfDay = "CE";
        public const string ControlFreeformAlert = "CF";
        public const string StatisticStartOfDay = "SS";
        public const string StatisticMarket = "SM";
        public const string StatisticEndOfDay = "SE";
        public const string UnderlyingLatest = "UT";
        public const string UnderlyingHigh = "UH";
        public const string UnderlyingLow = "UL";
        public const string Heartbeat = "HB";
        public const string DefinitionSeries = "DS";
        public const string DefinitionNextDaySeries = "DF";
        public const string StatusCommodity = "MC";
        public const string StatusMarket = "MM";
    }
}
