using System.Text;
using Newtonsoft.Json.Linq;
using RalvoLio.DataClient.Subscriptions;

namespace RalvoLio.DataClient.Portfolio;

/// <summary>
/// Decodes the payload (the second, base64url part) of the current security token. The token is
/// read at each call, so a new login is seen at once.
/// </summary>
public class JwtDecoder : IJwtDecoder
{
    private readonly ISecurityTokenProvider _securityTokenProvider;

    public JwtDecoder(ISecurityTokenProvider securityTokenProvider)
    {
        ArgumentNullException.ThrowIfNull(securityTokenProvider);
        _securityTokenProvider = securityTokenProvider;
    }

    public string? Entity => Claim("entity");

    private string? Claim(string name)
    {
        var payload = Payload(_securityTokenProvider.Jwt);
        return payload?[name]?.ToString();
    }

    private static JObject? Payload(string? jwt)
    {
        if (string.IsNullOrEmpty(jwt))
            return null;

        var parts = jwt.Split('.');
        if (parts.Length < 2)
            return null;

        var base64 = parts[1].Replace('-', '+').Replace('_', '/');
        base64 = base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '=');
        return JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(base64)));
    }
}
