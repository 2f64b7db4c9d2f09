using System.Net;
using System.Net.Sockets;
using BaseUtils;
using caltaVan.UI.ConnectionInfo;
using Microsoft.Extensions.DependencyInjection;
using MktDataProtocol;
using MktDataProtocol.LegacyQuotesProtocol;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Extensions;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.DataClient.Connectivity;
using RalvoLio.Models.DataClient.Interfaces;
using MessageType = RalvoLio.Models.DataClient.Types.MessageType;
using static DalmeTix.Tests.Protocol.QuotesProtocolTests;

namespace DalmeTix.Tests.caltaVanConnect;

// The connection-info broker as the status bar and the diagnostics window get it: after a logon to
// a data server of the test's own it hands out the connection's messages, bytes and speed, and is
// green "Connected" while the server's clock arrives, amber once it has not for over two seconds.
[Collection(nameof(ConnectTestSettings))]
public class ConnectionMetricsTests
{
    [Fact]
    public async Task The_broker_hands_out_what_the_logged_on_connection_received_and_sent()
    {
        var services = ConnectTestSettings.DataClientServices(s => s.ConfigureConnectionInfo());
        var manager = services.GetRequiredService<SubscriptionManager>();
        var broker = services.GetRequiredService<IConnectionInfoMetricsBroker>();
        var listener = new TcpListener(IPAddress.Loopback, 0);
        var received = new TaskCompletionSource<ConnectionInfoMetricsSnapshot>(TaskCreationOptions.RunContinuationsAsynchronously);
        ConnectionInfoMetricsSnapshot latest = null;
        using var subscription = broker.Subscribe(snapshot =>
        {
            Volatile.Write(ref latest, snapshot);
            if (snapshot.MsgsIn >= 3 && snapshot.SpeedKbps > 0 && snapshot.RxTxTimeSeconds > 0) received.TrySetResult(snapshot);
        });
        try
        {
            using var server = await LogOn(manager, listener);
            var stream = server.GetStream();
            long logon = IOReady.SizeOf(typeof(Authentication)), written = IOReady.SizeOf(typeof(Welcome));
            foreach (Header message in new Header[] { new Symbol { SymbolCode = 7, SymbolTicker = "MSFT", Exchange = "NASDAQ" }, new Symbol { SymbolCode = 8, SymbolTicker = "AAPL", Exchange = "NASDAQ" } })
            {
                await Write(stream, message);
                written += IOReady.SizeOf(message.GetType());
            }
            // The server reads what the client sends and answers its pings; while clock is set it
            // sends its clock with each answer (once a second, as the broker pings).
            long serverBytes = written + logon;
            bool clock = false;
            var echo = Task.Run(async () =>
            {
                var frame = new byte[64 * 1024];
                while (true)
                {
                    await stream.ReadExactlyAsync(frame.AsMemory(0, 2));
                    int length = BitConverter.ToUInt16(frame, 0) + 2;
                    await stream.ReadExactlyAsync(frame.AsMemory(2, length - 2));
                    var header = new Header();
                    header.VirtualReadData(frame, 0);
                    Interlocked.Add(ref serverBytes, header.MsgType == MessageType.PING ? 2 * length : length);
                    if (header.MsgType == MessageType.PING)
                        await stream.WriteAsync(frame.AsMemory(0, length));
                    if (header.MsgType == MessageType.PING && Volatile.Read(ref clock))
                        await Write(stream, new TimeEx { Ticks = DateTime.Now.Ticks });
                }
            });

            var snapshot = await received.Task.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.True(snapshot.Connected);
            Assert.Equal("127.0.0.1", snapshot.ServerHostName);
            // After the logon the client sends its requests of its own; they count as sent.
            Assert.True(snapshot.MsgsOut >= 2);
            Assert.InRange(Math.Round(snapshot.TotalMegabytes * 1024 * 1024), written + logon, Interlocked.Read(ref serverBytes) + 4096);
            Assert.Equal(ConnectionInfoStatus.Degraded, snapshot.Status); // no data delay measured yet
            Assert.Contains(broker.GetSamples(TimeSpan.FromMinutes(1)), sample => sample.SpeedKbps == snapshot.SpeedKbps);

            // The data delay is measured from the server's clock messages.
            Volatile.Write(ref clock, true);
            await Locates.LocatorFlowTests.WaitUntil(() => Volatile.Read(ref latest).Status == ConnectionInfoStatus.Connected);
            Assert.Equal("Connected", Volatile.Read(ref latest).StatusText);
            Volatile.Write(ref clock, false);
            await Locates.LocatorFlowTests.WaitUntil(() => Volatile.Read(ref latest).EstimatedDelay > SubscriptionManager.CONNECTION_GREEN);
            Assert.Equal((ConnectionInfoStatus.Degraded, "Connected (delayed)"), (latest.Status, latest.StatusText));
        }
        finally
        {
            manager.StandardQuotes?.Disconnect();
            manager.ResetServerTimeAndBufferPct();
            listener.Stop();
        }
    }
    private sealed record Counters(long RxBytes, long TxBytes, long MsgsIn, long MsgsOut, double LatencyMs) : IConnectionMetrics;

    [Fact]
    public void The_speed_comes_from_the_bytes_between_publishes_and_restarts_with_a_new_line()
    {
        using var services = ConnectTestSettings.DataClientServices(s => s.ConfigureConnectionInfo());
        var broker = services.GetRequiredService<ConnectionInfoMetricsBroker>();
        void Publish(long rxBytes) => broker.Publish(true, ConnectionPhase.Connected, TimeSpan.FromSeconds(1),
            TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(5), new Counters(rxBytes, 1_000, 1, 1, 20), "host", forceSample: true);

        Publish(100_000);
        Thread.Sleep(600);
        // Fewer bytes than before are the counters of a new line: the speed starts again from them.
        Publish(40_000);
        Thread.Sleep(600);
        Publish(140_000);

        var samples = broker.GetSamples(TimeSpan.FromMinutes(1));
        Assert.Equal(new[] { 0.0, 0.0 }, samples.Take(2).Select(sample => sample.SpeedKbps));
        Assert.InRange(samples[2].SpeedKbps, 100_000 * 8 / 1000.0 / 1.5, 100_000 * 8 / 1000.0 / 0.6);
        Assert.All(samples, sample => Assert.Equal(0.02, sample.RxTxTimeSeconds));
    }
}
