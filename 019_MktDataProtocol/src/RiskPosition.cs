/*
 * Carries one position's risk figures as a single fixed-size message derived from Header. It holds
 * profit and loss values, market, long, short and sector exposures, route, firm, server and branch
 * strings, two industry codes and several one-character flags. The fields are public with no
 * accessors, so callers set and read them directly. VirtualReadData and VirtualWriteData both
 * follow the field declaration order one for one after the base header, and both return the full
 * static size. A new field must therefore go into the same position in both methods.
 */
using System.Runtime.InteropServices;
using BaseUtils;
using RalvoLio.DataClient.Types;
using MessageType = RalvoLio.Models.DataClient.Types.MessageType;

namespace MktDataProtocol
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class RiskPosition : Header
    {
        #region Ctor

        public RiskPosition()
            : base(_IOSize, MessageType.RskPosition)
        {
            Instructions = 0; // let all the details come through
            PrDisplay = 14; // point for prices
        }

        #endregion

        #region data members

        /// <summary>
        /// These are the capacities of the fixed strings: route takes 10, firm, server and branch
        /// 16 each, and NAICSCode 7. Changing one changes the message size.
        /// </summary>
        private const int route_len = 10;
        private const int ident_len = 16;
        private const int NAICSCode_len = 7;
        public long dbPositionID;
        public double unrealized;
        public double dayUnrealized;
        public double realized;
        public double equity;
        [IOSize(route_len)] public FastString route = new FastString(route_len);
        /// <summary>
        /// These two flags sit between route and dayRealized on the wire, apart from the overnight
        /// flags at the end, so they are read at that spot.
        /// </summary>
        public char autoSellTriggered;
        public char overnight;
        public double dayRealized;
        [IOSize(ident_len)] public FastString firm = new FastString(ident_len);
        [IOSize(ident_len)] public FastString server = new FastString(ident_len);
        [IOSize(ident_len)] public FastString branch = new FastString(ident_len);
        public double atr;
        public double exposure;
        public double marketExposure;
        [IOSize(NAICSCode_len)] public FastString NAICSCode = new FastString(NAICSCode_len);
        /// <summary>
        /// SICCode is a number while NAICSCode is a fixed string, so the two codes go through
        /// different read and write calls.
        /// </summary>
        public uint SICCode;
        public char riskFactor;
        public double longMarketExposure;
        public double shortMarketExposure;
        /// <summary>
        /// Unsigned 64-bit, unlike the signed dbPositionID.
        /// </summary>
        public ulong riskBranchID;
        public double value;
        public double sectorLongExposure;
        public double sectorShortExposure;
        public double sectorExposure;
        public char overnightAutoSellTriggered;
        public char overnightShares;
        public char overnightSharesToSell;
        /// <summary>
        /// Computed once from the layout of all the fields above; both i/o methods return it
        /// unchanged.
        /// </summary>
        private static int _IOSize = IOReady.SizeOf(typeof(RiskPosition));

        #endregion

        #region i/o methods

        /// <summary>
        /// Strings go through their own FastString read, each with the same trailing 0 argument.
        /// Every other field goes through IOReady.ReadMember.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out dbPositionID);
            offset += IOReady.ReadMember(buffer, offset, out unrealized);
            offset += IOReady.ReadMember(buffer, offset, out dayUnrealized);
            offset += IOReady.ReadMember(buffer, offset, out realized);
            offset += IOReady.ReadMember(buffer, offset, out equity);
            offset += route.VirtualReadData(buffer, offset, 0);
            offset += IOReady.ReadMember(buffer, offset, out autoSellTriggered);
            offset += IOReady.ReadMember(buffer, offset, out overnight);
            offset += IOReady.ReadMember(buffer, offset, out dayRealized);
            offset += firm.VirtualReadData(buffer, offset, 0);
            offset += server.VirtualReadData(buffer, offset, 0);
            offset += branch.VirtualReadData(buffer, offset, 0);
            offset += IOReady.ReadMember(buffer, offset, out atr);
            offset += IOReady.ReadMember(buffer, offset, out exposure);
            offset += IOReady.ReadMember(buffer, offset, out marketExposure);
            offset += NAICSCode.VirtualReadData(buffer, offset, 0);
            offset += IOReady.ReadMember(buffer, offset, out SICCode);
            offset += IOReady.ReadMember(buffer, offset, out riskFactor);
            offset += IOReady.ReadMember(buffer, offset, out longMarketExposure);
            offset += IOReady.ReadMember(buffer, offset, out shortMarketExposure);
            offset += IOReady.ReadMember(buffer, offset, out riskBranchID);
            offset += IOReady.ReadMember(buffer, offset, out value);
            offset += IOReady.ReadMember(buffer, offset, out sectorLongExposure);
            offset += IOReady.ReadMember(buffer, offset, out sectorShortExposure);
            offset += IOReady.ReadMember(buffer, offset, out sectorExposure);
            offset += IOReady.ReadMember(buffer, offset, out overnightAutoSellTriggered);
            offset += IOReady.ReadMember(buffer, offset, out overnightShares);
            offset += IOReady.ReadMember(buffer, offset, out overnightSharesToSell);
            return _IOSize;
        }

        /// <summary>
        /// Keep this list in the same order as VirtualReadData, field by field, or a reader will
        /// place every later value at the wrong offset.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, dbPositionID);
            offset += IOReady.WriteMember(buffer, offset, unrealized);
            offset += IOReady.WriteMember(buffer, offset, dayUnrealized);
            offset += IOReady.WriteMember(buffer, offset, realized);
            offset += IOReady.WriteMember(buffer, offset, equity);
            offset += route.VirtualWriteData(buffer, offset, 0);
            offset += IOReady.WriteMember(buffer, offset, autoSellTriggered);
            offset += IOReady.WriteMember(buffer, offset, overnight);
            offset += IOReady.WriteMember(buffer, offset, dayRealized);
            offset += firm.VirtualWriteData(buffer, offset, 0);
            offset += server.VirtualWriteData(buffer, offset, 0);
            offset += branch.VirtualWriteData(buffer, offset, 0);
            offset += IOReady.WriteMember(buffer, offset, atr);
            offset += IOReady.WriteMember(buffer, offset, exposure);
            offset += IOReady.WriteMember(buffer, offset, marketExposure);
            offset += NAICSCode.VirtualWriteData(buffer, offset, 0);
            offset += IOReady.WriteMember(buffer, offset, SICCode);
            offset += IOReady.WriteMember(buffer, offset, riskFactor);
            offset += IOReady.WriteMember(buffer, offset, longMarketExposure);
            offset += IOReady.WriteMember(buffer, offset, shortMarketExposure);
            offset += IOReady.WriteMember(buffer, offset, riskBranchID);
            offset += IOReady.WriteMember(buffer, offset, value);
            offset += IOReady.WriteMember(buffer, offset, sectorLongExposure);
            offset += IOReady.WriteMember(buffer, offset, sectorShortExposure);
            offset += IOReady.WriteMember(buffer, offset, sectorExposure);
            offset += IOReady.WriteMember(buffer, offset, overnightAutoSellTriggered);
            offset += IOReady.WriteMember(buffer, offset, overnightShares);
            offset += IOReady.WriteMember(buffer, offset, overnightSharesToSell);
            return _IOSize;
        }

        #endregion
    }
}
