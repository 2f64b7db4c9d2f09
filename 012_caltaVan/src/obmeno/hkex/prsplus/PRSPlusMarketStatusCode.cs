/*
 * Declares the string codes for market and commodity trading states, from pre-market activities
 * through clearing sessions.
 */
namespace obmeno.hkex.prsplus
{
    public class PRSPlusMarketStatusCode
    {
        public const string OpenAllocationSession = "1";
        public const string MarketClosed = "2";
        public const string MarketOpen = "3";
        public const string PreOpenSession = "4";
        public const string PreOpenAllocationSession = "5";
        public const string MarketPause = "6";
        public const string PreMarketActivities = "7";
        public const string ClearingSessionStart = "8";
        public const string ClearingSessionClosed = "9";
        /// <summary>
        /// Codes 90 and 91 sit apart from the session codes 1 to 9 and cover suspension and
        /// resumption of trading.
        /// </summary>
        public const string CommoditySuspended = "90";
        public const string CommodityResumeTrading = "91";
    }
}
