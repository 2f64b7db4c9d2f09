/*
 * Tests feed framed protocol bytes to a ProtocolStreamHandler and check, through a recording
 * IProtocolEvents, which messages it hands on and when. Frame turns a message into its wire bytes.
 * The tests join frames, split them across ProcessIncomingData calls at chosen offsets, wrap
 * Snappy-compressed batches in Compress frames, or overwrite a count or length field so decoding
 * fails. Passing cases compare the recorded text; failing ones check for a false return and
 * ERROR_PRIMARY.
 */
using MktDataProtocol;
using RalvoLio.Models.DataClient.Enums;
using RalvoLio.Models.DataClient.Types;

namespace DalmeTix.Tests.Protocol;

public class ProtocolStreamHandlerTests
{
    // Records what the handler hands on; the handler reuses one instance per type, so values are
    // copied when they arrive.
    private sealed class Recorder : IProtocolEvents
    {
        /// <summary>
        /// One line per message in arrival order; tests index and count it, so an extra or repeated
        /// hand-on shows up.
        /// </summary>
        public readonly List<string> Seen = new();

        public bool OnMessage(IMessage message, out ProtocolParsingStatus status)
        {
            // The recorder always reports Success and returns true, so any failure a test sees
            // comes from the handler.
            status = ProtocolParsingStatus.Success;
            switch (message)
            {
                case Quote q:
                    Seen.Add($"quote {q.SymbolCode} {q.Bid}x{q.BidSize} {q.Ask}x{q.AskSize} {q.Time}");
                    break;
                case ChartServerBar c:
                    // Index 1 is the second bar added. The test expects its close, 11.25, read
                    // from data[4] and turned into a price by Header.MakePrice.
                    Seen.Add($"bars {c.OriginalMessage} {c.Count} close {Header.MakePrice((uint)c.GetBar(1).data[4])}");
                    break;
                default:
                    // Other messages record only their type name, which is what the Trade and End
                    // checks look for.
                    Seen.Add(message.MsgType.ToString());
                    break;
            }
            return true;
        }
    }

    private static byte[] Frame(Header message)
    {
        // The buffer is the larger of the type's fixed size and Len + 2, so VirtualWriteData has
        // room. It is then trimmed to the count it reports written.
        var buffer = new byte[Math.Max(BaseUtils.IOReady.SizeOf(message.GetType()), message.Len + 2)];
        int length = message.VirtualWriteData(buffer, 0);
        return buffer.Take(length).ToArray();
    }

    [Fact]
    public void Quote_and_chart_bars_split_across_reads_are_handed_on_once_complete()
    {
        // Prices are scaled integers: bid 123_400 is recorded as 12.34, and time 34_200_000 as
        // 09:30:00.
        var quote = new Quote { symc = 7, time = 34_200_000, bid = 123_400, bidSize = 300, ask = 123_500, askSize = 200 };
        var bars = new ChartServerBar { OriginalMessage = 5 };
        bars.AddBar(1_700_000_000, 10, 11, 9, 10.5, 1000);
        bars.AddBar(1_700_000_060, 10.5, 12, 10, 11.25, 2000);
        byte[] stream = Frame(quote).Concat(Frame(bars)).ToArray();

        var recorder = new Recorder();
        var handler = new ProtocolStreamHandler(64, 64, 64, recorder, ProtocolParserType.CLIENT);
        // The first read holds the whole quote plus the first 20 bytes of the chart frame.
        int cut = Frame(quote).Length + 20;     // the chart frame arrives in two reads

        // Only the quote is handed on; the partial chart frame must be held until the rest
        // arrives.
        Assert.True(handler.ProcessIncomingData(stream, 0, cut, out _));
        Assert.Equal(new[] { "quote 7 12.34x300 12.35x200 09:30:00" }, recorder.Seen);

        Assert.True(handler.ProcessIncomingData(stream, cut, stream.Length - cut, out _));
        Assert.Equal("bars 5 2 close 11.25", recorder.Seen[1]);
        // Two entries in all means the second read did not hand the quote on again.
        Assert.Equal(2, recorder.Seen.Count);
    }

    [Fact]
    public void A_header_only_frame_that_ends_a_read_is_handed_on_with_it()
    {
        // The End frame carries only a header and is last, so it ends the read exactly.
        byte[] stream = Frame(new Quote { symc = 7 }).Concat(Frame(new End())).ToArray();

        var recorder = new Recorder();
        var handler = new ProtocolStreamHandler(64, 64, 64, recorder, ProtocolParserType.CLIENT);

        Assert.True(handler.ProcessIncomingData(stream, 0, stream.Length, out _));
        // The End message reports NONE as its type; Skip(1) passes over the quote.
        Assert.Equal(MessageType.NONE.ToString(), Assert.Single(recorder.Seen.Skip(1)));
    }

    [Fact]
    public void A_compressed_batch_sent_in_two_chunks_is_expanded_into_its_messages()
    {
        // Size and time are left unset, so the quote is recorded as 10x0 10.01x0 00:00:00.
        var quote = new Quote { symc = 3, bid = 100_000, ask = 100_100 };
        var trade = new Trade { symc = 3, price = 100_050, size = 10 };
        byte[] batch = Snappier.Snappy.CompressToArray(Frame(quote).Concat(Frame(trade)).ToArray());
        // The batch is compressed once and its bytes are split between a BEGIN and an END Compress
        // frame. The handler must join both payloads before it can expand them.
        int half = batch.Length / 2;
        var first = new Compress();
        first.SetPayload(batch, 0, half, TimingEnum.BEGIN);
        byte[] stream = Frame(first);
        var last = new Compress();
        last.SetPayload(batch, half, batch.Length - half, TimingEnum.END);
        stream = stream.Concat(Frame(last)).ToArray();

        var recorder = new Recorder();
        var handler = new ProtocolStreamHandler(64, 64, 64, recorder, ProtocolParserType.CLIENT);

        Assert.True(handler.ProcessIncomingData(stream, 0, stream.Length, out _));
        Assert.Contains("quote 3 10x0 10.01x0 00:00:00", recorder.Seen);
        Assert.Contains(MessageType.TRADE.ToString(), recorder.Seen);
    }

    [Fact]
    public void A_frame_that_cannot_be_decoded_abandons_the_connection()
    {
        var bars = new ChartServerBar();
        bars.AddBar(1_700_000_000, 10, 11, 9, 10.5, 1000);
        byte[] frame = Frame(bars);
        // The bar count sits after header (6), original message (1), request id (4), client id
        // and build (2+2); 999 is more bars than a frame can hold.
        BitConverter.TryWriteBytes(frame.AsSpan(15), (ushort)999);

        var recorder = new Recorder();
        var handler = new ProtocolStreamHandler(64, 64, 64, recorder, ProtocolParserType.CLIENT);

        // Decoding stops at the bad count: false is returned, the status is ERROR_PRIMARY and
        // nothing is handed on.
        Assert.False(handler.ProcessIncomingData(frame, 0, frame.Length, out var status));
        Assert.Equal(ProtocolParsingStatus.ERROR_PRIMARY, status);
        Assert.Empty(recorder.Seen);
    }

    [Fact]
    public async Task A_compressed_batch_with_a_corrupt_frame_length_abandons_the_connection()
    {
        // The batch's one frame claims 1000 bytes but holds only a quote.
        byte[] inner = Frame(new Quote { symc = 3 });
        BitConverter.TryWriteBytes(inner.AsSpan(0), (ushort)1000);
        byte[] batch = Snappier.Snappy.CompressToArray(inner);
        var compress = new Compress();
        compress.SetPayload(batch, 0, batch.Length, TimingEnum.BEGIN_END);
        byte[] frame = Frame(compress);

        var handler = new ProtocolStreamHandler(64, 64, 64, new Recorder(), ProtocolParserType.CLIENT);
        var status = ProtocolParsingStatus.NONE;
        // The call runs on a task so a handler that never returns fails the test after 10 seconds
        // instead of hanging the run.
        var read = Task.Run(() => handler.ProcessIncomingData(frame, 0, frame.Length, out status));

        // WaitAsync throws if the task has not finished in time; otherwise the read must report
        // false.
        Assert.False(await read.WaitAsync(TimeSpan.FromSeconds(10)));
        Assert.Equal(ProtocolParsingStatus.ERROR_PRIMARY, status);
    }
}
