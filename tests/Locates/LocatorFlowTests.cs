using System.Net;
using System.Net.Sockets;
using DalmeTix.Tests.RalvoLio;
using Microsoft.Extensions.DependencyInjection;
using MktDataProtocol;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Extensions;
using RalvoLio.DataClient.Locator;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.Login;

using static DalmeTix.Tests.Protocol.QuotesProtocolTests;

namespace DalmeTix.Tests.Locates;

// The locate window's requests through the data client: the locator asks the accounts service for the
// account's locate list when the account is chosen, then accepts and cancels a quoted locate by its short
// list id; the data server's short quotes and locate answers reach the watch list and the pending rows.
// The accounts service and the data server are local servers; this class runs alone because it points the
// shared AccountsUrl setting and ServicesProvider at them.
[CollectionDefinition(nameof(LocatorFlowTests), DisableParallelization = true)]
public class LocatorFlowCollection { }

[Collection(nameof(LocatorFlowTests))]
public class LocatorFlowTests
{
    private sealed class Token : ISecurityTokenProvider
    {
        public DalmeTixToken? SecurityToken { get; set; }
        public IObservable<DalmeTixToken?> SecurityTokenObservable => System.Reactive.Linq.Observable.Empty<DalmeTixToken?>();
        public string? Jwt => "jwt-9";
    }

    private const string LocateList = """
        {"LocatesShortList":[
          {"Symbol":"GME","ShortListID":55,"AccountID":7,"Account":"ACC1","QuoteReqID":"Q1","Shares":0,"LocateShares":300,
           "LocatePrice":0.02,"LocateStatus":65,"LocateType":1,"ActionType":"SELECT_ALL"},
          {"Symbol":"AMC","ShortListID":56,"AccountID":8,"Account":"ACC2","QuoteReqID":"Q2","Shares":100,"LocateStatus":65}],
         "LocatesAvailability":[{"s":"TSLA","acc":"ACC1","lacc":7,"t":1,"a":400,"u":100,"so":200,"is":true}]}
        """;

    [Fact]
    public async Task Choosing_the_account_loads_its_locates_then_a_quote_is_accepted_and_cancelled_by_its_id()
    {
        using var server = new LocalHttpServer((request, _) => request.Url!.AbsolutePath switch
        {
            "/api/accounts/locates/getall/ACC1" => (200, LocateList),
            "/api/accounts/easyToBorrow/ACC1" => (200, """["AAPL"]"""),
            _ => (200, "\"ok\""),
        });
        var (portfolio, locator) = Start(server);

        portfolio.ChangeCurrentAccount("ACC1");

        var listRequest = server.Requests.Take(new CancellationTokenSource(TimeSpan.FromSeconds(10)).Token);
        Assert.Equal(("GET", "/api/accounts/locates/getall/ACC1", "Bearer jwt-9"), (listRequest.Method, listRequest.PathAndQuery, listRequest.Authorization));
        await WaitUntil(() => locator.PendingLocates.Count == 1 && locator.LocateInventory.Count == 1 && locator.EasyToBorrow.Count == 1);
        // Only the chosen account's locate is kept; the inventory row carries its credit figures;
        // the service's easy-to-borrow list is kept.
        Assert.Equal("AAPL", locator.EasyToBorrow.Items.Single().Instrument);
        var pending = locator.PendingLocates.Items.Single();
        // A quote carries the shares asked for as its LocateShares (Shares are those filled); the row
        // shows them and their cost.
        Assert.Equal((55L, "GME", 300, 6m), (pending.ShortListId, pending.Symbol, pending.AbsShares, pending.Total));
        Assert.Equal(global::RalvoLio.Models.Locates.Enums.LocateViewType.CONFIRM, pending.Action.ViewType);
        var inventory = locator.LocateInventory.Items.Single();
        Assert.Equal((400, 200), ((int)inventory.Available, inventory.TotalCredited.Quantity));
        Assert.Equal(400, locator.GetAvailableForSymbol("TSLA"));
        while (server.Requests.TryTake(out _, TimeSpan.FromSeconds(1))) { }

        Assert.True(await locator.AttemptAccept(55));
        var accept = server.Requests.Take();
        Assert.True(await locator.AttemptCancel(55));
        var cancel = server.Requests.Take();
        // An id that is not pending sends nothing.
        Assert.False(await locator.AttemptCancel(56));

        Assert.Equal(("POST", "/api/accounts/locates/accept"), (accept.Method, accept.PathAndQuery));
        Assert.Contains("\"QuoteReqID\":\"Q1\"", accept.Body);
        Assert.Contains("\"AccountId\":\"ACC1\"", accept.Body);
        Assert.Equal(("POST", "/api/accounts/locates/cancel"), (cancel.Method, cancel.PathAndQuery));
        Assert.Contains("\"QuoteReqID\":\"Q1\"", cancel.Body);
        Assert.Empty(server.Requests);

        // The hub's answer: 200 of the 300 located; the window's history row costs what was located.
        ((ILocateDispatcher)ServicesProvider.Services.GetService(typeof(ILocateDispatcher))!).DispatchLocate(new global::RalvoLio.Models.Accounts.Types.LocatesShortList
            { Symbol = "GME", ShortListID = 55, AccountID = 7, Shares = 200, LocateShares = 300, LocatePrice = 0.02, LocateStatus = global::RalvoLio.FixAPI.Enums.FixOrderStatus.PartiallyFilled, ActionType = "ACCEPT" });
        var partial = new global::caltaVan.UI.Locates.LocateHistoryViewModel(locator.LocateHistoryList.Items.Single(h => h.Status == global::RalvoLio.FixAPI.Enums.FixOrderStatus.PartiallyFilled));
        Assert.Equal((300, 200, 4m), (partial.Shares, partial.Filled, partial.Total));
    }

    // The data client as the program registers it, pointed at the test's server, with an account
    // list of the test's own holding ACC1 (internal id 7).
    private static (PortfolioManager, ILocatorRequestProvider) Start(LocalHttpServer server, bool locatesRequired = false)
    {
        caltaVanConnect.ConnectTestSettings.Set("AccountsUrl", server.Url);
        var services = new ServiceCollection()
            .ConfigureDataClientServices(_ => new SubscriptionManager("tests", "1.0"))
            .AddSingleton(new PortfolioManager())
            .AddSingleton<ISecurityTokenProvider>(new Token())
            .BuildServiceProvider();
        ServicesProvider.Services = services;
        var portfolio = services.GetRequiredService<PortfolioManager>();
        var locator = services.GetRequiredService<ILocatorRequestProvider>();
        Assert.Same(locator, services.GetRequiredService<ILocateDataProvider>());
        portfolio.ProcessAccount(new global::RalvoLio.Models.Accounts.Account { AccountId = "ACC1", LegacyAccountId = 7, CheckShortList = locatesRequired });
        return (portfolio, locator);
    }

    [Fact]
    public async Task A_watched_symbol_gets_its_max_locatable_shares_until_it_turns_easy_to_borrow()
    {
        using var server = new LocalHttpServer((request, _) => request.Url!.AbsolutePath switch
        {
            "/api/accounts/maxlocatableshares/account/ACC1/symbol/GME" => (200, """{"MaxTradableShares":1500,"Volume":9}"""),
            "/api/accounts/locates/getall/ACC1" => (200, """{"LocatesShortList":[],"LocatesAvailability":[]}"""),
            _ => (200, "[]"),
        });
        // The account must locate before it sells short, so symbols are hard to borrow until the
        // server says otherwise.
        var (portfolio, locator) = Start(server, locatesRequired: true);
        portfolio.ChangeCurrentAccount("ACC1");
        locator.AddToWatchList("GME", 200);
        Assert.Equal(200, locator.LocateWatchList.Items.Single().Locate.Value);

        await WaitUntil(() => locator.LocateWatchList.Items.Single().MaxLocatable == 1500);
        locator.SetSharesToMaxLocatable("GME");
        Assert.Equal(1500, locator.LocateWatchList.Items.Single().Locate.Value);
        Assert.False(locator.IsEasyToBorrow("GME"));
        // A later short quote rebuilds the row; the figure (and the row's Max button) stays.
        var dispatcher = (ILocateDispatcher)ServicesProvider.Services.GetService(typeof(ILocateDispatcher))!;
        dispatcher.DispatchQuote(new ShortQuoteResponse { Symbol = "GME", LocatePrice = 0.02 });
        Assert.Equal(1500, locator.LocateWatchList.Items.Single().MaxLocatable);

        dispatcher.DispatchLocate(new global::RalvoLio.Models.Accounts.Types.LocatesShortList
        {
            Symbol = "GME", LocateStatus = global::RalvoLio.FixAPI.Enums.FixOrderStatus.LocateRated,
        });

        Assert.True(locator.IsEasyToBorrow("GME"));
        Assert.Null(locator.LocateWatchList.Items.Single().MaxLocatable);
        Assert.Equal((null, false), await locator.RefreshMaxLocatableShares("GME"));
    }

    // With the legacy locator flow on, the locator's requests go to the data server, under the action
    // names the old locate manager sent it (SELECT_ALL for the account's list, LOCATE, ACCEPT).
    [Fact]
    public async Task In_the_legacy_flow_the_data_server_is_asked_by_its_action_names_and_its_locate_quote_becomes_a_pending_row_to_confirm()
    {
        using var server = new LocalHttpServer((_, _) => (200, "[]"));
        caltaVanConnect.ConnectTestSettings.Set("FeatureFlag.LegacyLocatorFlow", "true");
        var (portfolio, locator) = Start(server);
        caltaVanConnect.ConnectTestSettings.Set("FeatureFlag.LegacyLocatorFlow", "false");
        var manager = (SubscriptionManager)ServicesProvider.Services.GetService(typeof(SubscriptionManager))!;
        var listener = new TcpListener(IPAddress.Loopback, 0);
        try
        {
            using TcpClient dataServer = await LogOn(manager, listener);
            NetworkStream stream = dataServer.GetStream();
            portfolio.ChangeCurrentAccount("ACC1");
            var list = await ReadMessage<ShortLocate>(stream);
            Assert.Equal(("SELECT_ALL", 7L), (list.actionType.AsString, list.accountID));

            locator.AddToWatchList("GME", 200);
            Assert.Equal("GME", (await ReadMessage<ShortQuoteRequest>(stream)).Symbol);
            await Write(stream, new ShortQuoteResponse { Symbol = "GME", LocatePrice = 0.02, Available = 5000 });
            await WaitUntil(() => locator.LocateWatchList.Items.Single().LastPrice == 0.02m);
            Assert.True(await locator.AttemptLocate("GME", 200));
            var locate = await ReadMessage<ShortLocate>(stream);
            Assert.Equal(("LOCATE", "GME", 200), (locate.actionType.AsString, locate.Symbol, locate.shares));

            var quote = new IncomingShortLocate { accountID = 7, shortListID = 55, shares = 200, locateShares = 200, locatePrice = 0.02, Symbol = "GME", firmID = 9, LocateType = 2 };
            quote.actionType.CopyFrom("LOCATE", true);
            quote.locateStatus.CopyFrom("A", true);   // PendingNew: a quote waiting for the user's accept
            await Write(stream, quote);
            await WaitUntil(() => locator.PendingLocates.Count == 1);

            var row = Activator.CreateInstance(typeof(LocatePendingItem).Assembly.GetType("caltaVan.UI.ShortLocate.PendingLocateRowViewModel")!,
                locator.PendingLocates.Items.Single())!;
            object Cell(string name) => row.GetType().GetProperty(name)!.GetValue(row)!;
            Assert.Equal(("GME", "200", 0.02m, 4m), ((string)Cell("Symbol"), (string)Cell("Shares"), (decimal)Cell("Price"), (decimal)Cell("Total")));
            // The data server's locate type and firm (echoed back by an accept) are kept.
            Assert.Equal((global::RalvoLio.Models.Locates.Enums.LocateType.PreBorrow, 9), ((global::RalvoLio.Models.Locates.Enums.LocateType)Cell("Type"), locator.PendingLocates.Items.Single().FirmId));
            // The view type the pending row's countdown waits for.
            Assert.Equal(global::RalvoLio.Models.Locates.Enums.LocateViewType.CONFIRM, ((global::RalvoLio.DataClient.ShortLocates.LocateStatusInfo)Cell("Action")).ViewType);

            Assert.True(await locator.AttemptAccept(55));
            var accept = await ReadMessage<ShortLocate>(stream);
            Assert.Equal(("ACCEPT", 55L, 9L), (accept.actionType.AsString, accept.shortListID, accept.firmID));
        }
        finally
        {
            manager.StandardQuotes?.Disconnect();
            listener.Stop();
        }
    }

    // A symbol handed to the main form's Short Locate window (a link group, the Symbol Locate hot
    // key, the toolbar) reaches the locate view model it hosts, which puts it on the locator's watch
    // list with the quantity in the box beside the window's symbol box (its Min button sets 100).
    // The inner view model takes WPF's Dispatcher, so it is made without its constructor and given
    // the locator and its default quantity; the window's view model is the one its component makes
    // (CreateViewModel, as WpfComponent.EnsureViewModelCreated keeps it), and the window is never
    // constructed (WinForms makes no window here).
    [Fact]
    public void A_symbol_handed_to_the_main_forms_locate_window_goes_on_the_locators_watch_list_with_the_quantity_in_its_box()
    {
        var bar = caltaVan.SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/Locates/ShortLocateView.xaml").Descendants()
            .Single(e => (string?)e.Attribute("{http://schemas.microsoft.com/winfx/2006/xaml}Name") == "LocateSearchBar").Parent!.Elements().ToList();
        Assert.Equal(["SetMinLocateValueCommand", "LocateQuantity", "Symbol"],
            bar.Select(e => caltaVan.SourceMarkup.BindingPath(e, "Command") ?? caltaVan.SourceMarkup.BindingPath(e, "Text") ?? caltaVan.SourceMarkup.BindingPath(e, "Symbol")));
        using var server = new LocalHttpServer((_, _) => (200, "[]"));
        var (_, locator) = Start(server);
        var locates = caltaVan.LinkGroupTests.Uninitialized<global::caltaVan.UI.Locates.ShortLocateViewModel>();
        foreach (var (field, value) in new (string, object)[] { ("_locateProvider", locator), ("_locateQuantity", 100), ("_symbol", string.Empty) })
            (typeof(global::caltaVan.UI.Locates.ShortLocateViewModel).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                ?? typeof(global::caltaVan.Core.SymbolViewModel).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))!.SetValue(locates, value);
        var window = caltaVan.LinkGroupTests.Uninitialized<global::caltaVan.UI.Locates.ShortLocateWpfComponent>();
        // As ConfigureShortLocate registers the two view models (its view is a WPF type).
        var viewModel = window.CreateViewModel(new ServiceCollection().AddTransient<global::caltaVan.UI.Locates.NewShortLocateViewModel>().AddSingleton(locates).BuildServiceProvider());
        typeof(global::caltaVan.Core.WpfComponent).GetField("_viewModel", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)!.SetValue(window, viewModel);

        locates.LocateQuantity = 300;
        window.OnSymbolChange("GME");

        var watched = locator.LocateWatchList.Items.Single();
        Assert.Equal(("GME", 300), (watched.Symbol, watched.Locate.Value));
        locates.SetMinLocateValueCommand.Execute(null);
        Assert.Equal(100, locates.LocateQuantity);
    }

    // A watch-list row shows the quantity its symbol was put on the list with, and a quantity typed
    // into it outlives the next short quote, which rebuilds the window's rows (ShortLocateViewModel
    // makes a row of each item on every change of the list); its Locate asks for that quantity.
    [Fact]
    public async Task A_watch_list_rows_typed_quantity_outlives_the_next_quote_and_is_the_one_located()
    {
        using var server = new LocalHttpServer((request, _) => request.Url!.AbsolutePath == "/api/accounts/locates/getall/ACC1"
            ? (200, """{"LocatesShortList":[],"LocatesAvailability":[]}""") : (200, "\"ok\""));
        var (portfolio, locator) = Start(server);
        portfolio.ChangeCurrentAccount("ACC1");
        locator.AddToWatchList("GME", 300);
        var row = new global::caltaVan.UI.Locates.LocateWatchListViewModel(locator.LocateWatchList.Items.Single());
        Assert.Equal(300, row.LocateQuantity);

        row.LocateQuantity = 700;
        var dispatcher = (ILocateDispatcher)ServicesProvider.Services.GetService(typeof(ILocateDispatcher))!;
        dispatcher.DispatchQuote(new ShortQuoteResponse { Symbol = "GME", LocatePrice = 0.02, Available = 5000 });
        row = new global::caltaVan.UI.Locates.LocateWatchListViewModel(locator.LocateWatchList.Items.Single());
        Assert.Equal((0.02m, 700), (row.LastPrice, row.LocateQuantity));

        while (server.Requests.TryTake(out _, TimeSpan.FromSeconds(1))) { }
        await row.LocateCommand.ExecuteAsync(null);
        var quote = server.Requests.Take(new CancellationTokenSource(TimeSpan.FromSeconds(10)).Token);
        Assert.Equal("/api/accounts/locates/quote", quote.PathAndQuery);
        Assert.Contains("\"Quantity\":700", quote.Body);
    }

    internal static async Task WaitUntil(Func<bool> condition)
    {
        for (var i = 0; i < 200 && !condition(); i++)
            await Task.Delay(50);
        Assert.True(condition());
    }
}
