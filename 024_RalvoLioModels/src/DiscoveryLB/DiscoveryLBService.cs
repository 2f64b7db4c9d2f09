using BaseUtils;
using BaseUtils.RestHelpers;

namespace RalvoLio.Models.DiscoveryLB;
using Logging = BaseUtils.Logging;

/// <summary>
/// Kind of client asking for a data server; the load balancer may send each kind elsewhere.
/// </summary>
public enum ClientType
{
    Desktop,
    Mobile,
}

/// <summary>
/// Outcome of asking the load balancer for a data server. Success is the default value, zero.
/// </summary>
public enum DiscoveryRequestStatus
{
    Success,
    NotInitialized,
    Unauthorized,
    NoServer,
    Error,
}

/// <summary>
/// Asks the discovery load balancer (setting DiscoveryLBUrl) which data server a client should use.
/// The answer is the server's host name, which may carry ":port".
/// </summary>
public class DiscoveryLBService
{
    private const string DefaultDataServerApi = "api/discovery/dataserver/";
    private static readonly TimeSpan RequestTimeout = TimeSpan.FromSeconds(5);

    private string _serviceUrl;
    private string _dataServerApi;
    private bool _initialized;

    /// <summary>
    /// Null arguments take the settings DiscoveryLBUrl and DiscoveryLBDataServerApi. The API path
    /// must end in "/", as the client type is appended to it.
    /// </summary>
    public void Initialize(string? serviceUrl, string? dataServerApi)
    {
        _serviceUrl = serviceUrl ?? ConfigUtils.GetConfigString("DiscoveryLBUrl");
        _dataServerApi = dataServerApi ?? ConfigUtils.GetConfigString("DiscoveryLBDataServerApi", DefaultDataServerApi);
        _initialized = true;
    }

    /// <summary>
    /// Never throws: a refused token gives Unauthorized, an empty answer NoServer, any other failure
    /// Error; the host is then empty.
    /// </summary>
    public async Task<(DiscoveryRequestStatus status, string host)> GetDataServerAsync(string jwt, ClientType clientType)
    {
        if (!_initialized || string.IsNullOrEmpty(_serviceUrl))
            return (DiscoveryRequestStatus.NotInitialized, string.Empty);

        try
        {
            var response = await RestHelper.GetAsync<string>(
                new RestOptions(_serviceUrl, new RestOptionsParameters(RequestTimeout, false)),
                _dataServerApi + clientType, authToken: jwt).ConfigureAwait(false);

            if (response.StatusCode is System.Net.HttpStatusCode.Unauthorized or System.Net.HttpStatusCode.Forbidden)
                return (DiscoveryRequestStatus.Unauthorized, string.Empty);

            if (!response.IsSuccessful)
                return (DiscoveryRequestStatus.Error, string.Empty);

            var host = response.Result?.Trim().Trim('"') ?? string.Empty;
            return string.IsNullOrEmpty(host) ? (DiscoveryRequestStatus.NoServer, string.Empty) : (DiscoveryRequestStatus.Success, host);
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
            return (DiscoveryRequestStatus.Error, string.Empty);
        }
    }
}
