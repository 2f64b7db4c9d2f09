/*
 * Declares news calls that return IResponse. There is paged retrieval with optional publisher,
 * symbol and channel filters and a body flag, SignalR subscribe and unsubscribe by symbol and
 * channel, and keyword lookup by token.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RalvoLio.Models.News;
using BaseUtils.RestHelpers;

namespace RalvoLio.DataClient.RESTApis.News;

public interface INewsApi
{
    Task<IResponse<List<Models.News.News>>> GetNews(int page, int numOfResults, string publisherId = null, string symbol = null, string channel = null, bool withBody = false);
    Task<IResponse<string>> SubscribeSignalRData(string symbol, string channel);
    Task<IResponse<string>> UnsubscribeSignalRData(string symbol, string channel);
    Task<IResponse<List<string>>> GetKeywords(string token);
}
