/*
 * Supplies the FIX doubles for the session tests. FixPeer is the counter party over loopback TCP:
 * it frames bodies with BeginString, BodyLength and CheckSum, writes raw text, and reads the
 * trader's messages back as tag-to-value maps. RecordingApplication plays the program's part and
 * keeps what the sessions hand over, while CapturingHandler takes the socket's place so a
 * session's outgoing messages can be inspected directly.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using BaseUtils;
using RalvoLio.FixAPI;

namespace DalmeTix.Tests.RalvoLio;

// A FIX counter party of the test's own on 127.0.0.1: writes raw tag=value messages and reads whole ones back.
internal sealed class FixPeer : IDisposable
{
    /// <summary>
    /// Port 0 lets the system choose a free port; the listener starts in the constructor so Port
    /// can be given to the client before Accept.
    /// </summary>
    private readonly TcpListener _listener = new(IPAddress.Loopback, 0);
    private TcpClient? _client;
    private NetworkStream? _stream;
    private readonly StringBuilder _pending = new();

    public FixPeer() => _listener.Start();
    public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

    public void Accept()
    {
        _client = _listener.AcceptTcpClient();
        // Reads time out after five seconds, so a missing message fails the read instead of
        // hanging the test.
        _client.ReceiveTimeout = 5000;
        _stream = _client.GetStream();
    }

    // "35=A|49=VENUE|..." with '|' for SOH: adds 8, 9 and 10 as a real peer does.
    public static string Frame(string body)
    {
        body = body.Replace('|', '\u0001');
        // BodyLength counts the body after the SOH replacement; one character is one ASCII byte,
        // so "35=0|" gives 9=5.
        var head = $"8=FIX.4.2\u00019={body.Length}\u0001" + body;
        // CheckSum is the sum of every byte before it modulo 256, written as three digits.
        var sum = Encoding.ASCII.GetBytes(head).Sum(b => b) % 256;
        return head + $"10={sum:000}\u0001";
    }

    public void Write(string raw) => _stream!.Write(Encoding.ASCII.GetBytes(raw));

    // Next whole message as tag -> value.
    public Dictionary<int, string> Read()
    {
        var buffer = new byte[4096];
        while (true)
        {
            var text = _pending.ToString();
            var end = text.IndexOf("\u000110=", StringComparison.Ordinal);
            // A message ends with SOH, 10=, three digits and SOH, eight characters from the match;
            // anything after them stays pending for the next call.
            if (end >= 0 && text.Length >= end + 8)
            {
                var message = text[..(end + 8)];
                _pending.Remove(0, end + 8);
                // A repeated tag would make ToDictionary throw.
                return message.TrimEnd('\u0001').Split('\u0001').Select(f => f.Split('=', 2)).ToDictionary(f => int.Parse(f[0]), f => f[1]);
            }
            var n = _stream!.Read(buffer);
            if (n == 0) throw new IOException("peer closed");
            _pending.Append(Encoding.ASCII.GetString(buffer, 0, n));
        }
    }

    public void Dispose()
    {
        _client?.Dispose();
        _listener.Stop();
    }
}

// The program's side: what the sessions hand over.
internal sealed class RecordingApplication : IFixApplication
{
    public BlockingCollection<IFixMessage> ApplicationMessages { get; } = new();
    public ConcurrentQueue<IFixMessage> SessionMessages { get; } = new();
    public ConcurrentDictionary<string, IFixSession> Venues { get; } = new();
    public List<IFixSession> NewSessions { get; } = new();

    public DateTime UtcNow => DateTime.UtcNow;
    public void SampleNow() { }
    public void RegisterOutboundVenue(string name, IFixSession session) => Venues[name] = session;
    public void OnNewSession(IFixSession session) => NewSessions.Add(session);
    public void OnSessionMessage(IFixSession session, IFixMessage message) => SessionMessages.Enqueue(message);
    public void OnApplicationMessage(IFixSession session, IFixMessage message) => ApplicationMessages.Add(message);
    public string LogFolder => Path.GetTempPath();
    public string DateStringForLogs => DateTime.UtcNow.ToString("yyyyMMdd");
}

// Writes what the session sends into a list instead of a socket.
internal sealed class CapturingHandler : IFixMessageHandler
{
    public List<Dictionary<int, string>> Sent { get; } = new();
    public int ContraHeartbeatInterval => 30;
    public bool SendMessage(string message)
    {
        Sent.Add(message.TrimEnd('\u0001').Split('\u0001').Select(f => f.Split('=', 2)).ToDictionary(f => int.Parse(f[0]), f => f[1]));
        return true;
    }
}
