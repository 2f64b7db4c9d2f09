using BaseUtils.Markets;
using caltaVan.UI.PortfolioWatch.Services;
using caltaVan.UI.PortfolioWatch.ViewModels;
using DynamicData;
using RalvoLio.DataClient.OrderService;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.DataClient.Validators;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.DataClient.Interfaces;
using static DalmeTix.Tests.caltaVan.OrderRecapTests;

namespace DalmeTix.Tests.PortfolioWatch;

public class ReplaceOrderTests
{
    private sealed record Trade(TimeSpan Time, double Price, int Size, byte Market, double VWAP, long Volume, byte Flags = 0, byte Condition = 0) : ITrade;

    private static PortfolioOrder Working(FixOrderType type, decimal limit, decimal stop) => new(new Order
    {
        Account = "ACC1", UserOrdId = "U7", Symbol = "IBM", TradedSymbol = "IBM", Side = FixSide.Buy, Route = "SMART",
        SecurityType = SecurityType.STK, Type = type, PriceLMT = limit, PriceStop = stop, Quantity = 500m, LvsQty = 200m,
        Status = FixOrderStatus.PartiallyFilled,
    });

    private static OrderReplacementService Service(params IPortfolioOrder[] open)
    {
        // Only the given open orders (none: no range or conditional pair); IBM last traded at 99.25.
        var l1 = new Level1Data("IBM", (_, _) => { }, new ExchangeProvider(), new DateTimeProvider());
        l1.ProcessTrade(new Trade(new TimeSpan(11, 0, 0), 99.25, 100, 1, 99, 1000));
        var orders = new SourceCache<IPortfolioOrder, OrderId>(o => new OrderId(o.UserOrderId));
        orders.AddOrUpdate(open);
        var account = Fake<IPortfolioAccount>.Of((m, _) => m.Name == "get_AllOrders" ? orders.AsObservableCache() : null);
        var accounts = Fake<IPortfolioAccountProvider>.Of((m, _) => m.Name == "get_CurrentAccount" && open.Length > 0 ? account : null);
        var market = Fake<IMarketDataProvider>.Of((m, _) => m.Name == "GetLevel1Data" ? l1 : null);
        return new OrderReplacementService(accounts, market);
    }

    [Fact]
    public void The_replace_editor_prefills_the_working_order_checks_the_edit_and_builds_the_replacement()
    {
        var service = Service();
        var limitOrder = Working(FixOrderType.Limit, 101.5m, 0m);
        var editor = new ReplaceOrderViewModel(limitOrder, service);

        // Prefilled with what is left open and the order's limit; only the limit field is offered.
        Assert.True(editor.CanReplace);
        Assert.Equal((true, false, 200m, 101.5m), (editor.ShowLimit, editor.ShowStop, editor.Quantity, editor.LimitPrice));

        editor.Quantity = 0m;
        Assert.Equal("Quantity must be greater than zero.", editor.GetConfirmError());
        Assert.False(editor.ConfirmCommand.CanExecute(null));
        editor.Quantity = 300m;
        editor.LimitPrice = -1m;
        Assert.Equal("Limit price is invalid.", editor.GetConfirmError());
        editor.LimitPrice = 102m;
        Assert.Null(editor.GetConfirmError());

        var request = Assert.Single(service.BuildReplacementRequests(limitOrder, editor.Context!, editor.Quantity, editor.LimitPrice, editor.StopPrice));
        Assert.Equal(("ACC1", FixOrderType.Limit, 300m, 102m, "U7"),
            (request.Account, request.OrderType, (decimal)request.Quantity, (decimal)request.LimitPrice, request.ReferenceUserOrderId));

        // A plain stop carries the market's last price as its limit and takes the new stop.
        var stopOrder = Working(FixOrderType.Stop, 0m, 95m);
        var stopRequest = Assert.Single(service.BuildReplacementRequests(stopOrder, service.Analyze(stopOrder), 200m, 0m, 96m));
        Assert.Equal((99.25m, 96m), ((decimal)stopRequest.LimitPrice, (decimal)stopRequest.StopPrice));

        // A limit-on-close order's limit field opens at its limit (not 0, which the replacement
        // would be refused for once the order is cancelled) and takes the limit entered.
        var onClose = Working(FixOrderType.LimitOnClose, 101.5m, 0m);
        Assert.Equal(101.5m, new ReplaceOrderViewModel(onClose, service).LimitPrice);
        Assert.Equal(102m, (decimal)Assert.Single(service.BuildReplacementRequests(onClose, service.Analyze(onClose), 200m, 102m, 0m)).LimitPrice);
        // So does a limit-on-open order, whose limit the ticket sets as a limit-on-close order's.
        var onOpen = new ReplaceOrderViewModel(Working(FixOrderType.LimitOnOpen, 101.5m, 0m), service);
        Assert.Equal((true, 101.5m), (onOpen.ShowLimit, onOpen.LimitPrice));
        Assert.Equal(102m, (decimal)Assert.Single(service.BuildReplacementRequests(onOpen.Order, onOpen.Context, 200m, 102m, 0m)).LimitPrice);

        // An order whose type was never set cannot be replaced at all.
        Assert.False(new ReplaceOrderViewModel(Working(FixOrderType.None, 0m, 0m), service).CanReplace);
    }

    // A multi-leg credit order (stored with a negative net limit) shows its limit as a magnitude;
    // the replacement carries the negative back and the check Submit runs lets it through.
    [Fact]
    public void A_multi_leg_credit_order_is_replaced_with_its_negative_limit()
    {
        var service = Service();
        var spread = new PortfolioOrder(new Order
        {
            Account = "ACC1", UserOrderId = "U9", Symbol = "IBM", Side = FixSide.Sell, Route = "SMART", MlegID = 77,
            Type = FixOrderType.Limit, PriceLMT = -1.25m, Quantity = 5m, LvsQty = 5m,
            Status = FixOrderStatus.New,
        });
        var editor = new ReplaceOrderViewModel(spread, service);
        Assert.Equal(1.25m, editor.LimitPrice);

        var request = Assert.Single(service.BuildReplacementRequests(spread, editor.Context, editor.Quantity, 1.30m, editor.StopPrice));
        Assert.Equal((-1.30m, "U9"), ((decimal)request.LimitPrice, request.ReferenceUserOrderId));
        Assert.True(new OrderValidator().Validate(request).IsValid);

        // So is one that is the first leg of a conditional order.
        PortfolioOrder Leg(string id, long mleg, decimal limit) => new(new Order
        {
            Account = "ACC1", UserOrderId = id, Symbol = "IBM", Side = FixSide.Sell, Route = "SMART", MlegID = mleg,
            Type = FixOrderType.Limit, PriceLMT = limit, Quantity = 5m, LvsQty = 5m, Status = FixOrderStatus.New,
        });
        var (first, second) = (Leg("X.B1.1", 77, -1.25m), Leg("X.B1.2", 78, 101m));
        service = Service(first, second);
        editor = new ReplaceOrderViewModel(first, service);
        Assert.Equal((true, 1.25m), (editor.Context.IsConditional, editor.LimitPrice));
        var requests = service.BuildReplacementRequests(first, editor.Context, editor.Quantity, 1.30m, editor.StopPrice);
        Assert.Equal([(-1.30m, "X.B1.1"), (101m, "X.B1.2")], requests.Select(r => ((decimal)r.LimitPrice, r.ReferenceUserOrderId)));
    }
}
