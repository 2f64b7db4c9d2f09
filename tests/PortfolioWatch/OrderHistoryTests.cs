using System.Reactive.Concurrency;
using System.Reflection;
using caltaVan.UI.OrderHistory;
using caltaVan.UI.PortfolioWatch.Models;
using caltaVan.UI.PortfolioWatch.ViewModels;
using DalmeTix.Tests.caltaVan;
using DalmeTix.Tests.caltaVanConnect;
using DalmeTix.Tests.RalvoLio;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.SignalR;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;
using static DalmeTix.Tests.DataClient.PortfolioAccountTotalsTests;

namespace DalmeTix.Tests.PortfolioWatch;

// The Order History window hosts Portfolio Watch's grid on its History pane, which shows the account's
// orders, open and done, as the accounts hub sends them, scoped to the symbol the window is linked to.
[Collection(nameof(ConnectTestSettings))]
public class OrderHistoryTests
{
    [Fact]
    public async Task Order_history_shows_the_accounts_orders_and_scopes_them_to_the_linked_symbol()
    {
        var grid = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/OrderHistory/OrderHistoryView.xaml")
            .Descendants().Single(e => e.Name.LocalName == "WatchGridView");
        Assert.Equal("History", SourceMarkup.BindingPath(grid, "DataContext"));
        Assert.Equal(typeof(OrdersPaneViewModel), typeof(OrderHistoryViewModel).GetProperty("History")!.PropertyType);

        // The account's orders at logon hold a working two-leg spread.
        using var server = new LocalHttpServer((request, _) => request.Url!.AbsolutePath switch
        {
            "/api/accounts/getAccount/ACC1" => (200, """{"account":"ACC1"}"""),
            "/api/accounts/orders/ACC1" => (200, """[{"AccountId":"ACC1","UserOrderId":"S1","Symbol":"SPRD","MlegID":9,"Side":49,"OrderQuantity":1,"LeavesQuantity":1,"OrderStatus":48,"Legs":[{"Index":0,"Symbol":"SPY   260320C00500000","Side":49,"Qty":1,"LvsQty":1},{"Index":1,"Symbol":"SPY   260320C00510000","Side":50,"Qty":1,"LvsQty":1}]}]"""),
            _ => (200, "[]"),
        });
        ConnectTestSettings.Set("AccountsUrl", server.Url);
        using var hub = new LocalSignalRHub();
        using var services = ConnectTestSettings.DataClientServices(s => s.AddSingleton(new PortfolioManager()));
        var manager = services.GetRequiredService<SubscriptionManager>();
        var portfolio = services.GetRequiredService<PortfolioManager>();
        // The window's view model, whose constructor takes WPF's DispatcherScheduler and cannot run
        // here, given the pane it makes; it binds the account the portfolio takes (OnAccountChanged).
        var window = LinkGroupTests.Uninitialized<OrderHistoryViewModel>();
        using var history = new OrdersPaneViewModel(OrdersPaneKind.All, ImmediateScheduler.Instance, OrdersPaneViewModel.DefaultHistoryColumns);
        typeof(OrderHistoryViewModel).GetField("<History>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(window, history);

        await manager.RequestChangeAccount("ACC1");
        typeof(OrderHistoryViewModel).GetMethod("OnAccountChanged", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(window, [portfolio.CurrentAccount]);
        using var accounts = new SRAccountsManager(manager, portfolio, hub.Url + "/accountsHub");
        await accounts.Connect().WaitAsync(TimeSpan.FromSeconds(10));
        await hub.Invoke("ReceiveExecutionReport", """[{"aid":"ACC1","oid":"U1","s":"IBM","ts":"IBM","er":48,"oq":100,"lvs":100,"p":120.5,"si":49,"ot":50}]""");
        // The spread's first leg fills, then the spread itself (a report of no leg).
        await hub.Invoke("ReceiveExecutionReport", """[{"aid":"ACC1","oid":"S1","s":"SPY   260320C00500000","ml":9,"ilo":true,"li":0,"er":50,"oq":1,"cq":1,"si":49}]""");
        await hub.Invoke("ReceiveExecutionReport", """[{"aid":"ACC1","oid":"S1","s":"SPRD","ml":9,"er":50,"oq":1,"cq":1,"si":49}]""");
        await hub.Invoke("ReceiveExecutionReport", """[{"aid":"ACC1","oid":"U2","s":"MSFT","ts":"MSFT","er":50,"oq":50,"cq":50,"si":50,"ot":49}]""");

        await Until(() => history.Rows.Count == 3);
        Assert.Equal(new[] { "IBM", "MSFT", "SPRD" }, history.Rows.Select(r => r.Symbol).Order());
        // The spread shows filled, with its two legs (the leg's fill updates its leg, not a third).
        var spread = history.Rows.Single(r => r.Symbol == "SPRD");
        Assert.Equal((FixOrderStatus.Filled, 2), (spread.OrderStatus, spread.Children.Count));
        // A report names no put/call or strike: the filled call leg stays a 500 call, the IBM order has none (not Put).
        Assert.Equal((FixPutCall.Call, 500m, null), (spread.Children[0].PutCall, spread.Children[0].PriceStrike, history.Rows.Single(r => r.Symbol == "IBM").PutCall));
        Assert.Contains("OrderStatus", history.ColumnDefinition.Columns.Where(c => c.Visible).Select(c => c.Binding));
        // The grid places each column where the pane's definition puts it: Time first, as the
        // history's default columns name it (not at the end, where the row declares it).
        var column = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/PortfolioWatch/Views/WatchGridView.xaml").Descendants().Single(e => e.Name.LocalName == "GridColumn");
        Assert.Equal(("Binding", "Index"), (SourceMarkup.BindingPath(column, "FieldName"), SourceMarkup.BindingPath(column, "VisibleIndex")));
        Assert.Equal("ArrivalTime", history.ColumnDefinition.Columns.Single(c => c.Index == 0).Binding);
        // Each column shows at its definition's width and in its format (Time at 80 as HH:mm:ss), as in
        // every grid built from column definitions.
        Assert.Equal((80, "HH:mm:ss"), history.ColumnDefinition.Columns.Where(c => c.Index == 0).Select(c => (c.Width, c.Format)).Single());
        foreach (var view in new[] { "UI/PortfolioWatch/Views/WatchGridView", "UI/TimeAndSales/DevExTimeAndSalesView", "UI/MarketWatch/MarketWatchView",
                     "UI/HiLowTicker/HiLowTickerView", "Components/TopList/TopListView", "UI/Alarms/AlarmManagerView", "UI/Scanner/ScannerView" })
        {
            var generated = SourceMarkup.Read($"012_caltaVan/src/caltaVan/{view}.xaml").Descendants().Single(e => e.Name.LocalName == "GridColumn" && SourceMarkup.BindingPath(e, "FieldName") == "Binding");
            Assert.Equal(("Width", "Format"), (SourceMarkup.BindingPath(generated, "Width"), SourceMarkup.BindingPath(generated.Descendants().Single(e => e.Name.LocalName == "TextEditSettings"), "DisplayFormat")));
        }

        // An option order's row shows the contract's description; activating it hands the link group
        // its traded (OSI) symbol, as Portfolio Watch does, and the grid scopes to that option.
        await hub.Invoke("ReceiveExecutionReport", """[{"aid":"ACC1","oid":"O1","s":"IBM","ts":"IBM   261218C00150000","st":2,"er":48,"oq":2,"lvs":2,"p":5.5,"si":49,"ot":50}]""");
        await Until(() => history.Rows.Count == 4);
        typeof(OrderHistoryViewModel).GetMethod("OnRowActivated", BindingFlags.Instance | BindingFlags.NonPublic)!
            .Invoke(window, [history.Rows.Single(r => r.TradedSymbol == "IBM   261218C00150000")]);
        Assert.Equal(("IBM   261218C00150000", 1), (window.Symbol, history.Rows.Count));

        // A symbol from the link group (OnSymbolChanged) scopes the grid to it, in any case.
        window.Symbol = "msft";
        await Until(() => history.Rows.SingleOrDefault()?.Symbol == "MSFT");
    }

    // A multi-leg order copied from another takes the spread's own report as the first does.
    [Fact]
    public void A_copied_multi_leg_order_takes_its_spreads_report()
    {
        global::RalvoLio.Models.Accounts.Order Report(FixOrderStatus status) => new()
        {
            Account = "ACC1", UserOrdId = "S1", Symbol = "SPRD", MlegID = 9, LegIndex = -1, Quantity = 1m, LvsQty = 1m, Status = status,
        };
        var copy = new PortfolioOrder((IPortfolioOrder)new PortfolioOrder(Report(FixOrderStatus.New)));

        copy.UpdateFromOrder(Report(FixOrderStatus.Filled));
        Assert.Equal(FixOrderStatus.Filled, copy.OrderStatus);
    }
}
