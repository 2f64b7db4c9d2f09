/*
 * Declares paged symbol search with an optional CancellationToken, plus reading, clearing and
 * saving recent searches. These calls return plain results, not IResponse wrappers.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RalvoLio.Models.MarketData;
using RalvoLio.Models.Symbology;

namespace RalvoLio.DataClient.RESTApis.Symbology;

public interface ISymbologyApi
{
    Task<List<Symbol>> Search(string query, int page, int numOfResults, CancellationToken token = default);
    Task<List<RecentSearch>> GetRecentSearch();
    Task<string> ClearRecent();
    Task<string> SaveRecentTicker(string newTicker);
}
