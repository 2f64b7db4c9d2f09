/*
 * Registers the market watch view model and its two views as transient, so each resolution creates
 * a new instance.
 */
using Microsoft.Extensions.DependencyInjection;

namespace caltaVan.UI.MarketWatch;

public  static class ServiceCollectionExtensions
{
   
    public static IServiceCollection ConfigureMarketWatch(this IServiceCollection services)
        => services.AddTransient<MarketWatchViewModel>().AddTransient<MarketWatchView>().AddTransient<MarketWatchSettingsView>();
}
