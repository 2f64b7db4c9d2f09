/*
 * Pairs an exchange value with its display text, which ToString returns for list controls.
 */
using RalvoLio.Models.DataClient.Enums;

namespace caltaVan.Components.TopList;

public sealed record TopListExchangeOption(ExchangeEnum Value, string DisplayName)
{
    public override string ToString()
    {
        return DisplayName;
    }
}
