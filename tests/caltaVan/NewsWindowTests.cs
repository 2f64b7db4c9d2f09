using DalmeTix.Tests.caltaVanConnect;
using DalmeTix.Tests.DataClient;
using DalmeTix.Tests.RalvoLio;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient.Subscriptions;
using caltaVan.UI.News;

namespace DalmeTix.Tests.caltaVan;

// The News window's list, as the window makes it on the data client's subscription manager (the
// window, a WinForms control, cannot be made here; with no UI thread the list takes each headline
// at once), against a news service of the test's own. The settings are process-wide: runs alone.
[Collection(nameof(ConnectTestSettings))]
public class NewsWindowTests
{
    [Fact]
    public async Task The_news_services_latest_headlines_are_listed_newest_first_and_the_next_ones_subscribed()
    {
        using var server = new LocalHttpServer((request, _) => request.Url!.AbsolutePath.EndsWith("/get")
            ? (200, """[{"Id":2,"Title":"Chip maker beats","Link":"https://n/2","Symbols":["NVDA"],"UtcTime":1767225660},{"Id":1,"Title":"Oil slides","Link":"https://n/1","Symbols":["XOM","CVX"],"UtcTime":1767225600}]""")
            : (200, "\"ok\""));
        ConnectTestSettings.Set("NewsUrl", server.Url);
        var manager = ConnectTestSettings.DataClientServices().GetRequiredService<SubscriptionManager>();

        var news = new NewsList(manager, null);
        await PortfolioAccountTotalsTests.Until(() => news.Count == 2 && server.Requests.Count == 2);

        Assert.Equal([("Chip maker beats", "NVDA"), ("Oil slides", "XOM <sup>+1</sup>")], news.Select(r => (r.Headlines, r.Symbol)));
        Assert.Equal(["GET /api/news/get", "POST /api/news/subscriptions/add"], server.Requests.Select(r => r.Method + " " + r.PathAndQuery.Split('?')[0]));
    }
}
