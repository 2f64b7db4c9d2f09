/*
 * Connects the market-data quotes client, the login service and the account, news and portfolio
 * services into one client session. The constructor resolves the shared services and registers
 * this object as the quotes client's protocol event sink. Login runs from PerformLogin (or a
 * second-factor or IP-validation code) through the login service's token to Login, which picks a
 * data server and starts the quotes client. Incoming data-server messages arrive through
 * IProtocolEvents.OnMessage and are routed to market data, locates, top lists, halts, supplemental
 * fields and legacy events. The system Symbol message that ends logon runs OnReconnected and then
 * OnConnected, which loads accounts, positions and orders over REST and SignalR. Results leave as
 * Rx streams and as legacy events gated by LocateDispatcher.SendOldProtocolEvents; account maps,
 * connection state and the trader id are shared across threads.
 */
#pragma warning disable 612

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

using BaseUtils;
using BaseUtils.Extensions;
using BaseUtils.Markets;
using BaseUtils.MultiLeg;
using BaseUtils.Positions;
using BaseUtils.Version;

using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Logging;

using MktDataProtocol;
using MktDataProtocol.LegacyQuotesProtocol;

using RalvoLio.DataClient.DataServices.Accounts;
using RalvoLio.DataClient.Extensions;
using RalvoLio.DataClient.FeatureFlags;
using RalvoLio.DataClient.Fundamentals;
using RalvoLio.DataClient.Locator;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.OrderService;
using RalvoLio.DataClient.PositionService;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Research;
using RalvoLio.DataClient.RESTApis.Account;
using RalvoLio.DataClient.RESTApis.News;
using RalvoLio.DataClient.RESTApis.SymbolStats;
using RalvoLio.DataClient.SessionManager;
using RalvoLio.DataClient.SignalR;
using RalvoLio.DataClient.TopLists;
using RalvoLio.DataClient.Types;

using RalvoLio.Models;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.ApiGateway;
using RalvoLio.Models.DataClient;
using RalvoLio.Models.DataClient.Enums;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.DataClient.Types;
using RalvoLio.Models.DiscoveryLB;
using RalvoLio.Models.FeatureFlags;
using RalvoLio.Models.FeesEstimator;
using RalvoLio.Models.Info;
using RalvoLio.Models.Logging;
using RalvoLio.Models.Login;
using RalvoLio.Models.News;
using RalvoLio.Models.Risk;
using RalvoLio.Models.Risk.Interfaces;
using RalvoLio.Models.SymbolStats;

using static BaseUtils.TimeConstants;

using Account = RalvoLio.DataClient.Types.Account;
using IAccount = RalvoLio.Models.DataClient.Interfaces.IAccount;
using MessageType = RalvoLio.Models.DataClient.Types.MessageType;
using Order = RalvoLio.Models.Accounts.Order;

namespace RalvoLio.DataClient.Subscriptions;

using Logging = BaseUtils.Logging;

/// <summary>
/// Implements IProtocolEvents so the quotes client registered in the constructor calls back into
/// OnMessage for every parsed data-server message, and IConnectionStateProvider through the
/// ConnectionState object that SetConnectionState updates.
/// </summary>
public class SubscriptionManager : BaseSubscriptionManager, ISubscriptionManager, IProtocolEvents, IConnectionStateProvider
{
    /// <summary>
    /// Anchored at both ends, so one bad character anywhere fails the whole string; inside the
    /// brackets '^' is literal because it is not first, and '-' is escaped so it is not read as a
    /// range.
    /// </summary>
    public const string ValidSymbolRegex = @"^[a-zA-Z0-9.$^\-\s]+$";
    public static readonly TimeSpan CONNECTION_GREEN = TimeSpan.FromSeconds(2);
    public static readonly TimeSpan CONNECTION_AMBER = TimeSpan.FromSeconds(5);
    /// <summary>
    /// ConnectedEvent, OnConnectionStatus, DataReceivedEvent, OnSystemMessageString,
    /// OnLostConnection, OnForcedLogout, OnLoginRequired and OnSystemMessage are raised directly by
    /// the methods of this class, not through the SendOldProtocolEvent gate.
    /// </summary>
    public event EventHandler? ConnectedEvent;
    public event EventHandler<string>? OnConnectionStatus;
    public event EventHandler? DataReceivedEvent;
    public event EventHandler<string>? OnSystemMessageString;
    public event EventHandler? OnNopReceived;
    public event EventHandler? OnLostConnection;
    public event EventHandler? OnForcedLogout;
    public event EventHandler? OnLoginRequired;
    public event EventHandler<ISystemMessage>? OnSystemMessage;
    /// <summary>
    /// Of the message events from here to OnSymbolStatsMessage, the ones this class raises go
    /// through SendOldProtocolEvent, so they fire only while LocateDispatcher.SendOldProtocolEvents
    /// is true; the Rx streams further down carry the same data without that gate.
    /// </summary>
    public event EventHandler<ISymbol>? OnSymbolMessage;
    public event EventHandler<IQuote>? OnQuoteMessage;
    public event EventHandler<ITrade>? OnTradeMessage;
    public event EventHandler<ILiveCurrent>? OnCurrentMessage;
    public event EventHandler<ISymbolLimits>? OnLimitsMessage;
    public event EventHandler<IRspResearchOrAlarm>? OnResearchMessage;
    public event EventHandler<IChat>? OnChatMessage;
    public event EventHandler<IChatUserList>? OnChatUserListMessage;
    public event EventHandler<INewsHeadline>? OnHeadlineMessage;
    public event EventHandler<INewsKey>? OnNewsKeyMessage;
    public event EventHandler<ITopList>? OnTopListMessage;
    public event EventHandler<IBaseOrder>? OnOrderMessage;
    public event EventHandler<IAccount>? OnAccountMessage;
    public event EventHandler<IAccountInfo>? OnBuyingPowerMessage;
    public event EventHandler<IOrderDetails1>? OnOrderDetails1Message;
    public event EventHandler<IPosition>? OnPositionMessage;
    public event EventHandler<IBranchList>? OnBranchListMessage;
    public event EventHandler<SymbolStats[]>? OnSymbolStatsMessage;
    /// <summary>
    /// PlaySoundEvent, CustomSystemMessageEvent and SetOrderErrorEvent are raised by PlaySound,
    /// SetCustomSystemMessage and SetOrderError(string) near the end of the class.
    /// </summary>
    public event EventHandler<SoundEvent>? PlaySoundEvent;
    public event EventHandler<string>? CustomSystemMessageEvent;
    public event EventHandler<string>? SetOrderErrorEvent;

    /// <summary>
    /// The OMS and risk events are raised directly from OnMessage when the message has the matching
    /// concrete type, without the legacy event gate.
    /// </summary>
    [Obsolete("Use appropriate service, if still needed")]
    public event EventHandler<IOMSBranch>? OnOMSBranch;
    public event EventHandler<IOMSPosition>? OnOMSPosition;
    [Obsolete("Use appropriate service, if still needed")]
    public event EventHandler<RiskManageTrader>? OnRiskManageTrader;
    public event EventHandler<RiskManageAccount2>? OnRiskManageAccount2;
    public event EventHandler<RiskObjectMover>? OnRiskObjectMover;
    public event EventHandler<ISymbolHalt>? OnSymbolHalt;
    /// <summary>
    /// Raised once per field with a known type in ProcessSupplementalNumericFields and
    /// ProcessSupplementalStringFields; the symbol variants pass the level 1 data the field was
    /// written into.
    /// </summary>
    public event SymbolSupplementalNumericEventHandler? OnSymbolSupplementalNumericField;
    public event SymbolSupplementalStringEventHandler? OnSymbolSupplementalStringField;
    public event SupplementalNumericEventHandler? OnGlobalSupplementalNumericField;
    public event SupplementalStringEventHandler? OnGlobalSupplementalStringField;
    public event SupplementalNumericEventHandler? OnUserSpecificSupplementalNumericField;
    public event SupplementalStringEventHandler? OnUserSpecificSupplementalStringField;
    public event ClockTimesEventHandler? OnClockTimes;
    public event EventHandler? NoAccountsFound;
    public event EventHandler? AccountFound;

    /// <summary>
    /// One entry per field type; the stored object is created on first sight and then updated in
    /// place, so a reader holding an entry sees later values without looking it up again.
    /// </summary>
    public readonly ConcurrentDictionary<SupplementalNumericFieldType, SupplementalNumericFld> GlobalSupplementalNumericFlds = new();
    public readonly ConcurrentDictionary<SupplementalStringFieldType, SupplementalStringFld> GlobalSupplementalStringFlds = new();
    public readonly ConcurrentDictionary<SupplementalNumericFieldType, SupplementalNumericFld> UserSpecificSupplementalNumericFlds = new();
    public readonly ConcurrentDictionary<SupplementalStringFieldType, SupplementalStringFld> UserSpecificSupplementalStringFlds = new();

    public delegate void SymbolSupplementalNumericEventHandler(ILevel1DataEx level1Ex, SupplementalNumericFld field);
    public delegate void SymbolSupplementalStringEventHandler(ILevel1DataEx level1Ex, SupplementalStringFld field);

    /// <summary>
    /// The dimension type and key are passed through from the message unchanged, so one handler can
    /// serve both the global and the user-specific fields.
    /// </summary>
    public delegate void SupplementalNumericEventHandler(SupplementalFieldDimensionType dimensionType, uint dimensionKey, SupplementalNumericFld field);
    public delegate void SupplementalStringEventHandler(SupplementalFieldDimensionType dimensionType, uint dimensionKey, SupplementalStringFld field);
    /// <summary>
    /// Arguments arrive in the order ProcessClockTimes receives them; OnMessage builds the first
    /// time with an unspecified DateTimeKind and the other three as UTC.
    /// </summary>
    public delegate void ClockTimesEventHandler(DateTime feedTime, DateTime nanexTimeUTC, DateTime proxyTimeUTC, DateTime dataServerTimeUTC, int feed, int mode, int port);

    /// <summary>
    /// One entry per symbol code, guarded by _symbolNotFoundLock; counters keep rising after the
    /// log cap is reached, so they hold the full miss count.
    /// </summary>
    private Dictionary<uint, SymbolNotFound> _symbolNotFoundWarnings { get; } = new();
    /// <summary>
    /// Counts 1 to 5 for a given symbol and level are logged; from the sixth miss on, the counter
    /// still rises but nothing is written.
    /// </summary>
    private const int MaxSymbolNotFoundReports = 5;
    /// <summary>
    /// Serialises UseVirtualPositions changes so the clear, the flag flip and the refetch happen as
    /// one step.
    /// </summary>
    private readonly object _virtualPositionFlagLock = new();
    /// <summary>
    /// True by default, so GetPositionsForAccount also requests the virtual positions unless a
    /// caller switches it off.
    /// </summary>
    private bool _useVirtualPositions = true;

    /// <summary>
    /// Every service is resolved before the token subscription and before StandardQuotes is set,
    /// because ObserveSecurityToken uses FeatureFlagProvider and RolesAndPseudoManager, and the
    /// StandardQuotes setter writes into MarketDataProvider, LocateDispatcher, HiLoDispatcher and
    /// TopListDispatcher.
    /// </summary>
    public SubscriptionManager(string appName, string appVersion, bool isBackOffice = false)
    {
        IsBackOffice = isBackOffice;
        PortfolioManager = this.Service<PortfolioManager>();
        MultiLegDefinitionProvider = this.Service<IMultiLegDefinitionProvider>();
        SecurityTokenProvider = this.Service<ISecurityTokenProvider>();
        ExchangeProvider = this.Service<IExchangeProvider>();
        DateTimeProvider = this.Service<IDateTimeProvider>();
        HiLoDispatcher = this.Service<IHiLoDispatcher>();
        FeatureFlagProvider = this.Service<IFeatureFlagProvider>();
        DataQualityOpenPositionService = this.Service<DataQualityOpenPositionService>();
        RouteFeatureProvider = this.Service<IRouteFeatureProvider>();
        NewsApi = this.Service<INewsApi>();
        SymbolStatsApi = this.Service<ISymbolStatsApi>();
        RolesAndPseudoManager = this.Service<RolesAndPseudoManager>();
        BranchesInfoManager = this.Service<BranchesInfoManager>();
        FundamentalsRestService = this.Service<FundamentalsRestService>();
        MarketDataProvider = this.Service<MarketDataProvider>();
        LocateDispatcher = this.Service<LocateDispatcher>();
        // ObserveSecurityToken runs for each token the provider publishes, attaching the expiry
        // handler and reloading feature flags and roles.
        SecurityTokenProvider.SecurityTokenObservable.Subscribe(ObserveSecurityToken);
        TopListDispatcher = new TopListDispatcher(this);
        AppName = appName;
        AppVersion = appVersion;
        AccountApi = this.Service<AccountApi>();
        // The account API gets a back-reference to this manager.
        AccountApi.SubscriptionManager = this;
        SessionManager = new SessionManagerService(this, false);
        // OrderDispatcher must exist before the next line, because OrderManager takes it as a
        // constructor argument.
        OrderDispatcher = new OrderDispatcher(this.Service<IAccountApiDataService>(), this.Service<IPortfolioAccountProvider>(), this);
        OrderManager = new OrderManager(this, RolesAndPseudoManager, RouteFeatureProvider, PortfolioManager, AccountApi, OrderDispatcher);
        // This single ConnectionState object is mutated by SetConnectionState and pushed on
        // ConnectionStateDataStream, so subscribers receive the same instance on every change.
        ConnectionState = new ConnectionState { Status = ConnectionStateEnum.Disconnected, LastMessage = string.Empty };
        // The quotes client registered with the services hands its messages to this manager.
        var quotes = this.Service<QuotesProtocol>();
        // From here on the quotes client delivers every parsed message to
        // IProtocolEvents.OnMessage on this object.
        quotes.ProtocolEvents = this;
        // Assigning through the property, not the field, is what hands the client to the four
        // dispatchers; keep it after they are all created.
        StandardQuotes = quotes;
    }

    #region Login and Config

    private string? _userName;
    /// <summary>
    /// Static, so it is shared by every instance; it is set from the Welcome message and used in
    /// back-office order ids.
    /// </summary>
    private static long _traderId;
    /// <summary>
    /// Empty until SetUsername, PerformLogin or Login stores a name.
    /// </summary>
    public string CustomerID => _userName ?? string.Empty;
    public static long TraderId => _traderId;
    public string? MfaToken { get; set; }
    public bool IsUserImpersonated { get; set; }
    public bool IsBackOffice { get; }
    private LoginService? _loginService;
    private IConnectionConfig? _standardConfig;
    private ISubscriptionClient? _standardQuotes;

    public ISubscriptionClient? StandardQuotes
    {
        get => _standardQuotes;
        set
        {
            // Comparing by reference skips re-pushing the same client to the dispatchers.
            if (_standardQuotes == value) return;
            _standardQuotes = value;
            // Terribly architected components need this kept in sync
            MarketDataProvider.StandardQuotes = value;
            LocateDispatcher.StandardQuotes = value;
            HiLoDispatcher.StandardQuotes = value;
            TopListDispatcher.StandardQuotes = value;
        }
    }

    public IProtocolEvents? StandardQuotesEvents { get; set; }

    public SessionManagerService SessionManager { get; }

    /// <summary>
    /// Builds a fresh dictionary on every read, for display. Missing configuration gives empty
    /// strings. Platform appears as decimal and two-digit hex, so 10 shows as "10 DEC; 0A HEX".
    /// Token TTL goes negative once the token has expired, and Token size is the JWT length in
    /// characters followed by "b". The EST entry converts the local clock into the date-time
    /// provider's zone.
    /// </summary>
    public Dictionary<string, string> ConfigurationInfo => new()
    {
        { "Application Name", _standardConfig?.ApplicationName ?? "" },
        { "Platform", $"{_standardConfig?.Platform} DEC; {_standardConfig?.Platform:X2} HEX" },
        { "Application Version", _standardConfig?.ApplicationVersion ?? "" },
        { "Data Server Ip1", _standardConfig?.DataServerIp1 ?? "" },
        { "Data Server Ip2", _standardConfig?.DataServerIp2 ?? "" },
        { "Data Server Port1", $"{_standardConfig?.DataServerPort1}" },
        { "Data Server Port2", $"{_standardConfig?.DataServerPort2}" },
        { "Host Name", _standardConfig?.HostName ?? "" },
        { "Full Host Name", _standardConfig?.FullHostName ?? "" },
        { "Username", _standardConfig?.Username ?? "" },
        { "Use Compression", $"{_standardConfig?.UseCompression}" },
        { "Token Expires", $"{SecurityTokenProvider.SecurityToken?.Expires:s}" },
        { "Token TTL", $"{SecurityTokenProvider.SecurityToken?.Expires - DateTime.UtcNow:g}" },
        { "Token size", $"{SecurityTokenProvider.SecurityToken?.JWTToken?.Length}b" },
        { "UTC", $"{DateTime.UtcNow:s}" },
        { "EST", $"{TimeZoneInfo.ConvertTime(DateTime.Now, DateTimeProvider.Timezone):s}" }
    };

    /// <summary>
    /// Set by UpdateUseLegacy. When true, OnConnected skips the REST and SignalR account loading
    /// and account changes go through the quotes client.
    /// </summary>
    public bool UseLegacyForOrders { get; set; }

    /// <summary>
    /// Evaluated on each read, so a feature-flag reload changes it at once.
    /// </summary>
    public bool UseLegacyForLocates => FeatureFlagProvider.IsLegacyLocatorFlowEnabled();

    /// <summary>
    /// A non-blank "DisableRest" configuration value wins over the feature flag. With the setting
    /// "false" and UseSignalRInsteadOfRest enabled, the result is false; with the setting absent,
    /// the result is the flag.
    /// </summary>
    public bool DisableRest =>
        !string.IsNullOrWhiteSpace(ConfigUtils.GetConfigString("DisableRest")) ? ConfigUtils.GetConfigBoolean("DisableRest", false) :
        FeatureFlagProvider.IsEnabled(FeatureFlagOption.UseSignalRInsteadOfRest);
    public bool IsCryptoEnabledForUser => FeatureFlagProvider.IsEnabled(FeatureFlagOption.Crypto);
    public bool IsAlgoOrdersEnabledForUser => FeatureFlagProvider.IsEnabled(FeatureFlagOption.AlgoOrders);
    /// <summary>
    /// Same precedence as DisableRest: a non-blank "MultiLegOptions" setting decides, and only an
    /// absent or blank one defers to the MultiLegOptions flag.
    /// </summary>
    public bool IsMultiLegOptionsEnabled =>
        !string.IsNullOrWhiteSpace(ConfigUtils.GetConfigString("MultiLegOptions")) ? ConfigUtils.GetConfigBoolean("MultiLegOptions") :
        FeatureFlagProvider.IsEnabled(FeatureFlagOption.MultiLegOptions);

    public bool IsSupportPercentTrailStopEnabled => FeatureFlagProvider.IsEnabled(FeatureFlagOption.SupportPercentTrailStop);

    public string AppName { get; }
    public string AppVersion { get; }

    /// <summary>
    /// True once the configuration carries a host name. PerformLogin then tells the login service
    /// not to use load balancing, and OnFailedConnection returns without looking for another
    /// server. RetrieveLoadBalanceServer can also fill the host name during Login.
    /// </summary>
    private bool SpecificServerRequested =>
        !string.IsNullOrWhiteSpace(_standardConfig?.HostName);

    /// <summary>
    /// Switching the mode throws away the current account's positions and fetches them again in the
    /// new mode, so the grid never mixes virtual and legacy positions.
    /// </summary>
    public bool UseVirtualPositions
    {
        get => _useVirtualPositions;
        set
        {
            // The unlocked equality check avoids a refetch when the value does not change.
            if (value == _useVirtualPositions)
                return;

            lock (_virtualPositionFlagLock)
            {
                // Cleared before the flag flips, so no positions of the old kind are left once
                // GetPositionsForAccount starts dispatching the new ones.
                PortfolioManager.CurrentAccount?.ClearPositionsData();

                _useVirtualPositions = value;
                if (PortfolioManager.CurrentAccount != null)
                {
                    // RunSync blocks the caller, while the lock is held, until both position
                    // requests finish or fail, so a second switch waits for this refetch.
                    AsyncHelper.RunSync(() => GetPositionsForAccount(PortfolioManager.CurrentAccount.Account));
                }
            }
        }
    }

    public void SetUsername(string username)
    {
        _userName = username;
    }

    /// <summary>
    /// Holds the unsubscription for the previous token's RefreshWithLoginEvent, so only the latest
    /// token's expiry can force a logout.
    /// </summary>
    private IDisposable? _prevTokenHandlerObservable;
    private void ObserveSecurityToken(DalmeTixToken? token)
    {
        // Detaching first means a null token or a replacement token leaves no handler on the old
        // token.
        _prevTokenHandlerObservable?.Dispose();
        _prevTokenHandlerObservable = null;

        if (token != null)
        {
            token.RefreshWithLoginEvent += OnRefreshWithLoginEvent;
            _prevTokenHandlerObservable = Disposable.Create(() => token.RefreshWithLoginEvent -= OnRefreshWithLoginEvent);

            // Reloads the flags synchronously and then re-derives UseLegacyForOrders from them.
            RefreshFeatureFlags(token);
            // The user's OMS roles (e.g. a required order confirmation) are read again for the token.
            _ = RolesAndPseudoManager.Fetch();
        }
    }

    /// <summary>
    /// Raised by the token when it can no longer refresh. A live or starting data-server connection
    /// is dropped before OnLoginRequired fires, and OnLoginRequired fires even when nothing was
    /// connected.
    /// </summary>
    private void OnRefreshWithLoginEvent(object? sender, EventArgs args)
    {
        Logging.Log("SubscriptionManager"
                , "OnRefreshWithLoginEvent"
                , "Token has expired.  User needs to log in again.");

        if (ConnectingOrConnected)
        {
            Logging.Log("SubscriptionManager"
                    , "OnRefreshWithLoginEvent"
                    , "Token has expired -- forcing a disconnect");
            Disconnect();
        }

        OnLoginRequired?.Invoke(this, EventArgs.Empty);
    }

    #endregion

    /// <summary>
    /// MinValue and false when no quotes client is set.
    /// </summary>
    public DateTime UtcConnectTime => StandardQuotes?.UtcConnectTime ?? DateTime.MinValue;
    public bool UserLoggedIn => StandardQuotes?.UserLoggedIn ?? false;
    private bool SignalRLoggedIn { get; set; }

    public PortfolioManager PortfolioManager { get; }
    public IMultiLegDefinitionProvider MultiLegDefinitionProvider { get; }
    public ISecurityTokenProvider SecurityTokenProvider { get; }
    public IExchangeProvider ExchangeProvider { get; }
    public IDateTimeProvider DateTimeProvider { get; }
    public IHiLoDispatcher HiLoDispatcher { get; }
    public IFeatureFlagProvider FeatureFlagProvider { get; }
    public DataQualityOpenPositionService DataQualityOpenPositionService { get; set; } // even though there is no reason this couldn't be readonly, we need to update it in tests
    public IRouteFeatureProvider RouteFeatureProvider { get; }

    /// <summary>The names of the account's routes as the route feature provider holds them (SMART first).</summary>
    public List<string> AllRoutes => RouteFeatureProvider.AllRouteFeatures.Select(route => route.RouteName).ToList();

    /// <summary>
    /// The account's routes in the string form the Level II helpers read: one entry per route and
    /// security type it serves.
    /// </summary>
    public List<Types.RouteFeature> AllRouteFeatures => RouteFeatureProvider.AllRouteFeatures
        .SelectMany(route => route.SecurityTypes.Select(securityType => new Types.RouteFeature(route, securityType)))
        .ToList();
    public INewsApi NewsApi { get; }
    public ISymbolStatsApi SymbolStatsApi { get; }
    public RolesAndPseudoManager RolesAndPseudoManager { get; }
    public BranchesInfoManager BranchesInfoManager { get; }
    public MarketDataProvider MarketDataProvider { get; }
    public LocateDispatcher LocateDispatcher { get; }
    public TopListDispatcher TopListDispatcher { get; }
    public OrderManager OrderManager { get; }
    public OrderDispatcher OrderDispatcher { get; }
    public FundamentalsRestService FundamentalsRestService { get; }
    /// <summary>
    /// Resolved lazily by the first position fetch, so it stays null until GetPositionsForAccount
    /// has completed once.
    /// </summary>
    public IPositionDataService? PositionDataService { get; private set; }
    /// <summary>
    /// Resolved lazily by the first order fetch that returns a list.
    /// </summary>
    public IOrderDataService? OrderDataService { get; private set; }
    public AccountApi? AccountApi { get; set; }

    [Obsolete("Use account features in PortfolioManager")]
    public string CurrentAccount => PortfolioManager.CurrentAccount?.Account ?? string.Empty;

    private DateTime NextClearOldSubsTime { get; set; } = DateTime.MinValue;

    /// <summary>
    /// _subscriptionLock wraps the Level 2 and multi-leg cleanup in OnConnected; _accountLock
    /// guards the four account maps; _symbolNotFoundLock guards the missing-symbol warning
    /// dictionary.
    /// </summary>
    private readonly object _subscriptionLock = new();
    private readonly object _accountLock = new();
    private readonly object _symbolNotFoundLock = new();

    /// <summary>
    /// The last news symbol and category subscribed. SubscribeNews falls back to it for empty
    /// arguments, and UnsubscribeNews resets it to (null, null).
    /// </summary>
    private (string?, string?) _newsSubscription = (null, null);

    #region private data holders

    #region Accounts

    /// <summary>
    /// Every account added since the last ClearAccounts, replaced in AddAccount when the same
    /// account number arrives again.
    /// </summary>
    private readonly HashSet<Account> _accounts = [];
    /// <summary>
    /// Keyed by account number; holds only accounts flagged as linked. Its count drives
    /// ShowAccountNumberInTitles.
    /// </summary>
    private readonly Dictionary<string, Account> _accountsLinkedById = [];
    /// <summary>
    /// Keyed by account number, matched with the default case-sensitive string comparison.
    /// </summary>
    private readonly Dictionary<string, Account> _accountsByName = [];
    /// <summary>
    /// Keyed by internal account id; accounts with uint.MaxValue as id are never added to any map.
    /// </summary>
    private readonly Dictionary<uint, Account> _accountsById = [];

    #endregion

    #endregion data holders

    #region Observables

    /// <summary>
    /// Window length for BufferedPositionStream; positions for one account within 50 ms are
    /// delivered as one list.
    /// </summary>
    private readonly TimeSpan POSITION_BUFFER_TIME = TimeSpan.FromMilliseconds(50);
    /// <summary>
    /// The subjects are fed from whichever thread dispatches, such as the quotes reader or a REST
    /// continuation, so subscribers run on those threads.
    /// </summary>
    private readonly Subject<IPositionNormalized> _positionSubject = new();
    private readonly Subject<IOrder> _orderSubject = new();
    private readonly Subject<IOrderDetails1> _orderDetails1Subject = new();
    private readonly Subject<Headline> _headlineSubject = new();
    private readonly Subject<IBranchList> _branchListSubject = new();
    private readonly Subject<ConnectionState> _connectionStateSubject = new();
    private readonly Subject<IOrderErrorNotification> _orderErrorNotificationSubject = new();

    public IObservable<IPositionNormalized> PositionDataStream => _positionSubject;
    public IObservable<IOrder> OrderDataStream => _orderSubject;
    public IObservable<IOrderDetails1> OrderDetails1DataStream => _orderDetails1Subject;
    public IObservable<Headline> HeadlineDataStream => _headlineSubject;
    public IObservable<IBranchList> BranchListDataStream => _branchListSubject;
    public IObservable<ConnectionState> ConnectionStateDataStream => _connectionStateSubject;
    /// <summary>
    /// Wrapped with AsObservable, so callers cannot cast the stream back to the subject and push
    /// into it.
    /// </summary>
    public IObservable<IOrderErrorNotification> OrderErrorNotifications => _orderErrorNotificationSubject.AsObservable();

    /// <summary>
    /// Each read builds a new pipeline with its own timers. Positions are grouped by account and
    /// each group is cut into 50 ms windows; empty windows are dropped. Three positions for account
    /// A and one for account B inside one window come out as two lists, of three and one.
    /// </summary>
    public IObservable<IList<IPositionNormalized>> BufferedPositionStream =>
        PositionDataStream
            .GroupBy(p => p.Account)
            .SelectMany(group => group.Buffer(POSITION_BUFFER_TIME))
            .Where(buffer => buffer.Any());

    /// <summary>
    /// The id is prefix, upper-cased user, "-", build number, ".", local time as MMddhhmmss, ".",
    /// seed. A desktop SignalR order by "trader1" gives
    /// "dkTRADER1-&lt;build&gt;.&lt;time&gt;.&lt;seed&gt;". The hh is a 12-hour clock, so 02:00 and
    /// 14:00 give the same digits. Back office uses "RISKMGR." plus the static trader id instead of
    /// the user name.
    /// </summary>
    public string GetNewUserOrderId(OrderMethod method, bool overrideRiskCheck = false)
    {
        string userName = !IsBackOffice ? _userName ?? String.Empty : $"RISKMGR.{_traderId}";

        return $"{this.GetOrderIdPrecursor(method)}{userName.ToUpper()}-{ApplicationVersion.Build}.{DateTime.Now:MMddhhmmss}.{OrderIdSeed}";
    }

    /// <summary>
    /// Android, iOS and the iPhone simulator count as mobile and get "mk" for SignalR or "m"
    /// otherwise. Any other runtime gets "r" for back office or the desktop code for the order
    /// method.
    /// </summary>
    private string GetOrderIdPrecursor(OrderMethod method)
    {
        RuntimeType rt = ApplicationVersion.RuntimeType;

        if (rt != RuntimeType.AndroidMobile && rt != RuntimeType.IOSMobile && rt != RuntimeType.iPhoneSimulatorMobile)
        {
            if (IsBackOffice)
            {
                return "r"; // back office site created orders
            }

            return GetDesktopOrderIdPrecursor(method);
        }

        if (method == OrderMethod.SignalR)
            return "mk";

        return "m";
    }

    private string GetDesktopOrderIdPrecursor(OrderMethod method)
    {
        switch(method)
        {
            case OrderMethod.API: return "l"; // legacy DC based orders
            case OrderMethod.REST: return "dr"; // desktop app using REST APIs
            case OrderMethod.SignalR: return "dk";  // desktop app using SignalR
            default: return "d";
        }
    }

    /// <summary>
    /// Quotes, trades, currents and limits each get a label and are counted at level 1; any other
    /// message kind is ignored.
    /// </summary>
    private void AddLevel1SymbolCodeNotFoundWarning(IBaseMessage? message)
    {
        if (message == null) return;
        var typeName = message switch
        {
            IQuote => "Quote",
            ITrade => "Trade",
            ILiveCurrent => "Current",
            ISymbolLimits => "Limits",
            _ => String.Empty
        };
        if (!String.IsNullOrEmpty(typeName))
            AddSymbolCodeNotFoundWarning(typeName, message.SymbolCode, 1);
    }
    /// <summary>
    /// Counts messages dropped because their symbol code has no subscription. Only the dictionary
    /// lookup is locked. Level 1 and 2 have their own counters, and every other level shares the
    /// third. For example, the seventh level 1 miss on one code makes the count 7, which is above
    /// 5, so nothing is logged.
    /// </summary>
    public void AddSymbolCodeNotFoundWarning(string messageType, uint symbolCode, uint level)
    {
        try
        {
            SymbolNotFound symbolNotFound;
            lock (_symbolNotFoundLock)
            {
                if (!_symbolNotFoundWarnings.TryGetValue(symbolCode, out symbolNotFound))
                {
                    symbolNotFound = new SymbolNotFound(symbolCode);
                    _symbolNotFoundWarnings.Add(symbolCode, symbolNotFound);
                }
            }
            uint count;
            switch (level)
            {
                case 1:
                    symbolNotFound.MessageCountL1++;
                    count = symbolNotFound.MessageCountL1;
                    break;
                case 2:
                    symbolNotFound.MessageCountL2++;
                    count = symbolNotFound.MessageCountL2;
                    break;
                default:
                    symbolNotFound.MessageCountOthers++;
                    count = symbolNotFound.MessageCountOthers;
                    break;
            }
            if (count <= MaxSymbolNotFoundReports)
                Logging.Log("Subs"
                    , "SymCodeNotPresent"
                    , $"MsgType:[{messageType}] on [{symbolCode}] {count}x not processed by subscription, stops at {MaxSymbolNotFoundReports} report per symbol");
        }
        catch { }
    }

    #endregion

    #region Accounts Processing

    /// <summary>
    /// <para>
    /// Linked accounts are accounts which are linked to each other to appear like one account in a
    /// desktop application.  so if a user has 2 logons, we would receive two account messages
    /// which correspond to the logon if the accounts are not linked.  However, if they are linked
    /// they are linked via this (the accounting feature of the desktop app ) and will appear as a single grid in the
    /// desktop app.
    /// </para>
    /// </summary>
    /// <param name="accountName">name of the account.</param>
    /// <returns>the account</returns>
    public Account? AccountByName(string accountName)
    {
        // Returns null when no account with that exact number has been added since the last
        // ClearAccounts.
        lock (_accountLock)
        {
            _accountsByName.TryGetValue(accountName, out Account? a);
            return a;
        }
    }

    /// <summary>
    /// Returns null for an unknown id; ids equal to uint.MaxValue are never stored.
    /// </summary>
    public Account? AccountById(uint accountId)
    {
        lock (_accountLock)
        {
            _accountsById.TryGetValue(accountId, out Account? a);
            return a;
        }
    }

    /// <summary>
    /// Returns a list of all accounts sent to us by the server.
    /// </summary>
    /// <value>All accounts.</value>
    public List<Account> AllAccounts
    {
        get
        {
            lock (_accountLock)
            {
                // Returns a copy taken under the lock, so callers can enumerate it while
                // AddAccount or ClearAccounts change the set.
                return _accounts.ToList();
            }
        }
    }

    public List<Account> AllAccountsLinked
    {
        get
        {
            lock (_accountLock)
            {
                return _accountsLinkedById.Values.ToList();
            }
        }
    }

    public int AllActualAccountsCount
    {
        get { return _accounts.Count;}
    }

    public int AllLinkedAccountsCount
    {
        get { return _accountsLinkedById.Count;}
    }

    public bool ShowAccountNumberInTitles
    {
        /*
        * If there are more than one accounts, we'd show all the information in the grid, else not
        */
        get { return _accountsLinkedById.Count > 1;}
    }

    /// <summary>
    /// These pass through to BranchesInfoManager, which OnMessage fills for back office after logon
    /// and OnReconnected clears.
    /// </summary>
    public List<BranchInfo> AllBranchesInfo => this.BranchesInfoManager.AllBranchesInfo;
    public Dictionary<string, FirmInfo> FirmInfoByFirm => this.BranchesInfoManager.FirmInfoByFirm;
    public Dictionary<string, BranchInfo> BranchInfoByBranch => this.BranchesInfoManager.BranchInfoByBranch;
    public Dictionary<long, BranchInfo> BranchInfoByBranchId => this.BranchesInfoManager.BranchInfoByBranchId;

    #endregion Accounts Processing

    #region Data Bandwidth related
    /// <summary>
    /// Set from outside; SetServerTimeAndBufferPct treats AvailableBytes and BufferPct both being
    /// zero as no backlog.
    /// </summary>
    public int AvailableBytes { get; set; }

    /// <summary>
    /// Last queued byte count reported with a server time; reset to zero by
    /// ResetServerTimeAndBufferPct.
    /// </summary>
    public uint QueuedBytes { get; private set; }

    public double BufferPct { get; private set; }
    #endregion  Data Bandwidth related

    #region Data Subscription

    private Thread? ManageSubscriptionThread { get; }

    /// <summary>
    /// UTC moment of the last server update taken as fresh; MinValue means none yet, and
    /// EstimatedDataDelay then reports zero.
    /// </summary>
    public DateTime ReferenceTime { get; set; } = DateTime.MinValue;
    private bool _useV3Subscriptions = true;

    /// <summary>
    /// Mirrored into MarketDataProvider so both use the same subscription mode; an unchanged value
    /// is ignored.
    /// </summary>
    public bool UseV3Subscriptions
    {
        get => _useV3Subscriptions;
        set
        {
            if (_useV3Subscriptions == value)
                return;
            _useV3Subscriptions = value;
            MarketDataProvider.UseV3Subscriptions = value;
        }
    }

    public bool PrintSymbols { get; set; }

    public SRAccountsManager? SignalRAccountsManager { get; set; }
    public SRNewsManager? SignalRNewsManager { get; set; }

    /// <summary>
    /// Only a concrete SubscribedBarUpdate whose symbol code maps to Level1Data is applied;
    /// anything else is dropped without a log. A granularity of 5, for example, is a five-minute
    /// bar.
    /// </summary>
    public void ProcessSubscribedBarUpdate(ISubscribedBarUpdate subscribedBarUpdate)
    {
        // The bar's start comes in seconds since 1970 (UTC), its length (granularity) in minutes.
        if (subscribedBarUpdate is MktDataProtocol.SubscribedBarUpdate bar && MarketDataProvider.GetLevel1Data(bar.symc) is Level1Data level1Data)
        {
            level1Data.ProcessBarUpdate(DateTimeOffset.FromUnixTimeSeconds(bar.unixtime).UtcDateTime, bar.granularity, bar.Open, bar.High, bar.Low, bar.Close, bar.Volume);
        }
    }

    /// <summary>
    /// While halts are loading, a halt with an empty symbol and status "Loading-Complete" marks the
    /// end of the initial batch and is neither stored nor raised. Every other halt, including such
    /// a marker after loading ends, is stored and raised.
    /// </summary>
    public void ProcessSymbolHalt(ISymbolHalt symbolHalt)
    {
        if(this.LoadingHalts == true && symbolHalt.Symbol.Value == "" && symbolHalt.HaltStatus.Value == "Loading-Complete")
        {
            this.LoadingHalts = false;
        }
        else
        {
            // The protocol reuses one message object per type, so a copy is kept.
            symbolHalt = ((MktDataProtocol.SymbolHalt)symbolHalt).Clone();
            // Keys count up from 1 in arrival order after each clear in OnReconnected, so the
            // dictionary holds a numbered history rather than one entry per symbol.
            this.AllSymbolHalts.TryAdd(this.AllSymbolHalts.Count+1, symbolHalt);
            OnSymbolHalt?.Invoke(this, symbolHalt);
        }
    }

    /// <summary>
    /// Cleared in OnReconnected before halts are requested again.
    /// </summary>
    public ConcurrentDictionary<int, ISymbolHalt> AllSymbolHalts = new ConcurrentDictionary<int, ISymbolHalt>();
    /// <summary>
    /// Set by EnableReceivingHaltsForAllSymbolsICanSubscribeTo and cleared by the completion marker
    /// in ProcessSymbolHalt.
    /// </summary>
    public bool LoadingHalts = false;

    /// <summary>
    /// Symbol fields are written into that symbol's level 1 data; global and user-specific fields
    /// go into this class's dictionaries. Fields of unknown type are skipped, and other dimension
    /// types are ignored. An exception is logged and ends the batch, so fields after the failing
    /// one are lost.
    /// </summary>
    public void ProcessSupplementalNumericFields(SupplementalFieldDimensionType dimensionType, uint dimensionKey, string Symbol, uint FeedSymbolId, SupplementalNumericFld[] fields)
    {
        try
        {
            if (dimensionType == SupplementalFieldDimensionType.SupplementalFieldDimensionType_Symbol)
            {
                var level1Ex = MarketDataProvider.GetLevel1Data(Symbol, true);
                // An unknown symbol drops the whole batch after one warning.
                if (level1Ex == null)
                {
                    Logging.LogWarn("SubscriptionManager", "ProcessSupplementalNumericFields", "SupplementalNumeric Field received for unknown symbol " + Symbol);
                    return;
                }

                // go through supplemental data fields and make them available against symbol
                for (var i = 0; i < fields.Length; ++i)
                {
                    var supFld = fields[i];
                    if (supFld.FieldType != SupplementalNumericFieldType.SupplementalNumericFieldType_Unknown)
                    {
                        level1Ex.UpdateSupplementalNumericFieldValue(supFld.FieldType, supFld.Value);
                        OnSymbolSupplementalNumericField?.Invoke(level1Ex, supFld);
                    }
                }
            }
            else if (dimensionType == SupplementalFieldDimensionType.SupplementalFieldDimensionType_Global)
            {
                for (var i = 0; i < fields.Length; ++i)
                {
                    var supFld = fields[i];
                    if (supFld.FieldType != SupplementalNumericFieldType.SupplementalNumericFieldType_Unknown)
                    {
                        if (!this.GlobalSupplementalNumericFlds.TryGetValue(supFld.FieldType, out var existingVal))
                        {
                            existingVal = new SupplementalNumericFld();
                            existingVal.FieldType = supFld.FieldType;
                            this.GlobalSupplementalNumericFlds.TryAdd(supFld.FieldType, existingVal);
                        }
                        // The stored object is updated in place, while listeners receive the
                        // incoming field rather than the stored one.
                        existingVal.Value = supFld.Value;

                        // Should we switch quotes to "No-Throttle" legacy protocol mode?
                        if (supFld.FieldType == SupplementalNumericFieldType.SupplementalNumericFieldType_Six6SecondZPDisconnectMSec)
                        {
                            // Written to a static on QuotesProtocol, so it applies to every quotes
                            // connection in the process, not just this manager's.
                            QuotesProtocol.Six6SecondZPDisconnectMSec = Convert.ToInt32(supFld.Value);
                        }

                        OnGlobalSupplementalNumericField?.Invoke(dimensionType, dimensionKey, supFld);
                    }
                }
            }
            else if (dimensionType == SupplementalFieldDimensionType.SupplementalFieldDimensionType_UserSpecific)
            {
                for (var i = 0; i < fields.Length; ++i)
                {
                    var supFld = fields[i];
                    if (supFld.FieldType != SupplementalNumericFieldType.SupplementalNumericFieldType_Unknown)
                    {
                        if (!this.UserSpecificSupplementalNumericFlds.TryGetValue(supFld.FieldType, out var existingVal))
                        {
                            existingVal = new SupplementalNumericFld();
                            existingVal.FieldType = supFld.FieldType;
                            this.UserSpecificSupplementalNumericFlds.TryAdd(supFld.FieldType, existingVal);
                        }
                        existingVal.Value = supFld.Value;
                        OnUserSpecificSupplementalNumericField?.Invoke(dimensionType, dimensionKey, supFld);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
        }
    }

    /// <summary>
    /// Mirrors the numeric handler: symbol values go to level 1 data, global and user-specific ones
    /// into this class's dictionaries, unknown types are skipped, and one exception ends the batch.
    /// </summary>
    public void ProcessSupplementalStringFields(SupplementalFieldDimensionType dimensionType, uint dimensionKey, string Symbol, uint FeedSymbolId, SupplementalStringFld[] fields)
    {
        try
        {
            if (dimensionType == SupplementalFieldDimensionType.SupplementalFieldDimensionType_Symbol)
            {
                var level1Ex = MarketDataProvider.GetLevel1Data(Symbol, true);
                if (level1Ex == null)
                {
                    Logging.LogWarn("SubscriptionManager", "ProcessSupplementalStringFields", "SupplementalString Field received for unknown symbol " + Symbol);
                    return;
                }

                // go through supplemental data fields and make them available against symbol
                for (var i = 0; i < fields.Length; ++i)
                {
                    SupplementalStringFld supFld = fields[i];
                    if (supFld.FieldType != SupplementalStringFieldType.SupplementalStringFieldType_Unknown)
                    {
                        level1Ex.UpdateSupplementalStringFieldValue(supFld.FieldType, supFld.ValueStr.Value);
                        OnSymbolSupplementalStringField?.Invoke(level1Ex, supFld);
                    }
                }
            }
            else if (dimensionType == SupplementalFieldDimensionType.SupplementalFieldDimensionType_Global)
            {
                for (var i = 0; i < fields.Length; ++i)
                {
                    var supFld = fields[i];
                    if (supFld.FieldType != SupplementalStringFieldType.SupplementalStringFieldType_Unknown)
                    {
                        if (!this.GlobalSupplementalStringFlds.TryGetValue(supFld.FieldType, out var existingVal))
                        {
                            existingVal = new SupplementalStringFld();
                            existingVal.FieldType = supFld.FieldType;
                            this.GlobalSupplementalStringFlds.TryAdd(supFld.FieldType, existingVal);
                        }
                        // Copies the text into the stored field's own ValueStr rather than
                        // replacing the object, so references to the stored field stay valid.
                        existingVal.ValueStr.Value = supFld.ValueStr.Value;
                        OnGlobalSupplementalStringField?.Invoke(dimensionType, dimensionKey, supFld);
                    }
                }
            }
            else if (dimensionType == SupplementalFieldDimensionType.SupplementalFieldDimensionType_UserSpecific)
            {
                for (var i = 0; i < fields.Length; ++i)
                {
                    var supFld = fields[i];
                    if (supFld.FieldType != SupplementalStringFieldType.SupplementalStringFieldType_Unknown)
                    {
                        if (!this.UserSpecificSupplementalStringFlds.TryGetValue(supFld.FieldType, out var existingVal))
                        {
                            existingVal = new SupplementalStringFld();
                            existingVal.FieldType = supFld.FieldType;
                            this.UserSpecificSupplementalStringFlds.TryAdd(supFld.FieldType, existingVal);
                        }
                        existingVal.ValueStr.Value = supFld.ValueStr.Value;
                        OnUserSpecificSupplementalStringField?.Invoke(dimensionType, dimensionKey, supFld);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
        }
    }
    
    /// <summary>
    /// Wrapped so an exception from a listener is logged instead of reaching the message loop.
    /// </summary>
    public void ProcessClockTimes(DateTime feedTime, DateTime nanexTimeUTC, DateTime proxyTimeUTC, DateTime dataServerTimeUTC, int feed, int mode, int port)
    {
        try
        {
            OnClockTimes?.Invoke(feedTime, nanexTimeUTC, proxyTimeUTC, dataServerTimeUTC, feed, mode, port);
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
        }
    }
    #endregion Data Subscription

    #region Account Managing

    /// <summary>
    /// Started without awaiting from the logon Symbol message. It clears account, Level 2,
    /// multi-leg and fundamentals state; starts the news hub; in non-legacy mode creates the
    /// accounts hub and loads accounts; then marks the state and raises ConnectedEvent. Connecting
    /// is cleared last, so it stays true until accounts are loaded.
    /// </summary>
    public async Task OnConnected()
    {
        // Clear data structures this is successful logon to the server.
        ClearAccounts();
        lock (_subscriptionLock)
        {
            MarketDataProvider.CleanupLevel2();
            MultiLegDefinitionProvider.Clear();
        }
        FundamentalsRestService.ClearData();

        // The news hub connects in the background; nothing below needs it.
        _ = this.ConnectNewsSignalR();

        if (!UseLegacyForOrders)
        {
            // Awaited so SignalRAccountsManager is assigned before SubscribeToAccountUpdates uses
            // it.
            await this.CreateSRAccountsManager().ConfigureAwait(false);
            var maybeAccounts = await GetAccounts().ConfigureAwait(false);
            await this.SubscribeToAccountUpdates(maybeAccounts).ConfigureAwait(false);
        }

        // Calling with an empty message replaces the "Successfully logged on" text set just before
        // OnConnected started.
        SetConnectionState("");

        this.ConnectedEvent?.Invoke(this, EventArgs.Empty);
        this.Connecting = false;
    }

    /// <summary>
    /// Loads every account over REST and makes one current: the last used account if it is in the
    /// list, otherwise the first. With accounts [A, B, C] and last used B, C is marked Close, B is
    /// chosen, and B's routes, positions, orders and buying power load before B becomes current and
    /// AccountFound fires. Returns the chosen number, or null when there are none.
    /// </summary>
    public async Task<string?> GetAccounts()
    {
        using var _ = EntryExitHelper.LogEntryExitAutoWithMessage("GetAccounts", null, "GetAccounts");

        string? accountNumber = null;

        this.DataQualityOpenPositionService.Reset();

        var accounts = await AccountApi!.Accounts();

        // More than one account: the last gets Close. One account: it gets Current. Zero leaves
        // the list untouched.
        if (accounts?.Count > 1)
        {
            accounts.Last().Timing = TimingEnum.Close; // this is required for various features, not sure why
        }

        if (accounts?.Count == 1)
        {
            accounts[0].Timing = TimingEnum.Current; // this is required for various features, not sure why
        }

        foreach (var account in accounts)
        {
            ProcessAccount(account); // no itemSequence set, same as "new"
        }

        if (accounts.Count > 0)
        {
            // pick the most recently used account from the list
            string lastValidAccount = PortfolioManager.LastUsedAccountName;
            var account = accounts.FirstOrDefault(acc => acc.AccountNumber == lastValidAccount)
                ?? accounts[0];

            // account is a POCO, but its also IAccount
            accountNumber = account.AccountNumber;
            // The account object is sent as the legacy account message before its data is loaded.
            SendOldProtocolEvent(OnAccountMessage, account);

            await this.RouteFeatureProvider.GetRoutesForAccount(accountNumber);

            await GetPositionsForAccount(accountNumber);

            await GetOrdersForAccount(accountNumber);

            ProcessBuyingPower(account);

            // account is a POCO, but its also IAccountInfo
            SendOldProtocolEvent(OnBuyingPowerMessage, account);

            // The current account changes only after its routes, positions, orders and buying
            // power have been loaded.
            PortfolioManager.ChangeCurrentAccount(accountNumber);

            AccountFound?.Invoke(this, EventArgs.Empty);
        }
        else
        {
            NoAccountsFound?.Invoke(this, EventArgs.Empty);
        }

        return accountNumber;
    }

    /// <summary>
    /// Null or empty does nothing. Otherwise it asks the accounts hub, once connected, to stream
    /// updates for this account. Failures are logged, not thrown, so OnConnected continues.
    /// </summary>
    private async Task SubscribeToAccountUpdates(string? account)
    {
        try
        {
            if (!string.IsNullOrEmpty(account))
            {
                await SignalRAccountsManager!.FireWhenConnected(c => c.SendAsync("ChangeSubscribedAccount", account),
                    callingMethodName: nameof(SubscribeToAccountUpdates));
            }   
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
        }
    }

    /// <summary>
    /// Runs on the thread pool: builds the new manager, disposes the old one given by the caller,
    /// publishes the new one through assign and awaits its Connect. The old reference is taken when
    /// CreateManager is called. Errors inside are logged and the returned task still completes. The
    /// outer catch only covers Task.Run itself failing to start.
    /// </summary>
    private Task CreateManager<T>(T? current, Func<T> create, Action<T> assign, [CallerMemberName] string caller = "") where T : SRManagerBase
    {
        try
        {
            return Task.Run(async () =>
            {
                // CallerMemberName supplies the wrapper's name, such as ConnectNewsSignalR, for
                // this log line.
                Logging.LogInfo(nameof(SubscriptionManager), nameof(CreateManager), caller);
                try
                {
                    T? old = current; // grab the prev so we can kill it in a sec
                    T newManager = create();
                    old?.Dispose(); // clear up the old one
                    assign(newManager);
                    await newManager.Connect();
                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                }
            });
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// The news hub is the news base URL plus "/newsHub"; hub logging follows the SignalRLogging
    /// flag at creation time.
    /// </summary>
    private Task ConnectNewsSignalR()
    {
        return CreateManager(SignalRNewsManager
                           , () => new SRNewsManager(this
                                                   , ApiUrls.NewsUrl + "/newsHub"
                                                   , FeatureFlagProvider.IsEnabled(FeatureFlagOption.SignalRLogging))
                           , (_) => SignalRNewsManager = _);
    }

    /// <summary>
    /// Same pattern as the news hub, against the accounts base URL plus "/accountsHub", with
    /// PortfolioManager passed in.
    /// </summary>
    private Task CreateSRAccountsManager()
    {
        return CreateManager(SignalRAccountsManager
                           , () => new SRAccountsManager(this
                                                       , PortfolioManager
                                                       , ApiUrls.AccountsUrl + "/accountsHub"
                                                       , FeatureFlagProvider.IsEnabled(FeatureFlagOption.SignalRLogging))
                           , (_) => SignalRAccountsManager = _);
    }

    /// <summary>
    /// Does nothing when the account API returns null for the account. Otherwise it moves the hub
    /// subscription first; a hub failure is logged and loading goes on. It then loads routes,
    /// account and buying power, positions and orders before making the account current.
    /// </summary>
    public async Task RequestChangeAccount(string account)
    {
        using var _ = EntryExitHelper.LogEntryExitAutoWithMessage($"RequestChangeAccount:{account}", null, "RequestChangeAccount");
        var returnedAccount = await this.AccountApi!.Account(account);
        if (returnedAccount != null)
        {
            // unsubscribe from old account and subscribe to new account updates
            try
            {
                await SignalRAccountsManager!.FireWhenConnected(c =>
                               c.SendAsync("ChangeSubscribedAccount", account),
                            callingMethodName: nameof(RequestChangeAccount));
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }

            await this.RouteFeatureProvider.GetRoutesForAccount(account);

            // this is because for this event the account data is in a different structure
            ProcessAccount(returnedAccount);
            ProcessBuyingPower(returnedAccount);
            SendOldProtocolEvent(OnBuyingPowerMessage, returnedAccount);

            await GetPositionsForAccount(account);
            await GetOrdersForAccount(account);

            PortfolioManager.ChangeCurrentAccount(account);
        }
    }

    /// <summary>
    /// Both requests are started before either is awaited, so they run in parallel. Virtual
    /// positions, when enabled, are resolved and dispatched first, then the legacy ones. Both lists
    /// then seed PositionDataService, the virtual list being null when the mode is off. Any failure
    /// is logged and leaves PositionDataService as it was.
    /// </summary>
    private async Task GetPositionsForAccount(string account)
    {
        IReadOnlyList<IPositionNormalized>? normalizedDecoratedPositions = null;
        try
        {
            Task<IReadOnlyList<IPositionNormalized>>? normalizedPositionsTask = null;

            if (UseVirtualPositions)
            {
                normalizedPositionsTask = AccountApi!.PositionsVirtual(account);
            }

            Task<IReadOnlyList<IPosition>> positionsTask = AccountApi!.Positions(account);

            if (UseVirtualPositions)
            {
                IReadOnlyList<IPositionNormalized> normalizedPositions = await normalizedPositionsTask!;
                normalizedDecoratedPositions = (await DispatchVirtualPositions(normalizedPositions, true)).ToReadOnlyList();
            }

            // must wait for legacy call to return to set LastUsedAccountName(headless) which will result in settle date sort order
            // This can be removed once POS grid is fully V3
            IReadOnlyList<IPosition> positions = await positionsTask;
            DispatchLegacyPositions(positions, true);

            PositionDataService ??= this.Service<IPositionDataService>();
            PositionDataService.InitializePositions(positions, normalizedDecoratedPositions);
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
        }

    }

    /// <summary>
    /// A null list returns early without touching OrderDataService. Each order has its times
    /// converted, is marked as part of the initial dump, gets LegIndex -1 if it has legs, and is
    /// dispatched as the same object before the whole list seeds OrderDataService.
    /// </summary>
    private async Task GetOrdersForAccount(string account)
    {
        try
        {
            var orders = await AccountApi!.Orders(account);

            if (orders == null) return;

            foreach (Order order in orders)
            {
                order.StartTime = ConvertToESTByOS(order.StartTime);
                order.LastUpdated = ConvertToESTByOS(order.LastUpdated);
                order.FromInitialDump = true;

                if (order.LegCount > 0)
                    order.LegIndex = -1;

                DispatchOrder(order, false);
            }

            OrderDataService ??= this.Service<IOrderDataService>();
            OrderDataService.InitializeOrders(orders);
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
        }
    }

    /// <summary>
    /// Delegates to the multi-leg provider, which OnConnected clears on each logon.
    /// </summary>
    public async Task<MlegDefinitionOSI?> GetMultiLegDefinition(long mlegId)
    {
        return await this.MultiLegDefinitionProvider.Resolve(mlegId);
    }

    /// <summary>
    /// Creates a new portal API client per call and authenticates it with the current JWT.
    /// </summary>
    public async Task<ContactInfo?> GetContactInfo()
    {
        var api = new RestApis.PortalData.PortalDataApi();
        return await api.GetContactInfo(this.SecurityTokenProvider.Jwt);
    }

    /// <summary>
    /// Requires a quotes client; sends the per-symbol trade throttling setting straight to it.
    /// </summary>
    public void DoNotThrottleTradesOnSymbol(string symbol, bool doNotThrottleTrades)
    {
        StandardQuotes!.SendUpdDoNotThrottleTrades(symbol, doNotThrottleTrades);
    }

    /// <summary>
    /// Time since the last fresh server update; ReferenceTime 1.5 s ago gives 00:00:01.5, and no
    /// update yet gives zero.
    /// </summary>
    public TimeSpan EstimatedDataDelay
    {
        get
        {
            if (ReferenceTime == DateTime.MinValue)
            {
                return TimeSpan.Zero;
            }
            return DateTime.UtcNow.Subtract(ReferenceTime);
        }
    }

    /// <summary>
    /// Age of the last quote in market time. With the market clock at 14:30:07 and the last quote
    /// at 14:30:05, the result is two seconds; before any quote it is zero.
    /// </summary>
    public TimeSpan EstimatedDataDelay2
    {
        get
        {
            if (LastQuoteTime == DateTime.MinValue)
            {
                return TimeSpan.Zero;
            }
            // LastQuoteTime is in market time, so it is compared against the market's now.
            return TimeZoneInfo.ConvertTime(DateTime.UtcNow, TimeZoneInfo.Utc, DateTimeProvider.Timezone).Subtract(LastQuoteTime);
        }
    }

    /// <summary>
    /// Set from each quote in OnMessage as today's market date plus the quote's time of day.
    /// </summary>
    private DateTime LastQuoteTime;

    /// <summary>
    /// ServerTime is static on the base class, so this reset affects every reader of it.
    /// </summary>
    public void ResetServerTimeAndBufferPct()
    {
        ReferenceTime = DateTime.MinValue;
        ServerTime = DateTime.MinValue;
        QueuedBytes = 0;
        BufferPct = 0;
    }

    /// <summary>
    /// ReferenceTime moves forward when the server reports throttle metrics, or otherwise when
    /// BufferPct and AvailableBytes are both zero. With metrics off and BufferPct 0.3,
    /// ReferenceTime stays put and EstimatedDataDelay keeps growing until the backlog clears.
    /// </summary>
    public void SetServerTimeAndBufferPct(DateTime serverTime, uint queuedBytes, double bufferPct)
    {
        ServerTime = serverTime;
        QueuedBytes = queuedBytes;
        BufferPct = bufferPct;

        if (QuotesProtocol.ReportThrottleMetrics)
        {
            ReferenceTime = DateTime.UtcNow;
        }
        else if (BufferPct == 0 && AvailableBytes == 0)
        {
            ReferenceTime = DateTime.UtcNow;
        }
    }

    /// <summary>
    /// Clears the four maps and PortfolioManager's accounts inside one lock, so no reader sees this
    /// class and the portfolio disagree halfway through.
    /// </summary>
    private void ClearAccounts()
    {
        lock (_accountLock)
        {
            _accounts.Clear();
            _accountsLinkedById.Clear();
            _accountsByName.Clear();
            _accountsById.Clear();

            PortfolioManager.ClearAccounts();
        }

        Logging.Log(
            "Portfolio Account Cleared"
            , string.Empty
            , string.Empty);
    }

    /// <summary>
    /// Replaces any earlier entry for the same account number. The removal must come before the
    /// linked-map Add, because Dictionary.Add throws on a duplicate key. AccountByName takes
    /// _accountLock again inside, which works because Monitor locks are re-entrant. For example, an
    /// account first stored as linked stays linked when a later message for it says not linked.
    /// </summary>
    private void AddAccount(string account, uint internalAccountId, uint branchId, uint traderId, bool linkedAccount)
    {
        try
        {
            lock (_accountLock)
            {
                // silently ignore internalAccounts which are max unuint
                if (internalAccountId == uint.MaxValue) return;

                // this looks rather bizarre, but is the way it is because that's what the legacy code looks like
                // and we don't yet understand some of these semantics that are sent from the back end.
                // try to avoid changing it.  The account message is in the JS insider code.
                // during GetAccounts() there is another way this could happen which should also be considered here
                if (!linkedAccount && _accountsLinkedById.ContainsKey(account))
                    linkedAccount = true;
                var newAccount = new Account(account, internalAccountId, branchId, traderId, linkedAccount);

                // Remove and re-add if the object has already been added
                RemoveAccountBeforeReplacing(account);

                _accounts.Add(newAccount);
                if (newAccount.LinkedAccount)
                {
                    _accountsLinkedById.Add(account, newAccount);
                }
                // The indexer overwrites the name entry, so this map needs no removal beforehand.
                _accountsByName[newAccount.AccountNumber] = newAccount;
                if (newAccount.InternalAccountId != uint.MaxValue)
                {
                    _accountsById[newAccount.InternalAccountId] = newAccount;
                }
            }
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
        }
    }

    /// <summary>
    /// A Delete is passed only to PortfolioManager; the local maps keep the account until the next
    /// ClearAccounts.
    /// </summary>
    private void ProcessAccount(IAccount account, ItemSequence itemSequence = ItemSequence.New)
    {
        if (itemSequence != ItemSequence.Delete)
        {
            AddAccount(account.AccountNumber, account.InternalAccountId, account.BranchId, account.TraderId, account.LinkedAccount);
        }
        PortfolioManager.ProcessAccount(account, itemSequence);
    }

    /// <summary>
    /// Same add-or-replace rule as ProcessAccount, before the buying power is passed on.
    /// </summary>
    private void ProcessBuyingPower(IAccount account, ItemSequence itemSequence = ItemSequence.New)
    {
        if (itemSequence != ItemSequence.Delete)
        {
            AddAccount(account.AccountNumber, account.InternalAccountId, account.BranchId, account.TraderId, account.LinkedAccount);
        }
        PortfolioManager.ProcessBuyingPower(account, itemSequence);
    }

    /// <summary>
    /// Updates only PortfolioManager and the legacy event; the local account maps are not touched.
    /// </summary>
    public void ProcessBuyingPowerUpdate(IAccountInfo account, ItemSequence itemSequence = ItemSequence.New)
    {
        PortfolioManager.ProcessBuyingPowerUpdate(account, itemSequence);
        SendOldProtocolEvent(OnBuyingPowerMessage, account);
    }

    /// <summary>
    /// Awaited before OnConnected starts. It clears symbols, branches and halts, and clears
    /// accounts here only in legacy mode, since OnConnected clears them anyway. If halts had been
    /// enabled, they are requested again on the new line.
    /// </summary>
    public async Task OnReconnected()
    {
        MarketDataProvider.ClearSymbols();
        if (UseLegacyForOrders)
            ClearAccounts();
        BranchesInfoManager.Clear();

        this.AllSymbolHalts.Clear();
        // Do this AFTER the clear symbols (so it'll be actually subscribed)
        if (_sendHaltsForAllSymbolsICanSubscribeTo) EnableReceivingHaltsForAllSymbolsICanSubscribeTo();
    }

    /// <summary>
    /// Returns whether the account was in _accounts; the linked entry is removed either way, and
    /// the name and id maps are left for the caller to overwrite.
    /// </summary>
    private bool RemoveAccountBeforeReplacing(string name)
    {
        bool found = false;
        var foundAccount = AccountByName(name);

        if (foundAccount != null)
        {
            found = _accounts.Remove(foundAccount);
        }
        _accountsLinkedById.Remove(name);

        return found;
    }

    #endregion Account Managing

    #region Login / Connect Disconnect

    #region Lifecycle Fields
    /// <summary>
    /// Set when a login starts and cleared by Disconnect, at the end of OnConnected, and at the end
    /// of OnFailedConnection; PerformLogin and LoginToDataServerAsync leave it set only while the
    /// data-server line is still opening.
    /// </summary>
    public bool Connecting { get; private set; }
    /// <summary>
    /// Set through RetryOnFailedConnection, which also tells the quotes client whether to keep
    /// connecting.
    /// </summary>
    private bool _retryOnFailedConnection = true;
    #endregion

    #region Login
    /// <summary>
    /// Starts as a failure with no message; PerformLogin returns it unchanged when called with an
    /// empty user name.
    /// </summary>
    public LoginStatusInfo LastKnownLoginResult { get; set; } = new LoginStatusInfo(LoginStatus.LoginFailed, string.Empty);
    (LoginStatus loginStatus, string reLogID) ISubscriptionManager.LastKnownLoginResult => (LastKnownLoginResult.Status, LastKnownLoginResult.Message);

    /// <summary>
    /// Returns Success or Pending without doing anything if a session is already up or starting. An
    /// empty user returns the previous result, and a missing configuration returns a failure.
    /// Otherwise it clears the token, fetches a new one, and on Success connects to the data
    /// server; on MultiFactor it keeps the token for the code step. An exception becomes a failure
    /// carrying the exception text.
    /// </summary>
    public async Task<LoginStatusInfo> PerformLogin(string user, string password, string deviceId, Action<Exception>? logException = null)
    {
        Logging.Log("Debug", "SubscriptionManager", "PerformLogin entered");

        if (Connected || Connecting)
        {

            LoginStatus status = Connected ? LoginStatus.Success : LoginStatus.Pending;
            Logging.Log("Debug", "SubscriptionManager", $"{nameof(PerformLogin)} believes we are already Connected or Connecting.  Connected: {Connected} Connecting: {Connecting} returning Status: {status}");
            LastKnownLoginResult = new LoginStatusInfo(status, string.Empty);
            return LastKnownLoginResult;
        }

        if (string.IsNullOrEmpty(user))
        {
            Logging.Log("Debug", "SubscriptionManager", "Empty or Null username");
            return LastKnownLoginResult;
        }
        if (_standardConfig == null)
        {
            Logging.Log("Debug", "SubscriptionManager", "Standard Config not set");
            return new LoginStatusInfo(LoginStatus.LoginFailed, "Standard Config not set");
        }

        // Cleared before the new login, so nothing below reads the previous session's token.
        this.SecurityTokenProvider.SecurityToken = null;

        _userName = user;
        LastKnownLoginResult = new LoginStatusInfo(LoginStatus.LoginFailed, string.Empty);

        // set connecting to TRUE to indicate the login process has started
        this.Connecting = true;

        try
        {
            // The load-balancer choice is the inverse of SpecificServerRequested; the server-time
            // callback gives the login service the data server's clock when one is known.
            _loginService = new LoginService(user, password, AppName, AppVersion, deviceId, !SpecificServerRequested, logException);
            _loginService.Initialize(GetServerTime);

            LastKnownLoginResult = await _loginService.GetSecurityToken();

            Logging.Log("Debug", "SubscriptionManager", $"GetSecurityToken returned {LastKnownLoginResult.Status}");
            if (LastKnownLoginResult.Status == LoginStatus.Success)
            {
                SecurityTokenProvider.SecurityToken = _loginService.SecurityToken;
                // The customer id from the token replaces the name typed by the user.
                _userName = _loginService.SecurityToken.CustomerID;
                
                // Static, so this choice of protocol mode applies to every quotes connection in
                // the process.
                QuotesProtocol.UsesAccountsAPI = !UseLegacyForOrders;

                await Login();
            }

            if (LastKnownLoginResult.Status == LoginStatus.MultiFactor)
            {
                MfaToken = _loginService.SecurityToken!.JWTToken;
            }

            var message = LastKnownLoginResult.Status == LoginStatus.Success ? string.Empty : LastKnownLoginResult.Message;
            Logging.Log("Debug", "SubscriptionManager", $"{nameof(PerformLogin)} returning Status: {LastKnownLoginResult.Status} Message: {message}");
        }
        catch (Exception ex)
        {
            LastKnownLoginResult = new LoginStatusInfo(LoginStatus.LoginFailed, $"{ex}");
            logException?.Invoke(ex);
        }
        finally
        {
            // A success goes on to the data server, so Connecting stays set while that line is being
            // opened (until it is connected, fails or is disconnected); otherwise the login is over.
            this.Connecting = LastKnownLoginResult.Status == LoginStatus.Success && ConnectingOrConnected;
        }

        return LastKnownLoginResult;
    }

    /// <summary>
    /// Needs the login service that PerformLogin created; on Success it goes on to the data server.
    /// </summary>
    public async Task<LoginStatusInfo> SendMultiFactorCode(string code, bool rememberDevice)
    {
        if (_loginService == null) return new LoginStatusInfo(LoginStatus.LoginFailed, "Not Initialized");

        LastKnownLoginResult = await _loginService.TwoFactorAuthentication(code, rememberDevice);
        Logging.Log("Debug", "SubscriptionManager", $"SendMultiFactorCode returned {LastKnownLoginResult.Status}");

        if (LastKnownLoginResult.Status == LoginStatus.Success)
        {
            await LoginToDataServerAsync();
        }

        return LastKnownLoginResult;
    }

    /// <summary>
    /// A login confirmed with a second factor or an e-mailed code goes on to the data server. As
    /// after PerformLogin's success, Connecting stays set while the data-server line is being
    /// opened, so a line that cannot be opened ends the login as a disconnect does.
    /// </summary>
    private async Task LoginToDataServerAsync()
    {
        SecurityTokenProvider.SecurityToken = _loginService.SecurityToken;
        this.Connecting = true;
        await Login();
        this.Connecting = ConnectingOrConnected;
    }

    /// <summary>
    /// Sends the e-mailed code that confirms a new IP address; a login it completes goes on to the
    /// data server as after a second factor.
    /// </summary>
    public async Task<LoginStatusInfo> SendIpValidationCode(string code)
    {
        if (_loginService == null) return new LoginStatusInfo(LoginStatus.LoginFailed, "Not Initialized");

        LastKnownLoginResult = await _loginService.ValidateIp(code);
        Logging.Log("Debug", "SubscriptionManager", $"SendIpValidationCode returned {LastKnownLoginResult.Status}");

        if (LastKnownLoginResult.Status == LoginStatus.Success)
        {
            await LoginToDataServerAsync();
        }

        return LastKnownLoginResult;
    }

    /// <summary>
    /// Returns null on any failure, which is logged, so callers cannot tell a failed estimate from
    /// an absent one.
    /// </summary>
    public async Task<EstimatedFees?> GetEstimatedFees(IBaseOrder order, double bid, double ask)
    {
        try
        {
            return await FeesEstimatorService.EstimateFees(SecurityTokenProvider.SecurityToken, order, bid, ask);
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
            return null;
        }
    }

    /// <summary>
    /// Needs SetConnectionConfig to have run. It copies the user and encrypted JWT into the
    /// configuration, finds a server if none is set, and starts the quotes client's login.
    /// Exceptions never leave this method; callers learn of them only through logException, which
    /// OnFailedConnection relies on.
    /// </summary>
    public async Task Login(Action<Exception>? logException = null)
    {
        try
        {
            Logging.Log("Debug", "SubscriptionManager", "Login entered");
            _standardConfig!.Username = SecurityTokenProvider.SecurityToken?.CustomerID;
            _userName = _standardConfig.Username;

            // Use the modern JWT to authenticate this hunk of crap codebase
            _standardConfig.SecurityToken = SecurityTokenProvider.SecurityToken?.EncryptedJWTToken ?? string.Empty;

            if (string.IsNullOrEmpty(_standardConfig.HostName))
            {
                await RetrieveLoadBalanceServer(BaseUtils.RuntimeInfo.IsMobile ? ClientType.Mobile : ClientType.Desktop);
            }

            // With neither a host name nor an IP after the lookup, there is nowhere to connect, so
            // the user is told and the throw ends the attempt through the catch below.
            if (string.IsNullOrWhiteSpace(_standardConfig.HostName) &&
               string.IsNullOrWhiteSpace(_standardConfig.DataServerIp1))
            {
                OnConnectionStatus?.Invoke(this, "RalvoLio services are unavailable at this time. Please try again later.");
                throw new Exception("RalvoLio services are unavailable at this time. Please try again later.");
            }

            StandardQuotes?.Login(_standardConfig);
            Logging.Log("Debug", "SubscriptionManager", "Login exited");
        }
        catch (Exception ex)
        {
            logException?.Invoke(ex);
            Logging.LogException(ex);
        }
    }

    /// <summary>
    /// With the legacy flag it takes the first server in the token's list. The name "Forced" means
    /// its IP is used instead of a host name, and the port is taken either way. Otherwise it asks
    /// the discovery service. A failed lookup leaves the host empty, so Login then stops unless an
    /// IP is configured.
    /// </summary>
    private async Task RetrieveLoadBalanceServer(ClientType clientType)
    {
        if (FeatureFlagProvider.IsEnabled("UseLegacyLoadBalancer"))
        {
            var token = SecurityTokenProvider.SecurityToken;
            if (token?.AvailableServers?.Servers?.Count > 0)
            {
                if (token.AvailableServers.Servers[0].Name != "Forced") // placeholder for the future
                {
                    _standardConfig!.HostName = token.AvailableServers.Servers[0].Name;
                }
                else
                {
                    _standardConfig!.DataServerIp1 = token.AvailableServers.Servers[0].Ip;
                }

                _standardConfig!.DataServerPort1 = (ushort)token.AvailableServers.Servers[0].Port;
            }
        }
        else
        {
            var discoveryService = new DiscoveryLBService();
            discoveryService.Initialize(null, null);

            try
            {
                var (status, host) = await discoveryService.GetDataServerAsync(SecurityTokenProvider.Jwt, clientType);
                if (status == DiscoveryRequestStatus.Success)
                {
                    Logging.LogInfo(nameof(Login), nameof(RetrieveLoadBalanceServer), $"service returned server address: {host}");

                    // hostnames from DiscoveryLB service do not include the port now -- split any that have at one time
                    var hostParts = host.Split(':');
                    if (hostParts.Length > 0 && !string.IsNullOrEmpty(hostParts[0]))
                    {
                        _standardConfig!.HostName = hostParts[0];
                    }

                    if (hostParts.Length > 1 && !string.IsNullOrEmpty(hostParts[1]) && ushort.TryParse(hostParts[1], out var port))
                    {
                        _standardConfig!.DataServerPort1 = port;
                    }
                }
                else
                {
                    Logging.LogError(nameof(Login), nameof(RetrieveLoadBalanceServer), $"service returned error: {status}");
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }
    }
    #endregion

    #region Connection
    /// <summary>
    /// Both fall back to false with no quotes client, which SetConnectionState reads as
    /// disconnected.
    /// </summary>
    public bool ConnectingOrConnected => StandardQuotes?.ConnectingOrConnected ?? false;
    public bool Connected => StandardQuotes?.Connected ?? false;
    public ConnectionState ConnectionState { get; }
    /// <summary>
    /// Disconnected also stops both SignalR hubs. The impossible fourth combination is logged with
    /// the full state and thrown, and the exception reaches the caller of UpdateConnectionStatus.
    /// Every other path emits the same ConnectionState instance on the stream.
    /// </summary>
    private void SetConnectionState(string message)
    {
        /*
         * Two bool conditionals, 4 combinations.
         * 
         *    ConnectingOrConnected    Connected               Connection State      Handled
         *    ---------------------    ---------               ----------------      -------
         *
         *            false             false                   Not Connected         yes
         *            true              false                   Connecting            yes
         *            true              true                    Connected             yes
         *            false             true                    N/A (exception)       N/A (should be impossible)
         */

        if (!ConnectingOrConnected && !Connected)
        {
            this.SignalRNewsManager?.Disconnect();
            this.SignalRAccountsManager?.Disconnect();
            this.ConnectionState.Status = ConnectionStateEnum.Disconnected;
            this.ConnectionState.LastMessage = message;
        }
        else if (ConnectingOrConnected && !Connected)
        {
            this.ConnectionState.Status = ConnectionStateEnum.Connecting;
            this.ConnectionState.LastMessage = message;
        }
        else if (ConnectingOrConnected && Connected)
        {
            this.ConnectionState.Status = ConnectionStateEnum.Connected;
            this.ConnectionState.LastMessage = message;
        }
        else
        {
            Logging.Log("SubscriptionManager",
                        $"SetConnectionState('{message}')",
                        $"InvalidOperationException: ConnectingOrConnected:{ConnectingOrConnected} Connected:{Connected} SignalRLoggedIn:{SignalRLoggedIn} StandardQuotes==null:{StandardQuotes == null} StandardQuotes?.ConnectingOrConnected:{StandardQuotes?.ConnectingOrConnected} StandardQuotes?.Connected:{StandardQuotes?.Connected} UseLegacyForOrders:{UseLegacyForOrders}");
            throw new InvalidOperationException("Invalid connection state");
        }
        _connectionStateSubject.OnNext(ConnectionState);
    }

    /// <summary>
    /// The extra handler set through StandardQuotesEvents gets the first try; if it returns true,
    /// this class's handler is skipped. Result blocks the reader thread until OnMessage finishes,
    /// including the awaited OnReconnected and the back-office branch fetch. Status stays Success
    /// unless the extra handler sets it.
    /// </summary>
    bool IProtocolEvents.OnMessage(IMessage message, out ProtocolParsingStatus status)
    {
        status = ProtocolParsingStatus.Success;
        return (StandardQuotesEvents?.OnMessage(message, out status) ?? false) || OnMessage(message).Result;
    }

    /// <summary>
    /// Returns false for message types not listed, so the caller learns the message was not handled
    /// here.
    /// </summary>
    private async Task<bool> OnMessage(IBaseMessage message)
    {
        switch (message.MsgType)
        {
            case MessageType.Welcome:
                if (message is MktDataProtocol.Welcome welcome)
                {
                    // Written to the static field, so TraderId and back-office order ids change
                    // for every instance.
                    _traderId = welcome.UserId;
                    // Each bit sets one static switch: UserFlags 5 has bits 1 and 4, so throttle
                    // metrics are supported and socket delay disconnect is disabled, but the
                    // connection is not dynamically throttled.
                    QuotesProtocol.DataServerSupportsThrottleMetrics = (welcome.UserFlags & 1) != 0;
                    QuotesProtocol.ConnectionIsDynamicallyThrottled = (welcome.UserFlags & 2) != 0;
                    QuotesProtocol.SocketDelayReadDisconnectDisabledByDataServer = (welcome.UserFlags & 4) != 0;
                }
                break;

            case MessageType.MktInfo:
                if (message is MktDataProtocol.MktInfo mktInfo)
                {
                    // An Open or Current entry restarts the exchange list; any other timing adds
                    // to or updates it.
                    if (mktInfo.Timing is TimingEnum.Open or TimingEnum.Current)
                    {
                        ExchangeProvider.Clear();
                    }
                    ExchangeProvider.Update(mktInfo.Id, mktInfo.Name);
                }
                break;

            case MessageType.SYSMSG:
                if (message is ISystemMessage systemMessage)
                {
                    // The protocol reuses one message object per type, and listeners read it on
                    // their own threads, so a copy is handed on.
                    SendSystemMessage(((MktDataProtocol.SysMsg)systemMessage).Clone<MktDataProtocol.SysMsg>());
                }
                break;

            case MessageType.Symbol:
                if (message is ISymbol symbol)
                {
                    string ticker = symbol.SymbolTicker;
                    // A system Symbol message, rather than a real ticker, signals that logon
                    // completed. It fires DataReceivedEvent, moves the state to Connected and
                    // starts OnConnected (accounts, then ConnectedEvent) without holding the reader;
                    // OnReconnected first asks the new line again for the halts an earlier one had.
                    if (symbol.IsSysMessage())
                    {
                        DataReceivedEvent?.Invoke(this, EventArgs.Empty);
                        UpdateConnectionStatus("Successfully logged on");
                        await OnReconnected();
                        _ = OnConnected();
                    }
                    else
                    {
                        Logging.Log("Data", "Symbol", $"{ticker} == {message.SymbolCode}");
                        // The symbol's base time arrives relative to the epoch, is read as UTC and
                        // shown in the provider's zone.
                        DateTime baseTime = TimeZoneInfo.ConvertTime(((double)symbol.Timebase).ToDateTimeFromEpoch(false, true), TimeZoneInfo.Utc, DateTimeProvider.Timezone);
                        string exchange = symbol.Exchange;
                        string description = symbol.Description;
                        string currency = symbol.Currency;
                        string country = symbol.Country;

                        // Level 1 data is created if absent, but Level 2 is only looked up. Depth
                        // opened later is initialised from the symbol data kept here.
                        MarketDataProvider.AddSymbol(symbol);
                        if (MarketDataProvider.GetLevel1Data(ticker, true) is Level1Data level1)
                        {
                            level1.InitializeSymbol(message.SymbolCode, baseTime, exchange, description, currency, country, symbol.IsShortRestricted > 0);
                            // Equity fundamentals are requested only for non-option symbols.
                            if (!level1.IsOption)
                            {
                                FundamentalsRestService.GetEquityFundamentals(level1.Symbol);
                            }
                            Logging.Log("Subs", "AddedSymCode", $"Symbol [{ticker}<->{message.SymbolCode}]:[{description}] [SSR:{symbol.IsShortRestricted}] BaseTime:[{baseTime}]");
                            MarketDataProvider.PushL1Data(level1);
                        }

                        if (MarketDataProvider.GetLevel2Data(ticker, false) is Level2Data level2)
                        {
                            level2.InitializeSymbol(message.SymbolCode, baseTime, exchange, description, currency, country, symbol.IsShortRestricted > 0);
                            Logging.Log("Subs", "AddedSymCode", $"Symbol [{ticker}<->{message.SymbolCode}]:[{description}] [SSR:{symbol.IsShortRestricted}] BaseBaseTime:[{baseTime}]");
                            MarketDataProvider.PushL2Data(level2);
                        }
                    }

                    // The protocol reuses one message object per type, and the login window reads it
                    // on its own thread, so a copy is handed on.
                    SendOldProtocolEvent(OnSymbolMessage, ((MktDataProtocol.Symbol)symbol).Clone<MktDataProtocol.Symbol>());

                    // Back office loads branch information after each logon; a failure is logged
                    // and message handling continues.
                    if (symbol.IsSysMessage() && IsBackOffice)
                    {
                        try
                        {
                            await BranchesInfoManager.Fetch();
                        }
                        catch (Exception ex)
                        {
                            Logging.LogException(ex);
                        }
                    }
                }
                break;

            case MessageType.Quote:
            case MessageType.Trade:
            case MessageType.Current:
            case MessageType.Limits:
                // Messages for a symbol code with no Level 1 data are counted by the
                // missing-symbol warnings instead of being processed.
                if (MarketDataProvider.GetLevel1Data(message.SymbolCode) is Level1Data level1Data)
                {
                    if (message is IQuote quote)
                    {
                        // The quote carries only a time of day in market (Eastern) time, so it
                        // is added to today's market date. For example, 14:30:05 becomes today
                        // at 14:30:05 Eastern.
                        LastQuoteTime = TimeZoneInfo.ConvertTime(DateTime.UtcNow, TimeZoneInfo.Utc, DateTimeProvider.Timezone).Date.AddTicks(quote.Time.Ticks);
                        // The time returned from the quote becomes the quotes client's
                        // CurrentTime, which research messages and TIME handling read later.
                        CurrentTime = level1Data.ProcessQuote(quote, out var bidSale, out var askSale);
                        MarketDataProvider.AddTimeSaleDataToSubscription(bidSale);
                        MarketDataProvider.AddTimeSaleDataToSubscription(askSale);
                        SendOldProtocolEvent(OnQuoteMessage, quote);
                    }
                    else if (message is ITrade trade)
                    {
                        // A zero price adds no time-and-sales entry, but the legacy trade event
                        // still fires.
                        if (trade.Price != 0)
                        {
                            var tradeSale = level1Data.ProcessTrade(trade);
                            MarketDataProvider.AddTimeSaleDataToSubscription(tradeSale);
                        }
                        SendOldProtocolEvent(OnTradeMessage, trade);
                    }
                    else if (message is ILiveCurrent current)
                    {
                        var (firstSale, secondSale) = level1Data.ProcessCurrent(current);
                        MarketDataProvider.AddTimeSaleDataToSubscription(firstSale);
                        MarketDataProvider.AddTimeSaleDataToSubscription(secondSale);
                        SendOldProtocolEvent(OnCurrentMessage, current);
                    }
                    else if (message is ISymbolLimits limits)
                    {
                        level1Data.ProcessLimits(limits);
                        SendOldProtocolEvent(OnLimitsMessage, limits);
                    }

                    // One push per message, after whichever kind of update was applied.
                    MarketDataProvider.PushL1Data(level1Data);
                }
                else
                {
                    AddLevel1SymbolCodeNotFoundWarning(message);
                }
                break;

            case MessageType.Maker:
                if (message is IMaker maker)
                {
                    // A missing Level 2 book is counted as a level 2 miss under the "Depth" label.
                    Level2Data? level2Data = MarketDataProvider.GetLevel2Data(maker.SymCode);
                    if (level2Data != null)
                    {
                        level2Data.ProcessDepthQuote(maker);
                        MarketDataProvider.PushL2Data(level2Data);
                    }
                    else
                    {
                        AddSymbolCodeNotFoundWarning("Depth", maker.SymCode, 2);
                    }
                }
                break;

            case MessageType.OMSBranch:
                if (message is MktDataProtocol.OMSBranch omsBranch)
                {
                    OnOMSBranch?.Invoke(this, omsBranch);
                }
                break;

            case MessageType.OMSPosition:
            case MessageType.OMSPositionUpdate:
                if (message is IOMSPosition omsPosition)
                {
                    OnOMSPosition?.Invoke(this, omsPosition);
                }
                break;

            case MessageType.ResearchOrAlarm:
                if (message is IRspResearchOrAlarm researchMessage)
                {
                    // Research entries are stamped with CurrentTime, the clock last set by a quote
                    // or the quotes client.
                    var research = new ResearchOrAlarm(researchMessage) { Time = CurrentTime };
                    HiLoDispatcher.PushResearchOrAlarm(research);
                    SendOldProtocolEvent(OnResearchMessage, researchMessage);
                }
                break;

            // The data server's short quotes and locate answers go to the locator (watch list,
            // pending locates, history) through the locate dispatcher.
            case MessageType.SHORT_QUOTE_RESPONSE:
                if (message is IShortQuoteResponse shortQuote)
                {
                    LocateDispatcher.DispatchQuote(shortQuote);
                }
                break;

            case MessageType.SSE:
                if (message is IShortLocate shortLocate)
                {
                    LocateDispatcher.DispatchLocate(shortLocate);
                }
                break;

            case MessageType.TopList:
                if (message is ITopList topList)
                {
                    TopListDispatcher?.DispatchTopListMessage(topList);
                }
                break;

            case MessageType.BranchList:
                if (message is IBranchList branchList)
                {
                    SendOldProtocolEvent(OnBranchListMessage, branchList);
                    // Branch lists go to both the legacy event and the Rx stream.
                    _branchListSubject.OnNext(branchList);
                }
                break;

            case MessageType.RiskManageAccount2:
                if (message is RiskManageAccount2 riskManageAccount)
                {
                    OnRiskManageAccount2?.Invoke(this, riskManageAccount);
                }
                break;

            case MessageType.RiskManageTrader:
                if (message is RiskManageTrader riskManageTrader)
                {
                    OnRiskManageTrader?.Invoke(this, riskManageTrader);
                }
                break;

            case MessageType.SYMBOL_HALT_UPDATE:
                if (message is ISymbolHalt symbolHalt)
                {
                    ProcessSymbolHalt(symbolHalt);
                }
                break;

            case MessageType.SYMBOL_SUPPLEMENTAL_NUMERIC_FIELDS_MP:
                if (message is MktDataProtocol.SupplementalNumericFields_MP numericFields)
                {
                    ProcessSupplementalNumericFields(numericFields.DimensionType, numericFields.DimensionKey, numericFields.Symbol, numericFields.SymbolCode, numericFields.Fields);
                }
                break;

            case MessageType.SYMBOL_SUPPLEMENTAL_STRING_FIELDS_MP:
                if (message is MktDataProtocol.SupplementalStringFields_MP stringFields)
                {
                    ProcessSupplementalStringFields(stringFields.DimensionType, stringFields.DimensionKey, stringFields.Symbol, stringFields.SymbolCode, stringFields.Fields);
                }
                break;

            case MessageType.CLOCK_TIMES_MP:
                if (message is MktDataProtocol.ClockTimes_MP clockTimes)
                {
                    // The feed time is built without a DateTimeKind while the other three are
                    // marked UTC, matching the field names.
                    ProcessClockTimes(new DateTime(clockTimes.FeedTicks), new DateTime(clockTimes.NanexTicksUTC, DateTimeKind.Utc), new DateTime(clockTimes.ProxyTicksUTC, DateTimeKind.Utc),
                        new DateTime(clockTimes.DataServerTicksUTC, DateTimeKind.Utc), clockTimes.Feed, clockTimes.Mode, clockTimes.Port);
                }
                break;

            // The quotes client has taken the server's clock (Eastern time) from the message; the
            // session calendar (the clock, market open and close) reads it as ServerTime, and the
            // data delay is measured from this server update.
            case MessageType.TIME:
            case MessageType.TIMEEX:
                // QueuedBytes and BufferPct are passed back unchanged, so only ServerTime and
                // possibly ReferenceTime move here.
                SetServerTimeAndBufferPct(CurrentTime, QueuedBytes, BufferPct);
                break;

            case MessageType.BAR_UPDATE:
                if (message is ISubscribedBarUpdate barUpdate)
                {
                    ProcessSubscribedBarUpdate(barUpdate);
                }
                break;

            default:
                return false;
        }

        return true;
    }

    /// <summary>
    /// Returns StandardQuotes whatever the symbol.
    /// </summary>
    private ISubscriptionClient? GetSubscriptionClient(string symbol)
    {
        return StandardQuotes;
    }

    /// <summary>
    /// Stops the quotes client and clears Connecting; the SignalR hubs are stopped later by
    /// SetConnectionState when the state reads disconnected.
    /// </summary>
    public void Disconnect()
    {
        StandardQuotes?.Disconnect();
        Connecting = false;
    }

    /// <summary>
    /// The default true turns V3 subscriptions off.
    /// </summary>
    public void InitializeReactiveSubscriptionManager(bool disableV3Subscriptions = true)
    {
        UseV3Subscriptions = !disableV3Subscriptions;
    }

    /// <summary>
    /// The log line shows the state before this change, because SetConnectionState runs afterwards.
    /// On Connected every Level 1 and Level 2 symbol is subscribed again, and the keys are copied
    /// with ToList so subscribing cannot change the collection being enumerated.
    /// </summary>
    public void UpdateConnectionStatus(string message)
    {
        Logging.Log("Connection", "ConnectionStatusChanged", $"ConnectionStatus: {ConnectionState.Status} Message: {message}");
        SetConnectionState(message);
        OnConnectionStatus?.Invoke(this, message);

        if (ConnectionState.Status == ConnectionStateEnum.Connected)
        {
            MarketDataProvider.UsingLevel1((_, subscriptions) =>
            {
                foreach (string symbol in subscriptions.Keys.ToList())
                {
                    MarketDataProvider.SubscribeSymbolLevel1(symbol, false);
                }
            });
            MarketDataProvider.UsingLevel2((_, subscriptions) =>
            {
                foreach (string symbol in subscriptions.Keys.ToList())
                {
                    MarketDataProvider.SubscribeSymbolLevel2(symbol, false);
                }
            });
        }
    }

    /// <summary>
    /// Back office never uses legacy ordering. Elsewhere a non-blank "UseLegacyForOrders" setting
    /// decides; without it, legacy is used unless UseAccountsAPI is enabled, so with no setting and
    /// the flag off the result is true.
    /// </summary>
    public void UpdateUseLegacy()
    {
        if (IsBackOffice)
        {
            UseLegacyForOrders = false;
            Logging.Log("SubscriptionManager", "UpdateUseLegacy", "BackOffice UseLegacyForOrders: false");
            return;
        }

        UseLegacyForOrders = string.IsNullOrWhiteSpace(ConfigUtils.GetConfigString("UseLegacyForOrders"))
            ? !FeatureFlagProvider.IsEnabled(FeatureFlagOption.UseAccountsAPI)
            : ConfigUtils.GetConfigBoolean("UseLegacyForOrders", false);
    }
    #endregion Connection

    #region Events
    /// <summary>
    /// Reads and writes the quotes client's clock, so it needs StandardQuotes to be set.
    /// </summary>
    public DateTime CurrentTime
    {
        get { return StandardQuotes.CurrentTime; }
        set { StandardQuotes.CurrentTime = value; }
    }
    /// <summary>
    /// Must run before PerformLogin, which fails without it, and before Login or
    /// OnFailedConnection.
    /// </summary>
    public void SetConnectionConfig(IConnectionConfig config)
    {
        _standardConfig = config;
    }

    public void RaiseOnLostConnection()
    {
        OnLostConnection?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// False also tells the quotes client to stop trying, and OnFailedConnection then returns at
    /// once.
    /// </summary>
    public void RetryOnFailedConnection(bool ready)
    {
        _retryOnFailedConnection = ready;
        StandardQuotes?.SetShouldConnect(ready);
    }

    /// <summary>
    /// Returns at once when retry is off, a host was set or no configuration exists. Otherwise it
    /// asks the login service for load-balanced servers and logs in to the first. If Login reports
    /// no exception, the new attempt is left running; if it does, or no server comes back, the
    /// session is disconnected. Connecting is cleared on every path through the try.
    /// </summary>
    public async void OnFailedConnection()
    {
        if (!this._retryOnFailedConnection) return;

        if (this.SpecificServerRequested) return;

        // sometimes we don't have a standardConfig -- happens when user logs in
        // with empty fields.   Just return 
        if (this._standardConfig == null) return;

        try
        {
            var avServers = await _loginService!.GetLoadBalancedServer();
            var server = avServers?.Servers?.FirstOrDefault();
            if (server != null)
            {
                _standardConfig.DataServerIp1 = server.Ip;
                _standardConfig.DataServerPort1 = (ushort)server.Port;

                // Set by the callback when Login reports its first exception; later reports leave
                // it true.
                bool wasException = false; // capture only one

                await Login((exception) => wasException = true);
                if (!wasException) return;
            }
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
        }
        finally
        {
            this.Connecting = false;
        }

        this.Disconnect();
    }

    public void RaiseOnForcedLogout()
    {
        OnForcedLogout?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Proper cross platform method to send an error or other message to the system message window or user viz text message
    /// </summary>
    /// <param name="message"></param>
    public void SendSystemMessage(string message)
    {
        // Raises only the string event; data-server system messages use the ISystemMessage
        // overload below.
        Logging.Log("", "SubscriptionManager.SendSystemMessage", $"DataServerMessage Message: {message}");
        OnSystemMessageString?.Invoke(this, message);
    }

    public void SendSystemMessage(ISystemMessage message)
    {
        Logging.Log("", "SubscriptionManager.SendSystemMessage",
            $"DataServerMessage MsgCode: {message.MsgCode} Remark: {message.Remark} Remark2: {message.Remark2}");
        OnSystemMessage?.Invoke(this, message);
    }
    #endregion

    #endregion Login / Connect Disconnect

    #region DataSubscription

    /// <summary>
    /// The one gate for legacy events: with SendOldProtocolEvents off, only the Rx streams carry
    /// the data.
    /// </summary>
    private void SendOldProtocolEvent<T>(EventHandler<T>? handler, T data)
    {
        if (LocateDispatcher.SendOldProtocolEvents)
            handler?.Invoke(this, data);
    }

    /// <summary>
    /// With createNew the stream gets a fresh Order copy that keeps FromInitialDump; with false it
    /// gets the caller's object. The legacy event receives the original either way.
    /// </summary>
    public void DispatchOrder(IOrder order, bool createNew = true)
    {
        _orderSubject.OnNext(createNew ? new Order(order) {FromInitialDump = order.FromInitialDump} : order);
        SendOldProtocolEvent(OnOrderMessage, order);
    }

    /// <summary>
    /// Wraps the details in ClientOrderDetails1 for the stream while the legacy event gets the
    /// original.
    /// </summary>
    private void DispatchOrderDetails(IOrderDetails1 orderDetails)
    {
        _orderDetails1Subject.OnNext(new ClientOrderDetails1(orderDetails));
        SendOldProtocolEvent(OnOrderDetails1Message, orderDetails);
    }

    /// <summary>
    /// Resolves multi-leg definitions first, so each normalized position carries its definition,
    /// which may be null. Each position is pushed to the stream and legacy event and collected, and
    /// the list keeps the resolver's order. The log prefers TradedSymbol and falls back to Symbol
    /// when it is blank.
    /// </summary>
    public async Task<IEnumerable<IPositionNormalized>> DispatchVirtualPositions(IReadOnlyList<IPositionNormalized> positions, bool applyCreatedDate = false)
    {
        var mlegged = await MultiLegDefinitionProvider.ResolvePositionMlegDefinitions(positions);

        List<IPositionNormalized> output = new(mlegged.Count);
        foreach(var position in mlegged)
        {
            var symbol = string.IsNullOrWhiteSpace(position.Item1.TradedSymbol) ? position.Item1.Symbol : position.Item1.TradedSymbol;
            Logging.Log("Debug", nameof(DispatchVirtualPositions), $"{position.Item2?.MlegID} - {symbol} for {position.Item1.Shares}");
            var converted = new PositionNormalized(position.Item1) { MlegDefinition = position.Item2 };

            if (applyCreatedDate)
            {
                converted.CreatedDate = ConvertToESTByOS(converted.CreatedDate);
                converted.UpdatedDate = ConvertToESTByOS(converted.UpdatedDate);
            }

            _positionSubject.OnNext(converted);
            SendOldProtocolEvent(OnPositionMessage, converted);
            output.Add(converted);
        }

        return output;
    }

    /// <summary>
    /// Date conversion is applied to the original position that the legacy event receives; the
    /// normalized one is built before that step.
    /// </summary>
    public void DispatchLegacyPositions(IReadOnlyList<IPosition> positions, bool applyCreatedDate = false)
    {
        foreach (IPosition position in positions)
        {
            var converted = new PositionNormalized(position);

            if (applyCreatedDate)
            {
                position.CreatedDate = ConvertToESTByOS(position.CreatedDate);
                position.UpdatedDate = ConvertToESTByOS(position.UpdatedDate);
            }

            _positionSubject.OnNext(converted);
            SendOldProtocolEvent(OnPositionMessage, position);
        }
    }

    /// <summary>
    /// Dispatches a single update with no date conversion.
    /// </summary>
    public void DispatchPosition(IPosition position)
    {
        _positionSubject.OnNext(new PositionNormalized(position));
        SendOldProtocolEvent(OnPositionMessage, position);
    }

    public void DispatchHeadline(INewsHeadline headline)
    {
        _headlineSubject.OnNext(new Headline(headline));
        SendOldProtocolEvent(OnHeadlineMessage, headline);
    }

    private void DispatchSymbolStats(SymbolStats[]? symbolStats)
    {
        SendOldProtocolEvent(OnSymbolStatsMessage, symbolStats);
    }

    public void DispatchNewsKey(INewsKey newsKey)
    {
        SendOldProtocolEvent(OnNewsKeyMessage, newsKey);
    }

    /// <summary>
    /// Returns false for an account PortfolioManager does not know, and false for the current
    /// account. Otherwise the current account is switched before the request is sent, through the
    /// quotes client in legacy mode or through RequestChangeAccount otherwise.
    /// </summary>
    public async Task<bool> SendChangeAccountRequest(string newAccount)
    {
        if (PortfolioManager.AllAccounts.All(x => x.Account != newAccount))
            return false; // do not allow

        // This checks that the account changed was not the same account name
        // This can happen when an account name exists on more than one server
        var shouldChangeAccount = PortfolioManager.CurrentAccount == null || newAccount != PortfolioManager.CurrentAccount.Account;
        if (shouldChangeAccount)
        {
            // Change the account first, so that we can start accepting positions etc form the new account
            PortfolioManager.ChangeCurrentAccount(newAccount);

            if (UseLegacyForOrders)
            {
                StandardQuotes?.RequestChangeAccount(newAccount);
            }
            else
            {
                await RequestChangeAccount(newAccount);
            }
        }
        return shouldChangeAccount;
    }

    /// <summary>
    /// async void, so every failure is caught and logged here. It drops the previous news
    /// subscription if the hub is up, loads up to 300 headlines from page 1, and dispatches them
    /// from the last to the first before subscribing to live news for the same filter.
    /// </summary>
    public async void SendNewsRequest(string symbol, string keywords)
    {
        try
        {
            if (SignalRNewsManager?.IsConnected() == true)
            {
                UnsubscribeNews(_newsSubscription.Item1, _newsSubscription.Item2);
            }

            var history = await NewsApi.GetNews(1, 300, null, symbol, keywords);
            List<News>? news = history.Result;
            if (news != null)
            {
                for (int i = news.Count - 1; i >= 0; i--)
                {
                    DispatchHeadline(news[i]);
                }
            }

            SubscribeNews(symbol, keywords);
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
        }
    }

    /// <summary>
    /// async void; a null result or any failure is logged and nothing is dispatched.
    /// </summary>
    public async void SendSymbolStatsRequest(string symbols, string intervals)
    {
        try
        {
            var statsObj = await SymbolStatsApi.GetSymbolStats(symbols, intervals);
            var stats = statsObj?.Result;
            if (stats == null)
            {
                Logging.Log("SubscriptionManager", "SendSymbolStatsRequest", "null response from SymbolStats API");
                return;
            }

            DispatchSymbolStats(stats);
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
        }
    }

    /// <summary>
    /// Requests a top list through the quotes client; answers arrive as TopList messages routed to
    /// TopListDispatcher.
    /// </summary>
    public void SendTopListRequest(ExchangeEnum exchange, TopListEnum topList, int count = 10)
    {
        StandardQuotes?.RequestTopList(exchange, topList, count);
    }

    /// <summary>
    /// Empty arguments reuse the saved pair, so after ("XYZ", null), SubscribeNews(null, "tech")
    /// watches ("XYZ", "tech"). A known but disconnected hub queues the pair; a connected or absent
    /// hub subscribes through NewsApi at once.
    /// </summary>
    public void SubscribeNews(string? symbol = null, string? category = null)
    {
        if (string.IsNullOrEmpty(symbol))
            symbol = _newsSubscription.Item1;
        if (string.IsNullOrEmpty(category))
            category = _newsSubscription.Item2;
        _newsSubscription = (symbol, category);

        // queue up the symbol and category to watch for when the signalr connection goes online
        // or start watching now if the connection is already online
        if (SignalRNewsManager?.IsConnected() == false)
            SignalRNewsManager.DelaySubscriptionUntilConnection(symbol, category);
        else
            NewsApi.SubscribeSignalRData(symbol, category);
    }

    /// <summary>
    /// Resets the saved pair, so a later SubscribeNews without arguments has nothing to fall back
    /// to.
    /// </summary>
    private void UnsubscribeNews(string? symbol, string? category)
    {
        NewsApi.UnsubscribeSignalRData(symbol, category);
        _newsSubscription = (null, null);
    }

    public void UpdateCurrentAccount(string accountName)
    {
        PortfolioManager.ChangeCurrentAccount(accountName);
    }

    #endregion DataSubscription

    #region Interface DataClient.ISubscriptionManager

    /// <summary>
    /// Returns the server time in UTC.
    /// </summary>
    /// <returns></returns>
    public DateTime? GetServerTime()
    {
        // ServerTime is converted from the provider's timezone to UTC. No server time known
        // (MinValue) gives null, so the token reads the local UTC clock.
        DateTime time = BaseSubscriptionManager.ServerTime; // the UTC of the server (GMT+0)
        if (time != DateTime.MinValue)
        {
            time = TimeZoneInfo.ConvertTimeToUtc(time, DateTimeProvider.Timezone);
        }
        return time == DateTime.MinValue ? null : time;
    }
    #endregion

    /// <summary>
    /// Blocks until the flags are loaded for the token, then re-derives UseLegacyForOrders, which
    /// PerformLogin and OnConnected read.
    /// </summary>
    public void RefreshFeatureFlags(DalmeTixToken token)
    {
        AsyncHelper.RunSync(() => FeatureFlagProvider.Initialize(token.JWTToken));
        UpdateUseLegacy();
    }

    // all these require send delegates
    public void PlaySound(SoundEvent sound)
    {
        PlaySoundEvent?.Invoke(this, sound);
    }

    public void SetCustomSystemMessage(string message)
    {
        CustomSystemMessageEvent?.Invoke(this, message);
    }

    /// <summary>
    /// Both overloads raise the text as SetOrderErrorEvent, then push a structured notification on
    /// OrderErrorNotifications.
    /// </summary>
    public void SetOrderError(IOrderDetails1 orderDetails)
    {
        SetOrderError(orderDetails.Text);
        _orderErrorNotificationSubject.OnNext(orderDetails.AsErrorNotification());
    }

    public void SetOrderError(ExecutionReportDto executionReport)
    {
        SetOrderError(executionReport.Text!);
        _orderErrorNotificationSubject.OnNext(executionReport.AsErrorNotification());
    }

    public void SetOrderError(string message)
    {
        SetOrderErrorEvent?.Invoke(this, message);
    }

    public bool IsSymbolValid(string symbol)
    {
        if (string.IsNullOrEmpty(symbol)) return false;

        // The symbol is accepted when every character is a letter, digit, '.', '$', '^', '-' or
        // whitespace. For example, "A#" fails. An input that is only whitespace fails, because
        // Trim leaves it empty.
        return Regex.IsMatch(symbol.Trim(), ValidSymbolRegex);
    }

    /// <summary>
    /// In our terrible logic, this the method to send a subscription adding the halt operation column
    /// Only call it AFTER subscribing to everything
    /// </summary>
    public void EnableReceivingHaltsForAllSymbolsICanSubscribeTo()
    {
        // Loading stays set until ProcessSymbolHalt sees the completion marker, so the initial
        // batch can be told apart from live halts.
        this.LoadingHalts = true;

        // Remembered so OnReconnected can repeat this request on a new connection.
        this._sendHaltsForAllSymbolsICanSubscribeTo = true;

        StandardQuotes!.UpdateClientSubscriptionParam(ClientSubscriptionParamType.OperationFlags,
                                                      null,
                                                      1,
                                                      null);
    }
    /// <summary>
    /// Stays true once set; nothing in this class switches it back.
    /// </summary>
    private bool _sendHaltsForAllSymbolsICanSubscribeTo = false;

    /// <summary>
    /// Kept for older callers; forwards to MarketDataProvider.AddSymbol, as the Symbol message
    /// handler does.
    /// </summary>
    [System.Obsolete("Use MarketDataProvider.AddSymbol instead")]
    public void AddSymbol(ISymbol symbolData)
    {
        MarketDataProvider.AddSymbol(symbolData);
    }
}
