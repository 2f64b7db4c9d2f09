/*
 * Registers the hot-key services and views with dependency injection. The package service and the
 * WPF listener are singletons shared across the app, and the hosted service starts and stops with
 * the host. The setup view model and both views are transient, so each resolve gets a new
 * instance. The collection is returned for chaining.
 */
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Services.HotKeys;
using caltaVan.UI.HotKeyControls.HotKeyDeck;

namespace caltaVan.UI.HotKeyControls.Extensions;

public static class IServiceCollectionExtensions
{
    public static IServiceCollection ConfigureHotkeyControls(this IServiceCollection services)
    {
        return services.AddSingleton<IHotKeyPackageService, HotKeyPackageService>()
            .AddSingleton<WpfApplicationHotKeyListener>()
            .AddHostedService<HotKeyPackageHostedService>()
            .AddTransient<HotKeySetupViewModel>()
            .AddTransient<HotKeySetupView>()
            .AddTransient<HotKeyDeckManagerView>();
    }
}
