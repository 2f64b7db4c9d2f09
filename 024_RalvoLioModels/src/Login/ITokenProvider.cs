namespace RalvoLio.Models.Login
{
    /// <summary>
    /// Gives the token of the current login for calls to the services; empty when logged out.
    /// </summary>
    public interface ITokenProvider
    {
        string Jwt { get; }
    }
}
