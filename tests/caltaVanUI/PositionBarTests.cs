using System.Reactive.Subjects;
using caltaVan.UI.PositionDisplay;
using caltaVan.UI.Ticket;
using DalmeTix.Tests.caltaVan;
using DalmeTix.Tests.caltaVanConnect;
using DalmeTix.Tests.RalvoLio;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient.DataServices.Accounts;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Subscriptions;
using Position = RalvoLio.Models.Accounts.Position;

using static DalmeTix.Tests.DataClient.PortfolioAccountTotalsTests;

namespace DalmeTix.Tests.caltaVanUI;

[Collection(nameof(ConnectTestSettings))]
public class PositionBarTests
{
    [Fact]
    public async Task The_position_bar_blanks_when_the_position_in_its_symbol_is_closed()
    {
        using var accountsServer = new LocalHttpServer((request, _) => request.Url!.AbsolutePath switch
        {
            "/api/accounts/getAccount/ACC1" => (200, """{"account":"ACC1"}"""),
            "/api/accounts/positions/ACC1" => (200, """[{"Account":"ACC1","DBPositionId":5,"Symbol":"IBM","TradedSymbol":"IBM","Shares":200,"PriceAvg":118,"DayOvr":""}]"""),
            _ => (200, "[]"),
        });
        ConnectTestSettings.Set("AccountsUrl", accountsServer.Url);
        using var services = ConnectTestSettings.DataClientServices(s => s.AddSingleton(new PortfolioManager()));
        var portfolio = services.GetRequiredService<PortfolioManager>();
        var symbols = new Subject<string>();
        using var bar = new PositionDisplayViewModel(portfolio, new ImmediateUi(), portfolio, symbols, new TicketSettingsViewModel());
        symbols.OnNext("IBM");
        await services.GetRequiredService<SubscriptionManager>().RequestChangeAccount("ACC1");
        await Until(() => bar.Quantity == 200);

        // The accounts hub's update that the position was sold out, as SRAccountsManager hands it on.
        services.GetRequiredService<IAccountApiDataService>().Dispatch(new Position { Account = "ACC1", DBPositionId = 5, Symbol = "IBM", TradedSymbol = "IBM", Shares = 0, Realized = 40, DayOvr = "" });
        await Until(() => bar.Quantity == null);
        Assert.Null(bar.AvgPrice);
    }
}
