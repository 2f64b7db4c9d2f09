using System.Reactive.Concurrency;
using System.Windows.Threading;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using caltaVan.Components;
using caltaVan.Components.Extensions;
using caltaVan.Core.Component;
using caltaVan.ViewModels;

namespace caltaVan.UI.MainWindow;

/// <summary>
/// Registers the WPF shell: its window and view model, the market clock of its ribbon and status
/// bar, the factory that opens the native views, and the toolbar list filled from
/// <see cref="ComponentRegistrations"/>.
/// </summary>
public static class ShellServiceCollectionExtensions
{
    public static IServiceCollection ConfigureShell(this IServiceCollection services)
    {
        // The ribbon is built from the toolbar service, which holds every registered component.
        services.Replace(ServiceDescriptor.Singleton<IComponentsForToolbarService>(_ =>
        {
            var toolbar = new ComponentsForToolbarService();
            toolbar.RegisterAll();
            return toolbar;
        }));

        services.TryAddSingleton(provider => new DispatcherScheduler(provider.GetRequiredService<Dispatcher>()));
        services.TryAddSingleton<NativeWpfViewFactory>();
        return services
            .AddSingleton<ShellMarketClockViewModel>()
            .AddSingleton<MainViewModel>()
            .AddSingleton<MainWindow>();
    }
}
