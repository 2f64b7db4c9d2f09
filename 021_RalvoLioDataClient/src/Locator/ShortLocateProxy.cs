using System;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts.Types;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.Locates.Enums;

namespace RalvoLio.DataClient.Locator
{
    /// <summary>
    /// What a short-locate request asks for. The locator names the actions by what the user does
    /// (Locate, Accept, Cancel, OpenPositionClose for giving back locates of a closed position); the
    /// account service by its calls (QUOTE, ACCEPT, CANCEL, SELL). Both names of an action share its
    /// value. The default, REQUEST_SHORT_LOCATE, asks for the account's locate list. Ask is a locate
    /// offered for sale by the user.
    /// </summary>
    public enum ShortLocateActionTypeEnum
    {
        REQUEST_SHORT_LOCATE = 0,
        QUOTE = 1,
        ACCEPT = 2,
        CANCEL = 3,
        SELL = 4,
        Ask = 5,
        Locate = QUOTE,
        Accept = ACCEPT,
        Cancel = CANCEL,
        OpenPositionClose = SELL,
    }

    /// <summary>
    /// A short-locate request or answer as the locator handles it, whichever way it travels (the
    /// legacy quotes connection or the account service). LocateShares is what was asked (negative for
    /// a credit), Shares what was filled, or the quantity a new request asks for.
    /// </summary>
    public class ShortLocateProxy
    {
        public ShortLocateProxy(DateTime createdDateDT, DateTime updatedDateDT, string symbol, uint requestID,
            string quoteReqID, long shortListID, long branchID, long accountID, int shares, LocateErrorType locateError,
            ShortLocateActionTypeEnum actionType, FixOrderStatus locateStatus, double locatePrice, int locateShares,
            int firmID, int locateType, string text, bool preBorrow)
        {
            CreatedDateDT = createdDateDT;
            UpdatedDateDT = updatedDateDT;
            Symbol = symbol ?? string.Empty;
            RequestID = requestID;
            QuoteReqID = quoteReqID ?? string.Empty;
            ShortListID = shortListID;
            BranchID = branchID;
            AccountID = accountID;
            Shares = shares;
            LocateError = locateError;
            ActionType = actionType;
            LocateStatus = locateStatus;
            LocatePrice = locatePrice;
            LocateShares = locateShares;
            FirmID = firmID;
            LocateType = (LocateType)locateType;
            Text = text ?? string.Empty;
            PreBorrow = preBorrow;
        }

        /// <summary>
        /// Copies a locate of the protocol or the account service (each carries its firm and locate
        /// type under its own names). Its text action is read by name
        /// ("QUOTE", "accept", ...); "SELECT_ALL..." (a list replay) and unknown names give
        /// REQUEST_SHORT_LOCATE.
        /// </summary>
        public ShortLocateProxy(IShortLocate source)
            : this(source.CreatedDateDT, source.UpdatedDateDT, source.Symbol, source.RequestID,
                (source as LocatesShortList)?.QuoteReqID, source.ShortListID, source.BranchID, source.AccountID,
                source.Shares, (source as LocatesShortList)?.LocateError ?? default, ParseActionType(source.ActionType),
                source.LocateStatus, source.LocatePrice, source.LocateShares,
                (source as LocatesShortList)?.FirmID ?? (int)((source as MktDataProtocol.ShortLocate)?.firmID ?? 0),
                (int?)(source as LocatesShortList)?.LocateType ?? (source as MktDataProtocol.ShortLocate)?.LocateType ?? 0, source.Text,
                (source as LocatesShortList)?.PreBorrow ?? false)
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
        public LocateErrorType LocateError { get; }
        public ShortLocateActionTypeEnum ActionType { get; }
        public FixOrderStatus LocateStatus { get; }
        public double LocatePrice { get; }
        public int LocateShares { get; }
        public int FirmID { get; }
        public LocateType LocateType { get; }
        public string Text { get; }
        public bool PreBorrow { get; }

        /// <summary>
        /// Sent for the back office (all branches) rather than the user's own accounts.
        /// </summary>
        public bool IsBackOffice { get; init; }

        /// <summary>
        /// A locate still open: asked, quoted or partly filled. It is kept among the pending ones.
        /// </summary>
        public bool AddsOrUpdatesPending => !RemovesPendingData && LocateStatus is FixOrderStatus.New
            or FixOrderStatus.PendingNew or FixOrderStatus.InProcess or FixOrderStatus.Quoting
            or FixOrderStatus.PendingFill or FixOrderStatus.PartiallyFilled
            or FixOrderStatus.PendingCancel;

        /// <summary>
        /// A locate that reached its end (accepted, filled, refused, cancelled, expired or removed):
        /// it leaves the pending ones.
        /// </summary>
        public bool RemovesPendingData => LocateStatus is FixOrderStatus.Accepted
            or FixOrderStatus.CalculatedAccepted or FixOrderStatus.Filled
            or FixOrderStatus.Rejected or FixOrderStatus.Canceled or FixOrderStatus.Expired
            or FixOrderStatus.HealthSystemRemove or FixOrderStatus.DoneForDay;

        /// <summary>
        /// The user is told of a quote to accept (InProcess), of a partial fill and of a locate's
        /// end, but not of the entries of a list replay (REQUEST_SHORT_LOCATE).
        /// </summary>
        public bool IsNotificationRequired()
        {
            if (ActionType == ShortLocateActionTypeEnum.REQUEST_SHORT_LOCATE)
                return false;

            return LocateStatus is FixOrderStatus.InProcess or FixOrderStatus.PartiallyFilled
                || RemovesPendingData;
        }

        /// <summary>
        /// The time a locate row shows: the update time for a list replay, else the creation time;
        /// an unset (or 1970) time falls back to the other one.
        /// </summary>
        public DateTime ValidateDateTime()
        {
            DateTime first = ActionType == ShortLocateActionTypeEnum.REQUEST_SHORT_LOCATE ? UpdatedDateDT : CreatedDateDT;
            DateTime second = ActionType == ShortLocateActionTypeEnum.REQUEST_SHORT_LOCATE ? CreatedDateDT : UpdatedDateDT;
            return IsSet(first) ? first : second;
        }

        private static bool IsSet(DateTime value) => value != DateTime.MinValue && value != DateTime.UnixEpoch;

        private static ShortLocateActionTypeEnum ParseActionType(string actionType)
        {
            if (string.IsNullOrWhiteSpace(actionType) || actionType.StartsWith("SELECT_ALL", StringComparison.OrdinalIgnoreCase))
                return ShortLocateActionTypeEnum.REQUEST_SHORT_LOCATE;

            return Enum.TryParse(actionType.Trim(), true, out ShortLocateActionTypeEnum result) && Enum.IsDefined(result)
                ? result
                : ShortLocateActionTypeEnum.REQUEST_SHORT_LOCATE;
        }
    }
}
