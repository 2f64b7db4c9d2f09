/*
 * Defines a fixed-size binary message that carries per-account risk and profit-and-loss figures,
 * plus a helper that turns order sides into FIX side characters. RiskAccountOld extends Header and
 * passes its computed size and the RiskAccount message type to the base constructor. Reading and
 * writing each handle the header first, then walk the fields in declaration order, adding each
 * member's byte count to a running offset. The two methods must list the same fields in the same
 * order, or every field after the first mismatch is misread. FIXUtilities is separate stateless
 * code.
 */
namespace MktDataProtocol
{
    /// <summary>
    /// Sequential layout with Pack = 1 asks the runtime to keep fields in declaration order with no
    /// padding between them.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public class RiskAccountOld : MktDataProtocol.Header
    {
        /// <summary>
        /// Computed once per type and used three ways: handed to the base header, and returned by
        /// both the read and the write method as the message length.
        /// </summary>
        private static int _IOSize = BaseUtils.IOReady.SizeOf(typeof(RiskAccountOld));
        /// <summary>
        /// Equals the 16 given to the IOSize attribute on status; the two widths are set
        /// separately.
        /// </summary>
        private const int status_len = 16;

        /// <summary>
        /// Gives the base header this message's size and type before any field is set.
        /// </summary>
        public RiskAccountOld() : base(_IOSize, RalvoLio.Models.DataClient.Types.MessageType.RiskAccount)
        {
            Instructions = 0;
            PrDisplay = 14;
        }

        /// <summary>
        /// Nothing here reads this value, but it is still read and written, so it holds the
        /// position of every later field.
        /// </summary>
        public int reserved;
        public ulong riskAccountID;

        /// <summary>
        /// The string serialises itself; the offset advances by whatever byte count its own read or
        /// write reports.
        /// </summary>
        [BaseUtils.IOSize(16)]
        public BaseUtils.FastString status = new BaseUtils.FastString(status_len);

        public double unrealized;
        public double realized;
        public double totalPNL;
        public double equity;
        public double equityPerc;
        public double exposure;
        public ulong openShares;
        public ulong executedOrders;
        public ulong tradedShares;
        public double tradedValue;
        public double dayUnrealized;
        public double dayTotalPNL;
        public char triggerLiquidateOnlyPnl;
        public char triggerLiquidateOnlyEquity;
        public char triggerLiquidateOnlyEquityPerc;
        public char triggerAutoSellPnl;
        public char triggerAutoSellEquity;
        public char triggerAutoSellEquityPerc;
        public char triggerAutoDone;
        /// <summary>
        /// Declared, read and written after the trigger flags rather than beside dayUnrealized, so
        /// moving it would change the wire layout.
        /// </summary>
        public double dayRealized;

        /// <summary>
        /// The base read goes first so the local offsets start just past the header. Each
        /// ReadMember returns the bytes it consumed, and that count moves the offset on.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += BaseUtils.IOReady.ReadMember(buffer, offset, out reserved);
            offset += BaseUtils.IOReady.ReadMember(buffer, offset, out riskAccountID);
            offset += status.VirtualReadData(buffer, offset);
            offset += BaseUtils.IOReady.ReadMember(buffer, offset, out unrealized);
            offset += BaseUtils.IOReady.ReadMember(buffer, offset, out realized);
            offset += BaseUtils.IOReady.ReadMember(buffer, offset, out totalPNL);
            offset += BaseUtils.IOReady.ReadMember(buffer, offset, out equity);
            offset += BaseUtils.IOReady.ReadMember(buffer, offset, out equityPerc);
            offset += BaseUtils.IOReady.ReadMember(buffer, offset, out exposure);
            offset += BaseUtils.IOReady.ReadMember(buffer, offset, out openShares);
            offset += BaseUtils.IOReady.ReadMember(buffer, offset, out executedOrders);
            offset += BaseUtils.IOReady.ReadMember(buffer, offset, out tradedShares);
            offset += BaseUtils.IOReady.ReadMember(buffer, offset, out tradedValue);
            offset += BaseUtils.IOReady.ReadMember(buffer, offset, out dayUnrealized);
            offset += BaseUtils.IOReady.ReadMember(buffer, offset, out dayTotalPNL);
            offset += BaseUtils.IOReady.ReadMember(buffer, offset, out triggerLiquidateOnlyPnl);
            offset += BaseUtils.IOReady.ReadMember(buffer, offset, out triggerLiquidateOnlyEquity);
            offset += BaseUtils.IOReady.ReadMember(buffer, offset, out triggerLiquidateOnlyEquityPerc);
            offset += BaseUtils.IOReady.ReadMember(buffer, offset, out triggerAutoSellPnl);
            offset += BaseUtils.IOReady.ReadMember(buffer, offset, out triggerAutoSellEquity);
            offset += BaseUtils.IOReady.ReadMember(buffer, offset, out triggerAutoSellEquityPerc);
            offset += BaseUtils.IOReady.ReadMember(buffer, offset, out triggerAutoDone);
            offset += BaseUtils.IOReady.ReadMember(buffer, offset, out dayRealized);

            // Returns a byte count, not the end offset: a read that starts at offset 100 returns
            // _IOSize, not 100 + _IOSize.
            return _IOSize;
        }

        /// <summary>
        /// Mirrors VirtualReadData field for field. Any field added to or reordered in one method
        /// has to change in the other.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += BaseUtils.IOReady.WriteMember(buffer, offset, reserved);
            offset += BaseUtils.IOReady.WriteMember(buffer, offset, riskAccountID);
            offset += status.VirtualWriteData(buffer, offset);
            offset += BaseUtils.IOReady.WriteMember(buffer, offset, unrealized);
            offset += BaseUtils.IOReady.WriteMember(buffer, offset, realized);
            offset += BaseUtils.IOReady.WriteMember(buffer, offset, totalPNL);
            offset += BaseUtils.IOReady.WriteMember(buffer, offset, equity);
            offset += BaseUtils.IOReady.WriteMember(buffer, offset, equityPerc);
            offset += BaseUtils.IOReady.WriteMember(buffer, offset, exposure);
            offset += BaseUtils.IOReady.WriteMember(buffer, offset, openShares);
            offset += BaseUtils.IOReady.WriteMember(buffer, offset, executedOrders);
            offset += BaseUtils.IOReady.WriteMember(buffer, offset, tradedShares);
            offset += BaseUtils.IOReady.WriteMember(buffer, offset, tradedValue);
            offset += BaseUtils.IOReady.WriteMember(buffer, offset, dayUnrealized);
            offset += BaseUtils.IOReady.WriteMember(buffer, offset, dayTotalPNL);
            offset += BaseUtils.IOReady.WriteMember(buffer, offset, triggerLiquidateOnlyPnl);
            offset += BaseUtils.IOReady.WriteMember(buffer, offset, triggerLiquidateOnlyEquity);
            offset += BaseUtils.IOReady.WriteMember(buffer, offset, triggerLiquidateOnlyEquityPerc);
            offset += BaseUtils.IOReady.WriteMember(buffer, offset, triggerAutoSellPnl);
            offset += BaseUtils.IOReady.WriteMember(buffer, offset, triggerAutoSellEquity);
            offset += BaseUtils.IOReady.WriteMember(buffer, offset, triggerAutoSellEquityPerc);
            offset += BaseUtils.IOReady.WriteMember(buffer, offset, triggerAutoDone);
            offset += BaseUtils.IOReady.WriteMember(buffer, offset, dayRealized);

            // Like the read, this reports the fixed size rather than the bytes the member writes
            // added up to.
            return _IOSize;
        }
    }

    public static class FIXUtilities
    {
        #region Parse FIX tags

        /// <summary>
        /// Maps an order side to the FIX Side (tag 54) character: '1' buy, '2' sell, '5' sell
        /// short.
        /// </summary>
        public static char OrdSideToFixSide(RalvoLio.DataClient.Types.enumOrdSide side)
        {
            switch (side)
            {
                case RalvoLio.DataClient.Types.enumOrdSide.BUY:
                    return '1';
                case RalvoLio.DataClient.Types.enumOrdSide.SHORT:
                    return '5';
                case RalvoLio.DataClient.Types.enumOrdSide.SELL:
                    return '2';
                // Any other enum value gives a space rather than an exception, and a space is not
                // a FIX side value.
                default:
                    return ' ';
            }
        }

        #endregion Parse FIX tags
    }
}
