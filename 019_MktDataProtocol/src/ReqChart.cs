/*
 * Defines two chart request messages derived from Header. ReqChart carries a symbol with int type,
 * count and granularity, a uint symc and a one-byte request id. ReqChartFromServer carries a byte
 * type, ushort count and interval, a four-byte request id, the client id and build, and a ticks
 * value. Those last four have the same types as ServerRequestID, clientId, clientBuild and ticks
 * in ChartServerBar. Each class serializes the base header first and then its fields in
 * declaration order, and returns its full static size.
 */
using System.Runtime.InteropServices;
using BaseUtils;
using RalvoLio.DataClient.Types;
using MessageType = RalvoLio.Models.DataClient.Types.MessageType;

namespace MktDataProtocol
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class ReqChart : Header
    {
        #region Ctor

        /// <summary>
        /// The constructor fixes the message type and size; callers fill the public fields before
        /// writing.
        /// </summary>
        public ReqChart()
            : base(_IOSize, MessageType.RequestChart)
        {
            Instructions = 0; // let all the details come through
            PrDisplay = 0; // point for prices
        }

        #endregion

        #region data members

        private const int symbol_len = 32;
        [IOSize(symbol_len)] public FastString symbol = new FastString(symbol_len);

        public int type;
        public int count;
        public uint symc;
        public int granularity;
        /// <summary>
        /// A single byte, so it holds 0 to 255, while ReqChartFromServer declares its requestID as
        /// a uint.
        /// </summary>
        public byte requestID;
        private static int _IOSize = IOReady.SizeOf(typeof(ReqChart));

        public string Symbol => symbol.AsString;

        public int Type => type;

        public int Count => count;

        public uint SymC => symc;

        public int Granularity => granularity;

        public byte RequestId => requestID;

        #endregion

        #region i/o methods

        /// <summary>
        /// Reads the symbol, then type, count, symc, granularity and requestID. VirtualWriteData
        /// must use the same order or every later field shifts.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += symbol.VirtualReadData(buffer, offset, 0);
            offset += IOReady.ReadMember(buffer, offset, out type);
            offset += IOReady.ReadMember(buffer, offset, out count);
            offset += IOReady.ReadMember(buffer, offset, out symc);
            offset += IOReady.ReadMember(buffer, offset, out granularity);
            offset += IOReady.ReadMember(buffer, offset, out requestID);
            return _IOSize;
        }

        /// <summary>
        /// Each WriteMember call returns the bytes it wrote, so offset always points at the next
        /// field; the method still returns the full _IOSize.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += symbol.VirtualWriteData(buffer, offset, 0);
            offset += IOReady.WriteMember(buffer, offset, type);
            offset += IOReady.WriteMember(buffer, offset, count);
            offset += IOReady.WriteMember(buffer, offset, symc);
            offset += IOReady.WriteMember(buffer, offset, granularity);
            offset += IOReady.WriteMember(buffer, offset, requestID);
            return _IOSize;
        }

        #endregion
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class ReqChartFromServer : Header
    {
        private static int _IOSize = IOReady.SizeOf(typeof(ReqChartFromServer));

        public ReqChartFromServer()
            : base(_IOSize, MessageType.ReqChartFromServer)
        {
            Instructions = 0; // let all the details come through
            PrDisplay = 0; // point for prices
        }

        #region data members

        private const int symbol_len = 32;
        [IOSize(symbol_len)] public FastString symbol = new FastString(symbol_len);

        /// <summary>
        /// type is a byte and count and interval are ushorts, narrower than the int fields of
        /// ReqChart, so values above 255 or 65535 do not fit.
        /// </summary>
        public byte type;
        public ushort count;
        public ushort interval;
        public uint requestID;
        public ushort clientId; // kept for backward compatibility with older chart clients
        public ushort clientBuild; // kept for backward compatibility with older chart clients
        /// <summary>
        /// ticks has no read-only accessor, unlike the other fields; it is reached through the
        /// public field.
        /// </summary>
        public long ticks; // in unixtime for DateTime
        public string Symbol => symbol.AsString;

        public byte Type => type;

        public ushort Count => count;

        public ushort Interval => interval;

        public uint RequestId => requestID;

        public ushort ClientId => clientId;

        public ushort ClientBuild => clientBuild;

        #endregion

        #region I/O methods

        /// <summary>
        /// Follows the same pattern: the header, the symbol, then each number in declaration order,
        /// ending with ticks.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += symbol.VirtualReadData(buffer, offset, 0);
            offset += IOReady.ReadMember(buffer, offset, out type);
            offset += IOReady.ReadMember(buffer, offset, out count);
            offset += IOReady.ReadMember(buffer, offset, out interval);
            offset += IOReady.ReadMember(buffer, offset, out requestID);
            offset += IOReady.ReadMember(buffer, offset, out clientId);
            offset += IOReady.ReadMember(buffer, offset, out clientBuild);
            offset += IOReady.ReadMember(buffer, offset, out ticks);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += symbol.VirtualWriteData(buffer, offset, 0);
            offset += IOReady.WriteMember(buffer, offset, type);
            offset += IOReady.WriteMember(buffer, offset, count);
            offset += IOReady.WriteMember(buffer, offset, interval);
            offset += IOReady.WriteMember(buffer, offset, requestID);
            offset += IOReady.WriteMember(buffer, offset, clientId);
            offset += IOReady.WriteMember(buffer, offset, clientBuild);
            offset += IOReady.WriteMember(buffer, offset, ticks);
            return _IOSize;
        }

        #endregion
    }
}
