/*
 * Defines a fixed-size risk account message carrying an account id, a 16-character status and a
 * run of profit-and-loss, equity, exposure, volume and trigger values. The constructor hands the
 * type's computed size and the NewRiskAccount message type to the Header base, and
 * VirtualWriteData/VirtualReadData lay down the header first and then every backing field in one
 * fixed sequence. Both methods must list the fields in the same order and with the same types,
 * since each step advances the offset by the bytes its member call reports.
 */
using BaseUtils;
using MessagePack;
using RalvoLio.Models.DataClient.Enums;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.DataClient.Types;

namespace MktDataProtocol
{
    #region RiskAccount
    /// <summary>
    /// Besides the hand-laid binary layout, MessagePack serializes the public properties by name.
    /// </summary>
    [MessagePackObject(true)]
    public class RiskAccountNew : Header
    {
        /// <summary>
        /// Width of the status text slot; it sizes both the FastString buffer and its IOSize
        /// attribute, so the layout size and the buffer agree.
        /// </summary>
        private const int status_len = 16;

        /// <summary>
        /// Measured over the whole type, Header part included; it goes to the base constructor and
        /// is returned by both IO methods, so it must equal the bytes the header plus every field
        /// take.
        /// </summary>
        private static int _IOSize = SizeOf(typeof(RiskAccountNew));

        /// <summary>
        /// Every new instance starts with Instructions 0 and PrDisplay 14.
        /// </summary>
        public RiskAccountNew() : base(_IOSize, MessageType.NewRiskAccount)
        {
            Instructions = 0;
            PrDisplay = 14;
        }

        #region IO Serialization properties

        /// <summary>
        /// Properties wrap private fields because the read method passes the fields themselves as
        /// out arguments to ReadMember, which a property cannot be.
        /// </summary>
        private ulong riskAccountID;
        public ulong RiskAccountID { get { return riskAccountID; } set { riskAccountID = value; } }

        /// <summary>
        /// Fixed-width text buffer: the getter turns it back into a string and the setter copies
        /// text into it, so the slot on the wire keeps a constant size.
        /// </summary>
        [IOSize(status_len)]
        FastString status = new FastString(status_len);
        public string Status { get { return status.AsString; } set { status.CopyFrom(value, true); } }

        /// <summary>
        /// Money and ratio values are doubles while the counts below are ulong; changing any
        /// field's type changes its width and shifts every later offset.
        /// </summary>
        private double unrealized;
        public double Unrealized { get { return unrealized; } set { unrealized = value; } }

        private double realized;
        public double Realized { get { return realized; } set { realized = value; } }

        private double totalPNL;
        public double TotalPNL { get { return totalPNL; } set { totalPNL = value; } }

        private double equity;
        public double Equity { get { return equity; } set { equity = value; } }

        private double equityPerc;
        public double EquityPerc { get { return equityPerc; } set { equityPerc = value; } }

        private double exposure;
        public double Exposure { get { return exposure; } set { exposure = value; } }

        private ulong openShares;
        public ulong OpenShares { get { return openShares; } set { openShares = value; } }

        private ulong executedOrders;
        public ulong ExecutedOrders { get { return executedOrders; } set { executedOrders = value; } }

        private ulong tradedShares;
        public ulong TradedShares { get { return tradedShares; } set { tradedShares = value; } }

        private double tradedValue;
        public double TradedValue { get { return tradedValue; } set { tradedValue = value; } }

        private double dayUnrealized;
        public double DayUnrealized { get { return dayUnrealized; } set { dayUnrealized = value; } }

        private double dayTotalPNL;
        public double DayTotalPNL { get { return dayTotalPNL; } set { dayTotalPNL = value; } }

        /// <summary>
        /// Trigger settings are plain ints and TriggerAutoDone a single char; this class only
        /// carries them and applies no meaning to them.
        /// </summary>
        private int triggerLiquidateOnlyPnl;
        public int TriggerLiquidateOnlyPnl { get { return triggerLiquidateOnlyPnl; } set { triggerLiquidateOnlyPnl = value; } }

        private int triggerLiquidateOnlyEquity;
        public int TriggerLiquidateOnlyEquity { get { return triggerLiquidateOnlyEquity; } set { triggerLiquidateOnlyEquity = value; } }

        private int triggerLiquidateOnlyEquityPerc;
        public int TriggerLiquidateOnlyEquityPerc { get { return triggerLiquidateOnlyEquityPerc; } set { triggerLiquidateOnlyEquityPerc = value; } }

        private int triggerAutoSellPnl;
        public int TriggerAutoSellPnl { get { return triggerAutoSellPnl; } set { triggerAutoSellPnl = value; } }

        private int triggerAutoSellEquity;
        public int TriggerAutoSellEquity { get { return triggerAutoSellEquity; } set { triggerAutoSellEquity = value; } }

        private int triggerAutoSellEquityPerc;
        public int TriggerAutoSellEquityPerc { get { return triggerAutoSellEquityPerc; } set { triggerAutoSellEquityPerc = value; } }

        private char triggerAutoDone;
        public char TriggerAutoDone { get { return triggerAutoDone; } set { triggerAutoDone = value; } }

        /// <summary>
        /// Serialized last, after the trigger fields, in both IO methods; fields appended after it
        /// leave every earlier offset unchanged.
        /// </summary>
        private double dayRealized;
        public double DayRealized { get { return dayRealized; } set { dayRealized = value; } }
        #endregion

        #region Serialize/Deserialize
        /// <summary>
        /// Fills the header through the base class, then each backing field in sequence; the return
        /// is the fixed _IOSize, not the offset reached.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            // Header bytes come first, so every field offset starts after them.
            offset += base.VirtualReadData(buffer, offset);
            offset += BaseUtils.IOReady.ReadMember(buffer, offset, out riskAccountID);
            // The status slot reads itself through FastString and advances by its own width.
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

            return _IOSize;
        }

        /// <summary>
        /// Mirrors VirtualReadData member for member; a field added to one method needs the same
        /// call at the same spot in the other, or every later value is read from the wrong offset.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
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

            return _IOSize;
        }
        #endregion

    }
    #endregion
}
