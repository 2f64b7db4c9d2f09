using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using BaseUtils.Markets;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using caltaVan.Context;
using caltaVan.Ticket;
using caltaVan.UI.OptionsMontage;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Options;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;

namespace caltaVan.UI.OptionChain;

/// <summary>
/// The option chain's order ticket: the multi-leg order the chain's clicks and a closed position
/// fill, the routes it can go to, and its sending.
/// </summary>
public sealed class OptionChainOrderTicketViewModel : ObservableObject, IDisposable
{
    private readonly IRouteFeatureProvider _routeFeatureProvider;
    private readonly IDisposable _routesSubscription;
    private string _statusText = string.Empty;

    public OptionChainOrderTicketViewModel(
        IOrderPlacementService orderPlacementService,
        IPortfolioAccountProvider portfolioAccountProvider,
        IRouteFeatureProvider routeFeatureProvider,
        IUIThreadScheduler uiScheduler)
    {
        _routeFeatureProvider = routeFeatureProvider ?? throw new ArgumentNullException(nameof(routeFeatureProvider));
        Order = new OrderParametersViewModel(orderPlacementService, portfolioAccountProvider);
        SendOrderCommand = new AsyncRelayCommand(SendOrderAsync);

        LoadRoutes();
        _routesSubscription = _routeFeatureProvider.ToRoutesUpdatedObservable()
            .ObserveOn(uiScheduler)
            .Subscribe(_ => LoadRoutes());
    }

    public OrderParametersViewModel Order { get; }

    /// <summary>The routes that take options; the order goes to the first unless another is picked.</summary>
    public ObservableCollection<RouteFacade> Routes { get; } = [];

    /// <summary>The expiration the chain shows.</summary>
    public DateTime? SelectedExpiration { get; private set; }

    /// <summary>The outcome of the last send.</summary>
    public string StatusText { get => _statusText; private set => SetProperty(ref _statusText, value); }

    public IAsyncRelayCommand SendOrderCommand { get; }

    public void SetSelectedExpiration(DateTime expiration) => SelectedExpiration = expiration;

    /// <summary>The chain the legs are taken from; null when none is loaded.</summary>
    public void SetMetaData(IOptionsMetaData? metaData) => Order.OptionsMetaData = metaData;

    /// <summary>
    /// Adds the clicked contract as a leg: a click on the ask (or a mid field) buys it, a click on
    /// the bid sells it, at the clicked premium. A strike the chain does not list adds nothing.
    /// </summary>
    public Task AddLegsFromChainAsync(DateTime expiry, decimal strike, FixPutCall putCall, QuoteType? quoteType, decimal? premium)
    {
        var contracts = Order.OptionsMetaData?.OptionSymbolsFor(expiry) ?? [];
        foreach (var (call, put) in contracts)
        {
            if (call.Strike != strike)
                continue;

            var contract = putCall == FixPutCall.Call ? call : put;
            if (Order.Legs.Count == 0)
                ResetOrder();
            Order.Legs.Add(new OptionOrderLeg
            {
                SecurityType = SecurityType.Option,
                Side = quoteType == QuoteType.BidOrNear ? FixSide.Sell : FixSide.Buy,
                PutCall = putCall,
                PriceStrike = strike,
                OptionExpirationDate = expiry.Date,
                Symbol = contract.ToString(),
                RootSymbol = contract.Root,
                Premium = premium,
            });
            break;
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Fills the ticket to close the position (or leg): each option or stock leg on the side
    /// opposite its holding, marked Close, the order's quantity the largest number all the legs' sizes share, as
    /// a market order.
    /// </summary>
    public Task LoadPositionContextAsync(IInstrumentContext context, IOptionMetaDataProvider optionMetaDataProvider)
    {
        IEnumerable<IPortfolioPositionLeg> legs = context switch
        {
            IPositionLegContext { Leg: { } leg } => [leg],
            IPositionContext { Position: { } position } => position.Legs ?? [],
            _ => [],
        };
        var held = legs.Where(l => l.Qty != 0 && (l.SecurityType.IsOption() || l.SecurityType.IsStock())).ToList();
        if (held.Count == 0)
            return Task.CompletedTask;

        var quantity = held.Select(l => (int)Math.Abs(l.Qty)).Aggregate(GreatestCommonDivisor);
        Order.Legs.Clear();
        foreach (var leg in held)
        {
            var isOption = leg.SecurityType.IsOption();
            Order.Legs.Add(new OptionOrderLeg
            {
                SecurityType = leg.SecurityType,
                Side = leg.Side == FixPositionSide.Short ? FixSide.Buy : FixSide.Sell,
                PutCall = isOption ? leg.PutCall : null,
                PriceStrike = isOption ? leg.PriceStrike : null,
                OptionExpirationDate = isOption ? leg.OptionExpirationDate : null,
                Symbol = isOption ? leg.TradedSym : leg.Symbol,
                RootSymbol = leg.RootSymbol,
                Ratio = (int)Math.Abs(leg.Qty) / quantity,
                Premium = leg.Mid,
                OpenClose = FixOpenClose.Close,
            });
        }

        Order.Quantity = quantity;
        Order.OrderType = FixOrderType.Market;
        return Task.CompletedTask;
    }

    public void Clear()
    {
        Order.Legs.Clear();
        ResetOrder();
    }

    /// <summary>The order the ticket starts with: a Day limit order for 1 (a closed position leaves a market order of its size).</summary>
    private void ResetOrder()
    {
        Order.OrderType = FixOrderType.Limit;
        Order.Quantity = 1;
    }

    /// <summary>Sends the order (after the confirmation unless it is turned off); the outcome shows in <see cref="StatusText"/>.</summary>
    private async Task SendOrderAsync()
    {
        // As the multi-leg order entry did: an order without a route is not sent.
        if (string.IsNullOrWhiteSpace(Order.Route?.Name))
        {
            StatusText = "Please select a valid route.";
            return;
        }

        var result = await Order.SendOrder(Order.IsConfirmOrderPlacement).ConfigureAwait(true);
        if (result is { } sent)
            StatusText = sent.Successful ? $"Order {sent.OrderId.Id} placed."
                // As the multi-leg order entry did: an order whose status never came is an alert, not a rejection.
                : sent.RejectReason.Text.Equals("Order status cannot be determined. Contact support ASAP.", StringComparison.OrdinalIgnoreCase) ? $"ALERT: {sent.RejectReason.Text}"
                : $"REJECTED: {sent.RejectReason.Text}";
    }

    /// <summary>The current route stays picked while its name is still offered; otherwise the first route is.</summary>
    private void LoadRoutes()
    {
        var pickedRouteName = Order.Route?.Contained?.RouteName;
        Routes.Clear();
        foreach (var route in _routeFeatureProvider.AllRoutes(SecurityType.Option))
            Routes.Add(new RouteFacade(route));

        Order.Route = Routes.FirstOrDefault(r => !string.IsNullOrEmpty(pickedRouteName) &&
            string.Equals(r.Contained?.RouteName, pickedRouteName, StringComparison.OrdinalIgnoreCase)) ?? Routes.FirstOrDefault();
    }

    private static int GreatestCommonDivisor(int a, int b) => b == 0 ? a : GreatestCommonDivisor(b, a % b);

    public void Dispose()
    {
        _routesSubscription.Dispose();
        Order.Dispose();
    }
}
