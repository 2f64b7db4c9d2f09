using System.Diagnostics.CodeAnalysis;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Interfaces;
using System.Reactive.Linq;

namespace RalvoLio.DataClient.Extensions;

public static class L1DataExtensions
{
    public static decimal GetOptionMarketValue(this ILevel1DataEx l1Data)
    {
        // Falls back through Last, Ask, Bid by first nonzero value; returns 0 when all three are
        // zero. Negative values count as nonzero.
        double mark = 0;
        // Try to use Last, then Ask, then Bid as mark price
        if (l1Data.Last != 0)
        {
            mark = l1Data.Last;
        }
        else if (l1Data.Ask != 0)
        {
            mark = l1Data.Ask;
        }
        else if (l1Data.Bid != 0)
        {
            mark = l1Data.Bid;
        }

        return (decimal)mark;
    }

    [SuppressMessage("Design", "MA0042:Do not use blocking calls in an async method", Justification = "<Pending>")]
    public static async Task<ILevel1DataEx> WaitForValidLevel1(
        this IMarketDataProvider provider,
        string symbol,
        TimeSpan ts,
        Func<ILevel1DataEx, bool>? isValid = null)
    {
        ArgumentNullException.ThrowIfNull(provider, nameof(provider));
        ArgumentException.ThrowIfNullOrEmpty(symbol, nameof(symbol));

        // ✅ WHY: Default "valid" to first positive Last.
        isValid ??= static l1 => l1.Last > 0;

        try
        {
            // ✅ WHY: Timeout enforces overall ts budget; TakeUntil stops on predicate success.
            ILevel1DataEx level1 = await provider.GetLevel1Observable(symbol)
                .Timeout(DateTimeOffset.UtcNow.Add(ts))
                .TakeUntil(isValid);

            return level1;
        }
        catch (Exception)
        {
            // ✅ WHY: Returns null on timeout or stream error.
            return null!;
        }
    }
}
