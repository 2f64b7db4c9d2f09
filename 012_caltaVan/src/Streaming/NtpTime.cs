using System;
using System.Configuration;
using System.Net;
using System.Net.Sockets;

namespace Streaming;

/// <summary>
/// Offset of the local clock against an NTP server (SNTP, RFC 4330). The server is the
/// application setting "NtpServer" (default time.windows.com); a failed query leaves the offset
/// as it was.
/// </summary>
public static class NtpTime
{
    private const string DefaultServer = "time.windows.com";
    private const int NtpPort = 123;
    private const int TimeoutMilliseconds = 2000;
    private static readonly DateTime NtpEpoch = new(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>Server time minus local time, as of the last successful <see cref="Sync"/>.</summary>
    public static TimeSpan Offset { get; private set; }

    /// <summary>Asks the NTP server for its time once and keeps the clock offset.</summary>
    public static bool Sync()
    {
        var server = ConfigurationManager.AppSettings["NtpServer"];
        var port = int.TryParse(ConfigurationManager.AppSettings["NtpPort"], out var configuredPort) ? configuredPort : NtpPort;
        return Sync(string.IsNullOrWhiteSpace(server) ? DefaultServer : server, port);
    }

    /// <summary>Asks the given server; false (offset unchanged) when it does not answer in time.</summary>
    public static bool Sync(string server, int port)
    {
        try
        {
            var request = new byte[48];
            request[0] = 0x1B; // LI = 0, version 3, mode 3 (client)

            using var client = new UdpClient();
            client.Client.ReceiveTimeout = TimeoutMilliseconds;
            client.Client.SendTimeout = TimeoutMilliseconds;
            client.Connect(server, port);

            var sent = DateTime.UtcNow;
            client.Send(request, request.Length);
            IPEndPoint remote = null;
            var reply = client.Receive(ref remote);
            var received = DateTime.UtcNow;
            if (reply.Length < 48) return false;

            // Receive (bytes 32-39) and transmit (bytes 40-47) timestamps of the server.
            var serverReceived = ReadTimestamp(reply, 32);
            var serverSent = ReadTimestamp(reply, 40);
            Offset = TimeSpan.FromTicks(((serverReceived - sent) + (serverSent - received)).Ticks / 2);
            return true;
        }
        catch (Exception exception) when (exception is SocketException or ObjectDisposedException or ArgumentException)
        {
            return false;
        }
    }

    private static DateTime ReadTimestamp(byte[] data, int index)
    {
        ulong seconds = (ulong)data[index] << 24 | (ulong)data[index + 1] << 16 | (ulong)data[index + 2] << 8 | data[index + 3];
        ulong fraction = (ulong)data[index + 4] << 24 | (ulong)data[index + 5] << 16 | (ulong)data[index + 6] << 8 | data[index + 7];
        var milliseconds = seconds * 1000 + fraction * 1000 / 0x100000000UL;
        return NtpEpoch.AddMilliseconds(milliseconds);
    }
}
