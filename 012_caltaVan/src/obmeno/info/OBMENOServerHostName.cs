/*
 * Lists fixed host role names as string constants. Each value is the same text as its member name,
 * so the names can be searched for exactly as they are stored.
 */
using System.Windows.Forms;

namespace obmeno.info
{
    public class OBMENOServerHostName
    {
        public const string PriceQuoteAll = "PriceQuoteAll";
        public const string PriceQuoteHK = "PriceQuoteHK";
        public const string MDPriceQuoteHK = "MDPriceQuoteHK";
        public const string PriceQuoteGlobal = "PriceQuoteGlobal";
        public const string PriceQuoteGlobalNAT = "PriceQuoteGlobalNAT";
        public const string AppServer = "AppServer";
        public const string BSSQuote = "BSSQuote";
        public const string FinetQuote = "FinetQuote";
        public const string PNSWeb = "PNSWeb";
        public const string BSSWeb = "BSSWeb";
        public const string BSSConnector = "BSSConnector";
        public const string PNSConnector = "PNSConnector";
        public const string PriceConnector = "PriceConnector";
        public const string OMDPriceConnector = "OMDPriceConnector";
        public const string OAPIConnector = "OAPIConnector";
        public const string GameWeb = "GameWeb";
        public const string OrderReceiver = "OrderReceiver";
        public const string OrderRouter = "OrderRouter";
        public const string FIX = "FIX";
        public const string ICBC = "ICBC";
    }
}
