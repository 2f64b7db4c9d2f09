namespace caltaVan.Services;

using caltaVan.Extensions;
using Microsoft.Extensions.Caching.Hybrid;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;
using Microsoft.Extensions.Options;

internal static class SymbolLogoServiceCollectionExtensions
{
    #region Public methods

    /// <summary>
    /// Registers the symbol logo cache options, the file logo cache and the symbol logo service.
    /// </summary>
    public static IServiceCollection ConfigureSymbolLogoCache(this IServiceCollection services)
    {
        // Registers options with their defaults; nothing here binds configuration.
        services.AddOptions<SymbolLogoCacheOptions>();
        // Singletons, so one logo service and one file cache serve the whole application.
        services.AddSingleton<FileLogoCacheService>();
        services.AddSingleton<ISymbolLogoService, SymbolLogoService>();
        return services;
    }

    #endregion
}
