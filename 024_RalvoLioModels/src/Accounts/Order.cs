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
        public Order()
        {
        }

        /// <summary>
        /// A copy of another order's fields (its legs list is shared, not copied). FromInitialDump
        /// is not copied: the caller says whether the copy belongs to the first load.
        /// </summary>
        public Order(IOrder order)
        {
            ArgumentNullException.ThrowIfNull(order);
            IBaseOrder source = order;
            Account = source.Account;
            AccountType = source.AccountType;
            Cancelled = source.Cancelled;
            CliOrdId = source.CliOrdId;
            DTOptExpire = source.DTOptExpire;
            ExecInstr = source.ExecInstr;
            LvsQty = source.LvsQty;
            MaxDisplayQty = source.MaxDisplayQty;
            OpenClose = source.OpenClose;
            PriceAvg = source.PriceAvg;
            PriceLMT = source.PriceLMT;
            PriceRootSym = source.PriceRootSym;
            PriceStop = source.PriceStop;
            PriceStrike = source.PriceStrike;
            PutCall = source.PutCall;
            Quantity = source.Quantity;
            Reserved = source.Reserved;
            RootSymbol = source.RootSymbol;
            Route = source.Route;
            SecurityType = source.SecurityType;
            MlegID = source.MlegID;
            LegIndex = source.LegIndex;
            Side = source.Side;
            Status = source.Status;
            Symbol = source.Symbol;
            TradedSymbol = source.TradedSymbol;
            Tif = source.Tif;
            Type = source.Type;
            UserOrdId = source.UserOrdId;
            Instructions = source.Instructions;
            StartTime = source.StartTime;
            LastUpdated = source.LastUpdated;
            LastPrice = source.LastPrice;
            LastQty = source.LastQty;
            Text = source.Text;
            PegDifference = source.PegDifference;
            PegOffsetType = source.PegOffsetType;
            Legs = order.Legs;
            Timing = order.Timing;
        }

        /// <summary>
        /// The order as an execution report leaves it. The report's type gives the status (a
        /// restatement keeps its own status); what is neither filled nor left of a cancelled,
        /// expired or refused order counts as cancelled, e.g. 100 ordered, 30 filled, cancelled:
        /// 70 cancelled, 0 left.
        /// </summary>
        public Order(ExecutionReportDto report)
        {
            ArgumentNullException.ThrowIfNull(report);
            AccountType = report.AccountType;
            Account = report.Account;
            UserOrderId = report.UserOrderId;
            Symbol = report.Symbol;
            TradedSymbol = report.TradedSymbol;
            RootSymbol = report.RootSymbol;
            Route = report.Route;
            OrderQuantity = report.OrderQty;
            PriceAvg = report.AvgPx;
            LeavesQuantity = report.LeavesQty;
            LastQty = report.LastQty;
            LastPrice = report.LastPrice;
            Text = report.Text;
            ExecutionInstructions = report.ExecInst;
            LimitPrice = report.OrderPrice;
            MaxDisplayQty = report.MaxDisplayQty;
            OpenClose = report.OpenClose;
            Side = report.Side;
            PriceStop = report.StopPx;
            SecurityType = report.SecurityType;
            // A report names no put/call, strike or expiry: an option's are read from its (OSI)
            // symbol, as a loaded order carries them; any other order has no put/call (None, not Put).
            BaseUtils.Options.OptionsUtils.ParseOsiOptionSymbol(report.TradedSymbol ?? report.Symbol, out _, out var putCall, out var expiry, out var strike);
            (PutCall, DTOptExpire, PriceStrike) = (putCall, expiry, strike);
            MlegID = report.MlegID;
            // A report that is no leg's is the order itself: -1, as the orders loaded at logon mark a
            // multi-leg parent (its leg index is sent for legs only).
            LegIndex = report.IsLegOrder ? report.LegIndex : -1;
            TimeInForce = report.Tif;
            OrderType = report.OrderType;
            PegDifference = report.PegDifference;
            PegOffsetType = report.PegOffsetType;
            StartTime = report.StartTime;
            LastUpdated = report.LastUpdated;
            SourceSystem = report.SourceSystem;
            FromInitialDump = report.IsHistoric;
            OrderStatus = report.ExecType == FixExecutionReport.Restated ? FixOrderStatus.Restated : (FixOrderStatus)(byte)report.ExecType;
            if (report.ExecType is FixExecutionReport.Canceled or FixExecutionReport.Expired or FixExecutionReport.Rejected or FixExecutionReport.DoneForDay)
            {
                CancelledQuantity = Math.Max(0, report.OrderQty - report.CumQty);
                LeavesQuantity = 0;
            }
        }

        [Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public string Root { get => RootSymbol; set => RootSymbol = value; }
        [Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public decimal StrikePrice { get => PriceStrike; set => PriceStrike = value; }

        /// <summary>
        /// A conditional order is placed with its Condition ("-" when it has none).
        /// </summary>
        public bool IsConditional { get; set; }

        /// <summary>
        /// Where the order was made (ticket, hot key, ...); it goes into the placement request.
        /// </summary>
        public OrderMethod OrderMethod { get; set; }

        /// <summary>
        /// Number of legs of a multi-leg order; 0 for a single order.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public int LegCount => Legs?.Count ?? 0;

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
