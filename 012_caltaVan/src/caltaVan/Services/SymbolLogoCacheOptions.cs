/*
 * Settings for the symbol logo cache: constant names for the cache and its directories, plus an
 * expiry and an in-memory item limit that can be configured.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using BaseUtils;
using RalvoLio.DataClient.RESTApis.Logos;
using caltaVan.Extensions;
using Microsoft.Extensions.Caching.Hybrid;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;
using Microsoft.Extensions.Options;

namespace caltaVan.Services;

public sealed class SymbolLogoCacheOptions
{
    public const string CacheName = "SymbolLogos";
    public const string RelativeDirectory = "Caches";
    public const string LogoSubDirectory = "Logos";

    public static readonly TimeSpan DefaultAbsoluteExpiration = TimeSpan.FromDays(30);
    /// <summary>
    /// A fixed seven-day constant, separate from the configurable thirty-day AbsoluteExpiration.
    /// </summary>
    public static readonly TimeSpan MaxFileAge = TimeSpan.FromDays(7);

    public TimeSpan AbsoluteExpiration { get; set; } = DefaultAbsoluteExpiration;

    /// <summary>
    /// Defaults to 2000 items when not configured.
    /// </summary>
    public int MemoryItemLimit { get; set; } = 2000;
}
