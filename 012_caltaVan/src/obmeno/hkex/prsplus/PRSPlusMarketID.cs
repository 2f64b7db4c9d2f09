/*
 * Declares the string codes that identify each market, from stock futures and options to index
 * futures and options families.
 */
namespace obmeno.hkex.prsplus
{
    public class PRSPlusMarketID
    {
        public const string StockFutures = "2";
        public const string ThreeYearExchangeFund = "3";
        public const string GoldFutures = "8";
        public const string MHIFuturesOptions = "16";
        public const string StockOptions = "20";
        public const string HIBOR = "24";
        public const string DividendPointIndexFutures = "27";
        public const string HSIFuturesOptions = "34";
        public const string FlexHSIOptions = "35";
        public const string FlexHHIOptions = "37";
        public const string HHIFuturesOptions = "38";
    }
}
