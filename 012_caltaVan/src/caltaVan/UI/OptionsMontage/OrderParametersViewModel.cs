using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using BaseUtils;
using BaseUtils.FixAPI.Extensions;
using BaseUtils.Markets;
using BaseUtils.MultiLeg;
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.Binding;
using caltaVan.Ticket;
using caltaVan.UI.Enums;
using caltaVan.UI.OptionChain.OrderConfirmation;
using RalvoLio.DataClient.Options;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;

namespace caltaVan.UI.OptionsMontage;

/// <summary>
/// The multi-leg option order an option ticket builds: its root, legs, strategy, side, price,
/// quantity, order type and route. The side, the net price and the strategy follow the legs: a net
/// debit is bought, a net credit sold, at the legs' net premium per unit.
/// </summary>
public sealed class OrderParametersViewModel : ObservableObject, IDisposable
{
    private const string ProfitAnalysisTitle = "Risk Profile Analysis";

    private readonly IOrderPlacementService _orderPlacementService;
    private readonly IPortfolioAccountProvider _portfolioAccountProvider;
    private IOptionsMetaData? _optionsMetaData;
    private string _root = string.Empty;
    private FixSide _side = FixSide.Buy;
    private int _quantity = 1;
    private FixOrderType _orderType = FixOrderType.Limit;
    private RouteFacade? _route;
    private decimal _targetPrice;
    private CreditDebitType _creditOrDebit = CreditDebitType.Debit;
    private Strategy _strategy = Strategy.UNKNOWN;
    private PairType _pairType = PairType.Unknown;
    private bool _isConfirmOrderPlacement = true;

    public OrderParametersViewModel(IOrderPlacementService orderPlacementService, IPortfolioAccountProvider portfolioAccountProvider)
    {
        _orderPlacementService = orderPlacementService ?? throw new ArgumentNullException(nameof(orderPlacementService));
        _portfolioAccountProvider = portfolioAccountProvider ?? throw new ArgumentNullException(nameof(portfolioAccountProvider));
        Legs.ListChanged += OnLegsChanged;
    }

    public OptionMontage.OptionLegsCollection Legs { get; } = new();

    /// <summary>The chain the legs are taken from; setting it sets the root.</summary>
    public IOptionsMetaData? OptionsMetaData
    {
        get => _optionsMetaData;
        set
        {
            if (SetProperty(ref _optionsMetaData, value))
                Root = value?.Root ?? string.Empty;
        }
    }

    public string Root { get => _root; set => SetProperty(ref _root, value); }

    public FixSide Side { get => _side; set => SetProperty(ref _side, value); }

    public int Quantity { get => _quantity; set => SetProperty(ref _quantity, value); }

    public FixOrderType OrderType { get => _orderType; set => SetProperty(ref _orderType, value); }

    public RouteFacade? Route { get => _route; set => SetProperty(ref _route, value); }

    /// <summary>The net price per unit of the order (a limit order's limit price).</summary>
    public decimal TargetPrice { get => _targetPrice; set => SetProperty(ref _targetPrice, value); }

    public CreditDebitType CreditOrDebit { get => _creditOrDebit; set => SetProperty(ref _creditOrDebit, value); }

    public Strategy Strategy { get => _strategy; set => SetProperty(ref _strategy, value); }

    public PairType PairType { get => _pairType; set => SetProperty(ref _pairType, value); }

    /// <summary>Whether sending shows the confirmation first; the confirmation can turn it off.</summary>
    public bool IsConfirmOrderPlacement { get => _isConfirmOrderPlacement; set => SetProperty(ref _isConfirmOrderPlacement, value); }

    /// <summary>
    /// Sends the legs as one order of the current account through the data client's order
    /// placement, after the confirmation when <paramref name="confirm"/> is set. An order without
    /// legs is refused unsent; null when the confirmation was cancelled.
    /// </summary>
    public async Task<OrderPlacementResult?> SendOrder(bool confirm)
    {
        if (Legs.Count == 0)
            return OrderPlacementResult.Rejected(ClientOrderId.Empty, new("The order has no legs."));

        var request = CreateRequest();
        var parameters = OptionalOrderParameters.Default;
        if (confirm)
        {
            var (confirmed, overrideRiskChecks) = await OptionChainOrderConfirmation.ConfirmAsync(request, this).ConfigureAwait(true);
            if (!confirmed)
                return null;

            parameters.ManualRiskCheck = overrideRiskChecks;
        }

        return await _orderPlacementService.Submit(request, parameters).ConfigureAwait(true);
    }

    /// <summary>
    /// One leg is sent as that option (or stock); several as one multi-leg order on the root, each
    /// leg with its symbol, ratio, own side and open/close.
    /// </summary>
    private OrderPlacementRequest CreateRequest()
    {
        var single = Legs.Count == 1 ? Legs[0] : null;
        var isMarket = OrderType == FixOrderType.Market;
        return new OrderPlacementRequest(
            instrumentId: new OrderInstrumentId(single?.Symbol ?? Root),
            account: _portfolioAccountProvider.CurrentAccount?.Account,
            side: Side,
            type: OrderType,
            timeInForce: FixTimeInForce.Day,
            price: isMarket ? 0m : TargetPrice,
            stopPrice: 0m,
            quantity: Quantity * (single?.Ratio ?? 1),
            maxShowQty: 0m,
            route: new OrderRoute(Route?.Name),
            securityType: single?.SecurityType ?? SecurityType.MultilegSpread,
            orderMethod: OrderMethod.Regular,
            pegInstructions: null,
            trailStopParameters: null,
            algoData: null,
            condition: null,
            internalExecutionInstructions: Array.Empty<string>(),
            multiLegId: MultiLegId.Empty,
            openClose: single?.OpenClose ?? default,
            referenceUserOrderId: null)
        {
            Legs = single == null
                ? Legs.Select(leg => new LegPlaceOrderModel
                {
                    Symbol = leg.Symbol,
                    Ratio = (uint)leg.Ratio,
                    Side = leg.Side.IsSellSide() ? LegPlaceSide.Sell : LegPlaceSide.Buy,
                    OpenClose = leg.OpenClose,
                }).ToList()
                : null,
        };
    }

    /// <summary>The profit analysis window's title: the analysis, the root and the strategy of the order.</summary>
    public static string GetProfitAnalysisWindowTitle(OrderParametersViewModel order)
    {
        if (order == null || string.IsNullOrEmpty(order.Root))
            return ProfitAnalysisTitle;

        var strategy = order.PairType != PairType.Unknown ? order.PairType.GetDescription()
            : order.Strategy != Strategy.UNKNOWN ? order.Strategy.GetDescription()
            : null;
        return strategy == null ? $"{ProfitAnalysisTitle} - {order.Root}" : $"{ProfitAnalysisTitle} - {order.Root} {strategy}";
    }

    /// <summary>
    /// The side, price and strategy are worked out again from the legs: the net premium per unit
    /// (bought legs add, sold legs take away) gives a debit bought or a credit sold at its size.
    /// </summary>
    private void OnLegsChanged(object? sender, ListChangedEventArgs e)
    {
        var net = Legs.Sum(leg => leg.EffectiveQty * (leg.Premium ?? 0m));
        // Legs not yet priced (no quote) are sold when every one of them is a sale.
        var sold = net < 0 || net == 0 && Legs.Count > 0 && Legs.All(leg => leg.Side.IsSellSide());
        CreditOrDebit = sold ? CreditDebitType.Credit : CreditDebitType.Debit;
        Side = sold ? FixSide.Sell : FixSide.Buy;
        TargetPrice = Math.Abs(net);
        (Strategy, PairType) = StrategyOfLegs();
    }

    /// <summary>
    /// One leg is a single-leg order; two options of one kind and expiration, one bought and one
    /// sold at different strikes, a vertical spread (bull when the lower strike is bought, for calls
    /// and puts alike); any other set of legs a multi-leg order of no named strategy.
    /// </summary>
    private (Strategy, PairType) StrategyOfLegs()
    {
        if (Legs.Count == 0)
            return (Strategy.UNKNOWN, PairType.Unknown);
        if (Legs.Count == 1)
            return (Strategy.SingleLeg, PairType.Unknown);

        var (first, second) = (Legs[0], Legs[1]);
        if (Legs.Count == 2 && first.SecurityType.IsOption() && second.SecurityType.IsOption() &&
            first.PutCall == second.PutCall && first.OptionExpirationDate == second.OptionExpirationDate &&
            first.Side.IsSellSide() != second.Side.IsSellSide() && first.PriceStrike != second.PriceStrike)
        {
            var bought = first.Side.IsSellSide() ? second : first;
            var sold = first.Side.IsSellSide() ? first : second;
            var lowerBought = bought.PriceStrike < sold.PriceStrike;
            var pairType = first.PutCall == FixPutCall.Call
                ? lowerBought ? PairType.Vertical_BullcallSpread : PairType.Vertical_BearcallSpread
                : lowerBought ? PairType.Vertical_BullputSpread : PairType.Vertical_BearputSpread;
            return (Strategy.Spread, pairType);
        }

        return (Strategy.UNKNOWN, PairType.MultiLeg);
    }

    public void Dispose()
    {
        Legs.ListChanged -= OnLegsChanged;
        Legs.Dispose();
    }
}
