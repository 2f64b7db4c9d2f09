/*
 * Holds a second risk-account record, sent with the RiskAccount_Testing message type. It carries
 * exposure, notification and auto-sell settings plus a block of trigger fields. Like the first
 * record, it lets Header handle its own bytes, then copies each private field to or from a byte
 * buffer in one fixed order. Each step advances the offset by what it reports, and both methods
 * return the size computed once for the type. The byte order differs from the declaration order:
 * the email text is declared third but travels last. Properties convert the stored bytes and chars
 * to bool or int for callers.
 */
using BaseUtils;
using MessagePack;
using System;
using System.Runtime.InteropServices;
using RalvoLio.Models.DataClient.Types;

namespace MktDataProtocol
{
    /// <summary>
    /// Pack = 1 sequential layout and the static _IOSize tie the record length to this field list.
    /// Unlike RiskAccountDetails, the read and write methods do not follow the declaration order,
    /// so the methods, not the field list, define where each field sits in the buffer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    [MessagePackObject(true)]
    [Serializable]
    public class RiskAccountDetails1 : Header
    {
        private const int route_len = 10;
        private const int ident_len = 16;

        private int reserved;
        /// <summary>
        /// Signed here, while RiskAccountDetails stores its same-named id as ulong, so the two
        /// records do not share a representation for it.
        /// </summary>
        private long riskAccountID;

        /// <summary>
        /// Declared near the top but read and written after every other field, so these 100 bytes
        /// sit at the end of the record. The IOSize attribute and the FastString capacity must stay
        /// equal.
        /// </summary>
        [IOSizeAttribute(100)]
        private FastString email = new FastString(100);

        private double exposureCS;
        private double exposureOPT;
        /// <summary>
        /// Stored as a byte and exposed as bool through TurnRisk_Off; any nonzero byte reads as
        /// true.
        /// </summary>
        private byte turnRisk_Off;
        private double afterHours_Notification_Pnl;
        private double afterHours_Notification_Equity;
        private double afterHours_Notification_EquityPerc;
        private byte afterHours_Notification_Enabled;
        private double user_Notification_Pnl;
        private double user_Notification_Equity;
        private double user_Notification_EquityPerc;
        private byte user_Notification_Enabled;
        private double user_AutoSell_Pnl;
        private double user_AutoSell_Equity;
        private double user_AutoSell_EquityPerc;
        private byte user_AutoSell_Enabled;
        /// <summary>
        /// The trigger fields are C# chars, two UTF-16 bytes each, and several are exposed as int
        /// or bool by the properties below, so they act as small numbers rather than characters. No
        /// property in this class exposes the four LiquidateOnly triggers. VirtualReadData fills
        /// them and VirtualWriteData sends them back as they are.
        /// </summary>
        private char trigger_afterHours_LiquidateOnly_Pnl;
        private char trigger_afterHours_LiquidateOnly_Equity;
        private char trigger_afterHours_LiquidateOnly_EquityPerc;
        private char trigger_afterHours_LiquidateOnly_Done;
        private char trigger_afterHours_AutoSell_Pnl;
        private char trigger_afterHours_AutoSell_Equity;
        private char trigger_afterHours_AutoSell_EquityPerc;
        private char trigger_afterHours_AutoSell_Done;
        private char trigger_User_Notification_Pnl;
        private char trigger_User_Notification_Equity;
        private char trigger_User_Notification_EquityPerc;
        private char trigger_User_Notification_Done;
        private char trigger_User_AutoSell_Pnl;
        private char trigger_User_AutoSell_Equity;
        private char trigger_User_AutoSell_EquityPerc;
        private char trigger_User_AutoSell_Attempts;
        /// <summary>
        /// Unlike the char-based Done flags around it, this one and
        /// trigger_LeverageSchedule_Updated are real bools, so their size in the buffer depends on
        /// how IOReady handles bool.
        /// </summary>
        private bool trigger_User_AutoSell_Done;
        private long trigger_User_AutoSell_FirstEmailTime;
        private long trigger_User_AutoSell_SecondEmailTime;
        private char trigger_LeverageSchedule;
        private long trigger_LeverageSchedule_ID;
        private long trigger_LeverageSchedule_Time;
        private bool trigger_LeverageSchedule_Updated;

        /// <summary>
        /// Computed once for the type and used both as the Header length and as the return value of
        /// both buffer methods.
        /// </summary>
        private static int _IOSize = IOReady.SizeOf(typeof(RiskAccountDetails1));

        /// <summary>
        /// Only sets the record length and message type. Unlike RiskAccountDetails, it leaves
        /// Instructions and PrDisplay as Header sets them.
        /// </summary>
        public RiskAccountDetails1() : base(_IOSize, MessageType.RiskAccount_Testing)
        {
        }

        public int Reserved { get => reserved; set => reserved = value; }
        public long RiskAccountID { get => riskAccountID; set => riskAccountID = value; }

        /// <summary>
        /// Get builds a string from the 100-character buffer. Set copies into that same buffer
        /// object, which VirtualWriteData emits last.
        /// </summary>
        public string Email
        {
            get => email.AsString;
            set => email.CopyFrom(value);
        }

        public double ExposureCS { get => exposureCS; set => exposureCS = value; }
        public double ExposureOPT { get => exposureOPT; set => exposureOPT = value; }
        /// <summary>
        /// The setter writes only 1 or 0, while the getter accepts any nonzero byte. A received 5
        /// reads as true and becomes 1 if written back through this property.
        /// </summary>
        public bool TurnRisk_Off { get => Convert.ToBoolean(turnRisk_Off); set => turnRisk_Off = (byte)(value ? 1 : 0); }
        public double AfterHours_Notification_Pnl { get => afterHours_Notification_Pnl; set => afterHours_Notification_Pnl = value; }
        public double AfterHours_Notification_Equity { get => afterHours_Notification_Equity; set => afterHours_Notification_Equity = value; }
        public double AfterHours_Notification_EquityPerc { get => afterHours_Notification_EquityPerc; set => afterHours_Notification_EquityPerc = value; }
        public bool AfterHours_Notification_Enabled { get => Convert.ToBoolean(afterHours_Notification_Enabled); set => afterHours_Notification_Enabled = (byte)(value ? 1 : 0); }
        public double User_Notification_Pnl { get => user_Notification_Pnl; set => user_Notification_Pnl = value; }
        public double User_Notification_Equity { get => user_Notification_Equity; set => user_Notification_Equity = value; }
        public double User_Notification_EquityPerc { get => user_Notification_EquityPerc; set => user_Notification_EquityPerc = value; }
        public bool User_Notification_Enabled { get => Convert.ToBoolean(user_Notification_Enabled); set => user_Notification_Enabled = (byte)(value ? 1 : 0); }
        public double User_AutoSell_Pnl { get => user_AutoSell_Pnl; set => user_AutoSell_Pnl = value; }
        public double User_AutoSell_Equity { get => user_AutoSell_Equity; set => user_AutoSell_Equity = value; }
        public double User_AutoSell_EquityPerc { get => user_AutoSell_EquityPerc; set => user_AutoSell_EquityPerc = value; }
        public bool User_AutoSell_Enabled { get => Convert.ToBoolean(user_AutoSell_Enabled); set => user_AutoSell_Enabled = (byte)(value ? 1 : 0); }
        /// <summary>
        /// These are int views over char storage, and the cast keeps only the low 16 bits. For
        /// example, 70000 is stored as 4464, and -1 is stored as 65535, which then reads back as
        /// 65535.
        /// </summary>
        public int Trigger_afterHours_AutoSell_Pnl { get => trigger_afterHours_AutoSell_Pnl; set => trigger_afterHours_AutoSell_Pnl = (char)value; }
        public int Trigger_afterHours_AutoSell_Equity { get => trigger_afterHours_AutoSell_Equity; set => trigger_afterHours_AutoSell_Equity = (char)value; }
        public int Trigger_afterHours_AutoSell_EquityPerc { get => trigger_afterHours_AutoSell_EquityPerc; set => trigger_afterHours_AutoSell_EquityPerc = (char)value; }
        /// <summary>
        /// Stored as a char but exposed as bool: any value above zero reads as true, and setting it
        /// stores char 1 or 0.
        /// </summary>
        public bool Trigger_afterHours_AutoSell_Done { get => trigger_afterHours_AutoSell_Done > 0; set => trigger_afterHours_AutoSell_Done = (char)(value ? 1 : 0); }
        /// <summary>
        /// These notification triggers are exposed as raw chars with no conversion, unlike the int
        /// views used for the auto-sell triggers.
        /// </summary>
        public char Trigger_User_Notification_Pnl { get => trigger_User_Notification_Pnl; set => trigger_User_Notification_Pnl = value; }
        public char Trigger_User_Notification_Equity { get => trigger_User_Notification_Equity; set => trigger_User_Notification_Equity = value; }
        public char Trigger_User_Notification_EquityPerc { get => trigger_User_Notification_EquityPerc; set => trigger_User_Notification_EquityPerc = value; }
        public char Trigger_User_Notification_Done { get => trigger_User_Notification_Done; set => trigger_User_Notification_Done = value; }
        public int Trigger_User_AutoSell_Pnl { get => trigger_User_AutoSell_Pnl; set => trigger_User_AutoSell_Pnl = (char)value; }
        public int Trigger_User_AutoSell_Equity { get => trigger_User_AutoSell_Equity; set => trigger_User_AutoSell_Equity = (char)value; }
        public int Trigger_User_AutoSell_EquityPerc { get => trigger_User_AutoSell_EquityPerc; set => trigger_User_AutoSell_EquityPerc = (char)value; }
        /// <summary>
        /// The attempt count is limited to the char range 0 to 65535; a larger int written here
        /// wraps modulo 65536.
        /// </summary>
        public int Trigger_User_AutoSell_Attempts { get => trigger_User_AutoSell_Attempts; set => trigger_User_AutoSell_Attempts = (char)value; }
        public bool Trigger_User_AutoSell_Done { get => trigger_User_AutoSell_Done; set => trigger_User_AutoSell_Done = value; }
        public long Trigger_User_AutoSell_FirstEmailTime { get => trigger_User_AutoSell_FirstEmailTime; set => trigger_User_AutoSell_FirstEmailTime = value; }
        public long Trigger_User_AutoSell_SecondEmailTime { get => trigger_User_AutoSell_SecondEmailTime; set => trigger_User_AutoSell_SecondEmailTime = value; }
        public char Trigger_LeverageSchedule { get => trigger_LeverageSchedule; set => trigger_LeverageSchedule = value; }
        public long Trigger_LeverageSchedule_ID { get => trigger_LeverageSchedule_ID; set => trigger_LeverageSchedule_ID = value; }
        public long Trigger_LeverageSchedule_Time { get => trigger_LeverageSchedule_Time; set => trigger_LeverageSchedule_Time = value; }
        public bool Trigger_LeverageSchedule_Updated { get => trigger_LeverageSchedule_Updated; set => trigger_LeverageSchedule_Updated = value; }

        /// <summary>
        /// Reads Header first, then every numeric and trigger field in declaration order, and the
        /// email text last. Each call returns the bytes it consumed, which advances the offset for
        /// the next one. The buffer must hold the whole record from offset onward.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);

            // Reserved and the id lead the body, exactly as VirtualWriteData emits them.
            offset += IOReady.ReadMember(buffer, offset, out reserved);
            offset += IOReady.ReadMember(buffer, offset, out riskAccountID);

            offset += IOReady.ReadMember(buffer, offset, out exposureCS);
            offset += IOReady.ReadMember(buffer, offset, out exposureOPT);
            offset += IOReady.ReadMember(buffer, offset, out turnRisk_Off);
            offset += IOReady.ReadMember(buffer, offset, out afterHours_Notification_Pnl);
            offset += IOReady.ReadMember(buffer, offset, out afterHours_Notification_Equity);
            offset += IOReady.ReadMember(buffer, offset, out afterHours_Notification_EquityPerc);
            offset += IOReady.ReadMember(buffer, offset, out afterHours_Notification_Enabled);
            offset += IOReady.ReadMember(buffer, offset, out user_Notification_Pnl);
            offset += IOReady.ReadMember(buffer, offset, out user_Notification_Equity);
            offset += IOReady.ReadMember(buffer, offset, out user_Notification_EquityPerc);
            offset += IOReady.ReadMember(buffer, offset, out user_Notification_Enabled);
            offset += IOReady.ReadMember(buffer, offset, out user_AutoSell_Pnl);
            offset += IOReady.ReadMember(buffer, offset, out user_AutoSell_Equity);
            offset += IOReady.ReadMember(buffer, offset, out user_AutoSell_EquityPerc);
            offset += IOReady.ReadMember(buffer, offset, out user_AutoSell_Enabled);
            // The LiquidateOnly triggers are read here even though no property exposes them. Their
            // place in the stream must be kept so the fields after them line up.
            offset += IOReady.ReadMember(buffer, offset, out trigger_afterHours_LiquidateOnly_Pnl);
            offset += IOReady.ReadMember(buffer, offset, out trigger_afterHours_LiquidateOnly_Equity);
            offset += IOReady.ReadMember(buffer, offset, out trigger_afterHours_LiquidateOnly_EquityPerc);
            offset += IOReady.ReadMember(buffer, offset, out trigger_afterHours_LiquidateOnly_Done);
            offset += IOReady.ReadMember(buffer, offset, out trigger_afterHours_AutoSell_Pnl);
            offset += IOReady.ReadMember(buffer, offset, out trigger_afterHours_AutoSell_Equity);
            offset += IOReady.ReadMember(buffer, offset, out trigger_afterHours_AutoSell_EquityPerc);
            offset += IOReady.ReadMember(buffer, offset, out trigger_afterHours_AutoSell_Done);
            offset += IOReady.ReadMember(buffer, offset, out trigger_User_Notification_Pnl);
            offset += IOReady.ReadMember(buffer, offset, out trigger_User_Notification_Equity);
            offset += IOReady.ReadMember(buffer, offset, out trigger_User_Notification_EquityPerc);
            offset += IOReady.ReadMember(buffer, offset, out trigger_User_Notification_Done);
            offset += IOReady.ReadMember(buffer, offset, out trigger_User_AutoSell_Pnl);
            offset += IOReady.ReadMember(buffer, offset, out trigger_User_AutoSell_Equity);
            offset += IOReady.ReadMember(buffer, offset, out trigger_User_AutoSell_EquityPerc);
            offset += IOReady.ReadMember(buffer, offset, out trigger_User_AutoSell_Attempts);
            offset += IOReady.ReadMember(buffer, offset, out trigger_User_AutoSell_Done);
            offset += IOReady.ReadMember(buffer, offset, out trigger_User_AutoSell_FirstEmailTime);
            offset += IOReady.ReadMember(buffer, offset, out trigger_User_AutoSell_SecondEmailTime);
            offset += IOReady.ReadMember(buffer, offset, out trigger_LeverageSchedule);
            offset += IOReady.ReadMember(buffer, offset, out trigger_LeverageSchedule_ID);
            offset += IOReady.ReadMember(buffer, offset, out trigger_LeverageSchedule_Time);
            offset += IOReady.ReadMember(buffer, offset, out trigger_LeverageSchedule_Updated);

            // Email is read last, after trigger_LeverageSchedule_Updated, matching the position
            // VirtualWriteData gives it rather than its declared position.
            offset += email.VirtualReadData(buffer, offset);

            // Returns the fixed record size, not the distance the local offset moved.
            return _IOSize;
        }

        /// <summary>
        /// Writes the same sequence VirtualReadData reads. Moving email to its declared position in
        /// only one method would shift the text and every field that comes after the move.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);

            offset += IOReady.WriteMember(buffer, offset, reserved);
            offset += IOReady.WriteMember(buffer, offset, riskAccountID);

            offset += IOReady.WriteMember(buffer, offset, exposureCS);
            offset += IOReady.WriteMember(buffer, offset, exposureOPT);
            offset += IOReady.WriteMember(buffer, offset, turnRisk_Off);
            offset += IOReady.WriteMember(buffer, offset, afterHours_Notification_Pnl);
            offset += IOReady.WriteMember(buffer, offset, afterHours_Notification_Equity);
            offset += IOReady.WriteMember(buffer, offset, afterHours_Notification_EquityPerc);
            offset += IOReady.WriteMember(buffer, offset, afterHours_Notification_Enabled);
            offset += IOReady.WriteMember(buffer, offset, user_Notification_Pnl);
            offset += IOReady.WriteMember(buffer, offset, user_Notification_Equity);
            offset += IOReady.WriteMember(buffer, offset, user_Notification_EquityPerc);
            offset += IOReady.WriteMember(buffer, offset, user_Notification_Enabled);
            offset += IOReady.WriteMember(buffer, offset, user_AutoSell_Pnl);
            offset += IOReady.WriteMember(buffer, offset, user_AutoSell_Equity);
            offset += IOReady.WriteMember(buffer, offset, user_AutoSell_EquityPerc);
            offset += IOReady.WriteMember(buffer, offset, user_AutoSell_Enabled);
            offset += IOReady.WriteMember(buffer, offset, trigger_afterHours_LiquidateOnly_Pnl);
            offset += IOReady.WriteMember(buffer, offset, trigger_afterHours_LiquidateOnly_Equity);
            offset += IOReady.WriteMember(buffer, offset, trigger_afterHours_LiquidateOnly_EquityPerc);
            offset += IOReady.WriteMember(buffer, offset, trigger_afterHours_LiquidateOnly_Done);
            offset += IOReady.WriteMember(buffer, offset, trigger_afterHours_AutoSell_Pnl);
            offset += IOReady.WriteMember(buffer, offset, trigger_afterHours_AutoSell_Equity);
            offset += IOReady.WriteMember(buffer, offset, trigger_afterHours_AutoSell_EquityPerc);
            offset += IOReady.WriteMember(buffer, offset, trigger_afterHours_AutoSell_Done);
            offset += IOReady.WriteMember(buffer, offset, trigger_User_Notification_Pnl);
            offset += IOReady.WriteMember(buffer, offset, trigger_User_Notification_Equity);
            offset += IOReady.WriteMember(buffer, offset, trigger_User_Notification_EquityPerc);
            offset += IOReady.WriteMember(buffer, offset, trigger_User_Notification_Done);
            offset += IOReady.WriteMember(buffer, offset, trigger_User_AutoSell_Pnl);
            offset += IOReady.WriteMember(buffer, offset, trigger_User_AutoSell_Equity);
            offset += IOReady.WriteMember(buffer, offset, trigger_User_AutoSell_EquityPerc);
            offset += IOReady.WriteMember(buffer, offset, trigger_User_AutoSell_Attempts);
            // This field is a bool, so the call goes through IOReady's bool handling, while the
            // neighbouring Done flags go through its char handling.
            offset += IOReady.WriteMember(buffer, offset, trigger_User_AutoSell_Done);
            offset += IOReady.WriteMember(buffer, offset, trigger_User_AutoSell_FirstEmailTime);
            offset += IOReady.WriteMember(buffer, offset, trigger_User_AutoSell_SecondEmailTime);
            offset += IOReady.WriteMember(buffer, offset, trigger_LeverageSchedule);
            offset += IOReady.WriteMember(buffer, offset, trigger_LeverageSchedule_ID);
            offset += IOReady.WriteMember(buffer, offset, trigger_LeverageSchedule_Time);
            offset += IOReady.WriteMember(buffer, offset, trigger_LeverageSchedule_Updated);

            // Email goes out last, so a reader must consume every trigger field before reaching
            // the text.
            offset += email.VirtualWriteData(buffer, offset);

            // Returns the same fixed size as the read side, so both ends agree on where the next
            // record begins.
            return _IOSize;
        }
    }
}
