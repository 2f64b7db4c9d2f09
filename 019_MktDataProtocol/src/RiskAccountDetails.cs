/*
 * Holds one risk-account record as a fixed-size message that can be copied to and from a byte
 * buffer. The constructor gives Header the record size, computed once for the type, and the
 * RiskAccount message type. The properties give typed access to private fields: numbers pass
 * straight through, flags are kept as single bytes, and text lives in fixed-capacity FastString
 * buffers. VirtualWriteData and VirtualReadData first let Header handle its own bytes, then walk
 * the fields in one shared order, each step advancing the offset by what it consumed. Both return
 * the precomputed size, so the two sequences must stay identical for a record to round-trip.
 */
using BaseUtils;
using MessagePack;
using System;
using System.Runtime.InteropServices;
using RalvoLio.Models.DataClient.Extensions;
using RalvoLio.Models.DataClient.Types;

namespace MktDataProtocol
{
    /// <summary>
    /// Sequential layout with Pack = 1 keeps fields in declaration order with no alignment padding,
    /// and _IOSize is derived from this type. The field list, the read order and the write order
    /// therefore all describe the same record and must be changed together.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    [MessagePackObject(true)]
    [Serializable]
    public class RiskAccountDetails : Header
    {
        /// <summary>
        /// Capacity of the two route text fields. The same number appears in their IOSize attribute
        /// and their FastString constructor, and the two must agree.
        /// </summary>
        private const int route_len = 10;
        /// <summary>
        /// Capacity shared by the identity and user-name text fields, used the same way as
        /// route_len.
        /// </summary>
        private const int ident_len = 16;

        /// <summary>
        /// Travels straight after the header as a plain int; this class only stores and copies it.
        /// </summary>
        private int reserved;
        private ulong riskAccountID;

        /// <summary>
        /// Each text field pairs an IOSize attribute with a FastString built at the same capacity.
        /// The buffer object is created once here, and the property setters copy into it rather
        /// than replacing it.
        /// </summary>
        [IOSizeAttribute(ident_len)]
        private FastString server = new FastString(ident_len);

        [IOSizeAttribute(ident_len)]
        private FastString account = new FastString(ident_len);

        [IOSizeAttribute(ident_len)]
        private FastString trader = new FastString(ident_len);

        [IOSizeAttribute(ident_len)]
        private FastString branch = new FastString(ident_len);

        [IOSizeAttribute(ident_len)]
        private FastString firm = new FastString(ident_len);

        [IOSizeAttribute(route_len)]
        private FastString routeCS = new FastString(route_len);

        [IOSizeAttribute(route_len)]
        private FastString routeOPT = new FastString(route_len);

        private double autoSellPnl;
        private double autoSellEquity;
        private double autoSellEquityPerc;
        /// <summary>
        /// Flags are stored as one byte each instead of bool, and the matching properties translate
        /// them to and from bool.
        /// </summary>
        private byte autoSellEnabled;
        private double liquidateOnlyPnl;
        private double liquidateOnlyEquity;
        private double liquidateOnlyEquityPerc;
        private byte liquidateOnlyEnabled;
        private double bpMargin;
        private double bpMarginOpen;
        private uint bpMultiplier;
        private double sodEquity;
        private double bpOverNight;
        private double bpCash;
        private double accumulatedCash;

        [IOSizeAttribute(ident_len)]
        private FastString userFirstN = new FastString(ident_len);

        [IOSizeAttribute(ident_len)]
        private FastString userLastN = new FastString(ident_len);

        private double overnightSellPerc;
        private byte overnightSellEnabled;

        /// <summary>
        /// Computed once when the type is first used, before any constructor runs. It is then
        /// shared as the record length by the constructor and by both buffer methods.
        /// </summary>
        private static int _IOSize = IOReady.SizeOf(typeof(RiskAccountDetails));

        /// <summary>
        /// Passing _IOSize and MessageType.RiskAccount to Header ties each instance to this record
        /// length and type.
        /// </summary>
        public RiskAccountDetails() : base(_IOSize, MessageType.RiskAccount)
        {
            Instructions = (int)RiskAccountDetailsInstructions.None;
            PrDisplay = 14;
        }

        public int Reserved { get => reserved; set => reserved = value; }
        public ulong RiskAccountID { get => riskAccountID; set => riskAccountID = value; }

        /// <summary>
        /// Reading builds a string from the fixed buffer on each access. Writing copies into the
        /// existing FastString, so the object that VirtualReadData and VirtualWriteData use stays
        /// the same.
        /// </summary>
        public string Server
        {
            get => server.AsString;
            set => server.CopyFrom(value);
        }

        public string Account
        {
            get => account.AsString;
            set => account.CopyFrom(value);
        }

        public string Trader
        {
            get => trader.AsString;
            set => trader.CopyFrom(value);
        }

        public string Branch
        {
            get => branch.AsString;
            set => branch.CopyFrom(value);
        }

        public string Firm
        {
            get => firm.AsString;
            set => firm.CopyFrom(value);
        }

        public string RouteCS
        {
            get => routeCS.AsString;
            set => routeCS.CopyFrom(value);
        }

        public string RouteOPT
        {
            get => routeOPT.AsString;
            set => routeOPT.CopyFrom(value);
        }

        public double AutoSellPnl { get => autoSellPnl; set => autoSellPnl = value; }
        public double AutoSellEquity { get => autoSellEquity; set => autoSellEquity = value; }
        public double AutoSellEquityPerc { get => autoSellEquityPerc; set => autoSellEquityPerc = value; }
        /// <summary>
        /// Convert.ToBoolean treats any nonzero byte as true, so a received value of 2 reads as
        /// true. The setter only ever stores 1 or 0.
        /// </summary>
        public bool AutoSellEnabled { get => Convert.ToBoolean(autoSellEnabled); set => autoSellEnabled = (byte)(value ? 1 : 0); }
        public double LiquidateOnlyPnl { get => liquidateOnlyPnl; set => liquidateOnlyPnl = value; }
        public double LiquidateOnlyEquity { get => liquidateOnlyEquity; set => liquidateOnlyEquity = value; }
        public double LiquidateOnlyEquityPerc { get => liquidateOnlyEquityPerc; set => liquidateOnlyEquityPerc = value; }
        public bool LiquidateOnlyEnabled { get => Convert.ToBoolean(liquidateOnlyEnabled); set => liquidateOnlyEnabled = (byte)(value ? 1 : 0); }
        public double BpMargin { get => bpMargin; set => bpMargin = value; }
        public double BpMarginOpen { get => bpMarginOpen; set => bpMarginOpen = value; }
        public uint BpMultiplier { get => bpMultiplier; set => bpMultiplier = value; }
        public double SODEquity { get => sodEquity; set => sodEquity = value; }
        public double BpOverNight { get => bpOverNight; set => bpOverNight = value; }
        public double BpCash { get => bpCash; set => bpCash = value; }
        public double AccumulatedCash { get => accumulatedCash; set => accumulatedCash = value; }

        public string UserFirstN
        {
            get => userFirstN.AsString;
            set => userFirstN.CopyFrom(value);
        }

        public string UserLastN
        {
            get => userLastN.AsString;
            set => userLastN.CopyFrom(value);
        }

        public double OvernightSellPerc { get => overnightSellPerc; set => overnightSellPerc = value; }
        public bool OvernightSellEnabled { get => Convert.ToBoolean(overnightSellEnabled); set => overnightSellEnabled = (byte)(value ? 1 : 0); }

        /// <summary>
        /// Fills this object from buffer starting at offset. Header reads its part first, then each
        /// field is read in the same order VirtualWriteData writes it. Each call returns how many
        /// bytes it consumed, so the next field starts right after. The buffer must hold the whole
        /// record from offset onward.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            // Header bytes come first, so the local offset must move past them before the first
            // field here is read.
            offset += base.VirtualReadData(buffer, offset);

            offset += IOReady.ReadMember(buffer, offset, out reserved);
            offset += IOReady.ReadMember(buffer, offset, out riskAccountID);
            // Text fields are read through their own FastString, and the offset advances by the
            // size that string reports.
            offset += server.VirtualReadData(buffer, offset);
            offset += account.VirtualReadData(buffer, offset);
            offset += trader.VirtualReadData(buffer, offset);
            offset += branch.VirtualReadData(buffer, offset);
            offset += firm.VirtualReadData(buffer, offset);
            offset += routeCS.VirtualReadData(buffer, offset);
            offset += routeOPT.VirtualReadData(buffer, offset);

            offset += IOReady.ReadMember(buffer, offset, out autoSellPnl);
            offset += IOReady.ReadMember(buffer, offset, out autoSellEquity);
            offset += IOReady.ReadMember(buffer, offset, out autoSellEquityPerc);
            // A single flag byte sits between the doubles; skipping or reordering it would shift
            // every later field.
            offset += IOReady.ReadMember(buffer, offset, out autoSellEnabled);
            offset += IOReady.ReadMember(buffer, offset, out liquidateOnlyPnl);
            offset += IOReady.ReadMember(buffer, offset, out liquidateOnlyEquity);
            offset += IOReady.ReadMember(buffer, offset, out liquidateOnlyEquityPerc);
            offset += IOReady.ReadMember(buffer, offset, out liquidateOnlyEnabled);
            offset += IOReady.ReadMember(buffer, offset, out bpMargin);
            offset += IOReady.ReadMember(buffer, offset, out bpMarginOpen);
            offset += IOReady.ReadMember(buffer, offset, out bpMultiplier);
            offset += IOReady.ReadMember(buffer, offset, out sodEquity);
            offset += IOReady.ReadMember(buffer, offset, out bpOverNight);
            offset += IOReady.ReadMember(buffer, offset, out bpCash);
            offset += IOReady.ReadMember(buffer, offset, out accumulatedCash);
            offset += userFirstN.VirtualReadData(buffer, offset);
            offset += userLastN.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out overnightSellPerc);
            offset += IOReady.ReadMember(buffer, offset, out overnightSellEnabled);

            // Returns the fixed record size rather than the distance the local offset moved, so
            // callers step over the whole record by this value.
            return _IOSize;
        }

        /// <summary>
        /// Serializes to buffer at offset in exactly the order VirtualReadData reads. A field added
        /// to one method needs the same slot in the other, or a written record will be read back
        /// shifted.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);

            offset += IOReady.WriteMember(buffer, offset, reserved);
            offset += IOReady.WriteMember(buffer, offset, riskAccountID);
            offset += server.VirtualWriteData(buffer, offset);
            offset += account.VirtualWriteData(buffer, offset);
            offset += trader.VirtualWriteData(buffer, offset);
            offset += branch.VirtualWriteData(buffer, offset);
            offset += firm.VirtualWriteData(buffer, offset);
            offset += routeCS.VirtualWriteData(buffer, offset);
            offset += routeOPT.VirtualWriteData(buffer, offset);

            offset += IOReady.WriteMember(buffer, offset, autoSellPnl);
            offset += IOReady.WriteMember(buffer, offset, autoSellEquity);
            offset += IOReady.WriteMember(buffer, offset, autoSellEquityPerc);
            offset += IOReady.WriteMember(buffer, offset, autoSellEnabled);
            offset += IOReady.WriteMember(buffer, offset, liquidateOnlyPnl);
            offset += IOReady.WriteMember(buffer, offset, liquidateOnlyEquity);
            offset += IOReady.WriteMember(buffer, offset, liquidateOnlyEquityPerc);
            offset += IOReady.WriteMember(buffer, offset, liquidateOnlyEnabled);
            offset += IOReady.WriteMember(buffer, offset, bpMargin);
            offset += IOReady.WriteMember(buffer, offset, bpMarginOpen);
            offset += IOReady.WriteMember(buffer, offset, bpMultiplier);
            offset += IOReady.WriteMember(buffer, offset, sodEquity);
            offset += IOReady.WriteMember(buffer, offset, bpOverNight);
            offset += IOReady.WriteMember(buffer, offset, bpCash);
            offset += IOReady.WriteMember(buffer, offset, accumulatedCash);
            offset += userFirstN.VirtualWriteData(buffer, offset);
            offset += userLastN.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, overnightSellPerc);
            offset += IOReady.WriteMember(buffer, offset, overnightSellEnabled);

            // Same fixed size as the read side, so writer and reader agree on where the next
            // record begins.
            return _IOSize;
        }
    }
}
