using System.Collections.Concurrent;
using System.Net;
using System.Reactive.Linq;
using Apizr;
using BaseUtils;
using caltaVan.Extensions;
using Microsoft.Extensions.Options;
using RalvoLio.DataClient.RESTApis.Logos;

namespace caltaVan.Services;

/// <summary>
/// Hands out a symbol's logo of one kind.
/// </summary>
public interface ISymbolLogoService
{
    /// <summary>
    /// Yields the logo once when one is found, then completes; a symbol without a logo completes
    /// with nothing.
    /// </summary>
    IObservable<CachedSymbolLogo> ObserveLogo(string symbol, LogoType logoType);
}

/// <summary>
/// Looks a logo up in memory, then in the file cache, then asks the logo service and keeps the
/// answer in both. Vector kinds come as SVG text, the others as image bytes.
/// </summary>
public sealed class SymbolLogoService : ISymbolLogoService
{
    private readonly IApizrManager<IRalvoLioApiLogosExternal> _logosApi;
    private readonly FileLogoCacheService _fileCache;
    private readonly SymbolLogoCacheOptions _options;
    private readonly ConcurrentDictionary<string, (CachedSymbolLogo Logo, DateTime Expires)> _memory = new();

    public SymbolLogoService(IApizrManager<IRalvoLioApiLogosExternal> logosApi, FileLogoCacheService fileCache, IOptions<SymbolLogoCacheOptions> options)
    {
        _logosApi = logosApi;
        _fileCache = fileCache;
        _options = options.Value;
    }

    public IObservable<CachedSymbolLogo> ObserveLogo(string symbol, LogoType logoType)
    {
        return Observable.FromAsync(cancellationToken => GetLogoAsync(symbol, logoType, cancellationToken))
            .Where(logo => logo is not null)
            .Select(logo => logo!);
    }

    public async Task<CachedSymbolLogo?> GetLogoAsync(string symbol, LogoType logoType, CancellationToken cancellationToken = default)
    {
        var key = $"{SymbolLogoCacheOptions.CacheName}:{symbol}:{(int)logoType}";
        if (_memory.TryGetValue(key, out var entry) && entry.Expires > DateTime.UtcNow)
            return entry.Logo;

        try
        {
            var (cached, isStale) = await _fileCache.GetAsync(key, cancellationToken).ConfigureAwait(false);
            if (cached is not null && !isStale)
            {
                Remember(key, cached);
                return cached;
            }

            // A stale file is shown one more time when the service has nothing newer.
            var fetched = await FetchAsync(symbol, logoType).ConfigureAwait(false);
            if (fetched is null) return cached;

            await _fileCache.SetAsync(key, fetched, cancellationToken).ConfigureAwait(false);
            Remember(key, fetched);
            return fetched;
        }
        catch (OperationCanceledException)
        {
            return null;
        }
        catch (Exception ex)
        {
            Logging.LogException(ex, "Failed to load logo for symbol:" + symbol);
            return null;
        }
    }

    private async Task<CachedSymbolLogo?> FetchAsync(string symbol, LogoType logoType)
    {
        var response = await _logosApi.ExecuteAsync((options, api) => api.GetLogoByType(symbol, logoType, options)).ConfigureAwait(false);
        if (!response.IsSuccess)
        {
            // No logo for the symbol is an ordinary answer; anything else is logged.
            if (response.ApiResponse?.StatusCode != HttpStatusCode.NotFound)
                Logging.LogException(response.Exception, "Failed to fetch logo for symbol:" + symbol);
            return null;
        }

        using var message = response.Result;
        if (logoType.IsVector())
            return new CachedSymbolLogo(symbol, logoType, await message.Content.ReadAsStringAsync().ConfigureAwait(false), null);
        return new CachedSymbolLogo(symbol, logoType, string.Empty, await message.Content.ReadAsByteArrayAsync().ConfigureAwait(false));
    }

    private void Remember(string key, CachedSymbolLogo logo)
    {
        if (_memory.Count >= _options.MemoryItemLimit && !_memory.ContainsKey(key))
        {
            foreach (var expired in _memory.Where(pair => pair.Value.Expires <= DateTime.UtcNow).ToList())
                _memory.TryRemove(expired.Key, out _);
            if (_memory.Count >= _options.MemoryItemLimit) return;
        }

        _memory[key] = (logo, DateTime.UtcNow + _options.AbsoluteExpiration);
    }
}
