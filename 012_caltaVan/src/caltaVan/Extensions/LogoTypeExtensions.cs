/*
 * Tells whether a logo type is a vector variant: the light and dark vector versions of both logo
 * and mark return true, and every other value returns false.
 */
using System.Runtime.CompilerServices;
using RalvoLio.DataClient.RESTApis.Logos;

namespace caltaVan.Extensions;

public static class LogoTypeExtensions
{
    public static bool IsVector(this LogoType logoType)
    {
        switch (logoType)
        {
            case LogoType.LogoVectorLight:
            case LogoType.LogoVectorDark:
            case LogoType.MarkVectorLight:
            case LogoType.MarkVectorDark:
                return true;
            default:
                return false;
        }
    }
}
