/*
 * Registers the option chain view and view models as transient, so each resolution gets a new
 * instance, and the profit analysis dock host as one shared singleton. The collection is returned
 * so calls can be chained.
 */
using Microsoft.Extensions.DependencyInjection;
using caltaVan.UI.OptionsMontage;

namespace caltaVan.UI.OptionChain;

public static class IServiceCollectionExtensions
{
    public static IServiceCollection ConfigureOptionChain(this IServiceCollection services)
    {
        services.AddSingleton<ProfitAnalysisDockHost>();
        services.AddTransient<OptionChainMontageViewModel>();
        services.AddTransient<OptionChainOrderTicketViewModel>();
        services.AddTransient<OptionChainViewModel>();
        services.AddTransient<OptionChainView>();
        return services;
    }
}
