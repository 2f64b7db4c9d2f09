/*
 * Holds the row models that locate grids display: pending requests, watchlist symbols, per-account
 * inventory, request history, LocateETB entries and per-name aggregated totals. Constructors copy
 * fields from a MktDataProtocol.ShortLocate message or from arguments, and each VisualField
 * property becomes a column with its format and width. Several rows own a LocateStatusInfo whose
 * ViewType is recomputed inside a property setter (Status, Symbol, Available), so the action cell
 * follows the last value assigned there. Totals, display counts and the account column are
 * computed on each read.
 */
using BaseClasses;
using BaseClasses.Util;
using BaseUtils;
using BaseUtils.Visuals;
using MktDataProtocol;
using caltaVan.DataManager;
using System;
using RalvoLio.DataClient.Types;
using RalvoLio.Models.Locates.Enums;

namespace caltaVan.UI.ShortLocate
{
    /// <summary>
    /// One pending locate request; the action cell's view type depends on status, account and the
    /// sign of the remaining shares.
    /// </summary>
    [SupportsVisual]
    public class LocatePending
    {
        /// <summary>
        /// Shares and LvsShares both start at locateShares, so FilledShares starts at 0. Account
        /// and LvsShares are assigned before Status because the Status setter reads both;
        /// reordering would compute the view type from a null account.
        /// </summary>
        public LocatePending(MktDataProtocol.ShortLocate shortLocate, LocateStatus status, string accountName)
        {
            Symbol = shortLocate.Symbol;
            Type = (LocateType)shortLocate.LocateType;
            Price = shortLocate.locatePrice;
            Shares = shortLocate.locateShares;
            LvsShares = shortLocate.locateShares;
            Account = accountName;
            Status = status;
            Time = LocateManager.ValidateLocateDateTime(shortLocate);
            ShortListId = shortLocate.shortListID;
            AccountId = shortLocate.accountID;
            RequestId = shortLocate.requestID;
        }

        [VisualField("Symbol", FormatType.StringVal, true, 48), ColumnOptions(AllowEdit = false)]
        public string Symbol { get; set; } = string.Empty;

        [VisualField("Action", FormatType.StringVal, true, 100), ColumnOptions(AllowEdit = true)]
        public LocateStatusInfo Action { get; set; } = new LocateStatusInfo(LocateViewType.None);

        [VisualField("Type", FormatType.StringVal, false, 60), ColumnOptions(AllowEdit = false)]
        public LocateType Type { get; set; }

        [VisualField("Price", FormatType.Currency, 4, true, 45), ColumnOptions(AllowEdit = false)]
        public double Price { get; set; }

        /// <summary>
        /// Requested share count, which can be negative. FilledShares is the distance between it
        /// and LvsShares: Shares 500 with LvsShares 200 gives 300 and shows "300/500", and -500
        /// with -200 also gives "300/500".
        /// </summary>
        public long Shares;
        [VisualField("Shares", FormatType.StringVal, true, 80), ColumnOptions(AllowEdit = false)]
        public string SharesVisual => $"{FilledShares}/{AbsShares}";

        internal long FilledShares => Math.Abs(Shares - LvsShares);
        internal long LvsShares { get; set; }
        internal long AbsShares => Math.Abs(Shares);

        /// <summary>
        /// Action.ViewType is refreshed only in this setter, so a later change to Account or
        /// LvsShares keeps the old view type until Status is assigned again.
        /// </summary>
        private LocateStatus _Status;
        [VisualField("Status", FormatType.StringVal, true, 75), ColumnOptions(AllowEdit = false)]
        public LocateStatus Status 
        { 
            get => _Status;
            set
            {
                _Status = value;
                Action.ViewType = LocateManager.PendingLocateStatusToLocateViewType(_Status, Account, LvsShares < 0);
            }
        }

        /// <summary>
        /// Priced on the full requested size, not the filled part: 0.02 × |−500| = 10.
        /// </summary>
        [VisualField("Total$", FormatType.Currency, 2, true, 75), ColumnOptions(AllowEdit = false)]
        public double Total => Price * AbsShares;

        [VisualField("Time", FormatType.HMStoDot, true, 60), ColumnOptions(AllowEdit = false)]
        public DateTime Time { get; set; }

        /// <summary>
        /// The row whose account equals DataManager.Account shows the masked name (empty when that
        /// is null); any other row shows its own account or empty.
        /// </summary>
        [VisualField("Account", FormatType.StringVal, true, 75), ColumnOptions(AllowEdit = false)]
        public string DisplayAccount => DataManager.DataManager.Account.Equals(Account) ? DataManager.DataManager.AccountMasked ?? "" : Account ?? "";

        internal string Account { get; set; }

        [VisualField("ShortListId", FormatType.Integer, false, 80), ColumnOptions(AllowEdit = false)]
        public long ShortListId { get; set; }

        [VisualField("AccountId", FormatType.Integer, false, 80), ColumnOptions(AllowEdit = false)]
        public long AccountId { get; set; }

        [VisualField("RequestId", FormatType.Integer, false, 80), ColumnOptions(AllowEdit = false)]
        public long RequestId { get; set; }

    }

    /// <summary>
    /// One watchlist symbol with its quote fields, a locate action cell and an optional link to the
    /// selected account's inventory.
    /// </summary>
    public class LocateWatchlist
    {
        public LocateWatchlist() { }
        /// <summary>
        /// LimitPrice is seeded from LastPrice, so it must be assigned after LastPrice.
        /// </summary>
        public LocateWatchlist(string symbol, double lastPrice, double nightlyRate, DateTime lastTime, double open, double prevClose, double change, double changeFromClose)
        {
            Symbol = symbol;
            LastPrice = lastPrice;
            NightlyRate = nightlyRate;
            LastTime = lastTime;
            Open = open;
            PrevClose = prevClose;
            Change = change;
            ChangeFromClose = changeFromClose;
            LimitPrice = LastPrice;
        }

        [VisualField("Symbol", FormatType.StringVal, true, 48), ColumnOptions(AllowEdit = false)]
        public string Symbol
        {
            get { return _Symbol; }
            // A null or blank value is stored but leaves Locate.ViewType as it was; any other
            // symbol gets None when LocateManager.IsETB reports it and Locate otherwise.
            set
            {
                _Symbol = value;
                if (!string.IsNullOrWhiteSpace(value))
                    Locate.ViewType = LocateManager.IsETB(Symbol) ? LocateViewType.None : LocateViewType.Locate;
            }
        }
        private string _Symbol = string.Empty;

        [VisualField("Locate", FormatType.StringVal, true, 75), ColumnOptions(AllowEdit = false)]
        public LocateStatusInfo Locate { get; } = new LocateStatusInfo(LocateViewType.None);

        [VisualField("LastPrice", FormatType.Currency, 4, true, 45), ColumnOptions(AllowEdit = false)]
        public double LastPrice { get; internal set; }

        [VisualField("NightlyRate", FormatType.Currency, 4, true, 45), ColumnOptions(AllowEdit = false)]
        public double NightlyRate { get; private set; }

        [VisualField("LastTime", FormatType.HMStoDot, true, 60), ColumnOptions(AllowEdit = false)]
        public DateTime LastTime { get; internal set; }

        [VisualField("Open", FormatType.Currency, 4, false, 45), ColumnOptions(AllowEdit = false)]
        public double Open { get; private set; }

        [VisualField("PrevClose", FormatType.Currency, 4, false, 45), ColumnOptions(AllowEdit = false)]
        public double PrevClose { get; private set; }

        [VisualField("Change", FormatType.Currency, 4, false, 45), ColumnOptions(AllowEdit = false)]
        public double Change { get; private set; }

        [VisualField("ChangeFromClose", FormatType.Currency, 4, false, 45), ColumnOptions(AllowEdit = false)]
        public double ChangeFromClose { get; private set; }

        /// <summary>
        /// Reads 0 until SetLocateInventory has found an entry, and follows that entry's
        /// AvailableDisplay afterwards.
        /// </summary>
        [VisualField("Available", FormatType.Integer, true, 80), ColumnOptions(AllowEdit = false)]
        public long Available => LocateInventory == null ? 0 : LocateInventory.AvailableDisplay;

        [VisualField("Intraday", FormatType.Boolean, false, 50), ColumnOptions(AllowEdit = false)]
        public bool Intraday { get; set; }

        [VisualField("LimitPrice", FormatType.Currency, 2, false, 75), ColumnOptions(AllowEdit = false)]
        public double LimitPrice { get; set; }

        /// <summary>
        /// The key combines Symbol with the selected account's InternalAccountId. With no selected
        /// account or no matching key the cached reference becomes null and Available reads 0. The
        /// reference is cached, so this must be called again after the selected account changes or
        /// an inventory entry is added.
        /// </summary>
        public void SetLocateInventory()
        {
            LocateInventory inventory = null;
            if (LocateManager.SelectedAccount != null)
                LocateManager.LocateInventoryByLocateKey.TryGetValue(LocateManager.GenerateInventoryLocateKey(Symbol, LocateManager.SelectedAccount.InternalAccountId), out inventory);
            LocateInventory = inventory;
        }

        /// <summary>
        /// Each row has its own SymbolState, which Dispose releases.
        /// </summary>
        internal SymbolState SymbolState { get; set; } = new SymbolState();

        private LocateInventory LocateInventory;

        private bool _disposed;

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose call do nothing.
            if (_disposed) return;

            if (disposing)
            {
                SymbolState?.Dispose();
            }

            _disposed = true;
        }
    }

    /// <summary>
    /// Share inventory for one symbol and account; available, locked, unavailable and credited
    /// counts feed the displayed columns and the requestable amount in Action.Value.
    /// </summary>
    public class LocateInventory
    {
        public LocateInventory(string symbol, long available, long intraday, long totalLocate, string account, long accountId)
        {
            Symbol = symbol;
            Account = account;
            Action.ViewType = caltaVan.DataManager.DataManager.Account.Equals(Account) ? LocateViewType.Request : LocateViewType.None;
            Unavailable = 0;
            Intraday = intraday;
            TotalCredited = 0;
            TotalLocate = totalLocate;
            AccountId = accountId;
            Available = available;
            Action.Value = (int)AvailableDisplay;
        }

        [VisualField("Symbol", FormatType.StringVal, true, 48), ColumnOptions(AllowEdit = false)]
        public string Symbol { get; set; } = string.Empty;

        [VisualField("Action", FormatType.StringVal, true, 75), ColumnOptions(AllowEdit = false)]
        public LocateStatusInfo Action { get; set; } = new LocateStatusInfo(LocateViewType.None);

        /// <summary>
        /// Locked shares are subtracted from Available and added to Unavailable for display, so
        /// locking moves shares between the two columns without changing their sum. Changing this
        /// value does not refresh Action.
        /// </summary>
        [VisualField("LockedShares", FormatType.Integer, false, 62), ColumnOptions(AllowEdit = false)]
        internal int LockedShares { get; set; }

        [VisualField("Available", FormatType.Integer, true, 62), ColumnOptions(AllowEdit = false)]
        public long AvailableDisplay => _Available - LockedShares;

        /// <summary>
        /// The setter is private, so only the constructor, UpdateCreditFill and UpdateInventory
        /// change it; each assignment recomputes Action.ViewType.
        /// </summary>
        internal long Available
        {
            get => _Available;
            private set
            {
                _Available = value;
                Action.ViewType = DataManager.DataManager.Account == Account && AvailableDisplay > 0 ? LocateViewType.Request : LocateViewType.None;
            }
        }
        private long _Available { get; set; }

        [VisualField("Unavailable", FormatType.Integer, true, 62), ColumnOptions(AllowEdit = false)]
        public long UnavailableDisplay => Unavailable + LockedShares;
        /// <summary>
        /// Math.Abs makes the sign of the argument irrelevant in both directions.
        /// </summary>
        internal void RemoveFromUnavailableDueToCredit(long shares) => Unavailable -= Math.Abs(shares);

        internal void AddToUnavailableDueToCredit(long shares) => Unavailable += Math.Abs(shares);

        /// <summary>
        /// For sharesFilled −300 at price 0.05, TotalCredited rises by 300 and TotalCredit falls by
        /// 15. On initial load the 300 come out of Available; otherwise they come out of
        /// Unavailable and Available stays unchanged.
        /// </summary>
        internal void UpdateCreditFill(long sharesFilled, double price, bool isInitialLoad)
        {
            long filled2 = Math.Abs(sharesFilled);

            TotalCredited += filled2;
            TotalCredit -= filled2 * price;
            // Available is captured before the change so the check below can tell whether
            // Action.Value was still tracking the old amount.
            long account_inventory = Available;
            if (isInitialLoad)
                Available -= filled2;
            else
                RemoveFromUnavailableDueToCredit(filled2);

            // Action.Value is reset when it equalled the old Available or now exceeds
            // AvailableDisplay; a smaller value chosen earlier is kept.
            if (Action.Value == account_inventory || Action.Value > (int)AvailableDisplay)
                Action.Value = (int)AvailableDisplay;
        }
        /// <summary>
        /// With AvailableDisplay 1000 and Action.Value 1000, shares 200 moves both to 1200. If
        /// Action.Value was 500 it stays 500. Shares −800 drops AvailableDisplay to 200 and clamps
        /// 500 down to 200.
        /// </summary>
        internal void UpdateInventory(long shares, long intradayShares, bool credit)
        {
            int orig_value = (int)AvailableDisplay;
            Available += shares;
            Intraday += intradayShares;
            if (Action.Value == orig_value || Action.Value > (int)AvailableDisplay) //need to set to this if the available shares are increased
                Action.Value = (int)AvailableDisplay;
            
            // TotalLocate changes by shares whether or not this is a credit.
            TotalLocate += shares;
            // For a credit, a negative shares value raises Unavailable: −300 adds 300.
            if (credit)
                Unavailable += -shares;
        }

        //not visible but needed to remove credits
        internal long Unavailable { get; private set; }

        [VisualField("Intraday", FormatType.Integer, false, 55), ColumnOptions(AllowEdit = false)]
        public long Intraday { get; private set; }

        [VisualField("Credited", FormatType.Integer, true, 55), ColumnOptions(AllowEdit = false)]
        public long TotalCredited { get; private set; }

        /// <summary>
        /// This value only ever decreases in UpdateCreditFill, so with non-negative prices it is
        /// zero or negative.
        /// </summary>
        [VisualField("Credit", FormatType.Currency, 2, true, 55), ColumnOptions(AllowEdit = false)]
        public double TotalCredit { get; private set; }

        [VisualField("TotalLocate", FormatType.Integer, false, 80), ColumnOptions(AllowEdit = false)]
        public long TotalLocate { get; private set; }

        [VisualField("Account", FormatType.StringVal, true, 75), ColumnOptions(AllowEdit = false)]
        public string DisplayAccount => DataManager.DataManager.Account.Equals(Account) ? DataManager.DataManager.AccountMasked ?? "" : Account ?? "";

        internal string Account { get; set; }

        [VisualField("AccountId", FormatType.Integer, false, 55), ColumnOptions(AllowEdit = false)]
        public long AccountId { get; set; }
    }

    /// <summary>
    /// A read-only history row built from one ShortLocate message; a partially filled row can later
    /// take new share and price figures.
    /// </summary>
    public class LocateHistory
    {
        public LocateHistory(MktDataProtocol.ShortLocate shortLocate, LocateStatus status, string accountName)
        {
            Time = LocateManager.ValidateLocateDateTime(shortLocate);
            Type = (LocateType)shortLocate.LocateType;
            Symbol = shortLocate.Symbol;
            // A Filled report becomes Partially_Filled when shares is nonzero and differs from
            // locateShares: with locateShares 1000 and shares 400 it is overridden, while 0 or
            // 1000 keep Filled.
            Status = status == LocateStatus.Filled && shortLocate.shares != 0 && shortLocate.shares != shortLocate.locateShares ? LocateStatus.Partially_Filled : status; // local override because broker report whole request is filled when partially filled
            Shares = shortLocate.locateShares;
            Filled = shortLocate.shares;
            Price = shortLocate.locatePrice;
            Account = accountName;
            ShortListId = shortLocate.shortListID;
            AccountId = shortLocate.accountID;
            Text = shortLocate.text.AsString;
            // Extras are read only from a ShortLocateEx; other messages get an empty string.
            Extras = shortLocate is ShortLocateEx slEx ? slEx.Extras.AsString : string.Empty;
            // The key is built from the status already overridden; GenerateKey applies the same
            // rule again, so the result is unchanged.
            Key = GenerateKey(shortLocate, Status);
        }

        [VisualField("Symbol", FormatType.StringVal, true, 48), ColumnOptions(AllowEdit = false)]
        public string Symbol { get; } = string.Empty;

        /// <summary>
        /// Only Partially_Filled rows accept new figures. Status has no setter, so the row stays
        /// Partially_Filled even when the new shares equal locateShares.
        /// </summary>
        public void UpdatePartialFilled(MktDataProtocol.ShortLocate shortLocate)
        {
            if (Status == LocateStatus.Partially_Filled)
            {
                Shares = shortLocate.locateShares;
                Filled = shortLocate.shares;
                Price = shortLocate.locatePrice;
            }
        }

        /// <summary>
        /// Applies the same override as the constructor, so a key computed from an incoming message
        /// matches the key of the row built from it. With shortListID 42 and shares 400 of 1000
        /// reported as Filled, the key is "42_Partially_Filled".
        /// </summary>
        public static string GenerateKey(MktDataProtocol.ShortLocate shortLocate, LocateStatus status)
        {
            status = status == LocateStatus.Filled && shortLocate.shares != 0 && shortLocate.shares != shortLocate.locateShares ? LocateStatus.Partially_Filled : status; // local override because broker report whole request is filled when partially filled
            return $"{shortLocate.shortListID}_{status}";
        }

        internal string Key { get; }

        [VisualField("Time", FormatType.HMStoDot, true, 60), ColumnOptions(AllowEdit = false)]
        public DateTime Time { get; }

        [VisualField("Type", FormatType.StringVal, false, 110), ColumnOptions(AllowEdit = false)]
        public LocateType Type { get; }

        [VisualField("Status", FormatType.StringVal, true, 90), ColumnOptions(AllowEdit = false)]
        public LocateStatus Status { get; }

        [VisualField("Shares", FormatType.Integer, true, 62), ColumnOptions(AllowEdit = false)]
        public long Shares { get; private set; }

        [VisualField("Filled", FormatType.Integer, true, 62), ColumnOptions(AllowEdit = false)]
        public long Filled { get; private set; }

        [VisualField("Price", FormatType.Currency, 4, true, 45), ColumnOptions(AllowEdit = false)]
        public double Price { get; private set; }

        /// <summary>
        /// With nothing filled, the requested shares are priced. Shares 1000, Filled 400 and Price
        /// 0.01 give 4.00; with Filled 0 they give 10.00.
        /// </summary>
        [VisualField("Total", FormatType.Currency, 2, true, 70), ColumnOptions(AllowEdit = false)]
        public double Total => Filled == 0 ? Shares * Price : Filled * Price;

        [VisualField("Account", FormatType.StringVal, true, 75), ColumnOptions(AllowEdit = false)]
        public string DisplayAccount => DataManager.DataManager.Account.Equals(Account) ? DataManager.DataManager.AccountMasked ?? "" : Account ?? "";

        internal string Account { get; }

        [VisualField("Text", FormatType.StringVal, true, 150), ColumnOptions(AllowEdit = false)]
        public string Text { get; }

        [VisualField("Extras", FormatType.StringVal, false, 250), ColumnOptions(AllowEdit = false)]
        public string Extras { get; }

        [VisualField("ShortListId", FormatType.Integer, true, 80), ColumnOptions(AllowEdit = false)]
        public long ShortListId { get; }

        [VisualField("AccountId", FormatType.Integer, true, 50), ColumnOptions(AllowEdit = false)]
        public long AccountId { get; }

    }

    /// <summary>
    /// A LocateETB row for one symbol, labelled with its branch.
    /// </summary>
    public class LocateETB
    {
        [VisualField("Symbol", FormatType.StringVal, true, 48), ColumnOptions(AllowEdit = false)]
        public string Symbol { get; set; } = string.Empty;
        public LocateETB(MktDataProtocol.ShortLocate shortLocate)
        {
            Symbol = shortLocate.Symbol;
            BranchId = shortLocate.branchID;
            // A branch id missing from LocateManager.BranchByIdA leaves Branch empty.
            LocateManager.BranchByIdA.TryGetValue(BranchId, out BranchList branch);
            Branch = branch == null ? string.Empty : branch.branchName.AsString;
        }

        [VisualField("Branch", FormatType.StringVal, true, 120), ColumnOptions(AllowEdit = false)]
        public string Branch { get; set; }

        [VisualField("BranchId", FormatType.Integer, true, 40), ColumnOptions(AllowEdit = false)]
        public long BranchId { get; set; }
    }

    /// <summary>
    /// Running totals of locates, credits and requests for one Id, Name and Symbol, updated through
    /// the methods below.
    /// </summary>
    [SupportsVisual]
    public class AggregatedLocateInfo
    {
        public AggregatedLocateInfo(long id, string name, string symbol)
        {
            Id = id;
            Name = name;
            Symbol = symbol;
        }

        [VisualField("Name", FormatType.StringVal, true, 100), ColumnOptions(AllowEdit = false)]
        public string Name { get; }

        [VisualField("Id", FormatType.Integer, true, 50), ColumnOptions(AllowEdit = false)]
        public long Id { get; }

        [VisualField("Symbol", FormatType.StringVal, true, 48), ColumnOptions(AllowEdit = false)]
        public string Symbol { get; }

        [VisualField("Shares", FormatType.Integer, true, 80), ColumnOptions(AllowEdit = false)]
        public int Shares { get; private set; }

        [VisualField("Total", FormatType.Currency, 2, true, 90), ColumnOptions(AllowEdit = false)]
        public double Total { get; private set; }

        [VisualField("CreditShares", FormatType.Integer, true, 80), ColumnOptions(AllowEdit = false)]
        public int CreditShares { get; private set; }

        [VisualField("Credits", FormatType.Currency, 2, true, 90), ColumnOptions(AllowEdit = false)]
        public double Credits { get; private set; }

        [VisualField("MaxPerShr", FormatType.Currency, 4, true, 80), ColumnOptions(AllowEdit = false)]
        public double MaxPerShr { get; private set; }

        [VisualField("LastPerShr", FormatType.Currency, 4, true, 80), ColumnOptions(AllowEdit = false)]
        public double LastPerShr { get; private set; }

        /// <summary>
        /// Counts only positive-share locates, with credits excluded; zero Shares goes through
        /// MathUtils.SafeDiv.
        /// </summary>
        [VisualField("AvgPerShr", FormatType.Currency, 4, true, 80), ColumnOptions(AllowEdit = false)]
        public double AvgPerShr => MathUtils.SafeDiv(Total, Shares);

        [VisualField("LocateCnt", FormatType.Integer, true, 60), ColumnOptions(AllowEdit = false)]
        public int LocateCnt { get; private set; }

        [VisualField("CreditCnt", FormatType.Integer, true, 60), ColumnOptions(AllowEdit = false)]
        public int CreditCnt { get; private set; }

        [VisualField("RequestCnt", FormatType.Integer, true, 60), ColumnOptions(AllowEdit = false)]
        public int RequestCnt { get; private set; }

        [VisualField("Text", FormatType.StringVal, true, 150), ColumnOptions(AllowEdit = false)]
        public string Text { get; private set; }

        /// <summary>
        /// Counts requests on its own, without touching AddLocate's counters.
        /// </summary>
        public void AddRequest()
        {
            RequestCnt++;
        }

        /// <summary>
        /// Every call updates LastPerShr and MaxPerShr, credits included. MaxPerShr starts at 0, so
        /// prices of 0 or below never raise it. AddLocate(true, 100, 0.02) gives LocateCnt 1,
        /// Shares 100 and Total 2.0. AddLocate(true, −50, 0.02) gives CreditCnt 1, CreditShares −50
        /// and Credits −1.0.
        /// </summary>
        public void AddLocate(bool isNew, int shares, double price)
        {
            if (isNew)
            {
                // A new entry with zero shares counts as a locate, yet it falls into the credit
                // branch below and adds 0 there.
                if (shares < 0)
                    CreditCnt++;
                else
                    LocateCnt++;
            }

            LastPerShr = price;
            if (price > MaxPerShr) MaxPerShr = price;

            if (shares > 0)
            {
                Shares += shares;
                Total += price * shares;
            }
            else
            {
                CreditShares += shares;
                Credits += price * shares;
            }
        }

        /// <summary>
        /// Each call replaces Text, so only the latest text is shown.
        /// </summary>
        public void UpdateLocate(string text)
        {
            Text = text;
        }
    }
}
