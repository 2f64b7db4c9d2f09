using System.ComponentModel;
using System.Reflection;
using caltaVan.Context;
using caltaVan.Core;
using caltaVan.UI.Enums;
using CommunityToolkit.Mvvm.Input;
using System.Net;
using System.Net.Sockets;
using caltaVan.Core.Settings;
using caltaVan.UI.MarketWatch;
using caltaVan.UI.TimeAndSales;
using DalmeTix.Tests.caltaVan;
using DalmeTix.Tests.caltaVanConnect;
using DalmeTix.Tests.RalvoLio;
using Microsoft.Extensions.DependencyInjection;
using MktDataProtocol;
using MktDataProtocol.LegacyQuotesProtocol;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Enums;

using static DalmeTix.Tests.Protocol.QuotesProtocolTests;

namespace DalmeTix.Tests.caltaVanUI;

// Market Watch and Time & Sales fed by a local data server through the data client the start
// registers (which sets the process-wide service provider and logs on: runs alone).
[Collection(nameof(ConnectTestSettings))]
public class QuoteWindowsTests
{
    // Logs the data client on to a local data server that knows exchange 3 as NSDQ.
    private static async Task<(SubscriptionManager Manager, NetworkStream Server)> LogOn(TcpListener listener)
    {
        var manager = ConnectTestSettings.DataClientServices().GetRequiredService<SubscriptionManager>();
        var stream = (await Protocol.QuotesProtocolTests.LogOn(manager, listener)).GetStream();
        await Write(stream, new MktInfo { Timing = TimingEnum.Current, Id = 3, Name = "NSDQ" });
        return (manager, stream);
    }

    // Market Watch's grid shows its view model's rows (a tree by row and parent id) and columns, is
    // refreshed from the rows' published updates, keeps its group rows in place when a column is
    // sorted and has a control for each list command. The rows its view model adds for two symbols
    // (AddRowForInstrument; its constructor cannot run here): the symbols are asked of the server, and
    // each row's prices follow its quotes, raising the change its cells read and publishing its
    // index for the grid's refresh.
    [Fact]
    public async Task TwoMarketWatchRowsFollowTheirQuotes()
    {
        var view = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/MarketWatch/MarketWatchView.xaml").Root!;
        var grid = view.Descendants().Single(e => e.Name.LocalName == "GridControl");
        var tree = grid.Descendants().Single(e => e.Name.LocalName == "TreeListViewEx");
        var refresh = grid.Descendants().Single(e => e.Name.LocalName == "TreeListBatchedRefreshBehavior");
        var sort = grid.Descendants().Single(e => e.Name.LocalName == "TreeListGroupStableSortBehavior");
        Assert.Equal(("MarketWatchResults", "Columns", "MarketWatchResults", "MarketWatchResults"),
            (SourceMarkup.BindingPath(grid, "ItemsSource"), SourceMarkup.BindingPath(grid, "ColumnsSource"), SourceMarkup.BindingPath(refresh, "Rows"), SourceMarkup.BindingPath(sort, "Rows")));
        Assert.Equal(typeof(MarketWatchResults), typeof(MarketWatchViewModel).GetProperty("MarketWatchResults")?.PropertyType);
        Assert.NotNull(typeof(MarketWatchViewModel).GetProperty("Columns"));
        Assert.All(new[] { "KeyFieldName", "ParentFieldName", "ExpandStateFieldName" },
            field => Assert.NotNull(typeof(MarketWatchDataRow).GetProperty(tree.Attribute(field)!.Value)));
        var commands = view.Descendants().Select(e => SourceMarkup.BindingPath(e, "Command")).OfType<string>().ToList();
        Assert.Equal(typeof(MarketWatchViewModel).GetProperties().Select(p => p.Name)
                .Where(name => name.EndsWith("Command") && name is not ("EditGroupCommand" or "OpenItemCommand" or "DeleteRowCommand")).Order(),
            commands.Order());

        var listener = new TcpListener(IPAddress.Loopback, 0);
        var (manager, server) = await LogOn(listener);
        try
        {
            var watch = LinkGroupTests.Uninitialized<MarketWatchViewModel>();
            foreach (var (field, value) in new (string, object)[] { ("<MarketWatchResults>k__BackingField", new MarketWatchResults()),
                         ("_marketDataProvider", new MarketDataProviderFacade(manager.MarketDataProvider)), ("_portfolioAccountProvider", new PortfolioManager()),
                         ("_instrumentSubscriptions", new Dictionary<string, IDisposable>()), ("_positionSubscriptions", new Dictionary<string, IDisposable>()) })
                typeof(MarketWatchViewModel).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(watch, value);
            var results = watch.MarketWatchResults;
            var updated = new List<int>();
            using var updates = results.RowUpdates.Subscribe(indexes => { lock (updated) updated.AddRange(indexes); });
            var asks = new[] { new TaskCompletionSource<double>(TaskCreationOptions.RunContinuationsAsynchronously), new TaskCompletionSource<double>(TaskCreationOptions.RunContinuationsAsynchronously) };
            var add = typeof(MarketWatchViewModel).GetMethod("AddRowForInstrument", BindingFlags.Instance | BindingFlags.NonPublic)!;
            var rows = new[] { "MSFT", "AAPL" }.Select((symbol, i) =>
            {
                add.Invoke(watch, [new MarketInstrument(symbol), 0, null, true]);
                var row = results.GetByInstrument(new(symbol))!;
                row.LivePricing.PropertyChanged += (_, e) =>
                {
                    if (e.PropertyName == string.Empty && row.LivePricing.AskPrice is double ask && ask > 0)
                        asks[i].TrySetResult(ask);
                };
                return row;
            }).ToArray();

            var requested = new HashSet<string>();
            while (!requested.SetEquals(new[] { "MSFT", "AAPL" }))
                requested.Add((await ReadMessage<ReqOrDelLevel1or2>(server)).Symbol);

            await Write(server, new Symbol { SymbolCode = 7, SymbolTicker = "MSFT", Exchange = "NASDAQ" });
            await Write(server, new Symbol { SymbolCode = 8, SymbolTicker = "AAPL", Exchange = "NASDAQ" });
            await Write(server, new Quote { symc = 7, bid = 4_215_000, bidSize = 3, ask = 4_216_000, askSize = 5 });
            await Write(server, new Quote { symc = 8, bid = 2_301_000, bidSize = 1, ask = 2_302_000, askSize = 2 });

            Assert.Equal(421.6, await asks[0].Task.WaitAsync(TimeSpan.FromSeconds(10)), 6);
            Assert.Equal(230.2, await asks[1].Task.WaitAsync(TimeSpan.FromSeconds(10)), 6);
            Assert.Equal(421.5, rows[0].LivePricing.BidPrice.Value, 6);
            lock (updated)
                Assert.Equal(new[] { 0, 1 }, updated.Distinct().Order());

            // A later quote moves the row's prices.
            var moved = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            rows[0].LivePricing.PropertyChanged += (_, _) => { if (rows[0].LivePricing.AskPrice > 421.6) moved.TrySetResult(); };
            await Write(server, new Quote { symc = 7, bid = 4_216_000, bidSize = 3, ask = 4_217_000, askSize = 5 });
            await moved.Task.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(421.6, rows[0].LivePricing.BidPrice.Value, 6);
            typeof(MarketWatchViewModel).GetMethod("DisposeAllInstrumentSubscriptions", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(watch, null);
        }
        finally
        {
            manager.StandardQuotes?.Disconnect();
            listener.Stop();
        }
    }

    // Market Watch's, Top List's, Alarm Manager's, ProScanner's and Portfolio's (orders and trades)
    // grids show the quote popup for the symbol hovered, each under its own switch of the settings'
    // symbol hover: the behaviour reads the symbol column of the rows.
    [Theory]
    [InlineData("012_caltaVan/src/caltaVan/UI/MarketWatch/MarketWatchView.xaml", typeof(MarketWatchDataRow), "MarketWatch")]
    [InlineData("012_caltaVan/src/caltaVan/Components/TopList/TopListView.xaml", typeof(global::caltaVan.Components.TopList.TopListDataRow), "TopList")]
    [InlineData("012_caltaVan/src/caltaVan/UI/Alarms/AlarmManagerView.xaml", typeof(global::caltaVan.UI.Alarms.AlarmDataRow), "AlarmManager")]
    [InlineData("012_caltaVan/src/caltaVan/UI/Scanner/ScannerView.xaml", typeof(global::RalvoLio.Models.Scanner.Results.ScannerItemDto), "ProScanner")]
    [InlineData("012_caltaVan/src/caltaVan/UI/PortfolioWatch/Views/WatchGridView.xaml", typeof(global::caltaVan.UI.PortfolioWatch.Models.PortfolioOrderDataRow), "Portfolio")]
    [InlineData("012_caltaVan/src/caltaVan/UI/PortfolioWatch/Views/WatchGridView.xaml", typeof(global::caltaVan.UI.PortfolioWatch.Models.AggregatedTradeDataRow), "Portfolio")]
    public void TheGridsShowTheSymbolHoverPopup(string view, Type row, string source)
    {
        var hover = SourceMarkup.Read(view).Descendants().Single(e => e.Name.LocalName == "SymbolHoverPopupBehavior");
        Assert.Equal("GridControl", hover.Parent!.Parent!.Name.LocalName);
        Assert.NotNull(row.GetProperty(hover.Attribute("SymbolBindingFieldName")!.Value));
        Assert.Equal(source, Enum.Parse<global::caltaVan.Core.SymbolHoverPopup.SymbolHoverSourceWindow>(hover.Attribute("SourceWindowType")!.Value).ToString());
    }

    // The popup those grids show is the symbol's quote card: its markup shows the quote the popup
    // service writes into the window's view model (symbol, name, exchange, last, change, range,
    // volume), each bound to a property of it.
    [Fact]
    public void TheSymbolHoverPopupShowsTheSymbolsQuote()
    {
        var bound = SourceMarkup.Read("012_caltaVan/src/caltaVan/Core/SymbolHoverPopup/SymbolHoverPopupWindow.xaml").Descendants()
            .Select(e => SourceMarkup.BindingPath(e, "Text")).OfType<string>().ToList();
        Assert.Superset(new HashSet<string> { "Symbol", "FullName", "Exchange", "LastPrice", "ChangeArrow", "ChangeText", "ChangePctText", "PriceRange", "VolumeFormatted" }, bound.ToHashSet());
        Assert.All(bound, path => Assert.NotNull(typeof(global::caltaVan.Core.SymbolHoverPopup.SymbolHoverPopupViewModel).GetProperty(path)));
    }

    // A Market Watch row's position columns follow the account's position for its symbol, as its
    // view model subscribes each row (SubscribeToPosition), raising the change the cells read; the
    // view model's constructor takes WPF's dispatcher, so it is made without it and given the
    // account provider the container gives it.
    [Fact]
    public async Task AMarketWatchRowsPositionColumnsFollowTheAccountsPosition()
    {
        using var accountsServer = new LocalHttpServer((request, _) => request.Url!.AbsolutePath switch
        {
            "/api/accounts/getAccount/ACC1" => (200, """{"account":"ACC1"}"""),
            "/api/accounts/positions/ACC1" => (200, """[{"Account":"ACC1","DBPositionId":1,"Symbol":"IBM","TradedSymbol":"IBM","Shares":100,"PriceAvg":10,"DayOvr":""}]"""),
            _ => (200, "[]"),
        });
        ConnectTestSettings.Set("AccountsUrl", accountsServer.Url);
        using var services = ConnectTestSettings.DataClientServices(s => s.AddSingleton(new PortfolioManager()));
        await services.GetRequiredService<SubscriptionManager>().RequestChangeAccount("ACC1");
        var watch = LinkGroupTests.Uninitialized<MarketWatchViewModel>();
        foreach (var (field, value) in new (string, object)[] { ("_portfolioAccountProvider", services.GetRequiredService<PortfolioManager>()),
                     ("_positionSubscriptions", new Dictionary<string, IDisposable>(StringComparer.OrdinalIgnoreCase)) })
            typeof(MarketWatchViewModel).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(watch, value);
        var row = new MarketWatchDataRow(new("IBM"));
        var heard = new List<decimal?>();
        row.Position.PropertyChanged += (_, _) => { lock (heard) heard.Add(row.Position.PositionSize); };

        typeof(MarketWatchViewModel).GetMethod("SubscribeToPosition", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(watch, [row]);

        await DataClient.PortfolioAccountTotalsTests.Until(() => { lock (heard) return heard.Contains(100m); });
        Assert.Equal(10m, row.Position.Cost);
    }

    // The Time & Sales window, as its component builds it, given a symbol: it holds the symbol's
    // level 1 subscription itself while it shows it, and lists the symbol's trades, newest first, as
    // large as its settings' minimum shares.
    [Fact]
    public async Task TimeAndSalesSubscribesItsSymbolAndListsItsTradesNewestFirst()
    {
        // The window's grid shows its TimeSalesVm's items and columns; the symbol box edits Symbol.
        var view = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/TimeAndSales/NewTimeAndSalesView.xaml").Root!;
        Assert.Equal(("TimeSalesVm", "Symbol"),
            (SourceMarkup.BindingPath(view.Descendants().Single(e => e.Name.LocalName == "DevExTimeAndSalesView"), "DataContext"),
             SourceMarkup.BindingPath(view.Descendants().Single(e => e.Name.LocalName == "SymbolSearch"), "Symbol")));
        var grid = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/TimeAndSales/DevExTimeAndSalesView.xaml").Root!
            .Descendants().Single(e => e.Name.LocalName == "GridControl");
        Assert.Equal(("Items", "Columns"), (SourceMarkup.BindingPath(grid, "ItemsSource"), SourceMarkup.BindingPath(grid, "ColumnsSource")));
        // Its headers follow the settings' ShowTimeSalesHeader, which the window turns on.
        var table = grid.Descendants().Single(e => e.Name.LocalName == "TableView");
        Assert.Equal("TicketSettingsVm.ShowTimeSalesHeader", SourceMarkup.BindingPath(table, "ShowColumnHeaders"));
        // Its trades take the General Preferences' positive / negative colours at the ask / bid, and the
        // WinForms window's LawnGreen / Coral above the ask / below the bid.
        var colours = table.Descendants().Single(e => e.Name.LocalName == "TimeSalesCustomFormatBehavior");
        Assert.Equal(("LawnGreen", "{DynamicResource Brushes.Data.Positive}", "{DynamicResource Brushes.Data.Negative}", "Coral"),
            ((string)colours.Attribute("AboveAskForeground"), (string)colours.Attribute("AtAskForeground"), (string)colours.Attribute("AtBidForeground"), (string)colours.Attribute("BelowBidForeground")));
        // Its settings' minimum shares box hands on each typed digit (the view model waits before applying it).
        var minimum = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/TimeAndSales/TimeAndSalesSettingsView.xaml").Root!.Descendants().Single(e => e.Name.LocalName == "TextBox");
        Assert.Equal("{Binding MinSharesDisplayTimeAndSales, UpdateSourceTrigger=PropertyChanged}", minimum.Attribute("Text")?.Value);

        var listener = new TcpListener(IPAddress.Loopback, 0);
        var (manager, server) = await LogOn(listener);
        try
        {
            var window = new NewTimeAndSales(manager.MarketDataProvider, new ImmediateUi(), new ComponentSettingsProvider().General);
            var listed = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            window.TimeSalesVm.Items.ListChanged += (_, _) => { if (window.TimeSalesVm.Items.Count == 2) listed.TrySetResult(); };

            Assert.True(window.TimeSalesVm.TicketSettingsVm.ShowTimeSalesHeader);
            window.Symbol = "MSFT";

            Assert.True(manager.MarketDataProvider.Level1Subscriptions.ContainsKey("MSFT"));
            Assert.Equal("MSFT", (await ReadMessage<ReqOrDelLevel1or2>(server)).Symbol);
            await Write(server, new Symbol { SymbolCode = 7, SymbolTicker = "MSFT", Exchange = "NASDAQ" });
            await Write(server, new Trade { symc = 7, time = 36_000_000, price = 4_215_000, size = 100, market = 3 });
            await Write(server, new Trade { symc = 7, time = 36_001_000, price = 4_216_000, size = 200, market = 3 });

            await listed.Task.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(new[] { (421.6, 200, "10:00:01", "NSDQ"), (421.5, 100, "10:00:00", "NSDQ") },
                window.TimeSalesVm.Items.Select(item => (Math.Round(item.Price, 6), item.Size, item.Time, item.Exchange)));
            // A trade's Type names where it printed against the quote, in words.
            Assert.Equal("Above Ask", new TimeAndSalesItemViewModel(new TimeSaleData { TickType = BaseUtils.Markets.TradeTickType.AboveAsk }).Type);
            // A minimum of shares lists only the trades as large, taking it off lists all again, newest first.
            window.TimeSalesVm.TicketSettingsVm.MinSharesDisplayTimeAndSales = 150;
            await DataClient.PortfolioAccountTotalsTests.Until(() => window.TimeSalesVm.Items.Select(item => item.Size).SequenceEqual([200]));
            window.TimeSalesVm.TicketSettingsVm.MinSharesDisplayTimeAndSales = 0;
            await DataClient.PortfolioAccountTotalsTests.Until(() => window.TimeSalesVm.Items.Select(item => item.Size).SequenceEqual([200, 100]));
            window.Dispose();
            Assert.False(manager.MarketDataProvider.Level1Subscriptions.ContainsKey("MSFT"));
        }
        finally
        {
            manager.StandardQuotes?.Disconnect();
            listener.Stop();
        }
    }
}
