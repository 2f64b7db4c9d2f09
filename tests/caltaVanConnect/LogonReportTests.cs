using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using DalmeTix.Tests.RalvoLio;
using Microsoft.Extensions.DependencyInjection;
using MktDataProtocol;
using MktDataProtocol.LegacyQuotesProtocol;
using RalvoLio.DataClient.Authentication;
using RalvoLio.DataClient.Connectivity;
using RalvoLio.DataClient.DataServices.MarketData;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Enums;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.Login;

using static DalmeTix.Tests.Protocol.QuotesProtocolTests;

namespace DalmeTix.Tests.caltaVanConnect;

// What the login window hears of a logon (the market data service's phases, status texts and
// system messages, the authentication service's LoginRequired), against a login server and a data
// server of the test's own. The window's view model itself needs WPF (its dispatcher), so the tests
// stop at the streams it subscribes to.
[Collection(nameof(ConnectTestSettings))]
public class LogonReportTests : IDisposable
{
    // trader.late is given a token that expires two seconds after it is issued.
    private readonly LocalHttpServer _login = new((request, body) => request.Url!.AbsolutePath == "/api/login"
        ? (200, $$"""{"JWTToken":"{{(body.Contains("trader.late") ? Late() : AuthenticationTests.Jwt("trader.one"))}}","EncryptedJWTToken":"enc-token"}""")
        : (401, """{"Message":"Unauthorized"}"""));
    private static string Late() => "eyJhbGciOiJIUzI1NiJ9." + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(
        $$"""{"sub":"trader.late","jti":"1","exp":{{DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 2}}}""")).TrimEnd('=').Replace('+', '-').Replace('/', '_') + ".c2ln";
    private readonly TcpListener _dataServer = new(IPAddress.Loopback, 0);
    private readonly ServiceProvider _services;
    private readonly SubscriptionManager _manager;
    private readonly IMarketDataService _marketData;
    private readonly IAuthenticationService _authentication;

    public LogonReportTests()
    {
        ConnectTestSettings.Set("LoginUrl", _login.Url);
        ConnectTestSettings.Set("FeatureFlagsUrl", _login.Url);
        _dataServer.Start();
        _services = ConnectTestSettings.DataClientServices();
        _manager = _services.GetRequiredService<SubscriptionManager>();
        _manager.SetConnectionConfig(new QuotesConfig { HostName = "127.0.0.1", DataServerPort1 = (ushort)((IPEndPoint)_dataServer.LocalEndpoint).Port, ApplicationName = "tests" });
        _marketData = _services.GetRequiredService<IMarketDataService>();
        _authentication = _services.GetRequiredService<IAuthenticationService>();
    }

    private Task<ConnectionPhase> Next(ConnectionPhase phase) =>
        _marketData.ConnectionPhaseObservable.Skip(1).FirstAsync(p => p == phase).ToTask().WaitAsync(TimeSpan.FromSeconds(10));

    // No data server named and none found (the load balancer refuses), or the named one refuses.
    [Theory]
    [InlineData("")]
    [InlineData("127.0.0.1")]
    public async Task A_failed_data_server_logon_gives_its_message_and_the_idle_phase_and_can_be_tried_again(string host)
    {
        ConnectTestSettings.Set("DiscoveryLBUrl", _login.Url);
        _manager.SetConnectionConfig(new QuotesConfig { HostName = host, DataServerPort1 = (ushort)((IPEndPoint)_dataServer.LocalEndpoint).Port, ApplicationName = "tests" });
        _dataServer.Stop();
        for (int attempt = 1; attempt <= 2; attempt++)
        {
            var message = _marketData.MessageStreamFor<string>().FirstAsync().ToTask().WaitAsync(TimeSpan.FromSeconds(10));
            var idle = Next(ConnectionPhase.Idle);

            Assert.Equal(LoginStatus.Success, (await _authentication.PerformLogin("trader.one", "pw", "device-1")).result);

            Assert.False(string.IsNullOrEmpty(await message));
            await idle;
            Assert.Equal(attempt, _login.Requests.Count(r => r.PathAndQuery == "/api/login"));
        }
    }

    // The user's logout closes the line with no failure text over the window's "Disconnected!", and
    // the next login logs on again.
    [Fact]
    public async Task A_logout_gives_no_failure_text_and_the_next_login_logs_on_again()
    {
        var texts = new List<string>();
        using var listening = _marketData.MessageStreamFor<string>().Subscribe(text => { lock (texts) texts.Add(text); });
        await _authentication.PerformLogin("trader.one", "pw", "device-1");
        using var first = await _dataServer.AcceptTcpClientAsync().WaitAsync(TimeSpan.FromSeconds(10));
        await ReadMessage<AuthToken>(first.GetStream());
        await Write(first.GetStream(), new Welcome { ServerVersion = 3, UserId = 42 });
        await Locates.LocatorFlowTests.WaitUntil(() => ((QuotesProtocol)_manager.StandardQuotes).UserLoggedIn);

        _authentication.Disconnect();
        Assert.Equal(LoginStatus.Success, (await _authentication.PerformLogin("trader.one", "pw", "device-1")).result);

        using var second = await _dataServer.AcceptTcpClientAsync().WaitAsync(TimeSpan.FromSeconds(10));
        Assert.Equal("trader.one", (await ReadMessage<AuthToken>(second.GetStream())).UserName);
        lock (texts) Assert.Empty(texts);
    }

    // The window reads each message later, on its own thread: each keeps its own values when the
    // next one arrives.
    [Fact]
    public async Task Server_system_messages_reach_the_login_window_stream_each_as_sent()
    {
        var received = _marketData.SysMessageObservable.Take(2).ToList().ToTask().WaitAsync(TimeSpan.FromSeconds(10));
        await _authentication.PerformLogin("trader.one", "pw", "device-1");
        using var client = await _dataServer.AcceptTcpClientAsync().WaitAsync(TimeSpan.FromSeconds(10));

        await Write(client.GetStream(), new SysMsg { MsgCode = MessageCodeEnum.ACK_AGREEMENT_EXPIRED, Remark = "https://agreements", Remark2 = "token" });
        await Write(client.GetStream(), new SysMsg { MsgCode = MessageCodeEnum.USER_ALREADY_CONNECTED, Remark = "elsewhere" });

        IList<ISystemMessage> messages = await received;
        Assert.Equal([(MessageCodeEnum.ACK_AGREEMENT_EXPIRED, "https://agreements", "token"), (MessageCodeEnum.USER_ALREADY_CONNECTED, "elsewhere", "")],
            messages.Select(m => (m.MsgCode, m.Remark, m.Remark2)));
    }

    // The window reads the logon's SYSMSG symbol later, on its own thread, to hide itself: the
    // symbols that follow it do not change it.
    [Fact]
    public async Task Data_server_symbols_reach_the_login_window_stream_each_as_sent()
    {
        var received = _marketData.MessageStreamFor<ISymbol>().Take(2).ToList().ToTask().WaitAsync(TimeSpan.FromSeconds(10));
        await _authentication.PerformLogin("trader.one", "pw", "device-1");
        using var client = await _dataServer.AcceptTcpClientAsync().WaitAsync(TimeSpan.FromSeconds(10));

        await Write(client.GetStream(), new Symbol { SymbolTicker = "SYSMSG" });
        await Write(client.GetStream(), new Symbol { SymbolCode = 7, SymbolTicker = "MSFT", Exchange = "NASDAQ" });

        Assert.Equal(["SYSMSG", "MSFT"], (await received).Select(s => s.SymbolTicker));
    }

    // Past the token's expiry by the server's clock, or by the local clock while the data server's
    // clock is not known yet, a read of the token refreshes it, which the login server refuses.
    [Theory]
    [InlineData("trader.one")]
    [InlineData("trader.late")]
    public async Task A_failed_token_refresh_takes_the_phase_back_and_asks_for_a_login(string user)
    {
        var loginRequired = new TaskCompletionSource();
        _authentication.LoginRequired += (_, _) => loginRequired.TrySetResult();
        _manager.ResetServerTimeAndBufferPct();
        await _authentication.PerformLogin(user, "pw", "device-1");
        using var client = await _dataServer.AcceptTcpClientAsync().WaitAsync(TimeSpan.FromSeconds(10));
        var idle = Next(ConnectionPhase.Idle);
        try
        {
            if (user == "trader.one")
                _manager.SetServerTimeAndBufferPct(new DateTime(2101, 1, 1), 0, 0);
            else
                await Locates.LocatorFlowTests.WaitUntil(() => DateTime.UtcNow > _manager.SecurityTokenProvider.SecurityToken.Expires);
            Assert.Equal(string.Empty, _manager.SecurityTokenProvider.SecurityToken.JWTToken);

            await loginRequired.Task.WaitAsync(TimeSpan.FromSeconds(10));
            await idle;
            Assert.False(_manager.ConnectingOrConnected);
        }
        finally
        {
            _manager.ResetServerTimeAndBufferPct();
        }
    }

    public void Dispose()
    {
        _manager.StandardQuotes?.Disconnect();
        _dataServer.Stop();
        _login.Dispose();
    }
}
