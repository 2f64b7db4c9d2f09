using BaseUtils;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.DataClient.Types;

namespace MktDataProtocol
{
    /// <summary>
    /// The start of every protocol frame: the length of the rest of the frame (its own two bytes
    /// are not counted), the message type, the instruction flags and the price display (the
    /// decimal point of the prices the message carries). Sequential like IOReady, so the
    /// messages declared sequential can derive from it.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public class Header : IOReady, IMessage
    {
        public ushort Len;
        public MessageType MsgType;
        public byte Instructions;
        public byte PrDisplay;

        /// <summary>
        /// Prices travel as integers: the price times this multiplier (four decimals).
        /// </summary>
        public const double UINT_TO_DOUBLE_MULTIPLIER = 10000.0;

        public static double MakePrice(uint value) => value / UINT_TO_DOUBLE_MULTIPLIER;

        /// <summary>
        /// Whether orders and positions travel as the revamped aggregate messages (one frame for
        /// the order or position and its details).
        /// </summary>
        public static bool UseOrderRevamp { get; set; }
        public static bool UsePositionRevamp { get; set; }

        /// <summary>
        /// The symbol code of a message that carries one; a header alone carries none.
        /// </summary>
        public virtual uint SymbolCode { get => 0; set { } }

        int IMessage.Len => Len;
        MessageType IBaseMessage.MsgType => MsgType;

        public Header()
        {
        }

        public Header(ushort len, MessageType msgType)
        {
            Len = len;
            MsgType = msgType;
        }

        /// <summary>
        /// Takes the whole record size; Len is that size less the two length bytes.
        /// </summary>
        public Header(int ioSize, MessageType msgType)
            : this((ushort)(ioSize - sizeof(ushort)), msgType)
        {
        }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            int start = offset;
            offset += ReadMember(buffer, offset, out Len);
            offset += ReadMember(buffer, offset, out ushort msgType);
            MsgType = (MessageType)msgType;
            offset += ReadMember(buffer, offset, out Instructions);
            offset += ReadMember(buffer, offset, out PrDisplay);
            return offset - start;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            int start = offset;
            offset += WriteMember(buffer, offset, Len);
            offset += WriteMember(buffer, offset, (ushort)MsgType);
            offset += WriteMember(buffer, offset, Instructions);
            offset += WriteMember(buffer, offset, PrDisplay);
            return offset - start;
        }
    }
}
