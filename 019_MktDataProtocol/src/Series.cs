/*
 * Carries a single price bar as a fixed-size message derived from Header: a unix time, a display
 * bitmask, four ints for open, high, low and close, a volume and a one-byte request id. The read
 * and write methods follow that order after the header. The four price properties turn the stored
 * ints into doubles through MakePrice.
 */
using System.Runtime.InteropServices;
using BaseUtils;
using RalvoLio.DataClient.Types;
using MessageType = RalvoLio.Models.DataClient.Types.MessageType;

namespace MktDataProtocol
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class Series : Header
    {
        #region Ctor

        public Series()
            : base(_IOSize, MessageType.Series)
        {
            Instructions = 0; // let all the details come through
            PrDisplay = 14;        // point for prices
        }

        #endregion

        #region data members

        private const int data_len = 4;

        public uint unixtime;
        public byte display;     // bit 0 -> Open, bit1->High, bit2->Low, bit3->Close

        /// <summary>
        /// Holds Open, High, Low and Close at indexes 0 to 3. The i/o calls pass this array itself,
        /// so it must keep data_len elements.
        /// </summary>
        [IOSize(data_len)] public int[] data = new int[data_len];
        public uint Volume;
        public byte requestID;
        /// <summary>
        /// Public, unlike in the other messages here, so other code can read this message's size.
        /// </summary>
        public static int _IOSize { get; } = IOReady.SizeOf(typeof(Series));

        #endregion

        #region non-data members

        /// <summary>
        /// Each int is cast to uint before MakePrice, so a negative stored value is passed on as
        /// its bit pattern rather than as a negative number.
        /// </summary>
        public double Open => MakePrice((uint) data[0]);

        public double High => MakePrice((uint) data[1]);

        public double Low => MakePrice((uint) data[2]);

        public double Close => MakePrice((uint) data[3]);

        #endregion

        #region i/o methods

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out unixtime);
            offset += IOReady.ReadMember(buffer, offset, out display);
            offset += IOReady.ReadMember(buffer, offset, data);
            offset += IOReady.ReadMember(buffer, offset, out Volume);
            offset += IOReady.ReadMember(buffer, offset, out requestID);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, unixtime);
            offset += IOReady.WriteMember(buffer, offset, display);
            offset += IOReady.WriteMember(buffer, offset, data);
            offset += IOReady.WriteMember(buffer, offset, Volume);
            offset += IOReady.WriteMember(buffer, offset, requestID);
            return _IOSize;
        }

        #endregion
    }
}
