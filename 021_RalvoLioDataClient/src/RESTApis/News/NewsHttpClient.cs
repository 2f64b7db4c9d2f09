/*
 * Calls the news service over REST for paged articles, keyword lists and symbol or keyword
 * subscriptions. Each method builds its options from BaseUrl, sends the injected provider's
 * current JWT (GetKeywords takes its token from the caller) and returns the helper's response
 * unchanged. No exceptions are caught here, so network or helper failures reach the caller.
 */
using BaseUtils;
using System.Collections.Generic;
using System.Threading.Tasks;
using BaseUtils.RestHelpers;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models;
using RalvoLio.Models.News;

namespace RalvoLio.DataClient.RESTApis.News;

public class NewsHttpClient : INewsApi
{
    /// <summary>
    /// Expression-bodied, so the news URL is read again on every access.
    /// </summary>
    public static string BaseUrl => ApiUrls.NewsUrl + "/api/news";
    private readonly ISecurityTokenProvider _securityTokenProvider;

    public NewsHttpClient(ISecurityTokenProvider securityTokenProvider)
    {
        _securityTokenProvider = securityTokenProvider;
    }

    public async Task<IResponse<List<RalvoLio.Models.News.News>>> GetNews(int page, int numOfResults,
        string? publisherId = null, string? symbol = null, string? channel = null, bool withBody = false)
    {
        var restOptions = new RestOptions(BaseUrl);
        // The channel argument is sent under the name "Keyword"; null publisher, symbol or channel
        // values are passed to the helper as they are.
        List<(string Key, object? Value)> queryParameters = new(6)
        {
            ("Page", page),
            ("PublisherId", publisherId),
            ("Symbol", symbol),
            ("Keyword", channel),
            ("NumOfResults", numOfResults),
            ("withBody", withBody)
        };
        // The path "/get" is given relative to BaseUrl, which already ends in "/api/news".
        return await RestHelper.GetAsync<List<RalvoLio.Models.News.News>>(restOptions, "/get", queryParameters,
            _securityTokenProvider.Jwt).ConfigureAwait(true);

    }


    /// <summary>
    /// Posts the symbol and keyword as query parameters, not a body, to "/subscriptions/add";
    /// UnsubscribeSignalRData sends the same pair to "/subscriptions/remove".
    /// </summary>
    public async Task<IResponse<string>> SubscribeSignalRData(string symbol, string keyword)
    {
        var restOptions = new RestOptions(BaseUrl);
        List<(string Key, object? Value)> queryParameters = new(2)
        {
            ("symbol", symbol), ("keyword", keyword)
        };
        return await RestHelper.PostAsync<string>(restOptions, "/subscriptions/add", queryParameters,
            _securityTokenProvider.Jwt).ConfigureAwait(true);
    }

    public async Task<IResponse<string>> UnsubscribeSignalRData(string symbol, string keyword)
    {
        var restOptions = new RestOptions(BaseUrl);
        List<(string Key, object? Value)> queryParameters = new(2)
        {
            ("symbol", symbol), ("keyword", keyword)
        };
        return await RestHelper.PostAsync<string>(restOptions, "/subscriptions/remove", queryParameters,
            _securityTokenProvider.Jwt).ConfigureAwait(true);
    }

    /// <summary>
    /// Uses the token argument as given instead of the provider's JWT.
    /// </summary>
    public async Task<IResponse<List<string>>> GetKeywords(string token)
    {
        return await RestHelper.GetAsync<List<string>>(new(BaseUrl), "/getKeywords", authToken: token).ConfigureAwait(true);
    }
}
