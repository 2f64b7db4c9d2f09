/*
 * Fetches equity fundamentals over REST and keeps each successful answer in an in-memory
 * dictionary keyed by the instrument string. GetEquityFundamentals checks that cache first, then
 * calls the endpoint with the current JWT, stamps the result and stores it. FundamentalsForSymbol
 * only reads the cache and never sends a request, and ClearData empties it so the next fetch goes
 * back to the server.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading.Tasks;
using BaseUtils;
using BaseUtils.RestHelpers;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models;

namespace RalvoLio.DataClient.Fundamentals {
    using Logging = BaseUtils.Logging;

    public class FundamentalsRestService : IFundamentalsRestService {
        private const string _fundamentalsApi = "api/rds/equity/";
        private readonly RestOptions _restOptions;
        private readonly ISecurityTokenProvider _tokenProvider = ServicesProvider.Services.Service<ISecurityTokenProvider>();
        /// <summary>
        /// A value may be null when the server answered successfully with no body; that null is
        /// cached like any other result, so later calls return null without a request.
        /// </summary>
        private ConcurrentDictionary<string, InstrumentFundamentalsModel?> _fundamentals = new();

        
        public FundamentalsRestService() {
            // Targets the fundamentals base URL plus the equity path with a 10-second timeout,
            // configured as a query request.
            _restOptions = new(Path.Combine(ApiUrls.FundamentalsUrl, _fundamentalsApi), 
                                            new(TimeSpan.FromSeconds(10), false){ TreatStringsAsJson = false, IsQuery = true});
        }


        public async Task<InstrumentFundamentalsModel?> GetEquityFundamentals(string instrument) {
            ArgumentException.ThrowIfNullOrEmpty(instrument);

            // Check local lookup cache
            if (_fundamentals.TryGetValue(instrument, out var cachedFundamentals))
                return cachedFundamentals;
            
            // Requires a security token
            if(string.IsNullOrEmpty(_tokenProvider.SecurityToken?.JWTToken))
                return null;

            try {
                IResponse<InstrumentFundamentalsModel?>? rs = null;
                rs = await RestHelper.GetAsyncJson<InstrumentFundamentalsModel?>(_restOptions, instrument, string.Empty, _tokenProvider.SecurityToken.JWTToken);
                Logging.Log("Fundamentals", "Equity", $"REST Response: {rs.ResponseStatus} Status Code: {rs.StatusCode}", true);
                if (rs.ResponseStatus == BaseUtils.RestHelpers.ResponseStatus.OK && rs.IsSuccessful) {
                    if(rs.Result is not null)
                        rs.Result.UpdatedOn = DateTime.Now;
                    
                    // TryAdd keeps the first stored value if two concurrent calls for the same
                    // instrument both missed the cache; failed or throwing requests are never
                    // stored, so they are retried on the next call.
                    _fundamentals.TryAdd(instrument, rs.Result);
                    return rs.Result;
                }
            } catch (Exception e) {
                Logging.LogException(e);
            }

            return null;
        }

        public InstrumentFundamentalsModel? FundamentalsForSymbol(string instrument) {
            if(_fundamentals.TryGetValue(instrument, out var fundamntals))
                return fundamntals;

            return null;
        }

        public void ClearData() {
            _fundamentals.Clear();
        }
    }
}
