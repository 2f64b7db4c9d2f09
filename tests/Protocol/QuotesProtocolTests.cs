using System.Net;
using System.Net.Sockets;
using BaseUtils;
using MktDataProtocol;
using MktDataProtocol.LegacyQuotesProtocol;

namespace DalmeTix.Tests.Protocol;

public class QuotesProtocolTests
{
    private static async Task<T> ReadMessage<T>(NetworkStream stream) where T : Header, new()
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

    private static Task Write(NetworkStream stream, Header message)
    {
        var buffer = new byte[IOReady.SizeOf(message.GetType())];
        message.VirtualWriteData(buffer, 0);
        return stream.WriteAsync(buffer).AsTask();
    }

    [Fact]
    public async Task Logs_on_to_the_configured_server_and_echoes_its_ping()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        var quotes = new QuotesProtocol();
        try
        {
            quotes.Login(new QuotesConfig { HostName = "127.0.0.1", DataServerPort1 = (ushort)port, Username = "trader1", Password = "pw", ApplicationName = "tests" });

            using TcpClient server = await listener.AcceptTcpClientAsync().WaitAsync(TimeSpan.FromSeconds(10));
            NetworkStream stream = server.GetStream();

            var logon = await ReadMessage<Authentication>(stream);
            Assert.Equal("trader1", logon.UserName);
            Assert.Equal("pw", logon.Password);
            Assert.Equal(QuotesProtocol.ProtocolVersion, logon.Version);

            await Write(stream, new Welcome { ServerVersion = 3, UserId = 42 });
            await Write(stream, new Ping { Ticks = 123456789 });

            var echo = await ReadMessage<Ping>(stream);
            Assert.Equal(123456789, echo.Ticks);
            Assert.True(quotes.Connected);
            Assert.True(quotes.UserLoggedIn);
        }
        finally
        {
            quotes.Disconnect();
            listener.Stop();
        }
    }
}
