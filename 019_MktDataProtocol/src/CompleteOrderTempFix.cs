/*
 * Bundles one order record, split across three fixed-size wire parts (Order, OrderDetails1,
 * OrderDetails2), behind the IOMSOrder property set so callers can treat it as a single order.
 * Most properties pass straight through to one part, while UserOrdId, Instructions, TradedSymbol,
 * StartTime, LastUpdated and OrderId write to several parts to keep them in step.
 * ResetMessageTypes picks the outer and per-part message types from the static
 * Header.UseOrderRevamp flag and sets Len to the combined part size. Binary IO writes and reads
 * the three parts back to back in a fixed order, and CopyTo fills the parts from another
 * IOMSOrder.
 */
using System;
using System.Runtime.Serialization;
using BaseUtils;
using BaseUtils.FixAPI;
using BaseUtils.FixAPI.Enums;
using BaseUtils.Markets;
using MessagePack;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Enums;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.DataClient.Types;
using RalvoLio.Models.Risk.Interfaces;

namespace MktDataProtocol
{
    /// <summary>
    /// MessagePack keys are property names here (the true argument), separate from the hand-laid
    /// binary layout in VirtualWriteData/VirtualReadData.
    /// </summary>
    [MessagePackObject(true)]
    public class CompleteOrderTempFix : IOReady, IMessage, IBaseMessage, IOMSOrder, IBaseOrder, IClientEntity
    {
        /// <summary>
        /// Wire size of the three parts laid end to end; both IO methods return it and
        /// ResetMessageTypes copies it into Len, so it must match what the parts actually write.
        /// </summary>
        private static int _IOSize = SizeOf(typeof(Order)) + SizeOf(typeof(OrderDetails1)) + SizeOf(typeof(OrderDetails2));
        /// <summary>
        /// IOExclude keeps it out of the binary layout and IgnoreDataMember out of attribute-driven
        /// serialization, so the reference lives only in memory.
        /// </summary>
        [IOExclude]
        [IgnoreDataMember] public object RiskServerAccountInterfaceObj { get; set; }

        /// <summary>
        /// Replaces the initializer-built parts with fresh ones, then stamps the streaming message
        /// types and Len so a default instance is ready to write.
        /// </summary>
        public CompleteOrderTempFix()
        {
            Order = new Order();
            OrderDetails1 = new OrderDetails1();
            OrderDetails2 = new OrderDetails2();
            ResetMessageTypes();
        }
        /// <summary>
        /// Builds an order request rather than a streaming record: each part gets its own per-part
        /// type, Instructions 36 for an update or 0 otherwise, and the user order id.
        /// ResetMessageTypes is not called, so Len stays 0 unless set later.
        /// </summary>
        public CompleteOrderTempFix(string account, string userOrderId, bool isUpdate)
        {
            Order.MsgType = MessageType.Order;
            Order.Instructions = isUpdate ? (byte)36 : (byte)0;
            OrderDetails1.MsgType = MessageType.OrderDetails1;
            OrderDetails1.Instructions = isUpdate ? (byte)36 : (byte)0;
            OrderDetails2.MsgType = MessageType.OrderDetails2;
            OrderDetails2.Instructions = isUpdate ? (byte)36 : (byte)0;

            Order.Account = account;
            Order.UserOrdId = userOrderId;
            OrderDetails1.UserOrdId = userOrderId;
            OrderDetails2.UserOrdId = userOrderId;

            // With the flag on, only the outer MsgType changes to OrderRevamp; the per-part types
            // set above are kept.
            if (Header.UseOrderRevamp == true)
            {
                MsgType = MessageType.OrderRevamp;
            }
        }
        /// <summary>
        /// Copies from the argument into this instance's parts. It writes part fields directly, so
        /// UserOrdId reaches only Order and TradedSymbol only OrderDetails2, unlike the setters
        /// below; times are stored as epoch values and the id goes to DBOrderId via an int cast and
        /// to RiskOrderId in full. Message types, Len and SymCode are left alone.
        /// </summary>
        public void CopyTo(IOMSOrder order)
        {
            Order.Symbol = order.Symbol;
            Order.Side = order.Side;
            Order.Quantity = order.Quantity;
            Order.LvsQty = order.LvsQty;
            Order.Cancelled = order.Cancelled;
            Order.PriceLMT = order.PriceLMT;
            Order.Route = order.Route;
            Order.Status = order.Status;
            Order.Tif = order.Tif;
            Order.Type = order.Type;
            Order.AccountType = order.AccountType;
            Order.Account = order.Account;
            Order.CliOrdId = order.CliOrdId;
            Order.PriceAvg = order.PriceAvg;
            Order.RootSymbol = order.RootSymbol;
            Order.SecurityType = order.SecurityType;
            Order.PutCall = order.PutCall;
            Order.PriceStrike = order.PriceStrike;
            Order.DTOptExpire = order.DTOptExpire;
            Order.PriceStop = order.PriceStop;
            Order.UserOrdId = order.UserOrdId;

            OrderDetails1.Created = order.StartTime.ToEpochFromDate();
            OrderDetails1.Updated = order.LastUpdated.ToEpochFromDate();
            OrderDetails1.DBOrderId = (int)order.OrderId;
            OrderDetails1.RiskOrderId = order.OrderId;
            OrderDetails1.Text = order.Text;
            OrderDetails1.OrdPegDiff = order.PegDifference;

            OrderDetails2.Branch = order.Branch;
            OrderDetails2.Trader = order.UserName;
            OrderDetails2.OrderNr = order.OrderNumber;
            OrderDetails2.TradedSymbol = order.TradedSymbol;
        }

        /// <summary>
        /// Risk-detail streaming when the flag is on, plain order-detail streaming when off; the
        /// two detail parts get the child-order and last-fill types either way.
        /// </summary>
        public void ResetMessageTypes()
        {
            if (Header.UseOrderRevamp == true)
            {
                MsgType = MessageType.OrderRiskDetailsStreaming;
				Order.MsgType = RalvoLio.Models.DataClient.Types.MessageType.OrderRiskDetailsStreaming;
            }
            else
            {
                MsgType = MessageType.OrderDetailsStreaming;
                Order.MsgType = RalvoLio.Models.DataClient.Types.MessageType.OrderDetailsStreaming;
            }
            
            Len = (ushort)_IOSize;
            OrderDetails1.MsgType = MessageType.ChildOrder;
            OrderDetails2.MsgType = MessageType.ChildLastFillMessage;
        }
        /// <summary>
        /// Need to set to zero before sending, since sim symcode may not be correct
        /// </summary>
        public void ResetSymbolCodeToDbOrderID()
        {
            // Types are re-stamped first, so an instance built by the request constructor also
            // leaves with streaming types.
            ResetMessageTypes();
            Order.SymCode = 0;
            OrderDetails1.SymCode = 0;
            OrderDetails2.SymCode = 0;
        }

        #region Variables
        public string ActualSymbol
        {
            // Falls back to Order.Symbol when the OrderDetails2 traded symbol is null, empty or
            // whitespace; e.g. TradedSymbol " " with Symbol "ABC" gives "ABC".
            get { return !string.IsNullOrWhiteSpace(TradedSymbol) ? TradedSymbol : Order.Symbol; }
        }

        /// <summary>
        /// Only New and PartiallyFilled count as live; every other status reads as not live.
        /// </summary>
        public bool IsOrderLive => FixOrderStatus.New == Status || FixOrderStatus.PartiallyFilled == Status;
        #endregion

        #region Interface Implementations

        public string Account { get => Order.Account; set => Order.Account = value; }
        public FixAccountType AccountType { get => Order.AccountType; set => Order.AccountType = value; }
        public decimal Cancelled { get => Order.Cancelled; set => Order.Cancelled = value; }
        public string CliOrdId { get => Order.CliOrdId; set => Order.CliOrdId = value; }
        public DateTime DTOptExpire { get => Order.DTOptExpire; set => Order.DTOptExpire = value; }
        public FixExecInst ExecInstr { get => Order.ExecInstr; set => Order.ExecInstr = value; }
        public decimal LvsQty { get => Order.LvsQty; set => Order.LvsQty = value; }
        public decimal MaxDisplayQty { get => Order.MaxDisplayQty; set => Order.MaxDisplayQty = value; }
        public FixOpenClose OpenClose { get => Order.OpenClose; set => Order.OpenClose = value; }
        /// <summary>
        /// Not backed by any part, so VirtualWriteData never writes it; only CopyTo moves a
        /// source's peg difference into OrderDetails1.OrdPegDiff.
        /// </summary>
        public decimal PegDifference { get; set; }
        public decimal PriceAvg { get => Order.PriceAvg; set => Order.PriceAvg = value; }
        public decimal PriceLMT { get => Order.PriceLMT; set => Order.PriceLMT = value; }
        public decimal PriceRootSym { get => Order.PriceRootSym; set => Order.PriceRootSym = value; }
        public decimal PriceStop { get => Order.PriceStop; set => Order.PriceStop = value; }
        public decimal PriceStrike { get => Order.PriceStrike; set => Order.PriceStrike = value; }
        public FixPutCall PutCall { get => Order.PutCall; set => Order.PutCall = value; }
        public decimal Quantity { get => Order.Quantity; set => Order.Quantity = value; }
        public char Reserved { get => Order.Reserved; set => Order.Reserved = value; }
        public string RootSymbol { get => Order.RootSymbol; set => Order.RootSymbol = value; }
        public string Route { get => Order.Route; set => Order.Route = value; }
        public SecurityType SecurityType { get => Order.SecurityType; set => Order.SecurityType = value; }
        public long MlegID { get => Order.MlegID; set => Order.MlegID = value; }
        public int LegIndex { get => Order.LegIndex; set => Order.LegIndex = value; }
        public FixSide Side { get => Order.Side; set => Order.Side = value; }
        public FixOrderStatus Status { get => Order.Status; set => Order.Status = value; }
        public string Symbol { get => Order.Symbol; set => Order.Symbol = value; }
        /// <summary>
        /// Read from OrderDetails2 but written to both parts, so a value placed only on
        /// Order.TradedSymbol is seen neither here nor by ActualSymbol.
        /// </summary>
        public string TradedSymbol { get => OrderDetails2.TradedSymbol; set { Order.TradedSymbol = value; OrderDetails2.TradedSymbol = value; } }
        public FixTimeInForce Tif { get => Order.Tif; set => Order.Tif = value; }
        public FixOrderType Type { get => Order.Type; set => Order.Type = value; }
        public string UserOrdId { get => Order.UserOrdId; set { Order.UserOrdId = value; OrderDetails1.UserOrdId = value; OrderDetails2.UserOrdId = value; } }
        public byte Instructions { get => Order.Instructions; set { Order.Instructions = value; OrderDetails1.Instructions = value; OrderDetails2.Instructions = value; } }
        /// <summary>
        /// The getter rebuilds the time from OrderDetails1's epoch value; Order.StartTime is
        /// written too but not read here.
        /// </summary>
        public DateTime StartTime { get => OrderDetails1.Created.ToDateTimeFromEpoch(false, true); set { Order.StartTime = value; OrderDetails1.Created = value.ToEpochFromDate(); } }
        public DateTime LastUpdated { get => OrderDetails1.Updated.ToDateTimeFromEpoch(false, true); set { Order.LastUpdated = value; OrderDetails1.Updated = value.ToEpochFromDate(); } }
        public decimal LastPrice { get => Order.LastPrice; set => Order.LastPrice = value; }
        public decimal LastQty { get => Order.LastQty; set => Order.LastQty = value; }
        public string Text { get => OrderDetails1.Text; set => OrderDetails1.Text = value; }
        /// <summary>
        /// The getter returns the 64-bit RiskOrderId; DBOrderId gets the same value cast to int, so
        /// the two agree only while the id fits in an int.
        /// </summary>
        public long OrderId { get => OrderDetails1.RiskOrderId; set { OrderDetails1.DBOrderId = (int)value; OrderDetails1.RiskOrderId = value; } }
        public string Branch { get => OrderDetails2.Branch; set => OrderDetails2.Branch = value; }
        public string UserName { get => OrderDetails2.Trader; set => OrderDetails2.Trader = value; }
        public string OriginatingTrader { get => OrderDetails1.OrigTrader; set => OrderDetails1.OrigTrader = value; }
        public string OrderNumber { get => OrderDetails2.OrderNr; set => OrderDetails2.OrderNr = value; }
        /// <summary>
        /// The setter discards its value, so Timing always reflects Order.Timing.
        /// </summary>
        public TimingEnum Timing { get => Order.Timing; set { } }
        #endregion

        #region Local
        /// <summary>
        /// These live only on this object; no part carries them, so they do not survive the binary
        /// IO.
        /// </summary>
        public DateTime LastCancelSent { get; set; }
        public string OriginalRoute { get; set; }
        public string CsMasterAccount { get; set; }
        public string OptMasterAccount { get; set; }
        public decimal MarginDeficit { get; set; }
        public decimal MaintenanceDeficit { get; set; }
        public FixTimeInForce OriginalTif { get; set; }
        public FixTradingSession TradingSessionId { get; set; }
        #endregion

        /// <summary>
        /// Each part advances offset by its own count, but the fixed _IOSize is returned; nothing
        /// declared directly on this class is written.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += Order.VirtualWriteData(buffer, offset);
            offset += OrderDetails1.VirtualWriteData(buffer, offset);
            offset += OrderDetails2.VirtualWriteData(buffer, offset);
            return _IOSize;
        }

        /// <summary>
        /// Must read the parts in the same order VirtualWriteData writes them, filling the existing
        /// part objects.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += Order.VirtualReadData(buffer, offset);
            offset += OrderDetails1.VirtualReadData(buffer, offset);
            offset += OrderDetails2.VirtualReadData(buffer, offset);
            return _IOSize;
        }
        /// <summary>
        /// This will be the true total size when either the order/orderDetails1/or orderDetails2 are sent
        /// This will NOT be the true message size when using the aggregate order types
        /// </summary>
        public int Len { get; set; }
        public MessageType MsgType { get; set; }

        public Order Order { get; } = new Order();
        public OrderDetails1 OrderDetails1 { get; } = new OrderDetails1();
        public OrderDetails2 OrderDetails2 { get; } = new OrderDetails2();
        public uint SymbolCode { get; set; }
        public decimal CommissionFee { get; set; }

        public FixPegOffsetType PegOffsetType { get; set; } = FixPegOffsetType.None;
    }
}
