using System.Reactive.Subjects;
using System.Reflection;
using BaseUtils.Markets;
using caltaVan.Ticket;
using caltaVan.UI.Ticket.OrderConfirmation;
using caltaVan.UI.PositionDisplay;
using caltaVan.UI.Ticket;
using DalmeTix.Tests.caltaVanConnect;
using DalmeTix.Tests.caltaVan;
using DalmeTix.Tests.RalvoLio;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RalvoLio.DataClient.DataServices.Accounts;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.DataClient.Interfaces;

using static DalmeTix.Tests.DataClient.PortfolioAccountTotalsTests;

namespace DalmeTix.Tests.caltaVanUI;

// The tickets send through the data client's order placement (TicketViewModel.SendOrder and
// SendConfirmedOrder), show its result as an OrderResult and the symbol's position in their
// position bar, against local servers.
[Collection(nameof(ConnectTestSettings))]
public class TicketOrderTests
{
    // The ticket as its component makes it: NewOrderTicketViewModel asks the services for a
    // TicketViewModel, whose constructor takes WPF's Dispatcher and so cannot run here. The ticket is
    // made without it and each field its constructor and initializers fill is given, by its type, the
    // service the container would hand over or, where the type is made without arguments, a new one
    // (its route, TIF and order type lists, its settings, its symbol subject); WPF's types (the
    // Dispatcher, the hot key deck that takes it) do not load and stay out. As the constructor's
    // route subscription does first, it takes the routes the data client holds; then the window
    // sets the symbol, order type, price and quantity.
    internal static TicketViewModel Ticket(IServiceProvider services, long quantity, bool confirm, List<FixOrderType>? orderTypes = null)
    {
        var ticket = LinkGroupTests.Uninitialized<TicketViewModel>();
        foreach (var field in typeof(TicketViewModel).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Where(f => f.IsInitOnly || f.IsPublic))
        {
            try { field.SetValue(ticket, services.GetService(field.FieldType) ?? field.FieldType.GetConstructor(Type.EmptyTypes)?.Invoke(null)); }
            catch (FileNotFoundException) { }
        }
        services.GetRequiredService<IRouteFeatureProvider>().ProcessRouteFeatures(
            [new RouteFeature { RouteName = "SMART", SecurityTypes = [SecurityType.Stock], OrderTypes = orderTypes ?? [FixOrderType.Market, FixOrderType.Limit], TimesInForce = [FixTimeInForce.Day, FixTimeInForce.GoodTillCancel] }]);
        typeof(TicketViewModel).GetMethod("OnRouteFeaturesChanged", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(ticket, null);

        ticket.TicketSettingsVM.ConfirmOrderPlacement = confirm;
        ticket.Symbol = "MSFT";
        ticket.OrderType = FixOrderType.Limit;
        ticket.TargetPrice = 10.5m;
        ticket.Quantity = quantity;
        return ticket;
    }

    [Fact]
    public Task Buy_waits_for_the_confirmation_then_reaches_the_accounts_server_while_zero_shares_send_nothing() => OrderWindowsTests.LoggedOn(async (accountsServer, services, _) =>
    {
        var zero = Ticket(services, 0, confirm: false);
        await zero.OrderButtonCommand.ExecuteAsync("Buy");
        Assert.Empty(accountsServer.Requests);
        Assert.Equal("Order:  was rejected: 'Quantity' must be greater than '0'.", zero.MsgPayload.Message);

        var ticket = Ticket(services, 100, confirm: true);
        await ticket.OrderButtonCommand.ExecuteAsync("Buy");
        Assert.True(ticket.ConfirmingOrder);
        Assert.Empty(accountsServer.Requests);
        await ticket.ConfirmationCommand.ExecuteAsync("send");
        var sent = accountsServer.Requests.Take();
        Assert.Equal(("POST", "/api/accounts/orders/placeorder"), (sent.Method, sent.PathAndQuery));
        var order = JsonConvert.DeserializeObject<PlaceOrderModel>(sent.Body)!;
        Assert.Equal(("MSFT", 100m, FixOrderType.Limit, 10.5m, "SMART"), (order.Symbol, order.OrderQuantity, order.OrderType, order.LimitPrice, order.Route));
        Assert.Equal(($"Order: {order.UserOrderId} was received.", false), (ticket.MsgPayload.Message, ticket.ConfirmingOrder));
    });

    [Fact]
    public async Task The_position_bar_shows_the_accounts_position_in_the_tickets_symbol()
    {
        using var accountsServer = new LocalHttpServer((request, _) => request.Url!.AbsolutePath switch
        {
            "/api/accounts/getAccount/ACC1" => (200, """{"account":"ACC1"}"""),
            "/api/accounts/positions/ACC1" => (200, """[{"Account":"ACC1","DBPositionId":5,"Symbol":"IBM","TradedSymbol":"IBM","Shares":-200,"PriceAvg":118,"DayOvr":""}]"""),
            _ => (200, "[]"),
        });
        ConnectTestSettings.Set("AccountsUrl", accountsServer.Url);
        using var services = ConnectTestSettings.DataClientServices(s => s.AddSingleton(new PortfolioManager()));
        var portfolio = services.GetRequiredService<PortfolioManager>();
        // As TicketViewModel makes it: on the current account, following the ticket's symbol.
        var symbols = new Subject<string>();
        using var bar = new PositionDisplayViewModel(portfolio, new ImmediateUi(), portfolio, symbols, new TicketSettingsViewModel());
        symbols.OnNext("IBM");

        await services.GetRequiredService<SubscriptionManager>().RequestChangeAccount("ACC1");
        await Until(() => bar.Quantity == -200);
        Assert.Equal(118m, bar.AvgPrice);

        // A symbol the account holds none of shows blanks; so does the symbol once its position is
        // closed (the accounts hub's update, as SRAccountsManager hands it on).
        symbols.OnNext("MSFT");
        Assert.Null(bar.Quantity);
        symbols.OnNext("IBM");
        await Until(() => bar.Quantity == -200);
        services.GetRequiredService<global::RalvoLio.DataClient.DataServices.Accounts.IAccountApiDataService>().Dispatch(new global::RalvoLio.Models.Accounts.Position { Account = "ACC1", DBPositionId = 5, Symbol = "IBM", TradedSymbol = "IBM", Shares = 0, Realized = 40, DayOvr = "" });
        await Until(() => bar.Quantity == null);
        Assert.Null(bar.AvgPrice);
    }
    // A trailing stop with a dollar trail (the ticket's Price toggle): the confirmation the ticket
    // shows over its pending request puts the initial stop the trail's dollars above the ask for a
    // buy, not that percent of it, and below the bid for a short sale (which the ticket keeps as
    // ShortHilite for its confirmation).
    [Fact]
    public Task A_dollar_trail_puts_the_confirmations_initial_stop_its_dollars_from_the_quote() => OrderWindowsTests.LoggedOn(async (_, services, _) =>
    {
        var quote = OrderRecapTests.Fake<ILevel1DataEx>.Of((m, _) => m.Name switch { "get_Ask" => 50.0, "get_Bid" => 49.9, "get_Last" => 49.95, _ => null });
        var ticket = Ticket(services, 100, confirm: true);
        ticket.OrderType = FixOrderType.TrailingStop;
        ticket.TrailAmount = 0.5m;
        await ticket.OrderButtonCommand.ExecuteAsync("Buy");
        Assert.Equal(50.5m, OrderConfirmationExtensions.GetTrailInitialStopPrice(ticket.OrderPlacementRequest, quote));

        await ticket.ConfirmationCommand.ExecuteAsync("cancel");
        await ticket.OrderButtonCommand.ExecuteAsync("SellShort");
        Assert.Equal(49.4m, OrderConfirmationExtensions.GetTrailInitialStopPrice(ticket.OrderPlacementRequest, quote));
    });

    // Cancel Last on an AA ticket takes AA's working order, not the newer one of AAPL, whose symbol
    // starts with AA.
    [Fact]
    public async Task Cancel_last_takes_the_working_order_of_the_tickets_own_symbol()
    {
        using var server = new LocalHttpServer((request, _) => request.Url!.AbsolutePath switch
        {
            "/api/accounts/getAccount/ACC1" => (200, """{"account":"ACC1"}"""),
            "/api/accounts/orders/ACC1" => (200, """
                [{"AccountId":"ACC1","UserOrderId":"U1","Symbol":"AA","TradedSymbol":"AA","SecurityType":1,"Side":49,"OrderQuantity":100,"LeavesQuantity":100,"LimitPrice":40,"OrderStatus":48,"StartTime":"2026-12-14T09:30:00"},
                 {"AccountId":"ACC1","UserOrderId":"U2","Symbol":"AAPL","TradedSymbol":"AAPL","SecurityType":1,"Side":49,"OrderQuantity":50,"LeavesQuantity":50,"LimitPrice":190,"OrderStatus":48,"StartTime":"2026-12-14T09:31:00"}]
                """),
            "/api/accounts/orders/cancelorder" => (200, "\"Success\""),
            _ => (200, "[]"),
        });
        ConnectTestSettings.Set("AccountsUrl", server.Url);
        using var services = ConnectTestSettings.DataClientServices(s => s.AddSingleton(new PortfolioManager()));
        await services.GetRequiredService<SubscriptionManager>().RequestChangeAccount("ACC1");
        var ticket = Ticket(services, 100, confirm: false);
        ticket.TicketSettingsVM.ConfirmCxlLast = false;
        ticket.Symbol = "AA";

        await ticket.ReplaceCancelLastCommand.ExecuteAsync("cancel");
        var cancel = JObject.Parse(server.Requests.Single(r => r.PathAndQuery == "/api/accounts/orders/cancelorder").Body);
        Assert.Equal(("U1", "AA"), ((string?)cancel["UserOrderId"], (string?)cancel["Symbol"]));
    }

    // Replace Last cancels the ticket symbol's working order and sends the replacement once the
    // cancel shows, so the old order does not stay working beside it.
    [Fact]
    public Task Replace_last_cancels_the_working_order_before_sending_its_replacement() => OrderWindowsTests.LoggedOn(async (accountsServer, services, _) =>
    {
        services.GetRequiredService<IAccountApiDataService>().Dispatch(new ExecutionReportDto { Account = "ACC1", UserOrderId = "U1", Symbol = "MSFT", SecurityType = SecurityType.Stock,
            Side = FixSide.Buy, OrderType = FixOrderType.Limit, OrderPrice = 10m, OrderQty = 100m, LeavesQty = 100m, Route = "SMART", ExecType = FixExecutionReport.New });
        var ticket = Ticket(services, 100, confirm: false);
        ticket.TicketSettingsVM.ConfirmRplLast = false;
        await Until(() => services.GetRequiredService<global::RalvoLio.DataClient.OrderService.IOrderDataService>().GetOpenOrderBySymbol(global::RalvoLio.Models.DataClient.Enums.OrderSelectionType.Last, "MSFT", SecurityType.Stock) != null);

        await ticket.ReplaceCancelLastCommand.ExecuteAsync("replace");
        Assert.Equal("/api/accounts/orders/cancelorder", accountsServer.Requests.Take().PathAndQuery);
        var placed = accountsServer.Requests.Take();
        Assert.Equal(("/api/accounts/orders/placeorder", "U1", 10.5m), (placed.PathAndQuery, (string?)JObject.Parse(placed.Body)["ReferenceUserOrderId"], (decimal)JObject.Parse(placed.Body)["LimitPrice"]!));
    });

    // A pegged order takes the Peg Offset typed in the ticket, in dollars, under the peg type its
    // Peg list offers.
    [Fact]
    public Task A_pegged_order_carries_the_tickets_peg_offset() => OrderWindowsTests.LoggedOn(async (_, services, _) =>
    {
        var ticket = Ticket(services, 100, confirm: true);
        ticket.OrderType = FixOrderType.Pegged;
        ticket.SelectedExecInst = FixExecInst.Request_Discretion;
        ticket.PegOffset = 0.05m;
        await ticket.OrderButtonCommand.ExecuteAsync("Buy");
        Assert.Equal((FixPegOffsetType.TrailingAmountDollars, 0.05m), (ticket.OrderPlacementRequest.PegInstructions!.Value.PegOffsetType, (decimal)ticket.OrderPlacementRequest.PegInstructions!.Value.PegDifference));
    });
}
