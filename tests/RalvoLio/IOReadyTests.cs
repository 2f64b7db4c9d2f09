/*
 * Defines a message in the protocol's style, with a fixed-width string, a decimal, two enums of
 * different byte widths, an int and a time. The test checks that the reported size matches what is
 * written, that the encoded bytes hold the expected values, and that a clone reads the same fields
 * back.
 */
using BaseUtils;
using RalvoLio.FixAPI.Enums;

namespace DalmeTix.Tests.RalvoLio;

public class IOReadyTests
{
    // A message laid out the way the protocol messages are: header-less, fields in wire order.
    private sealed class PositionMessage : IOReady
    {
        /// <summary>
        /// Worked out once per type from the field layout; the test's buffers are sized from it.
        /// </summary>
        public static readonly int IOSize = SizeOf(typeof(PositionMessage));
        [IOSize(8)] private readonly FastString _symbol = new(8);
        private readonly ProtocolDecimal _price = new();
        private readonly ProtocolEnum<FixSide, byte> _side = new();
        private readonly ProtocolEnum<FixPutCall, sbyte> _putCall = new();
        private int _shares;
        private DateTime _time;

        /// <summary>
        /// The true passed to CopyFrom cuts values longer than eight characters instead of
        /// throwing.
        /// </summary>
        public string Symbol { get => _symbol.AsString; set => _symbol.CopyFrom(value, true); }
        public decimal Price { get => _price; set => _price.Value = value; }
        public FixSide Side { get => _side.Enum; set => _side.Enum = value; }
        public FixPutCall PutCall { get => _putCall.Enum; set => _putCall.Enum = value; }
        public int Shares { get => _shares; set => _shares = value; }
        public DateTime Time { get => _time; set => _time = value; }

        /// <summary>
        /// Reading and writing must walk the fields in the same order; each step returns the bytes
        /// it used, so the result is the total length.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            var start = offset;
            offset += _symbol.VirtualReadData(buffer, offset);
            offset += _price.VirtualReadData(buffer, offset);
            offset += _side.VirtualReadData(buffer, offset);
            offset += _putCall.VirtualReadData(buffer, offset);
            offset += ReadMember(buffer, offset, out _shares);
            offset += ReadMember(buffer, offset, out _time);
            return offset - start;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            var start = offset;
            offset += _symbol.VirtualWriteData(buffer, offset);
            offset += _price.VirtualWriteData(buffer, offset);
            offset += _side.VirtualWriteData(buffer, offset);
            offset += _putCall.VirtualWriteData(buffer, offset);
            offset += WriteMember(buffer, offset, _shares);
            offset += WriteMember(buffer, offset, _time);
            return offset - start;
        }
    }

    [Fact]
    public void MessageLayoutSizeMatchesWhatIsWrittenAndReadsBackTheSame()
    {
        // Symbol 8, decimal 16, the two enum bytes, an int 4 and a time 8: 38 bytes.
        Assert.Equal(8 + 16 + 1 + 1 + 4 + 8, PositionMessage.IOSize);
        var message = new PositionMessage
        {
            Symbol = "BRK.B.LONGER", Price = -187.125m, Side = FixSide.SellShort, PutCall = FixPutCall.None,
            Shares = 300, Time = new DateTime(2026, 1, 2, 9, 30, 0),
        };
        var buffer = new byte[PositionMessage.IOSize];
        Assert.Equal(PositionMessage.IOSize, message.VirtualWriteData(buffer, 0));
        // Offsets: symbol 0 to 7, price 8 to 23, side 24, put/call 25, then shares and time.
        Assert.Equal((byte)'5', buffer[24]);       // the side's FIX character
        Assert.Equal(0xFF, buffer[25]);             // put/call -1 as a signed byte

        var copy = message.Clone<PositionMessage>();
        // The twelve-character symbol was cut to its first eight on the way in.
        Assert.Equal(("BRK.B.LO", -187.125m, FixSide.SellShort, FixPutCall.None), (copy.Symbol, copy.Price, copy.Side, copy.PutCall));
        Assert.Equal((300, new DateTime(2026, 1, 2, 9, 30, 0)), (copy.Shares, copy.Time));

        // Without truncation an over-long value is refused rather than cut.
        Assert.Throws<ArgumentOutOfRangeException>(() => new FastString(4).CopyFrom("TOOLONG"));
    }
}
