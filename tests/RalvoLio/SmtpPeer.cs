/*
 * Answers the commands a mail client sends over a connection on the loopback address, and adds
 * each finished message, with its sender, recipients and decoded body, to Mails for the test to
 * take. Accepting connections and talking to clients both run on background tasks, so a test waits
 * on Mails rather than on the send.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace DalmeTix.Tests.RalvoLio;

// A small SMTP server of the test's own on 127.0.0.1 (the SMTP port, as the emailer's gateway setting is a host name only).
internal sealed class SmtpPeer : IDisposable
{
    /// <summary>
    /// Port 25 is fixed, so a second peer started while one is listening fails in Start.
    /// </summary>
    private readonly TcpListener _listener = new(IPAddress.Loopback, 25);

    public record Mail(string From, List<string> To, string Data);
    public BlockingCollection<Mail> Mails { get; } = new();

    public SmtpPeer()
    {
        _listener.Start();
        // The accept loop runs in the background and ends when AcceptTcpClientAsync throws, which
        // stopping the listener in Dispose brings about.
        Task.Run(Serve);
    }

    private async Task Serve()
    {
        while (true)
        {
            TcpClient client;
            try { client = await _listener.AcceptTcpClientAsync(); } catch { return; }
            _ = Task.Run(() => Session(client));
        }
    }

    // One connection; the mail client keeps it open until it is disposed, so each is served on its own.
    private async Task Session(TcpClient client)
    {
        {
            using (client)
            {
                var stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                await writer.WriteLineAsync("220 localhost");
                string from = "";
                var to = new List<string>();
                string? line;
                while ((line = await reader.ReadLineAsync()) != null)
                {
                    // Commands are matched on an upper-cased copy, while addresses are cut from
                    // the original line so their case is kept.
                    var command = line.ToUpperInvariant();
                    // "MAIL FROM:" is 10 characters and "RCPT TO:" is 8, so "MAIL FROM:<a@b>"
                    // leaves "a@b" once spaces and angle brackets are trimmed.
                    if (command.StartsWith("EHLO") || command.StartsWith("HELO")) await writer.WriteLineAsync("250 localhost");
                    else if (command.StartsWith("MAIL FROM:")) { from = line[10..].Trim(' ', '<', '>'); await writer.WriteLineAsync("250 OK"); }
                    else if (command.StartsWith("RCPT TO:")) { to.Add(line[8..].Trim(' ', '<', '>')); await writer.WriteLineAsync("250 OK"); }
                    else if (command == "DATA")
                    {
                        await writer.WriteLineAsync("354 go on");
                        var data = new StringBuilder();
                        // The body ends at a line holding a single dot.
                        while ((line = await reader.ReadLineAsync()) != null && line != ".")
                        {
                            // Quoted-printable: a trailing '=' joins the next line, =XX is a byte.
                            if (line.EndsWith('=')) data.Append(line[..^1]); else data.AppendLine(line);
                        }
                        // Only upper-case hex pairs are turned back into characters, one character
                        // per byte.
                        var text = System.Text.RegularExpressions.Regex.Replace(data.ToString(), "=([0-9A-F]{2})", m => ((char)Convert.ToByte(m.Groups[1].Value, 16)).ToString());
                        Mails.Add(new Mail(from, to, text));
                        // A new list is made instead of calling Clear, because the Mail just added
                        // keeps a reference to the old one; the sender is kept for the next
                        // message.
                        to = new List<string>();
                        await writer.WriteLineAsync("250 OK");
                    }
                    else if (command == "QUIT") { await writer.WriteLineAsync("221 bye"); break; }
                    else await writer.WriteLineAsync("250 OK");
                }
            }
        }
    }

    /// <summary>
    /// Stopping the listener ends the accept loop; sessions already open keep running until their
    /// client closes.
    /// </summary>
    public void Dispose() => _listener.Stop();
}
