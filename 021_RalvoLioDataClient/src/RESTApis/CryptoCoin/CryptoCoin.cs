/*
 * Fetches crypto coin data from the platform support service over REST. Initialize must run first:
 * it takes the API path from the argument, configuration or the default, and resolves the token
 * provider from the service container; until then both getters return null. Each call sends the
 * provider's current JWT with a 2.5 second timeout, and exceptions are logged rather than thrown.
 */
using System;
using BaseUtils.RestHelpers;
using System.Collections.Generic;
using System.Threading.Tasks;
using BaseUtils;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models;
using RalvoLio.Models.CryptoCoin;

namespace RalvoLio.DataClient.RESTApis.CryptoCoin;

public class CryptoCoin
{
    /// <summary>
    /// 2,500 milliseconds, built as a TimeSpan from days, hours, minutes, seconds, then
    /// milliseconds.
    /// </summary>
    private static readonly TimeSpan RestTimeoutInMilliseconds = new TimeSpan(0, 0, 0, 0, 2500);
    private const string DefaultCryptoCoinInfoApi = "api/cryptocoininfo/";

    private string _cryptoCoinInfoApi;
    private ISecurityTokenProvider _tokenProvider;
    private bool _initialized = false;

    public void Initialize(string? serviceUrl = null, string? cryptoCoinInfoApi = null)
    {
        // Repeat calls keep the first configuration.
        if (_initialized)
            return;

        _cryptoCoinInfoApi = cryptoCoinInfoApi ?? ConfigUtils.GetConfigString("CryptoCoinInfoApi", DefaultCryptoCoinInfoApi);
        _tokenProvider = ServicesProvider.Services.GetService<ISecurityTokenProvider>();
        _initialized = true;
    }
    private class CryptoList
    {
        public CryptoList() { }

        /// <summary>
        /// Builds the wrapper from a positional field array whose first element must already be a
        /// List of CryptoCoinData; any other type makes the cast throw.
        /// </summary>
        public CryptoList(object[] fields)
        {
            CoinList = (List<CryptoCoinData>)fields[0];
        }

        public List<CryptoCoinData> CoinList { get; set; }
    }


    /// <summary>
    /// Returns null when uninitialized, when the response is unsuccessful, or after an exception is
    /// logged.
    /// </summary>
    public async Task<List<CryptoCoinData>?> GetCryptoCoins()
    {
        List<CryptoCoinData>? payload = null;
        if (!_initialized)
            return null;

        try
        {
            var response = await RestHelper.GetAsync<CryptoList>(
                new RestOptions(ApiUrls.PlatformSupportUrl, new RestOptionsParameters(RestTimeoutInMilliseconds, false)),
                _cryptoCoinInfoApi + $"allcoins", authToken: _tokenProvider.Jwt).ConfigureAwait(true);

            if (response.IsSuccessful)
                payload = response.Result.CoinList;

            return payload;

        }
        catch (Exception ex)
        {
            ExceptionLogging.LogException(ex);
        }

        return null;
    }
    
    /// <summary>
    /// Appends the symbol to the API path, so "BTC" requests "api/cryptocoininfo/BTC" under the
    /// default path; null on any failure.
    /// </summary>
    public async Task<CryptoCoinData> GetCryptoCoin(string symbol)
    {
        CryptoCoinData? payload = null;
        if (!_initialized)
            return null;

        try
        {
            var response = await RestHelper.GetAsync<CryptoCoinData>(
                new RestOptions(ApiUrls.PlatformSupportUrl, new RestOptionsParameters(RestTimeoutInMilliseconds, false)),
                _cryptoCoinInfoApi + $"{symbol}", authToken: _tokenProvider.Jwt).ConfigureAwait(true);

            if (response.IsSuccessful)
                payload = response.Result;
        }
        catch (Exception ex)
        {
            ExceptionLogging.LogException(ex);
        }

        return payload;
    }
}
