using System.Collections.Concurrent;
using System.Reactive.Linq;
using BaseUtils.Extensions;
using BaseUtils.Options;

namespace RalvoLio.DataClient.Subscriptions;

/// <summary>
/// Resolves option product root → underlying ticker (e.g. SPXW → SPX). Session cache + metadata remember.
/// </summary>
public static class OptionRootLevel1QuoteSymbol
{
    /// <summary>
    /// Case-insensitive keys so "spxw" and "SPXW" share one entry; lives for the process.
    /// </summary>
    private static readonly ConcurrentDictionary<string, string> Cache =
        new(StringComparer.OrdinalIgnoreCase);

    public static void Remember(string optionRoot, string? underlyingFromMetadata)
    {
        var root = optionRoot?.Trim();
        var underlying = underlyingFromMetadata?.Trim();
        // Blank roots or underlyings are ignored so a lookup never caches an empty ticker.
        if (string.IsNullOrWhiteSpace(root) || string.IsNullOrWhiteSpace(underlying))
            return;
        Cache[root] = underlying;
    }

    public static string? TryGetCached(string? symbol)
    {

        // A full OSI symbol is already quotable, so it is returned unchanged and never looked up.
        if (OptionsUtils.ParseOsiOptionSymbol(symbol, out _, out _, out _, out _))
            return symbol;

        var optionRoot = NormalizeToOptionRoot(symbol);
        if (!string.IsNullOrEmpty(optionRoot))
            return Cache.GetValueOrDefault(optionRoot);

        return null;
    }

    /// <summary>
    /// Full OSI or cache/<see cref="IMarketDataProvider.GetOptions"/> for the option root; defaults to the returned underlying.
    /// </summary>
    public static IObservable<string> ObserveLevel1QuoteSymbol(this IMarketDataProvider marketDataProvider, string? symbol)
    {
        if (OptionsUtils.ParseOsiOptionSymbol(symbol, out _, out _, out _, out _))
            return Observable.Return(symbol!);
        // Deferred: GetOptions runs per subscription, unless the cache already holds the root.
        return Observable.FromAsync(ct => ResolveAsync(marketDataProvider, symbol, ct));
    }

    private static async Task<string> ResolveAsync(IMarketDataProvider marketDataProvider, string? symbol, CancellationToken cancellationToken = default)
    {
        var root = NormalizeToOptionRoot(symbol);
        if (string.IsNullOrEmpty(root))
            return symbol?.Trim() ?? symbol ?? string.Empty;
        if (Cache.TryGetValue(root, out var cached))
            return cached;
        try
        {
            // Cancellation is checked only before the request; the GetOptions call itself is not
            // given the token.
            cancellationToken.ThrowIfCancellationRequested();
            var (response, _) = await marketDataProvider.GetOptions(root).ConfigureAwait(false);
            var underlying = response?.Root?.Underlying?.Trim();
            if (!string.IsNullOrEmpty(underlying))
            {
                Remember(root, underlying);
                return underlying;
            }
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception e)
        {
            BaseUtils.Logging.LogException(e);
        }
        // On failure, cancellation or a missing underlying the root itself is returned and nothing
        // is cached, so the next call retries.
        return root;
    }

    /// <summary>
    /// Strips OCC/OSI tails (and trailing digits). OSI rows use an expiry YYMMDD plus <see cref="BaseUtils.CharArrayConst.PutOrCall"/> 
    /// before an eight-digit strike; append <see cref="BaseUtils.CharArrayConst.Digits"/> only matches the strike tail,
    /// leaving an embedded <c>YYMMDD[CP]</c> on the remainder (e.g. <c>SPXW260410C</c>). Parse then <c>TrimEnd(Digits)</c>.
    /// Bare roots without a full OSI shape are left unchanged.
    /// </summary>
    private static string NormalizeToOptionRoot(string? symbol)
    {
        if (string.IsNullOrWhiteSpace(symbol))
            return string.Empty;
        var t = symbol.Trim();
        if (OptionsUtils.ParseOsiOptionSymbol(t, out var root, out _, out _, out _))
        {
            var withoutTrailingDigits = root.TrimEnd(BaseUtils.CharArrayConst.Digits).Trim();
            // If trimming digits leaves nothing, the whole trimmed symbol is kept rather than an
            // empty key.
            return string.IsNullOrEmpty(withoutTrailingDigits) ? t : withoutTrailingDigits;
        }

        return t;
    }
}
