/*
 * Runs the login flow against a local HTTP server standing in for the login and risk endpoints,
 * and a loopback TCP listener standing in for the data server. The constructor points the settings
 * and the static risk REST options at the local server and gives the subscription manager the
 * listener's port. It also records every connection phase after the first. Tests read the
 * Authentication message the client sends the data server to see who logged on. Dispose
 * disconnects and restores the shared risk options.
 */
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Text;
using BaseUtils;
using DalmeTix.Tests.RalvoLio;
using Microsoft.Extensions.DependencyInjection;
using MktDataProtocol;
using MktDataProtocol.LegacyQuotesProtocol;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Authentication;
using RalvoLio.DataClient.Connectivity;
using RalvoLio.DataClient.DataServices.MarketData;
using RalvoLio.DataClient.Extensions;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.Login;

namespace DalmeTix.Tests.caltaVanConnect;

// The login steps of the connection window (IAuthenticationService) and the recovery of a lost
// connection, against a login server (also the risk server of the user's roles) and a data server
// of the test's own.
[Collection(nameof(ConnectTestSettings))]
public class AuthenticationTests : IDisposable
{
    private readonly LocalHttpServer _login;
    private readonly TcpListener _dataServer = new(IPAddress.Loopback, 0);
    private readonly ServiceProvider _services;
    private readonly List<ConnectionPhase> _phases = new();
    private readonly BaseUtils.RestHelpers.RestOptions _riskServer = QuotesProtocol.RiskServerRestOptions;

    /// <summary>
    /// Builds a token of three dot-separated parts whose middle is base64url JSON with the login as
    /// sub. The base64 is made URL-safe by trimming the padding and swapping + and / for - and _.
    /// </summary>
    internal static string Jwt(string login) =>
        "eyJhbGciOiJIUzI1NiJ9." + Convert.ToBase64String(Encoding.UTF8.GetBytes($$"""{"sub":"{{login}}","jti":"1","exp":4102444800}""")).TrimEnd('=').Replace('+', '-').Replace('/', '_') + ".c2ln";

    public AuthenticationTests()
    {
        // Routes by path. /api/login always asks for IP validation, and validation succeeds only
        // when the body carries the code 246810. The roles call returns one role, and anything
        // else is a 400 with the message Wrong code.
        _login = new LocalHttpServer((request, body) => request.Url!.AbsolutePath switch
        {
            "/api/login" => (200, """{"Status":"IpValidation","Message":"Confirm the new address"}"""),
            "/api/login/ipvalidation" when body.Contains("\"Code\":\"246810\"") => (200, $$"""{"JWTToken":"{{Jwt("trader.one")}}","EncryptedJWTToken":"enc-token"}"""),
            "/api/RiskServer/Identity/GetRolesFeaturesOmnibusAndPseudoEntityMappings" => (200, """{"Item2":["OMS.MustConfirmOrderPlacement"]}"""),
            _ => (400, """{"Message":"Wrong code"}"""),
        });
        ConnectTestSettings.Set("LoginUrl", _login.Url);
        ConnectTestSettings.Set("FeatureFlagsUrl", _login.Url);
        QuotesProtocol.RiskServerRestOptions = new(_login.Url);
        _dataServer.Start();
        _services = ConnectTestSettings.DataClientServices();
        _services.GetRequiredService<SubscriptionManager>().SetConnectionConfig(new QuotesConfig
        {
            HostName = "127.0.0.1", DataServerPort1 = (ushort)((IPEndPoint)_dataServer.LocalEndpoint).Port, ApplicationName = "tests"
        });
        // Skip(1) leaves out the first phase delivered. The list is locked on both the writing and
        // the reading side, since phases may arrive on other threads.
        _services.GetRequiredService<IMarketDataService>().ConnectionPhaseObservable.Skip(1).Subscribe(phase => { lock (_phases) _phases.Add(phase); });
    }

    private async Task<Authentication> DataServerLogon()
    {
        using var client = await _dataServer.AcceptTcpClientAsync().WaitAsync(TimeSpan.FromSeconds(10));
        // Reads exactly the fixed size of an Authentication message, looping because a socket read
        // can return fewer bytes. It fails if the client closes first.
        var buffer = new byte[IOReady.SizeOf(typeof(Authentication))];
        var stream = client.GetStream();
        for (int read = 0; read < buffer.Length;)
        {
            int n = await stream.ReadAsync(buffer.AsMemory(read)).AsTask().WaitAsync(TimeSpan.FromSeconds(10));
            Assert.True(n > 0, "connection closed");
            read += n;
        }
        var logon = new Authentication();
        logon.VirtualReadData(buffer, 0);
        return logon;
    }

    [Fact]
    public async Task A_new_address_is_confirmed_with_the_mailed_code_and_the_login_goes_on_to_the_data_server()
    {
        var authentication = _services.GetRequiredService<IAuthenticationService>();

        Assert.Equal((LoginStatus.IpValidation, "Confirm the new address"), await authentication.PerformLogin("trader.one", "pw", "device-1"));
        Assert.Equal((LoginStatus.LoginFailed, "Wrong code"), await authentication.SendIpValidationCode("111111"));
        lock (_phases) Assert.Equal(new[] { ConnectionPhase.Connecting, ConnectionPhase.Idle }, _phases);
        // The accept starts before the right code is sent, so the client's logon can be read as
        // soon as it connects.
        var logon = DataServerLogon();
        // The spaces around the code are trimmed before it is sent, since the server accepts only
        // the exact code in the body.
        Assert.Equal((LoginStatus.Success, (string?)""), await authentication.SendIpValidationCode(" 246810 "));
        Assert.Equal(LoginStatus.Success, authentication.LastKnownLoginResult.result);

        Assert.Equal("trader.one", (await logon).UserName);
        // The token's OMS roles are read from the risk server (a role that requires order confirmation).
        await Locates.LocatorFlowTests.WaitUntil(() => _services.GetRequiredService<RolesAndPseudoManager>().MustConfirmOrderPlacement);
        var requests = _login.Requests.Select(r => r.PathAndQuery).Take(3).ToList();
        // Only the first three paths are compared: the login, the failed code and the accepted
        // code, in that order.
        Assert.Equal(new[] { "/api/login", "/api/login/ipvalidation", "/api/login/ipvalidation" }, requests);

        authentication.Disconnect();
        lock (_phases) Assert.Equal(ConnectionPhase.Idle, _phases.Last());
    }

    // After the mailed code, as after a plain login, a data server that refuses the line ends the
    // login idle (the window's Connect is offered again).
    [Fact]
    public async Task A_login_confirmed_with_the_mailed_code_whose_data_server_refuses_ends_idle()
    {
        var authentication = _services.GetRequiredService<IAuthenticationService>();
        await authentication.PerformLogin("trader.one", "pw", "device-1");
        // Stopping the listener makes the data server connection fail after the code has been
        // accepted.
        _dataServer.Stop();
        var idle = _services.GetRequiredService<IMarketDataService>().ConnectionPhaseObservable.Skip(1)
            .FirstAsync(phase => phase == ConnectionPhase.Idle).ToTask().WaitAsync(TimeSpan.FromSeconds(10));

        // The login still reports success; the refusal shows only as the phase going back to Idle.
        Assert.Equal(LoginStatus.Success, (await authentication.SendIpValidationCode("246810")).Item1);

        await idle;
    }

    [Fact]
    public async Task A_lost_connection_is_logged_on_again_unless_the_user_stopped_it()
    {
        var manager = _services.GetRequiredService<SubscriptionManager>();
        // A recovery with a single 10 ms retry delay, made here so that its lost-line handling can
        // be driven directly.
        var recovery = new ConnectionRecoveryCoordinator(manager, _services.GetRequiredService<IMarketDataService>(), new[] { TimeSpan.FromMilliseconds(10) });

        // The first lost line is raised before SetIntentionallyIdle(false) and the second one
        // after it; the logon awaited below follows the second.
        manager.RaiseOnLostConnection();
        recovery.SetIntentionallyIdle(false);
        var logon = DataServerLogon();
        manager.RaiseOnLostConnection();
        Assert.Equal("tests", (await logon).AppName);

        lock (_phases) Assert.Equal(new[] { ConnectionPhase.Dropped, ConnectionPhase.Reconnecting }, _phases.Take(2));
        manager.StandardQuotes?.Disconnect();
        recovery.Dispose();
    }

    public void Dispose()
    {
        _services.GetRequiredService<SubscriptionManager>().StandardQuotes?.Disconnect();
        _dataServer.Stop();
        _login.Dispose();
        QuotesProtocol.RiskServerRestOptions = _riskServer;
    }
}
