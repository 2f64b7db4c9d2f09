using Microsoft.Extensions.DependencyInjection;

namespace caltaVan.Services.Charts
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// The chart windows share one indicator manager (saved and copied indicator sets); each
        /// chart window ("Charts" on the toolbar) gets a view model of its own.
        /// </summary>
        public static IServiceCollection ConfigureCharts(this IServiceCollection services)
        {
            return services.AddSingleton<IndicatorManager.IndicatorManager>()
                .AddTransient<UI.CybeVio.Component.CybeVioViewModel>()
                .AddTransient<UI.CybeVio.Component.CybeVioView>();
        }
    }
}
