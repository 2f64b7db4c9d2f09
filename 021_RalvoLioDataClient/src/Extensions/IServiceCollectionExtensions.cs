/*
 * Builds the dependency-injection graph for the data client. ConfigureDataClientServices layers on
 * ConfigureMktDataProtocolServices, which adds ConfigureModelsServices first, and on the private
 * REST setup. It registers concrete classes as singletons and uses AddLink to expose each one
 * under interfaces that forward to the same registration. Some objects are not built by the
 * container: the caller's factory builds SubscriptionManager, which then supplies the session
 * manager, top-list dispatcher, order manager and order dispatcher, and a few others come from
 * static Instance properties. Links resolve lazily, so the order of registrations does not matter,
 * but each linked class needs its own registration somewhere.
 */
using Microsoft.Extensions.DependencyInjection;
using MktDataProtocol;
using MktDataProtocol.LegacyQuotesProtocol;
using RalvoLio.DataClient.DataServices.Accounts;
using RalvoLio.DataClient.DataServices.MarketData;
using RalvoLio.DataClient.FeatureFlags;
using RalvoLio.DataClient.Fundamentals;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Locator;
using RalvoLio.DataClient.Notifications;
using RalvoLio.DataClient.OrderService;
using RalvoLio.DataClient.Options;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.PositionService;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.RESTApis;
using RalvoLio.DataClient.Provider;
using RalvoLio.DataClient.Research;
using RalvoLio.DataClient.SessionManager;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.DataClient.TopLists;
using RalvoLio.DataClient.Validators;
using RalvoLio.DataClient.WatchedLists;
using RalvoLio.Models.Charts;
using RalvoLio.Models.DataClient;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.Login;

namespace RalvoLio.DataClient.Extensions;

public static class IServiceCollectionExtensions
{
    /// <summary>
    /// Registers TInterface as a singleton whose factory resolves TClass from the container. When
    /// TClass is itself a singleton, both names yield one shared object. TClass must be registered
    /// separately, before or after this call, because the factory runs only on the first
    /// resolution.
    /// </summary>
    public static IServiceCollection AddLink<TInterface, TClass>(this IServiceCollection services)
        where TInterface : class
        where TClass : class, TInterface
    {
        // The outer registration is a singleton, so the first TClass instance obtained is cached
        // for the container's lifetime even if TClass were registered as transient.
        return services.AddSingleton<TInterface>(provider => provider.GetRequiredService<TClass>());
    }

    /// <summary>
    /// Adds ChartsService, the only model-layer service registered here. It runs as the first step
    /// of ConfigureMktDataProtocolServices.
    /// </summary>
    public static IServiceCollection ConfigureModelsServices(this IServiceCollection services)
    {
        return services.AddSingleton<ChartsService>();
    }

    public static IServiceCollection ConfigureMktDataProtocolServices(this IServiceCollection services)
    {
        // The single QuotesProtocol instance serves both IConnection and ISubscriptionClient
        // through the links. ITokenProvider resolves only once SecurityTokenProvider is also
        // registered, which ConfigureDataClientServices does.
        return services
            .ConfigureModelsServices()
            .AddSingleton<QuotesProtocol>()
            .AddLink<IConnection, QuotesProtocol>()
            .AddLink<ISubscriptionClient, QuotesProtocol>()
            .AddLink<ITokenProvider, SecurityTokenProvider>();
    }

    /// <summary>
    /// Registers the full data client. The caller supplies the factory that builds
    /// SubscriptionManager. That one instance is also exposed as ISubscriptionManager,
    /// BaseSubscriptionManager and IConnectionStateProvider, and the session manager, top-list
    /// dispatcher, order manager and order dispatcher registrations take their objects from it.
    /// </summary>
    public static IServiceCollection ConfigureDataClientServices(
        this IServiceCollection services,
        Func<IServiceProvider, SubscriptionManager> subscriptionManagerFactory)
    {
        // PortfolioManager, HiLoProvider and TopListSymbolProvider come from their static
        // Instance, so the container hands out that existing object instead of constructing one.
        // IRestRequestProvider is transient, so each resolution builds a new RestRequestProvider.
        // IDayTradingExclusionListProvider is mapped straight from interface to class, so
        // DayTradingExclusionListProvider cannot be resolved by its class type. Where two
        // interfaces link to one class, as ILocateDataProvider and ILocatorRequestProvider do to
        // LocatorDataService, both get the same instance.
        services.ConfigureMktDataProtocolServices()
            .AddSingleton<PortfolioManager>(_ => PortfolioManager.Instance)
            .AddLink<IPortfolioAccountProvider, PortfolioManager>()
            .AddSingleton<DataQualityOpenPositionService>()
            .AddLink<IFeatureFlagProvider, FeatureFlagManager>()
            .AddSingleton<FeatureFlagManager>()
            .AddLink<ISecurityTokenProvider, SecurityTokenProvider>()
            .AddSingleton<SecurityTokenProvider>()
            .AddTransient<IRestRequestProvider, RestRequestProvider>()
            .AddLink<IMultiLegDefinitionProvider, MultiLegDefinitionProvider>()
            .AddSingleton<MultiLegDefinitionProvider>()
            .AddLink<IExchangeProvider, ExchangeProvider>()
            .AddSingleton<ExchangeProvider>()
            .AddLink<IDateTimeProvider, DateTimeProvider>()
            .AddSingleton<DateTimeProvider>()
            .AddLink<IHiLoDispatcher, HiLoDispatcher>()
            .AddSingleton<HiLoDispatcher>()
            .AddLink<IRouteFeatureProvider, RouteFeatureProvider>()
            .AddSingleton<RouteFeatureProvider>()
            .AddSingleton<RolesAndPseudoManager>()
            .AddSingleton<RequestIdManager>()
            .AddSingleton<BranchesInfoManager>()
            .AddLink<IMarketDataProvider, MarketDataProvider>()
            .AddSingleton<MarketDataProvider>()
            .AddSingleton<LocateDispatcher>()
            .AddLink<ILocateDispatcher, LocateDispatcher>()
            .AddSingleton<SubscriptionManager>(subscriptionManagerFactory)
            .AddLink<ISubscriptionManager, SubscriptionManager>()
            .AddLink<BaseSubscriptionManager, SubscriptionManager>()
            .AddLink<IConnectionStateProvider, SubscriptionManager>()
            .AddSingleton<ApplicationInfoProvider>()
            .AddLink<IApplicationInfoProvider, ApplicationInfoProvider>()
            .AddSingleton<SessionManagerService>(SessionManagerServiceFactory)
            .AddLink<ISessionManagerService, SessionManagerService>()
            .AddSingleton<ITopListDispatcher>(TopListDispatcherFactory)
            .AddSingleton<OrderManager>(OrderManagerFactory)
            .AddSingleton<OrderDispatcher>(OrderDispatcherFactory)
            .AddLink<IOrderDispatcher, OrderDispatcher>()
            .AddSingleton<LocatorDataService>()
            .AddLink<ILocateDataProvider, LocatorDataService>()
            .AddLink<ILocatorRequestProvider, LocatorDataService>()
            .AddSingleton<HiLoProvider>(_ => HiLoProvider.Instance)
            .AddLink<IHiLoProvider, HiLoProvider>()
            .AddSingleton<TopListSymbolProvider>(_ => TopListSymbolProvider.Instance)
            .AddLink<IRefCountingWatchedListProvider<TopListKey, string>, TopListSymbolProvider>()
            .AddSingleton<OptionMetaDataProvider>()
            .AddLink<IOptionMetaDataProvider, OptionMetaDataProvider>()
            .AddSingleton<ChartDataProvider>()
            .AddLink<IChartDataProvider, ChartDataProvider>()
            .AddSingleton<AccountApiDataService>()
            .AddLink<IAccountApiDataService, AccountApiDataService>()
            .AddSingleton<AccountDataService>()
            .AddLink<IAccountDataService, AccountDataService>()
            .AddSingleton<ClientOrderIdProvider>()
            .AddLink<IClientOrderIdProvider, ClientOrderIdProvider>()
            .AddSingleton<MarketDataService>()
            .AddLink<IMarketDataService, MarketDataService>()
            .AddSingleton<PositionDataService>()
            .AddLink<IPositionDataService, PositionDataService>()
            .AddSingleton<OrderDataService>()
            .AddLink<IOrderDataService, OrderDataService>()
            .AddSingleton<OrderValidator>()
            .AddSingleton<ConditionalOrdersValidator>()
            .AddSingleton<OrderPlacementService>()
            .AddLink<IOrderPlacementService, OrderPlacementService>()
            .AddSingleton<LogsSender>()
            .AddSingleton<JwtDecoder>()
            .AddLink<IJwtDecoder, JwtDecoder>()
            .AddSingleton<OrderTransactionCommissionEstimatorService>()
            .AddLink<IOrderTransactionCommissionEstimatorService, OrderTransactionCommissionEstimatorService>()
            .AddSingleton<SchedulerProvider>()
            .AddLink<ISchedulerProvider, SchedulerProvider>()
            .AddSingleton<IDayTradingExclusionListProvider, DayTradingExclusionListProvider>()
            .ConfigureDataClientRestServices()
            .ConfigureDataClientSignalR()
            .AddSingleton<FundamentalsRestService>()
            .AddLink<IFundamentalsRestService, FundamentalsRestService>()
            .AddSingleton<InstrumentFundamentsService>()
            .AddLink<IInstrumentFundamentsService, InstrumentFundamentsService>()
            .AddSingleton<NotificationEventService>()
            .AddLink<INotificationService, NotificationEventService>()
            .AddSingleton<Authentication.AuthenticationService>()
            .AddLink<Authentication.IAuthenticationService, Authentication.AuthenticationService>()
            .AddSingleton<Connectivity.ConnectionRecoveryCoordinator>()
            .AddLink<Connectivity.IConnectionRecoveryCoordinator, Connectivity.ConnectionRecoveryCoordinator>();
        return services;
    }

    /// <summary>
    /// Reuses the session manager that SubscriptionManager already holds. When that property is
    /// null, it builds a new SessionManagerService around the same SubscriptionManager. As a
    /// singleton factory it runs on the first resolution only, so the choice made then is kept.
    /// </summary>
    private static SessionManagerService SessionManagerServiceFactory(IServiceProvider provider)
    {
        // Resolving here also triggers the caller-supplied SubscriptionManager factory if no
        // earlier resolution has done so.
        var subscriptionManager = provider.GetRequiredService<SubscriptionManager>();
        return subscriptionManager.SessionManager ?? new SessionManagerService(subscriptionManager, false);

    }


    /// <summary>
    /// Returns the dispatcher owned by SubscriptionManager rather than building one. Whatever the
    /// property holds at first resolution stays the registered singleton.
    /// </summary>
    private static ITopListDispatcher TopListDispatcherFactory(IServiceProvider provider)
    {
        return provider.GetRequiredService<SubscriptionManager>().TopListDispatcher;
    }

    /// <summary>
    /// Same pattern for the order manager: the container only forwards SubscriptionManager's own
    /// object.
    /// </summary>
    private static OrderManager OrderManagerFactory(IServiceProvider provider)
    {
        return provider.GetRequiredService<SubscriptionManager>().OrderManager;
    }

    /// <summary>
    /// Same pattern for the order dispatcher, which AddLink also exposes as IOrderDispatcher.
    /// </summary>
    public static OrderDispatcher OrderDispatcherFactory(IServiceProvider provider)
    {
        return provider.GetRequiredService<SubscriptionManager>().OrderDispatcher;
    }

    /// <summary>
    /// Registers the HTTP API clients as singletons, mostly interface-to-class. It is called
    /// partway through the ConfigureDataClientServices chain and returns the same collection so the
    /// chain can continue.
    /// </summary>
    private static IServiceCollection ConfigureDataClientRestServices(this IServiceCollection services)
    {
        // AccountApi is registered under its class only, so consumers must ask for AccountApi
        // itself.
        services.AddSingleton<RalvoLio.DataClient.RESTApis.Account.AccountApi>();

        // Each of these mappings makes its client resolvable only through the interface, not by
        // its class name.
        services.AddSingleton<DataClient.RESTApis.SymbolStats.ISymbolStatsApi, RalvoLio.DataClient.RESTApis.SymbolStats.SymbolStatsHttpClient>();
        services.AddSingleton<DataClient.RESTApis.Watchlist.IWatchListApi, RalvoLio.DataClient.RESTApis.Watchlist.WatchListHttpClient>();
        // No implementation of ICalendarApi ships (CalendarRestSharpClient is in none of the files) and
        // nothing resolves it, so it is not registered.
        // services.AddSingleton<DataClient.RESTApis.Calendar.ICalendarApi, RalvoLio.DataClient.RESTApis.Calendar.CalendarRestSharpClient>();
        services.AddSingleton<DataClient.RESTApis.Symbology.ISymbologyApi, RalvoLio.DataClient.RESTApis.Symbology.SearchHttpClient>();
          services.AddSingleton<DataClient.RESTApis.News.INewsApi, RalvoLio.DataClient.RESTApis.News.NewsHttpClient>();
        // One news feed client for every news scanner window; each keeps its stories under its own index.
        services.AddSingleton<DataClient.Newsfeed.INewsfeedApi, RalvoLio.DataClient.Newsfeed.NewsfeedApi>();
        // The logos client needs this plain registration because the manager factory below
        // resolves it.
        services.AddSingleton<DataClient.RESTApis.Logos.IRalvoLioApiLogosExternal, RalvoLio.DataClient.RESTApis.Logos.RalvoLioApiLogosExternal>();
        // Builds the ApizrManager by hand, passing the already resolved singleton logos client to
        // its constructor, and registers the manager as a singleton too.
        services.AddSingleton<Apizr.IApizrManager<DataClient.RESTApis.Logos.IRalvoLioApiLogosExternal>>(provider =>
            new Apizr.ApizrManager<DataClient.RESTApis.Logos.IRalvoLioApiLogosExternal>(provider.GetRequiredService<DataClient.RESTApis.Logos.IRalvoLioApiLogosExternal>()));

        return services;
    }

    private static IServiceCollection ConfigureDataClientSignalR(this IServiceCollection services)
    {
        return services;
    }
}
