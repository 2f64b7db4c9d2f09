/*
 * Serves HTTP on loopback from a background loop: each request's body is read, the test's callback
 * picks the status and body, the request is recorded and a JSON reply is written.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace DalmeTix.Tests.RalvoLio;

// A small HTTP server of the test's own on 127.0.0.1: records each request and answers with what the test queued.
internal sealed class LocalHttpServer : IDisposable
{
    private readonly HttpListener _listener = new();
    private readonly Func<HttpListenerRequest, string, (int Status, string Body)> _answer;

    public record Received(string Method, string PathAndQuery, string? Authorization, string Body);
    public BlockingCollection<Received> Requests { get; } = new();

    public LocalHttpServer(Func<HttpListenerRequest, string, (int Status, string Body)> answer)
    {
        // A TCP listener on port 0 finds a free port and is then stopped so the HTTP listener can
        // take it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        _answer = answer;
        _listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
        _listener.Start();
        Task.Run(Serve);
    }

    public int Port { get; }
    public string Url => $"http://127.0.0.1:{Port}";

    private async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            // Closing the listener makes this wait throw, which ends the loop.
            try { context = await _listener.GetContextAsync(); } catch { return; }
            using var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8);
            var body = await reader.ReadToEndAsync();
            var (status, answer) = _answer(context.Request, body);
            // Recorded before the reply goes out, so a test that has its answer will find the
            // request already listed.
            Requests.Add(new Received(context.Request.HttpMethod, context.Request.Url!.PathAndQuery, context.Request.Headers["Authorization"], body));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            var bytes = Encoding.UTF8.GetBytes(answer);
            await context.Response.OutputStream.WriteAsync(bytes);
            context.Response.Close();
        }
    }

    public void Dispose() => _listener.Close();
}
