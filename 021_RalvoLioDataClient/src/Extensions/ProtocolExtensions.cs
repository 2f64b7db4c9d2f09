/*
 * A message counts as a system message only when its ticker is exactly "SYSMSG".
 */
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.Extensions;

public static class ProtocolExtensions
{
    public static bool IsSysMessage(this ISymbol message)
    {
        return string.Equals(message?.SymbolTicker, "SYSMSG", StringComparison.Ordinal);
    }
}
