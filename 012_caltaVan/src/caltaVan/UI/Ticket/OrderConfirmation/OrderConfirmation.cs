/*
 * Shows a live confirmation of an order that is about to be placed. Setting OrderPlacementRequest
 * drives the whole control: OnNewOrder computes a first estimated cost from limit price and
 * quantity, fills in range details, subscribes to level 1 quotes for CurrentSymbol and starts a
 * fee estimate. That estimate later fills EstimateFees and CostBreakdown. Each quote is sampled
 * every 500 ms and marshalled to the dispatcher. It may set the description and, for market and
 * trailing stop orders, replaces the estimated cost. A single SerialDisposable holds the quote
 * subscription, so each new subscription disposes the previous one, and Unloaded and Loaded stop
 * and resume it.
 */
using BaseUtils;
using BaseUtils.Markets;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Core.Extensions;
using caltaVan.Core.Utils;
using caltaVan.Extenders;
using caltaVan.Model;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Interfaces;
namespace caltaVan.UI.Ticket.OrderConfirmation;

public class OrderConfirmation : Control
{
    private readonly IOrderTransactionCommissionEstimatorService _commissionEstimatorService;
    private readonly IPortfolioAccountProvider _portfolioAccountProvider;
    private readonly IMarketDataProvider _marketDataProvider;
    /// <summary>
    /// Quote callbacks run on the UI dispatcher at Render priority, because the dependency
    /// properties they set belong to the UI thread.
    /// </summary>
    private readonly ViewDispatcherRxScheduler _scheduler;
    /// <summary>
    /// Sample passes on only the latest quote in each 500 ms window and drops the ones in between,
    /// so at most two updates a second reach the UI.
    /// </summary>
    private static readonly TimeSpan L1SampleRate = TimeSpan.FromMilliseconds(500);

    /// <summary>
    /// Assigning a new Disposable disposes the previous subscription. Setting it to null ends the
    /// subscription but leaves the holder usable for later assignments.
    /// </summary>
    private readonly SerialDisposable _l1DataSubscription = new();

    /// <summary>
    /// Services come from the global ServicesProvider, which must be built before any instance is
    /// created; GetRequiredService throws if one is missing.
    /// </summary>
    public OrderConfirmation()
    {
        DefaultStyleKey = typeof(OrderConfirmation);
        _marketDataProvider = ServicesProvider.Services.GetRequiredService<IMarketDataProvider>();
        _commissionEstimatorService = ServicesProvider.Services.GetRequiredService<IOrderTransactionCommissionEstimatorService>();
        _portfolioAccountProvider = ServicesProvider.Services.GetRequiredService<IPortfolioAccountProvider>();
        var dispatcher = ServicesProvider.Services.GetRequiredService<Dispatcher>();
        _scheduler = new(dispatcher, DispatcherPriority.Render);
        Unloaded += OnUnloaded;
        // Loaded again after Unloaded (which let the quotes go), it follows the order's quotes again.
        Loaded += (_, _) => { if (OrderPlacementRequest != null && _l1DataSubscription.Disposable == null) OnNewOrder(); };
    }

    /// <summary>
    /// Out of the tree (the ticket in a background tab, re-docked or re-hosted) the control takes no
    /// live quotes; the SerialDisposable stays usable, so Loaded follows the order's quotes again.
    /// </summary>
    private void OnUnloaded(object? sender, RoutedEventArgs e)
    {
        _l1DataSubscription.Disposable = null;
    }

    /// <summary>
    /// Registered under the name CurrentSymbol. It is read only in OnNewOrder, so it must be set
    /// before OrderPlacementRequest, or no quote subscription is made for that order.
    /// </summary>
    public static readonly DependencyProperty SymbolProperty =
        DependencyProperty.Register(nameof(CurrentSymbol), typeof(string), typeof(OrderConfirmation), new FrameworkPropertyMetadata());

    public string CurrentSymbol
    {
        get => (string)GetValue(SymbolProperty);
        set => SetValue(SymbolProperty, value);
    }

    public static readonly DependencyProperty DescriptionProperty =
        DependencyProperty.Register(nameof(Description), typeof(string), typeof(OrderConfirmation), new FrameworkPropertyMetadata());

    public string Description
    {
        get => (string)GetValue(DescriptionProperty);
        set => SetValue(DescriptionProperty, value);
    }

    public static readonly DependencyProperty EstimateCostProperty =
        DependencyProperty.Register(nameof(EstimateCost), typeof(decimal), typeof(OrderConfirmation), new FrameworkPropertyMetadata());

    public decimal EstimateCost
    {
        get => (decimal)GetValue(EstimateCostProperty);
        set => SetValue(EstimateCostProperty, value);
    }

    public static readonly DependencyProperty EstimateFeesProperty =
        DependencyProperty.Register(nameof(EstimateFees), typeof(decimal), typeof(OrderConfirmation), new FrameworkPropertyMetadata());

    public decimal EstimateFees
    {
        get => (decimal)GetValue(EstimateFeesProperty);
        set => SetValue(EstimateFeesProperty, value);
    }

    /// <summary>
    /// LastPrice and InitialStopPrice are set only for trailing stop orders, from incoming quotes.
    /// </summary>
    public static readonly DependencyProperty LastPriceProperty =
        DependencyProperty.Register(nameof(LastPrice), typeof(decimal), typeof(OrderConfirmation), new PropertyMetadata());

    public decimal LastPrice
    {
        get => (decimal)GetValue(LastPriceProperty);
        set => SetValue(LastPriceProperty, value);
    }

    public static readonly DependencyProperty InitialStopPriceProperty =
        DependencyProperty.Register(nameof(InitialStopPrice), typeof(decimal), typeof(OrderConfirmation), new PropertyMetadata());

    public decimal InitialStopPrice
    {
        get => (decimal)GetValue(InitialStopPriceProperty);
        set => SetValue(InitialStopPriceProperty, value);
    }

    public static readonly DependencyProperty RangeDetailsProperty =
        DependencyProperty.Register(nameof(RangeDetails), typeof(string), typeof(OrderConfirmation), new PropertyMetadata());

    public string RangeDetails
    {
        get => (string)GetValue(RangeDetailsProperty);
        set => SetValue(RangeDetailsProperty, value);
    }

    public static readonly DependencyProperty CostBreakdownProperty =
        DependencyProperty.Register(nameof(CostBreakdown), typeof(CostBreakdown), typeof(OrderConfirmation), new PropertyMetadata());

    public CostBreakdown CostBreakdown
    {
        get => (CostBreakdown)GetValue(CostBreakdownProperty);
        set => SetValue(CostBreakdownProperty, value);
    }

    /// <summary>
    /// Only this property has a change callback, so every new value, including null, goes through
    /// OnNewOrder.
    /// </summary>
    public static readonly DependencyProperty OrderPlacementRequestProperty =
        DependencyProperty.Register(nameof(OrderPlacementRequest), typeof(OrderPlacementRequest), typeof(OrderConfirmation), new FrameworkPropertyMetadata(OnOrderValueChanged));

    public OrderPlacementRequest OrderPlacementRequest
    {
        get => (OrderPlacementRequest)GetValue(OrderPlacementRequestProperty);
        set => SetValue(OrderPlacementRequestProperty, value);
    }

    private static void OnOrderValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((OrderConfirmation)d).OnNewOrder();
    }

    private void OnNewOrder()
    {
        // A null order ends the quote stream and leaves the other displayed values as they were.
        if (OrderPlacementRequest == null)
        {
            _l1DataSubscription.Disposable?.Dispose();
            return;
        }

        // While IsSvgNull is true, each new order raises RefreshTriggerSvg by one, which gives
        // anything bound to it a changed value.
        if (IsSvgNull)
        {
            RefreshTriggerSvg++;
        }

        // A missing limit price or quantity gives zero here. Market and trailing stop orders get a
        // quote-based figure once quotes arrive.
        EstimateCost = CalculateEstimateAmount(OrderPlacementRequest.LimitPrice.Price, OrderPlacementRequest.Quantity.Quantity);

        // RangeDetails is set only for range orders and otherwise keeps its last value.
        if (OrderPlacementRequest.OrderType == FixOrderType.Range)
            RangeDetails = OrderConfirmationExtensions.GetRangeDetails(OrderPlacementRequest);

        // Without a symbol, no new subscription is made.
        if (!string.IsNullOrEmpty(CurrentSymbol))
        {
            _l1DataSubscription.Disposable = _marketDataProvider
                .GetLevel1Observable(CurrentSymbol) // Source observable
                .Sample(L1SampleRate) // Force a sample time to avoid excessive updates.
                .ObserveOn(_scheduler) // Marshal to the scheduler provided
                .Subscribe(OnL1DataChanged);
        }

        
        // Not awaited: OnNewOrder returns at once, and the fees appear later when the estimate
        // completes.
        GetFees();
    }

    /// <summary>
    /// Builds a commission request from the order and the current account, awaits the estimate,
    /// then publishes the fees and a new CostBreakdown. The await resumes on the calling context,
    /// here the UI thread, so the dependency properties can be set. Any failure, including one
    /// while building the request, is logged and swallowed, and the previous fees and breakdown
    /// stay shown.
    /// </summary>
    private async Task GetFees()
    {
        try
        {
            var request = CommissionEstimatorRequest.FromOrder(OrderPlacementRequest, _portfolioAccountProvider.CurrentAccount.Account);
            var result = await _commissionEstimatorService.Estimate(request);
            var orderEstimateResponse = result.ToCommissionAndFeesResponseFacade();
            EstimateFees = orderEstimateResponse.Fees;

            CostBreakdown = new CostBreakdown(orderEstimateResponse);
        }
        catch (Exception e)
        {
            Logging.LogException(e);
        }
    }

    /// <summary>
    /// Returns price times quantity, or zero when either is null. A price of 25.50 and a quantity
    /// of 100 give 2550.00.
    /// </summary>
    private decimal CalculateEstimateAmount(decimal? price, decimal? quantity)
    {
        var orderEstimateCost = 0.00m;
        if (Equals(price, null) is false && Equals(quantity, null) is false)
        {
            orderEstimateCost = price.Value * quantity.Value;
        }
        return orderEstimateCost;
    }

    public static readonly DependencyProperty ConfirmationCommandProperty =
        DependencyProperty.Register(nameof(ConfirmationCommand), typeof(ICommand), typeof(OrderConfirmation), new PropertyMetadata());

    public ICommand ConfirmationCommand
    {
        get => (ICommand)GetValue(ConfirmationCommandProperty);
        set => SetValue(ConfirmationCommandProperty, value);
    }

    public static readonly DependencyProperty IsSvgNullProperty =
        DependencyProperty.Register(nameof(IsSvgNull), typeof(bool), typeof(OrderConfirmation), new PropertyMetadata());

    public bool IsSvgNull
    {
        get => (bool)GetValue(IsSvgNullProperty);
        set => SetValue(IsSvgNullProperty, value);
    }

    public static readonly DependencyProperty RefreshTriggerSvgProperty =
        DependencyProperty.Register(nameof(RefreshTriggerSvg), typeof(int), typeof(OrderConfirmation), new PropertyMetadata());

    public int RefreshTriggerSvg
    {
        get => (int)GetValue(RefreshTriggerSvgProperty);
        set => SetValue(RefreshTriggerSvgProperty, value);
    }

    /// <summary>
    /// Gets or sets the ticket settings.
    /// </summary>
    public TicketSettingsViewModel TicketSettingsVm
    {
        get => (TicketSettingsViewModel)GetValue(TicketSettingsVmProperty);
        set => SetValue(TicketSettingsVmProperty, value);
    }

    /// <summary>Identifies the Ticket Settings dependency property.</summary>
    public static readonly DependencyProperty TicketSettingsVmProperty =
        DependencyProperty.Register(nameof(TicketSettingsVm), typeof(TicketSettingsViewModel), typeof(OrderConfirmation), new PropertyMetadata());

    /// <summary>
    /// Runs on the UI thread for each sampled quote; l1Data may be null.
    /// </summary>
    private void OnL1DataChanged(ILevel1DataEx? l1Data)
    {
        var description = l1Data?.Description;
        // Only the first non-empty description is taken. A description that is already set is not
        // overwritten here by later quotes.
        if (description is not null && Description.IsEmpty() && !description.IsEmpty())
        {
            Description = description;
        }

        // For market-priced orders the cost follows the last trade: a last of 12.34 with quantity
        // 100 gives 1234.00. A quote without Last gives zero.
        if (OrderPlacementRequest?.OrderType is FixOrderType.Market or FixOrderType.MarketOnClose or FixOrderType.MarketPeg)
        {
            EstimateCost = l1Data?.Last is not null ? (decimal)l1Data.Last * OrderPlacementRequest.Quantity.Quantity : decimal.Zero;
        }

        // For trailing stops the shown last price is the ask for buys and the bid for sells. The
        // cost uses the initial stop, not that price.
        if (OrderPlacementRequest?.OrderType is FixOrderType.TrailingStop)
        {
            LastPrice = OrderConfirmationExtensions.GetTrailStopLastPrice(OrderPlacementRequest.Side, l1Data);
            InitialStopPrice = OrderConfirmationExtensions.GetTrailInitialStopPrice(OrderPlacementRequest, l1Data);
            EstimateCost = InitialStopPrice * OrderPlacementRequest.Quantity.Quantity;
        }
    }
}

public static class OrderConfirmationExtensions
{
    /// <summary>
    /// Both prices are formatted as currency in the current culture. Buy sides put the LMT text
    /// first, and other sides put the Stop-MKT text first.
    /// </summary>
    public static string GetRangeDetails(OrderPlacementRequest order) => order.Side is FixSide.Buy or FixSide.BuyMinus
        ? $"LMT at {order.StopPrice.Price:C}, Stop-MKT at {order.LimitPrice.Price:C}"
        : $"Stop-MKT at {order.StopPrice.Price:C}, LMT at {order.LimitPrice.Price:C}";

    /// <summary>
    /// Returns zero when the quote or the order is missing. With no peg instructions it returns the
    /// side's reference price; otherwise it moves that price by the peg difference, up for buys and
    /// down for sells.
    /// </summary>
    public static decimal GetTrailInitialStopPrice(OrderPlacementRequest order, ILevel1DataEx? l1Data)
    {
        if (l1Data == null || order == null)
        {
            return decimal.Zero;
        }

        var lastPrice = GetTrailStopLastPrice(order.Side, l1Data);
        if (order.PegInstructions == null)
        {
            return lastPrice;
        }

        // A percentage offset scales with the price: an ask of 50 and difference 2 gives 51 for a
        // buy and 49 for a sell. An amount offset (the ticket's dollar trail, TrailingAmountDollars)
        // adds or subtracts 2 directly, giving 52 or 48.
        return order.Side switch
        {
            FixSide.Buy or FixSide.BuyMinus => order.PegInstructions.Value.PegOffsetType is not (FixPegOffsetType.Amount or FixPegOffsetType.TrailingAmountDollars)
                ? lastPrice + ((decimal)order.PegInstructions.Value.PegDifference / 100 * lastPrice)
                : lastPrice + (decimal)order.PegInstructions.Value.PegDifference,
            FixSide.Sell or FixSide.SellShort or FixSide.ShortHilite => order.PegInstructions.Value.PegOffsetType is not (FixPegOffsetType.Amount or FixPegOffsetType.TrailingAmountDollars)
                ? lastPrice - ((decimal)order.PegInstructions.Value.PegDifference / 100 * lastPrice)
                : lastPrice - (decimal)order.PegInstructions.Value.PegDifference,
            _ => lastPrice,
        };
    }

    /// <summary>
    /// Callers must pass non-null quotes. A null Ask, Bid or Last on the chosen side throws on the
    /// cast. A short sale is on the sell side also as ShortHilite, the side the ticket keeps for its
    /// confirmation.
    /// </summary>
    public static decimal GetTrailStopLastPrice(FixSide side, ILevel1DataEx? l1Data)
    {
        // Sides outside the buy and sell groups fall back to the last trade price.
        return side switch
        {
            FixSide.Buy or FixSide.BuyMinus => (decimal)l1Data!.Ask,
            FixSide.Sell or FixSide.SellShort or FixSide.ShortHilite => (decimal)l1Data!.Bid,
            _ => (decimal)l1Data!.Last,
        };
    }
}
