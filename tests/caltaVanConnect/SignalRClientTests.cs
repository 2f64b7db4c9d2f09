/*
 * Points the feature-flags URL at a fresh local hub, builds the data client's services and
 * connects a news or accounts manager to the hub. The hub then pushes invocations while the test
 * waits on the streams they should reach. Those waits are set up before connecting and pushing, so
 * no message is missed.
 */
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Text;
using BaseUtils;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Extensions;
using RalvoLio.DataClient.SignalR;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.DataClient.DataServices.Accounts;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.Login;

namespace DalmeTix.Tests.caltaVanConnect;

// The data client's SignalR managers against a hub of the test's own: they connect with the
// user's token and hand what the hub pushes to the subscription manager and the account service.
[Collection(nameof(ConnectTestSettings))]
public class SignalRClientTests
{
    /// <summary>
    /// The same token shape as AuthenticationTests.Jwt: a base64url payload with the login as sub,
    /// between fixed outer parts.
    /// </summary>
    private static string Jwt(string login) =>
        "eyJhbGciOiJIUzI1NiJ9." + Convert.ToBase64String(Encoding.UTF8.GetBytes($$"""{"sub":"{{login}}","jti":"1","exp":4102444800}""")).TrimEnd('=').Replace('+', '-').Replace('/', '_') + ".c2ln";

    [Fact]
    public async Task The_news_hub_pushes_headlines_one_by_one_and_in_batches()
    {
        using var hub = new LocalSignalRHub();
        ConnectTestSettings.Set("FeatureFlagsUrl", hub.Url);
        var services = ConnectTestSettings.DataClientServices();
        var manager = services.GetRequiredService<SubscriptionManager>();
        var jwt = Jwt("trader.one");
        // The token is set before the manager connects, because the hub records the Authorization
        // header each request comes with.
        manager.SecurityTokenProvider.SecurityToken = new DalmeTixToken(jwt, "enc", null);

        using var news = new SRNewsManager(manager, hub.Url + "/newsHub");
        // Take(3) with ToList completes once three headlines have arrived, whichever target
        // brought them; Timeout fails the wait after 10 seconds.
        var headlines = manager.HeadlineDataStream.Take(3).ToList().Timeout(TimeSpan.FromSeconds(10)).ToTask();
        await news.Connect().WaitAsync(TimeSpan.FromSeconds(10));
        Assert.True(news.IsConnected());

        // This target takes one headline per call, here with symbols and a time.
        await hub.Invoke("NewsSubscriptionPipeLine", """[{"id":1,"title":"Chip maker beats","symbols":["NVDA"],"utcTime":1767225600}]""");
        // The arguments array holds a single array, so this target delivers a batch of two
        // headlines in one call.
        await hub.Invoke("AllNewsPipeline", """[[{"id":2,"title":"Oil slides"},{"id":3,"title":"Rates hold"}]]""");

        var received = await headlines;
        Assert.Equal(new[] { (1L, "Chip maker beats"), (2L, "Oil slides"), (3L, "Rates hold") }, received.Select(h => (h.Id, h.Title)));
        Assert.Equal("NVDA", received[0].Symbols.Single());
        Assert.Contains("Bearer " + jwt, hub.Authorizations);
    }

    [Fact]
    public async Task The_accounts_hub_hands_execution_reports_and_buying_power_to_the_account_service()
    {
        using var hub = new LocalSignalRHub();
        ConnectTestSettings.Set("FeatureFlagsUrl", hub.Url);
        var services = ConnectTestSettings.DataClientServices();
        var manager = services.GetRequiredService<SubscriptionManager>();
        var accountService = services.GetRequiredService<IAccountApiDataService>();
        // ToTask subscribes at once, so both waits are in place before the manager connects and
        // the pushes arrive.
        var report = accountService.MessageStreamFor<ExecutionReportDto>().FirstAsync().Timeout(TimeSpan.FromSeconds(10)).ToTask();
        var buyingPower = accountService.MessageStreamFor<BuyingPowerUpdate>().FirstAsync().Timeout(TimeSpan.FromSeconds(10)).ToTask();

        using var accounts = new SRAccountsManager(manager, PortfolioManager.Instance, hub.Url + "/accountsHub");
        await accounts.Connect().WaitAsync(TimeSpan.FromSeconds(10));
        // The pushed JSON uses short field names, which the assertion below shows land in Account,
        // Symbol and UserOrderId.
        await hub.Invoke("ReceiveExecutionReport", """[{"aid":"A1","s":"IBM","oid":"u-7"}]""");
        await hub.Invoke("ReceiveBuyingPowerUpdate", """[{"account":"A1","bpMargin":25000.5}]""");

        var execution = await report;
        Assert.Equal(("A1", "IBM", "u-7"), (execution.Account, execution.Symbol, execution.UserOrderId));
        // BpMargin is cast to double for the comparison with 25000.5.
        Assert.Equal(("A1", 25000.5), ((await buyingPower).Account, (double)(await buyingPower).BpMargin));
    }
}
