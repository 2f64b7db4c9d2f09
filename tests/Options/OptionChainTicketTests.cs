/*
 * Drives the option chain's order ticket and its confirmation against a local HTTP server and,
 * where orders are sent, a loopback data-server connection. Sent orders are read back as the JSON
 * the server received and checked field by field. The profit analysis is checked on its own, with
 * legs added directly.
 */
using System.Net;
using System.Net.Sockets;
using System.Reactive.Concurrency;
using BaseUtils.Markets;
using caltaVan.Context;
using caltaVan.UI.OptionChain;
using caltaVan.UI.OptionChain.OrderConfirmation;
using caltaVan.UI.OptionsMontage;
using DalmeTix.Tests.caltaVan;
using DalmeTix.Tests.caltaVanConnect;
using DalmeTix.Tests.NewsFeed;
using DalmeTix.Tests.RalvoLio;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient.Options;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.Login;

using static DalmeTix.Tests.Protocol.QuotesProtocolTests;

namespace DalmeTix.Tests.Options;

// The option chain's order ticket: legs clicked in the chain loaded from the data client become
// one order placed through the data client; the profit analysis of the order's legs.
[Collection(nameof(ConnectTestSettings))]
public class OptionChainTicketTests
{
    /// <summary>
    /// Matches the one expiration the server's chain metadata lists, so the clicks below land on
    /// its strikes.
    /// </summary>
    private static readonly DateTime February = new(2027, 2, 19);

    [Fact]
    public async Task Two_clicks_in_the_chain_after_a_closed_positions_legs_were_deleted_make_a_vertical_spread_placed_as_one_day_limit_order_for_1()
    {
        // Answers the QCHN chain metadata with one expiration holding strikes 95, 100 and 105, and
        // every order placement with "ok"; any other path gets 404. Trailing slashes are trimmed
        // so both forms of a path match.
        using var server = new LocalHttpServer((request, _) => request.Url!.AbsolutePath.TrimEnd('/') switch
        {
            "/api/options/alloptions/QCHN" => (200, """
                {"Root":{"Root":"QCHN","Underlying":"QCH","ContractUnit":100},
                 "All":[{"Date":{"Year":2027,"Month":2,"Day":19},"Strikes":[95,100,105]}]}
                """),
            "/api/accounts/orders/placeorder" => (200, "\"ok\""),
            _ => (404, "{}"),
        });
        // The chain load and the order posts both go to this server and are recorded in
        // server.Requests.
        ConnectTestSettings.Set("PlatformSupportUrl", server.Url);
        ConnectTestSettings.Set("AccountsUrl", server.Url);
        var services = ConnectTestSettings.DataClientServices(s => s.AddSingleton(new PortfolioManager()));
        var portfolio = services.GetRequiredService<PortfolioManager>();
        // ACC1 becomes the current account, which the placed order carries as its Account.
        portfolio.ProcessAccount(new Account { AccountId = "ACC1", LegacyAccountId = 7 });
        portfolio.ChangeCurrentAccount("ACC1");
        var routes = services.GetRequiredService<IRouteFeatureProvider>();
        // OPTX is the only route serving options, and it is the route the spread order is sent
        // with.
        routes.ProcessRouteFeatures([new RouteFeature { RouteName = "OPTX", SecurityTypes = [SecurityType.Option] }]);
        var manager = services.GetRequiredService<SubscriptionManager>();
        // Port 0 lets the system pick a free loopback port for the data-server listener.
        var dataServer = new TcpListener(IPAddress.Loopback, 0);
        try
        {
            // Orders go out only while the data server connection is up.
            using var client = await LogOn(manager, dataServer);

            using var ticket = new OptionChainOrderTicketViewModel(services.GetRequiredService<IOrderPlacementService>(), portfolio, routes, new ImmediateUi());
            using var chain = await services.GetRequiredService<IOptionMetaDataProvider>().LoadForSymbol("QCHN").WaitAsync(TimeSpan.FromSeconds(20));
            ticket.SetMetaData(chain);
            // Closing a position of 5 calls (no quote yet) makes a market order selling 5 of the
            // contract (the leg's traded symbol; its symbol is the underlying); its leg deleted in the
            // legs grid (Delete key), the first click in the chain starts the ticket again.
            var held = new PortfolioPositionLeg { SecurityType = SecurityType.Option, Side = FixPositionSide.Long, Shares = 5, Symbol = "QCH", TradedSym = "QCHN  270219C00095000", RootSymbol = "QCHN" };
            await ticket.LoadPositionContextAsync(new PositionLegContext(held), null!);
            Assert.Equal((FixOrderType.Market, 5), (ticket.Order.OrderType, ticket.Order.Quantity));
            Assert.Equal(("QCHN  270219C00095000", FixSide.Sell), (ticket.Order.Legs.Single().Symbol, ticket.Order.Side));
            // Sent, it closes the position (as the portfolio's own liquidation marks it).
            ticket.Order.IsConfirmOrderPlacement = false;
            await Locates.LocatorFlowTests.WaitUntil(() => manager.Connected);
            await ticket.SendOrderCommand.ExecuteAsync(null);
            // Only one placement has been posted at this point, so Single finds the closing order;
            // its OpenClose field parses as Close.
            Assert.Equal(FixOpenClose.Close, Newtonsoft.Json.Linq.JObject.Parse(server.Requests.Single(r => r.PathAndQuery == "/api/accounts/orders/placeorder").Body)["OpenClose"]!.ToObject<FixOpenClose>());
            ticket.Order.Legs.Remove(ticket.Order.Legs.Single());
            Assert.Equal((FixOrderType.Market, 5), (ticket.Order.OrderType, ticket.Order.Quantity));
            // The first click takes the 100 call from its ask of 3 and resets the ticket to a
            // limit order for 1.
            await ticket.AddLegsFromChainAsync(February, 100m, FixPutCall.Call, QuoteType.AskOrFar, 3m);
            Assert.Equal((FixOrderType.Limit, 1), (ticket.Order.OrderType, ticket.Order.Quantity));
            await ticket.AddLegsFromChainAsync(February, 105m, FixPutCall.Call, QuoteType.BidOrNear, 1m);
            // 102 is not one of the expiration's strikes, so this click adds no leg, as the legs
            // checked next show.
            await ticket.AddLegsFromChainAsync(February, 102m, FixPutCall.Call, QuoteType.AskOrFar, 2m);

            Assert.Equal(["QCHN  270219C00100000", "QCHN  270219C00105000"], ticket.Order.Legs.Select(l => l.Symbol));
            // The lower-strike call bought and the higher-strike call sold, at the same
            // expiration, make the bull call vertical.
            Assert.Equal((Strategy.Spread, BaseUtils.MultiLeg.PairType.Vertical_BullcallSpread), (ticket.Order.Strategy, ticket.Order.PairType));
            // The net price 3 − 1 = 2 is paid, so the order is a buy at a target price of 2.
            Assert.Equal((FixSide.Buy, 2m), (ticket.Order.Side, ticket.Order.TargetPrice));

            await ticket.SendOrderCommand.ExecuteAsync(null);

            // Taken by the server but with no status on the data feed, the order's state is unknown: an alert, not a rejection.
            Assert.Equal("ALERT: Order status cannot be determined. Contact support ASAP.", ticket.StatusText);
            var placed = server.Requests.Last(r => r.PathAndQuery == "/api/accounts/orders/placeorder");
            // The order's Symbol is the root, while each leg below carries its full option symbol.
            Assert.Contains("\"Symbol\":\"QCHN\"", placed.Body);
            Assert.Contains("\"Account\":\"ACC1\"", placed.Body);
            Assert.Contains("\"Route\":\"OPTX\"", placed.Body);
            Assert.Contains("\"LimitPrice\":2.0", placed.Body);
            var order = Newtonsoft.Json.Linq.JObject.Parse(placed.Body);
            Assert.Equal((FixOrderType.Limit, FixTimeInForce.Day, 1m), (order["OrderType"]!.ToObject<FixOrderType>(), order["TimeInForce"]!.ToObject<FixTimeInForce>(), (decimal)order["OrderQuantity"]!));
            // The bought 100 call is written with Side 0 and the sold 105 call with Side 1, each
            // at ratio 1.
            Assert.Contains("{\"Symbol\":\"QCHN  270219C00100000\",\"Ratio\":1,\"Side\":0", placed.Body);
            Assert.Contains("{\"Symbol\":\"QCHN  270219C00105000\",\"Ratio\":1,\"Side\":1", placed.Body);
        }
        finally
        {
            // Runs even when an assertion fails, so no data-server connection or listening port
            // outlives the test.
            manager.StandardQuotes?.Disconnect();
            dataServer.Stop();
        }
    }

    // The routes the data client gets again (new route objects, as each load of them gives) leave the
    // route picked in the ticket's route box picked.
    [Fact]
    public void A_picked_route_stays_picked_when_the_routes_come_again()
    {
        var services = ConnectTestSettings.DataClientServices();
        var routes = services.GetRequiredService<IRouteFeatureProvider>();
        // Send runs once before the ticket is made, so its route list is filled, and once after
        // the pick.
        void Send() => routes.ProcessRouteFeatures([new RouteFeature { RouteName = "OPTA", SecurityTypes = [SecurityType.Option] }, new RouteFeature { RouteName = "OPTB", SecurityTypes = [SecurityType.Option] }]);
        Send();
        using var ticket = new OptionChainOrderTicketViewModel(services.GetRequiredService<IOrderPlacementService>(), new PortfolioManager(), routes, new ImmediateUi());
        ticket.Order.Route = ticket.Routes.Single(r => r.Name == "OPTB");

        Send();

        Assert.Equal(["OPTA", "OPTB"], ticket.Routes.Select(r => r.Name));
        // Compared by name, since the routes sent the second time are new objects.
        Assert.Equal("OPTB", ticket.Order.Route?.Name);
    }

    [Fact]
    public async Task The_confirmation_shows_the_order_with_its_legs_and_estimated_fees()
    {
        // Every request gets the same estimate: commission 1.25 and fees 0.02.
        using var server = new LocalHttpServer((_, _) => (200, """{"Commission":1.25,"Fees":0.02,"TransactionCostAnalysisUrl":""}"""));
        ConnectTestSettings.Set("AccountsUrl", server.Url);
        ConnectTestSettings.DataClientServices();
        using var order = new OrderParametersViewModel(NullService.Of<IOrderPlacementService>(), NullService.Of<IPortfolioAccountProvider>()) { Root = "QCHN" };
        order.Legs.Add(Call(FixSide.Buy, 100m, 3m));
        order.Legs.Add(Call(FixSide.Sell, 105m, 1m));
        // Quantity 1 with a multileg spread security type; the confirmation describes this request
        // alongside the order's legs.
        var request = new EquityOrderPlacementRequestBuilder().WithInstrument("QCHN").WithQuantity(1m).Build() with { SecurityType = SecurityType.MultilegSpread };

        using var confirmation = new OptionChainOrderConfirmationViewModel(request, order);
        await confirmation.LoadAsync();

        var rows = confirmation.Fields.ToDictionary(f => f.Label, f => f.Value);
        var expiry = DateTime.Today.AddDays(30).ToString("MM/dd/yyyy");
        Assert.Equal("Multi-Leg Order Confirmation", confirmation.Title);
        // The fee row is 1.25 + 0.02 = 1.27.
        Assert.Equal(("QCHN", "Buy", "Spread", "$1.27 (estimate)"), (rows["Root Symbol:"], rows["Buy/Sell:"], rows["Strategy:"], rows["Fees/Commissions:"]));
        Assert.Equal($"Buy  1 QCHN  {expiry} $100.00  Call{Environment.NewLine}Sell  1 QCHN  {expiry} $105.00  Call", rows["Order Description:"]);
        // The net premium 3 − 1 = 2, times 100 for the one spread, is 200.00. Adding the 1.27 in
        // fees gives 201.27, paid, so a debit.
        Assert.Equal("$201.27 Debit", rows["Estimated Cost of Trade:"]);
    }

    // With the commission estimator turned off, the fees are the account service's estimate for the
    // order confirmed: its symbol and quantity.
    [Fact]
    public async Task The_confirmation_without_the_commission_estimator_shows_the_fees_estimated_for_its_order()
    {
        // Only a query naming symbol QCHN and quantity 3 gets the estimate, and anything else is
        // 404. A shown $1.27 therefore proves the request carried the confirmed order's symbol and
        // quantity.
        using var server = new LocalHttpServer((request, _) => request.Url!.Query.Contains("symbol=QCHN") && request.Url.Query.Contains("quantity=3")
            ? (200, """{"Commission":1.25,"Fees":0.02}""") : (404, "{}"));
        ConnectTestSettings.Set("AccountsUrl", server.Url);
        ConnectTestSettings.Set("FeatureFlagsUrl", server.Url);
        // The setting is shared by the whole test collection, so the finally block sets it back to
        // true.
        ConnectTestSettings.Set("Confirmation.UseCommissionEstimator", "false");
        try
        {
            var services = ConnectTestSettings.DataClientServices();
            services.GetRequiredService<ISecurityTokenProvider>().SecurityToken = new DalmeTixToken(AuthenticationTests.Jwt("trader.one"), "enc", null);
            using var order = new OrderParametersViewModel(NullService.Of<IOrderPlacementService>(), NullService.Of<IPortfolioAccountProvider>()) { Root = "QCHN" };
            var request = new EquityOrderPlacementRequestBuilder().WithInstrument("QCHN").WithQuantity(3m).Build() with { SecurityType = SecurityType.MultilegSpread };

            using var confirmation = new OptionChainOrderConfirmationViewModel(request, order);
            await confirmation.LoadAsync();

            Assert.Equal("$1.27 (estimate)", confirmation.Fields.Single(f => f.Label == "Fees/Commissions:").Value);
        }
        finally
        {
            ConnectTestSettings.Set("Confirmation.UseCommissionEstimator", "true");
        }
    }

    [Fact]
    public async Task A_ticket_without_legs_refuses_to_send()
    {
        var sent = false;
        // The fake placement service records whether it was called and returns null.
        var placement = OrderRecapTests.Fake<IOrderPlacementService>.Of((_, _) => { sent = true; return null; });
        using var order = new OrderParametersViewModel(placement, NullService.Of<IPortfolioAccountProvider>());

        var result = await order.SendOrder(confirm: false);

        Assert.False(result!.Value.Successful);
        // The placement service was never reached: the ticket refused before calling it.
        Assert.False(sent);
    }

    [Fact]
    public void The_profit_analysis_of_a_vertical_spread_gives_its_maximum_profit_and_loss_and_break_even()
    {
        using var order = new OrderParametersViewModel(NullService.Of<IOrderPlacementService>(), NullService.Of<IPortfolioAccountProvider>()) { Quantity = 2 };
        // Scheduler.Immediate runs the analysis's scheduled work at once, so each assertion sees
        // the legs added just before it.
        using var analysis = new ProfitAnalysisViewModel(order, Scheduler.Immediate);
        order.Legs.Add(Call(FixSide.Buy, 100m, 3m));
        order.Legs.Add(Call(FixSide.Sell, 105m, 1m));

        // Two spreads bought for 2.00: 200 a contract lost below 100, 300 gained above 105.
        Assert.Equal((600m, -400m), (analysis.MaxProfit, analysis.MaxLoss));
        // Break-even is the long strike plus the net debit: 100 + 2 = 102.
        Assert.Equal([102m], analysis.BreakEvens);
        var expiration = analysis.Curves.Single(c => c.Name == "Expiration").Points;
        // The expiration curve's first and last points sit on the two flat stretches, below 100
        // and above 105.
        Assert.Equal((-400d, 600d), (expiration[0].ProfitLoss, expiration[^1].ProfitLoss));

        // A second call sold leaves the position short a call: its loss has no bound above 110.
        order.Legs.Add(Call(FixSide.Sell, 110m, 0.5m));
        // The net debit is now 2 − 0.5 = 1.5. At 110 the calls are worth 10 − 5 − 0 = 5, so profit
        // is (5 − 1.5) × 100 × 2 = 700.
        Assert.Equal((700m, null), (analysis.MaxProfit, analysis.MaxLoss));
        // The lower break-even is 100 + 1.5 = 101.5. Above 110 the value falls one for one from 5
        // and meets the 1.5 debit at 113.5.
        Assert.Equal([101.5m, 113.5m], analysis.BreakEvens);
    }

    /// <summary>
    /// Each leg expires 30 days from today on root QCHN; its premium is the per-share price the
    /// analysis and confirmation use.
    /// </summary>
    private static OptionOrderLeg Call(FixSide side, decimal strike, decimal premium) => new()
    {
        SecurityType = SecurityType.Option, Side = side, PutCall = FixPutCall.Call, PriceStrike = strike,
        OptionExpirationDate = DateTime.Today.AddDays(30), RootSymbol = "QCHN", Premium = premium,
    };
}
