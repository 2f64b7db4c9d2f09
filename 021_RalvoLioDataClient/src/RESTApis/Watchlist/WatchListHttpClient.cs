using System.Collections.Generic;
using System.Threading.Tasks;
using BaseUtils;
using BaseUtils.RestHelpers;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.Watchlist;

namespace RalvoLio.DataClient.RESTApis.Watchlist;

/// <summary>
/// The user's watch lists on the watchlist service, with the user's token; the routes are those of
/// the older WatchlistRestSharp. Each call returns the raw IResponse for the caller to inspect.
/// </summary>
public class WatchListHttpClient : IWatchListApi
{
    private static readonly string BaseUrl = ApiUrls.WatchlistUrl + "/api/watchlist/";
    private readonly ISecurityTokenProvider _securityTokenProvider;

    public WatchListHttpClient(ISecurityTokenProvider securityTokenProvider)
    {
        _securityTokenProvider = securityTokenProvider;
    }

    private RestOptions Options => new(BaseUrl);

    public Task<IResponse<List<Models.Watchlist.Watchlist>>> GetWatchListForAccount() =>
        RestHelper.GetAsync<List<Models.Watchlist.Watchlist>>(Options, "getAllWatchlists", authToken: _securityTokenProvider.Jwt);

    /// <summary>The name is sent as the JSON body.</summary>
    public Task<IResponse<string>> Create(string watchlistName) =>
        RestHelper.PostAsyncJson<string>(Options, "create", Json(watchlistName), _securityTokenProvider.Jwt);

    /// <summary>Sent as GET with the new name in the body, as the service expects.</summary>
    public Task<IResponse<string>> Rename(string watchlistId, string watchlistName) =>
        RestHelper.GetAsyncJson<string>(Options, $"{watchlistId}/rename", Json(watchlistName), _securityTokenProvider.Jwt);

    public Task<IResponse<string>> Delete(string watchlistId) =>
        RestHelper.DeleteAsync<string>(Options, $"{watchlistId}/delete", _securityTokenProvider.Jwt);

    /// <summary>Sends the full symbol list with PUT, replacing the watch list's symbols as a whole.</summary>
    public Task<IResponse<string>> SetSymbols(long watchlistId, List<SetSymbolModel> symbols) =>
        RestHelper.PutAsyncJson<string>(Options, $"{watchlistId}/setSymbols", symbols, _securityTokenProvider.Jwt);

    private static string Json(string text) => Newtonsoft.Json.JsonConvert.SerializeObject(text);
}
