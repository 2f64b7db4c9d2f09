/*
 * Defines two scanner messages derived from Header. ScannerName describes a scanner by id, with a
 * ushort Symbols value, a 30-character name and a 150-character description. ScannerEvent reports
 * one symbol's last, bid, ask and volume under a scanner id. Both write the header first, then
 * their fields in declaration order, and return their full static size.
 */
using System.Runtime.InteropServices;
using BaseUtils;
using RalvoLio.DataClient.Types;
using MessageType = RalvoLio.Models.DataClient.Types.MessageType;

namespace MktDataProtocol
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class ScannerName : Header
    {
        private static int _IOSize = IOReady.SizeOf(typeof(ScannerName));

        public ScannerName()
            : base(_IOSize, MessageType.ScannerName)
        {
            Instructions = 0; // let all the details come through
            PrDisplay = 14; // points for prices
        }

        #region data members

        /// <summary>
        /// The i/o methods fill these public fields. The properties below only return them, with
        /// NameStr and Desc converting the fixed strings to string.
        /// </summary>
        public ulong ScannerID;
        public ushort Symbols;

        [IOSize(30)] public FastString Name = new FastString(30);
        [IOSize(150)] public FastString Description = new FastString(150);

        public ulong ScannerIdValue => ScannerID;

        public ushort SymbolsValue => Symbols;

        public string NameStr => Name.AsString;

        public string Desc => Description.AsString;

        #endregion

        #region I/O methods

        /// <summary>
        /// The read order is ScannerID, Symbols, Name, Description; VirtualWriteData keeps the same
        /// order.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out ScannerID);
            offset += IOReady.ReadMember(buffer, offset, out Symbols);
            offset += Name.VirtualReadData(buffer, offset, 0);
            offset += Description.VirtualReadData(buffer, offset, 0);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, ScannerID);
            offset += IOReady.WriteMember(buffer, offset, Symbols);
            offset += Name.VirtualWriteData(buffer, offset, 0);
            offset += Description.VirtualWriteData(buffer, offset, 0);
            return _IOSize;
        }

        #endregion
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class ScannerEvent : Header
    {
        private static int _IOSize = IOReady.SizeOf(typeof(ScannerEvent));
        /// <summary>
        /// Symbol holds at most 8 characters, so longer text does not fit this message.
        /// </summary>
        private const int Symbol_Len = 8;

        public ScannerEvent()
            : base(_IOSize, MessageType.ScannerEvent)
        {
            Instructions = 0; // let all the details come through
            PrDisplay = 14; // points for prices
        }

        #region data memebers

        public ulong ScannerID;
        [IOSize(Symbol_Len)] public FastString Symbol = new FastString(Symbol_Len);

        /// <summary>
        ///     last price scaled by UINT_TO_DOUBLE_MULTIPLIER
        /// </summary>
        public uint Last;

        /// <summary>
        ///     bid price scaled by UINT_TO_DOUBLE_MULTIPLIER
        /// </summary>
        public uint Bid;

        /// <summary>
        ///     ask price scaled by UINT_TO_DOUBLE_MULTIPLIER
        /// </summary>
        public uint Ask;

        public uint Volume;

        public ulong Scanner => ScannerID;

        public string SymbolStr => Symbol.AsString;

        /// <summary>
        /// The price accessors return the raw scaled uint, not a double; any conversion is left to
        /// the caller.
        /// </summary>
        public uint LastValue => Last;

        public uint BidValue => Bid;

        public uint AskValue => Ask;

        public uint VolumeValue => Volume;

        #endregion

        #region I/O methods

        /// <summary>
        /// Reads the scanner id, the symbol, then Last, Bid, Ask and Volume as raw uints.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out ScannerID);
            offset += Symbol.VirtualReadData(buffer, offset, 0);
            offset += IOReady.ReadMember(buffer, offset, out Last);
            offset += IOReady.ReadMember(buffer, offset, out Bid);
            offset += IOReady.ReadMember(buffer, offset, out Ask);
            offset += IOReady.ReadMember(buffer, offset, out Volume);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, ScannerID);
            offset += Symbol.VirtualWriteData(buffer, offset, 0);
            offset += IOReady.WriteMember(buffer, offset, Last);
            offset += IOReady.WriteMember(buffer, offset, Bid);
            offset += IOReady.WriteMember(buffer, offset, Ask);
            offset += IOReady.WriteMember(buffer, offset, Volume);
            return _IOSize;
        }

        #endregion
    }
}
