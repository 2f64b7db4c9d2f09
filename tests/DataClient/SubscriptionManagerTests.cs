using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using BaseUtils;
using Microsoft.Extensions.DependencyInjection;
using MktDataProtocol;
using MktDataProtocol.LegacyQuotesProtocol;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Extensions;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Interfaces;

using static DalmeTix.Tests.Protocol.QuotesProtocolTests;

namespace DalmeTix.Tests.DataClient;

// Sets the process-wide service provider and logs on a subscription manager: runs alone.
[Collection(nameof(DalmeTix.Tests.caltaVanConnect.ConnectTestSettings))]
public class SubscriptionManagerTests
{
    [Fact]
    public async Task Logs_on_to_the_data_server_and_hands_a_quote_to_the_level1_subscriber()
    {
        var services = DalmeTix.Tests.caltaVanConnect.ConnectTestSettings.DataClientServices();
        var manager = services.GetRequiredService<SubscriptionManager>();

        var listener = new TcpListener(IPAddress.Loopback, 0);
        try
        {
            using TcpClient server = await LogOn(manager, listener);
            NetworkStream stream = server.GetStream();

            var received = new TaskCompletionSource<ILevel1DataEx>(TaskCreationOptions.RunContinuationsAsynchronously);
            using var subscription = manager.MarketDataProvider.GetLevel1Observable("MSFT")
                .Where(l1 => l1.Bid > 0)
                .Subscribe(l1 => received.TrySetResult(l1));

            var request = await ReadMessage<ReqOrDelLevel1or2>(stream);
            Assert.Equal("MSFT", request.Symbol);

            await Write(stream, new Symbol { SymbolCode = 7, SymbolTicker = "MSFT", Exchange = "NASDAQ" });
            await Write(stream, new Quote { symc = 7, bid = 4_215_000, bidSize = 3, ask = 4_216_000, askSize = 5 });

            var level1 = await received.Task.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal("MSFT", level1.Symbol);
            Assert.Equal(421.5, (double)level1.Bid);
            Assert.Equal(421.6, (double)level1.Ask, 6);
        }
        finally
        {
            manager.StandardQuotes?.Disconnect();
            listener.Stop();
        }
    }

    // The windows that follow the connection (Squawk's play button, the option montage) read the
    // manager's state when it reports a status: a data line lost after logon must leave it
    // Disconnected and be reported.
    [Fact]
    public async Task A_lost_data_line_is_reported_and_leaves_the_state_disconnected()
    {
        var services = DalmeTix.Tests.caltaVanConnect.ConnectTestSettings.DataClientServices();
        var manager = services.GetRequiredService<SubscriptionManager>();
        manager.UseLegacyForOrders = true;
        var listener = new TcpListener(IPAddress.Loopback, 0);
        try
        {
            TcpClient server = await LogOn(manager, listener);
            var connected = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            var lost = new TaskCompletionSource<ConnectionStateEnum>(TaskCreationOptions.RunContinuationsAsynchronously);
            manager.OnConnectionStatus += (_, _) =>
            {
                if (manager.ConnectionState.Status == ConnectionStateEnum.Connected) connected.TrySetResult();
                else lost.TrySetResult(manager.ConnectionState.Status);
            };
            await Write(server.GetStream(), new Symbol { SymbolTicker = "SYSMSG" });
            await connected.Task.WaitAsync(TimeSpan.FromSeconds(10));

            server.Dispose();

            Assert.Equal(ConnectionStateEnum.Disconnected, await lost.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        }
        finally
        {
            manager.StandardQuotes?.Disconnect();
            listener.Stop();
        }
    }
}
