using System.Globalization;
using System.Reactive.Linq;
using caltaVan.UI.PortfolioWatch.ViewModels;
using DalmeTix.Tests.caltaVan;
using DalmeTix.Tests.caltaVanConnect;
using DalmeTix.Tests.RalvoLio;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Subscriptions;
using static DalmeTix.Tests.DataClient.PortfolioAccountTotalsTests;

namespace DalmeTix.Tests.PortfolioWatch;

// Portfolio Watch's Account Details pane lists AccountDetails.Fields and its navigator the
// Navigator's VisibleFields (title and formatted value) with the account picker.
[Collection(nameof(ConnectTestSettings))]
public class AccountDetailsPaneTests
{
    [Fact]
    public async Task The_account_details_pane_lists_the_totals_of_the_account_the_accounts_server_holds()
    {
        var window = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/PortfolioWatch/PortfolioWatchView.xaml").Descendants().ToList();
        Assert.Equal(("AccountDetails", "Navigator"),
            (SourceMarkup.BindingPath(window.Single(e => e.Name.LocalName == "AccountDetailsView"), "DataContext"),
             SourceMarkup.BindingPath(window.Single(e => e.Name.LocalName == "NavigatorView"), "DataContext")));
        var details = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/PortfolioWatch/Views/AccountDetailsView.xaml").Descendants().ToList();
        var navigator = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/PortfolioWatch/Views/NavigatorView.xaml").Descendants().ToList();
        Assert.Equal("Fields", SourceMarkup.BindingPath(details.Single(e => e.Name.LocalName == "ItemsControl"), "ItemsSource"));
        Assert.Equal("VisibleFields", SourceMarkup.BindingPath(navigator.Single(e => e.Name.LocalName == "ItemsControl"), "ItemsSource"));
        var picker = navigator.Single(e => e.Name.LocalName == "ComboBox");
        Assert.Equal(("Accounts", "SelectedAccount"), (SourceMarkup.BindingPath(picker, "ItemsSource"), SourceMarkup.BindingPath(picker, "SelectedItem")));
        foreach (var item in new[] { details, navigator })
            Assert.Equal(new[] { "FormattedValue", "Title" }, item.Where(e => e.Name.LocalName == "TextBlock").Select(e => SourceMarkup.BindingPath(e, "Text")).Order());
        // The arrows the navigator names step its fields (the carousel behaviour on its scroll viewer).
        var scroll = navigator.Single(e => e.Name.LocalName == "NavigatorFieldsCarouselScrollBehavior");
        Assert.Equal(("{Binding ElementName=FieldsScrollPrev}", "{Binding ElementName=FieldsScrollNext}"),
            (scroll.Attribute("PrevButton")!.Value, scroll.Attribute("NextButton")!.Value));

        // The account's record (cash, buying power) and its position load from the accounts server
        // at logon, before Portfolio Watch opens on the current account.
        using var server = new LocalHttpServer((request, _) => request.Url!.AbsolutePath switch
        {
            "/api/Accounts/" => (200, """[{"account":"ACC1","Equity":50000,"Bp":200000,"Leverage":4}]"""),
            "/api/accounts/positions/ACC1" => (200, """[{"Account":"ACC1","DBPositionId":5,"Symbol":"IBM","TradedSymbol":"IBM","Shares":200,"PriceAvg":118,"Realized":150,"DayOvr":""}]"""),
            _ => (200, "[]"),
        });
        ConnectTestSettings.Set("AccountsUrl", server.Url);
        using var services = ConnectTestSettings.DataClientServices();
        var portfolio = services.GetRequiredService<PortfolioManager>();
        // AccountDetailsViewModel cannot be made here (its chart's palette is WPF's Color, which
        // does not load on Linux): its fields are made as it makes them and refreshed as its
        // BindAccount and the account's changes refresh them, for each account the portfolio takes.
        var fields = AccountDetailsUtils.CreateFields().ToList();
        using var _ = portfolio.ObserveCurrentAccount().Where(a => a != null).Subscribe(account =>
        {
            foreach (var field in fields)
                field.Refresh(account);
            account.PropertyChanged += (_, _) => fields.ForEach(f => f.Refresh(account));
        });

        // As the logon does: no account is current, then the accounts and positions load.
        portfolio.ClearAccounts();
        Assert.Equal("ACC1", await services.GetRequiredService<SubscriptionManager>().GetAccounts());
        // The navigator's picker lists the portfolio's accounts (Navigator.SetAccounts).
        Assert.Contains(portfolio.AllAccounts, a => a.Account == "ACC1");

        string Money(decimal v) => v.ToString("#,##0.00;-#,##0.00", CultureInfo.CurrentCulture);
        string Shown(string title) => fields.Single(f => f.Title == title).FormattedValue;
        // The record's equity, buying power at leverage 4 and the position's realized 150 today.
        await Until(() => Shown("Account Value") == Money(50_150m));
        Assert.Equal(("ACC1", Money(150m), Money(200_000m), Money(50_000m), Money(50_000m)),
            (Shown("Account"), Shown("Day Realized"), Shown("Buying Power"), Shown("Cash BP"), Shown("SOD Equity")));
    }
}
