using System.Threading;
using System.Windows.Threading;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Core;
using caltaVan.Core.Component;
using caltaVan.Core.Settings;
using caltaVan.Core.Utils;
using caltaVan.Services.Alarms;
using caltaVan.Services.HotKeys;
using caltaVan.UI.ConditionalOrders.Extensions;
using caltaVan.UI.Connection;
using caltaVan.UI.HotKeyControls.Extensions;
using caltaVan.UI.Locates;
using caltaVan.UI.MarketWatch;
using caltaVan.UI.MicrostructureFeed.Extensions;
using caltaVan.UI.NewOrderTicket;
using caltaVan.UI.NewsFeed.Extensions;
using caltaVan.UI.OptionChain;
using caltaVan.UI.PortfolioWatch;
using caltaVan.UI.Ticket;
using caltaVan.UI.TimeAndSales;
using caltaVan.Services;

namespace caltaVan.Extensions
{
    /// <summary>
    /// Registers caltaVan's services: the window registries and what opens windows through them,
    /// window settings, hot keys, and each window area's own services.
    /// </summary>
    public static class TraderCommonServiceCollectionExtensions
    {
        public static IServiceCollection ConfigureTraderCommon(this IServiceCollection services)
        {
            // The program registers the dispatcher's context under its own type; windows ask for
            // the base type.
            services.AddSingleton<SynchronizationContext>(provider => provider.GetRequiredService<DispatcherSynchronizationContext>());
            services.AddSingleton<DataManager.DataManager>();
            services.AddSingleton<UIFramework.IAppHealthMetrics, UIFramework.AppHealthMetrics>();
            services.AddSingleton<Json.IJsonSerializer, Json.NewtonSoftJsonSerializer>();

            // Window registries: the WinForms windows and the [ComponentDeclaration] views of
            // this assembly. Every IComponentRegistry registration is handed to the definition
            // provider, which the instance provider opens windows through.
            services.AddSingleton<WinFormsComponentRegistry>()
                .AddSingleton<IComponentRegistry>(provider => provider.GetRequiredService<WinFormsComponentRegistry>())
                .AddSingleton<IComponentRegistry>(_ => new ScanningComponentRegistry(typeof(ScanningComponentRegistry).Assembly))
                .AddSingleton<IComponentDefinitionProvider, ComponentDefinitionProvider>()
                .AddSingleton<IComponentSettingsProvider, ComponentSettingsProvider>()
                .AddSingleton<IComponentInstanceProvider, ComponentInstanceProvider>()
                .AddSingleton<IEnvironmentProvider, EnvironmentProvider>()
                .AddSingleton<IWorkspaceSettingsStore, WorkspaceSettingsStore>()
                .AddSingleton<IShellPreferencesProvider, ShellPreferencesProvider>()
                .AddSingleton<IDispatcherTimerProvider, DispatcherTimerProvider>();

            // The hot key packages and their listener come with ConfigureHotkeyControls below.
            services.AddSingleton<IHotKeyConfiguration, DataManagerHotKeyConfiguration>()
                .AddSingleton<IHotKeysProvider, WinFormsHotKeysProvider>()
                .AddSingleton<IHotKeyService, HotKeyService>();

            // Linking windows by group, symbol titles and search, the shell's toolbar entries.
            services.AddSingleton<Context.IContextMessageBus, Context.ContextMessageBus>()
                .AddSingleton<ISymbolTitleService, SymbolTitleService>()
                .AddSingleton<IRecentSymbolPersistenceService, RecentSymbolPersistenceService>()
                .AddSingleton<IRecentSymbolSearchProvider, RecentSymbolSearchProvider>()
                .AddHostedService<RecentSymbolHostedService>()
                .AddSingleton<ILevel2BookService, Level2BookService>()
                .AddSingleton<Core.SymbolHoverPopup.ISymbolHoverPopupService, Core.SymbolHoverPopup.SymbolHoverPopupService>()
                .AddSingleton<UI.WinFormsColoringManager>()
                .AddSingleton<Components.IComponentsForToolbarService, Components.ComponentsForToolbarService>();

            return services
                .ConfigureConnection()
                .ConfigureAlarms()
                .ConfigureSymbolLogoCache()
                .ConfigureHotkeyControls()
                .ConfigureConditionalOrders()
                .ConfigureShortLocate()
                .ConfigureTicket()
                .ConfigureNewOrderTicket()
                .ConfigureNewTimeInSales()
                .ConfigureOptionChain()
                .ConfigureMicrostructureFeed()
                .AddNewsFeedServices()
                .ConfigurePortfolioWatch()
                .ConfigureMarketWatch();
        }
    }
}
