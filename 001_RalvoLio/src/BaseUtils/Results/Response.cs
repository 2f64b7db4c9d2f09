using System.Net;
using BaseUtils.RestHelpers;
using RestSharp;
using ResponseStatus = BaseUtils.RestHelpers.ResponseStatus;

namespace BaseUtils.Results
{
    /// <summary>
    /// The answer of a REST call: its status, body and the body read into T, with the RestSharp
    /// answer it came from.
    /// </summary>
    public class Response<T> : IResponse<T>
    {
        public T Result { get; set; }
        public bool IsSuccessful { get; set; }
        public HttpStatusCode StatusCode { get; set; }
        public string StatusDescription { get; set; }
        public ResponseStatus ResponseStatus { get; set; }
        public string Content { get; set; }
        public string ErrorMessage { get; set; }
        public ResponseError Error { get; set; }
        public RestResponse RawResponse { get; set; }
    }
}
