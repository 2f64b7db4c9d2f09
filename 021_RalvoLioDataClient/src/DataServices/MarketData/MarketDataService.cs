using MktDataProtocol.LegacyQuotesProtocol;

namespace RalvoLio.DataClient.DataServices.MarketData;

public partial class MarketDataService : AbstractDataService, IMarketDataService
{
    /// <summary>
    /// Set once by the constructor.
    /// </summary>
    private readonly QuotesProtocol _quotesProtocol;
}
