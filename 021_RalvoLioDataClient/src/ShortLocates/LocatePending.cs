/*
 * Holds one pending short-locate request as a grid row: the constructor copies the request's
 * fields, and the share properties derive filled and total amounts from the signed request size
 * Shares and the signed remaining size LvsShares. Setting Status recomputes Action.ViewType from
 * the status, the account and whether LvsShares is negative, so Action stays in step with every
 * status change.
 */
using System;
using BaseUtils.Visuals;
using RalvoLio.FixAPI.Enums;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.Locates.Enums;

namespace RalvoLio.DataClient.ShortLocates
{
    [SupportsVisual]
    public class LocatePending
    {
        /// <summary>
        /// Shared widths passed to the VisualField attributes below; LocateWatchlist declares its
        /// own copies of the first three.
        /// </summary>
        public const int SymbolWidth = 48;
        public const int PriceWidth = 45;
        public const int TimeWidth = 60;
        public const int QtyWidth = 40;
        public const int AvailableWidth = 62;
        public const int ActionWidth = 100;
        public const int ActionWidthOrder = 125;
        public const int AccountWidth = 75;

        /// <summary>
        /// Signed remaining shares; starts equal to Shares in the constructor, and its sign also
        /// drives IsSell and the view type chosen in Status.
        /// </summary>
        internal long LvsShares { get; set; }

        internal long AbsShares => Math.Abs(Shares);

        /// <summary>
        /// Shares minus remaining, made positive: with Shares 100 and LvsShares 40 this is 60, and
        /// with -100 and -40 it is also 60.
        /// </summary>
        public long FilledShares => Math.Abs(Shares - LvsShares);

        [VisualField("Symbol", FormatType.AlphaNumeric, true, SymbolWidth), ColumnOptions(AllowEdit = false)]
        public string Symbol { get; set; } = string.Empty;
        [VisualField("Action", FormatType.AlphaNumeric, true, ActionWidth), ColumnOptions(AllowEdit = true)]
        public LocateStatusInfo Action { get; set; } = new LocateStatusInfo(LocateViewType.Undefined);

        [VisualField("Type", FormatType.AlphaNumeric, false, TimeWidth), ColumnOptions(AllowEdit = false)]
        public LocateType Type { get; set; }

        [VisualField("Price", FormatType.Price, 4, true, PriceWidth), ColumnOptions(AllowEdit = false)]
        public double Price { get; set; }

        /// <summary>
        /// Shown as filled over requested magnitude, for example "60/100".
        /// </summary>
        [VisualField("Shares", FormatType.AlphaNumeric, true, 80), ColumnOptions(AllowEdit = false)]
        public string SharesVisual => $"{FilledShares}/{AbsShares}";

        /// <summary>
        /// Signed requested size copied from the locate; the sign is kept here, and AbsShares
        /// strips it for totals and display.
        /// </summary>
        public long Shares;

        private FixOrderStatus _status = FixOrderStatus.Undefined;

        [VisualField("Status", FormatType.AlphaNumeric, true, 75), ColumnOptions(AllowEdit = false)]
        public FixOrderStatus Status
        {
            get => _status;
            // The view type is recomputed on each set, even when the same status is assigned
            // again.
            set
            {
                _status = value;
                Action.ViewType = LocateManager.PendingLocateStatusToLocateViewType(_status, Account, LvsShares < 0);
            }
        }

        /// <summary>
        /// Returns true if the short locate is for a sale. False if locate for buy.
        /// </summary>
        [VisualField("Is Sell", FormatType.AlphaNumeric, false, 0), ColumnOptions(AllowEdit = false)]
        public bool IsSell => LvsShares < 0;
        /// <summary>
        /// Price times the unsigned requested size, so a sell and a buy of equal size give the same
        /// total, for example 0.05 × 200 = 10.
        /// </summary>
        [VisualField("Total$", FormatType.Price, 2, true, 75), ColumnOptions(AllowEdit = false)]
        public double Total => Price * AbsShares;

        [VisualField("Time", FormatType.Time, true, TimeWidth), ColumnOptions(AllowEdit = false)]
        public DateTime Time { get; set; }

        /// <summary>
        /// For the account currently selected in SubscriptionManager the masked form is shown
        /// instead of the name; null values show as an empty string.
        /// </summary>
        [VisualField("Account", FormatType.AlphaNumeric, true, AccountWidth), ColumnOptions(AllowEdit = false)]
        public string DisplayAccount => SubscriptionManager.ActualInstance.CurrentAccount.Equals(Account) ? (SubscriptionManager.ActualInstance.CurrentAccountMasked ?? "") : (Account ?? "");
        [VisualField("Account", FormatType.AlphaNumeric, false, AccountWidth), ColumnOptions(AllowEdit = false, ShowInCustomizationForm = false)]
        public string Account { get; set; }

        [VisualField("ShortListId", FormatType.Number, false, 80), ColumnOptions(AllowEdit = false)]
        public long ShortListId { get; set; }
        [VisualField("AccountId", FormatType.Number, false, 80), ColumnOptions(AllowEdit = false)]
        public long AccountId { get; set; }
        [VisualField("RequestId", FormatType.Number, false, 80), ColumnOptions(AllowEdit = false)]
        public long RequestId { get; set; }

        public LocatePending(IShortLocate shortLocate, FixOrderStatus status, string accountName)
        {
            Symbol = shortLocate.Symbol;
            Type = shortLocate.LocateType;
            Price = shortLocate.LocatePrice;
            Shares = shortLocate.LocateShares;
            LvsShares = shortLocate.LocateShares;
            Account = accountName;
            // LvsShares and Account are assigned before Status, so the view type computed in the
            // Status setter sees the request's sign and account.
            Status = status;
            Time = LocateManager.ValidateLocateDateTime(shortLocate);
            ShortListId = shortLocate.ShortListID;
            AccountId = shortLocate.AccountID;
            RequestId = shortLocate.RequestID;
        }

    }
}
