using System.Net;
using System.Net.Sockets;
using Streaming;

namespace DalmeTix.Tests.caltaVan;

// The clock sync the program runs at start, against a small NTP server of the test's own on 127.0.0.1.
public class NtpTimeTests
{
    private static void WriteTimestamp(byte[] packet, int index, DateTime utc)
    {
        var sinceEpoch = utc - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        var seconds = (ulong)sinceEpoch.TotalSeconds;
        var fraction = (ulong)((sinceEpoch.TotalSeconds - seconds) * 0x100000000L);
        for (var i = 0; i < 4; i++)
        {
            packet[index + i] = (byte)(seconds >> (24 - 8 * i));
            packet[index + 4 + i] = (byte)(fraction >> (24 - 8 * i));
        }
    }

    [Fact]
    public async Task SyncTakesTheServersOffsetAndKeepsItWhenNoServerAnswers()
    {
        using var server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        var port = ((IPEndPoint)server.Client.LocalEndPoint!).Port;
        // The server answers from a thread of its own, so a busy thread pool cannot hold the answer past the sync's timeout.
        var answer = Task.Factory.StartNew(() =>
        {
            IPEndPoint from = null;
            server.Receive(ref from);
            var reply = new byte[48];
            reply[0] = 0x1C; // version 3, mode 4 (server)
            var serverNow = DateTime.UtcNow.AddSeconds(30);
            WriteTimestamp(reply, 32, serverNow);
            WriteTimestamp(reply, 40, serverNow);
            server.Send(reply, reply.Length, from);
        }, TaskCreationOptions.LongRunning);

        Assert.True(NtpTime.Sync("127.0.0.1", port));
        await answer;
        Assert.InRange(NtpTime.Offset.TotalSeconds, 29, 31);

        // Nobody answers on this port: the sync fails and the offset stays.
        using var silent = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        Assert.False(NtpTime.Sync("127.0.0.1", ((IPEndPoint)silent.Client.LocalEndPoint!).Port));
        Assert.InRange(NtpTime.Offset.TotalSeconds, 29, 31);
    }
}
