/*
 * Serves HTTP requests in a loop and records every request's Authorization header. Negotiate calls
 * get a fixed JSON answer naming WebSockets, WebSocket upgrades get a reader task, and anything
 * else gets a 404. The reader splits incoming text into messages, answers the handshake and
 * records the other non-ping messages. The handshake also makes that socket the one Invoke sends
 * to, and Invoke waits up to 10 seconds for it.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;

namespace DalmeTix.Tests.caltaVanConnect;

// A small SignalR hub of the test's own on 127.0.0.1: it answers the negotiation with the
// WebSockets transport, takes the JSON protocol handshake, records what the client sends and the
// bearer token it came with, and pushes the invocations the test asks for.
internal sealed class LocalSignalRHub : IDisposable
{
    /// <summary>
    /// SignalR's JSON protocol ends every message with this character.
    /// </summary>
    private const char RecordSeparator = '\u001e';
    private readonly HttpListener _listener = new();
    /// <summary>
    /// Completed by the first handshake; TrySetResult ignores any later one. Continuations run
    /// asynchronously, so an Invoke waiting on it does not run inside the reader loop.
    /// </summary>
    private readonly TaskCompletionSource<WebSocket> _client = new(TaskCreationOptions.RunContinuationsAsynchronously);

    public BlockingCollection<string> Authorizations { get; } = new();
    public BlockingCollection<string> Received { get; } = new();

    public LocalSignalRHub()
    {
        // Borrows a free port by opening and closing a listener, since HttpListener prefixes need
        // a fixed port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = $"http://127.0.0.1:{port}";
        _listener.Prefixes.Add(Url + "/");
        _listener.Start();
        Task.Run(Serve);
    }

    public string Url { get; }

    private async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            // Dispose closes the listener, which makes GetContextAsync throw and ends the loop.
            try { context = await _listener.GetContextAsync(); } catch { return; }
            // An empty string is recorded when the header is absent, so every request adds exactly
            // one entry.
            Authorizations.Add(context.Request.Headers["Authorization"] ?? "");
            if (context.Request.Url!.AbsolutePath.EndsWith("/negotiate"))
            {
                var body = Encoding.UTF8.GetBytes("""{"negotiateVersion":1,"connectionId":"c1","connectionToken":"t1","availableTransports":[{"transport":"WebSockets","transferFormats":["Text","Binary"]}]}""");
                context.Response.ContentType = "application/json";
                await context.Response.OutputStream.WriteAsync(body);
                context.Response.Close();
            }
            else if (context.Request.IsWebSocketRequest)
            {
                var socket = (await context.AcceptWebSocketAsync(null)).WebSocket;
                _ = Task.Run(() => Read(socket));
            }
            else
            {
                context.Response.StatusCode = 404;
                context.Response.Close();
            }
        }
    }

    private async Task Read(WebSocket socket)
    {
        var buffer = new byte[8192];
        var text = new StringBuilder();
        while (socket.State == WebSocketState.Open)
        {
            WebSocketReceiveResult result;
            try { result = await socket.ReceiveAsync(buffer, CancellationToken.None); } catch { return; }
            if (result.MessageType == WebSocketMessageType.Close) return;
            text.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
            var all = text.ToString();
            // Only the text up to the last separator is complete; the tail after it is kept for
            // the next frame.
            var end = all.LastIndexOf(RecordSeparator);
            if (end < 0) continue;
            text.Clear().Append(all[(end + 1)..]);
            foreach (var message in all[..end].Split(RecordSeparator))
            {
                if (message.Contains("\"protocol\""))
                {
                    await Send(socket, "{}");
                    _client.TrySetResult(socket);
                }
                else if (!message.Contains("\"type\":6"))
                {
                    Received.Add(message);
                }
            }
        }
    }

    private static Task Send(WebSocket socket, string message) =>
        socket.SendAsync(Encoding.UTF8.GetBytes(message + RecordSeparator), WebSocketMessageType.Text, true, CancellationToken.None);

    /// <summary>Calls the client's handler of the target with the arguments (JSON).</summary>
    public async Task Invoke(string target, string argumentsJson)
    {
        var socket = await _client.Task.WaitAsync(TimeSpan.FromSeconds(10));
        await Send(socket, $$"""{"type":1,"target":"{{target}}","arguments":{{argumentsJson}}}""");
    }

    public void Dispose() => _listener.Close();
}
