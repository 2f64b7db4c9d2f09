/*
 * Rejects a time-and-sales print only when it is null, or has zero price with an empty or
 * case-insensitive "NONE" exchange.
 */
using BaseUtils.Markets;

namespace RalvoLio.DataClient.Extensions;

public static class ITimeSaleDataExtensions
{
    public static bool IsValidForTimeInSales(this ITimeSaleData? tis)
    {
        if (tis == null)
            return false;

        bool priceIsZero = tis.Price == 0;
        bool exchMissing = string.IsNullOrEmpty(tis.Exch) || string.Equals(tis.Exch, "NONE", StringComparison.OrdinalIgnoreCase);

        return !(priceIsZero && exchMissing);
    }
}
