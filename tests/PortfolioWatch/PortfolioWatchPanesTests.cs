using System.Reactive.Concurrency;
using caltaVan.UI.OrdersPositions.NewUserControls;
using caltaVan.UI.PortfolioWatch.Services;
using caltaVan.UI.PortfolioWatch.ViewModels;
using DalmeTix.Tests.caltaVan;
using DalmeTix.Tests.caltaVanConnect;
using DalmeTix.Tests.RalvoLio;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.SignalR;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;
using static DalmeTix.Tests.caltaVan.OrderRecapTests;
using static DalmeTix.Tests.DataClient.PortfolioAccountTotalsTests;

namespace DalmeTix.Tests.PortfolioWatch;

// Portfolio Watch's panels each show a WatchGridView bound to one pane of the window's view model;
// the panes fill from what the accounts server and hub send. The window itself (WPF) is not shown: its
// markup is read, and its panes are made as the Portfolio windows' grid controls make them.
[Collection(nameof(ConnectTestSettings))]
public class PortfolioWatchPanesTests
{
    [Fact]
    public async Task Each_panel_binds_its_pane_whose_rows_hold_the_orders_and_positions_the_accounts_hub_sends_and_a_working_order_cancels()
    {
        var window = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/PortfolioWatch/PortfolioWatchView.xaml");
        var panels = window.Descendants().Where(e => e.Name.LocalName == "WatchGridView")
            .ToDictionary(e => e.Parent!.Attribute("Caption")!.Value, e => SourceMarkup.BindingPath(e, "DataContext"));
        Assert.Equal(
            new Dictionary<string, string?>
            {
                ["Working Orders"] = "WorkingOrders", ["Open Positions"] = "OpenPositions", ["Paired Positions"] = "PairedPositions",
                ["Closed Positions"] = "ClosedPositions", ["Aggregator"] = "Aggregator", ["Order History"] = "OrderHistory",
            },
            panels);
        var grid = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/PortfolioWatch/Views/WatchGridView.xaml")
            .Descendants().Single(e => e.Name.LocalName == "GridControl");
        Assert.Equal(("Rows", "SelectedRow", "ColumnDefinition.Columns"),
            (SourceMarkup.BindingPath(grid, "ItemsSource"), SourceMarkup.BindingPath(grid, "SelectedItem"), SourceMarkup.BindingPath(grid, "ColumnsSource")));
        // The grid's menu: a working order's replace and cancel, the open positions' aggregated view
        // and every pane's column chooser.
        var menu = grid.Descendants().Where(e => e.Name.LocalName == "MenuItem").ToList();
        Assert.Equal(new[] { "ReplaceCommand", "CancelCommand", "ToggleAggregatedCommand", "EditColumnsCommand" }, menu.Select(e => SourceMarkup.BindingPath(e, "Command")));
        Assert.Equal(new[] { "ShowCancelReplace", "ShowCancelReplace", "AllowAggregated", null }, menu.Select(e => SourceMarkup.BindingPath(e, "Visibility")));
        // The grid redraws the rows (and legs) its pane reports changed in place and colours them by
        // its pane's format conditions, and its tree opens a row's legs on a double-click where its
        // pane allows it (its symbol hover popup is checked with the other grids').
        Assert.Equal(new Dictionary<string, string>
            {
                [nameof(global::caltaVan.Core.Behaviors.TreeListDirtyRowRefreshBehavior)] = "{Binding}",
                [nameof(global::caltaVan.Core.DevExpress.Behaviors.FormatConditionsBehavior)] = "{Binding FormatConditions}",
            },
            grid.Elements().Single(e => e.Name.LocalName == "Interaction.Behaviors").Elements().Where(e => e.Name.LocalName != "SymbolHoverPopupBehavior").ToDictionary(e => e.Name.LocalName, e => e.Attributes().Single().Value));
        var expand = grid.Descendants().Single(e => e.Name.LocalName == "TreeListView").Descendants().Single(e => e.Name.LocalName == "TreeListToggleExpandOnDoubleClickBehavior");
        Assert.Equal("ExpandOnRowDoubleClick", SourceMarkup.BindingPath(expand, "IsEnabled"));
        foreach (var pane in panels.Values)
            Assert.All(new[] { "Rows", "ExpandOnRowDoubleClick", "ToggleAggregatedCommand", "AllowAggregated", "EditColumnsCommand", "FormatConditions" }, name => Assert.NotNull(typeof(PortfolioWatchViewModel).GetProperty(pane!)?.PropertyType.GetProperty(name)));

        // The account's positions load from the accounts server when the account is taken; its
        // orders come through the accounts hub. The server takes each cancel.
        using var server = new LocalHttpServer((request, _) => request.Url!.AbsolutePath switch
        {
            "/api/accounts/getAccount/ACC1" => (200, """{"account":"ACC1"}"""),
            "/api/accounts/orders/cancelorder" => (200, "\"Success\""),
            "/api/accounts/positions/ACC1" => (200, """[{"Account":"ACC1","DBPositionId":5,"Symbol":"IBM","TradedSymbol":"IBM","Shares":200,"PriceAvg":118,"DayOvr":""}]"""),
            _ => (200, "[]"),
        });
        ConnectTestSettings.Set("AccountsUrl", server.Url);
        using var hub = new LocalSignalRHub();
        using var services = ConnectTestSettings.DataClientServices(s => s
            .AddSingleton(new PortfolioManager()).AddSingleton<IUIThreadScheduler>(new ImmediateUi()).AddTransient<OrderReplacementService>());
        var manager = services.GetRequiredService<SubscriptionManager>();
        var portfolio = services.GetRequiredService<PortfolioManager>();
        // The panes as the Portfolio windows' grid controls make them (Portfolio Watch's panes, the
        // working orders joined to its cancel and replace), each rebound to the account the portfolio takes.
        using var openOrders = NewOpenOrdersUserControl.WorkingOrders();
        using var orderHistory = NewOrderHistoryUserControl.OrderHistory();
        using var openPositions = NewOpenPositionsUserControl.Positions(PositionsPaneKind.Open);
        using var tradeAggregator = NewTradeAggregatorUserControl.Aggregator();
        var (working, history, open, trades) = (openOrders.Pane, orderHistory.Pane, openPositions.Pane, tradeAggregator.Pane);

        await manager.RequestChangeAccount("ACC1");
        using var accounts = new SRAccountsManager(manager, portfolio, hub.Url + "/accountsHub");
        await accounts.Connect().WaitAsync(TimeSpan.FromSeconds(10));
        await hub.Invoke("ReceiveExecutionReport", """[{"aid":"ACC1","oid":"U1","s":"IBM","ts":"IBM","er":48,"oq":100,"lvs":100,"p":120.5,"si":49,"ot":50}]""");
        await hub.Invoke("ReceiveExecutionReport", """[{"aid":"ACC1","oid":"U2","s":"MSFT","ts":"MSFT","st":1,"er":50,"oq":50,"cq":50,"apx":400,"si":50,"ot":49,"tif":48}]""");

        await Until(() => working.Rows.Count == 1 && history.Rows.Count == 1 && open.Rows.Count == 1 && trades.Rows.Count == 1);
        Assert.Equal(("IBM", 100m, 120.5m), (working.Rows[0].Symbol, working.Rows[0].Shares, working.Rows[0].LimitPrice));
        Assert.Equal("MSFT", history.Rows[0].Symbol);
        // The day order's fill shows in the trade aggregator (full fills of day and good-till-cancel
        // orders count); a stock's row has no put/call.
        Assert.Equal(("MSFT", 50m, 400m, (FixPutCall?)null), (trades.Rows[0].Symbol, trades.Rows[0].Shares, trades.Rows[0].Price, trades.Rows[0].PutCall));
        Assert.Equal(("IBM", 200m), (open.Rows[0].Symbol, open.Rows[0].Position.Shares));
        // A position the hub opens shows on its first message, not on a later update.
        await hub.Invoke("ReceivePositionUpdate", """[{"Account":"ACC1","DBPositionId":9,"Symbol":"AAPL","TradedSymbol":"AAPL","Shares":300,"PriceAvg":190,"DayOvr":""}]""");
        await Until(() => open.Rows.Count == 2);
        // Its virtual position, which the hub sends as well, joins the paired view only: still one
        // row, and 300 shares held, not twice. Its UTC time shows in New York time, as at load.
        await hub.Invoke("ReceiveVirtualPositionUpdate", """[{"Account":"ACC1","DBPositionId":9,"VirtualId":"V9","Symbol":"AAPL","TradedSymbol":"AAPL","Shares":300,"PriceAvg":190,"DayOvr":"","UpdatedDate":"2026-01-15T14:40:00Z"}]""");
        await Until(() => portfolio.CurrentAccount!.NormalizedPositions.Count == 1);
        Assert.Equal((2, 300m), (open.Rows.Count, portfolio.CurrentAccount!.GetSharesForSymbol("AAPL")));
        Assert.Equal(new DateTime(2026, 1, 15, 9, 40, 0), portfolio.CurrentAccount!.NormalizedPositions.Items.Single().UpdatedDate);

        // The grid's menu cancels the selected working order: the accounts server gets its cancel,
        // and the order shows cancelled once the hub reports it. A filled one offers no cancel.
        working.SelectedRow = working.Rows[0];
        working.CancelCommand.Execute(null);
        await Until(() => server.Requests.Any(r => r.PathAndQuery == "/api/accounts/orders/cancelorder"));
        var cancel = JObject.Parse(server.Requests.Single(r => r.PathAndQuery == "/api/accounts/orders/cancelorder").Body);
        Assert.Equal(("ACC1", "U1", "IBM"), ((string?)cancel["Account"], (string?)cancel["UserOrderId"], (string?)cancel["Symbol"]));
        await hub.Invoke("ReceiveExecutionReport", """[{"aid":"ACC1","oid":"U1","s":"IBM","ts":"IBM","er":52,"oq":100,"lvs":0,"p":120.5,"si":49,"ot":50}]""");
        await Until(() => working.Rows.Count == 0);
        history.SelectedRow = history.Rows[0];
        Assert.False(history.CancelCommand.CanExecute(null));
    }

    // The Open Positions window's grid offers the aggregated view as Portfolio Watch's does (the
    // grid's menu): picking it shows the account's positions aggregated by symbol.
    [Fact]
    public async Task The_open_positions_windows_aggregated_view_shows_the_accounts_aggregated_positions()
    {
        using var server = new LocalHttpServer((request, _) => request.Url!.AbsolutePath switch
        {
            "/api/accounts/getAccount/ACC1" => (200, """{"account":"ACC1"}"""),
            "/api/accounts/positions/ACC1" => (200, """[{"Account":"ACC1","DBPositionId":5,"Symbol":"IBM","TradedSymbol":"IBM","Shares":200,"PriceAvg":118,"DayOvr":""}]"""),
            _ => (200, "[]"),
        });
        ConnectTestSettings.Set("AccountsUrl", server.Url);
        using var services = ConnectTestSettings.DataClientServices(s => s.AddSingleton(new PortfolioManager()).AddSingleton<IUIThreadScheduler>(new ImmediateUi()));
        var portfolio = services.GetRequiredService<PortfolioManager>();
        using var window = NewOpenPositionsUserControl.Positions(PositionsPaneKind.Open);
        var open = window.Pane;

        await services.GetRequiredService<SubscriptionManager>().RequestChangeAccount("ACC1");
        await Until(() => open.Rows.Count == 1 && portfolio.CurrentAccount!.FlatAggregatedPositions.Count == 1);
        Assert.Same(portfolio.CurrentAccount!.FlatPositions.Items.Single(), open.Rows[0].Source);

        open.ToggleAggregatedCommand.Execute(null);
        await Until(() => open.Rows.Count == 1 && open.Rows[0].Source == portfolio.CurrentAccount!.FlatAggregatedPositions.Items.Single());
    }

    // Portfolio Watch opens in the layout its settings saved: its view model takes the saved layout
    // (DockLayoutXml) as it is made, before the view hands it ApplyDockLayout, so the dock manager
    // restores it itself, through the DockLayoutXmlBehavior bound to it.
    [Fact]
    public void The_dock_manager_restores_the_layout_the_view_model_read_from_the_windows_settings()
    {
        var dockManager = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/PortfolioWatch/PortfolioWatchView.xaml")
            .Root!.Elements().Single(e => e.Name.LocalName == "DockLayoutManager");
        var restore = dockManager.Elements().Single(e => e.Name.LocalName == "Interaction.Behaviors").Elements().Single();
        Assert.Equal(nameof(global::caltaVan.UI.PortfolioWatch.DockLayoutXmlBehavior), restore.Name.LocalName);
        Assert.Equal("DockLayoutXml", SourceMarkup.BindingPath(restore, "LayoutXml"));
        Assert.True(typeof(PortfolioWatchViewModel).GetProperty("DockLayoutXml")?.CanWrite);
    }

    // The Open Orders window's grid (its pane as NewOpenOrdersUserControl makes it) lists the
    // working orders of the account taken at logon.
    [Fact]
    public async Task The_orders_of_the_account_taken_at_logon_fill_the_working_orders_pane()
    {
        using var server = new LocalHttpServer((request, _) => request.Url!.AbsolutePath switch
        {
            "/api/Accounts/" => (200, """[{"account":"ACC7"}]"""),
            "/api/accounts/orders/ACC7" => (200, """[{"AccountId":"ACC7","UserOrderId":"U7","Symbol":"IBM","TradedSymbol":"IBM","OrderQuantity":100,"LeavesQuantity":100,"LimitPrice":120.5,"OrderStatus":48}]"""),
            _ => (200, "[]"),
        });
        ConnectTestSettings.Set("AccountsUrl", server.Url);
        // The order service's job queue runs each job at once, as a pool thread does that takes the
        // loaded orders while the load is still on.
        var schedulers = new SchedulerProvider();
        var quick = Fake<ISchedulerProvider>.Of((m, a) => m.Name == nameof(ISchedulerProvider.CreateSynchronizedJobQueueScheduler)
            ? new SynchronizedJobQueueScheduler(Fake<ISynchronizedJobQueue>.Of((_, job) => { ((Action)job![0]!)(); return null; }))
            : m.Invoke(schedulers, a));
        using var services = ConnectTestSettings.DataClientServices(s => s.AddSingleton(quick).AddSingleton<IUIThreadScheduler>(new ImmediateUi()).AddTransient<OrderReplacementService>());
        var manager = services.GetRequiredService<SubscriptionManager>();
        var portfolio = services.GetRequiredService<PortfolioManager>();
        using var openOrders = NewOpenOrdersUserControl.WorkingOrders();
        var working = openOrders.Pane;

        // As the logon does: no account is current, then the accounts, positions and orders load.
        portfolio.ClearAccounts();
        Assert.Equal("ACC7", await manager.GetAccounts());

        await Until(() => working.Rows.Count == 1);
        Assert.Equal(("IBM", 100m), (working.Rows[0].Symbol, working.Rows[0].Shares));
    }
}
