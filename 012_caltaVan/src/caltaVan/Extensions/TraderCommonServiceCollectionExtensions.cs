using System.Threading;
using System.Windows.Threading;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Core;
using caltaVan.Core.Component;
using caltaVan.Core.Settings;
using caltaVan.Core.Utils;
using caltaVan.Services;
using caltaVan.Services.Alarms;
using caltaVan.Services.Charts;
using caltaVan.Services.HotKeys;
using caltaVan.UI.Connection;
using caltaVan.UI.Locates;
using caltaVan.UI.MarketWatch;
using caltaVan.UI.MicrostructureFeed.Extensions;
using caltaVan.UI.NewOrderTicket;
using caltaVan.UI.PortfolioWatch;
using caltaVan.UI.TimeAndSales;
using caltaVan.UI.Scanner.Extensions;
using caltaVan.UI.Ticket;
using caltaVan.UI.HotKeyControls.Extensions;
using caltaVan.UI.Sounds;
using caltaVan.UI.AppDiagnostics;
using caltaVan.UI.ConditionalOrders.Extensions;
using caltaVan.UI.ConnectionInfo;
using caltaVan.UI.MainWindow;
using caltaVan.UI.NewsFeed.Extensions;
using caltaVan.UI.OptionChain;

namespace caltaVan.Extensions
{
    /// <summary>
    /// Registers caltaVan's services: the window registries and what opens windows through them,
    /// window settings, hot keys, and each window area's own services.
    /// </summary>
    /// <remarks>
    /// A registration is listed here only once its class is in the build; an area's own
    /// <c>Configure*</c> call is appended when that area's extension file builds.
    /// </remarks>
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
            // The WinForms windows' colouring manager (BaseForm.Coloring, the chart's scroll bar).
            services.AddSingleton<UI.WinFormsColoringManager>();

            // Window registries: the [ComponentDeclaration] views of this assembly and the Algo
            // Orders and Symbol Search windows (the WinForms windows' registry stays out: the other
            // windows it creates are shipped by no part). Every IComponentRegistry registration is
            // handed to the definition provider, which the instance provider opens windows through.
            services.AddSingleton<IComponentRegistry>(_ => new ScanningComponentRegistry(typeof(ScanningComponentRegistry).Assembly))
                // The Algo Orders window, as WinFormsComponentRegistry (out) lists it.
                .AddSingleton<IComponentRegistry>(_ => new SimpleComponentRegistry([new ComponentDefinition(
                    ComponentId.FromFormType(SettingsUtilityTools.FormTypeEnum.AlgoOrdersForm),
                    new DelegateComponentFactory(() => new UI.AlgoOrders.AlgoOrdersForm()),
                    new ComponentOptions
                    {
                        FormType = SettingsUtilityTools.FormTypeEnum.AlgoOrdersForm,
                        TypeWindows = SettingsUtilityTools.TypeWindows.AlgoOrdersForm,
                        Title = nameof(SettingsUtilityTools.FormTypeEnum.AlgoOrdersForm),
                        OverflowBehavior = ComponentOverflowBehavior.Block,
                        Aliases = ["Algo Order"],
                    })]))
                .AddSingleton<IComponentRegistry>(_ => new SimpleComponentRegistry([SymbolSearchWindow]))
                .AddSingleton<IComponentRegistry, UI.OrdersPositions.PortfolioWindowsRegistry>()
                .AddSingleton<IComponentDefinitionProvider, ComponentDefinitionProvider>()
                .AddSingleton<IComponentInstanceProvider, ComponentInstanceProvider>();

            // Window settings, the shell's preferences and timers.
            services.AddSingleton<IComponentSettingsProvider, ComponentSettingsProvider>()
                .AddSingleton<IEnvironmentProvider, EnvironmentProvider>()
                .AddSingleton<IWorkspaceSettingsStore, WorkspaceSettingsStore>()
                .AddSingleton<IShellPreferencesProvider, ShellPreferencesProvider>()
                .AddSingleton<IDispatcherTimerProvider, DispatcherTimerProvider>()
                .AddSingleton<RalvoLio.DataClient.Infrastructure.IUIThreadScheduler>(provider => new ViewDispatcherRxScheduler(provider.GetRequiredService<Dispatcher>()));

            // Each window's scope holds the binder its settings node is bound into
            // (ComponentSettingsScope.Bind); the window's view models ask for that node.
            services.AddScoped<ComponentSettingsBinder>()
                .AddScoped<IComponentSettings>(provider => provider.GetRequiredService<ComponentSettingsBinder>().Node);

            services.AddSingleton<IHotKeyConfiguration, DataManagerHotKeyConfiguration>()
                .AddSingleton<IHotKeyService, HotKeyService>();

            // Linking windows by group, symbol titles, symbol search and its recent list, the
            // symbol hover popup, the shell's toolbar entries.
            services.AddSingleton<Context.IContextMessageBus, Context.ContextMessageBus>()
                .AddSingleton<ISymbolTitleService, SymbolTitleService>()
                .AddSingleton<ISymbolSearchService, SymbolSearchService>()
                .AddSingleton<IRecentSymbolPersistenceService, RecentSymbolPersistenceService>()
                .AddSingleton<IRecentSymbolSearchProvider, RecentSymbolSearchProvider>()
                .AddHostedService<RecentSymbolHostedService>()
                .AddSingleton<Core.SymbolHoverPopup.SymbolHoverChartProvider>()
                .AddSingleton<Core.SymbolHoverPopup.ISymbolHoverPopupService, Core.SymbolHoverPopup.SymbolHoverPopupService>()
                .AddSingleton<Components.IComponentsForToolbarService, Components.ComponentsForToolbarService>();

            // The level 2 book (price ladder, microstructure feed).
            services.AddSingleton<Services.ILevel2BookService, Services.Level2BookService>();

            // Declared windows whose area files register no view model: their view models, views and
            // settings views, which the shell and the WinForms hosts resolve. (ConfigureConnectionInfo
            // serves the status bar's services without WPF types, so its window is listed here.)
            services.AddTransient<UI.OrderHistory.OrderHistoryViewModel>()
                .AddTransient<UI.OrderHistory.OrderHistoryView>()
                .AddTransient<UI.HiLowTicker.HiLowTickerViewModel>()
                .AddTransient<UI.HiLowTicker.HiLowTickerView>()
                .AddTransient<UI.HiLowTicker.HiLowTickerSettingsView>()
                .AddTransient<Components.TopList.TopListViewModel>()
                .AddTransient<Components.TopList.TopListView>()
                .AddTransient<Components.TopList.TopListSettingsView>()
                .AddTransient<Components.Clock.ClockViewModel>()
                .AddTransient<Components.Clock.ClockView>()
                .AddTransient<UI.ConnectionInfo.ConnectionInfoComponentViewModel>()
                .AddTransient<UI.ConnectionInfo.ConnectionInfoView>()
                .AddTransient<UI.Scanner.ScannerView>()
                .AddTransient<UI.LiveChat.LiveChatViewModel>()
                .AddTransient<UI.LiveChat.LiveChatView>();

            // The Instrument Fundamentals window (declared) and the System Messages window: one for
            // the session, made by the main form at the start (it then holds the messages from the
            // logon on) and shown by its toolbar entry.
            services.AddTransient<UI.InstrumentFundamentals.InstrumentFundamentalsViewModel>()
                .AddTransient<UI.InstrumentFundamentals.InstrumentFundamentalsView>()
                .AddSessionWindow<SystemMessage.SystemMessagesForm>(SettingsUtilityTools.FormTypeEnum.SystemMessagesForm,
                    SettingsUtilityTools.TypeWindows.SystemMessages, "System Messages", "System Messages");

            // The Trading Halts window (the toolbar shows it to back-office users) and the News
            // window (the toolbar's "News"; the data client holds one news subscription): one for
            // the session each, made when first opened.
            services.AddSessionWindow<UI.Halts.HaltsForm>(SettingsUtilityTools.FormTypeEnum.HaltsForm,
                    SettingsUtilityTools.TypeWindows.Halts, "Trading Halts", "Halts", "Trading Halts")
                .AddSessionWindow<UI.News.NewsForm>(SettingsUtilityTools.FormTypeEnum.NewsForm, null, "News", "News");

            // The developer entries "WPF Samples" and "WPF Main": WPF windows, not BaseForms, so
            // their factories show them and hand the instance provider no window to track. "WPF
            // Main" shows the shell the main form shows at the start. "TestSkin" opens the window
            // of sample controls for checking their styling (a layout reopens it by its form type).
            services.AddSingleton<IComponentRegistry>(provider => new SimpleComponentRegistry(
            [
                new ComponentDefinition(ComponentId.FromName("WPF Samples"), new DelegateComponentFactory(() => { new Samples.SamplesWindow().Show(); return null; }), new ComponentOptions()),
                new ComponentDefinition(ComponentId.FromName("WPF Main"), new DelegateComponentFactory(() => { provider.GetRequiredService<UI.Main.BaseMain>().ShowShell(); return null; }), new ComponentOptions()),
                new ComponentDefinition(ComponentId.FromFormType(SettingsUtilityTools.FormTypeEnum.TestControls), new DelegateComponentFactory(() => new UI.DebugTools.TestControlsLook()), new ComponentOptions { Aliases = ["TestSkin"] }),
            ]));

            // Toasts of the data client's notifications (orders, locates, alarms, market events).
            services.AddSingleton<UI.Notifications.INotificationPreferencesProvider, UI.Notifications.NotificationPreferencesProvider>()
                .AddSingleton<UI.Notifications.NotificationToastViewModelFactory>()
                .AddSingleton<UI.Notifications.NotificationToastTemplateSelector>()
                .AddSingleton<UI.Notifications.INotificationUIService, UI.Notifications.NotificationUIService>()
                .AddHostedService<UI.Notifications.NotificationToastHostedService>();

            return services
                .ConfigureAlarms()
                .ConfigureCharts()
                .ConfigureTicket()
                .ConfigureMarketWatch()
                .ConfigureNewOrderTicket()
                .ConfigureNewTimeInSales()
                .ConfigurePortfolioWatch()
                .ConfigureShortLocate()
                .ConfigureScanner()
                .ConfigureMicrostructureFeed()
                .ConfigureSounds()
                .ConfigureAppDiagnostics()
                .ConfigureConnectionInfo()
                .ConfigureShell()
                .ConfigureSymbolLogoCache()
                .ConfigureConnection()
                .AddNewsFeedServices()
                .ConfigureOptionChain()
                .ConfigureHotkeyControls()
                .ConfigureConditionalOrders();
        }

        /// <summary>
        /// The symbol search window ("SymbolSearch" on the toolbar), one for the session, as the
        /// WinForms windows' registry binds it.
        /// </summary>
        private static ComponentDefinition SymbolSearchWindow => new(
            ComponentId.FromFormType(SettingsUtilityTools.FormTypeEnum.SymbolSearchForm),
            new HostTypeComponentFactory(typeof(UI.SymbolSearch.SymbolSearchForm)),
            new ComponentOptions
            {
                FormType = SettingsUtilityTools.FormTypeEnum.SymbolSearchForm,
                TypeWindows = SettingsUtilityTools.TypeWindows.SymbolSearch,
                Title = "Symbol Search",
                MaxInstances = 1,
                Singleton = true,
                Aliases = ["SymbolSearch"],
            });

        /// <summary>
        /// A window of the session (<see cref="Forms.SessionListForm"/>): one made when first opened,
        /// registered under its form type with its toolbar keys.
        /// </summary>
        private static IServiceCollection AddSessionWindow<TForm>(this IServiceCollection services,
            SettingsUtilityTools.FormTypeEnum formType, SettingsUtilityTools.TypeWindows? typeWindows,
            string title, params string[] aliases) where TForm : Forms.BaseForm
            => services.AddSingleton<TForm>()
                .AddSingleton<IComponentRegistry>(provider => new SimpleComponentRegistry([new ComponentDefinition(
                    ComponentId.FromFormType(formType),
                    new DelegateComponentFactory(provider.GetRequiredService<TForm>),
                    new ComponentOptions
                    {
                        FormType = formType,
                        TypeWindows = typeWindows,
                        Title = title,
                        MaxInstances = 1,
                        Singleton = true,
                        Aliases = aliases,
                    })]));
    }
}
