namespace RalvoLio.Models.Accounts
{
    using System;
    using System.Collections.Generic;
    using RalvoLio.FixAPI.Enums;
    using RalvoLio.Models.DataClient.Enums;
    using RalvoLio.Models.DataClient.Interfaces;

    /// <summary>
    /// An order as the account service sends it. The order fields of BaseOrder are also read and
    /// written under the names of IBaseOrder (Quantity is OrderQuantity, LvsQty LeavesQuantity,
    /// and so on); those names are not serialized a second time.
    /// </summary>
    public class Order : BaseOrder, IOrder
    {
        [Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public string Account { get => AccountId; set => AccountId = value; }
        [Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public decimal Quantity { get => OrderQuantity; set => OrderQuantity = value; }
        [Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public decimal Cancelled { get => CancelledQuantity; set => CancelledQuantity = value; }
        [Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public decimal LvsQty { get => LeavesQuantity; set => LeavesQuantity = value; }
        [Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public string CliOrdId { get => ClientOrderId; set => ClientOrderId = value; }
        [Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public string UserOrdId { get => UserOrderId; set => UserOrderId = value; }
        [Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public decimal PriceLMT { get => LimitPrice; set => LimitPrice = value; }
        [Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public FixExecInst ExecInstr { get => ExecutionInstructions; set => ExecutionInstructions = value; }
        [Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public FixOrderStatus Status { get => OrderStatus; set => OrderStatus = value; }
        [Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public FixTimeInForce Tif { get => TimeInForce; set => TimeInForce = value; }
        [Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public FixOrderType Type { get => OrderType; set => OrderType = value; }

        public string TradedSymbol { get; set; }
        public string RootSymbol { get; set; }
        public decimal PriceRootSym { get; set; }
        public decimal PriceStrike { get; set; }
        public FixPutCall PutCall { get; set; }
        public DateTime DTOptExpire { get; set; }
        public char Reserved { get; set; }
        public long MlegID { get; set; }
        public int LegIndex { get; set; }
        public List<LegDetails> Legs { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime LastUpdated { get; set; }
        public decimal PegDifference { get; set; }
        public FixPegOffsetType PegOffsetType { get; set; }
        public string Condition { get; set; }
        public string ReferenceUserOrderId { get; set; }
        public string SourceSystem { get; set; }
        public bool FromInitialDump { get; set; }
        public TimingEnum Timing { get; set; }
    }
}
