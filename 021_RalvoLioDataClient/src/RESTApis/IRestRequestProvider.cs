using System.Collections.Generic;
using System.Threading.Tasks;
using BaseUtils.Results;
using BaseUtils.RestHelpers;
using RalvoLio.DataClient.RESTApis.Account;
using RalvoLio.DataClient.Subscriptions;

namespace RalvoLio.DataClient.RESTApis;

/// <summary>
/// Used to call REST endpoints.
/// </summary>
public interface IRestRequestProvider
{
    #region Get

    /// <summary>
    /// Gets data from REST endpoint.
    /// </summary>
    /// <typeparam name="T">Type of data to return.</typeparam>
    /// <param name="options">RestSharp options.</param>
    /// <param name="endpoint">Endpoint to call.</param>
    /// <param name="parameters">Query params if needed.</param>
    /// <returns><see cref="Response{T}"/> response.</returns>
    Task<IResponse<T>> GetAsync<T>(RestOptions options, Endpoint endpoint, IReadOnlyCollection<Parameter> parameters = null);

    /// <summary>
    /// Gets data from REST endpoint.
    /// </summary>
    /// <typeparam name="T">Type of data to return.</typeparam>
    /// <param name="options">RestSharp options.</param>
    /// <param name="endpoint">Endpoint to call.</param>
    /// <param name="parameters">Query params if needed.</param>
    /// <returns><see cref="Response{T}"/> response.</returns>
    IResponse<T> Get<T>(RestOptions options, Endpoint endpoint, IReadOnlyCollection<Parameter> parameters = null);
    #endregion

    #region Put

    /// <summary>
    /// Call to REST endpoint for PUT and placing the data in the body.
    /// </summary>
    /// <typeparam name="T">Type of data to return.</typeparam>
    /// <param name="options">RestSharp options.</param>
    /// <param name="endpoint">Endpoint to call.</param>
    /// <param name="parameters">Query params if needed.</param>
    /// <returns><see cref="Response{T}"/> response.</returns>
    Task<IResponse<T>> PutAsync<T>(RestOptions options, Endpoint endpoint, IReadOnlyCollection<Parameter> parameters = null);

    /// <summary>
    /// Call to REST endpoint for PUT and placing the data in the body.
    /// </summary>
    /// <typeparam name="T">Type of data to return.</typeparam>
    /// <param name="options">RestSharp options.</param>
    /// <param name="endpoint">Endpoint to call.</param>
    /// <param name="parameters">Query params if needed.</param>
    /// <returns><see cref="Response{T}"/> response.</returns>
    IResponse<T> Put<T>(RestOptions options, Endpoint endpoint, IReadOnlyCollection<Parameter> parameters = null);

    /// <summary>
    /// Http Put that converts <paramref name="request"/> to Json and places it in the Body.
    ///  This is likely used if the data being sent is large.
    /// </summary>
    /// <typeparam name="T">Type to return.</typeparam>
    /// <param name="options">RestSharp options.</param>
    /// <param name="endpoint">Endpoint to call.</param>
    /// <param name="request">Request to serialize.</param>
    Task<IResponse<T>> PutAsync<T>(RestOptions options, Endpoint endpoint, JsonBody request);

    /// <summary>
    /// The synchronous counterpart of PutAsync with a JsonBody. It serializes request to JSON and
    /// sends it in the body.
    /// </summary>
    IResponse<T> Put<T>(RestOptions options, Endpoint endpoint, JsonBody request);
    #endregion

    #region Post

    /// <summary>
    /// Call to REST endpoint for POST and placing the data in the body.
    /// </summary>
    /// <typeparam name="T">Type of data to return.</typeparam>
    /// <param name="options">RestSharp options.</param>
    /// <param name="endpoint">Endpoint to call.</param>
    /// <param name="parameters">Query params if needed.</param>
    /// <returns><see cref="Response{T}"/> response.</returns>
    Task<IResponse<T>> PostAsync<T>(RestOptions options, Endpoint endpoint, IReadOnlyCollection<Parameter> parameters = null);
    
    /// <summary>
    /// Call to REST endpoint for POST and placing the data in the body.
    /// </summary>
    /// <typeparam name="T">Type of data to return.</typeparam>
    /// <param name="options">RestSharp options.</param>
    /// <param name="endpoint">Endpoint to call.</param>
    /// <param name="parameters">Query params if needed.</param>
    /// <returns><see cref="Response{T}"/> response.</returns>
    IResponse<T> Post<T>(RestOptions options, Endpoint endpoint, IReadOnlyCollection<Parameter> parameters = null);

    /// <summary>
    /// Http POST that converts <paramref name="request"/> to Json and places it in the Body.
    ///  This is likely used if the data being sent is large.
    /// </summary>
    /// <typeparam name="T">Type to return.</typeparam>
    /// <param name="options">RestSharp options.</param>
    /// <param name="endpoint">Endpoint to call.</param>
    /// <param name="request">Request to serialize.</param>
    IResponse<T> Post<T>(RestOptions options, Endpoint endpoint, JsonBody request);

    /// <summary>
    /// Http POST that converts <paramref name="request"/> to Json and places it in the Body.
    ///  This is likely used if the data being sent is large.
    /// </summary>
    /// <typeparam name="T">Type to return.</typeparam>
    /// <param name="options">RestSharp options.</param>
    /// <param name="endpoint">Endpoint to call.</param>
    /// <param name="request">Request to serialize.</param>
    Task<IResponse<T>> PostAsync<T>(RestOptions options, Endpoint endpoint, JsonBody request);
    #endregion
}
