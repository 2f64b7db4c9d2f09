/*
 * Declares watchlist calls that return IResponse: fetch the account's lists, then create, rename
 * and delete by string id. SetSymbols takes the id as a long instead.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BaseUtils.RestHelpers;
using RalvoLio.Models.Watchlist;

namespace RalvoLio.DataClient.RESTApis.Watchlist;

public interface IWatchListApi
{
    Task<IResponse<List<Models.Watchlist.Watchlist>>> GetWatchListForAccount();

    Task<IResponse<string>> Create(string watchlistName);

    Task<IResponse<string>> Rename(string watchlistId, string watchlistName);

    Task<IResponse<string>> Delete(string watchlistId);

    Task<IResponse<string>> SetSymbols(long watchlistId, List<SetSymbolModel> symbols);
}
