namespace MktDataProtocol
{
    /// <summary>
    /// Gives the JWT the protocol connections authenticate with.
    /// </summary>
    public interface ITokenProvider
    {
        string? Jwt { get; }
    }
}
