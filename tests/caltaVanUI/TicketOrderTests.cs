using System.Reactive.Subjects;
using System.Reflection;
using BaseUtils.Markets;
using caltaVan.Ticket;
using caltaVan.UI.HotKeyControls;
using caltaVan.UI.HotKeysForm.Entities;
using caltaVan.UI.PositionDisplay;
using caltaVan.UI.Ticket;
using DalmeTix.Tests.caltaVanConnect;
using DalmeTix.Tests.caltaVan;
using DalmeTix.Tests.RalvoLio;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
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
    // The ticket as its window binds it: route, type, TIF, symbol, price and quantity set, on the
    // data client's account. TicketViewModel takes WPF's Dispatcher, so it is made without its
    // constructor and given what its pickers set; its Buy and Confirm buttons' commands then run.
    private static TicketViewModel Ticket(IServiceProvider services, PortfolioManager portfolio, long quantity, bool confirm)
    {
        var ticket = LinkGroupTests.Uninitialized<TicketViewModel>();
        var smart = new RouteFeature { RouteName = "SMART", SecurityTypes = [SecurityType.Stock], OrderTypes = [FixOrderType.Limit], TimesInForce = [FixTimeInForce.Day] };
        foreach (var (field, value) in new (string, object)[] { ("_portfolioAccountProvider", portfolio), ("_orderPlacementService", services.GetRequiredService<IOrderPlacementService>()),
                     ("_route", new RouteFacade(smart)), ("_tif", FixTimeInForce.Day), ("_orderType", FixOrderType.Limit), ("_symbol", "MSFT"), ("_targetPrice", 10.5m),
                     ("_quantity", quantity), ("<TicketSettingsVM>k__BackingField", new TicketSettingsViewModel { ConfirmOrderPlacement = confirm }) })
            typeof(TicketViewModel).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(ticket, value);
        return ticket;
    }

    [Fact]
    public Task Buy_waits_for_the_confirmation_then_reaches_the_accounts_server_while_zero_shares_send_nothing() => OrderWindowsTests.LoggedOn(async (accountsServer, services, portfolio) =>
    {
        var zero = Ticket(services, portfolio, 0, confirm: false);
        await zero.OrderButtonCommand.ExecuteAsync("Buy");
        Assert.Empty(accountsServer.Requests);
        Assert.Equal("Order:  was rejected: 'Quantity' must be greater than '0'.", zero.MsgPayload.Message);

        var ticket = Ticket(services, portfolio, 100, confirm: true);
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

    // A hot key whose order type the editor leaves at no change stores none; the adapter hands it
    // to the ticket as Undefined, which the ticket's hot key path reads as "keep the ticket's type"
    // (TicketViewModel.OnHotKeyExecuted). The path itself takes an IHotKey, whose font members are
    // WPF types, so no hot key can reach it here.
    [Fact]
    public void A_hot_key_left_at_no_order_type_reaches_the_ticket_as_Undefined()
    {
        var result = typeof(HotKeyEditorState).Assembly.GetType("caltaVan.Services.HotKeys.HotkeyExecutionResult")!;
        IHotKeyExecutionResult Saved(HotKeyEditorState editor)
        {
            var hotkey = new Hotkey { HotKeyAction = HotKeyAction.SetupOrSendOrder };
            editor.ApplyTo(hotkey, HotKeyAction.SetupOrSendOrder);
            return (IHotKeyExecutionResult)Activator.CreateInstance(result, hotkey)!;
        }

        var buy = Saved(new HotKeyEditorState { Side = SidesType.Buy, QuantityType = QuantityType.Shares, Quantity = 200, AutoSendOrder = true });
        Assert.Equal((FixOrderType.Undefined, "Buy", 200), (buy.OrderType, buy.Side, buy.Quantity));
        Assert.Equal(FixOrderType.Stop, Saved(new HotKeyEditorState { Side = SidesType.Sell, OrderType = FixOrderType.Stop }).OrderType);
    }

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

        // A symbol the account holds none of shows blanks.
        symbols.OnNext("MSFT");
        Assert.Null(bar.Quantity);
    }
}
