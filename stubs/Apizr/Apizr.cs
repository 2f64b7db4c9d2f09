// Stand-in for Apizr (typed REST API manager): IApizrManager<TWebApi>.ExecuteAsync runs one call of
// the web API and hands back its outcome - success, the result, the HTTP status and any exception -
// instead of throwing.
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Apizr
{
    /// <summary>
    /// Options of one request, handed to the API method.
    /// </summary>
    public interface IApizrRequestOptions
    {
        CancellationToken CancellationToken { get; }
    }

    public interface IApizrApiResponse
    {
        HttpStatusCode StatusCode { get; }
    }

    public interface IApizrResponse<out TResult>
    {
        bool IsSuccess { get; }
        TResult Result { get; }
        IApizrApiResponse ApiResponse { get; }
        Exception Exception { get; }
    }

    public interface IApizrManager<out TWebApi>
    {
        Task<IApizrResponse<TResult>> ExecuteAsync<TResult>(Func<IApizrRequestOptions, TWebApi, Task<TResult>> executeApiMethod);
    }

    /// <summary>
    /// Runs calls of one API instance. A result that is an HTTP response succeeds only with a
    /// success status; an HttpRequestException keeps the status it carries.
    /// </summary>
    public class ApizrManager<TWebApi> : IApizrManager<TWebApi>
    {
        private readonly TWebApi _api;

        public ApizrManager(TWebApi api)
        {
            _api = api;
        }

        public async Task<IApizrResponse<TResult>> ExecuteAsync<TResult>(Func<IApizrRequestOptions, TWebApi, Task<TResult>> executeApiMethod)
        {
            try
            {
                var result = await executeApiMethod(new RequestOptions(), _api).ConfigureAwait(false);
                if (result is HttpResponseMessage http)
                {
                    var status = new ApiResponse(http.StatusCode);
                    return http.IsSuccessStatusCode
                        ? new Response<TResult>(true, result, status, null)
                        : new Response<TResult>(false, result, status, new HttpRequestException(http.ReasonPhrase, null, http.StatusCode));
                }
                return new Response<TResult>(true, result, null, null);
            }
            catch (HttpRequestException ex)
            {
                return new Response<TResult>(false, default, ex.StatusCode.HasValue ? new ApiResponse(ex.StatusCode.Value) : null, ex);
            }
            catch (Exception ex)
            {
                return new Response<TResult>(false, default, null, ex);
            }
        }

        private sealed class RequestOptions : IApizrRequestOptions
        {
            public CancellationToken CancellationToken => CancellationToken.None;
        }

        private sealed record ApiResponse(HttpStatusCode StatusCode) : IApizrApiResponse;

        private sealed record Response<TResult>(bool IsSuccess, TResult Result, IApizrApiResponse ApiResponse, Exception Exception) : IApizrResponse<TResult>;
    }
}
