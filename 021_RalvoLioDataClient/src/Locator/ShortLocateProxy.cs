using System;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.Locates.Enums;

namespace RalvoLio.DataClient.Locator;

/// <summary>
/// What a short-locate request asks for. The upper-case names are the account API's actions; the
/// others are the same actions as the locate windows name them.
/// </summary>
public enum ShortLocateActionTypeEnum
{
    REQUEST_SHORT_LOCATE = 0,
    QUOTE,
    ACCEPT,
    CANCEL,
    SELL,
    Ask,
    Locate = QUOTE,
    Accept = ACCEPT,
    Cancel = CANCEL,
    OpenPositionClose = SELL,
}

/// <summary>
/// One short-locate message or request, as the data client passes it between the locate
/// dispatcher, the account API and the locate caches.
/// </summary>
public class ShortLocateProxy : IShortLocate
{
    public ShortLocateProxy(
        DateTime createdDateDT,
        DateTime updatedDateDT,
        string symbol,
        uint requestID,
        string quoteReqID,
        long shortListID,
        long branchID,
        long accountID,
        int shares,
        LocateErrorType errorType,
        ShortLocateActionTypeEnum actionType,
        FixOrderStatus locateStatus,
        double locatePrice,
        int locateShares,
        int firmID,
        int locateType,
        string text,
        bool isBackOffice)
    {
        CreatedDateDT = createdDateDT;
        UpdatedDateDT = updatedDateDT;
        Symbol = symbol;
        RequestID = requestID;
        QuoteReqID = quoteReqID;
        ShortListID = shortListID;
        BranchID = branchID;
        AccountID = accountID;
        Shares = shares;
        ErrorType = errorType;
        ActionType = actionType;
        LocateStatus = locateStatus;
        LocatePrice = locatePrice;
        LocateShares = locateShares;
        FirmID = firmID;
        LocateType = (LocateType)locateType;
        Text = text;
        IsBackOffice = isBackOffice;
    }

    /// <summary>
    /// Copies a locate message; an action the enum does not name becomes REQUEST_SHORT_LOCATE.
    /// </summary>
    public ShortLocateProxy(IShortLocate locate)
        : this(
            locate.CreatedDateDT,
            locate.UpdatedDateDT,
            locate.Symbol,
            locate.RequestID,
            string.Empty,
            locate.ShortListID,
            locate.BranchID,
            locate.AccountID,
            locate.Shares,
            default,
            Enum.TryParse<ShortLocateActionTypeEnum>(locate.ActionType, true, out var action) ? action : default,
            locate.LocateStatus,
            locate.LocatePrice,
            locate.LocateShares,
            0,
            0,
            locate.Text,
            false)
    {
    }

    public DateTime CreatedDateDT { get; }
    public DateTime UpdatedDateDT { get; }
    public string Symbol { get; }
    public uint RequestID { get; }
    public string QuoteReqID { get; }
    public long ShortListID { get; }
    public long BranchID { get; }
    public long AccountID { get; }
    public int Shares { get; }
    public LocateErrorType ErrorType { get; }
    public ShortLocateActionTypeEnum ActionType { get; }
    public FixOrderStatus LocateStatus { get; }
    public double LocatePrice { get; }
    public int LocateShares { get; }
    public int FirmID { get; }
    public LocateType LocateType { get; }
    public string Text { get; }
    public bool IsBackOffice { get; set; }

    string IShortLocate.ActionType => ActionType.ToString();

    /// <summary>
    /// Filled, partly filled and rejected locates are told to the user.
    /// </summary>
    public bool IsNotificationRequired()
        => LocateStatus is FixOrderStatus.Filled or FixOrderStatus.PartiallyFilled or FixOrderStatus.Rejected;

    /// <summary>
    /// A locate still being quoted, offered or changed is (still) pending.
    /// </summary>
    public bool AddsOrUpdatesPending
        => LocateStatus is FixOrderStatus.New or FixOrderStatus.PendingNew or FixOrderStatus.Quoting
            or FixOrderStatus.PartiallyFilled or FixOrderStatus.Stopped or FixOrderStatus.Restated
            or FixOrderStatus.PendingCancel or FixOrderStatus.PendingReplace;

    /// <summary>
    /// A locate that reached a final state is no longer pending.
    /// </summary>
    public bool RemovesPendingData
        => LocateStatus is FixOrderStatus.Filled or FixOrderStatus.Canceled or FixOrderStatus.Rejected
            or FixOrderStatus.Expired or FixOrderStatus.Accepted or FixOrderStatus.CalculatedAccepted
            or FixOrderStatus.DoneForDay or FixOrderStatus.HealthSystemRemove;

    /// <summary>
    /// The time to show for the locate: when it was last updated, or when it was created if the
    /// update time is unset or out of range.
    /// </summary>
    public DateTime ValidateDateTime()
        => UpdatedDateDT != DateTime.MinValue && UpdatedDateDT != DateTime.MaxValue ? UpdatedDateDT : CreatedDateDT;
}
