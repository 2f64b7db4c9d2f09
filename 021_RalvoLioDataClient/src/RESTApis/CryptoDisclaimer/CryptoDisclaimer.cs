/*
 * Fetches crypto disclaimer text from a support service over REST and caches the US one.
 * Initialize sets the service URL, API path and token provider, and clears the cache; calls made
 * before it return null. GetCryptoDisclaimers fills the cache from the full list, while
 * GetCryptoDisclaimer asks for one region each time without caching.
 */
using System;
using BaseUtils.RestHelpers;
using System.Collections.Generic;
using System.Threading.Tasks;
using BaseUtils;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models;
using RalvoLio.Models.CryptoDisclaimer;

namespace RalvoLio.DataClient.RESTApis.CryptoDisclaimer;

public class CryptoDisclaimer
{
    private static readonly TimeSpan RestTimeoutInMilliseconds = new TimeSpan(0, 0, 0, 0, 2500);
    private const string DefaultCryptoDisclaimerInfoApi = "api/cryptodisclaimerinfo/";
    /// <summary>
    /// Strips every "-dev" from the platform support URL, so a host named "support-dev" becomes
    /// "support".
    /// </summary>
    private static string DefaultServiceUrl { get; } =
        ApiUrls.PlatformSupportUrl.Replace("-dev", "");
    private string _cryptoDisclaimerInfoUrl;
    private string _cryptoDisclaimerInfoApi;
    /// <summary>
    /// Static, so the cached text is shared by every instance, and any instance's first Initialize
    /// clears it for all of them.
    /// </summary>
    static string _cryptoDisclaimer;
    private ISecurityTokenProvider _tokenProvider;
    private bool _initialized = false;

    public void Initialize(string? serviceUrl = null, string? cryptoDisclaimerInfoApi = null)
    {
        if (_initialized)
            return;

        // Uses the given serviceUrl, or the default service URL when none is given.
        _cryptoDisclaimerInfoUrl = serviceUrl ?? DefaultServiceUrl;
        _cryptoDisclaimerInfoApi = cryptoDisclaimerInfoApi ?? ConfigUtils.GetConfigString("CryptoDisclaimerInfoApi", DefaultCryptoDisclaimerInfoApi);
        _cryptoDisclaimer = null;
        _tokenProvider = ServicesProvider.Services.GetService<ISecurityTokenProvider>();
        _initialized = true;
    }

    private class CryptoDisclaimerList
    {
        public CryptoDisclaimerList() { }

        public CryptoDisclaimerList(object[] fields)
        {
            Disclaimers = (List<CryptoDisclaimerData>)fields[0];
        }

        public List<CryptoDisclaimerData> Disclaimers { get; set; }
    }


    /// <summary>
    /// Only a successful fetch that contains a US entry fills the cache; with no US entry the cache
    /// stays null and the next call asks the server again.
    /// </summary>
    public async Task<string> GetCryptoDisclaimers()
    {
        List<CryptoDisclaimerData>? payload = null;
        if (!_initialized)
            return null;

        try
        {
            if (_cryptoDisclaimer == null)
            {
                IResponse<CryptoDisclaimerList> response = null;
                response = await RestHelper.GetAsync<CryptoDisclaimerList>(new RestOptions(
                        _cryptoDisclaimerInfoUrl, new RestOptionsParameters(RestTimeoutInMilliseconds, false)),
                    _cryptoDisclaimerInfoApi ?? "", authToken: _tokenProvider.Jwt).ConfigureAwait(true);

                if (response.IsSuccessful)
                    payload = response.Result.Disclaimers;

                // Every entry is checked, so with several US entries the last one wins. If the
                // response failed, payload is still null, reading its Count throws, and the catch
                // logs that and returns an empty string.
                for (int i = 0; i < payload.Count; i++)
                {
                    if (payload[i].Region == "US")
                        _cryptoDisclaimer = payload[i].Disclaimer;
                }
            }

            return _cryptoDisclaimer;

        }
        catch (Exception ex)
        {
            ExceptionLogging.LogException(ex);
        }

        return "";
    }

    /// <summary>
    /// Appends the region to the API path, so "US" gives "api/cryptodisclaimerinfo/US" under the
    /// default path; null on failure or exception.
    /// </summary>
    public async Task<CryptoDisclaimerData> GetCryptoDisclaimer(string region)
    {
        CryptoDisclaimerData? payload = null;
        if (!_initialized)
            return null;

        try
        {
            IResponse<CryptoDisclaimerData> response = null;
            response = await RestHelper.GetAsync<CryptoDisclaimerData>(new RestOptions(
                    _cryptoDisclaimerInfoUrl, new RestOptionsParameters(RestTimeoutInMilliseconds, false)),
                _cryptoDisclaimerInfoApi + region, authToken: _tokenProvider.Jwt).ConfigureAwait(true);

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
