using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RestSharp;
using BaseUtils.Results;

namespace BaseUtils.RestHelpers
{
    /// <summary>
    /// How a REST call ended on the transport level; OK (also named Completed) means an answer
    /// came back, whatever its HTTP status.
    /// </summary>
    public enum ResponseStatus
    {
        None = 0,
        OK = 1,
        Completed = OK,
        Error = 2,
        TimedOut = 3,
        Aborted = 4,
    }

    /// <summary>
    /// Per-service call settings: the time a call may take and whether a failed call throws.
    /// </summary>
    public class RestOptionsParameters
    {
        public RestOptionsParameters(TimeSpan timeout, bool throwOnAnyError = false)
        {
            Timeout = timeout;
            ThrowOnAnyError = throwOnAnyError;
        }

        public TimeSpan Timeout { get; }
        public bool ThrowOnAnyError { get; }
    }

    /// <summary>
    /// A REST service: its base address and call settings (none: the client's defaults).
    /// </summary>
    public class RestOptions
    {
        public RestOptions(string baseUrl, RestOptionsParameters parameters = null)
        {
            BaseUrl = baseUrl;
            Parameters = parameters;
        }

        public string BaseUrl { get; }
        public RestOptionsParameters Parameters { get; }
    }

    /// <summary>
    /// The answer of a REST call with its body read into T.
    /// </summary>
    public interface IResponse<T>
    {
        T Result { get; }
        bool IsSuccessful { get; }
        HttpStatusCode StatusCode { get; }
        string StatusDescription { get; }
        ResponseStatus ResponseStatus { get; }
        string Content { get; }
        string ErrorMessage { get; }
        /// <summary>
        /// The error the service sent in the body of a failed answer; null when none could be read.
        /// </summary>
        ResponseError Error { get; }
        /// <summary>
        /// The RestSharp answer the call gave, as it came.
        /// </summary>
        RestResponse RawResponse { get; }
    }

    /// <summary>
    /// Calls the program's REST services. Query parameters go into the URL (a list value gives
    /// the name once per item); a body is sent as JSON (a string body is sent as it is); any of
    /// the tokens is sent as the bearer token. A successful answer is read from JSON into T (a
    /// string T gets the body as it is).
    /// </summary>
    public static class RestHelper
    {
        public static Task<IResponse<T>> GetAsync<T>(RestOptions option, string resourcePath, IEnumerable<(string Key, object Value)> parameters = null, string authToken = null, CancellationToken cancellationToken = default, string token = null, string stompAuthToken = null)
        {
            return ExecuteAsync<T>(option, resourcePath, Method.Get, parameters, null, authToken ?? token ?? stompAuthToken, cancellationToken);
        }

        public static Task<IResponse<T>> GetAsyncJson<T>(RestOptions option, string path, string body = null, string authToken = null, string token = null, CancellationToken cancellationToken = default)
        {
            return ExecuteAsync<T>(option, path, Method.Get, null, string.IsNullOrEmpty(body) ? null : body, authToken ?? token, cancellationToken);
        }

        public static Task<IResponse<T>> PostAsync<T>(RestOptions option, string path, IEnumerable<(string Key, object Value)> parameters = null, string authToken = null, object body = null, string token = null, CancellationToken cancellationToken = default)
        {
            return ExecuteAsync<T>(option, path, Method.Post, parameters, body, authToken ?? token, cancellationToken);
        }

        public static Task<IResponse<T>> PostAsyncJson<T>(RestOptions option, string path, object body, string authToken = null, string token = null, CancellationToken cancellationToken = default)
        {
            return ExecuteAsync<T>(option, path, Method.Post, null, body, authToken ?? token, cancellationToken);
        }

        public static Task<IResponse<string>> PostAsyncJson(RestOptions option, string path, object body, string authToken = null, string token = null, CancellationToken cancellationToken = default)
        {
            return PostAsyncJson<string>(option, path, body, authToken, token, cancellationToken);
        }

        public static Task<IResponse<T>> PutAsyncJson<T>(RestOptions option, string path, object body, string authToken = null, string token = null, CancellationToken cancellationToken = default)
        {
            return ExecuteAsync<T>(option, path, Method.Put, null, body, authToken ?? token, cancellationToken);
        }

        public static Task<IResponse<T>> DeleteAsync<T>(RestOptions option, string path, string authToken = null, CancellationToken cancellationToken = default)
        {
            return ExecuteAsync<T>(option, path, Method.Delete, null, null, authToken, cancellationToken);
        }

        private static async Task<IResponse<T>> ExecuteAsync<T>(RestOptions option, string path, Method method, IEnumerable<(string Key, object Value)> parameters, object body, string bearerToken, CancellationToken cancellationToken)
        {
            RestClientOptions clientOptions = new RestClientOptions(option.BaseUrl);
            if (option.Parameters != null)
            {
                clientOptions.Timeout = option.Parameters.Timeout;
                clientOptions.ThrowOnAnyError = option.Parameters.ThrowOnAnyError;
            }
            using RestClient client = new RestClient(clientOptions);
            RestRequest request = new RestRequest(path ?? string.Empty, method);
            if (!string.IsNullOrEmpty(bearerToken))
            {
                request.AddHeader("Authorization", "Bearer " + bearerToken);
            }
            if (parameters != null)
            {
                foreach ((string key, object value) in parameters)
                {
                    if (value is IEnumerable items && !(value is string))
                    {
                        foreach (object item in items)
                        {
                            request.AddQueryParameter(key, Text(item));
                        }
                    }
                    else if (value != null)
                    {
                        request.AddQueryParameter(key, Text(value));
                    }
                }
            }
            if (body != null)
            {
                request.AddStringBody(body as string ?? JsonConvert.SerializeObject(body), ContentType.Json);
            }
            RestResponse response = await client.ExecuteAsync(request, cancellationToken).ConfigureAwait(false);
            Response<T> result = new Response<T>
            {
                RawResponse = response,
                StatusCode = response.StatusCode,
                StatusDescription = response.StatusDescription,
                Content = response.Content,
                ErrorMessage = response.ErrorMessage,
                IsSuccessful = response.IsSuccessful,
                ResponseStatus = response.ResponseStatus switch
                {
                    RestSharp.ResponseStatus.Completed => ResponseStatus.OK,
                    RestSharp.ResponseStatus.Error => ResponseStatus.Error,
                    RestSharp.ResponseStatus.TimedOut => ResponseStatus.TimedOut,
                    RestSharp.ResponseStatus.Aborted => ResponseStatus.Aborted,
                    _ => ResponseStatus.None,
                },
            };
            if (response.IsSuccessful && !string.IsNullOrEmpty(response.Content))
            {
                if (typeof(T) == typeof(string))
                {
                    result.Result = (T)(object)response.Content;
                }
                else
                {
                    try
                    {
                        result.Result = JsonConvert.DeserializeObject<T>(response.Content);
                    }
                    catch (JsonException ex)
                    {
                        result.IsSuccessful = false;
                        result.ErrorMessage = ex.Message;
                    }
                }
            }
            if (!result.IsSuccessful && !string.IsNullOrEmpty(response.Content))
            {
                try
                {
                    result.Error = JsonConvert.DeserializeObject<ResponseError>(response.Content);
                }
                catch (JsonException)
                {
                }
            }
            return result;
        }

        private static string Text(object value)
        {
            return value is IFormattable formattable ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
        }
    }
}
