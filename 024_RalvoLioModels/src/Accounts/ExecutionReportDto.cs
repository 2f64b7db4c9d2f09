using BaseUtils;
using BaseUtils.Markets;
using Newtonsoft.Json;
using System.ComponentModel;
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.Models.Accounts;

public class ExecutionReportDto
{
    public ExecutionReportDto()
    {
    }

    /// <summary>
    /// Copies every reported field from the full report, and fixes both New York offsets at copy
    /// time so later reads don't recompute them.
    /// </summary>
    public ExecutionReportDto(ExecutionReport er)
    {
        IsHistoric = er.IsHistoric;
        AccountSeqId = er.AccountSeqId;
        EventTime = er.EventTime;
        StartTime = er.StartTime;
        // The source times are treated as UTC; the ET values are derived from them here rather
        // than carried over.
        StartTimeET = er.StartTime.GetNewYorkDateTimeOffsetFromDateTimeInUtc();
        LastUpdated = er.LastUpdated;
        LastUpdatedET = er.LastUpdated.GetNewYorkDateTimeOffsetFromDateTimeInUtc();
        AccountType = er.AccountType;
        Account = er.Account;
        UserOrderId = er.UserOrderId;
        Symbol = er.Symbol;
        TradedSymbol = er.TradedSymbol;
        RootSymbol = er.RootSymbol;
        Route = er.Route;
        OrigRoute = er.OrigRoute;
        ExecType = er.ExecType;
        OrderQty = er.OrderQty;
        CumQty = er.CumQty;
        AvgPx = er.AvgPx;
        LeavesQty = er.LeavesQty;
        LastQty = er.LastQty;
        LastPrice = er.LastPrice;
        Text = er.Text;
        ExecInst = er.ExecInst;
        OrderPrice = er.OrderPrice;
        MaxDisplayQty = er.MaxDisplayQty;
        OpenClose = er.OpenClose;
        Side = er.Side;
        StopPx = er.StopPx;
        SecurityType = er.SecurityType;
        MlegID = er.MlegID;
        IsLegOrder = er.IsLegOrder;
        LegIndex = er.LegIndex;
        Tif = er.Tif;
        OrderType = er.OrderType;
        PegDifference = er.PegDifference;
        PegOffsetType = er.PegOffsetType;
        CommissionFee = er.CommissionFee;
        SourceSystem = er.SourceSystem;
    }

    /// <summary>
    /// Is this an execution report for a live order or is it intended for internal session play back
    /// for restoring orders on a login, etc.
    /// </summary>
    [JsonProperty("hst")]
    public bool IsHistoric { get; set; }

    /// <summary>
    /// Sequence number for this execution, incremented by Account
    /// </summary>
    [JsonProperty("seq")]
    public int AccountSeqId { get; set; }

    /// <summary>
    /// Server time that this execution is reporting
    /// </summary>
    [JsonProperty("dt")]
    public DateTime EventTime { get; set; }

    /// <summary>
    /// The order start time, note that is not guaranteed to be sequential or unique within the session
    /// </summary>
    public DateTime StartTime { get; set; }

    /// <summary>
    /// Last Updated time on Order, does not change SystemTime, sequence is incremented for each event type by account though
    /// </summary>
    public DateTime LastUpdated { get; set; }

    /// <summary>
    /// Stays null until a value is set or copied in, which lets the getter fall back to deriving
    /// the offset from StartTime.
    /// </summary>
    private DateTimeOffset? _startTimeET { get; set; }

    public DateTimeOffset StartTimeET
    {
        // When nothing was set, the offset is recomputed from StartTime on each read, so later
        // changes to StartTime still show up.
        get => _startTimeET ?? StartTime.GetNewYorkDateTimeOffsetFromDateTimeInUtc();
        set => _startTimeET = value;
    }

    /// <summary>
    /// Stays null until set, so the getter can fall back to deriving the offset from LastUpdated.
    /// </summary>
    private DateTimeOffset? _lastUpdatedET { get; set; }

    public DateTimeOffset LastUpdatedET
    {
        // Same fallback as StartTimeET: derived from LastUpdated on each read unless a value was
        // set.
        get => _lastUpdatedET ?? LastUpdated.GetNewYorkDateTimeOffsetFromDateTimeInUtc();
        set => _lastUpdatedET = value;
    }

    /// <summary>
    /// AccountType - type of account associated with order
    /// </summary>
    public FixAccountType AccountType { get; set; }

    /// <summary>
    /// Account related to order, although this may get change to custodian in the future
    /// </summary>
    [JsonProperty("aid")]
    public string Account
    {
        // Account and AccountId share one backing value, so only "aid" names it in JSON and both
        // names stay in sync.
        get => AccountId;
        set => AccountId = value;
    }

    /// <summary>
    /// Use "Account" attribute for both serialization and de-serialization
    /// </summary>
    [Obsolete]
    public string AccountId { get; set; }

    /// <summary>
    /// Client Sequence, Id given to match with an order request, example jag23
    /// </summary>
    [JsonProperty("oid")]
    public string UserOrderId { get; set; }

    /// <summary>
    /// Symbol for info, could also be Symbol.Root, etc.
    /// </summary>
    [JsonProperty("s")]
    [DefaultValue("")]
    public string? Symbol { get; set; }

    /// <summary>
    /// Original Client symbol, can be multiple like ABC.A
    /// </summary>
    [JsonProperty("ts")]
    [DefaultValue("")]
    public string? TradedSymbol { get; set; }

    /// <summary>
    /// Serialized under the short key "4s"; like the other string fields it is left out of compact
    /// output when empty.
    /// </summary>
    [JsonProperty("4s")]
    [DefaultValue("")]
    public string? RootSymbol { get; set; }

    /// <summary>
    /// Route that got executed 
    /// </summary>
    [JsonProperty("r")]
    [DefaultValue("")]
    public string? Route { get; set; }

    /// <summary>
    /// Last originating route, upon rejects in the case of SmartRoutes, another route may receive the order
    /// </summary>
    [JsonProperty("or")]
    [DefaultValue("")]
    public string? OrigRoute { get; set; }

    /// <summary>
    /// Exec Report type being sent back to client
    /// </summary>
    [JsonProperty("er")]
    public FixExecutionReport ExecType { get; set; }

    /// <summary>
    /// Order quantity requested by client
    /// </summary>
    [JsonProperty("oq")]
    [DefaultValue(0)]
    public decimal OrderQty { get; set; }

    /// <summary>
    /// Cumulative Quantity
    /// </summary>
    [JsonProperty("cq")]
    [DefaultValue(0)]
    public decimal CumQty { get; set; }

    /// <summary>
    /// Average Price of Fills so far on Execution Reports, MS for CTCLD is the last price of the fills
    /// </summary>
    [JsonProperty("apx")]
    [DefaultValue(0)]
    public decimal AvgPx { get; set; }

    /// <summary>
    /// Remaining quantity left open on OrderQty
    /// </summary>
    [JsonProperty("lvs")]
    [DefaultValue(0)]
    public decimal LeavesQty { get; set; }

    /// <summary>
    /// Last Fill Quantity if CTCLD (Clear To Close)
    /// </summary>
    [JsonProperty("lq")]
    [DefaultValue(0)]
    public decimal LastQty { get; set; }

    /// <summary>
    /// Last Fill or Cancel Price
    /// </summary>
    [JsonProperty("lp")]
    [DefaultValue(0)]
    public decimal LastPrice { get; set; }

    /// <summary>
    /// For Rejects and Cancels, this will contain the text to indicate the reason,
    /// </summary>
    [JsonProperty("t")]
    [DefaultValue("")]
    public string? Text { get; set; }

    /// <summary>
    /// Execution Instruction from the client for info on Cancels for example, this could be the text that tells why
    /// an order has been canceled on by manual operator or nightly EOD.
    /// </summary>
    [JsonProperty("ei")]
    [DefaultValue((string) null)]
    public FixExecInst ExecInst { get; set; }

    /// <summary>
    /// Price from Orig Client order request
    /// </summary>
    [JsonProperty("p")]
    [DefaultValue(0)]
    public decimal OrderPrice { get; set; }

    /// <summary>
    /// Default of 0 means a zero display quantity is dropped when serializing with default values
    /// ignored.
    /// </summary>
    [JsonProperty("max")]
    [DefaultValue(0)]
    public decimal MaxDisplayQty { get; set; }

    /// <summary>
    /// A null default on an enum never equals a real enum value, so this field is always written
    /// out, even at its zero value.
    /// </summary>
    [JsonProperty("oc")]
    [DefaultValue((string) null)]
    public FixOpenClose OpenClose { get; set; }

    /// <summary>
    /// Like OpenClose, a null default means Side is never skipped as a default value.
    /// </summary>
    [JsonProperty("si")]
    [DefaultValue((string) null)]
    public FixSide Side { get; set; }

    /// <summary>
    /// StopPx value if relevant to order type StopLimit or Stop
    /// </summary>
    [JsonProperty("stp")]
    [DefaultValue(0)]
    public decimal StopPx { get; set; }

    /// <summary>
    /// Security Type of Lookup on Symbol
    /// </summary>
    [JsonProperty("st")]
    [DefaultValue((string) null)]
    public SecurityType SecurityType { get; set; }

    /// <summary>
    /// Multileg ID index for lookup into self clearing, could be expanded as a string in the future to accomodate MS preferences.
    /// </summary>
    [JsonProperty("ml")]
    [DefaultValue(0)]
    public long MlegID { get; set; } = 0;

    /// <summary>
    /// Indicates if the data is a part of a leg order
    /// </summary>
    [JsonProperty("ilo")]
    [DefaultValue(false)]
    public bool IsLegOrder { get; set; } = false;

    /// <summary>
    /// Index in the leg order
    /// </summary>
    [JsonProperty("li")]
    [DefaultValue(0)]
    public int LegIndex { get; set; } = 0;

    /// <summary>
    /// Time in Force
    /// </summary>
    [JsonProperty("tif")]
    [DefaultValue((string) null)]
    public FixTimeInForce Tif { get; set; }

    /// <summary>
    /// Order Type
    /// </summary>
    [JsonProperty("ot")]
    [DefaultValue((string) null)]
    public FixOrderType OrderType { get; set; }

    /// <summary>
    /// Zero is both the initial value and the declared default, so an unset peg difference is left
    /// out of compact JSON.
    /// </summary>
    [JsonProperty("pd")]
    [DefaultValue(0)]
    public decimal PegDifference { get; set; } = 0;

    /// <summary>
    /// The null default keeps this enum in serialized output at any value.
    /// </summary>
    [JsonProperty("pot")]
    [DefaultValue((string) null)]
    public FixPegOffsetType PegOffsetType { get; set; }

    /// <summary>
    /// An unset or zero commission is dropped from compact JSON because it matches the declared
    /// default.
    /// </summary>
    [JsonProperty("cf")]
    [DefaultValue(0)]
    public decimal CommissionFee { get; set; } = 0;

    /// <summary>
    /// This can be a market a hidden liquidity provider, for now we can leave it out as we leave the routing up to them
    /// </summary>
    [JsonProperty("src")]
    [DefaultValue((string) null)]
    public string? SourceSystem { get; set; } = null;
}
