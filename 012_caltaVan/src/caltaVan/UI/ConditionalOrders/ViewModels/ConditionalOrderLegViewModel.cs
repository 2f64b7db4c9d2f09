/*
 * Holds the state of one leg in a chain of conditional orders and builds that leg's order request.
 * The constructor subscribes to connection-phase changes, system messages and route updates, and
 * each of them refreshes the dropdown lists on the dispatcher. The parent must call Attach to set
 * the leg's position and fill the dropdowns. Changing the order type sets off a chain of updates:
 * prices are zeroed and the price fields are enabled or disabled, the route list is rebuilt, and
 * the route change in turn rebuilds the time-in-force list. BuildRequest combines the leg's
 * selections with Level 1 data to make an equity placement request tagged with a condition id.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Linq;
using caltaVan.Binding;
using caltaVan.Core.Utils;
using caltaVan.UI.OptionsMontage;
using caltaVan.Ticket;
using caltaVan.UI.ConditionalOrders.Utils;
using RalvoLio.DataClient.Connectivity;
using RalvoLio.DataClient.DataServices.MarketData;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.DataClient.Types;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.Types;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Threading;
using BaseUtils;
using BaseUtils.Extensions;
using BaseUtils.Markets;

namespace caltaVan.UI.ConditionalOrders.ViewModels
{
    /// <summary>
    /// ViewModel for a single conditional leg including its dropdown data.
    /// </summary>
    public partial class ConditionalOrderLegViewModel : ObservableObject, IDisposable
    {
        /// <summary>
        /// Owns the three subscriptions made in the constructor, and Dispose releases them all at
        /// once.
        /// </summary>
        private readonly CompositeDisposable _disposables = new();
        private readonly IRouteFeatureProvider _routeFeatureProvider;
        private readonly IMarketDataService _marketDataService;
        private readonly IPortfolioAccountProvider _portfolioAccountProvider;
        /// <summary>
        /// Every subscription observes on this scheduler, so list resets and property changes run
        /// on the dispatcher thread at Render priority.
        /// </summary>
        private readonly ViewDispatcherRxScheduler _scheduler;
        /// <summary>
        /// Stays null until Attach is called; until then ActivatePriceField does nothing and
        /// connection-phase events do not refresh the dropdowns.
        /// </summary>
        private ConditionalOrdersViewModel? _parent;
        /// <summary>
        /// A 1-based position; the value 1 selects the first-leg order-type list in
        /// RefreshOrderTypes and hides the separator.
        /// </summary>
        private int _displayIndex = 1;

        public ConditionalOrderLegViewModel(IRouteFeatureProvider routeFeatureProvider,
            IMarketDataService marketDataService,
            IPortfolioAccountProvider portfolioAccountProvider,
            Dispatcher dispatcher)
        {
            _routeFeatureProvider = routeFeatureProvider;
            _marketDataService = marketDataService;
            _portfolioAccountProvider = portfolioAccountProvider;
            _scheduler = new ViewDispatcherRxScheduler(dispatcher, DispatcherPriority.Render);

            // A fixed set of four actions; MapAction turns each one into a FIX side and an
            // open/close flag.
            AllowedActions = new List<ConditionalOrderAction>
            {
                ConditionalOrderAction.Buy,
                ConditionalOrderAction.Sell,
                ConditionalOrderAction.SellShort,
                ConditionalOrderAction.Cover,
            };

            // Subscribe to connection state and system messages to update dropdowns
            _disposables.AddRange(new IDisposable[]
            {
                _marketDataService.ConnectionPhaseObservable
                    .ObserveOn(_scheduler)
                    .Subscribe(OnConnectionPhase),
                _marketDataService.SysMessageObservable
                    .ObserveOn(_scheduler)
                    .Subscribe(_ => RefreshOrderTypes()),
                _routeFeatureProvider.ToRoutesUpdatedObservable()
                    .ObserveOn(_scheduler)
                    .Subscribe(_ => OnRoutesUpdated())
            });
        }

        public int DisplayIndex => _displayIndex;
        public string Title => $"Conditional order {_displayIndex}";
        /// <summary>
        /// These properties read _displayIndex directly, so Attach raises their change
        /// notifications by hand.
        /// </summary>
        public bool ShowSeparator => _displayIndex > 1;
        /// <summary>
        /// For example, with index 3 this reads "After Conditional order # 2 executes, submit
        /// Conditional order # 3".
        /// </summary>
        public string SeparatorText => $"After Conditional order # {_displayIndex - 1} executes, submit Conditional order # {_displayIndex}";

        public IReadOnlyList<ConditionalOrderAction> AllowedActions { get; }
        /// <summary>
        /// These lists are get-only, so the refresh methods Reset and refill them in place rather
        /// than replacing them.
        /// </summary>
        public SimpleBindingList<FixOrderType> AllowedOrderTypes { get; } = new();
        public SimpleBindingList<RouteFacade> AllowedRoutes { get; } = new();
        public SimpleBindingList<FixTimeInForce> AllowedTimeInForces { get; } = new();

        [ObservableProperty]
        private ConditionalOrderAction _action;

        /// <summary>
        /// Starts at 1, and OnQuantityChanged pushes any value below 1 back up to 1.
        /// </summary>
        [ObservableProperty]
        private long _quantity = 1;

        [ObservableProperty]
        private FixOrderType _orderType;

        [ObservableProperty]
        private RouteFacade? _route;

        [ObservableProperty]
        private FixTimeInForce _timeInForce;

        [ObservableProperty]
        private decimal? _price;

        [ObservableProperty]
        private decimal? _stopPrice;

        [ObservableProperty]
        private decimal? _lowPrice;

        [ObservableProperty]
        private decimal? _highPrice;

        [ObservableProperty]
        private bool _isPriceEnabled;

        [ObservableProperty]
        private bool _isStopPriceEnabled;

        [ObservableProperty]
        private bool _isLowPriceEnabled;

        [ObservableProperty]
        private bool _isHighPriceEnabled;

        public decimal PriceIncrementValue => PriceIncrement;

        // In conditional orders we currently do not support Trailing Stop ("TS") order type.
        // This flag hides it from UI lists generated through IRouteFeatureProvider.AllowedOrderTypes.
        private const bool SuppressTrailingStopOrderType = true;

        /// <summary>
        /// Can be called again with a new index; each call raises the index notifications, resets
        /// Quantity to 1 and rebuilds the order types, whose list depends on whether the index is
        /// 1.
        /// </summary>
        public void Attach(ConditionalOrdersViewModel parent, int displayIndex)
        {
            _parent = parent;
            _displayIndex = displayIndex;
            OnPropertyChanged(nameof(DisplayIndex));
            OnPropertyChanged(nameof(Title));
            OnPropertyChanged(nameof(ShowSeparator));
            OnPropertyChanged(nameof(SeparatorText));
            InitializeDropdowns();
        }

        [RelayCommand]
        private void ActivatePriceField(ConditionalOrderPriceField field)
        {
            // The parent records this leg and field as the target for later market-price clicks.
            _parent?.SetActivePriceTarget(this, field);
        }

        /// <summary>
        /// Applies a price from the Level 1 market data to the specified field.
        /// </summary>
        /// <param name="value">The price value to apply</param>
        /// <param name="field">The field to update (Price, StopPrice, LowPrice, or HighPrice)</param>
        public void ApplyMarketPrice(decimal value, ConditionalOrderPriceField field)
        {
            // Don't apply invalid prices
            if (value <= 0m)
                return;

            // A price meant for a disabled field is dropped. For example, 12.34 sent to StopPrice
            // while the order type is Limit leaves StopPrice unchanged. Field values not listed
            // here are ignored.
            switch (field)
            {
                case ConditionalOrderPriceField.Price:
                    if (IsPriceEnabled)
                        Price = value;
                    break;
                case ConditionalOrderPriceField.StopPrice:
                    if (IsStopPriceEnabled)
                        StopPrice = value;
                    break;
                case ConditionalOrderPriceField.LowPrice:
                    if (IsLowPriceEnabled)
                        LowPrice = value;
                    break;
                case ConditionalOrderPriceField.HighPrice:
                    if (IsHighPriceEnabled)
                        HighPrice = value;
                    break;
            }
        }

        /// <summary>
        /// BuildRequest does not check this itself; with no route it sends an empty route name.
        /// </summary>
        public bool HasValidRoute => !string.IsNullOrWhiteSpace(Route?.Contained?.RouteName);
        public OrderPlacementRequest BuildRequest(ILevel1DataEx l1Data, int arrayIndex)
        {
            var (fixSide, openClose) = MapAction(Action);
            var route = Route?.Contained?.RouteName ?? string.Empty;
            // Prepare works out the limit price, stop price and quantity from the order type, the
            // last price converted to decimal, and the four price fields.
            var (limitPrice, stopPrice, qty) = ConditionalOrderPricing.Prepare(OrderType, (decimal)l1Data.Last, Price, StopPrice, LowPrice, HighPrice, Quantity);
            // For example, arrayIndex 0 gives "2.0"; this index comes from the caller and is
            // separate from _displayIndex.
            var conditionId = $"2.{arrayIndex}";

            // A BuyMinus side is sent as Buy, and max display 0 and the manual method are always
            // set.
            return new EquityOrderPlacementRequestBuilder()
                .WithInstrument(l1Data.Symbol)
                .WithAccount(_portfolioAccountProvider.CurrentAccount.Account)
                .WithSide(fixSide == FixSide.BuyMinus ? FixSide.Buy : fixSide)
                .WithType(OrderType)
                .WithTimeInForce(TimeInForce)
                .WithLimit(limitPrice)
                .WithStop(stopPrice)
                .WithQuantity(qty)
                .WithMaxDisplay(0m)
                .WithRoute(route)
                .WithMethod(OrderMethod.Manual)
                .WithOpenClose(openClose)
                .WithCondition(conditionId)
                .Build();
        }
        /// <summary>
        /// Returns the mapped side together with the flag, so a caller can use both from one call.
        /// </summary>
        public (FixSide fixSide, bool IsValid) GetActionValidation()
        {
            var (fixSide, _) = MapAction(Action);
            // IsValid (the action has a side) is false only when the action maps to FixSide.None.
            return (fixSide, fixSide != FixSide.None);
        }
        /// <summary>
        /// Sets the four prices to 0, not null, and leaves the enabled flags as they are.
        /// </summary>
        public void ClearValues()
        {
            Price = 0;
            StopPrice = 0;
            LowPrice = 0;
            HighPrice = 0;
        }

        /// <summary>
        /// Handles connection phase changes and updates dropdowns when connected.
        /// </summary>
        /// <param name="status">The current connection phase</param>
        private void OnConnectionPhase(ConnectionPhase status)
        {
            // Only the Receiving phase on an attached leg rebuilds the dropdowns, which also
            // resets Quantity to 1.
            if (status == ConnectionPhase.Receiving && _parent != null)
            {
                InitializeDropdowns();
            }
        }

        /// <summary>
        /// Handles routes updated event from the route feature provider.
        /// Updates order types and routes when the account's routes are loaded,
        /// which happens asynchronously after connection.
        /// </summary>
        private void OnRoutesUpdated()
        {
            // RefreshOrderTypes updates the routes only if OrderType actually changes, because the
            // generated setter raises its change hook only on a new value. The explicit call below
            // also covers routes that arrive while the type stays the same.
            RefreshOrderTypes();
            UpdateRoutesForOrderType(OrderType);
        }

        private void InitializeDropdowns()
        {
            Quantity = 1;
            RefreshOrderTypes();
        }

        private void RefreshOrderTypes()
        {
            // The first leg gets its own list of order types, and the constant filter always
            // removes TrailingStop.
            var orderTypes = (_displayIndex == 1 ? LevelIIHelper.RetrieveOrderTypeValuesForConditional1stLeg() : LevelIIHelper.RetrieveOrderTypeValuesForConditional())
                .Where(t => SuppressTrailingStopOrderType == false || t != FixOrderType.TrailingStop)
                .ToList();
            // The current choice is read before Reset so that it can be kept if it is still
            // offered.
            var currentOrderType = OrderType;

            AllowedOrderTypes.Reset();
            AllowedOrderTypes.AddRange(orderTypes);

            // With an empty list the type becomes None, which disables every price field through
            // the default case.
            if (orderTypes.Count == 0)
            {
                OrderType = FixOrderType.None;
                return;
            }

            // For example, if Stop was selected but the new list lacks it, the first listed type
            // is chosen instead.
            OrderType = orderTypes.Contains(currentOrderType) ? currentOrderType : orderTypes[0];
        }

        partial void OnQuantityChanged(long value)
        {
            // Setting Quantity here re-enters this handler with 1, which passes the check, so the
            // recursion stops.
            if (value < 1)
            {
                Quantity = 1;
            }
        }

        partial void OnOrderTypeChanged(FixOrderType value)
        {
            // Field availability is set first, which zeroes the prices, and then the routes are
            // rebuilt, which can also change the route and the TIF.
            UpdateFieldAvailability(value);
            UpdateRoutesForOrderType(value);
        }

        private void UpdateRoutesForOrderType(FixOrderType orderType)
        {
            // Filter routes based on user's RouteFeatureExs (happens asynchronously after login)
            var routes = _routeFeatureProvider.AllowedRoutes(orderType)
                .Select(r => new RouteFacade(r))
                .ToList();
            // The route name is read before Reset so that the same route can be found in the new
            // list.
            var currentRouteName = Route?.Contained?.RouteName;

            AllowedRoutes.Reset();
            AllowedRoutes.AddRange(routes);

            // Preserve existing route selection if possible, otherwise select first available
            Route = routes.FirstOrDefault(r => !string.IsNullOrEmpty(currentRouteName) &&
                string.Equals(r.Contained?.RouteName, currentRouteName, StringComparison.OrdinalIgnoreCase))
                ?? routes.FirstOrDefault();
        }

        partial void OnRouteChanged(RouteFacade? value)
        {
            // Every route change, including one made by code, rebuilds the allowed time-in-force
            // values.
            UpdateTimeInForcesForRoute(value);
        }

        private void UpdateTimeInForcesForRoute(RouteFacade? route)
        {
            List<FixTimeInForce> timeInForces;
            // A route whose name is empty or missing is treated the same as having no route.
            if (!string.IsNullOrEmpty(route?.Contained?.RouteName))
            {
                // Get TIFs specific to this route
                timeInForces = _routeFeatureProvider.AllowedRouteTimeInForces(route.Contained.RouteName);
            }
            else
            {
                // No route selected, allow all TIFs
                timeInForces = TimeInForceHelper.AllTifs();
            }

            // If timeInForces is empty, FirstOrDefault below gives the enum's default value.
            var currentTif = TimeInForce;
            AllowedTimeInForces.Reset();
            AllowedTimeInForces.AddRange(timeInForces);

            // Preserve existing TIF selection if still valid, otherwise select first available
            TimeInForce = timeInForces.Contains(currentTif) ? currentTif : timeInForces.FirstOrDefault();
        }

        /// <summary>
        /// Prices are zeroed on every order-type change, which also discards any values the user
        /// has typed.
        /// </summary>
        private void UpdateFieldAvailability(FixOrderType orderType)
        {
            // Reset all prices to 0 regardless of field visibility/availability
            // This ensures clean state when switching order types
            Price = 0;
            StopPrice = 0;
            LowPrice = 0;
            HighPrice = 0;

            // Enable only fields that are relevant to the current order type
            switch (orderType)
            {
                // MarketOnClose and BidPeg fall into this group too, so they enable the Price
                // field.
                case FixOrderType.Limit:
                case FixOrderType.MarketOnClose:
                case FixOrderType.LimitOnClose:
                case FixOrderType.BidPeg:
                    // Limit-based orders: only Price field enabled
                    IsPriceEnabled = true;
                    IsStopPriceEnabled = false;
                    IsLowPriceEnabled = false;
                    IsHighPriceEnabled = false;
                    break;
                case FixOrderType.StopLimit:
                    // Stop-Limit order: both Price (limit) and StopPrice (stop) enabled
                    IsPriceEnabled = true;
                    IsStopPriceEnabled = true;
                    IsLowPriceEnabled = false;
                    IsHighPriceEnabled = false;
                    break;
                case FixOrderType.Stop:
                    // Stop order: only StopPrice field enabled
                    IsPriceEnabled = false;
                    IsStopPriceEnabled = true;
                    IsLowPriceEnabled = false;
                    IsHighPriceEnabled = false;
                    break;
                // Range gets only Low and High, which are not used for Price or StopPrice in this
                // view model.
                case FixOrderType.Range:
                    // Range order: Low (min price) and High (max price) enabled, sent as its stop
                    // and limit (ConditionalOrderPricing)
                    IsPriceEnabled = false;
                    IsStopPriceEnabled = false;
                    IsLowPriceEnabled = true;
                    IsHighPriceEnabled = true;
                    break;
                // This case covers Market and None, among other types.
                default:
                    // Market and all other order types: all price fields disabled
                    IsPriceEnabled = false;
                    IsStopPriceEnabled = false;
                    IsLowPriceEnabled = false;
                    IsHighPriceEnabled = false;
                    break;
            }
        }

        /// <summary>
        /// Exposed to bindings through PriceIncrementValue.
        /// </summary>
        private const decimal PriceIncrement = 0.01m;

        /// <summary>
        /// Cover maps to Buy with Close, and SellShort to SellShort with Open. Any other action
        /// gives None, which GetActionValidation reports as invalid.
        /// </summary>
        private static (FixSide fixSide, FixOpenClose openClose) MapAction(ConditionalOrderAction action)
        {
            switch (action)
            {
                case ConditionalOrderAction.Buy:
                    return (FixSide.Buy, FixOpenClose.Open);
                case ConditionalOrderAction.Sell:
                    return (FixSide.Sell, FixOpenClose.Close);
                case ConditionalOrderAction.SellShort:
                    return (FixSide.SellShort, FixOpenClose.Open);
                case ConditionalOrderAction.Cover:
                    return (FixSide.Buy, FixOpenClose.Close);
                default:
                    return (FixSide.None, FixOpenClose.Open);
            }
        }

        /// <summary>
        /// Releases only the subscriptions; the parent reference and the lists are left as they
        /// are.
        /// </summary>
        public void Dispose()
        {
            _disposables.Dispose();
        }

    }
}
