using System.Reactive.Subjects;
using caltaVan.UI.PositionDisplay;
using caltaVan.UI.Ticket;
using DalmeTix.Tests.caltaVanConnect;
using DalmeTix.Tests.caltaVan;
using DalmeTix.Tests.RalvoLio;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;

using static DalmeTix.Tests.DataClient.PortfolioAccountTotalsTests;

namespace DalmeTix.Tests.caltaVanUI;

// The tickets send through the data client's order placement (TicketViewModel.SendOrder and
// SendConfirmedOrder), show its result as an OrderResult and the symbol's position in their
// position bar. TicketViewModel itself cannot be built here: it takes WPF's Dispatcher, whose type
// initializer calls into user32. So the order goes through the data client as the ticket builds and
// sends it, and the position bar is made as the ticket makes it, against local servers.
[Collection(nameof(ConnectTestSettings))]
public class TicketOrderTests
{
    [Fact]
    public Task A_buy_reaches_the_accounts_server_and_comes_back_received_while_zero_shares_send_nothing() => OrderWindowsTests.LoggedOn(async (accountsServer, services, _) =>
    {
        var placement = services.GetRequiredService<IOrderPlacementService>();
        // A 100-share limit buy at 10.50, built as the ticket's GetOrderPlacementRequest builds it.
        var buy = new EquityOrderPlacementRequestBuilder().WithSide(FixSide.Buy).WithType(FixOrderType.Limit).WithLimit(10.5m)
            .WithStop(0m).WithQuantity(100).WithMethod(OrderMethod.Undefined).WithOpenClose(FixOpenClose.Open).WithMaxDisplay(0)
            .WithPegInstructions(new PegInstructions(FixPegOffsetType.Undefined, 0m)).WithInstrument("MSFT").WithAccount("ACC1")
            .WithRoute("SMART").WithTimeInForce(FixTimeInForce.Day).Build();

        var zero = await placement.Submit(buy with { Quantity = new OrderQuantity(0) });
        Assert.Empty(accountsServer.Requests);
        Assert.Equal("Order:  was rejected: 'Quantity' must be greater than '0'.",
            new OrderResult(zero.OrderId.Id, zero.Successful, zero.RejectReason.Text).FormattedMessage);

        var placed = await placement.Submit(buy);
        var sent = accountsServer.Requests.Take();
        Assert.Equal(("POST", "/api/accounts/orders/placeorder"), (sent.Method, sent.PathAndQuery));
        var order = JObject.Parse(sent.Body);
        Assert.Equal(("MSFT", 100m, 10.5m, "SMART"), ((string)order["Symbol"]!, (decimal)order["OrderQuantity"]!, (decimal)order["LimitPrice"]!, (string)order["Route"]!));
        Assert.Equal($"Order: {placed.OrderId.Id} was received.",
            new OrderResult(placed.OrderId.Id, placed.Successful, placed.RejectReason.Text).FormattedMessage);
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

        // A symbol the account holds none of shows blanks.
        symbols.OnNext("MSFT");
        Assert.Null(bar.Quantity);
    }
}
