/*
 * Registers the connection options, window, view model and host as singletons, so each type
 * resolves to one shared instance per container.
 */
using Microsoft.Extensions.DependencyInjection;
using caltaVan.UI.Connection;

namespace caltaVan.UI.Connection
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection ConfigureConnection(this IServiceCollection services)
        {
            return services.AddSingleton<ConnectionOptions>()
                .AddSingleton<ConnectionWindowViewModel>()
                .AddSingleton<ConnectionWindow>()
                .AddSingleton<ConnectionWindowHost>();
        }
    }
}
