/*
 * Builds and runs a GET search against a log query service. QueryJob's constructor reads the
 * service URL from configuration and joins the nonblank filters into a URL-encoded query string on
 * a fixed endpoint path. ProcessSearch then sends that request and returns either the body or a
 * failure string. Exception and Results are left for callers to fill.
 */
using BaseUtils;
using RestSharp;
using System;
using System.Net;
using System.Threading.Tasks;

namespace RalvoLio.BaseClasses.REST.PerfLogService
{
    public class PerfLogQuery
    {
        public static async Task<string> ProcessSearch (QueryJob job)
        {
            var client = new RestClient (job.SplunkServiceUrl);

            var request = new RestRequest (job.EndPoint, Method.Get);

            var result = await client.ExecuteAsync (request);

            // Any status but 200 OK, other 2xx codes included, returns text such as Failed:
            // [404]NotFound followed by the body, so callers get a string instead of an exception.
            if (result == null || result.StatusCode != HttpStatusCode.OK)
            {
                return $"Failed: [{(int) result.StatusCode}]{result.StatusCode}  {result.Content}";
            }

            return result.Content;
        }
    }

    public class QueryJob
    {
        private string AddParam (string name, long value, string currentQuery)
        {
            // Zero or negative numbers count as unset and add nothing.
            if (value > 0L)
            {
                return AddParam (name, value.ToString (), currentQuery);
            }

            return currentQuery;
        }

        private string AddParam (string name, string value, string currentQuery)
        {
            if (String.IsNullOrWhiteSpace (value))
            {
                return currentQuery;
            }

            string amp = string.Empty;

            // An ampersand goes in only after an earlier parameter, so the string never starts
            // with one.
            if (!string.IsNullOrWhiteSpace (currentQuery))
            {
                amp = "&";
            }

            return currentQuery + amp + name + "=" + System.Web.HttpUtility.UrlEncode (value);
        }

        public QueryJob (string host, string service, string searchTerm, string customerId, string account, string trackId, int count, long utcFrom, long utcTo)
        {
            // A count of 0 takes the PerfLogSearchDefaultCount setting, but the query below uses
            // the raw count, so it then sends no count parameter.
            Count = count == 0 ? ConfigUtils.GetConfigInteger ("PerfLogSearchDefaultCount", 5000) : count;
            SplunkServiceUrl = ConfigUtils.GetConfigString ("PerfLogServiceUrl");

            string searchParams  = string.Empty;

            // Example: host a b, utcFrom 100 and everything else blank or 0 give
            // host=a+b&utcFrom=100.
            searchParams = AddParam ("host", host, searchParams);
            searchParams = AddParam ("service", service, searchParams);
            searchParams = AddParam ("searchTerm", searchTerm, searchParams);
            searchParams = AddParam ("customerId", customerId, searchParams);
            searchParams = AddParam ("account", account, searchParams);
            searchParams = AddParam ("trackId", trackId, searchParams);
            searchParams = AddParam ("count", count, searchParams);
            searchParams = AddParam ("utcFrom", utcFrom, searchParams);
            searchParams = AddParam ("utcTo", utcTo, searchParams);

            EndPoint = $"/api/query/search?{searchParams}";
        }

        public string SplunkServiceUrl { get; }
        public int Count { get; }
        public string EndPoint { get; }

        public Exception Exception { get; set; }
        public string Results { get; set; }
    }
}
