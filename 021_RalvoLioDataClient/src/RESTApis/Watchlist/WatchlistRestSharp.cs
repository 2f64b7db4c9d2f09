/*
 * Manages the signed-in account's watchlists on the watchlist service: create, delete, rename,
 * replace symbols and list all. Each method sends one request through ApiRequestHelper with a
 * "Bearer " JWT from the token provider, deserializes the content only on success, and returns a
 * tuple of status code and result. Nothing is caught here, so exceptions from the helper or from
 * deserialization reach the caller.
 */
using BaseUtils;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using RestSharp;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models;
using RalvoLio.Models.Watchlist;

namespace RalvoLio.DataClient.RESTApis.Watchlist
{
    public class WatchlistRestSharp
    {
        /// <summary>
        /// Taken from the service container at construction; GetRequiredService throws when no
        /// provider is registered.
        /// </summary>
        private readonly ISecurityTokenProvider _securityTokenProvider = ServicesProvider.Services.GetRequiredService<ISecurityTokenProvider>();
        private const string AnErrorOccurred = "An Error Occurred";
        /// <summary>
        /// Reported as 503 when the helper returns no response object, so the tuple always carries
        /// a code.
        /// </summary>
        private const HttpStatusCode NoResponseStatusCode = HttpStatusCode.ServiceUnavailable;
        private static readonly string BaseUrl = ApiUrls.WatchlistUrl + "/api/watchlist/";

        /// <summary>
        /// The name is sent as the request body; on failure the result is the error text while the
        /// status code still shows what the server answered.
        /// </summary>
        public async Task<(HttpStatusCode StatusCode, string Result)> Create(string watchlistName)
        {
            var response = await ApiRequestHelper
                .SendApiRequest(BaseUrl + "create", Method.POST,
                    bodyContent: watchlistName, authToken: "Bearer " + _securityTokenProvider.Jwt)
                .ConfigureAwait(true);

            var result = AnErrorOccurred;
            if (response is not null && response.IsSuccessful)
                result = JsonConvert.DeserializeObject<string>(response.Content);

            return (HandleResponseStatusCode(response), result);
        }

        public async Task<(HttpStatusCode StatusCode, string Result)> Delete(string watchlistId)
        {
            // Fills the "{watchlistId}" placeholder in the path, so id 42 targets
            // "watchlist/42/delete" under BaseUrl.
            var urlSegments = new List<(string key, string value)>
            {
                ("watchlistId", watchlistId)
            };

            var response = await ApiRequestHelper
                .SendApiRequest(BaseUrl + "{watchlistId}/delete", Method.DELETE, urlSegments: urlSegments,
                    authToken: "Bearer " + _securityTokenProvider.Jwt)
                .ConfigureAwait(true);

            var result = AnErrorOccurred;
            if (response is not null && response.IsSuccessful)
                result = JsonConvert.DeserializeObject<string>(response.Content);

            return (HandleResponseStatusCode(response), result);
        }
        public async Task<(HttpStatusCode StatusCode, List<Models.Watchlist.Watchlist> Result)> GetWatchListForAccount()
        {
            var response = await ApiRequestHelper
                .SendApiRequest(BaseUrl + "getAllWatchlists", Method.GET, authToken: "Bearer " + _securityTokenProvider.Jwt)
                .ConfigureAwait(true);

            // A failed call keeps this empty list, but successful content that deserializes to
            // null returns null.
            var result = new List<Models.Watchlist.Watchlist>();
            if (response is not null && response.IsSuccessful)
                result = JsonConvert.DeserializeObject<List<Models.Watchlist.Watchlist>>(response.Content);

            return (HandleResponseStatusCode(response), result);
        }

        public async Task<(HttpStatusCode StatusCode, string Result)> Rename(string watchlistId, string watchlistName)
        {
            var urlSegments = new List<(string key, string value)>
            {
                ("watchlistId", watchlistId)
            };

            // Sent as a GET that carries the new name as body content, with the id in the path.
            var response = await ApiRequestHelper
                .SendApiRequest(BaseUrl + "{watchlistId}/rename", Method.GET, urlSegments: urlSegments,
                    bodyContent: watchlistName, authToken: "Bearer " + _securityTokenProvider.Jwt)
                .ConfigureAwait(true);

            var result = AnErrorOccurred;
            if (response is not null && response.IsSuccessful)
                result = JsonConvert.DeserializeObject<string>(response.Content);

            return (HandleResponseStatusCode(response), result);
        }

        public async Task<(HttpStatusCode StatusCode, string Result)> SetSymbols(string watchlistId,
            List<SetSymbolModel> symbols)
        {
            var urlSegments = new List<(string key, string value)>
            {
                ("watchlistId", watchlistId)
            };

            // PUT with the symbol list as body; the segment fills the id as in Delete.
            var response = await ApiRequestHelper
                .SendApiRequest(BaseUrl + "{watchlistId}/setSymbols", Method.PUT, urlSegments: urlSegments,
                    bodyContent: symbols, authToken: "Bearer " + _securityTokenProvider.Jwt)
                .ConfigureAwait(true);

            var result = AnErrorOccurred;
            if (response is not null && response.IsSuccessful)
                result = JsonConvert.DeserializeObject<string>(response.Content);

            return (HandleResponseStatusCode(response), result);
        }

        /// <summary>
        /// A null response maps to 503; otherwise the response's own code passes through, including
        /// for unsuccessful calls.
        /// </summary>
        private static HttpStatusCode HandleResponseStatusCode(IRestResponse response)
        {
            return response is null ? NoResponseStatusCode : response.StatusCode;
        }
    }
}
