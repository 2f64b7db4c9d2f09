/*
 * Represents one order record both as a fixed-layout binary message and as an IOMSOrder that
 * another order can be copied into. Each property is backed by a protocol wrapper (FastString with
 * a declared width, ProtocolDecimal or ProtocolEnum) or by a plain primitive. VirtualWriteData and
 * VirtualReadData walk those backing fields in one shared sequence after the Header portion. The
 * record size is computed once from the type, handed to the Header base by both constructors, and
 * returned by both IO methods instead of the summed offsets. The constructors pick OrderResponse2
 * or OrderUpdate2, and CopyTo or the obsolete reset methods can overwrite that choice later.
 */
using System;
using System.Runtime.Serialization;
using BaseUtils;
using BaseUtils.FixAPI.Enums;
using BaseUtils.Markets;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.DataClient.Types;
using RalvoLio.Models.Risk.Interfaces;

namespace MktDataProtocol
{
    /// <summary>
    /// Inherits the Header fields, including Instructions and MsgType, and adds the order fields;
    /// the explicit interface members below expose those header fields to IBaseOrder and IOMSOrder
    /// callers.
    /// </summary>
    public class OMSOrder2 : Header, IOMSOrder
    {
        // The header's Instructions and MsgType fields, as the order interfaces ask for them.
        byte IBaseOrder.Instructions { get => Instructions; set => Instructions = value; }
        MessageType IOMSOrder.MsgType => MsgType;

        /// <summary>
        /// Builds an empty response-type order. The base receives the fixed record size and
        /// OrderResponse2, MsgType is then set to the same value, and the peg offset type starts at
        /// NA rather than at the wrapper's default.
        /// </summary>
        public OMSOrder2() : base(_IOSize, MessageType.OrderResponse2)
        {
            MsgType = MessageType.OrderResponse2;
            _pegOffsetType.Enum = FixPegOffsetType.NA;
        }

        /// <summary>
        /// Builds an update-type order for the given account and user order id. Both strings pass
        /// through their setters, so they are stored in the 16- and 46-character FastString fields
        /// declared below.
        /// </summary>
        public OMSOrder2(string account, string userOrderId, bool isUpdate)
            : base(_IOSize, MessageType.OrderUpdate2)
        {
            Account = account;
            UserOrdId = userOrderId;
            MsgType = MessageType.OrderUpdate2;
            _pegOffsetType.Enum = FixPegOffsetType.NA;
        }

        #region IOMSOrder Members

        /// <summary>
        /// Overwrites this order with each IOMSOrder property of the source, including MsgType, so
        /// an order built as OrderUpdate2 takes on the source's message type. Strings go through
        /// the setters into this object's own FastString fields. RiskServerAccountInterfaceObj is
        /// an object reference, so both orders end up pointing at the same instance. The source
        /// must not be null, since its properties are read without a check.
        /// </summary>
        public virtual void CopyTo(IOMSOrder order)
        {
            RiskServerAccountInterfaceObj = order.RiskServerAccountInterfaceObj;
            OrderId = order.OrderId;
            UserName = order.UserName;
            Branch = order.Branch;
            OriginatingTrader = order.OriginatingTrader;
            OrderNumber = order.OrderNumber;
            LastCancelSent = order.LastCancelSent;
            OriginalRoute = order.OriginalRoute;
            CsMasterAccount = order.CsMasterAccount;
            OptMasterAccount = order.OptMasterAccount;
            MarginDeficit = order.MarginDeficit;
            MaintenanceDeficit = order.MaintenanceDeficit;
            OriginalTif = order.OriginalTif;
            TradingSessionId = order.TradingSessionId;
            CommissionFee = order.CommissionFee;
            Account = order.Account;
            AccountType = order.AccountType;
            Cancelled = order.Cancelled;
            CliOrdId = order.CliOrdId;
            DTOptExpire = order.DTOptExpire;
            ExecInstr = order.ExecInstr;
            LvsQty = order.LvsQty;
            MaxDisplayQty = order.MaxDisplayQty;
            OpenClose = order.OpenClose;
            PriceAvg = order.PriceAvg;
            PriceLMT = order.PriceLMT;
            PriceRootSym = order.PriceRootSym;
            PriceStop = order.PriceStop;
            PriceStrike = order.PriceStrike;
            PutCall = order.PutCall;
            Quantity = order.Quantity;
            Reserved = order.Reserved;
            RootSymbol = order.RootSymbol;
            Route = order.Route;
            SecurityType = order.SecurityType;
            MlegID = order.MlegID;
            LegIndex = order.LegIndex;
            Side = order.Side;
            Status = order.Status;
            Symbol = order.Symbol;
            TradedSymbol = order.TradedSymbol;
            Tif = order.Tif;
            Type = order.Type;
            UserOrdId = order.UserOrdId;
            Instructions = order.Instructions;
            StartTime = order.StartTime;
            LastUpdated = order.LastUpdated;
            LastPrice = order.LastPrice;
            LastQty = order.LastQty;
            Text = order.Text;
            PegDifference = order.PegDifference;
            PegOffsetType = order.PegOffsetType;
            MsgType = order.MsgType;
            Instructions = order.Instructions;
        }

        #endregion

        /// <summary>
        /// True only when Status is New or PartiallyFilled; every other status value reports false.
        /// </summary>
        public bool IsOrderLive
        {
            get { return FixOrderStatus.New == Status || FixOrderStatus.PartiallyFilled == Status; }
        }

        /// <summary>
        /// Marked obsolete; sets MsgType back to OrderResponse2 no matter which constructor built
        /// the order.
        /// </summary>
        [Obsolete]
        public void ResetMessageTypes()
        {
            MsgType = MessageType.OrderResponse2;
        }

        /// <summary>
        /// Marked obsolete; its only effect is the ResetMessageTypes call, so it changes MsgType
        /// and leaves every symbol and id field as it was.
        /// </summary>
        [Obsolete]
        public void ResetSymbolCodeToDbOrderID()
        {
            ResetMessageTypes();
        }

        /// <summary>
        /// Holds a risk-account object alongside the order. IOExclude keeps it out of the binary
        /// layout, and it has no entry in VirtualWriteData or VirtualReadData. IgnoreDataMember
        /// keeps it out of data-contract serialization. Reading a buffer therefore leaves this
        /// property unchanged.
        /// </summary>
        [IOExclude]
        [IgnoreDataMember]
        public object RiskServerAccountInterfaceObj { get; set; }

        /// <summary>
        /// Width shared by Account, UserName, Branch and OriginatingTrader, and the base of the two
        /// master-account widths further down.
        /// </summary>
        private const int account_len = 16;
        [IOSize(account_len)] private FastString _account = new FastString(account_len);

        /// <summary>
        /// Reads the text back from the 16-character FastString; the setter writes through
        /// CopyFrom, so the stored value is held in that fixed-width field.
        /// </summary>
        public string Account
        {
            get { return _account.AsString; }
            set { _account.CopyFrom(value, true); }
        }

        private ProtocolEnum<FixAccountType, sbyte> _accountType = new ProtocolEnum<FixAccountType, sbyte>();

        /// <summary>
        /// Enum properties read and write the wrapper's Enum. The wrapper's second type argument,
        /// sbyte or byte, is its storage type.
        /// </summary>
        public FixAccountType AccountType
        {
            get { return _accountType.Enum; }
            set { _accountType.Enum = value; }
        }

        /// <summary>
        /// Decimal properties keep one ProtocolDecimal instance for the object's lifetime. The
        /// getter relies on the wrapper converting to decimal, and the setter changes only Value,
        /// so the IO methods always see the same wrapper.
        /// </summary>
        private ProtocolDecimal _cancelled = new ProtocolDecimal();

        public decimal Cancelled
        {
            get { return _cancelled; }
            set { _cancelled.Value = value; }
        }

        /// <summary>
        /// String widths for the fixed-size fields. Each width is passed to both the IOSize
        /// attribute and the FastString constructor of its field, so changing one use without the
        /// other makes them disagree. ordID_len is protected so derived types can use it.
        /// </summary>
        private const int symbol_len = 32;
        protected const int ordID_len = 46;
        private const int clientOrderID_len = 20;
        private const int route_len = 16;
        private const int root_len = 10;

        [IOSize(clientOrderID_len)] private FastString _clientOrderId = new FastString(clientOrderID_len);

        public string CliOrdId
        {
            get { return _clientOrderId.AsString; }
            set { _clientOrderId.CopyFrom(value, true); }
        }

        /// <summary>
        /// DateTime fields have no wrapper; the IO methods pass them straight to
        /// IOReady.WriteMember and ReadMember.
        /// </summary>
        private DateTime _dtOptExpire;

        public DateTime DTOptExpire
        {
            get { return _dtOptExpire; }
            set { _dtOptExpire = value; }
        }

        private ProtocolEnum<FixExecInst, byte> _execInstr = new ProtocolEnum<FixExecInst, byte>();

        public FixExecInst ExecInstr
        {
            get { return _execInstr.Enum; }
            set { _execInstr.Enum = value; }
        }

        private ProtocolDecimal _lvsQty = new ProtocolDecimal();

        public decimal LvsQty
        {
            get { return _lvsQty; }
            set { _lvsQty.Value = value; }
        }

        private ProtocolDecimal _maxDisplayQty = new ProtocolDecimal();

        public decimal MaxDisplayQty
        {
            get { return _maxDisplayQty; }
            set { _maxDisplayQty.Value = value; }
        }

        private ProtocolEnum<FixOpenClose, byte> _openClose = new ProtocolEnum<FixOpenClose, byte>();

        public FixOpenClose OpenClose
        {
            get { return _openClose.Enum; }
            set { _openClose.Enum = value; }
        }

        private ProtocolDecimal _priceAvg = new ProtocolDecimal();

        public decimal PriceAvg
        {
            get { return _priceAvg; }
            set { _priceAvg.Value = value; }
        }

        private ProtocolDecimal _priceLMT = new ProtocolDecimal();

        public decimal PriceLMT
        {
            get { return _priceLMT; }
            set { _priceLMT.Value = value; }
        }

        private ProtocolDecimal _priceRootSym = new ProtocolDecimal();

        public decimal PriceRootSym
        {
            get { return _priceRootSym; }
            set { _priceRootSym.Value = value; }
        }

        private ProtocolDecimal _priceStop = new ProtocolDecimal();

        public decimal PriceStop
        {
            get { return _priceStop; }
            set { _priceStop.Value = value; }
        }

        private ProtocolDecimal _priceStrike = new ProtocolDecimal();

        public decimal PriceStrike
        {
            get { return _priceStrike; }
            set { _priceStrike.Value = value; }
        }

        private ProtocolEnum<FixPutCall, sbyte> _putCall = new ProtocolEnum<FixPutCall, sbyte>();

        public FixPutCall PutCall
        {
            get { return _putCall.Enum; }
            set { _putCall.Enum = value; }
        }

        private ProtocolDecimal _quantity = new ProtocolDecimal();

        public decimal Quantity
        {
            get { return _quantity; }
            set { _quantity.Value = value; }
        }

        /// <summary>
        /// Single char that takes part in the layout between Quantity and RootSymbol.
        /// </summary>
        private char _reserved;

        public char Reserved
        {
            get { return _reserved; }
            set { _reserved = value; }
        }

        [IOSize(root_len)] private FastString _rootSymbol = new FastString(root_len);

        public string RootSymbol
        {
            get { return _rootSymbol.AsString; }
            set { _rootSymbol.CopyFrom(value, true); }
        }

        [IOSize(route_len)] private FastString _route = new FastString(route_len);

        public string Route
        {
            get { return _route.AsString; }
            set { _route.CopyFrom(value, true); }
        }

        private ProtocolEnum<SecurityType, byte> _securityType = new ProtocolEnum<SecurityType, byte>();

        public SecurityType SecurityType
        {
            get { return _securityType.Enum; }
            set { _securityType.Enum = value; }
        }

        /// <summary>
        /// MlegID and LegIndex are plain primitives, written and read directly through IOReady
        /// between SecurityType and Side.
        /// </summary>
        private long _mlegID;

        public long MlegID
        {
            get { return _mlegID; }
            set { _mlegID = value; }
        }

        private int _legIndex;

        public int LegIndex
        {
            get { return _legIndex; }
            set { _legIndex = value; }
        }

        private ProtocolEnum<FixSide, byte> _side = new ProtocolEnum<FixSide, byte>();

        public FixSide Side
        {
            get { return _side.Enum; }
            set { _side.Enum = value; }
        }

        /// <summary>
        /// Status is the only input IsOrderLive looks at.
        /// </summary>
        private ProtocolEnum<FixOrderStatus, byte> _status = new ProtocolEnum<FixOrderStatus, byte>();

        public FixOrderStatus Status
        {
            get { return _status.Enum; }
            set { _status.Enum = value; }
        }

        [IOSize(symbol_len)] private FastString _symbol = new FastString(symbol_len);

        public string Symbol
        {
            get { return _symbol.AsString; }
            set { _symbol.CopyFrom(value, true); }
        }

        [IOSize(symbol_len)] private FastString _tradedSymbol = new FastString(symbol_len);

        public string TradedSymbol
        {
            get { return _tradedSymbol.AsString; }
            set { _tradedSymbol.CopyFrom(value, true); }
        }

        private ProtocolEnum<FixTimeInForce, byte> _tif = new ProtocolEnum<FixTimeInForce, byte>();
       
        public FixTimeInForce Tif
        {
            get { return _tif.Enum; }
            set { _tif.Enum = value; }
        }

        private ProtocolEnum<FixOrderType, byte> _type = new ProtocolEnum<FixOrderType, byte>();

        public FixOrderType Type
        {
            get { return _type.Enum; }
            set { _type.Enum = value; }
        }

        /// <summary>
        /// 46-character order id, also filled by the update constructor.
        /// </summary>
        [IOSize(ordID_len)] private FastString _userOrdId = new FastString(ordID_len);

        public string UserOrdId
        {
            get { return _userOrdId.AsString; }
            set { _userOrdId.CopyFrom(value, true); }
        }

        private DateTime _startTime;

        public DateTime StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        private DateTime _lastUpdated;

        public DateTime LastUpdated
        {
            get { return _lastUpdated; }
            set { _lastUpdated = value; }
        }

        private ProtocolDecimal _lastPrice = new ProtocolDecimal();

        public decimal LastPrice
        {
            get { return _lastPrice; }
            set { _lastPrice.Value = value; }
        }

        private ProtocolDecimal _lastQty = new ProtocolDecimal();

        public decimal LastQty
        {
            get { return _lastQty; }
            set { _lastQty.Value = value; }
        }

        /// <summary>
        /// Text uses the literal width 60 in both the attribute and the constructor rather than a
        /// named constant.
        /// </summary>
        [IOSize(60)] private FastString _text = new FastString(60);

        public string Text
        {
            get { return _text.AsString; }
            set { _text.CopyFrom(value, true); }
        }

        private ProtocolDecimal _pegDifference = new ProtocolDecimal();

        public decimal PegDifference
        {
            get { return _pegDifference; }
            set { _pegDifference.Value = value; }
        }

        /// <summary>
        /// Both constructors set this to NA.
        /// </summary>
        private ProtocolEnum<FixPegOffsetType, sbyte> _pegOffsetType = new ProtocolEnum<FixPegOffsetType, sbyte>();

        public FixPegOffsetType PegOffsetType
        {
            get { return _pegOffsetType.Enum; }
            set { _pegOffsetType.Enum = value; }
        }

        /// <summary>
        /// Returns an empty string for every order; no field is formatted.
        /// </summary>
        public override string ToString()
        {
            return "";
        }

        private long _orderId;

        public long OrderId
        {
            get { return _orderId; }
            set { _orderId = value; }
        }

        [IOSize(account_len)] private FastString _userName = new FastString(account_len);

        public string UserName
        {
            get { return _userName.AsString; }
            set { _userName.CopyFrom(value, true); }
        }

        [IOSize(account_len)] private FastString _branch = new FastString(account_len);

        public string Branch
        {
            get { return _branch.AsString; }
            set { _branch.CopyFrom(value, true); }
        }

        [IOSize(account_len)] private FastString _originatingTrader = new FastString(account_len);

        public string OriginatingTrader
        {
            get { return _originatingTrader.AsString; }
            set { _originatingTrader.CopyFrom(value, true); }
        }

        /// <summary>
        /// Uses the same 46-character width as UserOrdId.
        /// </summary>
        [IOSize(ordID_len)] private FastString _orderNumber = new FastString(ordID_len);

        public string OrderNumber
        {
            get { return _orderNumber.AsString; }
            set { _orderNumber.CopyFrom(value, true); }
        }

        private DateTime _lastCancelSent;

        public DateTime LastCancelSent
        {
            get { return _lastCancelSent; }
            set { _lastCancelSent = value; }
        }

        [IOSize(root_len)] private FastString _originalRoute = new FastString(root_len);

        public string OriginalRoute
        {
            get { return _originalRoute.AsString; }
            set { _originalRoute.CopyFrom(value, true); }
        }

        /// <summary>
        /// Both CsMasterAccount and OptMasterAccount are 16 * 3 + 2 = 50 characters wide, derived
        /// from account_len.
        /// </summary>
        [IOSize(account_len*3 + 2)] private FastString _csMasterAccount = new FastString(account_len*3 + 2);

        public string CsMasterAccount
        {
            get { return _csMasterAccount.AsString; }
            set { _csMasterAccount.CopyFrom(value, true); }
        }

        [IOSize(account_len*3 + 2)] private FastString _optMasterAccount = new FastString(account_len*3 + 2);

        public string OptMasterAccount
        {
            get { return _optMasterAccount.AsString; }
            set { _optMasterAccount.CopyFrom(value, true); }
        }

        private ProtocolDecimal _marginDeficit = new ProtocolDecimal();

        public decimal MarginDeficit
        {
            get { return _marginDeficit; }
            set { _marginDeficit.Value = value; }
        }

        private ProtocolDecimal _maintenanceDeficit = new ProtocolDecimal();

        public decimal MaintenanceDeficit
        {
            get { return _maintenanceDeficit; }
            set { _maintenanceDeficit.Value = value; }
        }

        /// <summary>
        /// OriginalTif uses an sbyte-based wrapper while Tif uses a byte-based one, although both
        /// expose FixTimeInForce.
        /// </summary>
        private ProtocolEnum<FixTimeInForce, sbyte> _originalTif = new ProtocolEnum<FixTimeInForce, sbyte>();

        public FixTimeInForce OriginalTif
        {
            get { return _originalTif.Enum; }
            set { _originalTif.Enum = value; }
        }

        private ProtocolEnum<FixTradingSession, sbyte> _tradingSessionId = new ProtocolEnum<FixTradingSession, sbyte>();

        public FixTradingSession TradingSessionId
        {
            get { return _tradingSessionId.Enum; }
            set { _tradingSessionId.Enum = value; }
        }

        private ProtocolDecimal _commissionFee = new ProtocolDecimal();

        public decimal CommissionFee
        {
            get { return _commissionFee; }
            set { _commissionFee.Value = value; }
        }

        #region IOReady Members

        /// <summary>
        /// Serializes the Header part and then each backing field in a fixed sequence.
        /// VirtualReadData must consume exactly the same sequence, so a new field has to go in at
        /// the same position in both methods. Strings go through their FastString, decimals and
        /// enums through their wrappers, and primitives and DateTimes through IOReady.WriteMember.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            // Each call returns the number of bytes it used, and adding that moves offset to the
            // start of the next member.
            offset += base.VirtualWriteData(buffer, offset);
            offset += _account.VirtualWriteData(buffer, offset, 0);
            offset += _accountType.VirtualWriteData(buffer, offset);
            offset += _cancelled.VirtualWriteData(buffer, offset);
            offset += _clientOrderId.VirtualWriteData(buffer, offset, 0);
            // DateTime and other primitive members are written by IOReady.WriteMember at the
            // current offset, with no wrapper involved.
            offset += IOReady.WriteMember(buffer, offset, _dtOptExpire);
            offset += _execInstr.VirtualWriteData(buffer, offset);
            offset += _lvsQty.VirtualWriteData(buffer, offset);
            offset += _maxDisplayQty.VirtualWriteData(buffer, offset);
            offset += _openClose.VirtualWriteData(buffer, offset);
            offset += _priceAvg.VirtualWriteData(buffer, offset);
            offset += _priceLMT.VirtualWriteData(buffer, offset);
            offset += _priceRootSym.VirtualWriteData(buffer, offset);
            offset += _priceStop.VirtualWriteData(buffer, offset);
            offset += _priceStrike.VirtualWriteData(buffer, offset);
            offset += _putCall.VirtualWriteData(buffer, offset);
            offset += _quantity.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, _reserved);
            offset += _rootSymbol.VirtualWriteData(buffer, offset, 0);
            offset += _route.VirtualWriteData(buffer, offset, 0);
            offset += _securityType.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, _mlegID);
            offset += IOReady.WriteMember(buffer, offset, _legIndex);
            offset += _side.VirtualWriteData(buffer, offset);
            offset += _status.VirtualWriteData(buffer, offset);
            offset += _symbol.VirtualWriteData(buffer, offset, 0);
            offset += _tradedSymbol.VirtualWriteData(buffer, offset, 0);
            offset += _tif.VirtualWriteData(buffer, offset);
            offset += _type.VirtualWriteData(buffer, offset);
            offset += _userOrdId.VirtualWriteData(buffer, offset, 0);
            offset += IOReady.WriteMember(buffer, offset, _startTime);
            offset += IOReady.WriteMember(buffer, offset, _lastUpdated);
            offset += _lastPrice.VirtualWriteData(buffer, offset);
            offset += _lastQty.VirtualWriteData(buffer, offset);
            offset += _text.VirtualWriteData(buffer, offset, 0);
            offset += _pegDifference.VirtualWriteData(buffer, offset);
            offset += _pegOffsetType.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, _orderId);
            offset += _userName.VirtualWriteData(buffer, offset, 0);
            offset += _branch.VirtualWriteData(buffer, offset, 0);
            offset += _originatingTrader.VirtualWriteData(buffer, offset, 0);
            offset += _orderNumber.VirtualWriteData(buffer, offset, 0);
            offset += IOReady.WriteMember(buffer, offset, _lastCancelSent);
            offset += _originalRoute.VirtualWriteData(buffer, offset, 0);
            offset += _csMasterAccount.VirtualWriteData(buffer, offset, 0);
            offset += _optMasterAccount.VirtualWriteData(buffer, offset, 0);
            offset += _marginDeficit.VirtualWriteData(buffer, offset);
            offset += _maintenanceDeficit.VirtualWriteData(buffer, offset);
            offset += _originalTif.VirtualWriteData(buffer, offset);
            offset += _tradingSessionId.VirtualWriteData(buffer, offset);
            offset += _commissionFee.VirtualWriteData(buffer, offset);
            // Returns the precomputed record size rather than how far offset moved, so callers
            // step forward by the fixed size from IOReady.SizeOf.
            return _IOSize;
        }

        /// <summary>
        /// Mirrors VirtualWriteData. It decodes the header and then the same members in the same
        /// sequence, filling the wrappers in place and the primitives through out parameters.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            // FastString fields are read into the instances created by their field initializers;
            // the fields themselves are never reassigned.
            offset += _account.VirtualReadData(buffer, offset, 0);
            offset += _accountType.VirtualReadData(buffer, offset);
            offset += _cancelled.VirtualReadData(buffer, offset);
            offset += _clientOrderId.VirtualReadData(buffer, offset, 0);
            // The out parameter lets ReadMember assign the backing field directly, so property
            // setters are not run while decoding.
            offset += IOReady.ReadMember(buffer, offset, out _dtOptExpire);
            offset += _execInstr.VirtualReadData(buffer, offset);
            offset += _lvsQty.VirtualReadData(buffer, offset);
            offset += _maxDisplayQty.VirtualReadData(buffer, offset);
            offset += _openClose.VirtualReadData(buffer, offset);
            offset += _priceAvg.VirtualReadData(buffer, offset);
            offset += _priceLMT.VirtualReadData(buffer, offset);
            offset += _priceRootSym.VirtualReadData(buffer, offset);
            offset += _priceStop.VirtualReadData(buffer, offset);
            offset += _priceStrike.VirtualReadData(buffer, offset);
            offset += _putCall.VirtualReadData(buffer, offset);
            offset += _quantity.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out _reserved);
            offset += _rootSymbol.VirtualReadData(buffer, offset, 0);
            offset += _route.VirtualReadData(buffer, offset, 0);
            offset += _securityType.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out _mlegID);
            offset += IOReady.ReadMember(buffer, offset, out _legIndex);
            offset += _side.VirtualReadData(buffer, offset);
            offset += _status.VirtualReadData(buffer, offset);
            offset += _symbol.VirtualReadData(buffer, offset, 0);
            offset += _tradedSymbol.VirtualReadData(buffer, offset, 0);
            offset += _tif.VirtualReadData(buffer, offset);
            offset += _type.VirtualReadData(buffer, offset);
            offset += _userOrdId.VirtualReadData(buffer, offset, 0);
            offset += IOReady.ReadMember(buffer, offset, out _startTime);
            offset += IOReady.ReadMember(buffer, offset, out _lastUpdated);
            offset += _lastPrice.VirtualReadData(buffer, offset);
            offset += _lastQty.VirtualReadData(buffer, offset);
            offset += _text.VirtualReadData(buffer, offset, 0);
            offset += _pegDifference.VirtualReadData(buffer, offset);
            offset += _pegOffsetType.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out _orderId);
            offset += _userName.VirtualReadData(buffer, offset, 0);
            offset += _branch.VirtualReadData(buffer, offset, 0);
            offset += _originatingTrader.VirtualReadData(buffer, offset, 0);
            offset += _orderNumber.VirtualReadData(buffer, offset, 0);
            offset += IOReady.ReadMember(buffer, offset, out _lastCancelSent);
            offset += _originalRoute.VirtualReadData(buffer, offset, 0);
            offset += _csMasterAccount.VirtualReadData(buffer, offset, 0);
            offset += _optMasterAccount.VirtualReadData(buffer, offset, 0);
            offset += _marginDeficit.VirtualReadData(buffer, offset);
            offset += _maintenanceDeficit.VirtualReadData(buffer, offset);
            offset += _originalTif.VirtualReadData(buffer, offset);
            offset += _tradingSessionId.VirtualReadData(buffer, offset);
            offset += _commissionFee.VirtualReadData(buffer, offset);
            // Like the write side, returns the fixed size whatever the member reads added up to.
            return _IOSize;
        }

        /// <summary>
        /// Computed once from the type during static initialization, before either constructor
        /// passes it to the Header base. Both IO methods return this same value.
        /// </summary>
        private static int _IOSize = IOReady.SizeOf(typeof (OMSOrder2));

        #endregion
    }
}
