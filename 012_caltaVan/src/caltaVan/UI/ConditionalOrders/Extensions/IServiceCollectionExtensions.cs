/*
 * Registers the conditional-orders view, its view model and its leg view model as transient
 * services, so each resolve creates a new instance.
 */
using Microsoft.Extensions.DependencyInjection;
using caltaVan.UI.ConditionalOrders.ViewModels;
using caltaVan.UI.ConditionalOrders.Views;

namespace caltaVan.UI.ConditionalOrders.Extensions
{
    public static class IServiceCollectionExtensions
    {
        public static IServiceCollection ConfigureConditionalOrders(this IServiceCollection services) =>
            services.AddTransient<ConditionalOrderLegViewModel>()
                    .AddTransient<ConditionalOrdersViewModel>()
                    .AddTransient<ConditionalOrdersView>();
    }
}
