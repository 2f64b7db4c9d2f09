/*
 * Logs a subscription manager onto a loopback listener through LogOn, then drives the Hi/Low
 * provider. Starting it sends a research request for the NASDAQ list. The server replies with a
 * symbol record and then a research hit keyed by the same symbol code, and the hit must come out
 * of HiLoTickerObservable with its price scaled. Stopping sends the same request with type 0.
 * NextResearchRequest reads whole framed messages off the stream and discards any that are not
 * research requests.
 */
using System.Net;
using System.Net.Sockets;
using BaseUtils;
using Microsoft.Extensions.DependencyInjection;
using MktDataProtocol;
using MktDataProtocol.LegacyQuotesProtocol;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Extensions;
using RalvoLio.DataClient.Research;
using RalvoLio.DataClient.Subscriptions;

using static DalmeTix.Tests.Protocol.QuotesProtocolTests;

namespace DalmeTix.Tests.DataClient;

// Sets the process-wide service provider and logs on a subscription manager: runs alone.
[Collection(nameof(DalmeTix.Tests.caltaVanConnect.ConnectTestSettings))]
public class HiLoResearchTests
{
    // Skips what else the client sends (e.g. its own handling of the new symbol) up to the next research request.
    private static async Task<ReqResearchOrAlarm> NextResearchRequest(NetworkStream stream)
    {
        while (true)
        {
            // The header is read first. The whole message is Len plus sizeof(ushort) bytes, and
            // the buffer is sized to that.
            var header = await ReadMessage<Header>(stream);
            var buffer = new byte[header.Len + sizeof(ushort)];
            // The header bytes already consumed are written back at the start of the buffer, so
            // the full message can be parsed from offset 0.
            header.VirtualWriteData(buffer, 0);
            // Reading starts just past the header and adds up partial reads until the buffer is
            // full.
            for (int read = IOReady.SizeOf(typeof(Header)); read < buffer.Length;)
                read += await stream.ReadAsync(buffer.AsMemory(read)).AsTask().WaitAsync(TimeSpan.FromSeconds(10));
            // Any other message type is skipped whole, since its body has already been read, which
            // keeps the stream aligned on the next header.
            if (header.MsgType != global::RalvoLio.Models.DataClient.Types.MessageType.RESEARCH_REQ)
                continue;
            var request = new ReqResearchOrAlarm();
            request.VirtualReadData(buffer, 0);
            return request;
        }
    }

    [Fact]
    public async Task The_hi_lo_ticker_asks_the_data_server_for_research_and_receives_its_hits()
    {
        var services = DalmeTix.Tests.caltaVanConnect.ConnectTestSettings.DataClientServices();
        var manager = services.GetRequiredService<SubscriptionManager>();
        // The Hi/Low ticker's provider as the start registers it (the one its view model is given).
        var hiLo = services.GetRequiredService<IHiLoProvider>();

        var listener = new TcpListener(IPAddress.Loopback, 0);
        try
        {
            using TcpClient server = await LogOn(manager, listener);
            NetworkStream stream = server.GetStream();

            // RunContinuationsAsynchronously keeps the awaiting test code off the provider's
            // notification thread.
            var hit = new TaskCompletionSource<ResearchOrAlarm>(TaskCreationOptions.RunContinuationsAsynchronously);
            using var subscription = hiLo.HiLoTickerObservable.Subscribe(r => hit.TrySetResult(r));
            // true starts the research, which the request carries as Type 1.
            hiLo.SendResearchRequest(["NASDAQ"], true);

            var request = await NextResearchRequest(stream);
            Assert.Equal(("NASDAQ", (byte)1), (request.Symbol, request.Type));

            // The symbol record comes first, so that code 9 already maps to NVDA when the research
            // reply arrives.
            await Write(stream, new Symbol { SymbolCode = 9, SymbolTicker = "NVDA", Exchange = "NASDAQ" });
            // The raw price 1,402,500 must come out as 140.25, that is, divided by 10,000.
            await Write(stream, new RspResearchOrAlarm { symc = 9, Symbol = "NVDA", type = 1, price = 1_402_500, volume = 12_000 });

            var research = await hit.Task.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(("NVDA", 1, 140.25, 12_000L), (research.Symbol, research.Type, research.Price, research.Volume));

            // Stopping sends the same NASDAQ request with Type 0.
            hiLo.StartStop(false);
            request = await NextResearchRequest(stream);
            Assert.Equal(("NASDAQ", (byte)0), (request.Symbol, request.Type));
        }
        finally
        {
            manager.StandardQuotes?.Disconnect();
            listener.Stop();
        }
    }
}
