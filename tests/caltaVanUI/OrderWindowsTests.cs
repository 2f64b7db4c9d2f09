/*
 * Tests the Conditional Orders and Algo Orders logic without their windows. Route lists come from
 * route features fed to the data client's route provider. Conditional legs are made without a
 * constructor, with their private fields set by reflection to what the pickers would set. Orders
 * go out through the order placement service to a local accounts server. LoggedOn wires that
 * server to the account feed, so each order it receives comes back as an execution report through
 * the client. Another test reads the view's XAML and checks that its bindings name real
 * properties.
 */
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using BaseUtils.Markets;
using caltaVan;
using caltaVan.Binding;
using caltaVan.Ticket;
using caltaVan.UI.AlgoOrders;
using caltaVan.UI.ConditionalOrders.ViewModels;
using DalmeTix.Tests.caltaVanConnect;
using DalmeTix.Tests.RalvoLio;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RalvoLio.DataClient.DataServices.Accounts;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.DataClient.Validators;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.Algo;
using DalmeTix.Tests.caltaVan;
using static DalmeTix.Tests.Protocol.QuotesProtocolTests;

namespace DalmeTix.Tests.caltaVanUI;

// The Conditional Orders and Algo Orders windows: the order types and routes they offer come from
// the routes the data client holds, and their orders go out through the data client's order
// placement to the accounts server. Neither window can be made here (the conditional legs take WPF's
// Dispatcher, the algo window's controls fonts), so the legs are made without their constructor and
// given what the window's pickers set, and the algo entry sends as its Send button does.
[Collection(nameof(ConnectTestSettings))]
public class OrderWindowsTests
{
    /// <summary>
    /// Every route made here allows Day and ImmediateOrCancel as times in force.
    /// </summary>
    private static RouteFeature Route(string name, SecurityType[] securityTypes, params FixOrderType[] orderTypes) => new()
    {
        RouteName = name, SecurityTypes = [.. securityTypes], OrderTypes = [.. orderTypes], TimesInForce = [FixTimeInForce.Day, FixTimeInForce.ImmediateOrCancel],
    };

    /// <summary>
    /// Each field name must match a private field of the leg exactly, or GetField returns null and
    /// SetValue throws. The two backing fields get empty lists so that code adding to AllowedRoutes
    /// or AllowedTimeInForces has a list to work on. Quantity is always 100 and time in force Day.
    /// </summary>
    private static ConditionalOrderLegViewModel Leg(IPortfolioAccountProvider accounts, ConditionalOrderAction action, FixOrderType type, RouteFacade route, decimal? price = null, decimal? stop = null,
        IRouteFeatureProvider? routes = null)
    {
        var leg = LinkGroupTests.Uninitialized<ConditionalOrderLegViewModel>();
        foreach (var (field, value) in new (string, object?)[] { ("_portfolioAccountProvider", accounts), ("_action", action), ("_orderType", type), ("_route", route),
                     ("_timeInForce", FixTimeInForce.Day), ("_quantity", 100L), ("_price", price), ("_stopPrice", stop), ("_routeFeatureProvider", routes),
                     ("<AllowedRoutes>k__BackingField", new SimpleBindingList<RouteFacade>()), ("<AllowedTimeInForces>k__BackingField", new SimpleBindingList<FixTimeInForce>()) })
            typeof(ConditionalOrderLegViewModel).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(leg, value);
        return leg;
    }

    private static (ServiceProvider, PortfolioManager) Services()
    {
        // The PortfolioManager is added as a singleton, so the instance resolved here is the one
        // the data client services use. ACC1 is made the current account.
        var services = ConnectTestSettings.DataClientServices(s => s.AddSingleton(new PortfolioManager()));
        var portfolio = services.GetRequiredService<PortfolioManager>();
        portfolio.ProcessAccount(new Account { AccountId = "ACC1" });
        portfolio.ChangeCurrentAccount("ACC1");
        return (services, portfolio);
    }

    // The data client logged on to a local data server, on account ACC1, with a local accounts
    // server that takes every order and acknowledges it as new (a cancel as cancelled) through its feed.
    internal static async Task LoggedOn(Func<LocalHttpServer, ServiceProvider, PortfolioManager, Task> test)
    {
        // The feed is still null when the handler is made, and it is assigned only after the
        // services are built. The handler reads it only when a request arrives, and by then it is
        // set.
        IAccountApiDataService feed = null!;
        using var accountsServer = new LocalHttpServer((request, body) =>
        {
            var order = JObject.Parse(body);
            // A request to the cancelorder path is acknowledged as Canceled and any other as New.
            // The quantity is taken from OrderQuantity, or 0 when that field is missing.
            var cancel = request.Url!.AbsolutePath.EndsWith("/cancelorder");
            feed.Dispatch(new ExecutionReportDto { Account = "ACC1", UserOrderId = (string)order["UserOrderId"]!, Symbol = (string)order["Symbol"]!,
                ExecType = cancel ? FixExecutionReport.Canceled : FixExecutionReport.New, OrderQty = (decimal?)order["OrderQuantity"] ?? 0m });
            // Replies with a JSON string body.
            return (200, "\"Success\"");
        });
        // The accounts URL is set before Services builds the data client.
        ConnectTestSettings.Set("AccountsUrl", accountsServer.Url);
        var (services, portfolio) = Services();
        feed = services.GetRequiredService<IAccountApiDataService>();
        var manager = services.GetRequiredService<SubscriptionManager>();
        // Port 0 lets the system pick a free port for the local data server.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        try
        {
            using var dataServer = await LogOn(manager, listener);
            await test(accountsServer, services, portfolio);
        }
        finally
        {
            // Runs even when the test fails, so the quotes connection and listener never outlive
            // the test.
            manager.StandardQuotes?.Disconnect();
            listener.Stop();
        }
    }

    [Fact]
    public void The_route_lists_come_from_the_routes_the_data_client_holds()
    {
        var services = ConnectTestSettings.DataClientServices();
        services.GetRequiredService<IRouteFeatureProvider>().ProcessRouteFeatures(
        [
            Route("ARCA", [SecurityType.Stock], FixOrderType.Limit, FixOrderType.Stop),
            Route("SMART", [SecurityType.Stock, SecurityType.Option], FixOrderType.Market, FixOrderType.Limit, FixOrderType.MarketOnOpen),
            Route("OPTX", [SecurityType.Option], FixOrderType.StopLimit),
        ]);

        // With no filter, all three routes are listed, SMART first. The OPT filter keeps only the
        // routes that take options: SMART and OPTX.
        Assert.Equal(["SMART", "ARCA", "OPTX"], LevelIIHelper.InitialRouteValues().Rows.Cast<System.Data.DataRow>().Select(r => (string)r["Route"]));
        Assert.Equal(["SMART", "OPTX"], LevelIIHelper.InitialRouteValues("OPT").Rows.Cast<System.Data.DataRow>().Select(r => (string)r["Route"]));
        var smart = LevelIIHelper.RetrieveLevelIIRoutesList().routeFeaturesList[0];
        // The route's security type, order types and times in force come as codes, the lists
        // joined with commas.
        Assert.Equal(("SMART", "CS", "1,2,b", "0,3"), (smart.Route, smart.SecType, smart.OrdType, smart.Tif));
        // The conditional legs offer the stock routes' order types, a later leg none of the opening auction's.
        Assert.Equal([FixOrderType.Market, FixOrderType.Limit, FixOrderType.Stop, FixOrderType.MarketOnOpen], LevelIIHelper.RetrieveOrderTypeValuesForConditional1stLeg().Order());
        Assert.Equal([FixOrderType.Market, FixOrderType.Limit, FixOrderType.Stop], LevelIIHelper.RetrieveOrderTypeValuesForConditional().Order());
    }

    [Fact]
    public Task A_two_leg_conditional_order_reaches_the_accounts_server_each_leg_naming_the_other() => LoggedOn(async (accountsServer, services, portfolio) =>
    {
        var smart = new RouteFacade(Route("SMART", [SecurityType.Stock], FixOrderType.Limit, FixOrderType.Stop));
        // A buy limit at 10.5 and a sell stop at 9.5, both on SMART.
        ConditionalOrderLegViewModel[] legs = [Leg(portfolio, ConditionalOrderAction.Buy, FixOrderType.Limit, smart, price: 10.5m), Leg(portfolio, ConditionalOrderAction.Sell, FixOrderType.Stop, smart, stop: 9.5m)];
        var quote = services.GetRequiredService<IMarketDataProvider>().GetLevel1Data("MSFT");

        // The window's Send (SendOrdersAsync) shows WPF message boxes and cannot load here: the legs'
        // requests go to the order placement.
        var results = await services.GetRequiredService<IOrderPlacementService>().SubmitConditionalOrders(legs.Select((leg, i) => leg.BuildRequest(quote, i)).ToList());

        Assert.All(results, result => Assert.True(result.Successful));
        // Waits for the two requests the server recorded, one for each leg, in the order sent.
        var sent = accountsServer.Requests.Take(2).Select(r => JsonConvert.DeserializeObject<PlaceOrderModel>(r.Body)!).ToList();
        // The first leg goes out as condition 2.1 and opens. The second goes out as 2.2 and
        // closes. Each leg carries only its own price, the limit on the buy and the stop on the
        // sell, with 0 for the other.
        Assert.Equal([("2.1", FixSide.Buy, FixOpenClose.Open, 10.5m, 0m), ("2.2", FixSide.Sell, FixOpenClose.Close, 0m, 9.5m)],
            sent.Select(o => (o.Condition, o.Side, o.OpenClose, o.LimitPrice, o.StopPrice)));
        // Each leg's reference is the other leg's user order id.
        Assert.Equal((sent[1].UserOrderId, sent[0].UserOrderId), (sent[0].ReferenceUserOrderId, sent[1].ReferenceUserOrderId));
    });

    [Fact]
    public void A_leg_without_a_route_a_side_or_an_order_type_is_refused()
    {
        var (services, portfolio) = Services();
        var smart = new RouteFacade(Route("SMART", [SecurityType.Stock], FixOrderType.Limit));
        var quote = services.GetRequiredService<IMarketDataProvider>().GetLevel1Data("MSFT");

        // A missing route makes the leg's route invalid.
        Assert.False(Leg(portfolio, ConditionalOrderAction.Buy, FixOrderType.Limit, null!, price: 10m).HasValidRoute);
        // Action 9 is not a defined ConditionalOrderAction, so the action check fails.
        Assert.False(Leg(portfolio, (ConditionalOrderAction)9, FixOrderType.Limit, smart, price: 10m).GetActionValidation().IsValid);
        // A leg whose routes offer no order type is left at None, which the set's validation refuses.
        var orders = new[] { Leg(portfolio, ConditionalOrderAction.Buy, FixOrderType.Limit, smart, price: 10m), Leg(portfolio, ConditionalOrderAction.Sell, FixOrderType.None, smart) }
            .Select((leg, i) => leg.BuildRequest(quote, i)).ToList();
        Assert.False(new ConditionalOrdersValidator().Validate(orders).IsValid);
    }

    // A range leg: picking Range (as the leg's type picker does) opens its Low and High boxes, the
    // prices picked in the symbol header fill them, and the order carries its high as the limit and
    // its low as the stop.
    [Fact]
    public void A_range_leg_takes_its_low_and_high_and_sends_them_as_limit_and_stop()
    {
        var (services, portfolio) = Services();
        var routes = services.GetRequiredService<IRouteFeatureProvider>();
        routes.ProcessRouteFeatures([Route("SMART", [SecurityType.Stock], FixOrderType.Limit, FixOrderType.Range)]);
        // The route is left null and the route provider is given, so the route must come from the
        // provider once the type changes.
        var leg = Leg(portfolio, ConditionalOrderAction.Buy, FixOrderType.Limit, null!, routes: routes);

        // Setting the type as the picker would enables the Low and High boxes.
        leg.OrderType = FixOrderType.Range;
        leg.ApplyMarketPrice(9.5m, ConditionalOrderPriceField.LowPrice);
        leg.ApplyMarketPrice(10.5m, ConditionalOrderPriceField.HighPrice);
        var order = leg.BuildRequest(services.GetRequiredService<IMarketDataProvider>().GetLevel1Data("MSFT"), 0);

        Assert.Equal((false, true, true), (leg.IsPriceEnabled, leg.IsLowPriceEnabled, leg.IsHighPriceEnabled));
        // SMART is the only route offering Range, so the leg takes it. The high price, 10.5, goes
        // out as the limit and the low, 9.5, as the stop.
        Assert.Equal(("SMART", FixOrderType.Range, 10.5m, 9.5m), (order.Route.Route, order.OrderType, order.LimitPrice.Price, order.StopPrice.Price));
    }

    [Fact]
    public void The_conditional_orders_view_binds_properties_of_the_window_and_its_legs()
    {
        var view = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/ConditionalOrders/Views/ConditionalOrdersView.xaml").Root!;
        // The view holds a single DataTemplate, the one used for each leg.
        var legTemplate = view.Descendants().Single(e => e.Name.LocalName == "DataTemplate");
        static string[] Paths(IEnumerable<System.Xml.Linq.XElement> elements) =>
            elements.SelectMany(e => e.Attributes().Select(a => SourceMarkup.BindingPath(e, a.Name.LocalName))).OfType<string>().ToArray();
        var legPaths = Paths(legTemplate.Descendants());
        // Window bindings are those outside the leg template, so no leg binding is checked against
        // the window's type.
        var windowPaths = Paths(view.Descendants().Except(legTemplate.DescendantsAndSelf()));

        Assert.All(legPaths, path => Assert.NotNull(typeof(ConditionalOrderLegViewModel).GetProperty(path)));
        Assert.All(windowPaths, path => Assert.NotNull(typeof(ConditionalOrdersViewModel).GetProperty(path)));
        // The listed names must be a subset of the bindings found, so the view binds at least
        // these.
        Assert.Subset(legPaths.ToHashSet(), new HashSet<string> { "Action", "Quantity", "OrderType", "AllowedOrderTypes", "Route", "AllowedRoutes", "TimeInForce", "Price", "StopPrice" });
        Assert.Subset(windowPaths.ToHashSet(), new HashSet<string> { "Symbol", "Orders", "SendOrdersCommand", "AddOrderCommand", "RemoveOrderCommand" });
    }

    [Fact]
    public Task An_algo_order_reaches_the_accounts_server_and_its_reply_reaches_the_entrys_callbacks() => LoggedOn(async (accountsServer, _, _) =>
    {
        // The entry is made without its constructor, and only its two callbacks are set.
        var entry = LinkGroupTests.Uninitialized<AlgoOrderEntry>();
        List<string> updates = [], errors = [];
        entry.OrderUpdate = updates.Add;
        entry.OrderError = errors.Add;
        var vwap = new VWAPAlgoParams { MaxVolPct = 20, Urgency = Urgency.Passive };

        // No symbol yet: refused before anything is sent.
        entry.OnSymbolChange("");
        await entry.SendOrder(FixSide.Buy, 300m, 0m, "SMART", vwap);
        // The error is the validator's message, and no request reaches the server.
        Assert.Equal(["'Symbol' must not be empty."], errors);
        Assert.Empty(accountsServer.Requests);

        entry.OnSymbolChange("MSFT");
        await entry.SendOrder(FixSide.Buy, 300m, 0m, "SMART", vwap);
        var order = JsonConvert.DeserializeObject<PlaceOrderModel>(accountsServer.Requests.Take().Body)!;
        // With a price of 0 the order goes out as Market. The VWAP parameters arrive as a JSON
        // object in AlgoParams.
        Assert.Equal(("MSFT", 300m, FixOrderType.Market, "SMART", AlgoType.VWAP, 20), (order.Symbol, order.OrderQuantity, order.OrderType, order.Route, order.AlgoType, (int)((JObject)order.AlgoParams)["MaxVolPct"]!));
        // The accepted message follows the New report that the accounts server dispatched for this
        // order's user order id.
        Assert.Equal([$"VWAP Buy 300 MSFT: order {order.UserOrderId} accepted"], updates);
    });
}
