/*
 * Earlier symbology search client, marked obsolete, covering the same four calls through
 * ApiRequestHelper and RestSharp responses instead of RestHelper. It writes the "Bearer " prefix
 * into the auth token itself and deserializes response content with Json.NET. Every call catches
 * and logs exceptions; the list methods start from a fresh empty list and SaveRecentTicker starts
 * from the error text, so those values survive a failure.
 */
using BaseUtils;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RalvoLio.DataClient.Subscriptions;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.Models;
using RalvoLio.Models.MarketData;
using RalvoLio.Models.Symbology;

namespace RalvoLio.DataClient.RESTApis.Symbology
{
    using Logging = BaseUtils.Logging;

    /// <summary>
    /// Code compiled against this class gets an obsolete warning.
    /// </summary>
    [Obsolete]
    public class SearchRestSharp : ISymbologyApi
    {
        /// <summary>
        /// Resolved when the object is built; GetRequiredService throws if no provider is
        /// registered.
        /// </summary>
        private readonly ISecurityTokenProvider _securityTokenProvider = ServicesProvider.Services.GetRequiredService<ISecurityTokenProvider>();
        private readonly static string baseUrl = ApiUrls.SymbologyUrl + $"/api/search/";


        public async Task<string> ClearRecent()
        {
            try
            {
                var response = await ApiRequestHelper.SendApiRequest(
                    baseUrl + $"recent/clear",
                    method: Method.POST,
                    authToken: "Bearer " + _securityTokenProvider.Jwt).ConfigureAwait(true);

                // Returned when the response is missing or unsuccessful; an exception gives an
                // empty string instead.
                var payload = "An Error Occured";
                if (response != null && response.IsSuccessful)
                    payload = JsonConvert.DeserializeObject<string>(response.Content);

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
            List<RecentSearch>? payload = new();

            try
            {
                var response = await ApiRequestHelper.SendApiRequest(
                   baseUrl + $"recent",
                   authToken: "Bearer " + _securityTokenProvider.Jwt).ConfigureAwait(true);

                // Only a successful response replaces the empty list, but content that
                // deserializes to null makes the method return null.
                if (response != null && response.IsSuccessful)
                    payload = JsonConvert.DeserializeObject<List<RecentSearch>>(response.Content);


            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }

            return payload;
        }

        public async Task<string> SaveRecentTicker(string newTicker)
        {
            string payload = "An Error Occurred";

            try
            {
                // The ticker goes out as the body as given, not pre-serialized to JSON text.
                var response = await ApiRequestHelper.SendApiRequest(
                    baseUrl + $"recent/save",
                    method: Method.POST,
                    bodyContent: newTicker,
                    authToken: "Bearer " + _securityTokenProvider.Jwt).ConfigureAwait(true);

                if (response != null && response.IsSuccessful)
                    payload = JsonConvert.DeserializeObject<string>(response.Content);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }

            // Unlike ClearRecent, the error text is also what an exception yields.
            return payload;
        }

        public async Task<List<Symbol>> Search(string query, int page, int numOfResults, CancellationToken token = default(CancellationToken))
        {
            List<Symbol>? payload = new();

            try
            {
                // All parameters are turned into strings; a null query makes query.ToString()
                // throw, which is logged and leaves the empty list.
                List<(string Key, string Value)> queryParameters = new List<(string Key, string Value)>()
                    {
                        ("Query", query.ToString()),
                        ("Page", page.ToString()),
                        ("NumOfResults", numOfResults.ToString())
                    };

                // Method.GET is passed positionally as the second argument; the cancellation token
                // goes in as cToken.
                var response = await ApiRequestHelper.SendApiRequest(
                    baseUrl,
                    Method.GET,
                    queryParameters: queryParameters,
                    authToken: "Bearer " + _securityTokenProvider.Jwt,
                    cToken: token).ConfigureAwait(true);

                if (response != null && response.IsSuccessful)
                    payload = JsonConvert.DeserializeObject<List<Symbol>>(response.Content);

            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }

            return payload;
        }
    }
}
