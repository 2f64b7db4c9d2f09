using System.Globalization;
using System.Reactive.Concurrency;
using System.Reflection;
using caltaVan.UI.AccountSelector;
using caltaVan.UI.OrdersPositions.NewUserControls;
using caltaVan.UI.PortfolioWatch.Services;
using caltaVan.UI.PortfolioWatch.ViewModels;
using DalmeTix.Tests.caltaVan;
using DalmeTix.Tests.caltaVanConnect;
using DalmeTix.Tests.RalvoLio;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Subscriptions;
using static DalmeTix.Tests.DataClient.PortfolioAccountTotalsTests;

namespace DalmeTix.Tests.PortfolioWatch;

// Portfolio Watch's Account Details pane lists AccountDetails.Fields and its navigator the
// Navigator's VisibleFields (title and formatted value, coloured by its tone) with the account picker.
[Collection(nameof(ConnectTestSettings))]
public class AccountDetailsPaneTests
{
    [Fact]
    public async Task The_account_details_pane_lists_the_totals_of_the_account_taken_at_logon_and_of_an_account_picked_later()
    {
        var window = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/PortfolioWatch/PortfolioWatchView.xaml").Descendants().ToList();
        Assert.Equal(("AccountDetails", "Navigator"),
            (SourceMarkup.BindingPath(window.Single(e => e.Name.LocalName == "AccountDetailsView"), "DataContext"),
             SourceMarkup.BindingPath(window.Single(e => e.Name.LocalName == "NavigatorView"), "DataContext")));
        var details = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/PortfolioWatch/Views/AccountDetailsView.xaml").Descendants().ToList();
        var navigator = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/PortfolioWatch/Views/NavigatorView.xaml").Descendants().ToList();
        Assert.Equal("Fields", SourceMarkup.BindingPath(details.Single(e => e.Name.LocalName == "ItemsControl"), "ItemsSource"));
        Assert.Equal("VisibleFields", SourceMarkup.BindingPath(navigator.Single(e => e.Name.LocalName == "ItemsControl"), "ItemsSource"));
        // The pane's button shows or hides the account's exposure chart: the donut of its slices,
        // their legend and the total.
        var chart = details.Single(e => e.Name.LocalName == "AccountChartView");
        Assert.Equal(("ToggleChartCommand", "Chart", "DataContext.ShowChart"), (SourceMarkup.BindingPath(details.Single(e => e.Name.LocalName == "Button"), "Command"),
            SourceMarkup.BindingPath(chart, "DataContext"), SourceMarkup.BindingPath(chart, "Visibility")));
        Assert.All(new[] { "ToggleChartCommand", "Chart", "ShowChart" }, name => Assert.NotNull(typeof(AccountDetailsViewModel).GetProperty(name)));
        var donut = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/PortfolioWatch/Views/AccountChartView.xaml").Descendants().ToList();
        Assert.Equal("Slices", SourceMarkup.BindingPath(donut.Single(e => e.Name.LocalName == "ExposureDonutChart"), "Slices"));
        Assert.Equal(new[] { "FormattedTotal", "Slices" }, donut.Select(e => SourceMarkup.BindingPath(e, "Text") ?? SourceMarkup.BindingPath(e, "ItemsSource")).OfType<string>()
            .Where(path => typeof(AccountChartViewModel).GetProperty(path) != null).Order());
        // Its picker over the ExposureGroupMode values regroups the chart (GroupMode).
        Assert.Equal(("GroupMode", "viewModels:ExposureGroupMode"), (SourceMarkup.BindingPath(donut.Single(e => e.Name.LocalName == "ComboBox"), "SelectedItem"),
            donut.Single(e => e.Name.LocalName == "Type").Attribute("TypeName")!.Value));
        var legend = donut.Single(e => e.Name.LocalName == "DataTemplate").Descendants().Select(e => SourceMarkup.BindingPath(e, "Text") ?? SourceMarkup.BindingPath(e, "Fill")).OfType<string>();
        Assert.All(legend, path => Assert.NotNull(typeof(ExposureSlice).GetProperty(path)));
        var picker = navigator.Single(e => e.Name.LocalName == "ComboBox");
        Assert.Equal(("Accounts", "SelectedAccount"), (SourceMarkup.BindingPath(picker, "ItemsSource"), SourceMarkup.BindingPath(picker, "SelectedItem")));
        foreach (var item in new[] { details, navigator })
            Assert.Equal(new[] { "FormattedValue", "Title" }, item.Where(e => e.Name.LocalName == "TextBlock").Select(e => SourceMarkup.BindingPath(e, "Text")).Order());
        // Each value is shown in the positive / negative colour its field's ValueTone gives.
        foreach (var item in new[] { details, navigator })
            Assert.Equal(new[] { ("Positive", "{DynamicResource Brushes.Data.Positive}"), ("Negative", "{DynamicResource Brushes.Data.Negative}") },
                item.Where(e => e.Name.LocalName == "DataTrigger" && SourceMarkup.BindingPath(e, "Binding") == nameof(NavigatorFieldViewModelBase.ValueTone))
                    .Select(e => (e.Attribute("Value")!.Value, e.Elements().Single(s => (string?)s.Attribute("Property") == "Foreground").Attribute("Value")!.Value)));
        // The arrows the navigator names step its fields (the carousel behaviour on its scroll viewer).
        var scroll = navigator.Single(e => e.Name.LocalName == "NavigatorFieldsCarouselScrollBehavior");
        Assert.Equal(("{Binding ElementName=FieldsScrollPrev}", "{Binding ElementName=FieldsScrollNext}"),
            (scroll.Attribute("PrevButton")!.Value, scroll.Attribute("NextButton")!.Value));
        // A field dragged onto another moves there: the reorder behaviour on the fields' list, over
        // the navigator (its DataContext) whose MoveField it calls.
        Assert.Equal(nameof(global::caltaVan.UI.PortfolioWatch.Behaviors.NavigatorFieldsReorderBehavior), navigator.Single(e => e.Name.LocalName == "ItemsControl")
            .Elements().Single(e => e.Name.LocalName == "Interaction.Behaviors").Elements().Single().Name.LocalName);
        // Its menu lists every field, ticked while shown, and shows or hides the one picked.
        var fieldsMenu = navigator.Single(e => e.Name.LocalName == "ContextMenu");
        Assert.Equal("Fields", SourceMarkup.BindingPath(fieldsMenu, "ItemsSource"));
        Assert.Equal(new Dictionary<string, string?> { ["Header"] = "Title", ["IsChecked"] = "Show", ["Command"] = "DataContext.ToggleFieldCommand", ["CommandParameter"] = "Title" },
            fieldsMenu.Descendants().Where(e => e.Name.LocalName == "Setter").ToDictionary(e => e.Attribute("Property")!.Value, e => SourceMarkup.BindingPath(e, "Value")));
        Assert.NotNull(typeof(NavigatorViewModel).GetProperty("ToggleFieldCommand"));

        // The account's record (cash, buying power) and its position load from the accounts server
        // at logon, before Portfolio Watch opens on the current account. The server holds a second
        // account, whose record, position and order load only when it is picked.
        using var server = new LocalHttpServer((request, _) => request.Url!.AbsolutePath switch
        {
            "/api/Accounts/" => (200, """[{"account":"ACC1","Equity":50000,"Bp":200000,"Leverage":4},{"account":"ACC2","AccountType":2}]"""),
            "/api/accounts/positions/ACC1" => (200, """[{"Account":"ACC1","DBPositionId":5,"Symbol":"IBM","TradedSymbol":"IBM","Shares":200,"PriceAvg":118,"Realized":150,"DayOvr":""}]"""),
            "/api/accounts/getAccount/ACC2" => (200, """{"account":"ACC2","Equity":80000,"Bp":320000,"Leverage":4}"""),
            "/api/accounts/positions/ACC2" => (200, """[{"Account":"ACC2","DBPositionId":7,"Symbol":"MSFT","TradedSymbol":"MSFT","Shares":100,"PriceAvg":400,"Realized":40,"DayOvr":""}]"""),
            "/api/accounts/orders/ACC2" => (200, """[{"AccountId":"ACC2","UserOrderId":"U9","Symbol":"AAPL","TradedSymbol":"AAPL","OrderQuantity":10,"LeavesQuantity":10,"LimitPrice":190,"OrderStatus":48}]"""),
            _ => (200, "[]"),
        });
        ConnectTestSettings.Set("AccountsUrl", server.Url);
        using var services = ConnectTestSettings.DataClientServices(s => s.AddSingleton(new PortfolioManager())
            .AddSingleton<global::caltaVan.DataManager.DataManager>().AddSingleton<IUIThreadScheduler>(new ImmediateUi()).AddTransient<OrderReplacementService>());
        var portfolio = services.GetRequiredService<PortfolioManager>();
        // The Account Details pane as Portfolio Watch makes it, bound to each account the portfolio
        // takes as its OnAccountChanged binds it (Portfolio Watch itself takes WPF's DispatcherScheduler
        // and its navigator a ListCollectionView, which do not load here). The working orders and open
        // positions panes as the Open Orders and Open Positions windows make them, on the current account.
        using var accountDetails = new AccountDetailsViewModel(services.GetRequiredService<global::caltaVan.DataManager.DataManager>(),
            services.GetRequiredService<IMarketDataProvider>(), Scheduler.Default);
        using var _ = portfolio.ObserveCurrentAccount().Subscribe(accountDetails.BindAccount);
        using var working = NewOpenOrdersUserControl.WorkingOrders();
        using var open = NewOpenPositionsUserControl.Positions(PositionsPaneKind.Open);

        // As the logon does: no account is current, then the accounts and positions load.
        portfolio.ClearAccounts();
        Assert.Equal("ACC1", await services.GetRequiredService<SubscriptionManager>().GetAccounts());
        // The navigator's picker lists the portfolio's accounts (Navigator.SetAccounts).
        Assert.Contains(portfolio.AllAccounts, a => a.Account == "ACC1");

        string Money(decimal v) => v.ToString("#,##0.00;-#,##0.00", CultureInfo.CurrentCulture);
        string Shown(string title) => accountDetails.Fields.Single(f => f.Title == title).FormattedValue;
        // The record's equity, buying power at leverage 4 and the position's realized 150 today.
        await Until(() => Shown("Account Value") == Money(50_150m));
        Assert.Equal(("ACC1", Money(150m), Money(200_000m), Money(50_000m), Money(50_000m)),
            (Shown("Account"), Shown("Day Realized"), Shown("Buying Power"), Shown("Cash BP"), Shown("SOD Equity")));
        // An account with no start-of-day equity has no day change (the account's decimal.MinValue):
        // Day % shows it blank and uncoloured, not as a loss of 79 octillion percent.
        var dayPct = AccountDetailsUtils.CreateFields().Single(f => f.Title == "Day %");
        dayPct.Refresh(OrderRecapTests.Fake<global::RalvoLio.DataClient.Portfolio.Interfaces.IPortfolioAccount>.Of((m, _) => m.Name == "get_DayPctChange" ? decimal.MinValue : null));
        Assert.Equal((null, NavigatorValueTone.Neutral), (dayPct.FormattedValue, dayPct.ValueTone));
        // Equity Ratio is in the loss colour below what the allowed leverage leaves (100 / 4 = 25 %):
        // 12.5 % is exposure at 8 times the equity.
        var equityRatio = AccountDetailsUtils.CreateFields().Single(f => f.Title == "Equity Ratio");
        equityRatio.Refresh(OrderRecapTests.Fake<global::RalvoLio.DataClient.Portfolio.Interfaces.IPortfolioAccount>.Of((m, _) => m.Name switch { "get_EquityRatio" => 12.5, "get_AllowedLeverage" => 4m, _ => null }));
        Assert.Equal(NavigatorValueTone.Negative, equityRatio.ValueTone);

        // The shell's account picker takes the second account (AccountSelectorViewModel cannot be
        // made here, its constructor takes WPF's DispatcherScheduler: it is given the portfolio and
        // data client its constructor keeps). The Account Details fields and the panes follow.
        var selector = LinkGroupTests.Uninitialized<AccountSelectorViewModel>();
        foreach (var (field, value) in new (string, object)[] { ("_portfolio", portfolio), ("_subscriptions", services.GetRequiredService<SubscriptionManager>()) })
            typeof(AccountSelectorViewModel).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(selector, value);
        selector.SelectedAccount = portfolio.AllAccounts.Single(a => a.accountNumber == "ACC2");

        await Until(() => Shown("Account Value") == Money(80_040m) && working.Pane.Rows.Count == 1 && open.Pane.Rows.Count == 1);
        Assert.Equal(("ACC2", Money(40m), Money(320_000m), Money(80_000m)),
            (Shown("Account"), Shown("Day Realized"), Shown("Buying Power"), Shown("SOD Equity")));
        Assert.Equal(("MSFT", 100m), (open.Pane.Rows[0].Symbol, open.Pane.Rows[0].Position.Shares));
        Assert.Equal(("AAPL", 10m), (working.Pane.Rows[0].Symbol, working.Pane.Rows[0].Shares));
        // ACC2 is a paper account: the shell's status bar says so (MainViewModel, made without its
        // constructor, which takes WPF's types, handed the current account as its subscription does).
        var shell = LinkGroupTests.Uninitialized<global::caltaVan.ViewModels.MainViewModel>();
        shell.GetType().GetMethod("OnCurrentAccountChange", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(shell, [portfolio.CurrentAccount]);
        Assert.True(shell.IsPaperTradingAccount);
    }
}
