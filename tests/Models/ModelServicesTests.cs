/*
 * Runs the login, load-balancer, fees and chart clients against LocalHttpServer, one in-process
 * HTTP server shared by the whole class. The static _answer delegate decides every response; Serve
 * swaps it and empties the recorded request queue, so each test first installs its answers and
 * then takes the requests its calls made, in order. The constructor runs before each test and
 * points the client URLs at that server.
 */
using System.Configuration;
using System.Text;
using DalmeTix.Tests.RalvoLio;
using Newtonsoft.Json.Linq;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.Charts;
using RalvoLio.Models.DiscoveryLB;
using RalvoLio.Models.FeesEstimator;
using RalvoLio.Models.Login;

namespace DalmeTix.Tests.Models;

// The login, load-balancer, fees and chart clients of the models against a local server. The
// settings that point them at it are set in memory only (the config file is shared with other
// classes), and this class runs alone, after the parallel ones.
[CollectionDefinition(nameof(ModelServicesTests), DisableParallelization = true)]
public class ModelServicesCollection { }

[Collection(nameof(ModelServicesTests))]
public class ModelServicesTests
{
    /// <summary>
    /// Default reply before a test installs its own: an empty 404.
    /// </summary>
    private static Func<System.Net.HttpListenerRequest, string, (int, string)> _answer = (_, _) => (404, "");
    /// <summary>
    /// Built once for the class; its handler reads _answer on each request, so reassigning the
    /// field changes the replies without restarting the server.
    /// </summary>
    private static readonly LocalHttpServer Server = new((request, body) => _answer(request, body));

    public ModelServicesTests()
    {
        var settings = ConfigurationManager.AppSettings;
        // AppSettings refuses writes while its non-public IsReadOnly flag is set; clearing the
        // flag through reflection lets the loop below store the server URL.
        typeof(System.Collections.Specialized.NameObjectCollectionBase)
            .GetProperty("IsReadOnly", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)!
            .SetValue(settings, false);
        foreach (var name in new[] { "LoginUrl", "AccountsUrl", "ChartsUrl" })
            settings[name] = Server.Url;
    }

    private static LocalHttpServer Serve(Func<System.Net.HttpListenerRequest, string, (int, string)> answer)
    {
        _answer = answer;
        // Requests left from an earlier test would otherwise be taken first and upset the order
        // each test expects.
        while (Server.Requests.TryTake(out _)) { }
        return Server;
    }

    /// <summary>
    /// Same Base64url encoding as the token tests, with the given login as subject, so CustomerID
    /// can be checked against it.
    /// </summary>
    private static string Jwt(string login) =>
        "eyJhbGciOiJIUzI1NiJ9." + Convert.ToBase64String(Encoding.UTF8.GetBytes($$"""{"sub":"{{login}}","jti":"1","exp":4102444800}""")).TrimEnd('=').Replace('+', '-').Replace('/', '_') + ".c2ln";

    [Fact]
    public async Task LoginAsksForTheSecondFactorThenSendsTheCodeUnderTheHalfWayToken()
    {
        var halfWay = Jwt("pending");
        // Routes by path and body: a bad password gets 401, any other login gets a MultiFactor
        // reply carrying the half-way token, and every other path, the two-factor call included,
        // gets the final token with its server list.
        var server = Serve((request, body) => request.Url!.AbsolutePath switch
        {
            "/api/login" when body.Contains("\"Password\":\"bad\"") => (401, """{"Message":"Wrong password"}"""),
            "/api/login" => (200, $$"""{"Status":"MultiFactor","Message":"Code sent","JWTToken":"{{halfWay}}"}"""),
            _ => (200, "{\"JWTToken\":\"" + Jwt("trader.one") + "\",\"EncryptedJWTToken\":\"enc\",\"AvailableServers\":{\"Servers\":[{\"Name\":\"ds1\",\"Port\":9000}]}}"),
        });

        var refused = new LoginService("trader.one", "bad", "app", "1.0", "dev", true, null);
        Assert.Equal(new LoginStatusInfo(LoginStatus.LoginFailed, "Wrong password"), await refused.GetSecurityToken());
        Assert.Null(refused.SecurityToken);
        // The refused request is taken off the queue so the next Take returns the good login.
        server.Requests.Take();

        var service = new LoginService("trader.one", "good", "app", "1.0", "dev", true, null);
        service.Initialize(() => null);
        Assert.Equal(LoginStatus.MultiFactor, (await service.GetSecurityToken()).Status);
        var login = JObject.Parse(server.Requests.Take().Body);
        Assert.Equal(("trader.one", "dev"), ((string)login["Login"], (string)login["DeviceId"]));

        // The code must go out with the half-way token from the MultiFactor reply as its Bearer
        // header, not with a final token.
        var result = await service.TwoFactorAuthentication("123456", true);
        var twoFactor = server.Requests.Take();
        Assert.Equal(("/api/login/twofactor", "Bearer " + halfWay), (twoFactor.PathAndQuery, twoFactor.Authorization));
        Assert.Equal(("123456", true), ((string)JObject.Parse(twoFactor.Body)["Code"], (bool)JObject.Parse(twoFactor.Body)["RememberDevice"]));
        Assert.Equal(LoginStatus.Success, result.Status);
        // CustomerID comes from the login inside the final token; the encrypted token and servers
        // come from the same reply.
        Assert.Equal(("trader.one", "enc", "ds1"), (service.SecurityToken!.CustomerID, service.SecurityToken.EncryptedJWTToken, service.SecurityToken.AvailableServers.Servers[0].Name));

        // Swapping _answer mid-test changes the reply for the load-balancer call only.
        _answer = (_, _) => (200, """{"Servers":[{"Name":"ds2","Ip":"127.0.0.1","Port":9001}]}""");
        Assert.Equal(9001, (await service.GetLoadBalancedServer())!.Servers.Single().Port);
        Assert.Equal("/api/login/servers", server.Requests.Take().PathAndQuery);
        service.SecurityToken.Dispose();
    }

    [Fact]
    public async Task FeesArePricedAtTheLimitElseAtTheSideTheOrderTakes()
    {
        // The fee reply is fixed; what the test checks is the query string each order produces.
        var server = Serve((_, _) => (200, """{"Commission":1.5,"Fees":0.25,"TransactionCostAnalysisUrl":"https://tca"}"""));
        var token = new DalmeTixToken(Jwt("trader.one"), "enc", null);

        // With prices 10.0 and 10.5 and no limit, a buy is priced at 10.5 and a sell at 10; a sell
        // with a limit of 11.25 is priced at 11.25 instead.
        var fees = await FeesEstimatorService.EstimateFees(token, new Order { Account = "A1", Symbol = "IBM", Side = FixSide.Buy, Quantity = 100 }, 10.0, 10.5);
        Assert.Equal((1.5m, 0.25m, "https://tca"), (fees!.Commission, fees.Fees, fees.TransactionCostAnalysisUrl));
        var buy = server.Requests.Take().PathAndQuery;
        Assert.StartsWith("/api/accounts/feesestimate/A1?symbol=IBM&side=Buy&quantity=100&price=10.5", buy);

        await FeesEstimatorService.EstimateFees(token, new Order { Account = "A1", Symbol = "IBM", Side = FixSide.Sell, Quantity = 100 }, 10.0, 10.5);
        Assert.Contains("&price=10&", server.Requests.Take().PathAndQuery);
        await FeesEstimatorService.EstimateFees(token, new Order { Account = "A1", Symbol = "IBM", Side = FixSide.Sell, Quantity = 100, PriceLMT = 11.25m }, 10.0, 10.5);
        Assert.Contains("&price=11.25&", server.Requests.Take().PathAndQuery);

        // Without a token, EstimateFees returns null.
        Assert.Null(await FeesEstimatorService.EstimateFees(null, new Order(), 1, 2));
    }

    [Fact]
    public async Task LoadBalancerAnswersTheHostOrSaysWhyNot()
    {
        var answer = (200, "\"ds7.example:4000\"");
        // A separate server is used here because this service takes its URL through Initialize
        // rather than from the settings.
        using var server = new LocalHttpServer((_, _) => answer);
        var service = new DiscoveryLBService();
        // Before Initialize is called, the service answers NotInitialized.
        Assert.Equal(DiscoveryRequestStatus.NotInitialized, (await service.GetDataServerAsync("jwt", ClientType.Desktop)).status);

        service.Initialize(server.Url, "api/lb/");
        Assert.Equal((DiscoveryRequestStatus.Success, "ds7.example:4000"), await service.GetDataServerAsync("jwt", ClientType.Mobile));
        // The client type name is appended to the path passed to Initialize.
        Assert.Equal("/api/lb/Mobile", server.Requests.Take().PathAndQuery);

        answer = (401, "");
        Assert.Equal(DiscoveryRequestStatus.Unauthorized, (await service.GetDataServerAsync("jwt", ClientType.Desktop)).status);
        answer = (200, "\"\"");
        // An empty host string counts as NoServer, not success.
        Assert.Equal((DiscoveryRequestStatus.NoServer, ""), await service.GetDataServerAsync("jwt", ClientType.Desktop));
    }

    [Fact]
    public async Task ChartBarsComeOldestFirstAndARefusedTokenIsTold()
    {
        var status = 200;
        // The newer bar is sent first; the client must return them oldest first, so the volumes
        // read 500 then 700.
        var server = Serve((_, _) => (status,
            """[{"DateTime":"2026-01-02T10:05:00","Open":2,"High":3,"Low":1,"Close":2.5,"Volume":700},{"DateTime":"2026-01-02T10:00:00","Open":1,"High":2,"Low":1,"Close":2,"Volume":500}]"""));

        var (ok, bars) = await new ChartsService().GetChartData("jwt", "IBM", 300000, 2);
        Assert.Equal(ChartRequestStatus.Success, ok);
        Assert.Equal(new[] { 500u, 700u }, bars.Select(bar => bar.Volume));
        Assert.Equal("/api/charts/bars/IBM?interval=300000&bars=2", server.Requests.Take().PathAndQuery);

        // A 403 is reported as Unauthorized.
        status = 403;
        Assert.Equal(ChartRequestStatus.Unauthorized, (await new ChartsService().GetChartData("jwt", "IBM", 300000, 2)).status);
    }

    [Fact]
    public void ManualRiskCheckIsSentUnderTheNameTheRiskCheckReads()
    {
        // The enum value is sent under a different string name, and DoesPerformManualRiskChecks
        // must recognise that same string.
        var model = new PlaceOrderModel().ApplyInstruction(InternalExecutionInstructions.ManualRiskCheck);

        Assert.Equal("PerformManualRiskChecks", model.InternalExecutionInstructions.Single());
        Assert.True(model.DoesPerformManualRiskChecks());
    }
}
