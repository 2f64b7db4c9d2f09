/*
 * Forwards each REST call to RestHelper with the endpoint's path and the JWT read from the token
 * provider at the moment of the call. GET passes the parameters as name and value pairs; PUT and
 * POST pass either a dictionary built from the parameters or a JsonBody's Body object. Every
 * synchronous method blocks on its asynchronous twin through AsyncHelper.RunSync.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BaseUtils;
using BaseUtils.RestHelpers;
using RalvoLio.DataClient.Subscriptions;

namespace RalvoLio.DataClient.RESTApis;

/// <summary>
/// Calls REST endpoints with the user's token. GET sends the parameters in the query; PUT and POST
/// place the data in the body as JSON: the parameters as one object of name and value, or the
/// JsonBody's object. The synchronous forms wait for the asynchronous ones.
/// </summary>
public class RestRequestProvider : IRestRequestProvider
{
    /// <summary>
    /// The token is read on every request rather than copied in the constructor, so each call uses
    /// whatever Jwt the provider holds at that moment.
    /// </summary>
    private readonly ISecurityTokenProvider _securityTokenProvider;

    public RestRequestProvider(ISecurityTokenProvider securityTokenProvider)
    {
        _securityTokenProvider = securityTokenProvider;
    }

    /// <summary>
    /// With no parameters, null goes to RestHelper in place of a pair list.
    /// </summary>
    public Task<IResponse<T>> GetAsync<T>(RestOptions options, Endpoint endpoint, IReadOnlyCollection<Parameter> parameters = null) =>
        RestHelper.GetAsync<T>(options, endpoint.Path, parameters?.Select(p => (p.Name, p.Value)), _securityTokenProvider.Jwt);

    public IResponse<T> Get<T>(RestOptions options, Endpoint endpoint, IReadOnlyCollection<Parameter> parameters = null) =>
        AsyncHelper.RunSync(() => GetAsync<T>(options, endpoint, parameters));

    public Task<IResponse<T>> PutAsync<T>(RestOptions options, Endpoint endpoint, IReadOnlyCollection<Parameter> parameters = null) =>
        RestHelper.PutAsyncJson<T>(options, endpoint.Path, ToBody(parameters), _securityTokenProvider.Jwt);

    public IResponse<T> Put<T>(RestOptions options, Endpoint endpoint, IReadOnlyCollection<Parameter> parameters = null) =>
        AsyncHelper.RunSync(() => PutAsync<T>(options, endpoint, parameters));

    /// <summary>
    /// The request must not be null: its Body is read before RestHelper is called.
    /// </summary>
    public Task<IResponse<T>> PutAsync<T>(RestOptions options, Endpoint endpoint, JsonBody request) =>
        RestHelper.PutAsyncJson<T>(options, endpoint.Path, request.Body, _securityTokenProvider.Jwt);

    public IResponse<T> Put<T>(RestOptions options, Endpoint endpoint, JsonBody request) =>
        AsyncHelper.RunSync(() => PutAsync<T>(options, endpoint, request));

    public Task<IResponse<T>> PostAsync<T>(RestOptions options, Endpoint endpoint, IReadOnlyCollection<Parameter> parameters = null) =>
        RestHelper.PostAsyncJson<T>(options, endpoint.Path, ToBody(parameters), _securityTokenProvider.Jwt);

    public IResponse<T> Post<T>(RestOptions options, Endpoint endpoint, IReadOnlyCollection<Parameter> parameters = null) =>
        AsyncHelper.RunSync(() => PostAsync<T>(options, endpoint, parameters));

    public IResponse<T> Post<T>(RestOptions options, Endpoint endpoint, JsonBody request) =>
        AsyncHelper.RunSync(() => PostAsync<T>(options, endpoint, request));

    public Task<IResponse<T>> PostAsync<T>(RestOptions options, Endpoint endpoint, JsonBody request) =>
        RestHelper.PostAsyncJson<T>(options, endpoint.Path, request.Body, _securityTokenProvider.Jwt);

    /// <summary>
    /// Null parameters give an empty dictionary, so PUT and POST always send an object. Two
    /// parameters with the same name make ToDictionary throw ArgumentException. The parameters
    /// (qty, 5) and (side, Buy) give the entries qty → 5 and side → Buy.
    /// </summary>
    private static Dictionary<string, object> ToBody(IReadOnlyCollection<Parameter> parameters) =>
        parameters?.ToDictionary(p => p.Name, p => p.Value) ?? new Dictionary<string, object>();
}
