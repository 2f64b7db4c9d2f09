// Stand-in for Apizr (managed, typed REST API clients), which no package registry serves here.
// Only what the chart's logo service calls: a manager that runs one call of its typed API and hands
// back the outcome (result, HTTP status, exception) instead of throwing.
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Apizr
{
    /// <summary>
    /// Options handed to each API call.
    /// </summary>
    public interface IApizrRequestOptions
    {
        CancellationToken CancellationToken { get; }
    }

    /// <summary>
    /// The HTTP side of a call's outcome.
    /// </summary>
    public interface IApizrApiResponse
    {
        HttpStatusCode StatusCode { get; }
    }

    public interface IApizrResponse<out TResult>
    {
        bool IsSuccess { get; }

        TResult Result { get; }

        /// <summary>
        /// Null when no HTTP answer came back at all.
        /// </summary>
        IApizrApiResponse ApiResponse { get; }

        Exception Exception { get; }
    }

    public interface IApizrManager<out TWebApi>
    {
        /// <summary>
        /// Runs the call against the API; a failure is reported in the response, not thrown.
        /// </summary>
        Task<IApizrResponse<TResult>> ExecuteAsync<TResult>(Func<IApizrRequestOptions, TWebApi, Task<TResult>> executeApiMethod);
    }

    /// <summary>
    /// Runs calls on the API object it is given; that object does the HTTP work through its HttpClient.
    /// </summary>
    public class ApizrManager<TWebApi> : IApizrManager<TWebApi>
    {
        private readonly TWebApi _api;
        private readonly TimeSpan _timeout;

        public ApizrManager(TWebApi api, TimeSpan? timeout = null)
        {
            _api = api;
            _timeout = timeout ?? TimeSpan.FromSeconds(100);
        }

        public async Task<IApizrResponse<TResult>> ExecuteAsync<TResult>(Func<IApizrRequestOptions, TWebApi, Task<TResult>> executeApiMethod)
        {
            using var cancellation = new CancellationTokenSource(_timeout);
            var options = new RequestOptions(cancellation.Token);
            try
            {
                TResult result = await executeApiMethod(options, _api).ConfigureAwait(false);
                if (result is HttpResponseMessage message)
                {
                    var status = new ApiResponse(message.StatusCode);
                    return message.IsSuccessStatusCode
                        ? new Response<TResult>(true, result, status, null)
                        : new Response<TResult>(false, result, status, new HttpRequestException(message.ReasonPhrase, null, message.StatusCode));
                }

                return new Response<TResult>(true, result, new ApiResponse(HttpStatusCode.OK), null);
            }
            catch (HttpRequestException exception)
            {
                return new Response<TResult>(false, default, exception.StatusCode is { } code ? new ApiResponse(code) : null, exception);
            }
            catch (Exception exception)
            {
                return new Response<TResult>(false, default, null, exception);
            }
        }

        private sealed record RequestOptions(CancellationToken CancellationToken) : IApizrRequestOptions;

        private sealed record ApiResponse(HttpStatusCode StatusCode) : IApizrApiResponse;

        private sealed record Response<TResult>(bool IsSuccess, TResult Result, IApizrApiResponse ApiResponse, Exception Exception) : IApizrResponse<TResult>;
    }
}
