/*
 * Requests statistics for a set of symbols from the crypto stats service with the provider's
 * current JWT, returning the helper's response as it comes.
 */
using BaseUtils;
using BaseUtils.RestHelpers;
using System.Collections.Generic;
using System.Threading.Tasks;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models;
using RalvoLio.Models.SymbolStats;

namespace RalvoLio.DataClient.RESTApis.SymbolStats
{
    public class SymbolStatsHttpClient : ISymbolStatsApi
    {
        /// <summary>
        /// Static readonly, so the stats URL is read once when the type initializes, unlike a
        /// computed property.
        /// </summary>
        public static readonly string BaseUrl = ApiUrls.CryptoStatsUrl + $"/api/cryptostats";
        private readonly ISecurityTokenProvider _securityTokenProvider;

        public SymbolStatsHttpClient(ISecurityTokenProvider securityTokenProvider)
        {
            _securityTokenProvider = securityTokenProvider;
        }

        /// <summary>
        /// Both arguments go out as strings exactly as given; any exception from the helper reaches
        /// the caller.
        /// </summary>
        public async Task<IResponse<RalvoLio.Models.SymbolStats.SymbolStats[]>> GetSymbolStats(string symbols,
            string intervalSeconds)
        {
            var restOptions = new RestOptions(BaseUrl);
            var queryParameters = new List<(string key, object value)>
            {
                ("symbols", symbols),
                ("intervalSeconds", intervalSeconds)
            };

            var response =
                await RestHelper.GetAsync<RalvoLio.Models.SymbolStats.SymbolStats[]>(restOptions, "/allstats", queryParameters, _securityTokenProvider.Jwt).ConfigureAwait(true);
            return response;
        }
    }
}
