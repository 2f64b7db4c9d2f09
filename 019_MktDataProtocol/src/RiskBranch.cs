/*
 * Builds and parses a fixed-layout message tagged MT_RISK_BRANCH that carries one branch's profit,
 * equity, exposure and trading counts. VirtualWriteData lays out the header and then each field in
 * declaration order, and VirtualReadData reads them back in that same order, so the two methods
 * must stay in step. The MessagePackObject attribute gives a second, name-keyed serialization path
 * over the same public fields.
 */
using BaseUtils;
using MessagePack;
using RalvoLio.Models.DataClient.Types;

namespace MktDataProtocol
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class RiskBranch : Header

    {
        /// <summary>
        /// The header receives the whole message size from _IOSize. That static field is declared
        /// at the end of the class, but it is initialized before this constructor first runs.
        /// </summary>
        public RiskBranch() : base(_IOSize, MessageType.MT_RISK_BRANCH)
        {
            PrDisplay = 0;
        }
        /// <summary>
        /// Both the IOSize attribute and the FastString constructor take this one constant, so the
        /// declared width of status and its allocated width always agree.
        /// </summary>
        const int ident_len = 16;

        public int reserved;
        public ulong riskBranchID;
        [IOSize(ident_len)]
        public FastString status = new FastString(ident_len);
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
        public double dayRealized;


        /// <summary>
        /// Each step adds the bytes it consumed to offset, so every field starts where the previous
        /// one ended. At 4 bytes for an int and 8 for a ulong or double, the fifteen numeric fields
        /// take 4 + 4×8 + 10×8 = 116 bytes, plus status. The method returns the fixed _IOSize, not
        /// the distance offset moved.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);

            offset += IOReady.ReadMember(buffer, offset, out reserved);
            offset += IOReady.ReadMember(buffer, offset, out riskBranchID);
            offset += status.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out unrealized);
            offset += IOReady.ReadMember(buffer, offset, out realized);
            offset += IOReady.ReadMember(buffer, offset, out totalPNL);
            offset += IOReady.ReadMember(buffer, offset, out equity);
            offset += IOReady.ReadMember(buffer, offset, out equityPerc);
            offset += IOReady.ReadMember(buffer, offset, out exposure);
            offset += IOReady.ReadMember(buffer, offset, out openShares);
            offset += IOReady.ReadMember(buffer, offset, out executedOrders);
            offset += IOReady.ReadMember(buffer, offset, out tradedShares);
            offset += IOReady.ReadMember(buffer, offset, out tradedValue);
            offset += IOReady.ReadMember(buffer, offset, out dayUnrealized);
            offset += IOReady.ReadMember(buffer, offset, out dayTotalPNL);
            offset += IOReady.ReadMember(buffer, offset, out dayRealized);
            return _IOSize;
        }

        /// <summary>
        /// This is the exact field sequence of VirtualReadData. Moving a field in one method but
        /// not the other shifts every later value for whoever reads the bytes.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);

            offset += IOReady.WriteMember(buffer, offset, reserved);
            offset += IOReady.WriteMember(buffer, offset, riskBranchID);
            offset += status.VirtualWriteData(buffer, offset);

            offset += IOReady.WriteMember(buffer, offset, unrealized);
            offset += IOReady.WriteMember(buffer, offset, realized);
            offset += IOReady.WriteMember(buffer, offset, totalPNL);
            offset += IOReady.WriteMember(buffer, offset, equity);
            offset += IOReady.WriteMember(buffer, offset, equityPerc);
            offset += IOReady.WriteMember(buffer, offset, exposure);
            offset += IOReady.WriteMember(buffer, offset, openShares);
            offset += IOReady.WriteMember(buffer, offset, executedOrders);
            offset += IOReady.WriteMember(buffer, offset, tradedShares);
            offset += IOReady.WriteMember(buffer, offset, tradedValue);
            offset += IOReady.WriteMember(buffer, offset, dayUnrealized);
            offset += IOReady.WriteMember(buffer, offset, dayTotalPNL);
            offset += IOReady.WriteMember(buffer, offset, dayRealized);

            return _IOSize;
        }

        /// <summary>
        /// Computed once from the type by IOReady.SizeOf and returned by both methods, so callers
        /// advance by a constant length for every message of this type.
        /// </summary>
        static int _IOSize = IOReady.SizeOf(typeof(RiskBranch));

    }
}
