/*
 * Talks to the symbology search service: symbol search plus reading, saving and clearing the
 * user's recent searches. Every call sends the current JWT from the token provider and catches and
 * logs exceptions. The list methods route responses through ReturnResultOrThrow, which turns a
 * missing or failed response into an exception, so each failure ends as a logged exception and a
 * shared empty list; the string methods return an error text on failure and an empty string after
 * an exception.
 */
using BaseUtils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RalvoLio.DataClient.Subscriptions;
using BaseUtils.RestHelpers;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.Models;
using RalvoLio.Models.MarketData;
using RalvoLio.Models.Symbology;

namespace RalvoLio.DataClient.RESTApis.Symbology
{
    using Logging = BaseUtils.Logging;

    public class SearchHttpClient : ISymbologyApi
    {
        /// <summary>
        /// Resolved from the service container when the object is built; GetRequiredService throws
        /// if no provider is registered.
        /// </summary>
        private readonly ISecurityTokenProvider _securityTokenProvider = ServicesProvider.Services.GetRequiredService<ISecurityTokenProvider>();
        private static readonly string baseUrl = ApiUrls.SymbologyUrl + "/api/search/";
        /// <summary>
        /// Shared by every instance and every failed call, so a caller that adds to a returned
        /// empty list changes what later failures return.
        /// </summary>
        private static readonly List<Symbol> EmptySymbolList = new();
        private static readonly List<RecentSearch> EmptyRecentList = new();

        public async Task<string> ClearRecent()
        {
            try
            {
                var response = await RestHelper.PostAsync<string>(new RestOptions(baseUrl), "recent/clear", authToken: _securityTokenProvider.Jwt).ConfigureAwait(true);

                // Replaced only on success, where the raw content is read as a JSON-encoded string
                // rather than taken from Result.
                var payload = "An Error Occurred";
                if (response != null && response.IsSuccessful)
                    payload = JsonConvert.DeserializeObject<string>(response.RawResponse.Content);

                return payload;
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
            return "";
        }

        public async Task<List<RecentSearch>> GetRecentSearch()
        {
            List<RecentSearch>? payload = null;
            try
            {
                var response = await RestHelper.GetAsync<List<RecentSearch>>(new RestOptions(baseUrl), "/recent", authToken: _securityTokenProvider.Jwt).ConfigureAwait(true);

                payload = ReturnResultOrThrow(response);
            }
            catch (Exception ex) { Logging.LogException(ex); }
            return payload ?? EmptyRecentList;
        }

        public async Task<string> SaveRecentTicker(string newTicker)
        {
            try
            {
                var options = new RestOptions(baseUrl);
                // Serialized to a JSON string literal first, so AAPL is posted as "AAPL" with the
                // quotes.
                string jsonText = JsonConvert.SerializeObject(newTicker);
                var response = await RestHelper.PostAsyncJson<string>(options, "recent/save",
                        jsonText, authToken: _securityTokenProvider.Jwt).ConfigureAwait(true);

                var payload = "An Error Occurred";
                if (response != null && response.IsSuccessful)
                    payload = JsonConvert.DeserializeObject<string>(response.RawResponse.Content);

                return payload;
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }

            return "";
        }

        public async Task<List<Symbol>> Search(string query, int page, int numOfResults,
            CancellationToken token = default)
        {
            List<Symbol>? payload = null;
            try
            {
                var restOptions = new RestOptions(baseUrl);
                List<(string Key, object Value)> queryParameters = new()
                {
                    ("Query", query),
                    ("Page", page),
                    ("NumOfResults", numOfResults)
                };
                // The empty path targets baseUrl itself; the token lets the caller cancel, and the
                // resulting exception is logged like any other and yields the empty list.
                var response = await RestHelper.GetAsync<List<Symbol>>(restOptions, "",
                        queryParameters, _securityTokenProvider.Jwt, token).ConfigureAwait(true);

                payload = ReturnResultOrThrow(response);
            }
            catch (Exception ex) { Logging.LogException(ex); }
            return payload ?? EmptySymbolList;
        }

        /// <summary>
        /// A successful response whose Result is null still passes, and the callers'
        /// null-coalescing then swaps in the empty list.
        /// </summary>
        private static List<T> ReturnResultOrThrow<T>(IResponse<List<T>> response)
        {
            if (response == null)
                throw new Exception("Search API call returned no response.");

            if (response.IsSuccessful)
                return response.Result;

            throw new Exception($"The search api call with with status code {response.StatusCode}");
        }
    }
}
