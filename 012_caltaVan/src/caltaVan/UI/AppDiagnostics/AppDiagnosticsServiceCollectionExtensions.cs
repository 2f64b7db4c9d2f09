using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient.Diagnostics;

namespace caltaVan.UI.AppDiagnostics;

/// <summary>
/// Registers what the App Diagnostics window reads: the runtime's event counters and the meter
/// counter collector.
/// </summary>
public static class AppDiagnosticsServiceCollectionExtensions
{
    public static IServiceCollection ConfigureAppDiagnostics(this IServiceCollection services)
    {
        services.AddSingleton<RuntimeCountersListener>()
            .AddSingleton<IRuntimeCountersListener>(provider => provider.GetRequiredService<RuntimeCountersListener>())
            .AddSingleton<MeterCounterCollector>()
            .AddSingleton<IMeterCounterCollector>(provider => provider.GetRequiredService<MeterCounterCollector>())
            .AddTransient<AppDiagnosticsViewModel>()
            .AddTransient<AppDiagnosticsView>();
        return services;
    }
}
