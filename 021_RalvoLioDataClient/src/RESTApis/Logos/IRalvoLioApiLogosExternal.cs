using System.Net.Http;
using System.Threading.Tasks;
using Apizr;

namespace RalvoLio.DataClient.RESTApis.Logos;

/// <summary>
/// The kinds of logo the logo service serves for a symbol: a full logo or only its mark, for a
/// light or dark background, as an image or as vector (SVG) text.
/// </summary>
public enum LogoType
{
    LogoLight = 0,
    LogoDark = 1,
    MarkLight = 2,
    MarkDark = 3,
    DarkWhiteBg = 4,
    LogoVectorLight = 5,
    LogoVectorDark = 6,
    MarkVectorLight = 7,
    MarkVectorDark = 8,
}

/// <summary>
/// The logo service: one call returns the logo of the asked kind for a symbol. The answer is handed
/// back as it came (status and content), so callers read an image's bytes or a vector logo's text.
/// </summary>
public interface IRalvoLioApiLogosExternal
{
    Task<HttpResponseMessage> GetLogoByType(string symbol, LogoType logoType, IApizrRequestOptions options);
}
