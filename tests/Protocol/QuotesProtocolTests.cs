/*
 * Stands up a loopback TCP listener as the data server, logs the client on and speaks the
 * fixed-size binary messages from the server's side. ReadMessage and Write are the server's half
 * of the wire and are shared with other tests. Each logon helper returns the accepted socket once
 * the client's Authentication has been read, so a test starts at Welcome or a request. Every test
 * disconnects the client, disposes the socket and stops the listener in finally, so a failed
 * assertion still frees the port.
 */
using System.Net;
using System.Net.Sockets;
using BaseUtils;
using MktDataProtocol;
using MktDataProtocol.LegacyQuotesProtocol;
using RalvoLio.DataClient.Subscriptions;
using MessageType = RalvoLio.Models.DataClient.Types.MessageType;

namespace DalmeTix.Tests.Protocol;

public class QuotesProtocolTests
{
    /// <summary>
    /// Reads exactly the type's fixed size, looping because one read can return fewer bytes; each
    /// read fails the test after ten seconds, and a zero-byte read means the client closed.
    /// </summary>
    internal static async Task<T> ReadMessage<T>(NetworkStream stream) where T : Header, new()
    {
        var buffer = new byte[IOReady.SizeOf(typeof(T))];
        int read = 0;
        while (read < buffer.Length)
        {
            int n = await stream.ReadAsync(buffer.AsMemory(read)).AsTask().WaitAsync(TimeSpan.FromSeconds(10));
            Assert.True(n > 0, "connection closed");
            read += n;
        }
        var message = new T();
        message.VirtualReadData(buffer, 0);
        return message;
    }

    internal static Task Write(NetworkStream stream, Header message)
    {
        // The whole fixed-size buffer is sent, whatever length the writer reports.
        var buffer = new byte[IOReady.SizeOf(message.GetType())];
        message.VirtualWriteData(buffer, 0);
        return stream.WriteAsync(buffer).AsTask();
    }

    // Logs the data client's subscription manager on to a local data server on the listener and
    // welcomes it; returns the server's side.
    internal static async Task<TcpClient> LogOn(SubscriptionManager manager, TcpListener listener)
    {
        // The listener is bound to port 0 so the system picks a free port, which is read back on
        // the next line for the client's config.
        listener.Start();
        manager.SetConnectionConfig(new QuotesConfig { HostName = "127.0.0.1", DataServerPort1 = (ushort)((IPEndPoint)listener.LocalEndpoint).Port, ApplicationName = "tests" });
        // Any login exception fails the test.
        await manager.Login(ex => Assert.Fail(ex.ToString()));
        TcpClient server = await listener.AcceptTcpClientAsync().WaitAsync(TimeSpan.FromSeconds(10));
        await ReadMessage<Authentication>(server.GetStream());
        // Welcome, sent after the Authentication has been read, finishes the server's part of the
        // logon.
        await Write(server.GetStream(), new Welcome { ServerVersion = 3, UserId = 42 });
        return server;
    }

    // Starts a local data server, logs a client on to it and returns the server's side.
    private static async Task<(QuotesProtocol quotes, TcpClient server, Authentication logon)> LogOn(TcpListener listener)
    {
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        var quotes = new QuotesProtocol();
        quotes.Login(new QuotesConfig { HostName = "127.0.0.1", DataServerPort1 = (ushort)port, Username = "trader1", Password = "pw", ApplicationName = "tests" });
        TcpClient server = await listener.AcceptTcpClientAsync().WaitAsync(TimeSpan.FromSeconds(10));
        var logon = await ReadMessage<Authentication>(server.GetStream());
        return (quotes, server, logon);
    }

    [Fact]
    public async Task Logs_on_to_the_configured_server_and_echoes_its_ping()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        var (quotes, server, logon) = await LogOn(listener);
        try
        {
            NetworkStream stream = server.GetStream();

            Assert.Equal("trader1", logon.UserName);
            Assert.Equal("pw", logon.Password);
            Assert.Equal(QuotesProtocol.ProtocolVersion, logon.Version);

            await Write(stream, new Welcome { ServerVersion = 3, UserId = 42 });
            // The client is expected to send the Ping back with the same Ticks, which also shows
            // it keeps reading after the Welcome.
            await Write(stream, new Ping { Ticks = 123456789 });

            var echo = await ReadMessage<Ping>(stream);
            Assert.Equal(123456789, echo.Ticks);
            Assert.True(quotes.Connected);
            Assert.True(quotes.UserLoggedIn);
        }
        finally
        {
            quotes.Disconnect();
            server.Dispose();
            listener.Stop();
        }
    }

    [Fact]
    public async Task Chart_bars_asked_for_come_back_until_the_history_end()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        var (quotes, server, _) = await LogOn(listener);
        try
        {
            NetworkStream stream = server.GetStream();
            // The load starts first so that its ReqChart is already waiting on the socket when the
            // server side reads it.
            Task<List<BaseUtils.Interfaces.IChartBar>> loading = quotes.LoadChartBars("MSFT", Sessions.Period.Minute, 2);

            var request = await ReadMessage<ReqChart>(stream);
            Assert.Equal("MSFT", request.Symbol);
            Assert.Equal(2, request.Count);

            // The bar and the end message both carry the request's own id so the client can match
            // them to this load.
            var bar = new Series { unixtime = 1_700_000_000, requestID = request.RequestId, Volume = 500 };
            bar.data[3] = 4_215_000;    // close 421.50
            await Write(stream, bar);
            await Write(stream, new ReqOrDelChartBar(MessageType.BAR_HISTORY_DATA_END) { requestID = request.RequestId });

            var bars = await loading.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Single(bars);
            Assert.Equal(421.5, bars[0].Close);
            Assert.Equal(500u, bars[0].Volume);
            // The bar's unix time is expected back as a UTC DateTime.
            Assert.Equal(new DateTime(2023, 11, 14, 22, 13, 20, DateTimeKind.Utc), bars[0].DateTime);
        }
        finally
        {
            quotes.Disconnect();
            server.Dispose();
            listener.Stop();
        }
    }
}
