/*
 * Registers the time and sales view model, its view and its settings view as transient services,
 * so each resolve builds a fresh instance.
 */
using Microsoft.Extensions.DependencyInjection;

namespace caltaVan.UI.TimeAndSales
{
    public static class IServiceCollectionExtensions
    {
        public static IServiceCollection ConfigureNewTimeInSales(this IServiceCollection services)
        {
            return services.AddTransient<NewTimeAndSales>().AddTransient<NewTimeAndSalesView>().AddTransient<TimeAndSalesSettingsView>();
        }
    }
}
