using System.ComponentModel;

namespace RalvoLio.FixAPI.Enums
{
    /// <summary>
    /// Side (tag 54). The FIX-defined sides carry their wire character; the upper-case names and
    /// the cover names are other names the program uses for the same sides (the program shows
    /// BuyMinus as "Cover"). ShortHilite, Unknown and Undefined are the program's own markers.
    /// </summary>
    public enum FixSide : byte
    {
        None = 0,
        DEFAULT = None,
        [Description("Buy")]
        Buy = (byte)'1',
        [Description("Sell")]
        Sell = (byte)'2',
        [Description("Cover")]
        BuyMinus = (byte)'3',
        SellPlus = (byte)'4',
        [Description("Short")]
        SellShort = (byte)'5',
        SellShort_Exempt = (byte)'6',
        Undisclosed = (byte)'7',
        Cross = (byte)'8',
        CrossShort = (byte)'9',
        [Description("Buy")]
        BUY = Buy,
        [Description("Sell")]
        SELL = Sell,
        [Description("Short")]
        SELL_SHORT = SellShort,
        [Description("Cover")]
        BuyToCover = BuyMinus,
        [Description("Cover")]
        BuyCover = BuyMinus,
        [Description("Cover")]
        BUY_CLOSE = BuyMinus,
        [Description("Cover")]
        BuyBack = BuyMinus,
        ShortHilite = (byte)'h',
        Undefined = 254,
        Unknown = 255,
    }

    /// <summary>
    /// OrdType (tag 40): FIX-defined types carry their wire character; the others are the
    /// program's own order types.
    /// </summary>
    public enum FixOrderType : byte
    {
        None = 0,
        [Description("MKT")]
        Market = (byte)'1',
        [Description("LMT")]
        Limit = (byte)'2',
        [Description("Stop-MKT")]
        Stop = (byte)'3',
        [Description("Stop-LMT")]
        StopLimit = (byte)'4',
        [Description("MKT on Close")]
        MarketOnClose = (byte)'5',
        OnClose = (byte)'A',
        [Description("LMT on Close")]
        LimitOnClose = (byte)'B',
        // The name the chart's trailing-stop watcher keeps trailing stops under.
        Forex_Pegged = TrailingStop,
        [Description("Pegged")]
        Pegged = (byte)'P',
        [Description("MKT")]
        MARKET = Market,
        [Description("Pegged")]
        PEGGED = Pegged,
        [Description("Pegged")]
        PegPrice = Pegged,
        [Description("LOO")]
        LimitOnOpen = (byte)'a',
        [Description("MOO")]
        MarketOnOpen = (byte)'b',
        MarketPreOpen = (byte)'c',
        LimitWithStop = (byte)'d',
        TrailingStop = (byte)'e',
        TrailingStopLimit = (byte)'f',
        TrailingStopPeg = (byte)'g',
        StopProtect = (byte)'h',
        [Description("Range")]
        Range = (byte)'i',
        [Description("Range")]
        RangeOrder = Range,
        OTOCO = (byte)'j',
        AuctionLimitCross = (byte)'k',
        BidPeg = (byte)'l',
        MarketPeg = (byte)'m',
        PreviousClosePeg = (byte)'n',
        Cl_Order_Offset_Pegged = (byte)'o',
        FXS = (byte)'q',
        // Order types only the replace editor (012 UI/PortfolioWatch) names: OnBasis is FIX's
        // '9', the other three are the program's own.
        fot_OnBasis = (byte)'9',
        fot_MarketWithProtection = (byte)'r',
        fot_PercentTrailingStop = (byte)'s',
        fot_VolatilityTrailingStop = (byte)'t',
        NotSet = 253,
        UNSET = NotSet,
        Undefined = 254,
    }

    /// <summary>
    /// OrdStatus (tag 39): FIX-defined states carry their wire character, with the other names the
    /// program uses for them; the locate and quoting states are the program's own.
    /// </summary>
    public enum FixOrderStatus : byte
    {
        None = 0,
        [Description("New")]
        New = (byte)'0',
        [Description("Part. Filled")]
        PartiallyFilled = (byte)'1',
        [Description("Filled")]
        Filled = (byte)'2',
        [Description("Done for Day")]
        DoneForDay = (byte)'3',
        [Description("Cancelled")]
        Canceled = (byte)'4',
        [Description("Replaced")]
        Replaced = (byte)'5',
        [Description("Pend. Cx")]
        PendingCancel = (byte)'6',
        [Description("Stopped")]
        Stopped = (byte)'7',
        [Description("Rejected")]
        Rejected = (byte)'8',
        [Description("Suspended")]
        Suspended = (byte)'9',
        [Description("Pending New")]
        PendingNew = (byte)'A',
        [Description("Calculated")]
        Calculated = (byte)'B',
        [Description("Expired")]
        Expired = (byte)'C',
        [Description("Accepted for Bid")]
        AcceptedForBidding = (byte)'D',
        [Description("Pending Replace")]
        PendingReplace = (byte)'E',
        [Description("New")]
        NEW = New,
        [Description("Part. Filled")]
        PARTIALLY_FILLED = PartiallyFilled,
        [Description("Part. Filled")]
        PartialFill = PartiallyFilled,
        [Description("Part. Filled")]
        PartialFilled = PartiallyFilled,
        [Description("Part. Filled")]
        Partial_Fill = PartiallyFilled,
        [Description("Filled")]
        FILLED = Filled,
        [Description("Done for Day")]
        Done = DoneForDay,
        [Description("Cancelled")]
        Cancelled = Canceled,
        [Description("Stopped")]
        STOPPED = Stopped,
        [Description("Rejected")]
        REJECTED = Rejected,
        [Description("Pending New")]
        PENDING_NEW = PendingNew,
        Restated = (byte)'R',
        TradeCorrect = (byte)'T',
        Accepted = (byte)'a',
        CalculatedAccepted = (byte)'b',
        [Description("Condition")]
        Condition = (byte)'c',
        ETB = (byte)'d',
        HealthSystemRemove = (byte)'e',
        InProcess = (byte)'f',
        PendingFill = (byte)'g',
        [Description("Quoting")]
        Quoting = (byte)'h',
        InsertLocateSent = (byte)'i',
        InsertLocateAccept = (byte)'j',
        InsertLocateReject = (byte)'k',
        InsertLocateRestingPriced = (byte)'l',
        UpdateLocateAccept = (byte)'m',
        UpdateLocateReject = (byte)'n',
        UpdateLocateRestingPriced = (byte)'o',
        CancelLocateAccept = (byte)'p',
        CancelLocateReject = (byte)'q',
        SelectLocateAccept = (byte)'r',
        SelectAllLocateAccept = (byte)'s',
        SelectAllLocatePartial = (byte)'t',
        SelectAllLocateReject = (byte)'u',
        SELECT_ALL = (byte)'v',
        LocateDIY = (byte)'w',
        LocateHit = (byte)'y',
        LocateRated = (byte)'Z',
        Undefined = 254,
        Unknown = 255,
    }

    /// <summary>
    /// ExecType (tag 150) of an execution report.
    /// </summary>
    public enum FixExecutionReport : byte
    {
        New = (byte)'0',
        PartialFill = (byte)'1',
        Fill = (byte)'2',
        DoneForDay = (byte)'3',
        Canceled = (byte)'4',
        Replaced = (byte)'5',
        PendingCancel = (byte)'6',
        Stopped = (byte)'7',
        Rejected = (byte)'8',
        Suspended = (byte)'9',
        PendingNew = (byte)'A',
        Calculated = (byte)'B',
        Expired = (byte)'C',
        Restated = (byte)'D',
        PendingReplace = (byte)'E',
    }

    /// <summary>
    /// TimeInForce (tag 59): FIX-defined values carry their wire character; the "plus" ones
    /// (extended hours) are the program's own.
    /// </summary>
    public enum FixTimeInForce : byte
    {
        Null = 0,
        Day = (byte)'0',
        GoodTillCancel = (byte)'1',
        AtTheOpening = (byte)'2',
        ImmediateOrCancel = (byte)'3',
        FillOrKill = (byte)'4',
        GoodTillCrossing = (byte)'5',
        GoodTillDate = (byte)'6',
        AtTheClose = (byte)'7',
        DAY = Day,
        Day_Plus = (byte)'d',
        GoodTillCancel_Plus = (byte)'g',
        Undefined = 254,
    }

    /// <summary>
    /// The time-in-force values of the program's own that have no FIX value; DayTest marks the
    /// placeholder entry no display name is given for.
    /// </summary>
    public enum BaseTimeInForce : byte
    {
        DayTest = (byte)'t',
    }

    /// <summary>
    /// PutOrCall (tag 201); -1 when the instrument is no option.
    /// </summary>
    public enum FixPutCall : sbyte
    {
        None = -1,
        Unassigned = None,
        NotApplicable = None,
        INVALID = None,
        Put = 0,
        Call = 1,
        PUT = Put,
        CALL = Call,
    }

    public static class FixPutCallExtensions
    {
        /// <summary>
        /// 'C' for a call, 'P' for a put, a space otherwise.
        /// </summary>
        public static char GetPutCallToChar(this FixPutCall putCall)
        {
            return putCall == FixPutCall.Call ? 'C' : putCall == FixPutCall.Put ? 'P' : ' ';
        }
    }

    /// <summary>
    /// OpenClose (tag 77).
    /// </summary>
    public enum FixOpenClose : byte
    {
        Unassigned = 0,
        Open = (byte)'O',
        Close = (byte)'C',
        OPEN = Open,
        CLOSE = Close,
    }

    /// <summary>
    /// ExecInst (tag 18): the pegs carry their FIX character; the posting and discretion ones are
    /// the program's own.
    /// </summary>
    public enum FixExecInst : byte
    {
        None = 0,
        PeggedToOppositeBBO = (byte)'P',
        PeggedToNearBBO = (byte)'R',
        PeggedToMidPoint = (byte)'M',
        AlwaysPost = (byte)'p',
        PreferPost = (byte)'q',
        Request_Discretion = (byte)'r',
        // The name the ticket sends a pegged order's offset under; its Peg list offers Request_Discretion.
        Discretion_Pegged = Request_Discretion,
        Unknown = 255,
    }

    /// <summary>
    /// The side of a position: long positions were bought, short ones sold.
    /// </summary>
    public enum FixPositionSide : byte
    {
        NONE = 0,
        BUY = (byte)'1',
        SELL = (byte)'2',
        Long = BUY,
        Short = SELL,
    }

    /// <summary>
    /// CashMargin (tag 544); -1 when not set.
    /// </summary>
    public enum FixAccountType : sbyte
    {
        Unassigned = -1,
        None = 0,
        Cash = 1,
        Margin = 2,
    }

    /// <summary>
    /// How a peg offset is given; -1 when there is none.
    /// </summary>
    public enum FixPegOffsetType : sbyte
    {
        Undefined = -1,
        None = Undefined,
        NA = Undefined,
        Unassigned = Undefined,
        Amount = 0,
        Percentage = 1,
        TrailingAmountDollars = 2,
        TrailingAmountPercent = 3,
        LastOffset = 4,
        MarketOffset = 5,
        PrimaryOffset = 6,
    }
}

namespace BaseUtils.FixAPI.Enums
{
    /// <summary>
    /// The trading session an order is meant for, carried as one signed byte; the values are the
    /// session characters also used by RalvoLio.FixAPI.Enums.FixTradingSessionID (a space for
    /// none).
    /// </summary>
    public enum FixTradingSession : sbyte
    {
        Unknown = (sbyte)' ',
        Regular = (sbyte)'1',
        Pre = (sbyte)'2',
        PreRegular = (sbyte)'3',
        Post = (sbyte)'4',
        PostRegular = (sbyte)'5',
        AllSessions = (sbyte)'7',
    }
}
