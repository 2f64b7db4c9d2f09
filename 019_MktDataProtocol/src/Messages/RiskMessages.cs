/*
 * Defines the fixed-size frames the risk and order-management side exchanges: settings, entities,
 * old-layout positions, branches, object moves, group accounts, traders, and actions on positions,
 * orders and whole accounts. Each class derives from Header, computes its size once with
 * IOReady.SizeOf and passes that size and its MessageType to the Header constructor.
 * VirtualWriteData lays down the header and then every field in declaration order into a caller's
 * buffer, and VirtualReadData reads them back in exactly that order. Both return the type's fixed
 * size, so a caller steps through a buffer frame by frame. Text travels in fixed-width FastString
 * buffers, each exposed through a string property.
 */
using System;
using BaseUtils;
using RalvoLio.Models.DataClient.Interfaces;
using MessageType = RalvoLio.Models.DataClient.Types.MessageType;

namespace MktDataProtocol
{
    /// <summary>
    /// One risk setting (by id) of an account or branch and its value.
    /// </summary>
    public class RiskSetting : Header
    {
        /// <summary>
        /// Computed once per type, when the type is first used. The constructor and both
        /// Virtual*Data methods read it, so these three places must agree for a frame to
        /// round-trip.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(RiskSetting));

        /// <summary>
        /// The Header is built with the fixed size and type tag before SettingId is set. The
        /// parameterless constructor passes 0 here.
        /// </summary>
        public RiskSetting(int settingId)
            : base(_IOSize, MessageType.MSG_OMS_COB_STRUCTURE_V2)
        {
            SettingId = settingId;
        }

        public RiskSetting()
            : this(0)
        {
        }

        /// <summary>
        /// Field order matters: SettingId, account and Value are read and written in this sequence.
        /// Moving or inserting a member without changing both methods shifts every byte after it.
        /// </summary>
        public int SettingId;
        /// <summary>
        /// The width given to IOSize and the width given to the FastString constructor are both 16.
        /// They should stay equal.
        /// </summary>
        [IOSize(16)] public FastString account = new FastString(16);
        public double Value;

        /// <summary>
        /// The getter reads the buffer as a string. The setter copies into that same buffer with
        /// CopyFrom, so the account field object is reused and never replaced.
        /// </summary>
        public string Account { get => account.AsString; set => account.CopyFrom(value, true); }

        /// <summary>
        /// Reads the header first, then each member at the running offset. Each call returns the
        /// bytes it consumed, and that count moves offset on to the next member.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out SettingId);
            offset += account.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out Value);
            // Returns the fixed _IOSize, not the distance offset moved. A caller therefore
            // advances by the whole frame, whatever the individual member calls reported.
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            // Writes in exactly the read order: header, SettingId, account, Value. Any change to
            // one method must be made to the other.
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, SettingId);
            offset += account.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, Value);
            return _IOSize;
        }
    }

    /// <summary>
    /// A record the risk server reads as a whole: its entity id and kind, for the risk parser.
    /// </summary>
    public class RiskEntity : Header
    {
        /// <summary>
        /// Sized for EntityId, Kind and account plus the header, in the order the methods below use
        /// them.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(RiskEntity));

        public RiskEntity()
            : base(_IOSize, MessageType.MSG_OMS_ORDER_V2)
        {
        }

        /// <summary>
        /// EntityId is a long, while Kind is a single byte, so Kind can carry only the values 0 to
        /// 255.
        /// </summary>
        public long EntityId;
        public byte Kind;
        [IOSize(16)] public FastString account = new FastString(16);

        public string Account { get => account.AsString; set => account.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            // EntityId comes first after the header, then Kind, then the 16-wide account. Writing
            // mirrors this order.
            offset += IOReady.ReadMember(buffer, offset, out EntityId);
            offset += IOReady.ReadMember(buffer, offset, out Kind);
            offset += account.VirtualReadData(buffer, offset);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, EntityId);
            offset += IOReady.WriteMember(buffer, offset, Kind);
            offset += account.VirtualWriteData(buffer, offset);
            // As elsewhere, the fixed size is returned rather than the advance of offset.
            return _IOSize;
        }
    }

    /// <summary>
    /// A route position in the older risk layout: account, symbol, shares and average price.
    /// </summary>
    public class RiskPositionOld : Header
    {
        /// <summary>
        /// Fixed size for the old position layout. Both read and write return it.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(RiskPositionOld));

        public RiskPositionOld()
            : base(_IOSize, MessageType.ROUTE_POS_UPDATE)
        {
        }

        /// <summary>
        /// In this layout the two strings come first, 16 and 32 wide, ahead of the numbers.
        /// </summary>
        [IOSize(16)] public FastString account = new FastString(16);
        [IOSize(32)] public FastString symbol = new FastString(32);
        public int Shares;
        /// <summary>
        /// PriceAvg is a double, sent as given; nothing here rounds it or derives it from Shares.
        /// </summary>
        public double PriceAvg;

        public string Account { get => account.AsString; set => account.CopyFrom(value, true); }
        public string Symbol { get => symbol.AsString; set => symbol.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            // Order on the wire: header, account, symbol, Shares, PriceAvg.
            offset += base.VirtualReadData(buffer, offset);
            offset += account.VirtualReadData(buffer, offset);
            offset += symbol.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out Shares);
            offset += IOReady.ReadMember(buffer, offset, out PriceAvg);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += account.VirtualWriteData(buffer, offset);
            offset += symbol.VirtualWriteData(buffer, offset);
            // Shares and PriceAvg go last, after both fixed-width strings, matching the read side.
            offset += IOReady.WriteMember(buffer, offset, Shares);
            offset += IOReady.WriteMember(buffer, offset, PriceAvg);
            return _IOSize;
        }
    }

    /// <summary>
    /// A branch of the order management system: its id, name and firm.
    /// </summary>
    public class OMSBranch : Header, IOMSBranch
    {
        /// <summary>
        /// One fixed size covers both ids and both 32-wide names, besides the header.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(OMSBranch));

        public OMSBranch()
            : base(_IOSize, MessageType.OMS_BRANCH)
        {
        }

        /// <summary>
        /// Ids and names interleave: BranchId, branchName, FirmId, firmName. The read and write
        /// methods keep this sequence.
        /// </summary>
        public long BranchId;
        [IOSize(32)] public FastString branchName = new FastString(32);
        public long FirmId;
        [IOSize(32)] public FastString firmName = new FastString(32);

        /// <summary>
        /// BranchName and FirmName share their FastString buffers with the fields, so setting a
        /// property changes what VirtualWriteData sends.
        /// </summary>
        public string BranchName { get => branchName.AsString; set => branchName.CopyFrom(value, true); }
        public string FirmName { get => firmName.AsString; set => firmName.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            // Each long id is read straight after its preceding member, so the names sit between
            // the ids in the byte stream.
            offset += IOReady.ReadMember(buffer, offset, out BranchId);
            offset += branchName.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out FirmId);
            offset += firmName.VirtualReadData(buffer, offset);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, BranchId);
            offset += branchName.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, FirmId);
            offset += firmName.VirtualWriteData(buffer, offset);
            return _IOSize;
        }
    }

    /// <summary>
    /// Moves an account or trader (object id and kind) from one branch to another.
    /// </summary>
    public class RiskObjectMover : Header
    {
        /// <summary>
        /// Fixed size for four numeric members plus the header. No strings are involved.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(RiskObjectMover));

        public RiskObjectMover()
            : base(_IOSize, MessageType.OMS_OBJECT_MOVER)
        {
        }

        public long ObjectId;
        /// <summary>
        /// ObjectType is one byte. It is carried as a raw value, with no enum mapping in this
        /// class.
        /// </summary>
        public byte ObjectType;
        public long FromBranchId;
        public long ToBranchId;

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            // Read order: ObjectId, ObjectType, FromBranchId, ToBranchId. Swapping the two branch
            // ids here or in the write would invert a move.
            offset += IOReady.ReadMember(buffer, offset, out ObjectId);
            offset += IOReady.ReadMember(buffer, offset, out ObjectType);
            offset += IOReady.ReadMember(buffer, offset, out FromBranchId);
            offset += IOReady.ReadMember(buffer, offset, out ToBranchId);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, ObjectId);
            offset += IOReady.WriteMember(buffer, offset, ObjectType);
            offset += IOReady.WriteMember(buffer, offset, FromBranchId);
            offset += IOReady.WriteMember(buffer, offset, ToBranchId);
            return _IOSize;
        }
    }

    /// <summary>
    /// One account of a risk group's account list.
    /// </summary>
    public class RiskManageListAccount : Header
    {
        /// <summary>
        /// Fixed size for GroupId and two strings, 16 and 32 wide.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(RiskManageListAccount));

        public RiskManageListAccount()
            : base(_IOSize, MessageType.OMS_GROUP_USER_LIST)
        {
        }

        /// <summary>
        /// GroupId leads, ahead of account and userName, in both directions.
        /// </summary>
        public long GroupId;
        [IOSize(16)] public FastString account = new FastString(16);
        [IOSize(32)] public FastString userName = new FastString(32);

        public string Account { get => account.AsString; set => account.CopyFrom(value, true); }
        public string UserName { get => userName.AsString; set => userName.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            // GroupId comes first, then the account buffer, then the user name buffer.
            offset += IOReady.ReadMember(buffer, offset, out GroupId);
            offset += account.VirtualReadData(buffer, offset);
            offset += userName.VirtualReadData(buffer, offset);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, GroupId);
            offset += account.VirtualWriteData(buffer, offset);
            offset += userName.VirtualWriteData(buffer, offset);
            return _IOSize;
        }
    }

    /// <summary>
    /// One account of a risk group with its trader and suspension flag.
    /// </summary>
    public class RiskManageAccount2 : Header
    {
        /// <summary>
        /// Sized for the longer group-account layout. This differs from RiskManageListAccount, so
        /// the two frames cannot be read as each other.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(RiskManageAccount2));

        public RiskManageAccount2()
            : base(_IOSize, MessageType.OMS_GROUP_USER_LIST2)
        {
        }

        /// <summary>
        /// Six members in this order: GroupId, AccountId, account, TraderId, userName,
        /// TradingSuspended. Both methods follow it.
        /// </summary>
        public long GroupId;
        public long AccountId;
        [IOSize(16)] public FastString account = new FastString(16);
        public long TraderId;
        [IOSize(32)] public FastString userName = new FastString(32);
        /// <summary>
        /// TradingSuspended is a raw byte. No property here turns it into a bool.
        /// </summary>
        public byte TradingSuspended;

        public string Account { get => account.AsString; set => account.CopyFrom(value, true); }
        public string UserName { get => userName.AsString; set => userName.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out GroupId);
            offset += IOReady.ReadMember(buffer, offset, out AccountId);
            offset += account.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out TraderId);
            offset += userName.VirtualReadData(buffer, offset);
            // TradingSuspended is the last member, read after the 32-wide userName.
            offset += IOReady.ReadMember(buffer, offset, out TradingSuspended);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, GroupId);
            offset += IOReady.WriteMember(buffer, offset, AccountId);
            offset += account.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, TraderId);
            offset += userName.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, TradingSuspended);
            return _IOSize;
        }
    }

    /// <summary>
    /// One trader of a branch for risk management.
    /// </summary>
    public class RiskManageTrader : Header
    {
        /// <summary>
        /// Fixed size for one trader entry.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(RiskManageTrader));

        public RiskManageTrader()
            : base(_IOSize, MessageType.OMS_TRADER_LIST)
        {
        }

        /// <summary>
        /// TraderId, userName, BranchId, TradingSuspended: the order both methods use.
        /// </summary>
        public long TraderId;
        [IOSize(32)] public FastString userName = new FastString(32);
        public long BranchId;
        /// <summary>
        /// Kept as a raw byte, as in RiskManageAccount2.
        /// </summary>
        public byte TradingSuspended;

        public string UserName { get => userName.AsString; set => userName.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out TraderId);
            offset += userName.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out BranchId);
            offset += IOReady.ReadMember(buffer, offset, out TradingSuspended);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, TraderId);
            offset += userName.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, BranchId);
            offset += IOReady.WriteMember(buffer, offset, TradingSuspended);
            return _IOSize;
        }
    }

    /// <summary>
    /// A risk action on a position (close all or part) of an account.
    /// </summary>
    public class RiskPositionAction : Header
    {
        /// <summary>
        /// Fixed size for account, symbol, action code and percent.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(RiskPositionAction));

        public RiskPositionAction()
            : base(_IOSize, MessageType.OMS_POSITION_ACTION)
        {
        }

        [IOSize(16)] public FastString account = new FastString(16);
        [IOSize(32)] public FastString symbol = new FastString(32);
        /// <summary>
        /// Action is a raw byte code and Percent a double. Neither is range-checked here, so any
        /// value is sent as set.
        /// </summary>
        public byte Action;
        public double Percent;

        public string Account { get => account.AsString; set => account.CopyFrom(value, true); }
        public string Symbol { get => symbol.AsString; set => symbol.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += account.VirtualReadData(buffer, offset);
            offset += symbol.VirtualReadData(buffer, offset);
            // Action and Percent follow the two strings, in the same order as the write.
            offset += IOReady.ReadMember(buffer, offset, out Action);
            offset += IOReady.ReadMember(buffer, offset, out Percent);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += account.VirtualWriteData(buffer, offset);
            offset += symbol.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, Action);
            offset += IOReady.WriteMember(buffer, offset, Percent);
            return _IOSize;
        }
    }

    /// <summary>
    /// A risk action on an order (cancel) of an account.
    /// </summary>
    public class RiskOrderAction : Header
    {
        /// <summary>
        /// Fixed size for account, user order id and action code.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(RiskOrderAction));

        public RiskOrderAction()
            : base(_IOSize, MessageType.OMS_ORDER_ACTION)
        {
        }

        [IOSize(16)] public FastString account = new FastString(16);
        /// <summary>
        /// The user order id has 16 characters of room, the same as account.
        /// </summary>
        [IOSize(16)] public FastString userOrdId = new FastString(16);
        public byte Action;

        public string Account { get => account.AsString; set => account.CopyFrom(value, true); }
        public string UserOrdId { get => userOrdId.AsString; set => userOrdId.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += account.VirtualReadData(buffer, offset);
            offset += userOrdId.VirtualReadData(buffer, offset);
            // The action code is the last member, after both strings.
            offset += IOReady.ReadMember(buffer, offset, out Action);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += account.VirtualWriteData(buffer, offset);
            offset += userOrdId.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, Action);
            return _IOSize;
        }
    }

    /// <summary>
    /// A risk action on a whole account (RiskActionType: close out a percent, or bring to an
    /// equity level).
    /// </summary>
    public class RiskAccountAction : Header
    {
        /// <summary>
        /// Fixed size for account, action byte and value.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(RiskAccountAction));

        public RiskAccountAction()
            : base(_IOSize, MessageType.OMS_ACCOUNT_ACTION)
        {
        }

        [IOSize(16)] public FastString account = new FastString(16);
        /// <summary>
        /// Stored as a byte and exposed as LegacyQuotesProtocol.RiskActionType through the
        /// ActionType property.
        /// </summary>
        public byte actionType;
        /// <summary>
        /// Value's meaning depends on actionType: a percent or an equity level, per the summary. It
        /// is carried unchanged.
        /// </summary>
        public double Value;

        public string Account { get => account.AsString; set => account.CopyFrom(value, true); }
        /// <summary>
        /// The getter casts without checking, so an unknown byte comes through as an unnamed enum
        /// value. The setter's byte cast keeps only the low eight bits of the enum value.
        /// </summary>
        public LegacyQuotesProtocol.RiskActionType ActionType { get => (LegacyQuotesProtocol.RiskActionType)actionType; set => actionType = (byte)value; }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += account.VirtualReadData(buffer, offset);
            // The raw actionType byte is read, not the enum property, so no conversion happens on
            // the wire.
            offset += IOReady.ReadMember(buffer, offset, out actionType);
            offset += IOReady.ReadMember(buffer, offset, out Value);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += account.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, actionType);
            offset += IOReady.WriteMember(buffer, offset, Value);
            return _IOSize;
        }
    }
}
