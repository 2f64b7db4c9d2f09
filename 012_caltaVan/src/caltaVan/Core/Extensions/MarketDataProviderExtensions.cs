/*
 * Builds a display title for a symbol from its level-1 quote: the title symbol and description,
 * plus the currency when present, joined by " : ". The async variant passes a 200 ms default wait
 * and a predicate that requires a non-empty title symbol to WaitForValidLevel1. It then formats
 * the result, and a null quote gives an empty string.
 */
using RalvoLio.DataClient.Extensions;
using RalvoLio.DataClient.Subscriptions;

namespace caltaVan.Core.Extensions;

public static class MarketDataProviderExtensions
{
    private static readonly TimeSpan DefaultWaitTime = TimeSpan.FromMilliseconds(200);

    public static string AsSymbolTitle(this RalvoLio.Models.DataClient.Interfaces.ILevel1DataEx? quote)
        => quote is null
            ? string.Empty
            : quote.SymbolForTitle + " : " + quote.Description + (string.IsNullOrEmpty(quote.Currency) ? string.Empty : " : " + quote.Currency);

    public static async Task<string> AsSymbolTitleAsync(this IMarketDataProvider marketDataProvider, string symbol, TimeSpan? ts = null)
        => (await marketDataProvider.WaitForValidLevel1(symbol, ts ?? DefaultWaitTime, q => !string.IsNullOrEmpty(q.SymbolForTitle))).AsSymbolTitle();
}
