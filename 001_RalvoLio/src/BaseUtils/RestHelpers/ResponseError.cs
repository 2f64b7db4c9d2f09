namespace BaseUtils.RestHelpers
{
    /// <summary>
    /// The error a service sends back in the body of a failed answer: its message and detail.
    /// </summary>
    public class ResponseError
    {
        public string Message { get; set; }
        public string Detail { get; set; }
    }
}
