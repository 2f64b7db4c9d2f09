/*
 * Extension methods on SubscriptionManager that call a watchlist REST service at a fixed local
 * address, each sending the manager's Jwt as a bearer token. Every method builds a list of name
 * and value pairs and passes it to ApiRequestHelper.SendApiRequest, along with a route template
 * whose placeholders carry the same names. The reply becomes a list of watchlists for the query,
 * or a string for each change. A missing or failed reply gives an empty list or the fixed error
 * text, so callers detect failure only by those values.
 */
using System.Collections.Generic;
using System.Net;
using RestSharp;
using RalvoLio.DataClient.Subscriptions;
using Newtonsoft.Json;
using RalvoLio.Models.Watchlist;

namespace RalvoLio.DataClient.RESTApis.Watchlist
{
    public static class Watchlist
    {
        /// <summary>
        /// Every route below is appended to this base, and its trailing slash is why the routes
        /// start without one.
        /// </summary>
        static readonly string baseUrl = "http://localhost:33102/api/watchlist/";

        /// <summary>
        /// Fetches every watchlist of an account with a GET. Only status 200 OK is deserialized, so
        /// another success code such as 204 also gives the empty list.
        /// </summary>
        public static List<RalvoLio.Models.Watchlist.Watchlist> GetWatchListForAccount(this SubscriptionManager instance, string accountId)
        {
            // The pair's name matches the {accountId} placeholder in the route.
            var queryParameters = new List<(string, string)> { ("accountId", accountId) };
            var response = ApiRequestHelper.SendApiRequest(
                baseUrl + "getAllWatchlists/account/{accountId}",
                Method.GET,
                queryParameters,
                bearerToken: "Bearer " + instance.Jwt);

            // Starts empty, so a missing or failed reply returns an empty list instead of
            // throwing.
            var dataResult = new List<RalvoLio.Models.Watchlist.Watchlist>();
            if (response != null && response.StatusCode == HttpStatusCode.OK)
            {
                // Json.NET throws if the body is not a JSON array of watchlists, and that
                // exception leaves this method.
                dataResult = JsonConvert.DeserializeObject<List<RalvoLio.Models.Watchlist.Watchlist>>(response.Content);
            }
            return dataResult;
        }

        /// <summary>
        /// Returns the service's JSON string reply. A successful response is deserialized. With no
        /// response or a failed one, the fixed error text is returned.
        /// </summary>
        public static string Create(this SubscriptionManager instance, string accountId, string watchlistName)
        {
            // Both values fill the {accountId} and {watchlistName} placeholders; calling ToString
            // on a null accountId throws NullReferenceException before any request goes out.
            var queryParameters = new List<(string, string)> { 
                ("accountId", accountId.ToString()),
                ("watchlistName", watchlistName)
            };
            // Sent as a POST with no body, only the route values and the bearer token.
            var response = ApiRequestHelper.SendApiRequest(
                baseUrl + "create/account/{accountId}/name/{watchlistName}",
                Method.POST,
                queryParameters,
                bearerToken: "Bearer " + instance.Jwt);

            // Returned when there is no response or IsSuccessful is false, which covers a status
            // outside 2xx or a transport failure.
            var dataResult = "An Error Occured";
            if (response != null && response.IsSuccessful)
            {
                // The body must be a JSON string literal: a quoted "abc" gives abc, unquoted text
                // makes Json.NET throw, and an empty body gives null.
                dataResult = JsonConvert.DeserializeObject<string>(response.Content);
            }
            return dataResult;
        }

        /// <summary>
        /// Renames a watchlist: all three values go into the route's placeholders, the request is a
        /// PUT with no body, and the reply is handled as in Create.
        /// </summary>
        public static string Rename(this SubscriptionManager instance, string watchlistId, string accountId, string watchlistName)
        {
            var queryParameters = new List<(string, string)> { 
                ("watchlistId", watchlistId),
                ("accountId", accountId),
                ("watchlistName", watchlistName)
            };
            var response = ApiRequestHelper.SendApiRequest(
                baseUrl + "{watchlistId}/rename/account/{accountId}/name/{watchlistName}",
                Method.PUT,
                queryParameters,
                bearerToken: "Bearer " + instance.Jwt);

            var dataResult = "An Error Occured";
            if (response != null && response.IsSuccessful)
            {
                dataResult = JsonConvert.DeserializeObject<string>(response.Content);
            }
            return dataResult;
        }

        /// <summary>
        /// The reply is handled as in Create: the body is deserialized only on success.
        /// </summary>
        public static string Delete(this SubscriptionManager instance, string accountId, string watchlistId)
        {
            var queryParameters = new List<(string, string)> {
                ("accountId", accountId),
                ("watchlistId", watchlistId)
            };
            // Sent as a DELETE with no body; both ids travel only in the route.
            var response = ApiRequestHelper.SendApiRequest(
                baseUrl + "{watchlistId}/delete/account/{accountId}",
                Method.DELETE,
                queryParameters,
                bearerToken: "Bearer " + instance.Jwt);

            var dataResult = "An Error Occured";
            if (response != null && response.IsSuccessful)
            {
                dataResult = JsonConvert.DeserializeObject<string>(response.Content);
            }
            return dataResult;
        }

        /// <summary>
        /// Adds a symbol with a PUT whose body is built from the AddOrRemoveSymbol object; only
        /// accountId goes into the route. The reply is handled as in Create.
        /// </summary>
        public static string AddSymbol(this SubscriptionManager instance, string accountId, AddOrRemoveSymbol addSymbolToWatchlist)
        { 
            // A single pair, for the {accountId} placeholder.
            var queryParameters = new List<(string, string)> { 
                ("accountId", accountId),
            };
            var response = ApiRequestHelper.SendApiRequest(
                baseUrl + "addSymbol/account/{accountId}",
                Method.PUT,
                queryParameters,
                body: addSymbolToWatchlist,
                bearerToken: "Bearer " + instance.Jwt);

            var dataResult = "An Error Occured";
            if (response != null && response.IsSuccessful)
            {
                dataResult = JsonConvert.DeserializeObject<string>(response.Content);
            }
            return dataResult;
        }

        /// <summary>
        /// As AddSymbol: only accountId goes into the route, the watchlist and symbol details travel
        /// in the request body.
        /// </summary>
        public static string RemoveSymbol(this SubscriptionManager instance, string accountId, AddOrRemoveSymbol removeSymbolFromWatchlist)
        {
            var queryParameters = new List<(string, string)> { 
                ("accountId", accountId),
            };
            // Also a PUT; only the route segment, removeSymbol rather than addSymbol, tells this
            // request apart from AddSymbol's.
            var response = ApiRequestHelper.SendApiRequest(
                baseUrl + "removeSymbol/account/{accountId}",
                Method.PUT,
                queryParameters,
                body: removeSymbolFromWatchlist,
                bearerToken: "Bearer " + instance.Jwt);

            var dataResult = "An Error Occured";
            if (response != null && response.IsSuccessful)
            {
                dataResult = JsonConvert.DeserializeObject<string>(response.Content);
            }
            return dataResult;
        }
    }
}
