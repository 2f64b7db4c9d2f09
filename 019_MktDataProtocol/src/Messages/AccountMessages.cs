/*
 * Wire messages for orders, positions, accounts, branches, short locates and earnings, each a
 * Header subclass with a fixed binary layout. Every class computes its size once with
 * IOReady.SizeOf into a static _IOSize and passes it, with its message type, to the Header
 * constructor. VirtualWriteData writes the header and then each field in a fixed order, and
 * VirtualReadData reads them back in the same order; both move offset by what each step returns,
 * so the two lists must stay in step or every later field shifts. A subclass calls the base method
 * first and appends its own fields. Most methods return the fixed size; EntitledAccounts returns
 * the bytes it actually used.
 */
using System;
using BaseUtils;
using System.Collections.Generic;
using BaseUtils.Markets;
using RalvoLio.FixAPI.Enums;
using RalvoLio.DataClient.Interfaces;
using RalvoLio.Models.DataClient.Enums;
using RalvoLio.Models.DataClient.Interfaces;
using MessageType = RalvoLio.Models.DataClient.Types.MessageType;

namespace MktDataProtocol
{
    /// <summary>
    /// An order as the protocol carries it: account, symbol and option terms, side, quantities and
    /// prices, route, type, time in force, status and times.
    /// </summary>
    public class Order : Header
    {
        /// <summary>
        /// Computed once, when the class is first used. Subclasses declare their own _IOSize, which
        /// hides this one, and pass it through the protected constructor.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(Order));

        public Order()
            : base(_IOSize, MessageType.Order)
        {
        }

        /// <summary>
        /// For subclasses that reuse this layout but need their own size and message type, such as
        /// IncomingOrder and OrderConditional.
        /// </summary>
        protected Order(int ioSize, MessageType msgType)
            : base(ioSize, msgType)
        {
        }

        /// <summary>
        /// symc is exposed twice, as the overridden SymbolCode and as SymCode; both read and write
        /// the same field.
        /// </summary>
        public uint symc;
        /// <summary>
        /// The width of each FastString appears twice, in IOSize and in the constructor call;
        /// changing one without the other leaves them disagreeing.
        /// </summary>
        [IOSize(16)] public FastString account = new FastString(16);
        /// <summary>
        /// ProtocolEnum stores the enum in the one-byte type named second (sbyte here and for
        /// putCall, byte for the others) and exposes it through Enum.
        /// </summary>
        public ProtocolEnum<FixAccountType, sbyte> accountType = new ProtocolEnum<FixAccountType, sbyte>();
        /// <summary>
        /// ProtocolDecimal fields carry quantities and prices as decimals, read and set through
        /// Value.
        /// </summary>
        public ProtocolDecimal cancelled = new ProtocolDecimal();
        [IOSize(20)] public FastString cliOrdId = new FastString(20);
        /// <summary>
        /// DateTime fields go through IOReady.ReadMember and WriteMember as a whole, unlike
        /// Position.dtOptExp, which is a long.
        /// </summary>
        public DateTime dtOptExpire;
        public ProtocolEnum<FixExecInst, byte> execInstr = new ProtocolEnum<FixExecInst, byte>();
        public ProtocolDecimal lvsQty = new ProtocolDecimal();
        public ProtocolDecimal maxDisplayQty = new ProtocolDecimal();
        public ProtocolEnum<FixOpenClose, byte> openClose = new ProtocolEnum<FixOpenClose, byte>();
        public ProtocolDecimal priceAvg = new ProtocolDecimal();
        public ProtocolDecimal priceLMT = new ProtocolDecimal();
        public ProtocolDecimal priceRootSym = new ProtocolDecimal();
        public ProtocolDecimal priceStop = new ProtocolDecimal();
        public ProtocolDecimal priceStrike = new ProtocolDecimal();
        public ProtocolEnum<FixPutCall, sbyte> putCall = new ProtocolEnum<FixPutCall, sbyte>();
        public ProtocolDecimal quantity = new ProtocolDecimal();
        /// <summary>
        /// reserved is carried in the layout and read and written like any other field.
        /// </summary>
        public char reserved;
        [IOSize(10)] public FastString rootSymbol = new FastString(10);
        [IOSize(16)] public FastString route = new FastString(16);
        public ProtocolEnum<SecurityType, byte> securityType = new ProtocolEnum<SecurityType, byte>();
        public ProtocolEnum<FixSide, byte> side = new ProtocolEnum<FixSide, byte>();
        public ProtocolEnum<FixOrderStatus, byte> status = new ProtocolEnum<FixOrderStatus, byte>();
        [IOSize(32)] public FastString symbol = new FastString(32);
        [IOSize(32)] public FastString tradedSymbol = new FastString(32);
        public ProtocolEnum<FixTimeInForce, byte> tif = new ProtocolEnum<FixTimeInForce, byte>();
        public ProtocolEnum<FixOrderType, byte> type = new ProtocolEnum<FixOrderType, byte>();
        /// <summary>
        /// 46 bytes, the same width as the user order id in OrderDetails1, OrderDetails2,
        /// CancelOrderReq and OrderConditional.referencedUserOrderId.
        /// </summary>
        [IOSize(46)] public FastString userOrdId = new FastString(46);
        public long mlegID;
        public int legIndex;
        public DateTime startTime;
        public DateTime lastUpdated;
        public ProtocolDecimal lastPrice = new ProtocolDecimal();
        public ProtocolDecimal lastQty = new ProtocolDecimal();
        /// <summary>
        /// timing is a raw byte; the Timing property casts it to and from TimingEnum.
        /// </summary>
        public byte timing;

        public override uint SymbolCode { get => symc; set => symc = value; }
        public uint SymCode { get => symc; set => symc = value; }
        /// <summary>
        /// String properties copy into the fixed buffer on set and read AsString on get, so a value
        /// read back comes from the buffer, not from the string that was assigned.
        /// </summary>
        public string Account { get => account.AsString; set => account.CopyFrom(value, true); }
        public FixAccountType AccountType { get => accountType.Enum; set => accountType.Enum = value; }
        public decimal Cancelled { get => cancelled.Value; set => cancelled.Value = value; }
        public string CliOrdId { get => cliOrdId.AsString; set => cliOrdId.CopyFrom(value, true); }
        public DateTime DTOptExpire { get => dtOptExpire; set => dtOptExpire = value; }
        public FixExecInst ExecInstr { get => execInstr.Enum; set => execInstr.Enum = value; }
        public decimal LvsQty { get => lvsQty.Value; set => lvsQty.Value = value; }
        public decimal MaxDisplayQty { get => maxDisplayQty.Value; set => maxDisplayQty.Value = value; }
        public FixOpenClose OpenClose { get => openClose.Enum; set => openClose.Enum = value; }
        public decimal PriceAvg { get => priceAvg.Value; set => priceAvg.Value = value; }
        public decimal PriceLMT { get => priceLMT.Value; set => priceLMT.Value = value; }
        public decimal PriceRootSym { get => priceRootSym.Value; set => priceRootSym.Value = value; }
        public decimal PriceStop { get => priceStop.Value; set => priceStop.Value = value; }
        public decimal PriceStrike { get => priceStrike.Value; set => priceStrike.Value = value; }
        public FixPutCall PutCall { get => putCall.Enum; set => putCall.Enum = value; }
        public decimal Quantity { get => quantity.Value; set => quantity.Value = value; }
        public char Reserved { get => reserved; set => reserved = value; }
        public string RootSymbol { get => rootSymbol.AsString; set => rootSymbol.CopyFrom(value, true); }
        public string Route { get => route.AsString; set => route.CopyFrom(value, true); }
        public SecurityType SecurityType { get => securityType.Enum; set => securityType.Enum = value; }
        public FixSide Side { get => side.Enum; set => side.Enum = value; }
        public FixOrderStatus Status { get => status.Enum; set => status.Enum = value; }
        public string Symbol { get => symbol.AsString; set => symbol.CopyFrom(value, true); }
        public string TradedSymbol { get => tradedSymbol.AsString; set => tradedSymbol.CopyFrom(value, true); }
        public FixTimeInForce Tif { get => tif.Enum; set => tif.Enum = value; }
        public FixOrderType Type { get => type.Enum; set => type.Enum = value; }
        public string UserOrdId { get => userOrdId.AsString; set => userOrdId.CopyFrom(value, true); }
        public long MlegID { get => mlegID; set => mlegID = value; }
        public int LegIndex { get => legIndex; set => legIndex = value; }
        public DateTime StartTime { get => startTime; set => startTime = value; }
        public DateTime LastUpdated { get => lastUpdated; set => lastUpdated = value; }
        public decimal LastPrice { get => lastPrice.Value; set => lastPrice.Value = value; }
        public decimal LastQty { get => lastQty.Value; set => lastQty.Value = value; }
        /// <summary>
        /// Any byte converts to TimingEnum, including values that have no named member.
        /// </summary>
        public TimingEnum Timing { get => (TimingEnum)timing; set => timing = (byte)value; }

        /// <summary>
        /// Reads the header and then every field in declared order. It returns _IOSize whatever the
        /// steps added up to, so callers step forward by the fixed size.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            // Each step adds the bytes it consumed to offset, so the next field starts right after
            // the previous one.
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out symc);
            offset += account.VirtualReadData(buffer, offset);
            offset += accountType.VirtualReadData(buffer, offset);
            offset += cancelled.VirtualReadData(buffer, offset);
            offset += cliOrdId.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out dtOptExpire);
            offset += execInstr.VirtualReadData(buffer, offset);
            offset += lvsQty.VirtualReadData(buffer, offset);
            offset += maxDisplayQty.VirtualReadData(buffer, offset);
            offset += openClose.VirtualReadData(buffer, offset);
            offset += priceAvg.VirtualReadData(buffer, offset);
            offset += priceLMT.VirtualReadData(buffer, offset);
            offset += priceRootSym.VirtualReadData(buffer, offset);
            offset += priceStop.VirtualReadData(buffer, offset);
            offset += priceStrike.VirtualReadData(buffer, offset);
            offset += putCall.VirtualReadData(buffer, offset);
            offset += quantity.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out reserved);
            offset += rootSymbol.VirtualReadData(buffer, offset);
            offset += route.VirtualReadData(buffer, offset);
            offset += securityType.VirtualReadData(buffer, offset);
            offset += side.VirtualReadData(buffer, offset);
            offset += status.VirtualReadData(buffer, offset);
            offset += symbol.VirtualReadData(buffer, offset);
            offset += tradedSymbol.VirtualReadData(buffer, offset);
            offset += tif.VirtualReadData(buffer, offset);
            offset += type.VirtualReadData(buffer, offset);
            offset += userOrdId.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out mlegID);
            offset += IOReady.ReadMember(buffer, offset, out legIndex);
            offset += IOReady.ReadMember(buffer, offset, out startTime);
            offset += IOReady.ReadMember(buffer, offset, out lastUpdated);
            offset += lastPrice.VirtualReadData(buffer, offset);
            offset += lastQty.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out timing);
            // Returns Order's own _IOSize. When a subclass calls this method as base, that value
            // is what moves the subclass's offset past the Order part.
            return _IOSize;
        }

        /// <summary>
        /// Mirrors VirtualReadData: any field that is added, removed or moved must change in both
        /// methods at the same place.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, symc);
            offset += account.VirtualWriteData(buffer, offset);
            offset += accountType.VirtualWriteData(buffer, offset);
            offset += cancelled.VirtualWriteData(buffer, offset);
            offset += cliOrdId.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, dtOptExpire);
            offset += execInstr.VirtualWriteData(buffer, offset);
            offset += lvsQty.VirtualWriteData(buffer, offset);
            offset += maxDisplayQty.VirtualWriteData(buffer, offset);
            offset += openClose.VirtualWriteData(buffer, offset);
            offset += priceAvg.VirtualWriteData(buffer, offset);
            offset += priceLMT.VirtualWriteData(buffer, offset);
            offset += priceRootSym.VirtualWriteData(buffer, offset);
            offset += priceStop.VirtualWriteData(buffer, offset);
            offset += priceStrike.VirtualWriteData(buffer, offset);
            offset += putCall.VirtualWriteData(buffer, offset);
            offset += quantity.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, reserved);
            offset += rootSymbol.VirtualWriteData(buffer, offset);
            offset += route.VirtualWriteData(buffer, offset);
            offset += securityType.VirtualWriteData(buffer, offset);
            offset += side.VirtualWriteData(buffer, offset);
            offset += status.VirtualWriteData(buffer, offset);
            offset += symbol.VirtualWriteData(buffer, offset);
            offset += tradedSymbol.VirtualWriteData(buffer, offset);
            offset += tif.VirtualWriteData(buffer, offset);
            offset += type.VirtualWriteData(buffer, offset);
            offset += userOrdId.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, mlegID);
            offset += IOReady.WriteMember(buffer, offset, legIndex);
            offset += IOReady.WriteMember(buffer, offset, startTime);
            offset += IOReady.WriteMember(buffer, offset, lastUpdated);
            offset += lastPrice.VirtualWriteData(buffer, offset);
            offset += lastQty.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, timing);
            return _IOSize;
        }
    }

    /// <summary>
    /// An order update as the data server sends it to a client.
    /// </summary>
    public class IncomingOrder : Order
    {
        /// <summary>
        /// IncomingOrder has the same fields and read/write code as Order; only the size given to
        /// Header and the message type differ.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(IncomingOrder));

        /// <summary>
        /// Tagged OMS_ORDERS2 instead of Order.
        /// </summary>
        public IncomingOrder()
            : base(_IOSize, MessageType.OMS_ORDERS2)
        {
        }

    }

    /// <summary>
    /// A conditional order: the order, its condition and the order it refers to.
    /// </summary>
    public class OrderConditional : Order
    {
        /// <summary>
        /// Passed to Header through Order's protected constructor, together with
        /// MANAGE_CANCEL_ALL_CONDITIONAL_ORDERS_ROUTE.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(OrderConditional));

        public OrderConditional()
            : base(_IOSize, MessageType.MANAGE_CANCEL_ALL_CONDITIONAL_ORDERS_ROUTE)
        {
        }

        /// <summary>
        /// The condition text takes 64 bytes; the referenced order id takes 46, the same width as
        /// the order's own userOrdId.
        /// </summary>
        [IOSize(64)] public FastString condition = new FastString(64);
        [IOSize(46)] public FastString referencedUserOrderId = new FastString(46);

        public string Condition { get => condition.AsString; set => condition.CopyFrom(value, true); }
        public string ReferencedUserOrderId { get => referencedUserOrderId.AsString; set => referencedUserOrderId.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            // Once base.VirtualReadData has returned Order's size, offset sits past the whole
            // Order layout, and the two extra strings follow there.
            offset += base.VirtualReadData(buffer, offset);
            offset += condition.VirtualReadData(buffer, offset);
            offset += referencedUserOrderId.VirtualReadData(buffer, offset);
            // Returns this class's size, not Order's.
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            // Written in the same order as it is read: the Order part, then condition, then the
            // referenced id.
            offset += base.VirtualWriteData(buffer, offset);
            offset += condition.VirtualWriteData(buffer, offset);
            offset += referencedUserOrderId.VirtualWriteData(buffer, offset);
            return _IOSize;
        }
    }

    /// <summary>
    /// Asks to cancel an order by account and user order id.
    /// </summary>
    public class CancelOrderReq : Header
    {
        /// <summary>
        /// Its constructor tags the message ORD_CANCEL_REQUEST_ROUTE.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(CancelOrderReq));

        public CancelOrderReq()
            : base(_IOSize, MessageType.ORD_CANCEL_REQUEST_ROUTE)
        {
        }

        [IOSize(16)] public FastString account = new FastString(16);
        [IOSize(46)] public FastString userOrdId = new FastString(46);
        /// <summary>
        /// cancelOrdId has the same 46-byte width as userOrdId.
        /// </summary>
        [IOSize(46)] public FastString cancelOrdId = new FastString(46);

        public string Account { get => account.AsString; set => account.CopyFrom(value, true); }
        public string UserOrdId { get => userOrdId.AsString; set => userOrdId.CopyFrom(value, true); }
        public string CancelOrdId { get => cancelOrdId.AsString; set => cancelOrdId.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            // The order is header, account, userOrdId, cancelOrdId, and VirtualWriteData uses the
            // same order.
            offset += base.VirtualReadData(buffer, offset);
            offset += account.VirtualReadData(buffer, offset);
            offset += userOrdId.VirtualReadData(buffer, offset);
            offset += cancelOrdId.VirtualReadData(buffer, offset);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += account.VirtualWriteData(buffer, offset);
            offset += userOrdId.VirtualWriteData(buffer, offset);
            offset += cancelOrdId.VirtualWriteData(buffer, offset);
            return _IOSize;
        }
    }

    /// <summary>
    /// Times (epoch seconds), ids, text and fill of an order.
    /// </summary>
    public class OrderDetails1 : Header, IOrderDetails1
    {
        internal static int _IOSize = IOReady.SizeOf(typeof(OrderDetails1));

        public OrderDetails1()
            : base(_IOSize, MessageType.OrderDetails1)
        {
        }

        /// <summary>
        /// symc carries the symbol code, as in Order, behind both SymbolCode and SymCode.
        /// </summary>
        public uint symc;
        [IOSize(46)] public FastString userOrdId = new FastString(46);
        [IOSize(46)] public FastString cancelOrdId = new FastString(46);
        /// <summary>
        /// created and updated are doubles on the wire. IOrderDetails1 hands them out as ulong,
        /// which drops any fraction: 12345.9 becomes 12345.
        /// </summary>
        public double created;
        public double updated;
        /// <summary>
        /// DBOrderId and RiskOrderId are public fields with no property wrapper; the interface
        /// members read them directly.
        /// </summary>
        public int DBOrderId;
        public long RiskOrderId;
        [IOSize(16)] public FastString origTrader = new FastString(16);
        [IOSize(60)] public FastString text = new FastString(60);
        public ProtocolDecimal ordPegDiff = new ProtocolDecimal();
        public ProtocolDecimal lastPrice = new ProtocolDecimal();
        public ProtocolDecimal lastQty = new ProtocolDecimal();
        public ProtocolDecimal priceRef = new ProtocolDecimal();
        public long open;
        /// <summary>
        /// optionAttribute is a char, read and written like the other fields.
        /// </summary>
        public char optionAttribute;

        public override uint SymbolCode { get => symc; set => symc = value; }
        public uint SymCode { get => symc; set => symc = value; }
        public string UserOrdId { get => userOrdId.AsString; set => userOrdId.CopyFrom(value, true); }
        public string CancelOrdId { get => cancelOrdId.AsString; set => cancelOrdId.CopyFrom(value, true); }
        public double Created { get => created; set => created = value; }
        public double Updated { get => updated; set => updated = value; }
        public string OrigTrader { get => origTrader.AsString; set => origTrader.CopyFrom(value, true); }
        public string Text { get => text.AsString; set => text.CopyFrom(value, true); }
        public decimal OrdPegDiff { get => ordPegDiff.Value; set => ordPegDiff.Value = value; }
        public decimal LastPrice { get => lastPrice.Value; set => lastPrice.Value = value; }
        public decimal LastQty { get => lastQty.Value; set => lastQty.Value = value; }
        public decimal PriceRef { get => priceRef.Value; set => priceRef.Value = value; }
        public long Open { get => open; set => open = value; }
        public char OptionAttribute { get => optionAttribute; set => optionAttribute = value; }
        /// <summary>
        /// The explicit IOrderDetails1 members convert the wire types to what the interface asks
        /// for, on every read.
        /// </summary>
        string IOrderDetails1.CancelOrdId => CancelOrdId;
        ulong IOrderDetails1.Created => (ulong)created;
        ulong IOrderDetails1.Updated => (ulong)updated;
        /// <summary>
        /// decimal values are converted to double for the interface; digits beyond double precision
        /// are rounded.
        /// </summary>
        double IOrderDetails1.LastPrice => (double)LastPrice;
        /// <summary>
        /// LAstQty, spelled as the interface spells it, truncates the decimal quantity toward zero:
        /// 150.6 becomes 150. A decimal outside the range of long throws OverflowException.
        /// </summary>
        long IOrderDetails1.LAstQty => (long)LastQty;
        double IOrderDetails1.OrdPegDiff => (double)OrdPegDiff;
        double IOrderDetails1.PriceRef => (double)PriceRef;
        ulong IOrderDetails1.RiskOrderId => (ulong)RiskOrderId;
        int IOrderDetails1.DBOrderId => DBOrderId;

        /// <summary>
        /// Fields are read in declared order, and VirtualWriteData writes the same sequence.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out symc);
            offset += userOrdId.VirtualReadData(buffer, offset);
            offset += cancelOrdId.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out created);
            offset += IOReady.ReadMember(buffer, offset, out updated);
            offset += IOReady.ReadMember(buffer, offset, out DBOrderId);
            offset += IOReady.ReadMember(buffer, offset, out RiskOrderId);
            offset += origTrader.VirtualReadData(buffer, offset);
            offset += text.VirtualReadData(buffer, offset);
            offset += ordPegDiff.VirtualReadData(buffer, offset);
            offset += lastPrice.VirtualReadData(buffer, offset);
            offset += lastQty.VirtualReadData(buffer, offset);
            offset += priceRef.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out open);
            offset += IOReady.ReadMember(buffer, offset, out optionAttribute);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, symc);
            offset += userOrdId.VirtualWriteData(buffer, offset);
            offset += cancelOrdId.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, created);
            offset += IOReady.WriteMember(buffer, offset, updated);
            offset += IOReady.WriteMember(buffer, offset, DBOrderId);
            offset += IOReady.WriteMember(buffer, offset, RiskOrderId);
            offset += origTrader.VirtualWriteData(buffer, offset);
            offset += text.VirtualWriteData(buffer, offset);
            offset += ordPegDiff.VirtualWriteData(buffer, offset);
            offset += lastPrice.VirtualWriteData(buffer, offset);
            offset += lastQty.VirtualWriteData(buffer, offset);
            offset += priceRef.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, open);
            offset += IOReady.WriteMember(buffer, offset, optionAttribute);
            return _IOSize;
        }
    }

    /// <summary>
    /// Trader, branch and order number of an order, and the symbol it traded as.
    /// </summary>
    public class OrderDetails2 : Header
    {
        internal static int _IOSize = IOReady.SizeOf(typeof(OrderDetails2));

        public OrderDetails2()
            : base(_IOSize, MessageType.OrderDetails2)
        {
        }

        /// <summary>
        /// tradedSymbol has the same 32-byte width as Order.tradedSymbol, and userOrdId the same
        /// 46-byte width as Order.userOrdId.
        /// </summary>
        public uint symc;
        [IOSize(46)] public FastString userOrdId = new FastString(46);
        [IOSize(16)] public FastString trader = new FastString(16);
        [IOSize(16)] public FastString branch = new FastString(16);
        [IOSize(46)] public FastString orderNr = new FastString(46);
        [IOSize(32)] public FastString tradedSymbol = new FastString(32);

        public override uint SymbolCode { get => symc; set => symc = value; }
        public uint SymCode { get => symc; set => symc = value; }
        public string UserOrdId { get => userOrdId.AsString; set => userOrdId.CopyFrom(value, true); }
        public string Trader { get => trader.AsString; set => trader.CopyFrom(value, true); }
        public string Branch { get => branch.AsString; set => branch.CopyFrom(value, true); }
        public string OrderNr { get => orderNr.AsString; set => orderNr.CopyFrom(value, true); }
        public string TradedSymbol { get => tradedSymbol.AsString; set => tradedSymbol.CopyFrom(value, true); }

        /// <summary>
        /// Reads the header and symc, then the five strings in declared order, each moving offset
        /// by what it returns.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out symc);
            offset += userOrdId.VirtualReadData(buffer, offset);
            offset += trader.VirtualReadData(buffer, offset);
            offset += branch.VirtualReadData(buffer, offset);
            offset += orderNr.VirtualReadData(buffer, offset);
            offset += tradedSymbol.VirtualReadData(buffer, offset);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, symc);
            offset += userOrdId.VirtualWriteData(buffer, offset);
            offset += trader.VirtualWriteData(buffer, offset);
            offset += branch.VirtualWriteData(buffer, offset);
            offset += orderNr.VirtualWriteData(buffer, offset);
            offset += tradedSymbol.VirtualWriteData(buffer, offset);
            return _IOSize;
        }
    }

    /// <summary>
    /// A position of an account in a symbol: shares (in, out, open), prices, realized result, side,
    /// option terms and times.
    /// </summary>
    public class Position : Header
    {
        /// <summary>
        /// As with Order, IncomingPosition passes its own size through the protected constructor.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(Position));

        public Position()
            : base(_IOSize, MessageType.Position)
        {
        }

        protected Position(int ioSize, MessageType msgType)
            : base(ioSize, msgType)
        {
        }

        public uint symc;
        [IOSize(16)] public FastString account = new FastString(16);
        public ProtocolEnum<FixAccountType, sbyte> accountType = new ProtocolEnum<FixAccountType, sbyte>();
        /// <summary>
        /// dayOvr is a 10-byte text field that nothing here interprets.
        /// </summary>
        [IOSize(10)] public FastString dayOvr = new FastString(10);
        /// <summary>
        /// dbAccountId is an unsigned 32-bit value, while dbPositionId is a long, the same type as
        /// PositionDetails.dbPositionId.
        /// </summary>
        public uint dbAccountId;
        public long dbPositionId;
        /// <summary>
        /// The option expiry here is a long, not a DateTime as in Order.dtOptExpire; DTOptExp
        /// passes it through unchanged.
        /// </summary>
        public long dtOptExp;
        public ProtocolDecimal priceAvg = new ProtocolDecimal();
        public ProtocolDecimal priceClose = new ProtocolDecimal();
        public ProtocolDecimal priceOpen = new ProtocolDecimal();
        public ProtocolDecimal priceStrike = new ProtocolDecimal();
        public ProtocolEnum<FixPutCall, sbyte> putCall = new ProtocolEnum<FixPutCall, sbyte>();
        public ProtocolDecimal realized = new ProtocolDecimal();
        public ProtocolEnum<SecurityType, byte> securityType = new ProtocolEnum<SecurityType, byte>();
        /// <summary>
        /// shares, sharesIn and sharesOut are three separate decimals; nothing in this class keeps
        /// them consistent with one another.
        /// </summary>
        public ProtocolDecimal shares = new ProtocolDecimal();
        public ProtocolDecimal sharesIn = new ProtocolDecimal();
        public ProtocolDecimal sharesOut = new ProtocolDecimal();
        /// <summary>
        /// The side uses FixPositionSide, not the FixSide that Order uses.
        /// </summary>
        public ProtocolEnum<FixPositionSide, byte> side = new ProtocolEnum<FixPositionSide, byte>();
        [IOSize(32)] public FastString symbol = new FastString(32);
        [IOSize(32)] public FastString tradedSymbol = new FastString(32);
        public DateTime createdDate;
        public DateTime updatedDate;
        /// <summary>
        /// A raw byte, cast to TimingEnum by Timing as in Order.
        /// </summary>
        public byte timing;

        public override uint SymbolCode { get => symc; set => symc = value; }
        public uint SymCode { get => symc; set => symc = value; }
        public string Account { get => account.AsString; set => account.CopyFrom(value, true); }
        public FixAccountType AccountType { get => accountType.Enum; set => accountType.Enum = value; }
        public string DayOvr { get => dayOvr.AsString; set => dayOvr.CopyFrom(value, true); }
        public uint DBAccountId { get => dbAccountId; set => dbAccountId = value; }
        public long DBPositionId { get => dbPositionId; set => dbPositionId = value; }
        public long DTOptExp { get => dtOptExp; set => dtOptExp = value; }
        public decimal PriceAvg { get => priceAvg.Value; set => priceAvg.Value = value; }
        public decimal PriceClose { get => priceClose.Value; set => priceClose.Value = value; }
        public decimal PriceOpen { get => priceOpen.Value; set => priceOpen.Value = value; }
        public decimal PriceStrike { get => priceStrike.Value; set => priceStrike.Value = value; }
        public FixPutCall PutCall { get => putCall.Enum; set => putCall.Enum = value; }
        public decimal Realized { get => realized.Value; set => realized.Value = value; }
        public SecurityType SecurityType { get => securityType.Enum; set => securityType.Enum = value; }
        public decimal Shares { get => shares.Value; set => shares.Value = value; }
        public decimal SharesIn { get => sharesIn.Value; set => sharesIn.Value = value; }
        public decimal SharesOut { get => sharesOut.Value; set => sharesOut.Value = value; }
        public FixPositionSide Side { get => side.Enum; set => side.Enum = value; }
        public string Symbol { get => symbol.AsString; set => symbol.CopyFrom(value, true); }
        public string TradedSymbol { get => tradedSymbol.AsString; set => tradedSymbol.CopyFrom(value, true); }
        public DateTime CreatedDate { get => createdDate; set => createdDate = value; }
        public DateTime UpdatedDate { get => updatedDate; set => updatedDate = value; }
        public TimingEnum Timing { get => (TimingEnum)timing; set => timing = (byte)value; }

        /// <summary>
        /// Follows the same walk as Order: the header, then each field in declared order, returning
        /// the fixed size.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out symc);
            offset += account.VirtualReadData(buffer, offset);
            offset += accountType.VirtualReadData(buffer, offset);
            offset += dayOvr.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out dbAccountId);
            offset += IOReady.ReadMember(buffer, offset, out dbPositionId);
            offset += IOReady.ReadMember(buffer, offset, out dtOptExp);
            offset += priceAvg.VirtualReadData(buffer, offset);
            offset += priceClose.VirtualReadData(buffer, offset);
            offset += priceOpen.VirtualReadData(buffer, offset);
            offset += priceStrike.VirtualReadData(buffer, offset);
            offset += putCall.VirtualReadData(buffer, offset);
            offset += realized.VirtualReadData(buffer, offset);
            offset += securityType.VirtualReadData(buffer, offset);
            offset += shares.VirtualReadData(buffer, offset);
            offset += sharesIn.VirtualReadData(buffer, offset);
            offset += sharesOut.VirtualReadData(buffer, offset);
            offset += side.VirtualReadData(buffer, offset);
            offset += symbol.VirtualReadData(buffer, offset);
            offset += tradedSymbol.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out createdDate);
            offset += IOReady.ReadMember(buffer, offset, out updatedDate);
            offset += IOReady.ReadMember(buffer, offset, out timing);
            return _IOSize;
        }

        /// <summary>
        /// Any change to the field list must be mirrored here and in VirtualReadData at the same
        /// place.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, symc);
            offset += account.VirtualWriteData(buffer, offset);
            offset += accountType.VirtualWriteData(buffer, offset);
            offset += dayOvr.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, dbAccountId);
            offset += IOReady.WriteMember(buffer, offset, dbPositionId);
            offset += IOReady.WriteMember(buffer, offset, dtOptExp);
            offset += priceAvg.VirtualWriteData(buffer, offset);
            offset += priceClose.VirtualWriteData(buffer, offset);
            offset += priceOpen.VirtualWriteData(buffer, offset);
            offset += priceStrike.VirtualWriteData(buffer, offset);
            offset += putCall.VirtualWriteData(buffer, offset);
            offset += realized.VirtualWriteData(buffer, offset);
            offset += securityType.VirtualWriteData(buffer, offset);
            offset += shares.VirtualWriteData(buffer, offset);
            offset += sharesIn.VirtualWriteData(buffer, offset);
            offset += sharesOut.VirtualWriteData(buffer, offset);
            offset += side.VirtualWriteData(buffer, offset);
            offset += symbol.VirtualWriteData(buffer, offset);
            offset += tradedSymbol.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, createdDate);
            offset += IOReady.WriteMember(buffer, offset, updatedDate);
            offset += IOReady.WriteMember(buffer, offset, timing);
            return _IOSize;
        }
    }

    /// <summary>
    /// A position update as the data server sends it to a client.
    /// </summary>
    public class IncomingPosition : Position
    {
        /// <summary>
        /// IncomingPosition uses Position's layout and read/write code with its own size; its
        /// message type is the same Position that the base class uses.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(IncomingPosition));

        public IncomingPosition()
            : base(_IOSize, MessageType.Position)
        {
        }

    }

    /// <summary>
    /// Details of a position: its database id, times (epoch seconds), branch, option root and
    /// unrealized result.
    /// </summary>
    public class PositionDetails : Header
    {
        internal static int _IOSize = IOReady.SizeOf(typeof(PositionDetails));

        public PositionDetails()
            : base(_IOSize, MessageType.PositionDetail)
        {
        }

        public long dbPositionId;
        /// <summary>
        /// dtCreate and dtUpdate stay doubles; no conversion to DateTime happens in this class.
        /// </summary>
        public double dtCreate;
        public double dtUpdate;
        [IOSize(16)] public FastString branchName = new FastString(16);
        [IOSize(10)] public FastString rootSymbol = new FastString(10);
        /// <summary>
        /// unrealized is a double, unlike the decimal realized in Position.
        /// </summary>
        public double unrealized;

        public long DBPositionId { get => dbPositionId; set => dbPositionId = value; }
        public double DTCreate { get => dtCreate; set => dtCreate = value; }
        public double DTUpdate { get => dtUpdate; set => dtUpdate = value; }
        public string BranchName { get => branchName.AsString; set => branchName.CopyFrom(value, true); }
        public string RootSymbol { get => rootSymbol.AsString; set => rootSymbol.CopyFrom(value, true); }
        public double Unrealized { get => unrealized; set => unrealized = value; }

        /// <summary>
        /// The order is header, id, the two times, branch, root symbol, unrealized, and the write
        /// method follows the same order.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out dbPositionId);
            offset += IOReady.ReadMember(buffer, offset, out dtCreate);
            offset += IOReady.ReadMember(buffer, offset, out dtUpdate);
            offset += branchName.VirtualReadData(buffer, offset);
            offset += rootSymbol.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out unrealized);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, dbPositionId);
            offset += IOReady.WriteMember(buffer, offset, dtCreate);
            offset += IOReady.WriteMember(buffer, offset, dtUpdate);
            offset += branchName.VirtualWriteData(buffer, offset);
            offset += rootSymbol.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, unrealized);
            return _IOSize;
        }
    }

    /// <summary>
    /// A route the user may send orders to, with its feature flags.
    /// </summary>
    public class RouteFeatures : Header
    {
        internal static int _IOSize = IOReady.SizeOf(typeof(RouteFeatures));

        /// <summary>
        /// Its constructor tags the message USER_ROUTE_ADD.
        /// </summary>
        public RouteFeatures()
            : base(_IOSize, MessageType.USER_ROUTE_ADD)
        {
        }

        [IOSize(16)] public FastString route = new FastString(16);
        /// <summary>
        /// Features is a public uint with no wrapper; nothing in this class defines what its bits
        /// mean.
        /// </summary>
        public uint Features;

        public string Route { get => route.AsString; set => route.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += route.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out Features);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += route.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, Features);
            return _IOSize;
        }
    }

    /// <summary>
    /// Buying power and equity of an account.
    /// </summary>
    public class AccountInfo : Header
    {
        internal static int _IOSize = IOReady.SizeOf(typeof(AccountInfo));

        /// <summary>
        /// The constructor tags the message OPEN_POSITION. QuotesProtocol.RequestChangeAccount
        /// overwrites MsgType with OPEN_POSITIONS and sets only the account, leaving the three
        /// numbers at 0.
        /// </summary>
        public AccountInfo()
            : base(_IOSize, MessageType.OPEN_POSITION)
        {
        }

        [IOSize(16)] public FastString account = new FastString(16);
        /// <summary>
        /// BuyingPower, Equity and Realized are doubles with no property wrappers, written in this
        /// order after the account.
        /// </summary>
        public double BuyingPower;
        public double Equity;
        public double Realized;

        public string Account { get => account.AsString; set => account.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += account.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out BuyingPower);
            offset += IOReady.ReadMember(buffer, offset, out Equity);
            offset += IOReady.ReadMember(buffer, offset, out Realized);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += account.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, BuyingPower);
            offset += IOReady.WriteMember(buffer, offset, Equity);
            offset += IOReady.WriteMember(buffer, offset, Realized);
            return _IOSize;
        }
    }

    /// <summary>
    /// One branch of a firm as answered to a branch-list request.
    /// </summary>
    public class BranchList : Header, IBranchList
    {
        internal static int _IOSize = IOReady.SizeOf(typeof(BranchList));

        /// <summary>
        /// The same type serves as the request that QuotesProtocol.Request_Branch_List sends, with
        /// only RequestId filled in, and as the received message raised through
        /// OnProtocolOldBranchListMessage.
        /// </summary>
        public BranchList()
            : base(_IOSize, MessageType.DEFINE_BRANCH_SYMBOLS)
        {
        }

        public uint requestID;
        [IOSize(32)] public FastString branchName = new FastString(32);
        [IOSize(32)] public FastString firmName = new FastString(32);
        /// <summary>
        /// branchID and firmID are longs, the same type as ShortLocate's branchID and firmID.
        /// </summary>
        public long branchID;
        public long firmID;
        /// <summary>
        /// A raw byte, cast to TimingEnum by Timing.
        /// </summary>
        public byte timing;

        public uint RequestId { get => requestID; set => requestID = value; }
        public string BranchName { get => branchName.AsString; set => branchName.CopyFrom(value, true); }
        public string FirmName { get => firmName.AsString; set => firmName.CopyFrom(value, true); }
        public long BranchId { get => branchID; set => branchID = value; }
        public long FirmId { get => firmID; set => firmID = value; }
        public TimingEnum Timing { get => (TimingEnum)timing; set => timing = (byte)value; }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out requestID);
            offset += branchName.VirtualReadData(buffer, offset);
            offset += firmName.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out branchID);
            offset += IOReady.ReadMember(buffer, offset, out firmID);
            offset += IOReady.ReadMember(buffer, offset, out timing);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, requestID);
            offset += branchName.VirtualWriteData(buffer, offset);
            offset += firmName.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, branchID);
            offset += IOReady.WriteMember(buffer, offset, firmID);
            offset += IOReady.WriteMember(buffer, offset, timing);
            return _IOSize;
        }
    }

    /// <summary>
    /// Asks for (and answers with) the number of accounts a user is entitled to.
    /// </summary>
    public class EntitledAcNo : Header
    {
        internal static int _IOSize = IOReady.SizeOf(typeof(EntitledAcNo));

        /// <summary>
        /// QuotesProtocol.Request_Entitled_Accounts sends an instance exactly as given, and
        /// received ones are raised through OnProtocolOldEntitledAcNoMessage.
        /// </summary>
        public EntitledAcNo()
            : base(_IOSize, MessageType.ENTITLED_AC_NO_COUNT)
        {
        }

        public uint requestID;
        [IOSize(32)] public FastString userName = new FastString(32);
        /// <summary>
        /// count is a uint, wider than the ushort count of EntitledAccounts.
        /// </summary>
        public uint count;

        public uint RequestID { get => requestID; set => requestID = value; }
        public string UserName { get => userName.AsString; set => userName.CopyFrom(value, true); }
        public uint Count { get => count; set => count = value; }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out requestID);
            offset += userName.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out count);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, requestID);
            offset += userName.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, count);
            return _IOSize;
        }
    }

    /// <summary>
    /// The accounts a user is entitled to: a count, then that many 16-byte account names.
    /// </summary>
    public class EntitledAccounts : Header
    {
        internal static int _IOSize = IOReady.SizeOf(typeof(EntitledAccounts));

        public EntitledAccounts()
            : base(_IOSize, MessageType.ENTITLED_ACCOUNTS)
        {
        }

        /// <summary>
        /// count drives both loops below; as a ushort it allows at most 65535 names.
        /// </summary>
        public ushort count;

        /// <summary>
        /// account_len sizes the FastString reused in both read and write, so changing it changes
        /// where every name sits on the wire.
        /// </summary>
        private const int account_len = 16;
        /// <summary>
        /// Accounts is marked IOExclude and is handled by hand in the two methods below.
        /// </summary>
        [IOExclude] public List<string> Accounts = new List<string>();

        /// <summary>
        /// The length varies, so the result is the bytes actually consumed, measured from start.
        /// Example: with count 3 it is the header, the count field and 3 × 16 = 48 bytes of names.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            int start = offset;
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out count);
            // One FastString is reused; each name is taken out with AsString before the next read
            // fills the buffer again.
            var name = new FastString(account_len);
            // Cleared first, so reading into a reused instance does not append to names from an
            // earlier message.
            Accounts.Clear();
            for (int i = 0; i < count; i++)
            {
                offset += name.VirtualReadData(buffer, offset);
                Accounts.Add(name.AsString);
            }
            return offset - start;
        }

        /// <summary>
        /// Writes count names, not Accounts.Count, so count must be set to match; a count above
        /// Accounts.Count makes Accounts[i] throw ArgumentOutOfRangeException.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            int start = offset;
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, count);
            var name = new FastString(account_len);
            for (int i = 0; i < count; i++)
            {
                // Each name is copied into the shared 16-byte buffer just before it is written.
                name.CopyFrom(Accounts[i], true);
                offset += name.VirtualWriteData(buffer, offset);
            }
            // Returns the header, the count and 16 bytes per name, the same measure the read uses.
            return offset - start;
        }
    }

    /// <summary>
    /// A short-locate request or answer: the request and short-list ids, branch and account, shares
    /// asked (locateShares, negative for a release) and filled (shares), symbol, times (epoch
    /// seconds), action, status, price, firm, locate type and text.
    /// </summary>
    public class ShortLocate : Header, IShortLocate
    {
        internal static int _IOSize = IOReady.SizeOf(typeof(ShortLocate));

        /// <summary>
        /// Tagged SSE; IncomingShortLocate and ShortLocateEx use the same type with their own sizes
        /// through the protected constructor.
        /// </summary>
        public ShortLocate()
            : base(_IOSize, MessageType.SSE)
        {
        }

        protected ShortLocate(int ioSize, MessageType msgType)
            : base(ioSize, msgType)
        {
        }

        public uint requestID;
        public long shortListID;
        public long branchID;
        public long accountID;
        /// <summary>
        /// shares and locateShares are both signed ints and sit apart in the layout: shares comes
        /// before the symbol, locateShares after the price.
        /// </summary>
        public int shares;
        [IOSize(32)] public FastString symbol = new FastString(32);
        /// <summary>
        /// 0 stands for "no time" in both directions: RequestShortLocate writes 0 for
        /// DateTime.MinValue, and the DT properties read 0 back as MinValue.
        /// </summary>
        public double createdDate;
        public double updatedDate;
        /// <summary>
        /// actionType holds the action as text of up to 32 bytes, in the form RequestShortLocate
        /// writes it.
        /// </summary>
        [IOSize(32)] public FastString actionType = new FastString(32);
        /// <summary>
        /// locateStatus is 16 bytes of text, though only its first character is interpreted.
        /// </summary>
        [IOSize(16)] public FastString locateStatus = new FastString(16);
        public double locatePrice;
        public int locateShares;
        public long firmID;
        /// <summary>
        /// A raw byte; RequestShortLocate fills it with the proxy's LocateType cast to byte.
        /// </summary>
        public byte locateType;
        [IOSize(64)] public FastString text = new FastString(64);

        public string Symbol { get => symbol.AsString; set => symbol.CopyFrom(value, true); }
        /// <summary>
        /// Seconds are scaled to milliseconds and truncated: 90.5 gives 90,500 ms, and 90.0004
        /// gives 90,000 ms. The result is a UTC DateTime.
        /// </summary>
        public DateTime CreatedDateDT => createdDate == 0 ? DateTime.MinValue : DateTimeOffset.FromUnixTimeMilliseconds((long)(createdDate * 1000)).UtcDateTime;
        public DateTime UpdatedDateDT => updatedDate == 0 ? DateTime.MinValue : DateTimeOffset.FromUnixTimeMilliseconds((long)(updatedDate * 1000)).UtcDateTime;
        public byte LocateType { get => locateType; set => locateType = value; }

        /// <summary>
        /// The explicit IShortLocate members expose the raw fields without conversion, except
        /// LocateStatus.
        /// </summary>
        uint IShortLocate.RequestID => requestID;
        long IShortLocate.ShortListID => shortListID;
        long IShortLocate.BranchID => branchID;
        long IShortLocate.AccountID => accountID;
        int IShortLocate.Shares => shares;
        string IShortLocate.ActionType => actionType.AsString;
        /// <summary>
        /// The status travels as text whose first character is the FIX order status code.
        /// </summary>
        FixOrderStatus IShortLocate.LocateStatus => string.IsNullOrEmpty(locateStatus.AsString) ? FixOrderStatus.None : (FixOrderStatus)(byte)locateStatus.AsString[0];
        double IShortLocate.LocatePrice => locatePrice;
        int IShortLocate.LocateShares => locateShares;
        string IShortLocate.Text => text.AsString;

        /// <summary>
        /// Reads in declared order; VirtualWriteData keeps the same sequence, so both must change
        /// together.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out requestID);
            offset += IOReady.ReadMember(buffer, offset, out shortListID);
            offset += IOReady.ReadMember(buffer, offset, out branchID);
            offset += IOReady.ReadMember(buffer, offset, out accountID);
            offset += IOReady.ReadMember(buffer, offset, out shares);
            offset += symbol.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out createdDate);
            offset += IOReady.ReadMember(buffer, offset, out updatedDate);
            offset += actionType.VirtualReadData(buffer, offset);
            offset += locateStatus.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out locatePrice);
            offset += IOReady.ReadMember(buffer, offset, out locateShares);
            offset += IOReady.ReadMember(buffer, offset, out firmID);
            offset += IOReady.ReadMember(buffer, offset, out locateType);
            offset += text.VirtualReadData(buffer, offset);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, requestID);
            offset += IOReady.WriteMember(buffer, offset, shortListID);
            offset += IOReady.WriteMember(buffer, offset, branchID);
            offset += IOReady.WriteMember(buffer, offset, accountID);
            offset += IOReady.WriteMember(buffer, offset, shares);
            offset += symbol.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, createdDate);
            offset += IOReady.WriteMember(buffer, offset, updatedDate);
            offset += actionType.VirtualWriteData(buffer, offset);
            offset += locateStatus.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, locatePrice);
            offset += IOReady.WriteMember(buffer, offset, locateShares);
            offset += IOReady.WriteMember(buffer, offset, firmID);
            offset += IOReady.WriteMember(buffer, offset, locateType);
            offset += text.VirtualWriteData(buffer, offset);
            return _IOSize;
        }
    }

    /// <summary>
    /// A short-locate answer as the data server sends it.
    /// </summary>
    public class IncomingShortLocate : ShortLocate
    {
        /// <summary>
        /// IncomingShortLocate uses ShortLocate's layout and read/write code with its own size,
        /// under the same SSE type.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(IncomingShortLocate));

        public IncomingShortLocate()
            : base(_IOSize, MessageType.SSE)
        {
        }

    }

    /// <summary>
    /// A short-locate answer with the filled quantity and the locate id.
    /// </summary>
    public class ShortLocateEx : ShortLocate
    {
        internal static int _IOSize = IOReady.SizeOf(typeof(ShortLocateEx));

        public ShortLocateEx()
            : base(_IOSize, MessageType.SSE)
        {
        }

        /// <summary>
        /// FilledQuantity is unsigned, unlike the signed share counts of the base class.
        /// </summary>
        public uint FilledQuantity;
        [IOSize(32)] public FastString locateId = new FastString(32);

        public string LocateId { get => locateId.AsString; set => locateId.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            // The base read returns ShortLocate's fixed size, so FilledQuantity and locateId start
            // right after the ShortLocate layout.
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out FilledQuantity);
            offset += locateId.VirtualReadData(buffer, offset);
            // Returns this class's size, not ShortLocate's.
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            // Written in the same order as read: the ShortLocate part, FilledQuantity, locateId.
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, FilledQuantity);
            offset += locateId.VirtualWriteData(buffer, offset);
            return _IOSize;
        }
    }

    /// <summary>
    /// Asks for the short-locate price of a symbol.
    /// </summary>
    public class ShortQuoteRequest : Header
    {
        internal static int _IOSize = IOReady.SizeOf(typeof(ShortQuoteRequest));

        public ShortQuoteRequest(uint requestId)
            : base(_IOSize, MessageType.SHORT_QUOTE_REQUEST)
        {
            // RequestId is set after the Header constructor has run.
            RequestId = requestId;
        }

        /// <summary>
        /// The parameterless form uses request id 0; QuotesProtocol.ShortQuoteRequest builds the
        /// message this way.
        /// </summary>
        public ShortQuoteRequest()
            : this(0u)
        {
        }

        [IOSize(32)] public FastString symbol = new FastString(32);
        [IOSize(16)] public FastString account = new FastString(16);
        public uint RequestId;
        /// <summary>
        /// IsBackOffice is a byte, which QuotesProtocol sets to 1 for back office and 0 otherwise.
        /// </summary>
        public byte IsBackOffice;

        public string Symbol { get => symbol.AsString; set => symbol.CopyFrom(value, true); }
        public string Account { get => account.AsString; set => account.CopyFrom(value, true); }

        /// <summary>
        /// The order is symbol, account, then the id and the flag, and VirtualWriteData keeps the
        /// same order.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += symbol.VirtualReadData(buffer, offset);
            offset += account.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out RequestId);
            offset += IOReady.ReadMember(buffer, offset, out IsBackOffice);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += symbol.VirtualWriteData(buffer, offset);
            offset += account.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, RequestId);
            offset += IOReady.WriteMember(buffer, offset, IsBackOffice);
            return _IOSize;
        }
    }

    /// <summary>
    /// The short-locate price of a symbol, the quantity available and when the price was set
    /// (epoch seconds).
    /// </summary>
    public class ShortQuoteResponse : Header, IShortQuoteResponse
    {
        internal static int _IOSize = IOReady.SizeOf(typeof(ShortQuoteResponse));

        public ShortQuoteResponse()
            : base(_IOSize, MessageType.SHORT_QUOTE_RESPONSE)
        {
        }

        [IOSize(32)] public FastString symbol = new FastString(32);
        public uint requestID;
        public double locatePrice;
        /// <summary>
        /// available is an unsigned count; updatedDate stays a double of epoch seconds, with no
        /// DateTime conversion here.
        /// </summary>
        public uint available;
        public double updatedDate;

        public string Symbol { get => symbol.AsString; set => symbol.CopyFrom(value, true); }
        public uint RequestID { get => requestID; set => requestID = value; }
        public double LocatePrice { get => locatePrice; set => locatePrice = value; }
        public uint Available { get => available; set => available = value; }
        public double UpdatedDate { get => updatedDate; set => updatedDate = value; }

        /// <summary>
        /// The order is symbol, request id, price, available, updated time, and the write method
        /// matches it.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += symbol.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out requestID);
            offset += IOReady.ReadMember(buffer, offset, out locatePrice);
            offset += IOReady.ReadMember(buffer, offset, out available);
            offset += IOReady.ReadMember(buffer, offset, out updatedDate);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += symbol.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, requestID);
            offset += IOReady.WriteMember(buffer, offset, locatePrice);
            offset += IOReady.WriteMember(buffer, offset, available);
            offset += IOReady.WriteMember(buffer, offset, updatedDate);
            return _IOSize;
        }
    }

    /// <summary>
    /// Asks for the earnings dates of a symbol.
    /// </summary>
    public class EarningReq : Header
    {
        internal static int _IOSize = IOReady.SizeOf(typeof(EarningReq));

        /// <summary>
        /// This class and every other earnings class in this file are tagged MessageType.NONE.
        /// </summary>
        public EarningReq()
            : base(_IOSize, MessageType.NONE)
        {
        }

        /// <summary>
        /// Lets InternalEarningReq add a field behind the symbol, with its own size.
        /// </summary>
        protected EarningReq(int ioSize, MessageType msgType)
            : base(ioSize, msgType)
        {
        }

        [IOSize(32)] public FastString symbol = new FastString(32);

        public string Symbol { get => symbol.AsString; set => symbol.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += symbol.VirtualReadData(buffer, offset);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += symbol.VirtualWriteData(buffer, offset);
            return _IOSize;
        }
    }

    /// <summary>
    /// The earnings request as passed between servers.
    /// </summary>
    public class InternalEarningReq : EarningReq
    {
        internal static int _IOSize = IOReady.SizeOf(typeof(InternalEarningReq));

        public InternalEarningReq()
            : base(_IOSize, MessageType.NONE)
        {
        }

        /// <summary>
        /// ClientId follows the base layout and is read and written after the symbol.
        /// </summary>
        public uint ClientId;

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            // The base read returns EarningReq's size, which places ClientId right after the
            // symbol.
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out ClientId);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, ClientId);
            return _IOSize;
        }
    }

    /// <summary>
    /// An earnings date (yyyymmdd) of a symbol and its time of day code.
    /// </summary>
    public class EarningsResp : Header
    {
        internal static int _IOSize = IOReady.SizeOf(typeof(EarningsResp));

        public EarningsResp()
            : base(_IOSize, MessageType.NONE)
        {
        }

        /// <summary>
        /// Lets InternalEarningResp extend this layout with its own size.
        /// </summary>
        protected EarningsResp(int ioSize, MessageType msgType)
            : base(ioSize, msgType)
        {
        }

        [IOSize(32)] public FastString symbol = new FastString(32);
        /// <summary>
        /// Date stays a plain uint; nothing in this class parses or checks it.
        /// </summary>
        public uint Date;
        /// <summary>
        /// TimeOfDay is a raw byte code passed through unchanged.
        /// </summary>
        public byte TimeOfDay;

        public string Symbol { get => symbol.AsString; set => symbol.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += symbol.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out Date);
            offset += IOReady.ReadMember(buffer, offset, out TimeOfDay);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += symbol.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, Date);
            offset += IOReady.WriteMember(buffer, offset, TimeOfDay);
            return _IOSize;
        }
    }

    /// <summary>
    /// The earnings answer as passed between servers.
    /// </summary>
    public class InternalEarningResp : EarningsResp
    {
        internal static int _IOSize = IOReady.SizeOf(typeof(InternalEarningResp));

        public InternalEarningResp()
            : base(_IOSize, MessageType.NONE)
        {
        }

        /// <summary>
        /// ClientId comes after Date and TimeOfDay in the layout.
        /// </summary>
        public uint ClientId;

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            // The base read returns EarningsResp's size, so ClientId starts right after the base
            // fields.
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out ClientId);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, ClientId);
            return _IOSize;
        }
    }
}
