using System;
using System.Net.Http;
using System.Threading.Tasks;
using Apizr;
using BaseUtils;

namespace RalvoLio.DataClient.RESTApis.Logos;

/// <summary>
/// Asks the logo service at the LogosUrl setting for GET /api/logos/{symbol}?type={type}.
/// </summary>
public class RalvoLioApiLogosExternal : IRalvoLioApiLogosExternal
{
    private static readonly HttpClient Client = new HttpClient();

    public Task<HttpResponseMessage> GetLogoByType(string symbol, LogoType logoType, IApizrRequestOptions options)
    {
        // The setting is read on each call, so a changed LogosUrl takes effect at once.
        var url = $"{ApiUrls.LogosUrl}/api/logos/{Uri.EscapeDataString(symbol)}?type={logoType}";
        return Client.GetAsync(url, options.CancellationToken);
    }
}
