/*
 * Runs a full login against local servers and checks when the market data phase reaches Ready. A
 * local HTTP server answers both the login and feature flag requests, a local SignalR hub takes
 * the news URL, and a loopback TCP listener acts as the data server. After PerformLogin succeeds,
 * the test reads the client's logon record off the socket and checks that Ready has not yet fired.
 * It then sends a Welcome and a SYSMSG symbol, which must complete the Ready wait. The settings
 * are process-wide, so the finally block clears UseLegacyForOrders and closes both ends.
 */
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Text;
using BaseUtils;
using DalmeTix.Tests.caltaVanConnect;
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

using static DalmeTix.Tests.Protocol.QuotesProtocolTests;

namespace DalmeTix.Tests.DataClient;

// The phase the windows wait on before they subscribe (Portfolio Watch and the chart: Ready, Hi/Low
// ticker: MarketDataReady, News Feed: StreamingStarted) comes once the data server has taken the
// logon; the login window sees it as Connected. The "UseLegacyForOrders" setting, read with the
// token's flags, picks the data server's account path over the accounts API flag.
[Collection(nameof(ConnectTestSettings))]
public class ConnectionPhaseTests
{
    /// <summary>
    /// The payload is JSON encoded as base64url (padding trimmed, + and / swapped for - and _), so
    /// the client can read the subject trader.one from it; the other two segments are literal text.
    /// </summary>
    private static readonly string Jwt =
        "eyJhbGciOiJIUzI1NiJ9." + Convert.ToBase64String(Encoding.UTF8.GetBytes("""{"sub":"trader.one","jti":"1","exp":4102444800}""")).TrimEnd('=').Replace('+', '-').Replace('/', '_') + ".c2ln";

    [Fact]
    public async Task After_the_data_server_logon_a_window_waiting_for_Ready_gets_it()
    {
        using var login = new LocalHttpServer((_, _) => (200, $$"""{"JWTToken":"{{Jwt}}","EncryptedJWTToken":"enc-token","UseAccountsAPI":"true"}"""));
        using var news = new LocalSignalRHub();
        ConnectTestSettings.Set("LoginUrl", login.Url);
        ConnectTestSettings.Set("FeatureFlagsUrl", login.Url);
        ConnectTestSettings.Set("NewsUrl", news.Url);
        // The login reply below also sends UseAccountsAPI true, and the assertion after login
        // checks that this setting still makes UseLegacyForOrders true.
        ConnectTestSettings.Set("UseLegacyForOrders", "true");
        // Port 0 lets the OS choose a free port, which is read back from LocalEndpoint when the
        // quotes config is built.
        var dataServer = new TcpListener(IPAddress.Loopback, 0);
        dataServer.Start();
        var services = ConnectTestSettings.DataClientServices();
        var manager = services.GetRequiredService<SubscriptionManager>();
        manager.SetConnectionConfig(new QuotesConfig { HostName = "127.0.0.1", DataServerPort1 = (ushort)((IPEndPoint)dataServer.LocalEndpoint).Port, ApplicationName = "tests" });
        var marketData = services.GetRequiredService<IMarketDataService>();
        // This subscription is made before login so that a Ready emitted during the handshake is
        // not missed; FirstAsync completes on the first Ready only.
        var ready = marketData.ConnectionPhaseObservable.Where(phase => phase == ConnectionPhase.Ready).FirstAsync().ToTask();
        try
        {
            var result = await services.GetRequiredService<IAuthenticationService>().PerformLogin("trader.one", "pw", "device-1");
            Assert.Equal(LoginStatus.Success, result.result);
            Assert.True(manager.UseLegacyForOrders);

            // The client opens its data connection during or after login, so the accept is awaited
            // here with a 10 s limit.
            using var client = await dataServer.AcceptTcpClientAsync().WaitAsync(TimeSpan.FromSeconds(10));
            var stream = client.GetStream();
            // The client's first message is one AuthToken record. The loop keeps reading until all
            // of its bytes arrive, because a TCP read may return fewer bytes, and it fails if a
            // read returns 0, which means the peer closed.
            var logon = new byte[IOReady.SizeOf(typeof(AuthToken))];
            for (int read = 0, n = 1; read < logon.Length; read += n)
                Assert.True((n = await stream.ReadAsync(logon.AsMemory(read)).AsTask().WaitAsync(TimeSpan.FromSeconds(10))) > 0, "connection closed");
            // Login alone must not produce Ready; only the server replies that follow may.
            Assert.False(ready.IsCompleted);
            await Write(stream, new Welcome { ServerVersion = 3, UserId = 42 });
            await Write(stream, new Symbol { SymbolTicker = "SYSMSG" });

            await ready.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(ConnectionPhase.Connected, marketData.ConnectionPhase);
        }
        finally
        {
            // This is cleared in finally so the shared setting does not carry into later tests in
            // the collection, even when an assertion fails.
            ConnectTestSettings.Set("UseLegacyForOrders", "");
            // StandardQuotes may be null if the connection was never made, hence the
            // null-conditional call.
            manager.StandardQuotes?.Disconnect();
            dataServer.Stop();
        }
    }
}
