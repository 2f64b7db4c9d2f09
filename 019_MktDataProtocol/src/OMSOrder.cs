/*
 * Holds one order-management order as fixed-size protocol fields (fixed-capacity strings, protocol
 * decimals and narrow-integer enums) plus a few plain values, and exposes each one as a property.
 * The two constructors give the inherited header the size _IOSize and a message type: a plain
 * order or an update keyed by account and user order id. CopyTo loads another IOMSOrder's values
 * into this instance. VirtualWriteData and VirtualReadData serialize the header and then every
 * buffered field in one fixed sequence, so the two methods define the wire layout together. A few
 * properties live only in memory and never reach the buffer.
 */
using System;
using BaseUtils;
using BaseUtils.Markets;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Types;
using RalvoLio.Models.Risk.Interfaces;

namespace MktDataProtocol
{
	/// <summary>
	/// Inherits the header that carries MsgType and Instructions, and implements IOMSOrder so other
	/// order objects can be copied in through CopyTo.
	/// </summary>
	public class OMSOrder : Header, IOMSOrder
	{
		// The header's Instructions and MsgType fields, as the order interfaces ask for them.
		byte RalvoLio.Models.DataClient.Interfaces.IBaseOrder.Instructions { get => Instructions; set => Instructions = value; }
		MessageType IOMSOrder.MsgType => MsgType;

		/// <summary>
		/// Builds a plain order message. PegOffsetType starts at (FixPegOffsetType)(-1); the value
		/// fits because _pegOffsetType stores its enum in an sbyte.
		/// </summary>
		public OMSOrder()
			: base(_IOSize, MessageType.OMSorder)
		{
			MsgType = MessageType.OMSorder;
			_pegOffsetType.Enum = (FixPegOffsetType)(-1);
		}

		/// <summary>
		/// Builds an update message whose Account and UserOrdId are copied into their fixed-length
		/// buffers at once; the message type is OMSupdateOrder rather than OMSorder.
		/// </summary>
		public OMSOrder(string account, string userOrderId, bool isUpdate)
			: base(_IOSize, MessageType.OMSupdateOrder)
		{
			Account = account;
			UserOrdId = userOrderId;
			MsgType = MessageType.OMSupdateOrder;
			_pegOffsetType.Enum = (FixPegOffsetType)(-1);
		}

		/// <summary>
		/// Copies in the direction from the argument onto this instance, despite the name. String
		/// values go through each property setter's CopyFrom into this object's own buffers.
		/// RiskServerAccountInterfaceObj is copied even though it is never serialized. The
		/// auto-properties CsMasterAccount through CommissionFee are not copied.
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
			// Takes the source's message type, replacing the type this object's constructor set.
			MsgType = order.MsgType;
			Instructions = order.Instructions;
		}

		/// <summary>
		/// Live means the status is New or PartialFilled. Any other status gives false; for
		/// example, PartialFilled gives true and Filled gives false.
		/// </summary>
		public bool IsOrderLive { get { return (FixOrderStatus.New == Status || FixOrderStatus.PartialFilled == Status); } }

		/// <summary>
		/// Puts the header back to a plain order, undoing OMSupdateOrder from the update
		/// constructor.
		/// </summary>
		[Obsolete]
		public void ResetMessageTypes()
		{
			MsgType = MessageType.OMSorder;
		}

		/// <summary>
		/// Does nothing beyond ResetMessageTypes.
		/// </summary>
		[Obsolete]
		public void ResetSymbolCodeToDbOrderID()
		{
			ResetMessageTypes();
		}

		/// <summary>
		/// Marked to stay out of protocol IO and data-contract serialization, and neither IO method
		/// writes or reads it, so it exists only in memory.
		/// </summary>
		[IOExclude]
		[System.Runtime.Serialization.IgnoreDataMember]
		public object RiskServerAccountInterfaceObj { get; set; }

		/// <summary>
		/// String properties read through AsString and write through CopyFrom into a FastString
		/// whose capacity is fixed at construction; here that is account_len, 16.
		/// </summary>
		public string Account
		{
			get
			{
				return _account.AsString;
			}
			set
			{
				_account.CopyFrom(value);
			}
		}

		/// <summary>
		/// Enum properties are stored in a ProtocolEnum whose second type argument sets the stored
		/// width; AccountType uses sbyte, most of the others byte.
		/// </summary>
		public FixAccountType AccountType
		{
			get
			{
				return _accountType.Enum;
			}
			set
			{
				_accountType.Enum = value;
			}
		}

		/// <summary>
		/// Decimal properties return the ProtocolDecimal through its conversion to decimal and
		/// assign through Value, so the wrapper object itself is never replaced.
		/// </summary>
		public decimal Cancelled
		{
			get
			{
				return _cancelled;
			}
			set
			{
				_cancelled.Value = value;
			}
		}


		/// <summary>
		/// Stored in a 20-character FastString (clientOrderID_len).
		/// </summary>
		public string CliOrdId
		{
			get
			{
				return _clientOrderId.AsString;
			}
			set
			{
				_clientOrderId.CopyFrom(value);
			}
		}

		/// <summary>
		/// Plain DateTime backing field, serialized with IOReady.WriteMember and ReadMember rather
		/// than a wrapper.
		/// </summary>
		public DateTime DTOptExpire
		{
			get
			{
				return _dtOptExpire;
			}
			set
			{
				_dtOptExpire = value;
			}
		}

		public FixExecInst ExecInstr
		{
			get
			{
				return _execInstr.Enum;
			}
			set
			{
				_execInstr.Enum = value;
			}
		}

		public decimal LvsQty
		{
			get
			{
				return _lvsQty;
			}
			set
			{
				_lvsQty.Value = value;
			}
		}

		public decimal MaxDisplayQty
		{
			get
			{
				return _maxDisplayQty;
			}
			set
			{
				_maxDisplayQty.Value = value;
			}
		}

		public FixOpenClose OpenClose
		{
			get
			{
				return _openClose.Enum;
			}
			set
			{
				_openClose.Enum = value;
			}
		}

		public decimal PriceAvg
		{
			get
			{
				return _priceAvg;
			}
			set
			{
				_priceAvg.Value = value;
			}
		}

		public decimal PriceLMT
		{
			get
			{
				return _priceLMT;
			}
			set
			{
				_priceLMT.Value = value;
			}
		}

		public decimal PriceRootSym
		{
			get
			{
				return _priceRootSym;
			}
			set
			{
				_priceRootSym.Value = value;
			}
		}

		public decimal PriceStop
		{
			get
			{
				return _priceStop;
			}
			set
			{
				_priceStop.Value = value;
			}
		}

		public decimal PriceStrike
		{
			get
			{
				return _priceStrike;
			}
			set
			{
				_priceStrike.Value = value;
			}
		}

		public FixPutCall PutCall
		{
			get
			{
				return _putCall.Enum;
			}
			set
			{
				_putCall.Enum = value;
			}
		}

		public decimal Quantity
		{
			get
			{
				return _quantity;
			}
			set
			{
				_quantity.Value = value;
			}
		}

		/// <summary>
		/// Plain char field, also serialized through IOReady's member helpers.
		/// </summary>
		public char Reserved
		{
			get
			{
				return _reserved;
			}
			set
			{
				_reserved = value;
			}
		}

		/// <summary>
		/// Capacity is root_len, 10.
		/// </summary>
		public string RootSymbol
		{
			get
			{
				return _rootSymbol.AsString;
			}
			set
			{
				_rootSymbol.CopyFrom(value);
			}
		}

		/// <summary>
		/// Capacity is route_len, 16.
		/// </summary>
		public string Route
		{
			get
			{
				return _route.AsString;
			}
			set
			{
				_route.CopyFrom(value);
			}
		}

		public SecurityType SecurityType
		{
			get
			{
				return _securityType.Enum;
			}
			set
			{
				_securityType.Enum = value;
			}
		}

		/// <summary>
		/// MlegID and LegIndex are plain long and int fields that IOReady serializes directly.
		/// </summary>
		public long MlegID
		{
			get
			{
				return _mlegID;
			}
			set
			{
				_mlegID = value;
			}
		}

		public int LegIndex
		{
			get
			{
				return _legIndex;
			}
			set
			{
				_legIndex = value;
			}
		}

		public FixSide Side
		{
			get
			{
				return _side.Enum;
			}
			set
			{
				_side.Enum = value;
			}
		}

		public FixOrderStatus Status
		{
			get
			{
				return _status.Enum;
			}
			set
			{
				_status.Enum = value;
			}
		}

		/// <summary>
		/// Symbol and TradedSymbol both use symbol_len, 32.
		/// </summary>
		public string Symbol
		{
			get
			{
				return _symbol.AsString;
			}
			set
			{
				_symbol.CopyFrom(value);
			}
		}

		public string TradedSymbol
		{
			get
			{
				return _tradedSymbol.AsString;
			}
			set
			{
				_tradedSymbol.CopyFrom(value);
			}
		}

		public FixTimeInForce Tif
		{
			get
			{
				return _tif.Enum;
			}
			set
			{
				_tif.Enum = value;
			}
		}

		public FixOrderType Type
		{
			get
			{
				return _type.Enum;
			}
			set
			{
				_type.Enum = value;
			}
		}

		/// <summary>
		/// Capacity is ordID_len, 46, the same as OrderNumber.
		/// </summary>
		public string UserOrdId
		{
			get
			{
				return _userOrdId.AsString;
			}
			set
			{
				_userOrdId.CopyFrom(value);
			}
		}

		public DateTime StartTime
		{
			get
			{
				return _startTime;
			}
			set
			{
				_startTime = value;
			}
		}

		public DateTime LastUpdated
		{
			get
			{
				return _lastUpdated;
			}
			set
			{
				_lastUpdated = value;
			}
		}

		public decimal LastPrice
		{
			get
			{
				return _lastPrice;
			}
			set
			{
				_lastPrice.Value = value;
			}
		}

		public decimal LastQty
		{
			get
			{
				return _lastQty;
			}
			set
			{
				_lastQty.Value = value;
			}
		}

		public string Text
		{
			get
			{
				return _text.AsString;
			}
			set
			{
				_text.CopyFrom(value);
			}
		}

		public decimal PegDifference
		{
			get
			{
				return _pegDifference;
			}
			set
			{
				_pegDifference.Value = value;
			}
		}

		/// <summary>
		/// Defaults to (FixPegOffsetType)(-1) from either constructor until a value is assigned.
		/// </summary>
		public FixPegOffsetType PegOffsetType
		{
			get
			{
				return _pegOffsetType.Enum;
			}
			set
			{
				_pegOffsetType.Enum = value;
			}
		}

		public override string ToString()
		{
			return "";
		}

		/// <summary>
		/// Plain long, written after the peg fields in the buffer layout.
		/// </summary>
		public long OrderId
		{
			get
			{
				return _orderId;
			}
			set
			{
				_orderId = value;
			}
		}

		/// <summary>
		/// UserName, Branch and OriginatingTrader each reuse account_len, 16.
		/// </summary>
		public string UserName
		{
			get
			{
				return _userName.AsString;
			}
			set
			{
				_userName.CopyFrom(value);
			}
		}

		public string Branch
		{
			get
			{
				return _branch.AsString;
			}
			set
			{
				_branch.CopyFrom(value);
			}
		}

		public string OriginatingTrader
		{
			get
			{
				return _originatingTrader.AsString;
			}
			set
			{
				_originatingTrader.CopyFrom(value);
			}
		}

		public string OrderNumber
		{
			get
			{
				return _orderNumber.AsString;
			}
			set
			{
				_orderNumber.CopyFrom(value);
			}
		}

		public DateTime LastCancelSent
		{
			get
			{
				return _lastCancelSent;
			}
			set
			{
				_lastCancelSent = value;
			}
		}

		/// <summary>
		/// Capacity is root_len, 10, while Route uses 16.
		/// </summary>
		public string OriginalRoute
		{
			get
			{
				return _originalRoute.AsString;
			}
			set
			{
				_originalRoute.CopyFrom(value);
			}
		}

		/// <summary>
		/// These auto-properties are not in either IO method or in CopyTo, so their values do not
		/// survive a write then read and do not move with CopyTo.
		/// </summary>
		public string CsMasterAccount { get; set; }
		public string OptMasterAccount { get; set; }
		public decimal MarginDeficit { get; set; }
		public decimal MaintenanceDeficit { get; set; }
		public FixTimeInForce OriginalTif { get; set; }
		public BaseUtils.FixAPI.Enums.FixTradingSession TradingSessionId { get; set; }
		public decimal CommissionFee { get; set; }

		/// <summary>
		/// Writes the base header first, then each field at the running offset, advanced by the
		/// byte count each writer returns. This sequence is the wire layout and must match
		/// VirtualReadData entry for entry; a field added to one method and not the other shifts
		/// every later field. Returns the fixed _IOSize rather than the number of bytes counted by
		/// offset.
		/// </summary>
		public override int VirtualWriteData(byte[] buffer, int offset)
		{
			offset += base.VirtualWriteData(buffer, offset);
			offset += _account.VirtualWriteData(buffer, offset);
			offset += _accountType.VirtualWriteData(buffer, offset);
			offset += _cancelled.VirtualWriteData(buffer, offset);
			offset += _clientOrderId.VirtualWriteData(buffer, offset);
			// DateTime fields go through IOReady.WriteMember, not a wrapper's own
			// VirtualWriteData.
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
			offset += _rootSymbol.VirtualWriteData(buffer, offset);
			offset += _route.VirtualWriteData(buffer, offset);
			offset += _securityType.VirtualWriteData(buffer, offset);
			offset += IOReady.WriteMember(buffer, offset, _mlegID);
			offset += IOReady.WriteMember(buffer, offset, _legIndex);
			offset += _side.VirtualWriteData(buffer, offset);
			offset += _status.VirtualWriteData(buffer, offset);
			offset += _symbol.VirtualWriteData(buffer, offset);
			offset += _tradedSymbol.VirtualWriteData(buffer, offset);
			offset += _tif.VirtualWriteData(buffer, offset);
			offset += _type.VirtualWriteData(buffer, offset);
			offset += _userOrdId.VirtualWriteData(buffer, offset);
			offset += IOReady.WriteMember(buffer, offset, _startTime);
			offset += IOReady.WriteMember(buffer, offset, _lastUpdated);
			offset += _lastPrice.VirtualWriteData(buffer, offset);
			offset += _lastQty.VirtualWriteData(buffer, offset);
			offset += _text.VirtualWriteData(buffer, offset);
			offset += _pegDifference.VirtualWriteData(buffer, offset);
			offset += _pegOffsetType.VirtualWriteData(buffer, offset);
			offset += IOReady.WriteMember(buffer, offset, _orderId);
			offset += _userName.VirtualWriteData(buffer, offset);
			offset += _branch.VirtualWriteData(buffer, offset);
			offset += _originatingTrader.VirtualWriteData(buffer, offset);
			offset += _orderNumber.VirtualWriteData(buffer, offset);
			offset += IOReady.WriteMember(buffer, offset, _lastCancelSent);
			offset += _originalRoute.VirtualWriteData(buffer, offset);
			// Callers get the static message size, the same value given to the base constructor.
			return _IOSize;
		}
		/// <summary>
		/// Mirrors VirtualWriteData: same starting point, same field sequence and the same fixed
		/// return value.
		/// </summary>
		public override int VirtualReadData(byte[] buffer, int offset)
		{
			offset += base.VirtualReadData(buffer, offset);
			offset += _account.VirtualReadData(buffer, offset);
			offset += _accountType.VirtualReadData(buffer, offset);
			offset += _cancelled.VirtualReadData(buffer, offset);
			offset += _clientOrderId.VirtualReadData(buffer, offset);
			// Reads straight into the private field through an out argument, so no property setter
			// runs.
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
			offset += _rootSymbol.VirtualReadData(buffer, offset);
			offset += _route.VirtualReadData(buffer, offset);
			offset += _securityType.VirtualReadData(buffer, offset);
			offset += IOReady.ReadMember(buffer, offset, out _mlegID);
			offset += IOReady.ReadMember(buffer, offset, out _legIndex);
			offset += _side.VirtualReadData(buffer, offset);
			offset += _status.VirtualReadData(buffer, offset);
			offset += _symbol.VirtualReadData(buffer, offset);
			offset += _tradedSymbol.VirtualReadData(buffer, offset);
			offset += _tif.VirtualReadData(buffer, offset);
			offset += _type.VirtualReadData(buffer, offset);
			offset += _userOrdId.VirtualReadData(buffer, offset);
			offset += IOReady.ReadMember(buffer, offset, out _startTime);
			offset += IOReady.ReadMember(buffer, offset, out _lastUpdated);
			offset += _lastPrice.VirtualReadData(buffer, offset);
			offset += _lastQty.VirtualReadData(buffer, offset);
			offset += _text.VirtualReadData(buffer, offset);
			offset += _pegDifference.VirtualReadData(buffer, offset);
			offset += _pegOffsetType.VirtualReadData(buffer, offset);
			offset += IOReady.ReadMember(buffer, offset, out _orderId);
			offset += _userName.VirtualReadData(buffer, offset);
			offset += _branch.VirtualReadData(buffer, offset);
			offset += _originatingTrader.VirtualReadData(buffer, offset);
			offset += _orderNumber.VirtualReadData(buffer, offset);
			offset += IOReady.ReadMember(buffer, offset, out _lastCancelSent);
			offset += _originalRoute.VirtualReadData(buffer, offset);
			// Returns the fixed size to match VirtualWriteData.
			return _IOSize;
		}

		private DateTime _dtOptExpire;
		private char _reserved;
		private long _mlegID;
		private int _legIndex;
		private DateTime _startTime;
		private DateTime _lastUpdated;

		/// <summary>
		/// Length constants sized each FastString. The same constant also appears in that field's
		/// IOSize attribute, and several fields share a constant.
		/// </summary>
		private const int account_len = 16;
		[IOSize(account_len)]
		private FastString _account = new FastString(account_len);
		/// <summary>
		/// AccountType is stored in a signed byte, as PutCall and PegOffsetType are.
		/// </summary>
		private ProtocolEnum<FixAccountType, sbyte> _accountType = new ProtocolEnum<FixAccountType, sbyte>();
		private ProtocolDecimal _cancelled = new ProtocolDecimal();
		private const int clientOrderID_len = 20;
		[IOSize(clientOrderID_len)]
		private FastString _clientOrderId = new FastString(clientOrderID_len);
		private ProtocolEnum<FixExecInst, byte> _execInstr = new ProtocolEnum<FixExecInst, byte>();
		private ProtocolDecimal _lvsQty = new ProtocolDecimal();
		private ProtocolDecimal _maxDisplayQty = new ProtocolDecimal();
		private ProtocolEnum<FixOpenClose, byte> _openClose = new ProtocolEnum<FixOpenClose, byte>();
		private ProtocolDecimal _priceAvg = new ProtocolDecimal();
		private ProtocolDecimal _priceLMT = new ProtocolDecimal();
		private ProtocolDecimal _priceRootSym = new ProtocolDecimal();
		private ProtocolDecimal _priceStop = new ProtocolDecimal();
		private ProtocolDecimal _priceStrike = new ProtocolDecimal();
		private ProtocolEnum<FixPutCall, sbyte> _putCall = new ProtocolEnum<FixPutCall, sbyte>();
		private ProtocolDecimal _quantity = new ProtocolDecimal();
		private const int root_len = 10;
		[IOSize(root_len)]
		private FastString _rootSymbol = new FastString(root_len);
		private const int route_len = 16;
		[IOSize(route_len)]
		private FastString _route = new FastString(route_len);
		private ProtocolEnum<SecurityType, byte> _securityType = new ProtocolEnum<SecurityType, byte>();
		private ProtocolEnum<FixSide, byte> _side = new ProtocolEnum<FixSide, byte>();
		private ProtocolEnum<FixOrderStatus, byte> _status = new ProtocolEnum<FixOrderStatus, byte>();
		private const int symbol_len = 32;
		[IOSize(symbol_len)]
		private FastString _symbol = new FastString(symbol_len);
		[IOSize(symbol_len)]
		private FastString _tradedSymbol = new FastString(symbol_len);
		private ProtocolEnum<FixTimeInForce, byte> _tif = new ProtocolEnum<FixTimeInForce, byte>();
		private ProtocolEnum<FixOrderType, byte> _type = new ProtocolEnum<FixOrderType, byte>();
		/// <summary>
		/// Protected, so derived types can size their own order-id fields with it.
		/// </summary>
		protected const int ordID_len = 46;
		[IOSize(ordID_len)]
		private FastString _userOrdId = new FastString(ordID_len);

		private ProtocolDecimal _lastPrice = new ProtocolDecimal();
		private ProtocolDecimal _lastQty = new ProtocolDecimal();
		private const int text_len = 60;
		[IOSize(text_len)]
		private FastString _text = new FastString(text_len);
		private ProtocolDecimal _pegDifference = new ProtocolDecimal();
		private ProtocolEnum<FixPegOffsetType, sbyte> _pegOffsetType = new ProtocolEnum<FixPegOffsetType, sbyte>();

		private long _orderId;
		[IOSize(account_len)]
		private FastString _userName = new FastString(account_len);
		[IOSize(account_len)]
		private FastString _branch = new FastString(account_len);
		[IOSize(account_len)]
		private FastString _originatingTrader = new FastString(account_len);
		[IOSize(ordID_len)]
		private FastString _orderNumber = new FastString(ordID_len);
		private DateTime _lastCancelSent;
		[IOSize(root_len)]
		private FastString _originalRoute = new FastString(root_len);

		/// <summary>
		/// Computed once from the type by IOReady.SizeOf when the class initializes, before any
		/// constructor passes it to the base header. Both IO methods return it as the message size.
		/// </summary>
		private static int _IOSize = IOReady.SizeOf(typeof(OMSOrder));
	}
}
