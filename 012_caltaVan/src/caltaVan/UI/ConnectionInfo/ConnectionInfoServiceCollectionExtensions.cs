using Microsoft.Extensions.DependencyInjection;

namespace caltaVan.UI.ConnectionInfo;

/// <summary>
/// Registers what the connection indicator of the status bar, its popup, the Connection Info
/// window and the App Diagnostics window read: one metrics broker for the program, and a
/// connection-info service per status bar (its behavior disposes it with the bar).
/// </summary>
public static class ConnectionInfoServiceCollectionExtensions
{
    public static IServiceCollection ConfigureConnectionInfo(this IServiceCollection services)
    {
        services.AddSingleton<ConnectionInfoMetricsBroker>()
            .AddSingleton<IConnectionInfoMetricsBroker>(provider => provider.GetRequiredService<ConnectionInfoMetricsBroker>())
            .AddTransient<IConnectionInfoService, ConnectionInfoService>()
            .AddSingleton<IConnectionInfoHostFactory, ConnectionInfoHostFactory>();
        return services;
    }
}
