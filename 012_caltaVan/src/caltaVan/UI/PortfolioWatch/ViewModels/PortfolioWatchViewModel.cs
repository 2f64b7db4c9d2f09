/*
 * Builds a portfolio screen from a navigator, an account-details view, working and history order
 * panes, open, paired and closed position panes, and an aggregator pane, and keeps every one of
 * them bound to the portfolio manager's current account. Picking an account in the navigator only
 * sends a change request to the server. The panes are rebound when the manager's current-account
 * stream fires, on the UI scheduler. Activating a row publishes a symbol context, and for option
 * legs also a position context, to subscribers and to the context host. Settings are read back in
 * the constructor and written by SnapshotSettings. WorkingOrdersActions handles cancel for the
 * working-orders pane, and replace, which cancels the original order, waits for the portfolio to
 * confirm it, then submits the replacement.
 */
using BaseUtils;
using BaseUtils.Markets;
using CommunityToolkit.Mvvm.ComponentModel;
using DynamicData;
using caltaVan.Context;
using caltaVan.Core.Component;
using caltaVan.Core.Settings;
using caltaVan.DataManager;
using caltaVan.SettingsUtilityTools;
using caltaVan.UI.Enums;
using caltaVan.UI.PortfolioWatch.Models;
using caltaVan.UI.PortfolioWatch.Services;
using caltaVan.ViewModels;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using RalvoLio.DataClient.Connectivity;
using RalvoLio.DataClient.DataServices.MarketData;
using RalvoLio.DataClient.FeatureFlags;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.FeatureFlags;
using IContext = caltaVan.Context.IContext;

namespace caltaVan.UI.PortfolioWatch.ViewModels;

/// <summary>
/// Portfolio Watch for the WPF shell. Composes the panes over the shared
/// <see cref="PortfolioManager"/> handles. The account <see cref="Navigator"/> is the
/// sole driver: selecting an account binds every pane to it.
/// </summary>
[ComponentDeclaration(nameof(PortfolioWatch), typeof(PortfolioWatchView),
    FormType = FormTypeEnum.PortfolioWatch,
    TypeWindows = TypeWindows.PortfolioWatch,
    ToolbarKey = nameof(PortfolioWatch),
    Title = "Portfolio Watch",
    HostType = typeof(PortfolioWatchComponent),
    DefaultWidth = 900,
    DefaultHeight = 700,
    RibbonGroup = WpfShellRibbonGroup.Account)]
public sealed class PortfolioWatchViewModel : ObservableObject, IComponentSettingsSnapshot, IDisposable,
    IZoomViewerViewModelProvider, caltaVan.Context.IContextHostClient
{
    /// <summary>
    /// Position columns the position panes start with.
    /// </summary>
    internal static readonly string[] DefaultPositionColumns =
    [
        "Position.Symbol",
        "Position.Shares",
        "Position.PriceAvg",
        "Position.DayOvr",
        "Pnl.Unrealized",
        "Pnl.DayUnrealized",
        "Pnl.DayRealized",
        "Pnl.MarketValue",
        "MarketData.LastPrice",
        "MarketData.Bid",
        "MarketData.Ask"
    ];

    /// <summary>
    /// Columns for the working-orders pane only; the history pane starts from
    /// OrdersPaneViewModel.DefaultHistoryColumns instead.
    /// </summary>
    internal static readonly string[] DefaultOrderColumns =
    [
        "Symbol",
        "OrderSide",
        "Shares",
        "LeavesQuantity",
        "Executed",
        "OrderType",
        "LimitPrice",
        "StopPrice",
        "Route",
        "OrderStatus"
    ];

    /// <summary>
    /// Starting columns for the aggregator pane.
    /// </summary>
    internal static readonly string[] DefaultAggregatorColumns =
    [
        "Symbol",
        "Side",
        "Shares",
        "Price",
        "SecurityType"
    ];

    /// <summary>
    /// Source of CurrentAccount, AllAccounts and the current-account stream; the same instance is
    /// handed to WorkingOrdersActions, so both read the same current account.
    /// </summary>
    private readonly PortfolioManager _portfolio;
    /// <summary>
    /// Read each time paired-position visibility is refreshed: at construction, when market data
    /// reaches Ready, and on every account change.
    /// </summary>
    private readonly IFeatureFlagProvider _flags;
    /// <summary>
    /// Owns the Rx subscriptions and the column-settings links made in the constructor; disposed
    /// first in Dispose, so no callback reaches a pane after that point.
    /// </summary>
    private readonly CompositeDisposable _lifetime = new();
    /// <summary>
    /// Backs CurrentSymbolContext; PublishSymbol pushes one context per activated row that has a
    /// non-empty symbol.
    /// </summary>
    private readonly Subject<ISymbolContext> _symbolContext = new();
    /// <summary>
    /// Backs CurrentContext; pushed only when an option or option-position leg row is activated.
    /// </summary>
    private readonly Subject<IContext> _context = new();
    /// <summary>
    /// Result of HideZoomOnDefaultScale, kept so Dispose can end it.
    /// </summary>
    private readonly IDisposable _zoomDisposable;
    /// <summary>
    /// Settings node: ApplyFromNode reads it, SnapshotSettings writes it, and each pane's columns
    /// live in a named child of it.
    /// </summary>
    private readonly IComponentSettings _settings;
    /// <summary>
    /// Backing field for ShowPairedPositions; set only through RefreshPairedPositionsVisibility.
    /// </summary>
    private bool _showPairedPositions;

    public ZoomViewerViewModel ZoomViewerViewModel { get; } = new();

    /// <summary>
    /// Step order matters: every pane must exist before handlers are attached, before the first
    /// OnAccountChanged binds them, and before ApplyFromNode sets pane and navigator state.
    /// </summary>
    public PortfolioWatchViewModel(PortfolioManager portfolio,
        IFeatureFlagProvider flags,
        IOrderPlacementService orders,
        IClientOrderIdProvider ids,
        OrderReplacementService replacementService,
        DataManager.DataManager dataManager,
        IMarketDataService marketData,
        IMarketDataProvider marketDataProvider,
        DispatcherScheduler uiScheduler,
        IComponentSettings settings,
        SubscriptionManager subscriptions)
    {
        _portfolio = portfolio;
        _flags = flags;
        _settings = settings;

        Navigator = new NavigatorViewModel(dataManager);
        AccountDetails = new AccountDetailsViewModel(dataManager, marketDataProvider, uiScheduler);
        WorkingOrders = new OrdersPaneViewModel(OrdersPaneKind.Working, uiScheduler, DefaultOrderColumns);
        OrderHistory = new OrdersPaneViewModel(OrdersPaneKind.History, uiScheduler, OrdersPaneViewModel.DefaultHistoryColumns);
        OpenPositions = new PositionsPaneViewModel(PositionsPaneKind.Open, uiScheduler, DefaultPositionColumns);
        PairedPositions = new PositionsPaneViewModel(PositionsPaneKind.Paired, uiScheduler, DefaultPositionColumns);
        ClosedPositions = new PositionsPaneViewModel(PositionsPaneKind.Closed, uiScheduler, DefaultPositionColumns);
        Aggregator = new AggregatorPaneViewModel(uiScheduler, DefaultAggregatorColumns);
        // Gives ShowPairedPositions a value before the view binds to it; later refreshes come from
        // the Ready phase and from OnAccountChanged.
        RefreshPairedPositionsVisibility();

        // Selecting an account in the navigator asks the server for it (its record, positions and
        // orders) and makes it current. The panes are rebound when ObserveCurrentAccount fires and
        // OnAccountChanged runs on the UI scheduler. The returned task is dropped.
        Navigator.AccountSelected += account => _ = subscriptions.SendChangeAccountRequest(account);
        // Toggling aggregation rebinds only the open pane, reading the account from the manager at
        // that moment rather than from the last OnAccountChanged argument.
        OpenPositions.AggregatedChanged += () =>
            OpenPositions.Bind(_portfolio.CurrentAccount);
        // Join's actions object is referenced only by the handlers it attaches to the pane, so it
        // lives as long as those handlers do.
        WorkingOrdersActions.Join(WorkingOrders, portfolio, orders, ids, replacementService);

        // All three position panes share one handler, so option-leg context publishing behaves the
        // same in each.
        OpenPositions.RowActivated += OnPositionActivated;
        PairedPositions.RowActivated += OnPositionActivated;
        ClosedPositions.RowActivated += OnPositionActivated;
        WorkingOrders.RowActivated += OnOrderActivated;
        OrderHistory.RowActivated += OnOrderActivated;

        // Aggregator rows publish their Symbol as is, with no security-type lookup.
        Aggregator.RowActivated += row => PublishSymbol(row.Symbol);

        // Each time the market-data connection reaches Ready, the flag is read again on the UI
        // scheduler, so the bound ShowPairedPositions property changes on the UI thread.
        _lifetime.Add(marketData.ConnectionPhaseObservable
            .Where(phase => phase == ConnectionPhase.Ready)
            .ObserveOn(uiScheduler)
            .Subscribe(_ => RefreshPairedPositionsVisibility()));

        // Every change of current account is marshalled to the UI scheduler before the panes are
        // rebound.
        _lifetime.Add(_portfolio.ObserveCurrentAccount()
            .ObserveOn(uiScheduler)
            .Subscribe(OnAccountChanged));

        // Seeds the navigator and binds the panes right away from the manager's present state;
        // CurrentAccount may be null here, and OnAccountChanged accepts null.
        Navigator.SetAccounts(_portfolio.AllAccounts, _portfolio.CurrentAccount?.Account);
        OnAccountChanged(_portfolio.CurrentAccount);

        _zoomDisposable = ZoomViewerViewModel.HideZoomOnDefaultScale();

        // Each pane's column layout is linked to its own child node; the working-orders pane uses
        // the OpenOrdersColumns node.
        _lifetime.Add(WorkingOrders.ColumnDefinitionProvider.ApplyColumnSettings(_settings.Child("OpenOrdersColumns")));
        _lifetime.Add(OpenPositions.ColumnDefinitionProvider.ApplyColumnSettings(_settings.Child("OpenPositionsColumns")));
        _lifetime.Add(PairedPositions.ColumnDefinitionProvider.ApplyColumnSettings(_settings.Child("PairedPositionsColumns")));
        _lifetime.Add(ClosedPositions.ColumnDefinitionProvider.ApplyColumnSettings(_settings.Child("ClosedPositionsColumns")));
        _lifetime.Add(Aggregator.ColumnDefinitionProvider.ApplyColumnSettings(_settings.Child("AggregatorColumns")));
        _lifetime.Add(OrderHistory.ColumnDefinitionProvider.ApplyColumnSettings(_settings.Child("OrderHistoryColumns")));

        // Runs last because it sets OpenPositions.ShowAggregated and the navigator's hidden fields
        // and field order, which all need the objects built above.
        ApplyFromNode();
    }

    public NavigatorViewModel Navigator { get; }
    public AccountDetailsViewModel AccountDetails { get; }
    public OrdersPaneViewModel WorkingOrders { get; }
    public OrdersPaneViewModel OrderHistory { get; }
    public PositionsPaneViewModel OpenPositions { get; }
    public PositionsPaneViewModel PairedPositions { get; }
    public PositionsPaneViewModel ClosedPositions { get; }
    public AggregatorPaneViewModel Aggregator { get; }

    /// <summary>
    /// SetProperty raises change notification only when the value actually differs.
    /// </summary>
    public bool ShowPairedPositions
    {
        get => _showPairedPositions;
        private set => SetProperty(ref _showPairedPositions, value);
    }

    /// <summary>
    /// Publishes the security last activated (double-clicked) in Portfolio Watch as a
    /// locally-produced symbol context, so a coordinated chart follows the activated
    /// security. Portfolio Watch publishes only — it does not change its own account
    /// or selection in response.
    /// </summary>
    public IObservable<ISymbolContext> CurrentSymbolContext => _symbolContext;

    /// <summary>
    /// The context most recently activated in Portfolio Watch, published for the
    /// WPF <see cref="caltaVan.Context.ContextHost"/> to carry across the component.
    /// </summary>
    public IObservable<IContext> CurrentContext => _context;

    /// <summary>
    /// Assigned by the host after construction; while it is null, activations reach only the two
    /// observables.
    /// </summary>
    public ContextHost? ContextHost { get; set; }
    /// <summary>
    /// Layout text restored from settings; kept as the fallback when CaptureDockLayout is unset or
    /// yields null.
    /// </summary>
    public string? DockLayoutXml { get; set; }
    /// <summary>
    /// Supplied by the view; SnapshotSettings calls it to read the live layout.
    /// </summary>
    public Func<string?>? CaptureDockLayout { get; set; }
    public Action<string>? ApplyDockLayout { get; set; }

    /// <summary>
    /// For each setting, a newer key takes precedence over an older one, and a missing or empty
    /// value leaves the current state in place.
    /// </summary>
    private void ApplyFromNode()
    {
        // A null, empty or blank stored layout leaves DockLayoutXml as it was.
        string? dockLayout = _settings.ValueOf<string?>("DockLayoutXml", null);
        if (!string.IsNullOrWhiteSpace(dockLayout))
            DockLayoutXml = dockLayout;

        // The older OPShowAggregated key is read only when the newer key is absent; in both
        // branches the pane's current value is the default.
        if (_settings.HasValue("ShowAggregatedOpenPositions"))
        {
            OpenPositions.ShowAggregated = _settings.ValueOf(
                "ShowAggregatedOpenPositions",
                OpenPositions.ShowAggregated);
        }
        else if (_settings.HasValue("OPShowAggregated"))
        {
            OpenPositions.ShowAggregated = _settings.ValueOf("OPShowAggregated", OpenPositions.ShowAggregated);
        }

        // Only a list with at least one entry is used; a missing or empty list falls through to
        // the per-enum keys.
        var hiddenFields = _settings.ValueOf<List<string>?>("HiddenNavigatorFields", null);
        if (hiddenFields is { Count: > 0 })
        {
            Navigator.ApplyHiddenFields(hiddenFields);
        }
        else
        {
            // Fallback: old legacy flat enum keys in the root node (migration path)
            var hiddenEnums = Enum.GetValues<PortfolioPreferencesEnum>()
                .Where(key => _settings.HasValue(key.ToString())
                    && _settings.ValueOf(key.ToString(), false))
                .ToList();
            // An enum member counts as hidden only if its key exists and holds true; for example,
            // two such keys give a list of two, and none leaves the navigator untouched.
            if (hiddenEnums.Count > 0)
            {
                Navigator.ApplyHiddenFields(hiddenEnums);
            }
        }

        // A missing or empty order leaves the navigator's order unchanged.
        var fieldOrder = _settings.ValueOf<List<string>?>("NavigatorFieldOrder", null);
        if (fieldOrder is { Count: > 0 })
        {
            Navigator.ApplyFieldOrder(fieldOrder);
        }

        // This only works if ApplyDockLayout was assigned before construction finished. The view
        // assigns it later, so the view's DockLayoutXmlBehavior restores the stored DockLayoutXml
        // when its dock manager loads.
        if (!string.IsNullOrWhiteSpace(DockLayoutXml))
            ApplyDockLayout?.Invoke(DockLayoutXml);
    }

    /// <summary>
    /// Writes only the newer keys; the older aggregation key and the per-enum hidden keys are never
    /// written here.
    /// </summary>
    public void SnapshotSettings()
    {
        // Falls back to the last known layout when the view's delegate is unset or returns null.
        DockLayoutXml = CaptureDockLayout?.Invoke() ?? DockLayoutXml;
        _settings.Set("DockLayoutXml", DockLayoutXml);
        _settings.Set("ShowAggregatedOpenPositions", OpenPositions.ShowAggregated);
        _settings.Set("HiddenNavigatorFields", Navigator.GetHiddenFields());
        _settings.Set("NavigatorFieldOrder", Navigator.GetFieldOrder());
    }

    /// <summary>
    /// Subscriptions go first so that account changes and flag refreshes stop before the panes are
    /// disposed; the subjects and the zoom handle are released afterwards.
    /// </summary>
    public void Dispose()
    {
        _lifetime.Dispose();
        Navigator.Dispose();
        AccountDetails.Dispose();
        OpenPositions.Dispose();
        PairedPositions.Dispose();
        ClosedPositions.Dispose();
        WorkingOrders.Dispose();
        OrderHistory.Dispose();
        Aggregator.Dispose();
        _symbolContext.Dispose();
        _context.Dispose();
        _zoomDisposable.Dispose();
    }

    /// <summary>
    /// Reads the flag again each time it is called, so ShowPairedPositions follows the provider's
    /// current answer.
    /// </summary>
    private void RefreshPairedPositionsVisibility()
    {
        ShowPairedPositions = _flags.IsEnabled(FeatureFlagOption.PairedPositionsPortfolio);
    }

    // ----- account projection ------------------------------------------

    private void OnAccountChanged(IPortfolioAccount? account)
    {
        // The full account list is reloaded on every change, and the navigator's selection becomes
        // account?.Account, which is null when there is no account.
        RefreshPairedPositionsVisibility();
        Navigator.SetAccounts(_portfolio.AllAccounts, account?.Account);
        // Every pane is bound, including when the account is null.
        Navigator.BindAccount(account);
        AccountDetails.BindAccount(account);
        WorkingOrders.Bind(account);
        OrderHistory.Bind(account);
        OpenPositions.Bind(account);
        PairedPositions.Bind(account);
        ClosedPositions.Bind(account);
        Aggregator.Bind(account);
    }

    // ----- chart linking ------------------------------------------------

    private void OnPositionActivated(PortfolioPositionDataRow row)
    {
        // A null row publishes nothing.
        if (row == null) return;
        // The symbol is published for every position row, whatever its type; the context step
        // below applies only to option legs.
        PublishSymbol(ResolveSymbol(row));

        // Rows that are not option or option-position legs stop after the symbol is published.
        if (row.Source is not IPortfolioPositionLeg leg ||
            leg.SecurityType is not (SecurityType.OPTION or SecurityType.OPTION_POSITION))
        {
            return;
        }

        // A leg whose parent position has legs (for example 2) publishes the whole position;
        // without a parent, or with zero legs, only the leg itself is published.
        var context = row.ParentPosition is { Legs.Count: > 0 } parentPosition
            ? (IContext)new PositionContext(parentPosition)
            : new PositionLegContext(leg);
        // The same context object goes to the subject and then to the host; the host's task is not
        // awaited.
        _context.OnNext(context);
        _ = ContextHost?.ApplyFromLocalAsync(context);
    }

    private void OnOrderActivated(PortfolioOrderDataRow row)
    {
        if (row == null) return;
        // The parent order is preferred over the row's own source, so a leg row resolves by its
        // parent's type.
        var order = row.ParentOrder ?? row.Source as IPortfolioOrder;
        // Equity uses Symbol, option uses TradedSymbol, option position uses RootSymbol; any other
        // type, or no order at all (a null type), falls back to the row's Symbol.
        string symbol = order?.SecurityType switch
        {
            SecurityType.EQUITY => order.Symbol,
            SecurityType.OPTION => order.TradedSymbol,
            SecurityType.OPTION_POSITION => order.RootSymbol,
            _ => row.Symbol
        };
        PublishSymbol(symbol);
    }

    /// <summary>
    /// Resolves the symbol a portfolio position activation refers to, by the
    /// position's security type.
    /// </summary>
    internal static string ResolveSymbol(PortfolioPositionDataRow row)
    {
        // The security type comes from the parent or source position when there is one, otherwise
        // from the row, but the symbol itself is always read from the row; for example, a row
        // under an OPTION_POSITION parent yields row.Position.RootSymbol.
        var position = row.ParentPosition ?? row.Source as IPortfolioPosition;
        return (position?.SecurityType ?? row.SecurityType) switch
        {
            SecurityType.EQUITY => row.Symbol,
            SecurityType.OPTION => row.Position.TradedSym,
            SecurityType.OPTION_POSITION => row.Position.RootSymbol,
            _ => row.Symbol
        };
    }

    /// <summary>
    /// Null or empty symbols are dropped; otherwise two separate but equal SymbolContext objects
    /// are sent, one to the subject and one to the host.
    /// </summary>
    private void PublishSymbol(string symbol)
    {
        if (string.IsNullOrEmpty(symbol)) return;
        _symbolContext.OnNext(new SymbolContext(symbol, GroupSymbolChangeStatus.NoChartsRequested, allowNotices: true));
        _ = ContextHost?.ApplyFromLocalAsync(new SymbolContext(symbol, GroupSymbolChangeStatus.NoChartsRequested, allowNotices: true));
    }
}

/// <summary>
/// Portfolio Watch's cancel and replace of the orders of a working orders pane: its own pane's,
/// and the Open Orders window's.
/// </summary>
internal sealed class WorkingOrdersActions
{
    /// <summary>
    /// The same manager the view model uses, read for CurrentAccount at the moment each action
    /// runs.
    /// </summary>
    private readonly PortfolioManager _portfolio;
    private readonly IOrderPlacementService _orders;
    private readonly IClientOrderIdProvider _ids;
    private readonly OrderReplacementService _replacementService;

    /// <summary>
    /// Private: instances are created only by Join.
    /// </summary>
    private WorkingOrdersActions(OrdersPaneViewModel workingOrders, PortfolioManager portfolio,
        IOrderPlacementService orders, IClientOrderIdProvider ids, OrderReplacementService replacementService)
    {
        WorkingOrders = workingOrders;
        _portfolio = portfolio;
        _orders = orders;
        _ids = ids;
        _replacementService = replacementService;
    }

    /// <summary>
    /// The pane whose inline replace editor BeginInlineReplace opens and SubmitReplaceAsync closes.
    /// </summary>
    private OrdersPaneViewModel WorkingOrders { get; }

    /// <summary>Joins the pane's Cancel and Replace to the handlers below.</summary>
    public static void Join(OrdersPaneViewModel workingOrders, PortfolioManager portfolio,
        IOrderPlacementService orders, IClientOrderIdProvider ids, OrderReplacementService replacementService)
    {
        // The actions object is held only by these three handlers.
        var actions = new WorkingOrdersActions(workingOrders, portfolio, orders, ids, replacementService);
        workingOrders.CancelRequested += row => actions.CancelAsync(row);
        workingOrders.ReplaceRequested += actions.BeginInlineReplace;
        workingOrders.ConfirmReplaceRequested += row => actions.SubmitReplaceAsync(row);
    }

    // ----- OMS actions ---------------------------------------------------

    /// <summary>
    /// Cancels the working order in <paramref name="row"/> and waits, via
    /// <see cref="PortfolioAccountExtensions.AwaitOrderCancellation"/>, for the
    /// portfolio to reflect it.
    /// </summary>
    private async Task CancelAsync(PortfolioOrderDataRow row)
    {
        // Prefers the parent order, so cancelling a leg row cancels the parent order.
        var order = row?.ParentOrder ?? row?.Source as IPortfolioOrder;
        if (order == null) return;
        // Without a valid current account, a warning is shown and no cancel is sent.
        if (!_portfolio.CurrentAccount.IsValid())
        {
            ShowMessage("Account information missing!", "Cancel Order", isError: false);
            return;
        }
        // Filled orders are ignored silently.
        if (order.OrderStatus == FixOrderStatus.FILLED)
        {
            return;
        }
        try
        {
            // Two stages: the service must accept the request, and then the portfolio must show
            // the cancel; each failure gets its own message.
            bool cancelResultSuccessful = await _orders.CancelOrder(OrderCancelRequest.FromPortfolioOrder(order, _ids));
            if (!cancelResultSuccessful)
            {
                ShowMessage("Order could not be cancelled", "Cancellation Error", isError: true);
                return;
            }
            // On success nothing is shown; only a timeout produces a message.
            if (!await _portfolio.CurrentAccount.AwaitOrderCancellation(order.UserOrderId))
            {
                ShowMessage("Timed out waiting to cancel", "Cancellation Error", isError: true);
            }
        }
        catch (Exception ex)
        {
            // After logging, the same cancel request is sent once more outside any try; its result
            // is ignored, and an exception from it leaves the method.
            BaseUtils.Logging.LogException(ex);
            await _orders.CancelOrder(OrderCancelRequest.FromPortfolioOrder(order, _ids));
        }
    }

    /// <summary>
    /// The shell's modal message box, outside CancelAsync's body, so that the cancel itself loads no
    /// WPF type until a box is shown.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void ShowMessage(string text, string caption, bool isError) =>
        MessageBox.Show(text, caption, MessageBoxButton.OK, isError ? MessageBoxImage.Error : MessageBoxImage.Warning);

    /// <summary>
    /// Opens the inline replace editor on the working-orders row, replacing the
    /// separate modal. The editor is validated and submitted from the row itself.
    /// </summary>
    private void BeginInlineReplace(PortfolioOrderDataRow row)
    {
        // Checks run in order (order type, conditional order, account, editor validation), and the
        // first one that fails shows its message and stops.
        var order = row?.ParentOrder ?? row?.Source as IPortfolioOrder;
        if (order == null) return;
        if (OrderReplacementService.IsInvalidForReplace(order))
        {
            MessageBox.Show("This order type cannot be replaced.", "Unable to Replace", MessageBoxButton.OK, MessageBoxImage.Information);
            return;
        }
        if (OrderReplacementService.IsC2Conditional(order))
        {
            MessageBox.Show("Conditional orders cannot be replaced.", "Unable to Replace", MessageBoxButton.OK, MessageBoxImage.Information);
            return;
        }
        if (_portfolio.CurrentAccount?.IsValid() != true)
        {
            MessageBox.Show("Account information missing!", "Replace Order", MessageBoxButton.OK, MessageBoxImage.Warning);
            return;
        }

        // CanReplace and ValidationError come from this editor model, built from the order and the
        // replacement service.
        var vm = new ReplaceOrderViewModel(order, _replacementService);
        if (!vm.CanReplace)
        {
            MessageBox.Show(vm.ValidationError, "Unable to Replace", MessageBoxButton.OK, MessageBoxImage.Information);
            return;
        }

        // The row cannot be null here, because a non-null order was read from it.
        WorkingOrders.BeginReplace(row!, vm);
    }

    /// <summary>
    /// Confirms the open inline replace: the order being replaced is cancelled first
    /// and, once the cancel is confirmed, the replacement order(s) are submitted.
    /// </summary>
    private async Task SubmitReplaceAsync(PortfolioOrderDataRow row)
    {
        // On success, the editor model carries the Order and Context that are used below with
        // null-forgiving operators.
        if (!WorkingOrders.TryPrepareReplacement(row, out var vm, out var error))
        {
            // A generic text is used when no error was supplied.
            MessageBox.Show(string.IsNullOrEmpty(error) ? "Unable to replace this order." : error,
                "Unable to Replace", MessageBoxButton.OK, MessageBoxImage.Information);
            return;
        }

        var order = vm.Order!;
        var context = vm.Context!;
        // The account is read once and passed down, so both cancel confirmations use the same
        // account even if the current one changes during the awaits.
        var account = _portfolio.CurrentAccount;
        if (account?.IsValid() != true)
        {
            MessageBox.Show("Account information missing!", "Replace Order", MessageBoxButton.OK, MessageBoxImage.Warning);
            return;
        }

        // The inline editor is done; everything below concerns the submission,
        // surfaced through the shell's modal message boxes.
        WorkingOrders.EndReplace();

        // The editor is already closed here; if the cancel fails or times out, nothing is
        // submitted and the user must start the replace again.
        if (!await TryCancelForReplaceAsync(order, context, account))
            return;

        try
        {
            // Requests are built from the values edited in the inline editor.
            var requests = _replacementService.BuildReplacementRequests(order, context,
                vm.Quantity, vm.LimitPrice, vm.StopPrice);

            // Conditional orders submit all legs together and report each result; the return skips
            // the single-order path.
            if (context.IsConditional)
            {
                Logging.Log("Info", "Replace Order",
                    $"Replacing conditional order {order.UserOrderId} with {requests.Count} legs. Primary={context.IsPrimaryConditionalLeg}");
                var results = await _orders.SubmitConditionalOrders(requests);
                foreach (var result in results)
                {
                    if (result.Successful)
                    {
                        Logging.Log("Debug", nameof(SubmitReplaceAsync), $"Order: {result.OrderId.Id}", true);
                    }
                    else
                    {
                        Logging.Log("Debug", nameof(SubmitReplaceAsync), $"Order: {result.OrderId.Id}  FAILED: {result.RejectReason}", true);
                        // One particular reject text gets an ALERT prefix; every other reject is
                        // shown as REJECTED.
                        MessageBox.Show(
                            result.RejectReason.Text.Equals("Order status cannot be determined. Contact support ASAP.", StringComparison.OrdinalIgnoreCase)
                                ? $"ALERT: {result.RejectReason.Text}"
                                : $"REJECTED: {result.RejectReason.Text}",
                            "Error submitting new order", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                return;
            }

            // Non-conditional replacements submit only the first request; if the list is empty,
            // the exception lands in the catch below.
            var request = requests[0];
            // The :C format renders prices as currency in the current culture.
            Logging.Log("Info", "Replace Order",
                $"Replacing original order {order.UserOrderId} for {order.Shares} shares of {order.Symbol} at LMT {order.LimitPrice:C} with a new order for {request.Quantity} shares at LMT {request.LimitPrice:C}");
            var orderResult = await _orders.Submit(request);
            if (orderResult.Successful)
            {
                Logging.Log("Debug", nameof(SubmitReplaceAsync), $"Order: {orderResult.OrderId.Id}", true);
            }
            else
            {
                Logging.Log("Debug", nameof(SubmitReplaceAsync), $"Order: {orderResult.OrderId.Id}  FAILED: {orderResult.RejectReason}", true);
                MessageBox.Show(
                    orderResult.RejectReason.Text.Equals("Order status cannot be determined. Contact support ASAP.", StringComparison.OrdinalIgnoreCase)
                        ? $"ALERT: {orderResult.RejectReason.Text}"
                        : $"REJECTED: {orderResult.RejectReason.Text}",
                    "Error submitting new order", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        catch (Exception ex)
        {
            // Errors during submission are logged and shown. The original order has already been
            // cancelled, so the user is told the replacement failed.
            Logging.Log("Error", nameof(SubmitReplaceAsync), $"Unexpected error occurred: {ex.Message}");
            // Any exception from building or submitting ends here, after the original order was
            // already confirmed cancelled.
            MessageBox.Show($"The original order was cancelled, but submitting the replacement failed: {ex.Message}",
                "Error submitting new order", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    /// <summary>
    /// Cancels the order being replaced before the replacement is submitted, confirming
    /// the cancellation via <see cref="PortfolioAccountExtensions.AwaitOrderCancellation"/>.
    /// For a conditional order replaced from its secondary leg, the associated order is
    /// cancelled as well.
    /// </summary>
    private async Task<bool> TryCancelForReplaceAsync(IPortfolioOrder order, OrderReplacementContext ctx, IPortfolioAccount account)
    {
        // The message reports the first stage that failed: a refused request gives "could not be
        // cancelled", an accepted request that is never confirmed gives "Timed out".
        bool cancelResultSuccessful = await _orders.CancelOrder(OrderCancelRequest.FromPortfolioOrder(order, _ids));
        bool cancelCompleted = false;
        if (cancelResultSuccessful)
        {
            cancelCompleted = await account.AwaitOrderCancellation(order.UserOrderId);
        }
        var cancelMessage = !cancelResultSuccessful ? "Order could not be cancelled"
            : !cancelCompleted ? "Timed out waiting to cancel"
            : string.Empty;
        if (!string.IsNullOrEmpty(cancelMessage))
        {
            MessageBox.Show(cancelMessage, "Cancellation Error", MessageBoxButton.OK, MessageBoxImage.Error);
            return false;
        }
        // Only a conditional order replaced from its secondary leg also cancels its associated
        // order; a primary-leg replace cancels just the order itself.
        if (ctx.IsConditional && !ctx.IsPrimaryConditionalLeg
            && ctx.AssociatedOrder is { } associatedOrder)
        {
            if (!await TryCancelAssociatedAsync(associatedOrder, account))
                return false;
        }
        return true;
    }

    /// <summary>
    /// Cancels the associated conditional leg, confirming it via the portfolio.
    /// </summary>
    private async Task<bool> TryCancelAssociatedAsync(IPortfolioOrder associatedOrder, IPortfolioAccount account)
    {
        // Uses the same two-stage cancel and message choice as TryCancelForReplaceAsync, for the
        // associated leg.
        bool cancelResultSuccessful = await _orders.CancelOrder(OrderCancelRequest.FromPortfolioOrder(associatedOrder, _ids));
        bool cancelCompleted = false;
        if (cancelResultSuccessful)
        {
            cancelCompleted = await account.AwaitOrderCancellation(associatedOrder.UserOrderId);
        }
        var cancelMessage = !cancelResultSuccessful ? "Order could not be cancelled"
            : !cancelCompleted ? "Timed out waiting to cancel"
            : string.Empty;
        // An empty message means the cancel was both accepted and confirmed.
        if (string.IsNullOrEmpty(cancelMessage))
        {
            return true;
        }
        MessageBox.Show(cancelMessage, "Cancellation Error", MessageBoxButton.OK, MessageBoxImage.Error);
        return false;
    }

}
