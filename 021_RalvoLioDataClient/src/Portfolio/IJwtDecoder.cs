namespace RalvoLio.DataClient.Portfolio;

/// <summary>
/// Reads claims from the payload of the signed-in user's JWT.
/// </summary>
public interface IJwtDecoder
{
    /// <summary>
    /// The entity the user belongs to; null when there is no token or no such claim.
    /// </summary>
    string? Entity { get; }
}
