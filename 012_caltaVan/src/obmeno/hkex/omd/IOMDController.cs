using System.Collections;
using obmeno.pricefeed;

namespace obmeno.hkex.omd
{
    /// <summary>
    /// The market data controller: market states by market code, and quotes handed to it for
    /// distribution.
    /// </summary>
    public interface IOMDController
    {
        Hashtable getAllMarketStatus();

        Hashtable getMarketStatus(string a_marketCode);

        void sendPriceQuoteData(PriceQuoteData a_data);
    }
}
