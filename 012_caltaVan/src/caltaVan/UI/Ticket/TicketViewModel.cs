/*
 * Backs an equity order ticket. It holds the order fields as observable properties and turns them
 * into an order placement request. The constructor builds child view models that all share
 * SymbolSubject, so a new Symbol reaches each of them, and it routes their price and quantity
 * clicks, hot key invocations, route feature updates and fill notifications into this class's
 * setters. Route updates refill the allowed routes and order types, and choosing a route refills
 * the allowed TIFs. An order is either held in OrderPlacementRequest with ConfirmingOrder set
 * until the Confirmation command resolves it, or it is submitted at once. Outcomes are reported
 * through MsgPayload.
 */
using BaseUtils;
using BaseUtils.Extensions;
using BaseUtils.Markets;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using caltaVan.Binding;
using caltaVan.DataManager;
using caltaVan.Extenders;
using caltaVan.HotKeys;
using caltaVan.Services.HotKeys;
using caltaVan.Ticket;
using caltaVan.UI.DayTradeOnly;
using caltaVan.UI.HotKeysForm.Entities;
using caltaVan.UI.LevelII;
using caltaVan.UI.Level2View;
using caltaVan.UI.MarginRequirements;
using caltaVan.UI.OptionsMontage;
using caltaVan.UI.PositionDisplay;
using caltaVan.UI.ShortSaleRestriction;
using caltaVan.UI.SnackBar;
using caltaVan.UI.SymbolHeaderDisplay;
using caltaVan.UI.TimeAndSales;
using caltaVan.UI.Ticket.OrderConfirmation;
using System.ComponentModel;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Notifications;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Provider;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.OrderManagement;
using ILevel1DataEx = RalvoLio.Models.DataClient.Interfaces.ILevel1DataEx;

namespace caltaVan.UI.Ticket
{
  public partial class TicketViewModel : ObservableObject, IDisposable
  {
    private readonly IPortfolioAccountProvider _portfolioAccountProvider;
    private readonly IRouteFeatureProvider _routeFeatureProvider;
    private readonly IMarketDataProvider _marketDataProvider;
    private readonly IOrderRecapService _orderRecapService;
    private readonly IOrderPlacementService _orderPlacementService;
    private readonly PortfolioManager _portfolioManager;
    private readonly DataManager.DataManager _dataManager;
    /// <summary>
    /// Holds every subscription made in the constructor so that Dispose ends them together.
    /// </summary>
    private readonly CompositeDisposable _disposables;

    private FixOrderType _orderType;
    private FixTimeInForce _tif;
    private bool _isOrderButtonEnabled;
    private decimal? _pegOffset;
    private decimal? _trailAmount;
    private decimal? _trailPercent;
    private decimal? _targetPrice;
    private decimal? _stopPrice;
    private decimal? _lowPrice;
    private decimal? _highPrice;
    private string _symbol;
    private string _description;
    /// <summary>
    /// Starts at 1, but any non-empty Symbol resets it to 100 and then to the held position, if
    /// there is one.
    /// </summary>
    private long _quantity = 1;
    private long _maxDisplayQuantity;
    /// <summary>
    /// True only while OnPositionQtyClick writes Quantity, so that the Quantity setter keeps the
    /// Long/Short highlight instead of clearing it.
    /// </summary>
    private bool _settingPositionAsQuantity;
    private QuantityPositionHighlight _quantityPositionHighlight = QuantityPositionHighlight.None;
    private bool _isTrailStopTypePercent;
    private TrailOffsetType _trailStopOffsetType;
    private RouteFacade _route;
    private FixExecInst _selectedExecInst = FixExecInst.Request_Discretion;
    private readonly HotKeyDeckViewModel _hotKeyDeckViewModel;
    private readonly IHotKeysProvider _hotKeysProvider;
    private readonly Dispatcher _dispatcher;
    private SnackPayload _msgPayload;
    /// <summary>
    /// ConfirmingOrder and OrderPlacementRequest together form the pending confirmation:
    /// ShowConfirmationOrSend sets both, and the Confirmation command clears both.
    /// </summary>
    private bool _confirmingOrder;
    private OrderPlacementRequest _orderPlacementRequest;

    /// <summary>
    /// Each child view model built in the constructor receives this subject. The Symbol setter
    /// calls OnNext only for non-empty values, so the children never receive an empty symbol.
    /// </summary>
    public Subject<string> SymbolSubject = new();

    public IReadOnlyList<FixExecInst> AllowedPegTypes { get; } = new[]
    { 
      FixExecInst.Request_Discretion
    };

    /// <summary>
    /// Refilled by InitializeRoutes. Hot keys can only select a route whose name appears in this
    /// list.
    /// </summary>
    public SimpleBindingList<RouteFacade> AllowedRoutes { get; } = new();

    /// <summary>
    /// Refilled by OnRouteSelection whenever the route changes. A hot key TIF that is not in this
    /// list is rejected.
    /// </summary>
    public SimpleBindingList<FixTimeInForce> AllowedTIFs { get; } = new();

    /// <summary>
    /// Refilled by InitializeAllowedOrderTypes. A hot key order type that is not in this list is
    /// rejected.
    /// </summary>
    public SimpleBindingList<FixOrderType> AllowedOrderTypes { get; } = new();
    public OrderConfirmationViewModel OrderConfirmationVm { get; private set; }
    public DayTradeOnlyViewModel DtoVm { get; }
    public ShortSaleRestrictionViewModel ShortSaleRestrictionVM { get; }

    public MarginRequirementViewModel MarginRequirementVM { get; }
    public TicketSettingsViewModel TicketSettingsVM { get; }
    /// <summary>
    /// Looked up again on every read. It is null when Symbol is empty, so each caller checks it
    /// before reading prices.
    /// </summary>
    public ILevel1DataEx L1DataEx
    {
      get
      {
        return !string.IsNullOrEmpty(Symbol) ? _marketDataProvider.GetLevel1Data(Symbol, true) : null;
      }
    }
    public SymbolHeaderDisplayViewModel SymbolHeaderVM { get; }
    public PositionDisplayViewModel PositionDisplayVM { get; }
    public TimeAndSalesViewModel TimeAndSalesVM { get; }
    public Level2ViewModel Level2VM { get; }
    public HotKeyDeckViewModel HotkeyDeckViewModel
      => _hotKeyDeckViewModel;

    /// <summary>
    /// Construction order matters: TicketSettingsVM must exist before ApplySelectedHotKeyDeck runs
    /// and before the child view models that take it are built. The subscriptions are made last,
    /// after every child they listen to exists.
    /// </summary>
    public TicketViewModel(IRouteFeatureProvider routeFeatureProvider,
                           IMarketDataProvider marketDataProvider,
                           IHotKeysProvider hotKeysProvider,
                           IHotKeyService hotKeyService,
                           IPortfolioAccountProvider portfolioAccountProvider,
                           IOrderRecapService orderRecapService,
                           IOrderPlacementService orderPlacementService,
                           PortfolioManager portfolioManager,
                           IUIThreadScheduler scheduler,
                           DataManager.DataManager dataManager,
                           IDayTradingExclusionListProvider? dayTradingProvider,
                           Dispatcher dispatcher,
                           RalvoLio.DataClient.Notifications.INotificationService notificationService)
    {
      // Each dependency that is checked fails fast with ArgumentNullException. dayTradingProvider
      // is declared nullable and is handed to DtoVm as it is.
      _portfolioAccountProvider = portfolioAccountProvider ?? throw new ArgumentNullException(nameof(portfolioAccountProvider));
      _routeFeatureProvider = routeFeatureProvider ?? throw new ArgumentNullException(nameof(routeFeatureProvider));
      _marketDataProvider = marketDataProvider ?? throw new ArgumentNullException(nameof(marketDataProvider));
      _orderRecapService = orderRecapService ?? throw new ArgumentNullException(nameof(orderRecapService));
      _orderPlacementService = orderPlacementService ?? throw new ArgumentNullException(nameof(orderPlacementService));
      _portfolioManager = portfolioManager ?? throw new ArgumentNullException(nameof(portfolioManager));
      _dataManager = dataManager ?? throw new ArgumentNullException(nameof(dataManager));
      _hotKeysProvider = hotKeysProvider ?? throw new ArgumentNullException(nameof(hotKeysProvider));
      _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
      ArgumentNullException.ThrowIfNull(notificationService);
      // The deck receives a getter for Symbol rather than its current value, so each invocation
      // reads the symbol that is on the ticket at that moment. Global hot keys are forwarded to
      // the main form.
      _hotKeyDeckViewModel = new HotKeyDeckViewModel(hotKeysProvider, 
                                                     hotKeyService, 
                                                     () => Symbol, 
                                                     (hotKey) => DataManager.DataManager.MainForm.OnGlobalHotkey(hotKey),
                                                     dispatcher);
      TicketSettingsVM = new TicketSettingsViewModel();
      // Any later change to the deck id in the settings reapplies the deck through
      // OnTicketSettingsPropertyChanged. The call below applies the initial deck.
      TicketSettingsVM.PropertyChanged += OnTicketSettingsPropertyChanged;
      ApplySelectedHotKeyDeck();
      SymbolHeaderVM = new(marketDataProvider, scheduler, SymbolSubject);
      PositionDisplayVM = new(portfolioManager, scheduler, _portfolioAccountProvider, SymbolSubject, TicketSettingsVM);
      TimeAndSalesVM = new(marketDataProvider, scheduler, SymbolSubject, TicketSettingsVM);
      Level2VM = new(marketDataProvider, scheduler, TicketSettingsVM, SymbolSubject);
      MarginRequirementVM = new(SymbolSubject);
      ShortSaleRestrictionVM = new(scheduler, SymbolSubject);
      DtoVm = new(dayTradingProvider, scheduler, SymbolSubject);
      OrderConfirmationVm = new();

      // StartWith emits one value on subscription, so the routes and order types are filled during
      // construction without waiting for the first provider update. Only order events pass to
      // OnOrderExecuted, and they are observed on the UI scheduler.
      _disposables =
      [
        // Handle route features persisted routes
        _routeFeatureProvider.ToRoutesUpdatedObservable()
                             .ObserveOn(scheduler)
                             .StartWith(Unit.Default)
                             .Subscribe(_ =>
                             {
                               OnRouteFeaturesChanged();
                             }),

        // Handle hot key invocations
        _hotKeyDeckViewModel.HotKeyInvocations.Subscribe(OnHotKeyExecuted),

        // Handle header price clicked
        SymbolHeaderVM.LastSelectedPrice
                      .Subscribe(OnTargetPriceChanged),

        // Handle levelII quote clicked
        Level2VM.LastSelectedQuote
                .Subscribe(OnLastSelectedL2Quote),

        // Handle Times In Sales time item clicked
        TimeAndSalesVM.LastSelectedSalesSubject
                      .Subscribe(OnLastTimeInSalesSelected),

        // Position Widget Clicks
        PositionDisplayVM.QuantitySubject.Subscribe(OnPositionQtyClick),
        PositionDisplayVM.AvgPriceSubject.Subscribe(OnAvgPriceClick),

        // Show order executions in snackbar
        notificationService.NotificationsObservable
                           .Where(n => n.EventType == EventTypeEnum.OrderEvent)
                           .ObserveOn(scheduler)
                           .Subscribe(OnOrderExecuted)
      ];

      // This is a static event, so Dispose must detach the handler. Otherwise the event keeps this
      // instance reachable.
      HotKeysManager.HotKeysUpdated += OnHotKeysUpdated;
    }

    /// <summary>
    /// Toggles between Price and Percent and keeps IsTrailStopTypePercent in step. Any value other
    /// than Price switches to Price.
    /// </summary>
    [RelayCommand]
    void TrailType()
    {
      if (this.TrailStopOffsetType == TrailOffsetType.Price)
      {
        TrailStopOffsetType = TrailOffsetType.Percent;
        IsTrailStopTypePercent = true;
      }
      else
      {
        TrailStopOffsetType = TrailOffsetType.Price;
        IsTrailStopTypePercent = false;
      }
    }

    [RelayCommand]
    async Task OrderButton(string tradeType)
    {
      // The view passes the side as text. It is converted to a FixSide, and open/close is derived
      // from that side.
      FixSide fsTradeType = SideHelpers.GetStringToFixSide(tradeType);
      FixOpenClose openClose = SideHelpers.GetOpenClose(fsTradeType);
      await ProcessOrder(fsTradeType, openClose);
    }

    [RelayCommand]
    private async Task ReplaceCancelLast(string command)
    {
      // Compared case-insensitively. Any text other than "replace" cancels the last order.
      bool isReplace = command.EqualsIgnoreCase("replace");
      try
      {
        if (isReplace)
        {
          // A replace is skipped while no order type is chosen, which happens when the route
          // features list none.
          if (OrderType != FixOrderType.Undefined)
          {
            await _dataManager.ReplaceLastOrderForSymbol(Symbol, SecurityType.Equity, TicketSettingsVM.ConfirmRplLast, Quantity, TargetPrice, StopPrice);
          }
        }
        else
        {
          await _dataManager.CancelLastOrderForSymbol(Symbol, SecurityType.Equity, TicketSettingsVM.ConfirmCxlLast);
        }
      }
      catch (Exception ex)
      {
        // Failures from the data manager are logged only; no snackbar is shown.
        Logging.LogException(ex);
      }
    }

    [RelayCommand]
    private async Task Confirmation(string command)
    {
      // Any other command simply dismisses the confirmation. In both cases the pending state is
      // cleared after the send has been awaited.
      if (command.EqualsIgnoreCase("send"))
      {
        await SendConfirmedOrder();
      }
      //clear out Order Confirmation flag and request object
      ConfirmingOrder = false;
      OrderPlacementRequest = null;
    }

    // Handle a Hot Key invocation
    private void OnHotKeyExecuted((IHotKey, IHotKeyExecutionResult) hotKeyInvocation)
    {
      IHotKeyExecutionResult result = hotKeyInvocation.Item2;
      IHotKey hotKey = hotKeyInvocation.Item1;

      // The route is matched by name, ignoring case. An unknown route leaves the current route
      // unchanged without an error, and the rest of the hot key still applies.
      if (!string.IsNullOrEmpty(result.Route))
      {
        RouteFacade? routeFacade = AllowedRoutes.FirstOrDefault(r => r.Name.Equals(result.Route, StringComparison.OrdinalIgnoreCase));

        if (routeFacade is not null)
        {
          Route = routeFacade;
        }
      }

      if (!string.IsNullOrEmpty(result.TimeInForce))
      {
        FixTimeInForce tif = RalvoLio.DataClient.Types.TimeInForceHelper.TIFByDisplay(result.TimeInForce);
        // The TIF must be known by the display name the Hot Keys window stores ("GTC") and be
        // allowed by the current route; otherwise the hotkey stops with an error.
        if (tif != FixTimeInForce.Null && tif != FixTimeInForce.Undefined && AllowedTIFs.Contains(tif))
        {
          TIF = tif;
        }
        else
        {
          ShowHotKeyErrorMsg(HotKeyErrorType.UnknownTiF);
          return;
        }
      }

      // The order type is set before the prices, because UpdatePrice decides which price fields to
      // write from it. On an error return, the quantity, display quantity and auto-send steps
      // below are skipped.
      if (result.OrderType != FixOrderType.Undefined)
      {
        // Allow the hotkey to only set the price
        var matchingOrderTypes = AllowedOrderTypes.Where(o => o == result.OrderType);

        if (!matchingOrderTypes.IsNullOrEmpty())
        {
          OrderType = result.OrderType;
          UpdatePrice(OrderType, result);
        }
        else
        {
          ShowHotKeyErrorMsg(HotKeyErrorType.UnknownOrderType);
          return;
        }
      }

      // A conversion that yields 0, for example a Position hot key with no position, leaves the
      // current Quantity unchanged.
      if (result.Quantity > 0)
      {
        int quantity = ConvertQuantity(result.Quantity, result.QuantityType, result.OrderType, result.Side);
        if (quantity > 0)
        {
          Quantity = quantity;
        }
      }

      if (result.DisplayQuantity > 0)
      {
        MaxDisplayQuantity = result.DisplayQuantity;
      }
      // Shown before any auto-send. An auto-sent order replaces this message with its own result
      // or error.
      MsgPayload = new SnackPayload(hotKey.HotKeyAppliedMsg(), false, true); // Display the orderType and changes in snacbkar for manual hotkeys
      // Auto-send also needs a side. ProcessOrder is started without awaiting, so this handler
      // returns before the order is built. The hot key's OrderConfirm flag, not the ticket
      // setting, decides whether confirmation is shown.
      if (hotKey.IsAutoSend && !string.IsNullOrEmpty(result.Side))
      {
        var side = result.ToFixSideFromHotKeyResult();
        var openClose = side.GetOpenClose();
        _ = ProcessOrder(side, openClose, isHotKey: true, hotKey.OrderConfirm);
      }
    }

    /// <summary>
    /// The average position price is fetched only when a price source asks for it. The limit and
    /// stop values are computed relative to the chosen source, and the offset is then added. For
    /// example, a relative price of 20.00 with an offset of -0.05 sets TargetPrice to 19.95. Order
    /// types not listed, such as Market or TrailingStop, leave every price unchanged.
    /// </summary>
    private void UpdatePrice(FixOrderType orderType, IHotKeyExecutionResult result)
    {
      double? lastAvgPx = 0.0; // Falls back to 0 when there is no account or position.
      if (result.PriceSource == PriceType.AvgPx || result.StopPriceSource == PriceType.AvgPx)
      {
        lastAvgPx = (double?)_portfolioManager.CurrentAccount?.AveragePositionPrice(Symbol) ?? 0.0;
      }
      var limitPrice = HotKeyExtensions.GetRelativePrice(result.PriceSource, L1DataEx, lastAvgPx);
      var stopPrice = HotKeyExtensions.GetRelativePrice(result.StopPriceSource, L1DataEx, lastAvgPx);

      switch (orderType)
      {
        case FixOrderType.Limit:
        case FixOrderType.LimitOnClose:
        case FixOrderType.Pegged:
        case FixOrderType.LimitOnOpen:
          SetLimitPrice(result.PriceSource, limitPrice, result.PriceSourceOffset);
          break;

        case FixOrderType.Stop:
          SetStopPrice(result.StopPriceSource, stopPrice, result.StopPriceOffset);
          break;

        case FixOrderType.StopLimit:

          SetLimitPrice(result.PriceSource, limitPrice, result.PriceSourceOffset);
          SetStopPrice(result.StopPriceSource, stopPrice, result.StopPriceOffset);
          break;

        // The Hot Keys window names a Range's price source and offset its high side, and its stop
        // price source and offset its low side.
        case FixOrderType.Range:
          if (result.PriceSource is not (PriceType.UserLoaded or PriceType.NoChange))
          {
            HighPrice = limitPrice + result.PriceSourceOffset;
          }
          if (result.StopPriceSource is not (PriceType.UserLoaded or PriceType.NoChange))
          {
            LowPrice = stopPrice + result.StopPriceOffset;
          }
          break;
      }
    }

    private void SetStopPrice(PriceType priceType, decimal stopPrice, decimal offset)
    {
      // UserLoaded (and "<No Change>") means keep the price already on the ticket, so the offset
      // is not applied either.
      if (priceType is not (PriceType.UserLoaded or PriceType.NoChange))
      {
        StopPrice = stopPrice + offset;
      }
    }
    /// <summary>
    /// Follows the same rule as SetStopPrice: UserLoaded and NoChange keep the existing
    /// TargetPrice.
    /// </summary>
    private void SetLimitPrice(PriceType priceType, decimal limitPrice, decimal offset)
    {
      if (priceType is not (PriceType.UserLoaded or PriceType.NoChange))
      {
        TargetPrice = limitPrice + offset;
      }
    }
    // Return limitPrice, return null if we don't care
    private decimal? GetLimitPrice(PriceType priceSource, decimal priceSourceOffset)
    {
      if (priceSource == PriceType.Bid)
      {
        return 0.00m;
      }
      return null;
    }

    /// <summary>
    /// Turns the hot key's quantity into shares according to its type. A result of 0 tells the
    /// caller to keep the current quantity.
    /// </summary>
    private int ConvertQuantity(int quantity, QuantityType quantityType, FixOrderType orderType, string side)
    {
      switch (quantityType)
      {
        case QuantityType.Shares:
          return quantity;
        case QuantityType.Position:
          // The sign is dropped so that short positions convert the same way. For example, a
          // position of -300 with a quantity of 50 gives min(50, 100) = 50, and 300 * 50 / 100 =
          // 150 shares. Integer division truncates, so a position of 7 at 50 gives 3.
          int position = Math.Abs((int)PositionDisplayVM.Quantity.GetValueOrDefault());
          if (position > 0)
          {
            quantity = Math.Min(quantity, 100); // Restrict to 100
            return Math.Abs(position * quantity / 100); // Remove the + or - from position in case of shorting. 
          }
          return 0; // if position is 0 and quantityType = Position, then it results in an order reject.
        case QuantityType.BuyPower:
          //calculate full buying power, calculate full share amount, return percentage of full share amount
          var buyPower = _portfolioManager.BuyingPower();
          //calculate price in an order agnostic way
          var price = HotKeyExtensions.CalculateQuantityPrice(orderType, side, (double)TargetPrice.GetValueOrDefault(), L1DataEx);
          // Percent of buying power divided by the price, e.g. 10 with 50,000 buying power at 25
          // gives 200 shares. SafeDiv guards a zero price; in decimal, so 10 % of 11,000 at 1.10
          // gives 1,000 shares, not 999 (1,100 / 1.1 is 999.9999999999999 in double).
          return (int)Math.Abs(MathUtils.SafeDiv((buyPower * quantity / 100), (decimal)price));
        case QuantityType.Dollar:
          //fill percent of specified dollar amount 
          var quantityPrice = HotKeyExtensions.CalculateQuantityPrice(orderType, side, (double)TargetPrice.GetValueOrDefault(), L1DataEx);
          // The hotkey quantity is a dollar amount here, e.g. 1,000 at 20 gives 50 shares,
          // truncated toward zero (in decimal: 1,100 at 1.10 gives 1,000, not 999).
          return (int)Math.Abs(MathUtils.SafeDiv(quantity, (decimal)quantityPrice)); ;
        // Returning 0 leaves the ticket quantity as it was.
        case QuantityType.LocateAvailable:
          return 0;
        default:
          return quantity;
      }
    }

    /// <summary>
    /// Each listed error shows an error snack made of the "HotKey Error: " prefix and the enum's
    /// description. Any other value shows nothing.
    /// </summary>
    private void ShowHotKeyErrorMsg(HotKeyErrorType type)
    {
      switch (type)
      {
        case HotKeyErrorType.UnknownOrderType:
          MsgPayload = new SnackPayload(GetHotKeyErrorMsg(type.GetDescription()), true, true);
          break;
        case HotKeyErrorType.UnknownRoute:
          MsgPayload = new SnackPayload(GetHotKeyErrorMsg(type.GetDescription()), true, true);
          break;
        case HotKeyErrorType.UnknownTiF:
          MsgPayload = new SnackPayload(GetHotKeyErrorMsg(type.GetDescription()), true, true);
          break;
      }
    }

    // Inserts a "HotKey Error: " part to the beginning of the error msg
    private string GetHotKeyErrorMsg(string msg)
    {
      return "HotKey Error: " + msg;
    }

    /// <summary>
    /// Only partial or full fills for the symbol on this ticket (ignoring case) reach the snackbar.
    /// The executed quantity is used when it is positive, otherwise the order's shares. The "0.##"
    /// format prints 100 as "100" and 12.5 as "12.5".
    /// </summary>
    private void OnOrderExecuted(INotificationEvent notification)
    {
      if (notification is not IOrderEvent order) return;
      var validStatus = order.OrderStatus is FixOrderStatus.Partial_Fill or FixOrderStatus.Filled;
      if (!validStatus) return;
      if (string.IsNullOrEmpty(Symbol)) return;
      if (!string.Equals(order.Symbol, Symbol, StringComparison.OrdinalIgnoreCase)) return;
      var qty = order.Executed > 0 ? order.Executed : order.Shares;
      var msg = $"Order: {order.OrderId.Id} Executed {qty:0.##} {order.Symbol} {order.OrderType.GetDescription()}";
      if (order.AvgPx > 0)
      {
        msg += $" @ ${order.AvgPx:0.##}";
      }
      if (order.OrderStatus == FixOrderStatus.Partial_Fill)
      {
        msg += " Partial Filled";
      }
      MsgPayload = new SnackPayload(msg, false, true);
    }

    private void OnTicketSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(TicketSettingsViewModel.HotKeyDeckId))
      {
        ApplySelectedHotKeyDeck();
      }
    }

    /// <summary>
    /// The static event can be raised off the UI thread. In that case the call is re-posted to the
    /// dispatcher and runs again there. Nothing happens once the dispatcher has started shutting
    /// down.
    /// </summary>
    private void OnHotKeysUpdated(object sender, EventArgs e)
    {
      if (_dispatcher.HasShutdownStarted)
      {
        return;
      }
      if (!_dispatcher.CheckAccess())
      {
        _ = _dispatcher.BeginInvoke(() => OnHotKeysUpdated(sender, e));
        return;
      }
      TicketSettingsVM.RefreshHotKeyDecks();
    }

    private void ApplySelectedHotKeyDeck()
    {
      // The provider must switch decks before the deck view model reloads its hot keys, or the
      // reload reads the previous deck.
      _hotKeysProvider.SetDeck(TicketSettingsVM.HotKeyDeckId);
      _hotKeyDeckViewModel.RefreshHotKeys();
    }

    /// <summary>
    /// Runs after ResetPricesAndOrderType inside the Symbol setter. A non-zero holding replaces the
    /// reset quantity of 100 with the absolute position and marks it Long or Short.
    /// </summary>
    private void UpdateQuantity(string symbol)
    {
      var sharesHeld = _portfolioManager.CurrentAccount?.GetSharesForSymbol(symbol, false);
      if (!sharesHeld.HasValue || sharesHeld == 0) return;
      OnPositionQtyClick((long)sharesHeld);
    }

    private void OnAvgPriceClick(decimal value)
    {
      UpdateOrderTypeAndPrice(value);
    }

    /// <summary>
    /// Zero is ignored. The highlight is set before Quantity, and the flag makes the Quantity
    /// setter keep that highlight. The finally block clears the flag even if a setter throws.
    /// </summary>
    private void OnPositionQtyClick(long value)
    {
      var qty = Math.Abs(value);
      if (qty <= 0) return;
      _settingPositionAsQuantity = true;

      try
      {
        QuantityPositionHighlight = value < 0
          ? QuantityPositionHighlight.Short
          : QuantityPositionHighlight.Long;
        Quantity = qty;
      }
      finally
      {
        _settingPositionAsQuantity = false;
      }
    }

    private void OnLastTimeInSalesSelected(TimeAndSalesItemViewModel model)
    {
      UpdateOrderTypeAndPrice((decimal)model.Price);
    }

    private void OnLastSelectedL2Quote(ILevel2QuoteView quote)
    {
      UpdateOrderTypeAndPrice((decimal)quote.Price);
    }

    private void OnTargetPriceChanged(decimal price)
    {
      UpdateOrderTypeAndPrice(price);
    }

    /// <summary>
    /// Applies a clicked price according to the current order type. Zero and negative prices are
    /// ignored, and TrailingStop ignores clicks. A Range gets the same high and low price. Any
    /// other type, such as Market, switches the order to Limit at that price.
    /// </summary>
    private void UpdateOrderTypeAndPrice(decimal value)
    {
      if (value <= 0m) return;

      switch (OrderType)
      {
        case FixOrderType.Range:
          HighPrice = LowPrice = value;
          break;
        case FixOrderType.Limit:
        case FixOrderType.LimitOnClose:
        case FixOrderType.Pegged:
        case FixOrderType.LimitOnOpen:
          TargetPrice = value;
          break;
        case FixOrderType.Stop:
          StopPrice = value;
          break;
        case FixOrderType.StopLimit:
          TargetPrice = value;
          StopPrice = value;
          break;
        case FixOrderType.TrailingStop:
          break;
        default:
          OrderType = FixOrderType.Limit;
          TargetPrice = value;
          break;
      }
    }

    /// <summary>
    /// Derives the percent from the dollar trail against the last trade. For example, 0.50 on a
    /// last price of 25 gives 2. Together with UpdateTrailAmount, each setter refreshes the other
    /// until SetProperty sees an equal value. For example, 30 on 25 gives 120, which is capped to
    /// 100; that sets the amount to 25, which gives 100 again, and the updates stop.
    /// </summary>
    private void UpdateTrailPercent()
    {
      var ironRatio = 100;
      if (L1DataEx == null || ((IPriceData)L1DataEx).Last <= 0)
      {
        return;
      }

      var percentAmount = TrailAmount / (decimal)((IPriceData)L1DataEx).Last;
      var amountAsPercentage = percentAmount * ironRatio;
      TrailPercent = (amountAsPercentage > ironRatio) ? ironRatio : amountAsPercentage;
    }

    /// <summary>
    /// The reverse of UpdateTrailPercent: 2 on a last price of 25 gives 0.50. Without a positive
    /// last price, neither value is adjusted.
    /// </summary>
    private void UpdateTrailAmount()
    {
      var ironRatio = 100;
      if (L1DataEx == null || ((IPriceData)L1DataEx).Last <= 0)
      {
        return;
      }

      var percentAmount = TrailPercent / ironRatio;
      TrailAmount = percentAmount * (decimal)((IPriceData)L1DataEx).Last;
    }

    /// <summary>
    /// Used on every non-empty Symbol change. It restores a Market order of 100 shares with zero
    /// prices and no display quantity.
    /// </summary>
    private void ResetPricesAndOrderType()
    {
      Quantity = 100;
      QuantityPositionHighlight = QuantityPositionHighlight.None;
      TargetPrice = 0m;
      StopPrice = 0m;
      LowPrice = 0m;
      HighPrice = 0m;
      MaxDisplayQuantity = 0;
      OrderType = FixOrderType.Market;
    }

    public void Dispose()
    {
      // The subscriptions are disposed first, so that no further clicks or notifications reach
      // this instance while the children are disposed.
      _disposables.Dispose();
      TicketSettingsVM.PropertyChanged -= OnTicketSettingsPropertyChanged;
      HotKeysManager.HotKeysUpdated -= OnHotKeysUpdated;
      TimeAndSalesVM.Dispose();
      Level2VM.Dispose();
      SymbolHeaderVM.Dispose();
      HotkeyDeckViewModel.Dispose();
      PositionDisplayVM.Dispose();
      MarginRequirementVM.Dispose();
      ShortSaleRestrictionVM.Dispose();
      DtoVm.Dispose();
    }

    public string Symbol
    {
      get => _symbol;
      // A non-empty value always runs the full sequence, even when the symbol is unchanged: notify
      // the children, refresh the description, reset the ticket, re-evaluate the buttons, load the
      // position and drop any pending confirmation. Null or empty is stored as an empty string
      // with none of these steps.
      set
      {
        if (!string.IsNullOrEmpty(value))
        {
          SetProperty(ref _symbol, value);
          SymbolSubject.OnNext(value);
          Description = L1DataEx?.Description ?? string.Empty;
          ResetPricesAndOrderType();
          IsOrderButtonEnabled = GetOrderButtonsVisibility();
          UpdateQuantity(value);
          ConfirmingOrder = false;
        }
        else
        {
          SetProperty(ref _symbol, value ?? string.Empty);
        }
      }
    }
    public string Description { get => _description; set => SetProperty(ref _description, value); }

    public bool ConfirmingOrder { get => _confirmingOrder; set => SetProperty(ref _confirmingOrder, value); }
    public SnackPayload MsgPayload { get => _msgPayload; set => SetProperty(ref _msgPayload, value); }

    public long Quantity
    {
      get => _quantity;
      // A quantity change made anywhere other than a position click clears the Long/Short
      // highlight.
      set
      {
        if (SetProperty(ref _quantity, value) && !_settingPositionAsQuantity)
        {
          QuantityPositionHighlight = QuantityPositionHighlight.None;
        }
      }
    }

    public QuantityPositionHighlight QuantityPositionHighlight
    {
      get => _quantityPositionHighlight;
      set => SetProperty(ref _quantityPositionHighlight, value);
    }

    public long MaxDisplayQuantity
    {
      get => _maxDisplayQuantity;
      set => SetProperty(ref _maxDisplayQuantity, value);
    }

    public FixOrderType OrderType
    {
      get => _orderType;
      set => SetProperty(ref _orderType, value);
    }

    public FixTimeInForce TIF
    {
      get => _tif;
      set => SetProperty(ref _tif, value);
    }

    public decimal? PegOffset
    {
      get => _pegOffset;
      set => SetProperty(ref _pegOffset, value);
    }

    /// <summary>
    /// TrailAmount and TrailPercent keep each other in step through UpdateTrailPercent and
    /// UpdateTrailAmount, both based on the last trade price.
    /// </summary>
    public decimal? TrailAmount
    {
      get => _trailAmount;
      set
      {
        if (SetProperty(ref _trailAmount, value))
        {
          UpdateTrailPercent();
        }
      }
    }

    public decimal? TrailPercent
    {
      get => _trailPercent;
      set
      {
        if (SetProperty(ref _trailPercent, value))
        {
          UpdateTrailAmount();
        }
      }
    }

    public decimal? TargetPrice
    {
      get => _targetPrice;
      set => SetProperty(ref _targetPrice, value);
    }

    public decimal? StopPrice
    {
      get => _stopPrice;
      set => SetProperty(ref _stopPrice, value);
    }

    public decimal? LowPrice
    {
      get => _lowPrice;
      set => SetProperty(ref _lowPrice, value);
    }

    public decimal? HighPrice
    {
      get => _highPrice;
      set => SetProperty(ref _highPrice, value);
    }

    /// <summary>
    /// Changing the route refills AllowedTIFs and picks the route's first TIF.
    /// </summary>
    public RouteFacade Route
    {
      get => _route;
      set
      {
        if (SetProperty(ref _route, value))
        {
          OnRouteSelection();
        }
      }
    }

    public bool IsOrderButtonEnabled
    {
      get => _isOrderButtonEnabled;
      set => SetProperty(ref _isOrderButtonEnabled, value);
    }

    public TrailOffsetType TrailStopOffsetType
    {
      get => _trailStopOffsetType;
      set => SetProperty(ref _trailStopOffsetType, value);
    }

    public bool IsTrailStopTypePercent
    {
      get => _isTrailStopTypePercent;
      set => SetProperty(ref _isTrailStopTypePercent, value);
    }

    public FixExecInst SelectedExecInst
    {
      get => _selectedExecInst;
      set => SetProperty(ref _selectedExecInst, value);
    }

    public OrderPlacementRequest OrderPlacementRequest { get => _orderPlacementRequest; set => SetProperty(ref _orderPlacementRequest, value); }

    /// <summary>
    /// Has no setter, so OnRouteSelection raises its change notification explicitly.
    /// </summary>
    public bool CurrentRouteSupportsMaxDisplay
    {
      get => Route?.Contained?.UseDisplayQty ?? false;
    }

    private void OnRouteFeaturesChanged()
    {
      InitializeRoutes();
      InitializeAllowedOrderTypes();
    }

    /// <summary>
    /// Selecting the first route runs OnRouteSelection through the Route setter. With no routes,
    /// Route becomes null and the order buttons are disabled.
    /// </summary>
    private void InitializeRoutes()
    {
      AllowedRoutes.Reset();
      AllowedRoutes.AddRange(_routeFeatureProvider.AllRoutes(SecurityType.Equity).Select(r => new RouteFacade(r)));
      Route = AllowedRoutes.FirstOrDefault();
      IsOrderButtonEnabled = GetOrderButtonsVisibility();
    }

    private bool GetOrderButtonsVisibility()
    {
      return Route?.Contained != null && !Symbol.IsNullOrEmpty();
    }

    /// <summary>
    /// Setting Undefined first makes sure a change notification is raised when the first allowed
    /// type equals the previous one, so bound controls refresh against the new list.
    /// </summary>
    private void InitializeAllowedOrderTypes()
    {
      var orderTypes = _routeFeatureProvider.AllowedOrderTypesDisplay(SecurityType.Equity).ToList();
      AllowedOrderTypes.Reset();
      AllowedOrderTypes.AddRange(orderTypes);
      OrderType = FixOrderType.Undefined;
      OrderType = orderTypes.IsNullOrEmpty() ? FixOrderType.Undefined : orderTypes.FirstOrDefault();
    }

    /// <summary>
    /// A route without features keeps the previous TIFs. As with order types, TIF is set to Null
    /// first so that choosing the first TIF always raises a notification.
    /// </summary>
    private void OnRouteSelection()
    {
      if (Route?.Contained is null) return;
      var tifs = Route?.Contained.TimesInForce?.ToList() ?? new();
      AllowedTIFs.Reset();
      AllowedTIFs.AddRange(tifs);
      TIF = FixTimeInForce.Null;
      TIF = tifs.FirstOrDefault();
      OnPropertyChanged(nameof(CurrentRouteSupportsMaxDisplay));
    }

    /// <summary>
    /// Hot keys use their own confirmation flag; the order buttons use the ticket setting.
    /// </summary>
    private async Task ProcessOrder(FixSide side, FixOpenClose openClose, bool isHotKey = false, bool hotKeyOrderConfirm = true)
    {
      if (isHotKey)
      {
        await ShowConfirmationOrSend(hotKeyOrderConfirm, side, openClose);
      }
      else
      {
        await ShowConfirmationOrSend(TicketSettingsVM.ConfirmOrderPlacement, side, openClose);
      }
    }
    /// <summary>
    /// A request meant for confirmation is built with forConfirmation set, so the screen shows the
    /// ShortHilite side. A request sent directly is built with that side mapped to Sell.
    /// </summary>
    private async Task ShowConfirmationOrSend(bool confirmation, FixSide side, FixOpenClose openClose)
    {
      var (status, order) = confirmation ? GetOrderPlacementRequest(side, openClose, OrderMethod.Undefined, true) : GetOrderPlacementRequest(side, openClose);
      if (status != OrderErrorType.None)
      {
        ShowErrorMsg(status);
        return;
      }
      if (confirmation)
      {
        OrderPlacementRequest = order;
        ConfirmingOrder = true;
      }
      else
      {
        await SendOrder(order);
      }
    }
    /// <summary>
    /// ConfigureAwait(true) resumes on the captured context, so MsgPayload is set back on the UI
    /// thread.
    /// </summary>
    private async Task SendOrder(OrderPlacementRequest request)
    {
      var result = await _orderPlacementService.Submit(request).ConfigureAwait(true);
      OrderResult finalResult = new OrderResult(result.OrderId.Id, result.Successful, result.RejectReason.Text);
      MsgPayload = new SnackPayload(finalResult.FormattedMessage, !finalResult.IsSuccessful, true);
    }
    private async Task SendConfirmedOrder()
    {
      // Only a pending ShortHilite request is rebuilt with Sell; any other request is submitted as
      // it was confirmed. With nothing pending, nothing is sent.
      var request = OrderPlacementRequest?.Side == FixSide.ShortHilite ? GenerateFinalOrderRequest() : OrderPlacementRequest;
      if (request is not null)
      {
        var result = await _orderPlacementService.Submit(request).ConfigureAwait(true);
        OrderResult finalResult = new OrderResult(result.OrderId.Id, result.Successful, result.RejectReason.Text);
        MsgPayload = new SnackPayload(finalResult.FormattedMessage, !finalResult.IsSuccessful, true);
      }
    }

    /// <summary>
    /// Copies each field of the pending request into a new builder, changing only a ShortHilite
    /// side to Sell.
    /// </summary>
    private OrderPlacementRequest GenerateFinalOrderRequest()
    {
      var inOrderRequest = OrderPlacementRequest;
      if (inOrderRequest is null)
      {
        return null;
      }
      var orderPlacementRequest = new EquityOrderPlacementRequestBuilder().WithInstrument(inOrderRequest.Instrument)
                                                                          .WithAccount(inOrderRequest.Account)
                                                                          .WithRoute(inOrderRequest.Route)
                                                                          .WithTimeInForce(inOrderRequest.TimeInForce)
                                                                          .WithSide(inOrderRequest.Side == FixSide.ShortHilite ? FixSide.Sell : inOrderRequest.Side)
                                                                          .WithType(inOrderRequest.OrderType)
                                                                          .WithLimit(inOrderRequest.LimitPrice)
                                                                          .WithStop(inOrderRequest.StopPrice)
                                                                          .WithQuantity(inOrderRequest.Quantity)
                                                                          .WithMethod(inOrderRequest.Method)
                                                                          .WithOpenClose(inOrderRequest.OpenClose)
                                                                          .WithMaxDisplay(inOrderRequest.MaxDisplay)
                                                                          .WithPegInstructions(inOrderRequest.PegInstructions.Value)
                                                                          .Build();
      return orderPlacementRequest;
    }

    /// <summary>
    /// Builds the request, fetches an order recap, and submits only when ConfirmOrderPlacement
    /// accepts the request with that recap.
    /// </summary>
    private async Task ConfirmAndSendOrder(FixSide side, FixOpenClose openClose)
    {
      var order = GetOrderPlacementRequest(side, openClose);
      if (order.ErrorType != OrderErrorType.None)
      {
        ShowErrorMsg(order.ErrorType);
        return;
      }
      OrderRecap recap = await _orderRecapService.GetOrderRecap(order.Request);
      if (OrderPlacementServiceExtensions.ConfirmOrderPlacement(order.Request, recap, TicketSettingsVM))
      {
        var result = await _orderPlacementService.Submit(order.Request).ConfigureAwait(true);
        OrderResult finalResult = new OrderResult(result.OrderId.Id, result.Successful, result.RejectReason.Text);
        MsgPayload = new SnackPayload(finalResult.FormattedMessage, !finalResult.IsSuccessful, true);
      }
    }

    /// <summary>
    /// Picks prices by order type, then validates in a fixed order: symbol, account, route, TIF. On
    /// an error, the request is still built, but without instrument, account, route or TIF.
    /// </summary>
    private (OrderErrorType ErrorType, OrderPlacementRequest Request) GetOrderPlacementRequest(FixSide side, FixOpenClose openClose, OrderMethod orderMethod = OrderMethod.Undefined, bool forConfirmation = false)
    {
      var limitPrice = TargetPrice ?? 0.0m;
      var stopPrice = StopPrice ?? 0.0m;
      decimal pegOffset = 0.0m;
      var offsetType = FixPegOffsetType.Undefined;
      decimal trailAmount = TrailAmount == null ? 0.0m : Math.Round(TrailAmount.Value, 2);
      decimal trailPercent = TrailPercent == null ? 0.0m : Math.Round(TrailPercent.Value, 2);
      switch (OrderType)
      {
        case FixOrderType.Market:
        case FixOrderType.Stop:
        case FixOrderType.MarketOnClose:
        case FixOrderType.MarketOnOpen:
          {
            // These types send the last trade price as the limit, or 0 when there is no level 1
            // data. A Stop order keeps StopPrice as its stop.
            limitPrice = L1DataEx == null ? 0.00m : (decimal)((IPriceData)L1DataEx).Last;
            break;
          }
        case FixOrderType.Range:
          {
            limitPrice = HighPrice ?? 0.00m;
            stopPrice = LowPrice ?? 0.00m;
            break;
          }
        case FixOrderType.TrailingStop:
          {
            if (L1DataEx is not null)
            {
              decimal price = (decimal)((IPriceData)L1DataEx).Last;
              // The precision follows the price: 25.456 becomes 25.46, and 9.8765 becomes 9.877.
              limitPrice = price >= 10 ? Math.Round(price, 2) : Math.Round(price, 3);
              stopPrice = limitPrice;
            }
            offsetType = FromTrailOffsetType(TrailStopOffsetType);
            // The peg offset is the dollar trail or the percent trail, each rounded to 2 places
            // above, depending on the toggle.
            pegOffset = offsetType == FixPegOffsetType.TrailingAmountDollars ? trailAmount : trailPercent;
            break;
          }
        case FixOrderType.Pegged:
          {
            // The peg offset is sent only for Discretion_Pegged. Other exec instructions send an
            // Undefined offset type with 0.
            if (SelectedExecInst == FixExecInst.Discretion_Pegged)
            {
              offsetType = FixPegOffsetType.TrailingAmountDollars; // We are always sending in Offset in $ amount
              pegOffset = PegOffset ?? 0.00m;
            }
            break;
          }
      }
      // The side sent to the server uses Sell in place of ShortHilite.
      var request = new EquityOrderPlacementRequestBuilder().WithSide(side == FixSide.ShortHilite ? FixSide.Sell : side)
                                                            .WithType(OrderType)
                                                            .WithLimit(limitPrice)
                                                            .WithStop(stopPrice)
                                                            .WithQuantity(Quantity)
                                                            .WithMethod(orderMethod)
                                                            .WithOpenClose(openClose)
                                                            .WithMaxDisplay(MaxDisplayQuantity)
                                                            .WithPegInstructions(new PegInstructions(offsetType, pegOffset));
      if (forConfirmation)
      {
        request.WithSide(side); // Special case to preserve SS on screen confirmation. 
      }
      if (string.IsNullOrEmpty(Symbol))
      {
        return (OrderErrorType.NoSymbol, request.Build());
      }

      if (_portfolioAccountProvider.CurrentAccount?.Account == null)
      {
        return (OrderErrorType.NoAccount, request.Build());
      }

      // A null Route also reads as a null route name here, so it reports InvalidRoute.
      if (Route?.Contained.RouteName is null)
      {
        return (OrderErrorType.InvalidRoute, request.Build());
      }

      if (TIF == FixTimeInForce.Undefined || TIF == FixTimeInForce.Null)
      {
        return (OrderErrorType.UnknownTiF, request.Build());
      }
      return (OrderErrorType.None, request.WithInstrument(Symbol)
                                          .WithAccount(_portfolioAccountProvider.CurrentAccount?.Account)
                                          .WithRoute(Route?.Contained.RouteName)
                                          .WithTimeInForce(TIF)
                                          .Build());
    }

    /// <summary>
    /// Shows each listed error as an error snack with the enum's description. None and any other
    /// value show nothing.
    /// </summary>
    private void ShowErrorMsg(OrderErrorType errorType)
    {
      switch (errorType)
      {
        case OrderErrorType.InvalidRoute:
          MsgPayload = new SnackPayload(errorType.GetDescription(), true, true);
          break;
        case OrderErrorType.UnknownTiF:
          MsgPayload = new SnackPayload(errorType.GetDescription(), true, true);
          break;
        case OrderErrorType.NoAccount:
          MsgPayload = new SnackPayload(errorType.GetDescription(), true, true);
          break;
        case OrderErrorType.NoSymbol:
          MsgPayload = new SnackPayload(errorType.GetDescription(), true, true);
          break;
      }
    }

    /// <summary>
    /// Price maps to a dollar offset and Percent to a percent offset. Any other value maps to
    /// Undefined.
    /// </summary>
    private static FixPegOffsetType FromTrailOffsetType(TrailOffsetType trailOffsetType)
    {
      return trailOffsetType switch
      {
        TrailOffsetType.Price => FixPegOffsetType.TrailingAmountDollars,
        TrailOffsetType.Percent => FixPegOffsetType.TrailingAmountPercent,
        _ => FixPegOffsetType.Undefined
      };
    }
  }
}
