/*
 * Each test plays the data server on a loopback TcpListener and logs a SubscriptionManager on
 * through LogOn. It then reads the manager's requests and writes protocol messages with the shared
 * ReadMessage and Write helpers. The account test instead answers HTTP through LocalHttpServer.
 * The listener tests disconnect StandardQuotes and stop the listener in finally, so a failed
 * assertion does not leave a socket open.
 */
using System.Net;
using System.Net.Sockets;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using BaseUtils;
using DalmeTix.Tests.RalvoLio;
using Microsoft.Extensions.DependencyInjection;
using MktDataProtocol;
using MktDataProtocol.LegacyQuotesProtocol;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Extensions;
using RalvoLio.DataClient.OrderService;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Interfaces;

using static DalmeTix.Tests.Protocol.QuotesProtocolTests;
using static DalmeTix.Tests.DataClient.PortfolioAccountTotalsTests;

namespace DalmeTix.Tests.DataClient;

// Sets the process-wide service provider and logs on a subscription manager: runs alone.
[Collection(nameof(DalmeTix.Tests.caltaVanConnect.ConnectTestSettings))]
public class SubscriptionManagerTests
{
    [Fact]
    public async Task Logs_on_to_the_data_server_and_hands_a_quote_to_the_level1_subscriber()
    {
        var services = DalmeTix.Tests.caltaVanConnect.ConnectTestSettings.DataClientServices();
        var manager = services.GetRequiredService<SubscriptionManager>();

        // Port 0 lets the system pick a free port, so the tests need no fixed address.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        try
        {
            using TcpClient server = await LogOn(manager, listener);
            NetworkStream stream = server.GetStream();

            // With RunContinuationsAsynchronously, the awaiting test does not continue inline on
            // the thread that delivers the quote.
            var received = new TaskCompletionSource<ILevel1DataEx>(TaskCreationOptions.RunContinuationsAsynchronously);
            using var subscription = manager.MarketDataProvider.GetLevel1Observable("MSFT")
                .Where(l1 => l1.Bid > 0)
                .Subscribe(l1 => received.TrySetResult(l1));

            // Subscribing makes the manager send a ReqOrDelLevel1or2 for the symbol; it is read
            // before any answer is written.
            var request = await ReadMessage<ReqOrDelLevel1or2>(stream);
            Assert.Equal("MSFT", request.Symbol);

            // The quote carries only the code 7, so the Symbol message binding 7 to MSFT is
            // written first.
            await Write(stream, new Symbol { SymbolCode = 7, SymbolTicker = "MSFT", Exchange = "NASDAQ" });
            await Write(stream, new Quote { symc = 7, bid = 4_215_000, bidSize = 3, ask = 4_216_000, askSize = 5 });

            var level1 = await received.Task.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal("MSFT", level1.Symbol);
            // Wire prices are integers: 4,215,000 reads back as 421.5 and 4,216,000 as 421.6, that
            // is, divided by 10,000. The ask is compared to six decimal places because the double
            // value may not be exact.
            Assert.Equal(421.5, (double)level1.Bid);
            Assert.Equal(421.6, (double)level1.Ask, 6);
        }
        finally
        {
            // The null-conditional call lets cleanup run even when StandardQuotes is null.
            manager.StandardQuotes?.Disconnect();
            listener.Stop();
        }
    }

    // The first window of each symbol asks the data server once: the idle loop (which asks for
    // recently read symbols no window holds) never sees a new entry before the window's count.
    [Fact]
    public async Task The_first_level1_window_of_a_symbol_asks_the_data_server_once()
    {
        var manager = DalmeTix.Tests.caltaVanConnect.ConnectTestSettings.DataClientServices().GetRequiredService<SubscriptionManager>();
        var listener = new TcpListener(IPAddress.Loopback, 0);
        try
        {
            using TcpClient server = await LogOn(manager, listener);
            string[] symbols = ["AA", "BB", "CC", "DD", "EE", "FF", "GG", "HH", "II", "JJ"];
            // Each window does some work with its first quote on the subscribing thread.
            using var windows = new CompositeDisposable(symbols.Select(symbol =>
                manager.MarketDataProvider.GetLevel1Observable(symbol).Subscribe(_ => Thread.Sleep(20))));

            var requests = new List<string>();
            foreach (var _ in symbols)
                requests.Add((await ReadMessage<ReqOrDelLevel1or2>(server.GetStream())).Symbol);
            // Exactly one request per symbol, in subscription order, is expected; an extra request
            // from the idle loop would shift the list and fail here.
            Assert.Equal(symbols, requests);
        }
        finally
        {
            manager.StandardQuotes?.Disconnect();
            listener.Stop();
        }
    }

    // An account change reloads the order service with the new account's orders (a part-filled one
    // is also a trade, beside a two-leg spread): none of the account before stays among the orders
    // or the trades.
    [Fact]
    public async Task An_account_change_leaves_only_the_new_accounts_orders_and_trades()
    {
        // Builds an account's order list as JSON. The first order has 100 shares ordered and 40
        // left, on the given symbol. The second is a two-leg spread on SPRD.
        static string Orders(string account, string symbol) =>
            $$"""[{"AccountId":"{{account}}","UserOrderId":"{{account}}1","Symbol":"{{symbol}}","TradedSymbol":"{{symbol}}","SecurityType":1,"Side":49,"OrderQuantity":100,"LeavesQuantity":40,"PriceAvg":10,"OrderStatus":49},""" +
            $$"""{"AccountId":"{{account}}","UserOrderId":"{{account}}2","Symbol":"SPRD","MlegID":9,"Side":49,"OrderQuantity":1,"LeavesQuantity":1,"OrderStatus":48,"Legs":[{"Index":0,"Symbol":"SPY   260320C00500000","Side":49,"Qty":1},{"Index":1,"Symbol":"SPY   260320C00510000","Side":50,"Qty":1}]}]""";
        // Requests are answered by path; any other path gets an empty array.
        using var server = new LocalHttpServer((request, _) => request.Url!.AbsolutePath switch
        {
            "/api/accounts/getAccount/A" => (200, """{"account":"A"}"""),
            "/api/accounts/getAccount/B" => (200, """{"account":"B"}"""),
            "/api/accounts/orders/A" => (200, Orders("A", "IBM")),
            "/api/accounts/orders/B" => (200, Orders("B", "MSFT")),
            _ => (200, "[]"),
        });
        // The accounts address must be set before the services are built for the manager to use
        // it.
        DalmeTix.Tests.caltaVanConnect.ConnectTestSettings.Set("AccountsUrl", server.Url);
        using var services = DalmeTix.Tests.caltaVanConnect.ConnectTestSettings.DataClientServices(s => s.AddSingleton(new PortfolioManager()));
        var manager = services.GetRequiredService<SubscriptionManager>();
        var orders = services.GetRequiredService<IOrderDataService>();

        await manager.RequestChangeAccount("A");
        await manager.RequestChangeAccount("B");

        // The reload after the change completes later, so the test polls until an order of account
        // B appears.
        await Until(() => orders.AllOrders.Items.Any(o => o.Account == "B"));
        // Sorting makes the check independent of load order; no order of account A may remain.
        Assert.Equal(["B1", "B2"], orders.AllOrders.Items.Select(o => o.UserOrderId).Order());
        // The only trade is MSFT from B's part-filled order; A's IBM trade must be gone.
        Assert.Equal(["MSFT"], orders.AggregatedTrades.Items.Select(t => t.Symbol));
    }

    // The windows that follow the connection (Squawk's play button, the option montage) read the
    // manager's state when it reports a status: a data line lost after logon must leave it
    // Disconnected and be reported.
    [Fact]
    public async Task A_lost_data_line_is_reported_and_leaves_the_state_disconnected()
    {
        var services = DalmeTix.Tests.caltaVanConnect.ConnectTestSettings.DataClientServices();
        var manager = services.GetRequiredService<SubscriptionManager>();
        manager.UseLegacyForOrders = true;
        var listener = new TcpListener(IPAddress.Loopback, 0);
        try
        {
            // No using here: the test disposes the server itself to cut the line.
            TcpClient server = await LogOn(manager, listener);
            var connected = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            var lost = new TaskCompletionSource<ConnectionStateEnum>(TaskCreationOptions.RunContinuationsAsynchronously);
            // The handler reads ConnectionState at each report. Connected completes the first
            // task; any other status completes the second with that status.
            manager.OnConnectionStatus += (_, _) =>
            {
                if (manager.ConnectionState.Status == ConnectionStateEnum.Connected) connected.TrySetResult();
                else lost.TrySetResult(manager.ConnectionState.Status);
            };
            // The test waits for the Connected report that follows this SYSMSG symbol message.
            await Write(server.GetStream(), new Symbol { SymbolTicker = "SYSMSG" });
            await connected.Task.WaitAsync(TimeSpan.FromSeconds(10));

            // Closing the server end drops the line while the manager is connected.
            server.Dispose();

            Assert.Equal(ConnectionStateEnum.Disconnected, await lost.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        }
        finally
        {
            manager.StandardQuotes?.Disconnect();
            listener.Stop();
        }
    }

    [Fact]
    public void A_symbol_with_a_character_outside_the_symbol_characters_is_not_valid()
    {
        using var services = DalmeTix.Tests.caltaVanConnect.ConnectTestSettings.DataClientServices();
        var manager = services.GetRequiredService<SubscriptionManager>();
        // Both checks go in one tuple: the dot in BRK.B is accepted, and A# is refused.
        Assert.Equal((true, false), (manager.IsSymbolValid("BRK.B"), manager.IsSymbolValid("A#")));
    }
}
