using MktDataProtocol.LegacyQuotesProtocol;

namespace RalvoLio.DataClient.DataServices.MarketData;

public class MarketDataService : AbstractDataService, IMarketDataService
{
    /// <summary>
    /// Readonly field with no constructor here, so it keeps its default value.
    /// </summary>
    private readonly QuotesProtocol _quotesProtocol;
}
