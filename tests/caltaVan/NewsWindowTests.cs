using DalmeTix.Tests.caltaVanConnect;
using DalmeTix.Tests.DataClient;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient.SignalR;
using RalvoLio.DataClient.Subscriptions;
using caltaVan.UI.News;

namespace DalmeTix.Tests.caltaVan;

// The News window's list, as the window makes it on the data client's subscription manager (the
// window, a WinForms control, cannot be made here; with no UI thread the list takes each headline
// at once), fed by a news hub of the test's own. The services are process-wide: runs alone.
[Collection(nameof(ConnectTestSettings))]
public class NewsWindowTests
{
    [Fact]
    public async Task The_headlines_the_news_hub_pushes_are_listed_newest_first()
    {
        using var hub = new LocalSignalRHub();
        ConnectTestSettings.Set("FeatureFlagsUrl", hub.Url);
        var manager = ConnectTestSettings.DataClientServices().GetRequiredService<SubscriptionManager>();
        using var newsHub = new SRNewsManager(manager, hub.Url + "/newsHub");
        await newsHub.Connect().WaitAsync(TimeSpan.FromSeconds(10));

        var news = new NewsList(manager, null);
        await hub.Invoke("NewsSubscriptionPipeLine", """[{"id":1,"title":"Oil slides","link":"https://n/1","symbols":["XOM","CVX"],"utcTime":1767225600}]""");
        await hub.Invoke("NewsSubscriptionPipeLine", """[{"id":2,"title":"Chip maker beats","link":"https://n/2","symbols":["NVDA"],"utcTime":1767225660}]""");
        await PortfolioAccountTotalsTests.Until(() => news.Count == 2);

        Assert.Equal([("Chip maker beats", "NVDA"), ("Oil slides", "XOM <sup>+1</sup>")], news.Select(r => (r.Headlines, r.Symbol)));
    }
}
