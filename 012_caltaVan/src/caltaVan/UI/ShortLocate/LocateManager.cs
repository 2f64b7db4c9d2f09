/*
 * Keeps the client's short-locate state: requests to borrow shares for short selling, the state of
 * each request, inventory, watchlist, history, easy-to-borrow rows and running totals. Protocol
 * event handlers do not touch the lists. Each one enqueues a clone of its message on MessageQueue.
 * A Windows Forms timer drains the queue every 30 ms on its own thread, sends each ShortLocate
 * through ProcessShortLocate and AddUpdateLocate, and then updates the pending, inventory,
 * watchlist, history and aggregate collections. Each binding list is paired with a dictionary
 * keyed by short list id, symbol, account or branch, and the two are kept in step. Changes reach
 * the form through the optional IShortLocateSync as row-index refresh calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BaseClasses;
using BaseClasses.ShortList;
using BaseUtils;
using BaseUtils.Algorithms;
using BaseUtils.Collections;
using MktDataProtocol;
using caltaVan.DataManager;
using caltaVan.UI;
using caltaVan.UI.Sounds;
using LockableListsNamespace;
using Infragistics.Win.UltraWinGrid;
using System.ComponentModel;
using RalvoLio.DataClient.Types;
using LockableBindingListNamespace;
using System.Threading;
using System.Text;
using System.Diagnostics;
using RalvoLio.Logging;
using RalvoLio.Controls.Forms;
using caltaVan.ExceptionHandling;
using RalvoLio.Models.Locates.Enums;
using Symbol = MktDataProtocol.Symbol;

namespace caltaVan.UI.ShortLocate
{
    using DataManager = caltaVan.DataManager.DataManager;
    using ShortLocate = MktDataProtocol.ShortLocate;

    public static class LocateManager
    {
        public const int SymbolWidth = 48;
        public const int PriceWidth = 45;
        public const int QtyWidth = 40;
        public const int AvailableWidth = 62;
        public const int ActionWidth = 100;
        public const int ActionWidthOrder = 125;
        public const int AccountWidth = 75;
        public const int TimeWidth = 60;

        public const string IdKey = "ID";
        public const string CreatedKey = "Created"; 
        public const string UpdatedKey = "Updated";
        public const string LocateStatusKey = "LocateStatus"; 
        public const string LocatePriceKey = "LocatePrice";
        public const string LocateSharesKey = "LocateShares";
        public const string TotalPriceKey = "Total$Price";
        public const string AcceptKey = "Accept";
        public const string CancelKey = "Cancel";
        public const string TextKey = "Text";

        // Key names for the aggregate grids by branch or symbol
        public const string TotalKey = "Total$";
        public const string AvgPerShareKey = "AvgPerShr";
        public const string MaxPerShareKey = "MaxPerShr";
        public const string LastPerShareKey = "LastPerShr";
        public const string LocateCntKey = "LocateCnt";
        public const string RequestCntKey = "RequestCnt";

        #region Aggregated
        public const string BranchIdKey = "BranchId";
        public const string BranchNameKey = "Branch";
        public const string AccountIdKey = "AccountId";
        public const string AccountNameKey = "Account";
        public const string SourceIdKey = "SourceId";
        public const string SourceNameKey = "Source";
        public const string SharesKey = "Shares";
        public const string SymbolKey = "Symbol";

        /// <summary>
        /// Compared against the upper-cased text of a Rejected locate to decide whether the symbol
        /// goes on the invalid-symbol list.
        /// </summary>
        private const string InvalidSymbol = "INVALID SYMBOL";
        /// <summary>
        /// Milliseconds a status message stays in the window title before the timer puts the plain
        /// title back.
        /// </summary>
        private const int _WindowTitleOrderStatusTimeout = 15000;

        /// <summary>
        /// Column positions for the aggregate grids; each one starts at -1.
        /// </summary>
        internal static int IdxAggregatedID = -1;
        internal static int IdxAggregatedName = -1;
        internal static int IdxAggregatedShares = -1;
        internal static int IdxAggregatedTotalPrice = -1;
        internal static int IdxAggregatedCreditedShares = -1;
        internal static int IdxAggregatedCredits = -1;
        internal static int IdxAggregatedAvgPerShare = -1;
        internal static int IdxAggregatedMaxPerShare = -1;
        internal static int IdxAggregatedLastPerShare = -1;
        internal static int IdxAggregatedLocateCount = -1;
        internal static int IdxAggregatedCreditCnt = -1;
        internal static int IdxAggregatedRequestCount = -1;
        internal static int IdxAggregatedSymbol = -1;
        internal static int IdxAggregatedText = -1;

        #endregion Aggregated

        #region LocatePending
        public static int IdxPendingSymbol = -1;
        public static int IdxPendingLocateType = -1;
        public static int IdxPendingPrice = -1;
        public static int IdxPendingShares = -1;
        public static int IdxPendingAbsShares = -1;
        public static int IdxPendingStatus = -1;
        public static int IdxPendingTotal = -1;
        public static int IdxPendingAction = -1;
        public static int IdxPendingTime = -1;
        public static int IdxPendingAccountName = -1;
        public static int IdxPendingAccountId = -1;
        public static int IdxPendingShortListId = -1;
        public static int IdxPendingRequestId = -1;
        #endregion LocatePending

        #region LocateWatchlist
        public static int IdxWatchlistSymbol = -1;
        public static int IdxWatchlistLastPrice = -1;
        public static int IdxWatchlistNightlyRate = -1;
        public static int IdxWatchlistLastTime = -1;
        public static int IdxWatchlistOpen = -1; 
        public static int IdxWatchlistPrevClose = -1; 
        public static int IdxWatchlistChange = -1; 
        public static int IdxWatchlistChangeFromClose = -1; 
        public static int IdxWatchlistAvailable = -1; 
        public static int IdxWatchlistIntraday = -1; 
        public static int IdxWatchlistLimitPrice = -1; 
        public static int IdxWatchlistBuy = -1;
        public static int IdxWatchlistAccountName = -1;
        #endregion LocateWatchlist

        #region LocateInventory
        public static int IdxInventorySymbol = -1;
        public static int IdxInventoryAvailable = -1;
        public static int IdxInventoryUnavailable = -1;
        public static int IdxInventoryIntraday = -1;
        public static int IdxInventoryTotalCredited = -1;
        public static int IdxInventoryTotalCredit = -1;
        public static int IdxInventoryTotalLocate = -1;
        public static int IdxInventoryAction = -1;
        public static int IdxInventoryAccountName = -1;
        public static int IdxInventoryAccountId = -1;
        #endregion LocateInventory

        #region LocateHistory
        public static int IdxHistoryTime = -1;
        public static int IdxHistoryType = -1;
        public static int IdxHistorySymbol = -1;
        public static int IdxHistoryStatus = -1;
        public static int IdxHistoryShares = -1;
        public static int IdxHistoryFilled = -1;
        public static int IdxHistoryPrice = -1;
        public static int IdxHistoryTotal = -1;
        public static int IdxHistoryAccount = -1;
        public static int IdxHistoryText = -1;
        public static int IdxHistoryExtras = -1;
        public static int IdxHistoryShortListId = -1;
        public static int IdxHistoryAccountId = -1;
        #endregion LocateHistory
        #region LocateETB
        public static int IdxETBSymbol = -1;
        public static int IdxETBBranch = -1;
        public static int IdxETBBranchId = -1; 
        #endregion LocateETB

        /// <summary>
        /// Lock object taken only by InternalCreateUpdateLocatePending and DeleteWatchlistSymbol.
        /// </summary>
        private static object DataLock { get; } = new object();

        /// <summary>
        /// Aggregate rows shown in the grids. Each list is filled together with its matching
        /// dictionary below, so a key lookup and the bound row are the same object.
        /// </summary>
        public static UISafeBindingListWithDates<AggregatedLocateInfo> DataByBranch { get; } = new UISafeBindingListWithDates<AggregatedLocateInfo>("DataByBranch");
        public static UISafeBindingListWithDates<AggregatedLocateInfo> DataBySymbol { get; } = new UISafeBindingListWithDates<AggregatedLocateInfo>("DataBySymbol");
        public static UISafeBindingListWithDates<AggregatedLocateInfo> DataByAccount { get; } = new UISafeBindingListWithDates<AggregatedLocateInfo>("DataByAccount");
        public static UISafeBindingListWithDates<AggregatedLocateInfo> DataBySource { get; } = new UISafeBindingListWithDates<AggregatedLocateInfo>("DataBySource");

        /// <summary>
        /// Last share count seen for each short list id. AddAggregatedLocate uses it so a repeated
        /// fill message adds only the change, not the whole amount again.
        /// </summary>
        public static Dictionary<long, int> AllFillsByShortId { get; } = new Dictionary<long, int>();
        /// <summary>
        /// Keyed by branch id alone, so one row collects every symbol and account of that branch.
        /// </summary>
        public static Dictionary<long, AggregatedLocateInfo> AllLocatesByBranch { get; } = new Dictionary<long, AggregatedLocateInfo>();
        /// <summary>
        /// Keyed by "branchId&lt;-&gt;symbol", so the same symbol at two branches gives two rows.
        /// </summary>
        public static Dictionary<string, AggregatedLocateInfo> AllLocatesBySymbol { get; } = new Dictionary<string, AggregatedLocateInfo>();
        public static Dictionary<long, AggregatedLocateInfo> AllLocatesByAccoundId { get; } = new Dictionary<long, AggregatedLocateInfo>();
        /// <summary>
        /// Keyed by "source&lt;-&gt;branchId", where the source keeps the leading '$' that
        /// ParseExtras requires.
        /// </summary>
        public static Dictionary<string, AggregatedLocateInfo> AllLocatesBySource { get; } = new Dictionary<string, AggregatedLocateInfo>();

        public static UISafeBindingListWithDates<LocatePending> DataPending { get; } = new UISafeBindingListWithDates<LocatePending>("DataPending");
        /// <summary>
        /// Lets a repeated message for the same short list id update the existing pending row
        /// instead of adding a second one.
        /// </summary>
        public static Dictionary<long, LocatePending> LocatePendingByShortListId { get; } = new Dictionary<long, LocatePending>();

        public static UISafeBindingListWithDates<LocateWatchlist> DataWatchlist { get; } = new UISafeBindingListWithDates<LocateWatchlist>("DataWatchlist") { AllowNew = true, RaiseListChangedEvents = true };
        public static Dictionary<string, LocateWatchlist> LocateWatchListBySymbol { get; } = new Dictionary<string, LocateWatchlist>();

        public static UISafeBindingListWithDates<LocateInventory> DataInventory { get; } = new UISafeBindingListWithDates<LocateInventory>("DataInventory");
        /// <summary>
        /// Keyed by GenerateInventoryLocateKey, that is "symbol|accountId", so inventory is held
        /// per account and not per branch.
        /// </summary>
        public static Dictionary<string, LocateInventory> LocateInventoryByLocateKey { get; } = new Dictionary<string, LocateInventory>();

        public static UISafeBindingListWithDates<LocateHistory> DataHistory { get; } = new UISafeBindingListWithDates<LocateHistory>("DataHistory");
        /// <summary>
        /// History rows keyed by LocateHistory.GenerateKey. A message with an existing key reuses
        /// the row, and DataHistory gets one entry per key.
        /// </summary>
        private static readonly Dictionary<string, LocateHistory> AllHistory = new Dictionary<string, LocateHistory>();

        public static UISafeBindingListWithDates<LocateETB> DataETB { get; } = new UISafeBindingListWithDates<LocateETB>("DataETB");
        /// <summary>
        /// Keyed by "symbol|branchId". Only ContainsKey is read, so the stored true value itself is
        /// never used.
        /// </summary>
        static Dictionary<string, bool> EasyToBorrowByEasyToBorrowKey { get; } = new Dictionary<string, bool>();

        /// <summary>
        /// Symbols rejected with the invalid-symbol text. A later locate for the symbol with any
        /// other status removes it again.
        /// </summary>
        private static readonly List<string> _invalidSymbols = new List<string>();

        /// <summary>
        /// Holds cloned protocol messages until the timer tick takes them out. This way every
        /// change to the collections happens in the tick.
        /// </summary>
        private static readonly EssorConcurrentQueue<object> MessageQueue = new EssorConcurrentQueue<object>("LocateManager", 50000);
        /// <summary>
        /// A sentinel object recognised by ReferenceEquals. Its place in the queue decides which
        /// messages come before and after the reconnect reset.
        /// </summary>
        private static readonly object ReconnectMarker = new object();

        /// <summary>
        /// When the last status text was put in the window title. The timer compares it against the
        /// 15-second timeout.
        /// </summary>
        private static DateTime _WindowTitleLastStatusTime { get; set; } = DateTime.MinValue;
        private static string _WindowTitleText = string.Empty;  
        private static string _WindowTitleStatusUpdateText = string.Empty;
        /// <summary>
        /// Name of the account the selection was last resolved for. It is set only once that
        /// account's branch is found, so the lookup is tried again until it succeeds.
        /// </summary>
        private static string _LastKnownAccount { get; set; } = string.Empty;

        private static System.Windows.Forms.Timer _TimerUpdates = new System.Windows.Forms.Timer();
        /// <summary>
        /// Tick counter behind the every-10 and every-40 tick schedules. It starts at 0, so the
        /// first tick runs both schedules.
        /// </summary>
        private static long _TimerUpdatesCount = 0;
        /// <summary>
        /// Set when a SYSMSG arrives. The every-40 tick block then sends one SELECT_ALL request
        /// once a branch is selected.
        /// </summary>
        private static bool _NeedRefresh = false;

        /// <summary>
        /// Branch collections filled by ProcessBranchList only from replies carrying FormRequestID,
        /// and emptied when a reconnect is processed.
        /// </summary>
        public static List<BranchList> BranchListA { get; set; } = new List<BranchList>();
        public static Dictionary<long, ShortLocate> ShortLocateListA { get; set; } = new Dictionary<long, ShortLocate>();

        public static Dictionary<string, BranchList> BranchByNameA { get; set; } = new Dictionary<string, BranchList>();
        public static Dictionary<long, BranchList> BranchByIdA { get; set; } = new Dictionary<long, BranchList>();

        public static BindingList<string> AllBranches { get; private set; } = new BindingList<string>();

        /// <summary>
        /// Filled by the TryGetValue in UpdateSelectedBranchAndAccount, which sets it to null when
        /// the branch id is not found.
        /// </summary>
        private static BranchList _SelectedBranch = null;               // these are different kind of account, 
        private static RalvoLio.DataClient.Types.Account _SelectedAccountEntity = null;// these are different kind of account, but can't get the details for BranchA entity

        private static IShortLocateSync ShortLocateSync { get; set; }

        private static StringBuilder dumpLocates = new StringBuilder();
        private static string LocatesLogFilename { get; set; } = $"RS_LOCATE_DEBUG_{DateTime.Now:yyyyMMdd}_{DateTime.Now.TimeOfDay.TotalMilliseconds}";
        private static DateTime LastDumpTime { get; set; } = DateTime.MinValue;
        private static DateTime LastPositionsUpdated { get; set; } = DateTime.MinValue;
        /// <summary>
        /// Measures the work done in each timer tick. The Messages and InventoryCycling counts
        /// below are attached to each report.
        /// </summary>
        private static PerfLogStatsTracker StatsTracker { get; } = new PerfLogStatsTracker("LocateManager._TimerUpdates_Tick", new TimeSpan(0, 0, 15));

        private static int TimingMessages { get; set; } = 0;
        private static int TimingInventoryCycling { get; set; } = 0;

        #region AutoTest
        /// <summary>
        /// When true, incoming accept and cancel messages and short-list lookups are written to the
        /// LocateAutoTest log.
        /// </summary>
        private static bool AutoTestActive { get; set; } = false;
        private static uint AutoTestNextLocateId { get; set; } = 10000;
        public enum AutoTestActionType { Cancel = 0, Accept = 1 }
        #endregion AutoTest

        /// <summary>
        /// Runs once when LocateManager is first used. It hooks the protocol events, which only
        /// enqueue messages, and starts the 30 ms UI timer that processes them.
        /// </summary>
        static LocateManager()
        {
            DataManager.QuotesProtocol.OnProtocolOldShortQuoteResponseMessage += messages_evtShortQuoteResponse;
            DataManager.QuotesProtocol.OnProtocolOldShortLocateMessage += messages_evtShortLocate;
            DataManager.QuotesProtocol.OnProtocolOldBranchListMessage += messages_evtBranchList;
            DataManager.QuotesProtocol.OnProtocolOldEntitledAcNoMessage += messages_evtOldEntitledAccounts;
            DataManager.QuotesProtocol.OnProtocolEntitledAccountsMessage += messages_evtEntitledAccounts;
            DataManager.QuotesProtocol.OnProtocolOldSymbolMessage += messages_evtSYMBOL;// when connected, send BranchList and short Positions requests to server.
            if (ApplicationUtils.IsDeveloper)
            {
                // Developer runs only: writes a CSV header row to the dumpLocates buffer.
                dumpLocates.AppendLine("LocalUTCTime,fn_requestID,fn_shortListID,fn_branchID,fn_accountID,fn_shares,fs_symbol,createdTime,updatedTime,fs_actionType,fs_locateStatus,fn_locatePrice,fn_locateShares,fn_firmId,fn_locateType,fs_text");
            }
            _TimerUpdates.Tick += _TimerUpdates_Tick;
            // 30 ms per tick, so the every-10 block runs about every 300 ms and the every-40 block
            // about every 1.2 s, if ticks are not delayed.
            _TimerUpdates.Interval = 30;
            _TimerUpdates.Start();
        }

        // Will be called when the short locate window is opened
        public static void Initialize()
        {
        }

        #region Locate Utilities
        /// <summary>
        /// Picks which buttons a pending row shows. isSell is true when LvsShares is negative. Sent
        /// and PendingLocate rows can only be cancelled. Partially filled or awaiting-accept rows
        /// also offer Accept, but only for buy-side rows of the account that is logged in now.
        /// Every other status shows no button.
        /// </summary>
        public static LocateViewType PendingLocateStatusToLocateViewType(LocateStatus locateStatus, string accountName, bool isSell)
        {
            switch (locateStatus)
            {
                case LocateStatus.Sent:
                case LocateStatus.PendingLocate:
                    return LocateViewType.Cancel;
                case LocateStatus.PartiallyFilled:
                case LocateStatus.PendingAccept:
                case LocateStatus.PendingApproved:
                    // For example, a PendingAccept buy row for another account gets Cancel only,
                    // and the same row for DataManager.Account gets AcceptCancel.
                    return ((!isSell && DataManager.Account == accountName) ? LocateViewType.AcceptCancel : LocateViewType.Cancel);
                case LocateStatus.PendingSell:
                case LocateStatus.Located:
                case LocateStatus.Cancelled:
                case LocateStatus.Denied:
                case LocateStatus.Filled:
                case LocateStatus.Rejected:
                case LocateStatus.Notification:
                case LocateStatus.Qty:
                default:
                    return LocateViewType.None;
            }
        }

        /// <summary>
        /// Looks only at the first character of the status code. "6..." gives PendingAccept, for
        /// example. A null, empty or whitespace string, or an unmapped first character, gives None,
        /// which AddUpdateLocate treats as easy to borrow.
        /// </summary>
        public static LocateStatus LocateStatusFromString(string locateStatus)
        {
            if (!string.IsNullOrWhiteSpace(locateStatus))
            {
                switch (locateStatus[0])
                {
                    case '0': return LocateStatus.Sent;
                    case '1': return LocateStatus.PartiallyFilled;
                    case '2': return LocateStatus.Filled;
                    case '3': return LocateStatus.Located;
                    case '4': return LocateStatus.Cancelled;
                    case '5': return LocateStatus.PendingSell;
                    case '6': return LocateStatus.PendingAccept;
                    case '7': return LocateStatus.Denied;
                    case '8': return LocateStatus.Rejected;
                    case '9': return LocateStatus.UnClearedFill;
                    case 'A': return LocateStatus.PendingApproved;
                    case 'B': return LocateStatus.Qty;
                    case 'C': return LocateStatus.Notification;
                    case 'D': return LocateStatus.ETB;
                    case 'E': return LocateStatus.CancelRejected;
                    case 'G': return LocateStatus.Expired;
                    case 'Q': return LocateStatus.PendingLocate;
                }
            }
            return LocateStatus.None;
        }

        /// <summary>
        /// Finds or creates the branch, symbol and account aggregate rows for one locate. A new row
        /// is added both to its dictionary and to its bound list. An account id with no
        /// subscription still gets a row, under a placeholder name.
        /// </summary>
        public static void GetDictionaryObjects(long branchId, string branch, string symbol, 
                                                long accountId, out AggregatedLocateInfo byBranchInfo, out AggregatedLocateInfo bySymbolInfo, 
                                                out AggregatedLocateInfo byAccountInfo)
        {
            // For example, branch 7 and symbol ABC give the key "7<->ABC".
            string symbolKey = $"{branchId}<->{symbol}";

            if (!AllLocatesByBranch.TryGetValue(branchId, out byBranchInfo))
            {
                // The symbol passed here is the first one seen for the branch; later locates for
                // other symbols do not change it.
                byBranchInfo = new AggregatedLocateInfo(branchId, branch, symbol);
                AllLocatesByBranch.Add(branchId, byBranchInfo);
                DataByBranch.Add(byBranchInfo);
            }
            if (!AllLocatesBySymbol.TryGetValue(symbolKey, out bySymbolInfo))
            {
                bySymbolInfo = new AggregatedLocateInfo(branchId, branch, symbol);
                AllLocatesBySymbol.Add(symbolKey, bySymbolInfo);
                DataBySymbol.Add(bySymbolInfo);
            }
            if (!AllLocatesByAccoundId.TryGetValue(accountId, out byAccountInfo))
            {
                // The id is cast to uint for the lookup, so it is expected to fit in 32 bits.
                Account account = DataManager.Subscriptions.AccountById((uint)accountId);
                string accountName = account != null ? account.AccountId : "<Unkonwn>";
                byAccountInfo = new AggregatedLocateInfo(accountId, accountName, symbol);
                AllLocatesByAccoundId.Add(accountId, byAccountInfo);
                DataByAccount.Add(byAccountInfo);
            }
        }

        /// <summary>
        /// Adds a fill to the aggregates and returns nothing. The first message for a short list id
        /// adds its full share count and passes firstAdd as true. Later messages add only the
        /// difference. For example, 100 then 250 adds 100 and then 150. It then books any source
        /// credit found in the extras, and, for negative amounts, reduces the matching inventory
        /// row.
        /// </summary>
        public static void AddAggregatedLocate(ShortLocate shortLocate, string branchName)
        {
            int sharesToAdd = shortLocate.shares;
            bool firstAdd = false;
            int lastFilledShares;
            if (!AllFillsByShortId.TryGetValue(shortLocate.shortListID, out lastFilledShares))
            {
                firstAdd = true;
                AllFillsByShortId.Add(shortLocate.shortListID, shortLocate.shares);
            }
            else
            {
                // Later fills for an existing short list id add only the difference from the last
                // recorded share count, current minus last for either sign; for example a prior
                // -100 followed by -250 gives -150.
                sharesToAdd = shortLocate.shares - lastFilledShares;
                // When the difference is zero the stored count stays as it is, but AddLocate is
                // still called with zero shares.
                if (sharesToAdd != 0)
                {
                    AllFillsByShortId[shortLocate.shortListID] = shortLocate.shares;
                }
            }

            AggregatedLocateInfo byBranchInfo;
            AggregatedLocateInfo bySymbolInfo;
            AggregatedLocateInfo byAccountInfo;
            GetDictionaryObjects(shortLocate.branchID, branchName, shortLocate.Symbol, shortLocate.accountID, out byBranchInfo, out bySymbolInfo, out byAccountInfo);

            byBranchInfo.AddLocate(firstAdd, sharesToAdd, shortLocate.locatePrice);
            bySymbolInfo.AddLocate(firstAdd, sharesToAdd, shortLocate.locatePrice);
            byAccountInfo.AddLocate(firstAdd, sharesToAdd, shortLocate.locatePrice);

            // Only ShortLocateEx messages carry Extras. Source and credit rows are built only for
            // positive share amounts.
            ShortLocateEx shortLocateEx = shortLocate as ShortLocateEx;
            if (shortLocateEx != null && sharesToAdd > 0 && !string.IsNullOrEmpty(shortLocateEx.Extras.AsString))
            {
                string locateSource;
                double locateCost;
                ParseExtras(shortLocateEx, out locateSource, out locateCost);
                if (!string.IsNullOrEmpty(locateSource))
                {
                    string sourceKey = $"{locateSource}<->{shortLocate.branchID}";
                    AggregatedLocateInfo bySourceInfo;
                    if (!AllLocatesBySource.TryGetValue(sourceKey, out bySourceInfo))
                    {
                        // Drops the leading '$' that ParseExtras requires on a source key.
                        string sourceName = locateSource.Substring(1);
                        string branchSourceName = branchName + "-" + sourceName;
                        bySourceInfo = new AggregatedLocateInfo(shortLocate.branchID, branchSourceName, sourceName);
                        AllLocatesBySource.Add(sourceKey, bySourceInfo);
                        DataBySource.Add(bySourceInfo);
                    }
                    bySourceInfo.AddLocate(firstAdd, sharesToAdd, shortLocate.locatePrice);

                    // The credit is booked as a negative share amount at half the reported cost,
                    // so it offsets the positive locate added just above.
                    double creditCost = locateCost / 2;
                    if (shortLocate.branchID == 112 && locateSource.Equals("$VLCY"))// !! temp hack for V-client credit = 70% instead of 50%
                    {
                        creditCost = locateCost * 0.7d;
                    }
                    bySourceInfo.AddLocate(firstAdd, -sharesToAdd, creditCost);
                }
            }

            // A negative amount is shares going back. If the symbol and account have an inventory
            // row, it is reduced; otherwise nothing happens. SELECT_ALL replays are flagged to
            // UpdateCreditFill.
            if (sharesToAdd < 0)
            {
                string inventoryKey = GenerateInventoryLocateKey(shortLocate.Symbol, shortLocate.accountID);
                LocateInventory locateInventory;
                if (LocateInventoryByLocateKey.TryGetValue(inventoryKey, out locateInventory))
                {
                    locateInventory.UpdateCreditFill(sharesToAdd, shortLocate.locatePrice, shortLocate.actionType.AsString.StartsWith("SELECT_ALL"));
                }
            }
        }

        /// <summary>
        /// Passes the server text of a locate to all three aggregate rows, creating the rows if
        /// they do not exist.
        /// </summary>
        public static void UpdateAggregatedLocate(ShortLocate shortLocate, string branchName)
        {
            AggregatedLocateInfo byBranchInfo;
            AggregatedLocateInfo bySymbolInfo;
            AggregatedLocateInfo byAccountInfo;
            GetDictionaryObjects(shortLocate.branchID, branchName, shortLocate.Symbol, shortLocate.accountID, out byBranchInfo, out bySymbolInfo, out byAccountInfo);
            string text = shortLocate.text.AsString;
            byBranchInfo.UpdateLocate(text);
            bySymbolInfo.UpdateLocate(text);
            byAccountInfo.UpdateLocate(text);
        }

        /// <summary>
        /// Counts one new request on the branch, symbol and account rows. AddUpdateLocate calls it
        /// for the Sent status only.
        /// </summary>
        public static void AddAggregatedRequest(ShortLocate shortLocate, string branchName)
        {
            AggregatedLocateInfo byBranchInfo;
            AggregatedLocateInfo bySymbolInfo;
            AggregatedLocateInfo byAccountInfo;
            GetDictionaryObjects(shortLocate.branchID, branchName, shortLocate.Symbol, shortLocate.accountID, out byBranchInfo, out bySymbolInfo, out byAccountInfo);

            byBranchInfo.AddRequest();
            bySymbolInfo.AddRequest();
            byAccountInfo.AddRequest();
        }

        /// <summary>
        /// Updates the watchlist row for a symbol with a new last price and time, and refreshes
        /// that row. A zero price, or a symbol with no watchlist row, is ignored. The old price is
        /// passed with the refresh so the form can compare the two.
        /// </summary>
        private static void UpdateWatchlistPrice(string symbol, double price, DateTime updateDateTime)
        {
            LocateWatchlist locateWatchlist;
            if (price != 0 && LocateWatchListBySymbol.TryGetValue(symbol, out locateWatchlist))
            {
                double oldLast = locateWatchlist.LastPrice;
                locateWatchlist.LastPrice = price;
                locateWatchlist.LastTime = updateDateTime;

                if (ShortLocateSync != null)
                {
                    int idx = DataWatchlist.IndexOf(locateWatchlist);
                    ShortLocateSync.Update(ClientUpdateType.RefreshWatchlist, idx, UpdateDataType.LastPrice, oldLast);
                }
            }
        }

        /// <summary>
        /// Handles one locate message. The prefix of actionType decides what happens: SELECT_ALL
        /// and UPDATE/ACCEPT update ShortLocateListA as well as the views, INSERT/LOCATE only add
        /// to the views, and DELETE only removes from ShortLocateListA. Only the UPDATE/ACCEPT
        /// branch passes on AddUpdateLocate's filled flag. Any exception is logged and false is
        /// returned.
        /// </summary>
        private static bool ProcessShortLocate(ShortLocate shortLocate)
        {
            bool wasFilled = false;
            try
            {
                string accountName;
                string branchName;
                UpdateAccountAndBranchNames(shortLocate, out accountName, out branchName);

                string symbol = shortLocate.Symbol;
                // An empty status with a symbol marks the symbol as easy to borrow for the
                // message's branch. This must run before AddUpdateLocate so
                // InternalUpdateWatchlistSymbol can see the flag.
                if (string.IsNullOrWhiteSpace(shortLocate.locateStatus.AsString) && !string.IsNullOrWhiteSpace(symbol)) // corresponds to: response type "ON=" 
                {
                    string etbKey = GenerateEasyToBorrowKey(symbol, shortLocate.branchID);
                    if (!EasyToBorrowByEasyToBorrowKey.ContainsKey(etbKey))
                        EasyToBorrowByEasyToBorrowKey.Add(etbKey, true);
                }

                string actionType = shortLocate.actionType.AsString;
                if (AutoTestActive)
                {
                    if (actionType.StartsWith("ACCEPT"))
                        Logging.Log("LocateAutoTest", shortLocate.Symbol, $"Accept Received RequestId: {shortLocate.requestID} Shares: {shortLocate.shares} LocateShares: {shortLocate.locateShares} Status: {shortLocate.locateStatus}", true);
                    if (actionType.StartsWith("CANCEL"))
                        Logging.Log("LocateAutoTest", shortLocate.Symbol, $"Cancel Received RequestId: {shortLocate.requestID} Shares: {shortLocate.shares}", true);
                }

                // The order of the prefix tests matters. LOCATE and ACCEPT are caught by earlier
                // tests, so the later LOCATE and ACCEPT/CANCEL tests are reached only by a CANCEL
                // prefix.
                if (actionType.StartsWith("SELECT_ALL"))
                {
                    UpdateShortLocateList(shortLocate);
                    AddUpdateLocate(shortLocate, accountName, branchName, false);
                }
                // insert are new ones sent by TW, or are update that came as insert
                else if (actionType.StartsWith("INSERT") || actionType.StartsWith("LOCATE"))
                {
                    AddUpdateLocate(shortLocate, accountName, branchName, true);
                }
                else if (actionType.StartsWith("UPDATE") || actionType.StartsWith("ACCEPT"))
                {
                    wasFilled = AddUpdateLocate(shortLocate, accountName, branchName);
                    UpdateShortLocateList(shortLocate);
                }
                else if (actionType.StartsWith("DELETE"))
                {
                    RemoveShortLocateFromGrid(shortLocate);
                }
                else if (actionType.StartsWith("LOCATE"))
                {                   
                    AddUpdateLocate(shortLocate, accountName, branchName, true);
                }
                else if (actionType.StartsWith("ACCEPT") || actionType.StartsWith("CANCEL"))
                {
                    wasFilled = AddUpdateLocate(shortLocate, accountName, branchName);
                    UpdateShortLocateList(shortLocate);
                }
                // Runs for every action type, including DELETE. A zero locatePrice leaves the
                // watchlist unchanged.
                UpdateWatchlistPrice(shortLocate.Symbol, shortLocate.locatePrice, shortLocate.UpdatedDateDT);
            }
            catch (Exception ex)
            {
                BaseUtils.ExceptionLogging.LogException(ex, null);
            }

            return wasFilled;
        }

        /// <summary>
        /// Stores each new branch under its id and name and in the name list used by the form.
        /// Replies to other request ids are ignored, and an id already stored is skipped.
        /// </summary>
        private static void ProcessBranchList(BranchList message)
        {
            try
            {
                if (message.requestID != FormRequestID) { return; }

                if (!BranchByIdA.ContainsKey(message.branchID))
                {
                    string branchNameTemp = message.branchName.AsString;
                    BranchListA.Add(message);
                    BranchByIdA.Add(message.branchID, message);
                    BranchByNameA.Add(branchNameTemp, message);
                    AllBranches.Add(branchNameTemp);
                }
            }
            catch (Exception ex)
            {
                BaseUtils.ExceptionLogging.LogException(ex, null);
            }
        }

        // Except SELECT_ALL the dates from server aren't consistent, CreatedDateDT is the default.
        // This is used for Locate-specific functions.
        public static DateTime ValidateLocateDateTime(ShortLocate shortLocate)
        {
            // For example, a SELECT_ALL with an update time uses that time. Any other message uses
            // its created time. If the chosen time is MinValue or the Unix epoch base, server time
            // is used instead.
            DateTime dateTime = shortLocate.actionType.AsString == "SELECT_ALL" && shortLocate.UpdatedDateDT != DateTime.MinValue ? shortLocate.UpdatedDateDT : shortLocate.CreatedDateDT;

            if (dateTime == DateTime.MinValue || dateTime == BaseUtils.DateTimeExtensions.UnixBaseUTCTime)
                dateTime = DataManager.Subscriptions.ServerTime; // if bad date use server time

            return dateTime;
        }

        #endregion Locate Utilities

        #region Event Handlers
        /// <summary>
        /// Checks the symbol against the selected account's branch. Keys that were added always
        /// contain '|', so with no account selected the fixed "???" key never matches and the
        /// answer is false.
        /// </summary>
        public static bool IsETB(string symbol)
        {
            string etbKey = "???";
            if (_SelectedAccountEntity != null)
                etbKey = GenerateEasyToBorrowKey(symbol, _SelectedAccountEntity.BranchId);
            return EasyToBorrowByEasyToBorrowKey.ContainsKey(etbKey);
        }
        public static bool IsInvalid(string symbol)
        {
            return _invalidSymbols.Contains(symbol);
        }
        public static void ClearFromInvalid(string symbol)
        {
            _invalidSymbols.Remove(symbol);
        }

        /// <summary>
        /// Clears everything built from locate messages but leaves the watchlist and branches
        /// in place.
        /// </summary>
        public static void ClearShortLocateList()
        {
            AllHistory.Clear();
            EasyToBorrowByEasyToBorrowKey.Clear();
            ShortLocateListA.Clear();
            DataPending.Clear();
            LocatePendingByShortListId.Clear();
            DataInventory.Clear();
            LocateInventoryByLocateKey.Clear();
            DataHistory.Clear();
            DataETB.Clear();
            DataByBranch.Clear();
            DataBySymbol.Clear();
            DataByAccount.Clear();
            AllFillsByShortId.Clear();
            AllLocatesByBranch.Clear();
            AllLocatesBySymbol.Clear();
            AllLocatesByAccoundId.Clear();
            DataBySource.Clear();
            AllLocatesBySource.Clear();
        }

        /// <summary>
        /// Empties only the branch collections. _SelectedBranch and _SelectedAccountEntity keep
        /// their objects until the next account check replaces them.
        /// </summary>
        public static void ClearBranchAndAccountsList()
        {
            BranchListA.Clear();
            BranchByNameA.Clear();
            BranchByIdA.Clear();
            AllBranches.Clear();
        }

        private static void ProcessFills(ShortLocate shortLocate)
        {
        }

        internal static void MatchFills()
        {
        }

        /// <summary>
        /// Applies one locate to the pending, inventory, watchlist, history and aggregate views
        /// according to its status. It returns true when the portfolio should show a change. Every
        /// status except None then adds a history entry and refreshes the aggregate text. None adds
        /// an easy-to-borrow row and returns right away.
        /// </summary>
        public static bool AddUpdateLocate(ShortLocate shortLocate, string accountName, string branchName, bool highlightRow = false)
        {
            bool wasFilled = false;// return value shows if we must update portfolio... update happens elsewhere but only under certain circumstances
            // Any status other than Rejected removes the symbol from the invalid list, so a good
            // reply makes a symbol usable again.
            LocateStatus locateStatus = LocateStatusFromString(shortLocate.locateStatus.AsString);
            if (locateStatus != LocateStatus.Rejected)
                ClearFromInvalid(shortLocate.Symbol);

            switch (locateStatus)
            {
                case LocateStatus.Sent:
                    {
                        // A new request creates or updates its pending row first; inventory needs
                        // that row's status and LvsShares. For a new row the inventory step
                        // creates nothing, because Sent is not Filled or Cancelled.
                        LocateInventory locateInventory = InternalCreateUpdateLocateInventory(InternalCreateUpdateLocatePending(shortLocate, accountName), shortLocate, accountName);
                        InternalUpdateWatchlistSymbol(shortLocate, locateInventory);
                        AddAggregatedRequest(shortLocate, branchName); // "New Locates"
                        // A Sent request with negative locateShares is a sell of located shares,
                        // so it is reported as a change for the portfolio.
                        wasFilled = shortLocate.locateShares < 0;
                        break;
                    }
                case LocateStatus.PartiallyFilled:// send by Venueless Clients only? working partial
                    {
                        string actionType = shortLocate.actionType.AsString;
                        if (shortLocate.shares == 0)
                            Logging.Log("LocateManager", "ERROR Received partial fill with 0 shares", $"Symbol: {shortLocate.Symbol} SharesDesired: {shortLocate.locateShares} RequestID: {shortLocate.requestID} ActionType: {actionType}"
                                + $" Status: {LocateStatusFromString(shortLocate.locateStatus.AsString)} AccountId: {shortLocate.accountID} BranchId: {shortLocate.branchID}", true);

                        // On a SELECT_ALL replay of a working partial sell, the inventory row is
                        // reduced by the remaining (negative) LvsShares.
                        if (actionType.StartsWith("SELECT_ALL") && shortLocate.locateShares < 0)
                        {
                            LocatePending locatePending = InternalCreateUpdateLocatePending(shortLocate, accountName);
                            LocateInventory locateInventory = InternalCreateUpdateLocateInventory(locatePending, shortLocate, accountName);
                            if (locatePending.LvsShares < 0)
                                locateInventory.UpdateInventory(locatePending.LvsShares, 0, true); 
                        }

                        // Title text and sound are skipped for SELECT_ALL replays, which would
                        // otherwise alert once for each replayed row.
                        if (!actionType.StartsWith("SELECT_ALL"))
                            UpdateWindowText(GetLocateWindowTitleStatusString(locateStatus, shortLocate));

                        ProcessFills(shortLocate);

                        InternalCreateUpdateLocatePending(shortLocate, accountName);
                        AddAggregatedLocate(shortLocate, branchName); // "Currently Located"
                        wasFilled = true;// display except when its a short resulting from user manually canceling locate buy
                        break;
                    }
                case LocateStatus.PendingSell:
                case LocateStatus.PendingAccept:
                    InternalCreateUpdateLocatePending(shortLocate, accountName);
                    break;
                case LocateStatus.PendingApproved:
                    InternalCreateUpdateLocatePending(shortLocate, accountName);
                    break;
                case LocateStatus.CancelRejected: // AKA "Accept Rejected"
                    InternalCreateUpdateLocatePending(shortLocate, accountName);
                    break;
                case LocateStatus.Filled:
                case LocateStatus.Cancelled:
                case LocateStatus.Denied:           
                case LocateStatus.Rejected:         
                case LocateStatus.UnClearedFill:
                case LocateStatus.Notification:
                    {
                        // Filled adds to the aggregates before the pending row is finished below,
                        // so the totals include this fill.
                        if (locateStatus == LocateStatus.Filled)
                        {
                            if (shortLocate.shares == 0) // avoid exceptions and some errors we see...
                                Logging.Log("LocateManager", "ERROR Received filled with 0 shares", $"Symbol: {shortLocate.Symbol} ShortListId: {shortLocate.shortListID} SharesDesired: {shortLocate.locateShares} RequestID: {shortLocate.requestID} ActionType: {shortLocate.actionType.AsString}"
                                    + $" Status: {LocateStatusFromString(shortLocate.locateStatus.AsString)} AccountId: {shortLocate.accountID} BranchId: {shortLocate.branchID}", true);
                            ProcessFills(shortLocate);
                            AddAggregatedLocate(shortLocate, branchName); // "Currently Located"
                            wasFilled = true; // We need to show the green short position on portfolio form
                        }

                        // A Cancelled sell with negative locateShares also goes to the aggregates,
                        // which with a negative amount reduces totals and inventory.
                        if (locateStatus == LocateStatus.Cancelled && shortLocate.locateShares < 0)
                        {
                            AddAggregatedLocate(shortLocate, branchName); // "Currently Located"
                            wasFilled = true; // We need to show the green short position on portfolio form
                        }

                        // sometimes TW cancells will come in with Sent or Located status, instead of the cancelled, maybe some kind of transition message, and we'll lose track of available shares
                        bool treatCancelledAsFilled = (locateStatus == LocateStatus.Cancelled && shortLocate.shares > 0 && shortLocate.locatePrice != 0);
                        if (treatCancelledAsFilled)
                        {
                            Logging.Log("LocateManager", $"ERROR Received cancelled with {shortLocate.shares} shares, processing as a fill", $"Symbol: {shortLocate.Symbol} ShortListId: {shortLocate.shortListID} SharesDesired: {shortLocate.locateShares} RequestID: {shortLocate.requestID} ActionType: {shortLocate.actionType.AsString}"
                                + $" Status: {LocateStatusFromString(shortLocate.locateStatus.AsString)} AccountId: {shortLocate.accountID} BranchId: {shortLocate.branchID}", true);
                            wasFilled = true; // display fill shares in portfolio
                        }

                        if (!shortLocate.actionType.AsString.StartsWith("SELECT_ALL"))  // dont show the selectall as title alert (is too noisy)
                        {
                            if ((locateStatus == LocateStatus.Filled || locateStatus == LocateStatus.Rejected) || treatCancelledAsFilled)
                            {
                                UpdateWindowText(GetLocateWindowTitleStatusString(locateStatus, shortLocate));
                            }
                        }
                        // Only the first rejection with the invalid-symbol text adds the symbol.
                        // The watchlist row is refreshed so it can show the symbol as invalid.
                        if (locateStatus == LocateStatus.Rejected && shortLocate.text.ToString().ToUpper().Contains(InvalidSymbol)
                            && !_invalidSymbols.Contains(shortLocate.Symbol))
                        {
                            _invalidSymbols.Add(shortLocate.Symbol);

                            LocateWatchlist watchlist;
                            if (ShortLocateSync != null && LocateWatchListBySymbol.TryGetValue(shortLocate.Symbol, out watchlist))
                            {
                                ShortLocateSync.Update(ClientUpdateType.RefreshWatchlist, DataWatchlist.UISafeList.IndexOf(watchlist), UpdateDataType.None, null);
                            }
                        }
                        {
                            // Every terminal status updates the pending row to its final values
                            // first. InternalRemoveLocatePending then settles inventory and the
                            // watchlist and deletes the row.
                            LocatePending locatePending = InternalCreateUpdateLocatePending(shortLocate, accountName);
                            InternalRemoveLocatePending(shortLocate, locatePending, accountName);
                            break;
                        }
                    }
                case LocateStatus.PendingLocate:
                    InternalCreateUpdateLocatePending(shortLocate, accountName);
                    break;
                // Reached for an empty or unmapped status. Returning true skips history, and from
                // an UPDATE or ACCEPT message it makes the timer ask for a short indicator.
                case LocateStatus.None:              // easy to borrow
                    InternalAddLocateETB(shortLocate);
                    return true; // avoid a "unknown action type" of error
            }
            AddLocateHistory(shortLocate, accountName);
            UpdateAggregatedLocate(shortLocate, branchName); // "Pending Locates"

            return wasFilled;
        }

        /// <summary>
        /// Finds the pending row by short list id, or creates one, then copies in the status,
        /// remaining shares, price and time. Callers use the returned row to decide on inventory,
        /// so this has to run before InternalCreateUpdateLocateInventory.
        /// </summary>
        private static LocatePending InternalCreateUpdateLocatePending(ShortLocate shortLocate, string accountName)
        {
            LocateStatus locateStatus = LocateStatusFromString(shortLocate.locateStatus.AsString);

            lock (DataLock)
            {
                string symbol = shortLocate.Symbol;
                LocatePending locatePending;
                if (!LocatePendingByShortListId.TryGetValue(shortLocate.shortListID, out locatePending))
                {
                    locatePending = new LocatePending(shortLocate, locateStatus, accountName);

                    DataPending.Add(locatePending);
                    LocatePendingByShortListId.Add(shortLocate.shortListID, locatePending);
                }

                // Update Pending
                locatePending.Status = locateStatus;
                // Remaining shares are requested minus filled. For example, locateShares 500 and
                // shares 200 give 300. A negative result marks a sell request.
                locatePending.LvsShares = shortLocate.locateShares - shortLocate.shares;
                locatePending.Price = shortLocate.locatePrice;
                // A missing update time falls back to the local UTC clock, not server time.
                locatePending.Time = shortLocate.UpdatedDateDT != DateTime.MinValue ? shortLocate.UpdatedDateDT : DateTime.UtcNow;

                if (ShortLocateSync != null)
                    ShortLocateSync.Update(ClientUpdateType.RefreshPending, DataPending.IndexOf(locatePending), UpdateDataType.None, null);

                return locatePending;
            }
        }
        
        private static LocateInventory InternalCreateUpdateLocateInventory(LocatePending locatePending, ShortLocate shortLocate, string accountName)
        {
            // Only intraday locates carry cost, and it is the requested share count, not a price.
            long cost = locatePending.Type == LocateType.IntraDay ? shortLocate.locateShares : 0;

            // The key uses the pending row's symbol and account, so it is "symbol|accountId" per
            // account.
            string inventoryKey = GenerateInventoryLocateKey(locatePending.Symbol, locatePending.AccountId);
            LocateInventory locateInventory;
            if (!LocateInventoryByLocateKey.TryGetValue(inventoryKey, out locateInventory))
            {
                // A new inventory row is created only by a Filled or Cancelled message with
                // positive shares. In every other case the method returns null and sends no
                // refresh.
                if (shortLocate.shares > 0 && (locatePending.Status == LocateStatus.Filled || locatePending.Status == LocateStatus.Cancelled))
                {
                    locateInventory = new LocateInventory(shortLocate.Symbol, shortLocate.shares, cost, shortLocate.shares, accountName, shortLocate.accountID);
                    DataInventory.Add(locateInventory);
                    LocateInventoryByLocateKey.Add(inventoryKey, locateInventory);
                }
            }
            else
            {
                string actionType = shortLocate.actionType.AsString;
                // Fills and partial fills add shares only for buy requests. A SELECT_ALL replay of
                // a Cancelled request that had fills is treated the same way.
                if (locatePending.Status == LocateStatus.Filled || locatePending.Status == LocateStatus.PartiallyFilled || (locatePending.Status == LocateStatus.Cancelled && locatePending.FilledShares > 0 && actionType.StartsWith("SELECT_ALL")))
                {
                    if (shortLocate.locateShares > 0)
                    {
                        locateInventory.UpdateInventory(shortLocate.shares, cost, false);
                    }
                }
                else if (actionType.StartsWith("SELECT_ALL"))
                {
                    // A SELECT_ALL replay of a working sell takes its remaining (negative) shares
                    // out of available inventory.
                    if (locatePending.Status == LocateStatus.Sent && locatePending.LvsShares < 0)
                    {
                        locateInventory.UpdateInventory(locatePending.LvsShares, cost, shortLocate.locateShares < 0);
                    }
                }
                else if (locatePending.Status == LocateStatus.Cancelled)
                {
                    if (shortLocate.locateShares < 0)
                    {
                        // When a sell is cancelled, the shares held back for it are given back by
                        // negating LvsShares and cost.
                        locateInventory.UpdateInventory(-locatePending.LvsShares, -cost, shortLocate.locateShares < 0);
                    }
                }
                else if (locatePending.Status == LocateStatus.Sent && locatePending.LvsShares < 0)
                {
                    locateInventory.UpdateInventory(locatePending.LvsShares, cost, shortLocate.locateShares < 0);
                }
            }
            if (locateInventory != null && ShortLocateSync != null)
            {
                ShortLocateSync.Update(ClientUpdateType.RefreshInventory, DataInventory.IndexOf(locateInventory), UpdateDataType.None, null);
            }
            return locateInventory;
        }
        
        /// <summary>
        /// Adds a symbol to the watchlist the first time it is located. This happens only if it is
        /// easy to borrow or came with a non-zero price. It then refreshes the row's inventory
        /// view. A new row also sends a short quote request, and the reply comes back through the
        /// queue to UpdateWatchlistPrice.
        /// </summary>
        private static void InternalUpdateWatchlistSymbol(ShortLocate shortLocate, LocateInventory locateInventory)
        {
            string symbol = shortLocate.Symbol;
            LocateWatchlist locateWatchlist;
            if (!LocateWatchListBySymbol.TryGetValue(symbol, out locateWatchlist))
            {
                string etbKey = GenerateEasyToBorrowKey(symbol, shortLocate.branchID);
                bool isETB = EasyToBorrowByEasyToBorrowKey.ContainsKey(etbKey);// prevents server sending list of etbs, since locatePrice will be 0
                // Easy-to-borrow symbols get a row even with a zero price. A zero price alone does
                // not create a row.
                if (isETB || (!isETB && shortLocate.locatePrice != 0))
                {
                    DateTime lastTime = shortLocate.actionType.AsString == "SELECT_ALL" ? shortLocate.UpdatedDateDT : shortLocate.CreatedDateDT;
                    locateWatchlist = new LocateWatchlist(symbol, shortLocate.locatePrice, 0, lastTime, 0, 0, 0, 0);

                    DataWatchlist.Add(locateWatchlist);
                    LocateWatchListBySymbol.Add(symbol, locateWatchlist);
                    DataManager.QuotesProtocol.ShortQuoteRequest(locateWatchlist.Symbol, DataManager.IsBackOffice);
                }
            }
            if (locateWatchlist != null)
            {
                locateWatchlist.SetLocateInventory();
                if (ShortLocateSync != null)
                {
                    ShortLocateSync.Update(ClientUpdateType.RefreshWatchlist, DataWatchlist.IndexOf(locateWatchlist), UpdateDataType.None, null);
                }
            }
        }
        
        /// <summary>
        /// Removes a symbol from the dictionary and the bound list, under DataLock. The row is
        /// disposed before it leaves DataWatchlist.
        /// </summary>
        internal static void DeleteWatchlistSymbol(string symbol)
        {
            lock (DataLock)
            {
                LocateWatchlist locateWatchlist;
                if (LocateWatchListBySymbol.TryGetValue(symbol, out locateWatchlist))
                {
                    LocateWatchListBySymbol.Remove(symbol);
                    locateWatchlist.Dispose();
                    DataWatchlist.Remove(locateWatchlist);
                }
            }
        }

        /// <summary>
        /// Settles inventory and the watchlist for a finished locate, then deletes its pending row
        /// if the status is final. Exceptions are logged, so one bad message does not stop the rest
        /// of the queue.
        /// </summary>
        private static void InternalRemoveLocatePending(ShortLocate shortLocate, LocatePending locatePending, string accountName)
        {
            try
            {
                LocateInventory locateInventory = InternalCreateUpdateLocateInventory(locatePending, shortLocate, accountName);
                InternalUpdateWatchlistSymbol(shortLocate, locateInventory);
                if (locatePending != null && IsFinalStatus(locatePending.Status))
                {
                    LocatePendingByShortListId.Remove(locatePending.ShortListId);
                    DataPending.Remove(locatePending);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Splits Extras into parts, then splits each part into key and value. The source and cost
        /// come from a part with exactly two pieces whose key starts with '$', and the last such
        /// part wins. With no such part, the source stays empty and the cost stays 0.
        /// </summary>
        public static void ParseExtras(ShortLocateEx shortLocateEx, out string locateSource, out double locateCost)
        {
            locateSource = string.Empty;
            locateCost = 0d;
            string extras = shortLocateEx.Extras.AsString;
            if (!string.IsNullOrEmpty(extras))
            {
                string[] parts = extras.Split(BaseUtils.CharArrayConst.Comma, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length > 0)
                {
                    for (int i = 0; i < parts.Length; ++i)
                    {
                        var split = parts[i].Split(BaseUtils.CharArrayConst.Equal);
                        if (split.Length == 2 && split[0][0] == '$')
                        {
                            locateSource = split[0];
                            locateCost = split[1].ToDouble();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lists the same six statuses as the terminal case in AddUpdateLocate, so every message on
        /// that path has its pending row deleted.
        /// </summary>
        public static bool IsFinalStatus(LocateStatus locateStatus)
        {
            bool isFinalStatus = false;
            switch (locateStatus)
            {
                case LocateStatus.Filled:
                case LocateStatus.Cancelled:
                case LocateStatus.Denied:
                case LocateStatus.Rejected:
                case LocateStatus.UnClearedFill:
                case LocateStatus.Notification: isFinalStatus = true; break;
            }
            return isFinalStatus;
        }

        /// <summary>
        /// Adds a history row for each new key. Messages that give an existing key add no row, but
        /// partial fills update the existing row's figures.
        /// </summary>
        public static void AddLocateHistory(ShortLocate shortLocate, string accountName)
        {
            LocateStatus locateStatus = LocateStatusFromString(shortLocate.locateStatus.AsString);
            LocateHistory locateHistory;
            var key = LocateHistory.GenerateKey(shortLocate, locateStatus);
            if (!AllHistory.TryGetValue(key, out locateHistory))
            {
                locateHistory = new LocateHistory(shortLocate, locateStatus, accountName); 
                AllHistory.Add(locateHistory.Key, locateHistory);
                DataHistory.Add(locateHistory);
            }
            if (locateStatus == LocateStatus.PartiallyFilled)
            {
                locateHistory.UpdatePartialFilled(shortLocate);
            }
        }

        /// <summary>
        /// Adds a new row on every call. Nothing removes repeats, so a repeated easy-to-borrow
        /// message gives another row.
        /// </summary>
        private static void InternalAddLocateETB(ShortLocate shortLocate)
        {
            LocateETB locateETB;
            locateETB = new LocateETB(shortLocate);
            DataETB.Add(locateETB);
        }

        /// <summary>
        /// Stores the latest message for each short list id, adding or replacing it.
        /// ShortLocateFromShortListId reads from here.
        /// </summary>
        private static void UpdateShortLocateList(ShortLocate shortLocate)
        {
            try
            {
                ShortLocate item;
                if (!ShortLocateListA.TryGetValue(shortLocate.shortListID, out item))
                {
                    ShortLocateListA.Add(shortLocate.shortListID, shortLocate);
                }
                else
                {
                    ShortLocateListA[shortLocate.shortListID] = shortLocate;
                }
            }
            catch (Exception ex)
            {
                BaseUtils.ExceptionLogging.LogException(ex, null);
            }
        }

        /// <summary>
        /// Removes the stored message for the id from ShortLocateListA only. Pending, inventory and
        /// history rows stay.
        /// </summary>
        private static void RemoveShortLocateFromGrid(ShortLocate shortLocate)
        {
            try
            {
                ShortLocate item;
                if (ShortLocateListA.TryGetValue(shortLocate.shortListID, out item))
                {
                    ShortLocateListA.Remove(item.shortListID);
                }
            }
            catch (Exception ex)
            {
                BaseUtils.ExceptionLogging.LogException(ex, null);
            }
        }
        #endregion Event Handlers

        public static BranchList SelectedBranch
        {
            get { return _SelectedBranch; }
        }

        public static RalvoLio.DataClient.Types.Account SelectedAccount
        {
            get { return _SelectedAccountEntity; }
        }
        /// <summary>
        /// For example, symbol ABC and account 42 give "ABC|42". Inventory and AddAggregatedLocate
        /// must build the key the same way to find each other's rows.
        /// </summary>
        public static string GenerateInventoryLocateKey(string symbol, long acctId)
        {
            return $"{symbol}|{acctId}";
        }

        /// <summary>
        /// Same "symbol|id" form as the inventory key, but with a branch id. Keys built here never
        /// match IsETB's fixed fallback key.
        /// </summary>
        private static string GenerateEasyToBorrowKey(string symbol, long branchId)
        {
            return $"{symbol}|{branchId}";
        }

        /// <summary>
        /// Returns true and adds one to count for an ASCII digit or a space. For any other
        /// character count is left unchanged.
        /// </summary>
        private static bool isNumberOrSpace(char c, ref int count)
        {
            if ((c >= '0' && c <= '9') || c == ' ')
            {
                count++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Looks up display names for a locate's account and branch. Either name is empty when its
        /// lookup fails, for example before the branch list has arrived.
        /// </summary>
        private static void UpdateAccountAndBranchNames(ShortLocate message, out string accountName, out string branchName)
        {
            RalvoLio.DataClient.Types.Account acctTemp = DataManager.Subscriptions.AccountById((uint)message.accountID);
            BranchList branch;
            BranchByIdA.TryGetValue(message.branchID, out branch);
            accountName = acctTemp != null ? acctTemp.AccountId : string.Empty;
            branchName = branch != null ? branch.branchName.AsString : string.Empty;
        }

        #region Infrastructure
        /// <summary>
        /// Sent with the branch-list, entitled-accounts and SELECT_ALL requests. ProcessBranchList
        /// drops branch replies that carry any other id.
        /// </summary>
        private static uint FormRequestID { get { return 500; } }// arbitrary
        /// <summary>
        /// Does nothing when the protocol is not available, so a locate sent while it is missing is
        /// lost.
        /// </summary>
        private static void SendRequestShortLocate(ShortLocate shortLocate)
        {
            if (DataManager.QuotesProtocol != null)
            {
                DataManager.QuotesProtocol.Request_ShortLocate(shortLocate, DataManager.IsBackOffice);
            }
        }

        /// <summary>
        /// Asks the server to replay every locate of the branch, with account id 0 and action
        /// SELECT_ALL.
        /// </summary>
        public static void SendRequestShortLocateList(BranchList branch, RalvoLio.DataClient.Types.Account account)
        {
            ShortLocate shortLocate = new ShortLocate() { branchID = branch.branchID, accountID = 0};
            shortLocate.actionType.CopyFrom("SELECT_ALL", true);
            shortLocate.requestID = FormRequestID;
            SendRequestShortLocate(shortLocate);
        }

        public static void SendRequestBranchList()
        {
            if (DataManager.QuotesProtocol != null)
            {
                DataManager.QuotesProtocol.Request_Branch_List(FormRequestID);
            }
        }

        public static void SendRequestEntitledAccounts()
        {
            if (DataManager.QuotesProtocol != null)
            {
                EntitledAcNo entitledAcNo = new EntitledAcNo();
                entitledAcNo.requestID = FormRequestID;
                DataManager.QuotesProtocol.Request_Entitled_Accounts(entitledAcNo);
            }
        }
        #endregion Infrastructure

        public static void LocateSymbol(ShortLocate shortLocate, uint requestId = 0)
        {
            LocateRequest(shortLocate, "LOCATE", requestId);
        }
        public static void LocateAccept(ShortLocate shortLocate, uint requestId = 0)
        {
            LocateRequest(shortLocate, "ACCEPT", requestId);
        }
        public static void LocateCancel(ShortLocate shortLocate, uint requestId = 0)
        {
            LocateRequest(shortLocate, "CANCEL", requestId);
        }
        public static void LocateSell(ShortLocate shortLocate, uint requestId = 0)
        {
            LocateRequest(shortLocate, "SELL", requestId);
        }
        /// <summary>
        /// Writes the action and request id onto the caller's object before sending it, so the
        /// caller's instance is changed.
        /// </summary>
        private static void LocateRequest(ShortLocate shortLocate, string actionType, uint requestId)
        {
            shortLocate.actionType.CopyFrom(actionType, true);
            shortLocate.requestID = requestId;
            SendRequestShortLocate(shortLocate);
        }

        #region Timer Updates and Status

        /// <summary>
        /// Resolves the selected account and branch again when DataManager.Account has changed,
        /// refreshing the title and list buttons. Returns true only when both are known. If the
        /// branch list has not arrived yet, _LastKnownAccount is left as it was, so the next check
        /// runs the lookup again.
        /// </summary>
        private static bool UpdateSelectedBranchAndAccount()
        {
            if (string.IsNullOrEmpty(_LastKnownAccount) || !_LastKnownAccount.Equals(DataManager.Account))
            {
                if (!string.IsNullOrWhiteSpace(DataManager.Account))
                {
                    UpdateAllListsAfterAccountChange();

                    _SelectedAccountEntity = DataManager.Subscriptions.AccountByName(DataManager.Account);
                    if (_SelectedAccountEntity != null)
                    {
                        if (BranchByIdA.TryGetValue(_SelectedAccountEntity.BranchId, out _SelectedBranch))
                        {
                            _LastKnownAccount = DataManager.Account;
                        }
                        else
                        {
                            Logging.Log("LocateManager.UpdateSelectedBranchAndAccount", $"Can't find BranchName from BranchId: {_SelectedAccountEntity.BranchId}", string.Empty, true);
                        }
                    }
                    else
                    {
                        Logging.Log("LocateManager.UpdateSelectedBranchAndAccount", "Can't find AccountName from LastKnownAccount: " + _LastKnownAccount, string.Empty, true);
                    }

                    _WindowTitleLastStatusTime = DateTime.UtcNow;
                    UpdateWindowText("");
                    UpdateAllListsAfterAccountChange();
                }
            }
            return _SelectedBranch != null && _SelectedAccountEntity != null;
        }

        /// <summary>
        /// Resets the buttons on every row for the current account. Watchlist rows show Buy.
        /// Pending rows are recalculated from status and side. Inventory rows offer Sell only for
        /// the current account with available shares.
        /// </summary>
        public static void UpdateAllListsAfterAccountChange()
        {
            for (int i = 0; i < DataWatchlist.Count; ++i)
            {
                LocateWatchlist watch = DataWatchlist[i];
                watch.SetLocateInventory();
                watch.Locate.ViewType = LocateViewType.Buy;
                if (ShortLocateSync != null)
                    ShortLocateSync.Update(ClientUpdateType.RefreshWatchlist, i, UpdateDataType.None, null);
            }
            foreach (LocatePending locatePending in DataPending)
            {
                locatePending.Action.ViewType = PendingLocateStatusToLocateViewType(locatePending.Status, locatePending.Account, locatePending.LvsShares < 0);
            }
            for (int i = 0; i < DataInventory.Count; ++i)
            {
                LocateInventory inventory = DataInventory[i];
                bool sameAccount = inventory.Account == DataManager.Account;// dont allow sell button on accts that dont have subscription.  inventory is being pulled from all branches.
                inventory.Action.ViewType = sameAccount && inventory.AvailableDisplay > 0 ? LocateViewType.Sell : LocateViewType.None;
                if (ShortLocateSync != null)
                    ShortLocateSync.Update(ClientUpdateType.RefreshInventory, i, UpdateDataType.None, null);
            }
        }

        public static void messages_evtOldEntitledAccounts(EntitledAcNo entitledAcNo)
        {
            MessageQueue.Enqueue(((IOReady)entitledAcNo).Clone<EntitledAcNo>());
        }

        public static void messages_evtEntitledAccounts(EntitledAccounts accounts)
        {
            MessageQueue.Enqueue(((IOReady)accounts).Clone<EntitledAccounts>());
        }
        /// <summary>
        /// ShortLocateEx is tested first and cloned as that type, so the Extras used by ParseExtras
        /// are kept for the tick.
        /// </summary>
        public static void messages_evtShortLocate(ShortLocate shortLocate)
        {
            if (shortLocate is ShortLocateEx)
                MessageQueue.Enqueue(((IOReady)shortLocate).Clone<ShortLocateEx>());
            else
                MessageQueue.Enqueue(((IOReady)shortLocate).Clone<ShortLocate>());
        }
        public static void messages_evtShortQuoteResponse(ShortQuoteResponse shortQuoteResponse)
        {
            MessageQueue.Enqueue(((IOReady)shortQuoteResponse).Clone<ShortQuoteResponse>());
        }
        public static void messages_evtBranchList(BranchList branchList)
        {
            MessageQueue.Enqueue(((IOReady)branchList).Clone<BranchList>());
        }
        
        public static void messages_evtSYMBOL(Symbol current)
        {
            if (DataManager.IsClosing)// SYSMSG can get sent from backend... means the client is closing, but message can end up being after appclosing, so lists are already cleared on our end
            {
                return;
            }

            // Only the SYSMSG symbol triggers anything; every other symbol is ignored.
            switch (current.symbol.AsString)
            {
                case "SYSMSG":
                    // A SYSMSG means a reconnect: all locate state is cleared and rebuilt from
                    // fresh branch, account and SELECT_ALL requests.
                    // The clearing is queued so it runs on the UI thread before the responses.
                    MessageQueue.Enqueue(ReconnectMarker);
                    SendRequestEntitledAccounts();
                    SendRequestBranchList();
                    _NeedRefresh = true;
                    if (ShortLocateSync != null) ShortLocateSync.OnReconnected();
                    break;
            }
        }

        /// <summary>
        /// Builds the title text and plays a sound for fills and rejections, but only for the
        /// selected account. Any other status or account gives an empty string.
        /// </summary>
        private static string GetLocateWindowTitleStatusString(LocateStatus locateStatus, ShortLocate shortLocate)
        {
            string locateWindowTitleStatusString = string.Empty;
            switch (locateStatus)
            {
                case LocateStatus.Filled:
                case LocateStatus.PartiallyFilled:
                    if (SelectedAccount != null && (long)SelectedAccount.InternalAccountId == shortLocate.accountID)
                    {
                        // A negative share count gives the "Sold" text; note that the Filled
                        // status plays LocateFill, while PartiallyFilled plays LocatedSold.
                        locateWindowTitleStatusString = shortLocate.shares > 0 ? $"Located {shortLocate.shares} shares" : $"Sold {shortLocate.shares} located shares";
                        DataManager.PlaySound(locateStatus == LocateStatus.Filled
                            ? SoundEvent.LocateFill
                            : SoundEvent.LocatedSold);
                    }
                    break;
                case LocateStatus.Rejected:
                    if (SelectedAccount != null && (long)SelectedAccount.InternalAccountId == shortLocate.accountID)
                    {
                        locateWindowTitleStatusString = $"Rejected {shortLocate.Symbol} {shortLocate.locateShares} shares [{shortLocate.text}]";
                        DataManager.PlaySound(SoundEvent.Reject);
                    }
                    break;
            }
            return locateWindowTitleStatusString;
        }

        /// <summary>
        /// Rebuilds the title from the account prefix and an optional status. Only non-empty text
        /// resets the 15-second clock. An empty string shows the plain title.
        /// </summary>
        private static void UpdateWindowText(string statusUpdateText = "")
        {
            string preCursor = DataManager.TitleAccountPreCursor ?? "";
            _WindowTitleStatusUpdateText = string.Empty;
            if (statusUpdateText != string.Empty)
            {
                _WindowTitleStatusUpdateText = ": " + statusUpdateText;
                _WindowTitleLastStatusTime = DateTime.UtcNow;
            }
            _WindowTitleText = $"{preCursor}Short Locates{_WindowTitleStatusUpdateText}";
            if (ShortLocateSync != null)
                ShortLocateSync.SetWindowText(_WindowTitleText);
        }

        // A large number of times per day much higher than expected DateTime value is sent from the server... Refs #31645
        // If you evaluate such value in ToDateTimeMilli() BaseUtils returns DateTime.MinValue
        // and the code spams logs with "Sky is falling" exceptions
        private static DateTime ValidateDateTimeBoundaries(double addedValue)
        {
            // Returns DateTime.MinValue when the epoch value cannot be converted.
            // UpdateWatchlistPrice stores that value as the row's time.
            DateTime dateTime = DateTime.MinValue;
            try
            {
                dateTime = BaseUtils.DateTimeExtensions.ToDateTimeFromEpoch(addedValue);
            }
            catch (Exception ex)
            {
                BaseUtils.Logging.LogException(ex);
            }
            return dateTime;
        }

        /// <summary>
        /// Given to StatsTracker.Pause. It passes on the message and inventory counts and then sets
        /// both to zero.
        /// </summary>
        private static void UpdateEventsStatsBeforeReporting()
        {
            StatsTracker.SetEventValue("Messages", TimingMessages);
            StatsTracker.SetEventValue("InventoryCycling", TimingInventoryCycling);

            TimingMessages = 0;
            TimingInventoryCycling = 0;
        }

        private static int LastKnownAccountCount { get; set; }
        /// <summary>
        /// Runs all queued work on the UI thread. It drains the queue in arrival order, rechecks
        /// account and positions, and every 40 ticks clears an old title status or sends the
        /// pending SELECT_ALL refresh. StatsTracker is paused in finally, even if something throws.
        /// </summary>
        public static void _TimerUpdates_Tick(object obj, EventArgs args)
        {
            try
            {
                StatsTracker.Start();

                // Process new ShortLocateMessages
                if (MessageQueue.Count > 0)
                {
                    // When more accounts have appeared, window flashing is turned off for the
                    // locate form.
                    if (LastKnownAccountCount < DataManager.Subscriptions.AllActualAccountsCount)
                    {
                        LastKnownAccountCount = DataManager.Subscriptions.AllActualAccountsCount;
                        ShortLocateForm.FlashUpdates = false;// we dont want locate flashing since it auto-opens drives it crazy - only use it for portfolio hidden windows
                    }

                    bool filled = false;
                    // Takes messages until the queue is empty, so one tick clears the whole
                    // backlog, including messages added during the loop.
                    for(object m=null; MessageQueue.TryDequeue(ref m); m = null)
                    {
                        TimingMessages++;

                        if (ReferenceEquals(m, ReconnectMarker))
                        {
                            // The reset runs at the marker's place in the queue. Messages before
                            // it are applied and then cleared, and the branch, account and
                            // SELECT_ALL replies behind it build fresh state.
                            ClearShortLocateList();
                            ClearBranchAndAccountsList();
                            LastKnownAccountCount = 0;
                            continue;
                        }

                        BranchList branchList;
                        branchList = m as BranchList;
                        // Type tests run in this order: BranchList, ShortQuoteResponse,
                        // ShortLocate. Messages matching none of them are counted and passed over.
                        if (branchList != null)
                        {
                            ProcessBranchList(branchList);
                            continue;
                        }
                        ShortQuoteResponse shortQuoteResponse;
                        shortQuoteResponse = m as ShortQuoteResponse;
                        if (shortQuoteResponse != null)
                        {
                            UpdateWatchlistPrice(shortQuoteResponse.symbol.AsString, shortQuoteResponse.locatePrice, ValidateDateTimeBoundaries(shortQuoteResponse.updatedDate));
                            continue;
                        }
                        ShortLocate shortLocate;
                        shortLocate = m as ShortLocate;
                        if (shortLocate != null && ProcessShortLocate(shortLocate))
                        {
                            // if client has lots of accounts, limit the use of the non-location critical stuff since not all accounts may have access for it
                            if ((DataManager.Subscriptions.AllAccountsLinked.Count < 5) || (DataManager.Subscriptions.AccountById((uint)shortLocate.accountID) != null))
                            {
                                DataManager.QuotesProtocol.Request_Short_Indicator(shortLocate.Symbol, DataManager.Account);
                                filled = true;
                            }
                        }
                    }                    
                    // The portfolio is told once after the whole batch, not once per fill.
                    if (filled)
                    {
                        DataManager.MainForm.PortfolioForm.SetPositionsChanged();
                    }
                }
                #region Account and position changes
                // Check if account changed
                if (_TimerUpdatesCount % 10 == 0 && DataManager.IsConnected && UpdateSelectedBranchAndAccount() || LastPositionsUpdated < DataManager.LastPositionChange)
                {
                    LastPositionsUpdated = DataManager.LastPositionChange;
                    // Update My Locates lock inventory

                    for (int i = 0; i < DataInventory.Count; ++i)
                    {
                        TimingInventoryCycling++;
                        LocateInventory loc = DataInventory[i];
                        if (loc.Account == DataManager.Account)
                        {
                            int pos = (int)DataManager.GetSharesForPosition(loc.Symbol, true);
                            // Locked shares count only when flat or short: a position of -300 with
                            // 200 in open short orders gives 500, and any long position gives 0.
                            int lockedShares = pos <= 0 ? -pos + DataManager.MainForm.PortfolioForm.FindOpenShortOrdersQty(loc.Symbol) : 0;
                            if (loc.LockedShares != lockedShares)
                            {
                                loc.LockedShares = lockedShares;
                                if (ShortLocateSync != null)
                                {
                                    ShortLocateSync.Update(ClientUpdateType.RefreshInventory, DataInventory.IndexOf(loc), UpdateDataType.None, null);
                                    LocateWatchlist watch;
                                    if (LocateWatchListBySymbol.TryGetValue(loc.Symbol, out watch))
                                    {
                                        ShortLocateSync.Update(ClientUpdateType.RefreshWatchlist, DataWatchlist.IndexOf(watch), UpdateDataType.None, null);
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion Account and position changes

                // Update windows Caption
                #region Every 40 ticks
                if (_TimerUpdatesCount % 40 == 0)
                {
                    // Check if we have any locate updates, within 15 seconds display it and then reset back to just Locates
                    if (_WindowTitleLastStatusTime != DateTime.MinValue)
                    {
                        if (DateTime.UtcNow.Subtract(_WindowTitleLastStatusTime).TotalMilliseconds >= _WindowTitleOrderStatusTimeout)
                        {
                            UpdateWindowText(string.Empty);
                        }
                    }

                    try
                    {
                        // Back-office users can refresh without a selected account, but a branch
                        // must be known first.
                        if (_NeedRefresh && SelectedBranch != null && (SelectedAccount != null || DataManager.IsBackOffice) )
                        {
                            SendRequestShortLocateList(SelectedBranch, SelectedAccount);
                            _NeedRefresh = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        BaseUtils.ExceptionLogging.LogException(ex, null);
                    }
                }

                #endregion
                _TimerUpdatesCount++;
            }
            finally
            {
                // Runs even when the tick throws, so measurement stops for every tick it started.
                StatsTracker.Pause(UpdateEventsStatsBeforeReporting);
            }
        }
        #endregion Timer Updates and Status

        #region Sync
        /// <summary>
        /// Keeps one sync target, replacing any earlier one, and sends it the current title right
        /// away. Null is accepted and works like UnRegisterShortLocateSync.
        /// </summary>
        public static void RegisterShortLocateSync(IShortLocateSync shortLocateSync)
        {
            ShortLocateSync = shortLocateSync;
            if (ShortLocateSync != null)
                ShortLocateSync.SetWindowText(_WindowTitleText);
        }

        public static void UnRegisterShortLocateSync()
        {
            ShortLocateSync = null;
        }

        #endregion Sync

        #region DirectSHS
        /// <summary>
        /// Returns the latest message stored for the id by UpdateShortLocateList, or null when
        /// there is none.
        /// </summary>
        public static ShortLocate ShortLocateFromShortListId(long shortListId)
        {
            ShortLocate shortLocate;
            ShortLocateListA.TryGetValue(shortListId, out shortLocate);
            if (AutoTestActive)
                Logging.Log("LocateAutoTest", $"{shortListId}", $"result: {shortLocate != null} Symbol: {shortLocate?.Symbol} Shares: {shortLocate?.shares}", true);
            return shortLocate;
        }

        /// <summary>
        /// Builds an unsent locate for the selected branch and account with LocateType 0. If no
        /// branch or account is selected, the null dereference is caught and logged, and null is
        /// returned.
        /// </summary>
        public static ShortLocate GenerateShortLocate(string symbol, int shares, double limitPrice = 0)
        {
            ShortLocate shortLocate = null;
            try
            {
                shortLocate = new ShortLocate();
                shortLocate.branchID = SelectedBranch.branchID;// this is needed.  == backoffice id.
                shortLocate.accountID = SelectedAccount.InternalAccountId;  // !! imp // this is not so needed, ties it to particular acct. otherwise will default to primary acct !!
                shortLocate.shares = shares;
                shortLocate.Symbol = symbol;
                shortLocate.locatePrice = limitPrice;
                shortLocate.LocateType = 0;
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                return null;
            }

            return shortLocate;
        }

        #endregion DirectSHS

    }
}
