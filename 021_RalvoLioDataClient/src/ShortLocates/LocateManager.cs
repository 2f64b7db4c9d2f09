/*
 * Keeps the client-side state for short locates: pending requests, inventory rows, watchlist rows,
 * history, easy-to-borrow marks and aggregated totals by branch, symbol, account and locate
 * source, plus one entity per symbol that readers observe as immutable snapshots. Server events
 * for locates, quote responses, branch lists and symbol messages are only wrapped and queued. A 30
 * ms periodic tick on one background event-loop thread drains that queue, so ProcessShortLocate,
 * AddUpdateLocate and the Internal helpers run there, one message at a time and in arrival order.
 * Each locate is routed by action type and status into pending, inventory, watchlist, history and
 * aggregates, and a registered IShortLocateSync view is told of adds, updates and clears. The same
 * tick recomputes locked shares from positions, resolves the selected branch and account, times
 * out the title status text and, after a reset, requests the full locate list.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Text;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Threading;


using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.DataClient.Types;
using RalvoLio.Models.Locates.Enums;
using RalvoLio.DataClient.Portfolio;

using BaseUtils;
using BaseUtils.Algorithms;
using RalvoLio.DataClient.Subscriptions.Filter;

namespace RalvoLio.DataClient.ShortLocates
{
    using Logging = BaseUtils.Logging;

    /// <summary>
    /// All state is static, so every caller shares one set of locate collections; the static
    /// constructor creates them and starts the tick on the first use of any member.
    /// </summary>
    public static class LocateManager
    {
        #region Member Variables
        /// <summary>
        /// Milliseconds a status message stays in the window title; the tick only checks this every
        /// 40th tick, so the text clears roughly 15 to 16 seconds after it was set.
        /// </summary>
        private const int _WindowTitleOrderStatusTimeout = 15000;  // 15 seconds
        /// <summary>
        /// Matched against the upper-cased text of a select-all reject; a match puts the symbol on
        /// the invalid list until a later non-reject status for it arrives in AddUpdateLocate.
        /// </summary>
        private const string InvalidSymbol = "INVALID SYMBOL";

        /// <summary>
        /// One entity per symbol, gathering that symbol's pending items, inventory row, watchlist
        /// row, history and ETB flag; readers get immutable snapshots through
        /// CombinedLocatesBySymbol or GetAndObserveShortLocate.
        /// </summary>
        private static readonly ThreadSafeObservableDictionary<string, ShortLocateEntity> _shortLocates = new ThreadSafeObservableDictionary<string, ShortLocateEntity>();

        private static object DataLock { get; } = new object();
        /// <summary>
        /// PendingLock guards creation of pending items, InventoryLock the whole inventory
        /// create-or-update step and WatchlistLock the creation of watchlist rows.
        /// </summary>
        private static object PendingLock { get; } = new object();
        private static object WatchlistLock { get; } = new object();
        private static object InventoryLock { get; } = new object();
        private static object HistoryLock { get; } = new object();

        // Transaction Log
        private static readonly ConcurrentDictionary<string, LocateHistory> AllHistory = new ConcurrentDictionary<string, LocateHistory>();

        // Fills tracking
        public static ConcurrentDictionary<long, int> AllFillsByShortId { get; }

        // Locate calculations
        public static ConcurrentDictionary<long, AggregatedLocateInfo> AllLocatesByBranch { get; }
        /// <summary>
        /// Keyed by branch id and symbol joined with "&lt;-&gt;", e.g. "7&lt;-&gt;ABC", as built in
        /// GetDictionaryObjects.
        /// </summary>
        public static ConcurrentDictionary<string, AggregatedLocateInfo> AllLocatesBySymbol { get; }
        public static ConcurrentDictionary<long, AggregatedLocateInfo> AllLocatesByAccoundId { get; }
        /// <summary>
        /// Keyed by locate source (still with its leading '$') and branch id, e.g. "$X&lt;-&gt;7";
        /// filled only from locates whose extras carry a '$' entry.
        /// </summary>
        public static ConcurrentDictionary<string, AggregatedLocateInfo> AllLocatesBySource { get; }
        /// <summary>
        /// An immutable snapshot, so enumerating it is not disturbed by updates made on the tick
        /// thread.
        /// </summary>
        public static ImmutableDictionary<string, ShortLocateEntity> CombinedLocatesBySymbol => _shortLocates.Current;

        [Obsolete("Use CombinedLocatesBySymbol instead.")]
        public static ImmutableDictionary<string, ShortLocateEntity> CombinedLocatesBySymbolImmutable => CombinedLocatesBySymbol; // Just to compile the code.

        /// <summary>
        /// Exposes the per-symbol dictionary as an observable of immutable snapshots for views that
        /// need to react to changes.
        /// </summary>
        public static IObservable<ImmutableDictionary<string, ShortLocateEntity>> GetAndObserveShortLocate()
        {
            return _shortLocates.GetAndObserve();
        }

        // Key = ShortListId
        public static ConcurrentDictionary<long, LocatePending> LocatePendingByShortListId { get; }

        // Key = Symbol
        public static ConcurrentDictionary<string, LocateWatchlist> LocateWatchListBySymbol { get; }

        // Key = LocateKey = Symbol | AcctId;
        public static ConcurrentDictionary<string, LocateInventory> LocateInventoryByLocateKey { get; }

        // Key = EasyToBorrowKey = Symbol | BranchId;
        private static ConcurrentDictionary<string, bool> EasyToBorrowByEasyToBorrowKey { get; }

        /// <summary>
        /// Branch lists accepted by ProcessBranchList, in arrival order; BranchByNameA, BranchByIdA
        /// and AllBranches are filled alongside and cleared together in ClearBranchAndAccountsList.
        /// </summary>
        public static List<IBranchList> BranchListA { get; set; } = new List<IBranchList>();
        /// <summary>
        /// Latest locate message per ShortListID, replaced by UpdateShortLocateList, removed on
        /// DELETE and read by ShortLocateFromShortListId.
        /// </summary>
        public static ConcurrentDictionary<long, IShortLocate> ShortLocateListA { get; set; } = new ConcurrentDictionary<long, IShortLocate>();

        public static ConcurrentDictionary<string, IBranchList> BranchByNameA { get; set; } = new ConcurrentDictionary<string, IBranchList>();
        public static ConcurrentDictionary<long, IBranchList> BranchByIdA { get; set; } = new ConcurrentDictionary<long, IBranchList>();
        /// <summary>
        /// Branch names for binding; one entry is added per accepted branch id, so two ids that
        /// share a name give two entries here while BranchByNameA keeps only the first.
        /// </summary>
        public static BindingList<string> AllBranches { get; private set; } = new BindingList<string>();

        /// <summary>
        /// Symbols whose select-all reject carried INVALID SYMBOL; any later non-reject status for
        /// the symbol removes it again.
        /// </summary>
        private static readonly List<string> _invalidSymbols = new List<string>();

        /// <summary>
        /// Optional view layer; every use goes through ?. or a null check, so the manager runs
        /// without one and then builds plain LocateWatchlist rows and reads shares from
        /// PortfolioManager.
        /// </summary>
        private static IShortLocateSync ShortLocateSync { get; set; }

        // Filter window request ID
        #region Window Title
        private static string _WindowTitleText = string.Empty;
        /// <summary>
        /// Holds ": " plus the latest status, or empty; UpdateWindowText appends it to the title.
        /// </summary>
        private static string _WindowTitleStatusUpdateText = string.Empty;
        /// <summary>
        /// Time the last status text was set; MinValue means none yet, which skips the timeout
        /// check in the tick.
        /// </summary>
        private static DateTime _WindowTitleLastStatusTime { get; set; } = DateTime.MinValue;
        #endregion

        /// <summary>
        /// Fixed request id 500 tags branch-list, entitled-account and select-all requests;
        /// ProcessBranchList accepts only branch lists that carry it.
        /// </summary>
        private static uint FormRequestID { get => 500; }
        /// <summary>
        /// Account name the selection was last resolved for; it is set only once the account's
        /// branch is found, so resolution keeps retrying until the branch list has arrived.
        /// </summary>
        private static string _LastKnownAccount { get; set; } = string.Empty;

        /// <summary>
        /// One background thread runs both the periodic tick and the reconnect reset, so those
        /// never overlap each other.
        /// </summary>
        private static EventLoopScheduler _TimerUpdates =
            new EventLoopScheduler(ts => new Thread(ts) { IsBackground = true, Name = "LocateManager Event Loop" });
        /// <summary>
        /// Tick counter driving the every-10 and every-40 tick work; ClearShortLocateList resets it
        /// to 0, so the next tick runs both.
        /// </summary>
        private static long _TimerUpdatesCount = 0;
        /// <summary>
        /// Set by ReallyInitialize; the every-40 tick sends one SELECT_ALL request once a selected
        /// account exists, then clears it.
        /// </summary>
        private static bool _NeedRefresh = false;

        /// <summary>
        /// Resolved in UpdateSelectedBranchAndAccount from the current account; IsETB, the title
        /// status and GenerateShortLocate read these.
        /// </summary>
        private static IBranchList _SelectedBranch = null;
        private static Types.Account _SelectedAccountEntity = null;

        /// <summary>
        /// Hand-off between the event callbacks, which enqueue, and the tick, which drains.
        /// </summary>
        private static readonly EssorConcurrentQueue<object> MessageQueue = new EssorConcurrentQueue<object>("LocateManager", 50000);
        #endregion
        #region DEBUG - Log Locate Data

        private static StringBuilder dumpLocates = new StringBuilder();
        private static string LocatesLogFilename { get; set; } = $"RS_LOCATE_DEBUG_{DateTime.Now:yyyyMMdd}_{DateTime.Now.TimeOfDay.TotalMilliseconds}";
        private static DateTime LastDumpTime { get; set; } = DateTime.MinValue;
        /// <summary>
        /// Last position-change time handled; any newer value on the subscription manager triggers
        /// a locked-shares pass on the next tick.
        /// </summary>
        private static DateTime LastPositionsUpdated { get; set; } = DateTime.MinValue;
        #endregion
        #region AutoTest

        public enum AutoTestActionType
        {
            Cancel,
            Accept
        }

        /// <summary>
        /// Gates extra logging of received accepts, cancels and list lookups under the
        /// LocateAutoTest category.
        /// </summary>
        private static bool AutoTestActive { get; set; } = false;
        private static uint AutoTestNextLocateId { get; set; } = 10000;

        #endregion

        /// <summary>
        /// The body is empty, but calling it still makes the runtime run the static constructor
        /// first, which creates the collections, subscribes to the message events and starts the
        /// tick.
        /// </summary>
        public static void Initialize()
        {
        }

        #region Constructor and Static Constructor
        /// <summary>
        /// Runs once, before the first access to any static member of the class.
        /// </summary>
        static LocateManager()
        {
            AllFillsByShortId = new ConcurrentDictionary<long, int>();

            AllLocatesByBranch = new ConcurrentDictionary<long, AggregatedLocateInfo>();
            AllLocatesBySymbol = new ConcurrentDictionary<string, AggregatedLocateInfo>();
            AllLocatesByAccoundId = new ConcurrentDictionary<long, AggregatedLocateInfo>();
            AllLocatesBySource = new ConcurrentDictionary<string, AggregatedLocateInfo>();

            LocatePendingByShortListId = new ConcurrentDictionary<long, LocatePending>();
            LocateWatchListBySymbol = new ConcurrentDictionary<string, LocateWatchlist>();
            LocateInventoryByLocateKey = new ConcurrentDictionary<string, LocateInventory>();
            EasyToBorrowByEasyToBorrowKey = new ConcurrentDictionary<string, bool>();

            // These handlers only enqueue; all processing is deferred to the tick thread.
            SubscriptionManager.ActualInstance.OnShortQuoteResponseMessage += messages_evtShortQuoteResponse;
            SubscriptionManager.ActualInstance.OnShortLocateMessage += messages_evtShortLocate;
            SubscriptionManager.ActualInstance.OnBranchListMessage += messages_evtBranchList;
            SubscriptionManager.ActualInstance.OnSymbolMessage += messages_evtSYMBOL;

            // Periodic 30 ms tick; exceptions are logged inside the action so they do not
            // propagate out of the scheduled work, and later ticks still run.
            _TimerUpdates.SchedulePeriodic(TimeSpan.FromMilliseconds(30), () =>
            {
                try
                {
                    _TimerUpdates_Tick();

                }
                catch (Exception ex)
                {
                    ExceptionLogging.LogException(ex);
                }
            });
        }
        #endregion

        #region Methods
        /// <summary>
        /// Maps a pending item's status to its action button: sent or hit requests offer Cancel;
        /// partial or resting priced ones offer Accept only for a buy in the current account, else
        /// Cancel; every other status gives None. UpdateAllListsAfterAccountChange passes LvsShares
        /// &lt; 0 as isSell.
        /// </summary>
        public static LocateViewType PendingLocateStatusToLocateViewType(FixOrderStatus locateStatus, string accountName, bool isSell)
        {
            switch (locateStatus)
            {
                case FixOrderStatus.InsertLocateSent:
                case FixOrderStatus.LocateHit:
                    return LocateViewType.Cancel;

                case FixOrderStatus.SelectAllLocatePartial:
                case FixOrderStatus.InsertLocateRestingPriced:
                case FixOrderStatus.UpdateLocateRestingPriced:
                    if (!isSell && accountName == SubscriptionManager.ActualInstance.CurrentAccount)
                        return LocateViewType.Accept;
                    return LocateViewType.Cancel;
            }
            return LocateViewType.None;
        }

        /// <summary>
        /// Finds or creates the three aggregate buckets a locate contributes to. The branch and
        /// account buckets keep the symbol of whichever locate first created them, and the view is
        /// told only when a bucket is created, not when an existing one is reused.
        /// </summary>
        public static void GetDictionaryObjects(long branchId, string branch, string symbol, long accountId, out AggregatedLocateInfo byBranchInfo,
            out AggregatedLocateInfo bySymbolInfo, out AggregatedLocateInfo byAccountInfo)
        {
            // Example: branch 7 and symbol ABC give "7<->ABC"; this composite key, not the bare
            // symbol, is what the by-symbol bucket receives as its symbol.
            string bySymbolKey = $"{branchId}<->{symbol}";

            // Save in dictionary
            byBranchInfo = AllLocatesByBranch.GetOrAdd(branchId, b =>
            {
                var aggregatedLocateInfo = new AggregatedLocateInfo(b, branch, symbol);
                ShortLocateSync?.AddToDataByBranch(aggregatedLocateInfo);

                return aggregatedLocateInfo;
            });

            bySymbolInfo = AllLocatesBySymbol.GetOrAdd(bySymbolKey, k =>
            {
                var aggregatedLocateInfo = new AggregatedLocateInfo(branchId, branch, k);
                ShortLocateSync?.AddToDataBySymbol(aggregatedLocateInfo);

                return aggregatedLocateInfo;
            });

            byAccountInfo = AllLocatesByAccoundId.GetOrAdd(accountId, a =>
            {
                // Account ids that do not resolve are labeled "<Unknown>" in the bucket.
                var account = SubscriptionManager.ActualInstance.AccountById((uint)a);
                string acct = account != null ? account.AccountNumber : "<Unknown>";
                var aggregatedLocateInfo = new AggregatedLocateInfo(a, acct, symbol);
                ShortLocateSync?.AddToDataByAccount(aggregatedLocateInfo);

                return aggregatedLocateInfo;
            });
        }

        /// <summary>
        /// Adds fill changes to the aggregates. AllFillsByShortId remembers the last cumulative
        /// Shares seen for each ShortListID, so repeated or growing messages for one locate add
        /// only the difference.
        /// </summary>
        public static void AddAggregatedLocate(IShortLocate shortLocate, string branchName)
        {
            int newShares = shortLocate.Shares;
            bool isNew = false;
            // Example: a first message with Shares 300 stores 300 and adds 300 as new; a later one
            // with Shares 500 adds 200 and stores 500; a repeat with 500 adds 0 and keeps 500; a
            // drop to 400 adds -100 and stores 400.
            AllFillsByShortId.AddOrUpdate(shortLocate.ShortListID,
                k =>
                {
                    isNew = true;
                    return shortLocate.Shares;
                },
                (k, s) =>
                {
                    newShares = shortLocate.Shares - s;
                    if (newShares == 0)
                        return s;

                    return shortLocate.Shares;
                });

            // Update all by Branch, By Symbol, By Account
            GetDictionaryObjects(shortLocate.BranchID, branchName, shortLocate.Symbol, shortLocate.AccountID,
                out AggregatedLocateInfo byBranchInfo, out AggregatedLocateInfo bySymbolInfo, out AggregatedLocateInfo byAccountInfo);

            // isNew tells each bucket whether this is the first message seen for the ShortListID;
            // newShares carries only the change.
            byBranchInfo.AddLocate(isNew, newShares, shortLocate.LocatePrice);
            bySymbolInfo.AddLocate(isNew, newShares, shortLocate.LocatePrice);
            byAccountInfo.AddLocate(isNew, newShares, shortLocate.LocatePrice);
            // Source accounting needs the extended locate form, a positive change and a non-empty
            // extras string.
            if (shortLocate is IShortLocateEx shortLocateEx && newShares > 0 && !string.IsNullOrEmpty(shortLocateEx.ExtrasProp))
            {
                ParseExtras(shortLocateEx, out string locateSource, out double locateCost);
                if (!string.IsNullOrEmpty(locateSource))
                {
                    string bySourceKey = $"{locateSource}<->{shortLocate.BranchID}";
                    var byLocateSourceInfo = AllLocatesBySource.GetOrAdd(bySourceKey, k =>
                    {
                        // Drops the '$' that ParseExtras requires, e.g. "$X" becomes "X", and
                        // names the bucket branch name plus "-X".
                        var bloomberkKey = locateSource.Substring(1);
                        var clearingBranchName = $"{branchName}-{bloomberkKey}";
                        return new AggregatedLocateInfo(shortLocate.BranchID, clearingBranchName, bloomberkKey);
                    });
                    byLocateSourceInfo.AddLocate(isNew, newShares, shortLocate.LocatePrice);

                    // The source bucket gets the located shares at the locate price, then the same
                    // shares negated at the clearing share of the cost: half by default, e.g. cost
                    // 10 gives 5, or 0.70 of it (7) for branch 112 with the source tested just
                    // below.
                    double clearingCommission = locateCost / 2;
                    // Adjust commission split a bit when accepted locates are sourced from VLCY
                    if (shortLocate.BranchID == 112 && locateSource.Equals("$VLCY"))
                        clearingCommission = locateCost * 0.70;
                    byLocateSourceInfo.AddLocate(isNew, -newShares, clearingCommission);
                }
            }

            // A negative change means fewer cumulative shares than before; that credit goes to the
            // inventory row for this symbol and account, flagged as select-all when the action
            // type starts with SELECT_ALL. Without a row nothing is updated.
            if ((newShares < 0))
            {
                string inventoryLocateKey = GenerateInventoryLocateKey(shortLocate.Symbol, shortLocate.AccountID);
                if (LocateInventoryByLocateKey.TryGetValue(inventoryLocateKey, out LocateInventory data))
                {
                    data.UpdateCreditFill(newShares, shortLocate.LocatePrice, shortLocate.ActionType.StartsWith("SELECT_ALL"));
                }
            }
        }

        /// <summary>
        /// Passes the locate's text to all three buckets; AddUpdateLocate calls this for every
        /// status that reaches its end.
        /// </summary>
        public static void UpdateAggregatedLocate(IShortLocate shortLocate, string branchName)
        {
            // Update all by Branch, By Symbol, By Account
            GetDictionaryObjects(shortLocate.BranchID, branchName, shortLocate.Symbol, shortLocate.AccountID,
                out AggregatedLocateInfo byBranchInfo, out AggregatedLocateInfo bySymbolInfo, out AggregatedLocateInfo byAccountInfo);

            string text = shortLocate.Text;
            byBranchInfo.UpdateLocate(text);
            bySymbolInfo.UpdateLocate(text);
            byAccountInfo.UpdateLocate(text);
        }

        /// <summary>
        /// Counts one request in each bucket; only InsertLocateSent calls this, after the watchlist
        /// step succeeded.
        /// </summary>
        public static void AddAggregatedRequest(IShortLocate shortLocate, string branchName)
        {
            // Update all by Branch, By Symbol, By Account
            GetDictionaryObjects(shortLocate.BranchID, branchName, shortLocate.Symbol, shortLocate.AccountID,
                out AggregatedLocateInfo byBranchInfo, out AggregatedLocateInfo bySymbolInfo, out AggregatedLocateInfo byAccountInfo);

            byBranchInfo.AddRequest();
            bySymbolInfo.AddRequest();
            byAccountInfo.AddRequest();
        }

        /// <summary>
        /// Called for quote responses and for every processed locate. Zero prices and symbols
        /// without a watchlist row are ignored; otherwise the old price goes to the view for
        /// comparison and the symbol's entity is linked to the row.
        /// </summary>
        private static void UpdateWatchlistPrice(string symbol, double price, DateTime updateDateTime)
        {
            if (price != 0 && LocateWatchListBySymbol.TryGetValue(symbol, out LocateWatchlist locateWatchlist))
            {
                double oldValue = locateWatchlist.LastPrice;
                locateWatchlist.LastPrice = price;
                locateWatchlist.LastTime = updateDateTime;
                ShortLocateSync?.Update(ClientUpdateType.Watchlist, locateWatchlist, UpdateDataType.LastPrice, oldValue);
                _shortLocates.Update(symbol, locate => locate.Watchlist = locateWatchlist);
            }
        }

        /// <summary>
        /// The bool returned has no real meaning however. It is just to notify up that SendShortIndicatorRequest is needed.
        /// </summary>
        private static bool ProcessShortLocate(IShortLocate shortLocate)
        {
            // Validate that the locate belongs to the current account.
            if (shortLocate.AccountID != 0)
            {
                // Locates with account id 0 skip this check; otherwise the id must resolve to the
                // current account number, and an id that does not resolve gives null, which never
                // matches.
                var lclAcct = SubscriptionManager.ActualInstance.CurrentAccount;
                var locateAcct = SubscriptionManager.ActualInstance.AccountById((uint)shortLocate.AccountID)?.AccountNumber;
                if (lclAcct != locateAcct)
                {
                    Logging.Log(nameof(LocateManager), "ERROR Short locate account ID does not match current account. Skipping.",
                        $"Locate.Symbol: {shortLocate.Symbol} Locate.AccountID: {shortLocate.AccountID} CurrentAccount: {SubscriptionManager.ActualInstance.CurrentAccount}", true);
                    return false;
                }
            }

            // Only the UPDATE/ACCEPT path sets this from AddUpdateLocate; a true result makes the
            // tick request a short indicator for the symbol.
            bool flag = false;
            try
            {
                UpdateAccountAndBranchNames(shortLocate, out string acctName, out string branchName);

                string symbol = shortLocate.Symbol;
                // Ensures the symbol has an entity before the branches below update it; the ETB
                // flag starts false here.
                ShortLocateEntity entity = _shortLocates.GetOrCreate(symbol, () => new ShortLocateEntity(symbol, false));

                // Mark the symbol as easy to borrow - Only if ESR Accept
                if (shortLocate.LocateStatus == FixOrderStatus.SelectLocateAccept && !string.IsNullOrWhiteSpace(symbol))
                {
                    // ETB marks are per symbol and branch, e.g. "ABC|7"; once set they stay true
                    // until ClearShortLocateList.
                    string key = GenerateEasyToBorrowKey(symbol, shortLocate.BranchID);
                    EasyToBorrowByEasyToBorrowKey.AddOrUpdate(key, true, (k, e) => { return true; });
                    entity.IsETB = true;
                }

                string actionType = shortLocate.ActionType;

                #region AutoTest verification
                if (AutoTestActive)
                {
                    if (actionType.StartsWith("ACCEPT"))
                        Logging.Log("LocateAutoTest", shortLocate.Symbol,
                            $"Accept Received RequestId: {shortLocate.RequestID} Shares: {shortLocate.Shares} LocateShares: {shortLocate.LocateShares} Status: {shortLocate.LocateStatus}", true);

                    if (actionType.StartsWith("CANCEL"))
                        Logging.Log("LocateAutoTest", shortLocate.Symbol, $"Cancel Received RequestId: {shortLocate.RequestID} Shares: {shortLocate.Shares}", true);
                }
                #endregion

                // Action types are matched by prefix in this order, so the first matching prefix
                // decides; SELECT_ALL refreshes the id list before the state update, UPDATE/ACCEPT
                // after it.
                if (actionType.StartsWith("SELECT_ALL"))
                {
                    UpdateShortLocateList(shortLocate);
                    AddUpdateLocate(shortLocate, acctName, branchName, entity);
                }
                else if (actionType.StartsWith("INSERT") || actionType.StartsWith("LOCATE")) // Add new locate
                {
                    AddUpdateLocate(shortLocate, acctName, branchName, entity, true);
                }
                else if (actionType.StartsWith("UPDATE") || actionType.StartsWith("ACCEPT")) // Modify - partial or accept order
                {
                    flag = AddUpdateLocate(shortLocate, acctName, branchName, entity);
                    UpdateShortLocateList(shortLocate);
                }
                else if (actionType.StartsWith("DELETE")) // Cancel the locate
                {
                    // DELETE only drops the row from ShortLocateListA; pending items, inventory
                    // and aggregates are left as they are.
                    RemoveShortLocateFromGrid(shortLocate);
                }
                else if (actionType.StartsWith("LOCATE")) // Locate
                {
                    AddUpdateLocate(shortLocate, acctName, branchName, entity, true);
                }
                else if (actionType.StartsWith("ACCEPT") || actionType.StartsWith("CANCEL")) // Accept/Cancel
                {
                    flag = AddUpdateLocate(shortLocate, acctName, branchName, entity);
                    UpdateShortLocateList(shortLocate);
                }

                // Update real-time mixmax price.
                UpdateWatchlistPrice(shortLocate.Symbol, shortLocate.LocatePrice, shortLocate.UpdatedDateDT);

                // Links a watchlist row created earlier for the symbol to an entity that does not
                // have one yet.
                if (entity.Watchlist == null && LocateWatchListBySymbol.TryGetValue(symbol, out LocateWatchlist data))
                {
                    _shortLocates.Update(symbol, locate => locate.Watchlist = data);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogging.LogException(ex);
            }
            finally
            {
                // Runs for every message that passed the account check, even when processing
                // threw.
                _shortLocates.CommitUpdate();
            }

            return flag;
        }

        private static void ProcessBranchList(IBranchList message)
        {
            try
            {
                // Accepts only replies tagged with the fixed request id, and only the first list
                // item per branch id; later duplicates are dropped.
                if (message.RequestId == FormRequestID && !BranchByIdA.ContainsKey(message.BranchId))
                {
                    string branchName = message.BranchName;
                    BranchListA.Add(message);
                    BranchByIdA.TryAdd(message.BranchId, message);
                    BranchByNameA.TryAdd(branchName, message);
                    AllBranches.Add(branchName);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogging.LogException(ex);
            }
        }
        /// <summary>
        /// Bug #17195 - Sometimes the time will come out ridiculous.  Sometimes the parser will clear the locate time to the default time
        /// (0001-01-01) and it this is parsed from the old protocol.  Thus it can come out as a time HUGE time.  To handle this, we use the
        /// Server Time from the Short Locate list IF we are using Fix Update Type SELECT_ALL*
        /// </summary>
        /// <param name="shortLocate"></param>
        /// <returns></returns>
        public static DateTime ValidateLocateDateTime(IShortLocate shortLocate)
        {
            // Only an exact SELECT_ALL action with a set update time uses the update time; every
            // other case uses the creation time.
            DateTime dateTime = shortLocate.ActionType == "SELECT_ALL"
                && shortLocate.UpdatedDateDT != DateTime.MinValue
                ? shortLocate.UpdatedDateDT
                : shortLocate.CreatedDateDT;

            // A time left at MinValue or at the Unix epoch base is replaced by the current server
            // time.
            if (dateTime == DateTime.MinValue || dateTime == DateTimeExtensions.UnixBaseUTCTime)
                dateTime = BaseSubscriptionManager.ServerTime;

            return dateTime;
        }

        /// <summary>
        /// Looks up the ETB mark for the symbol in the selected account's branch; with no selected
        /// account the key "???" has no '|', matches no generated key and gives false.
        /// </summary>
        public static bool IsETB(string symbol)
        {
            string key = "???";
            if (_SelectedAccountEntity != null)
                key = GenerateEasyToBorrowKey(symbol, _SelectedAccountEntity.BranchId);
            return EasyToBorrowByEasyToBorrowKey.ContainsKey(key);
        }

        /// <summary>
        /// The list is filled on INVALID SYMBOL rejects and trimmed on any other status in
        /// AddUpdateLocate.
        /// </summary>
        public static bool IsInvalid(string symbol)
        {
            return _invalidSymbols.Contains(symbol);
        }
        public static void ClearFromInvalid(string symbol)
        {
            _invalidSymbols.Remove(symbol);
        }

        /// <summary>
        /// Resets every locate collection and tells the view to drop its rows; entities are
        /// disposed as they leave the dictionary. Branch lists are kept, since
        /// ClearBranchAndAccountsList handles those, and resetting the tick count makes the next
        /// tick run the every-10 and every-40 work.
        /// </summary>
        public static void ClearShortLocateList()
        {
            AllHistory.Clear();

            EasyToBorrowByEasyToBorrowKey.Clear();
            ShortLocateListA.Clear();

            ShortLocateSync?.ClearDataPending();
            LocatePendingByShortListId.Clear();

            ShortLocateSync?.ClearDataInventory();
            LocateInventoryByLocateKey.Clear();

            ShortLocateSync?.ClearDataHistory();
            ShortLocateSync?.ClearDataETB();

            ShortLocateSync?.ClearDataByBranch();
            ShortLocateSync?.ClearDataBySymbol();
            ShortLocateSync?.ClearDataByAccount();
            AllFillsByShortId.Clear();
            AllLocatesByBranch.Clear();
            AllLocatesBySymbol.Clear();
            AllLocatesByAccoundId.Clear();
            AllLocatesBySource.Clear();

            _shortLocates.Clear(x => x.Dispose());
            _TimerUpdatesCount = 0;
        }

        private static void AddShortLocate(string symbol, ShortLocateEntity locate)
        {
            _shortLocates.UpdateOrAdd(symbol, _ => locate, () => locate);
        }

        /// <summary>
        /// Clears all four branch collections together so the id, name and display lists stay
        /// consistent.
        /// </summary>
        public static void ClearBranchAndAccountsList()
        {
            BranchListA.Clear();
            BranchByNameA.Clear();
            BranchByIdA.Clear();
            AllBranches.Clear();
        }

        private static void ProcessFills(IShortLocate shortLocate)
        {
        }

        internal static void MatchFills()
        {
        }

        /// <summary>
        /// NOTE: Possible a bug so modified this logic to test first that status above wasn't Cancelled to override status for the locate pending
        /// </summary>
        public static bool AddUpdateLocate(IShortLocate shortLocate, string accountName, string branchName, ShortLocateEntity shortLocateEntity, bool highlightRow = false)
        {
            // Returns true when the caller should refresh the short indicator: a sell being sent,
            // a partial, a select-all accept, a cancel-accept of a sell, a cancel still carrying
            // shares, and every ETB accept.
            bool flag = false;
            FixOrderStatus locateStatus = shortLocate.LocateStatus;

            // Only clear if not a reject.
            if (locateStatus != FixOrderStatus.SelectAllLocateReject)
                ClearFromInvalid(shortLocate.Symbol);

            switch (locateStatus)
            {
                // A new request: create the pending item, update an existing inventory row, then
                // make sure a watchlist row exists. If a newly created watchlist row's quote
                // request is refused, the method returns false at once, skipping the request
                // count, history and aggregate text.
                case FixOrderStatus.InsertLocateSent:
                    LocatePending locatePending1 = InternalCreateUpdateLocatePending(shortLocate, accountName, shortLocateEntity);
                    LocateInventory locateInventory1 = InternalCreateUpdateLocateInventory(locatePending1, shortLocate, accountName, shortLocateEntity);
                    if (!InternalUpdateWatchlistSymbol(shortLocate, locateInventory1))
                    {
                        return false;
                    }
                    AddAggregatedRequest(shortLocate, branchName);
                    // Example: LocateShares -300 (a sell) gives true, LocateShares 500 gives
                    // false.
                    flag = shortLocate.LocateShares < 0; // We don't count as a request if this is a positive locate.
                    break;
                // Partials from a select-all snapshot of a sell deduct the remaining shares from
                // inventory; live partials update the title instead. Both then refresh the pending
                // item and add the fill change to the aggregates.
                case FixOrderStatus.SelectAllLocatePartial:
                    string partialActionType = shortLocate.ActionType;
                    if (shortLocate.Shares == 0)
                    {
                        Logging.Log(nameof(LocateManager), "ERROR Received partial fill with 0 shares",
                                $"Symbol: {shortLocate.Symbol} SharesDesired: {shortLocate.LocateShares} RequestID: {shortLocate.RequestID} ActionType: {partialActionType} Status: {shortLocate.LocateStatus} AccountId: {shortLocate.AccountID} BranchId: {shortLocate.BranchID}",
                                true);
                    }

                    // Example: a snapshot partial with LocateShares -300 and Shares 0 leaves
                    // LvsShares -300, which is passed to the inventory row as a deduction.
                    if (partialActionType.StartsWith("SELECT_ALL") && shortLocate.LocateShares < 0)
                    {
                        LocatePending partialPending = InternalCreateUpdateLocatePending(shortLocate, accountName, shortLocateEntity);
                        LocateInventory partialInventory = InternalCreateUpdateLocateInventory(partialPending, shortLocate, accountName, shortLocateEntity);
                        if (partialInventory != null && partialPending.LvsShares < 0)
                            partialInventory.UpdateInventory(partialPending.LvsShares, 0, true);
                    }
                    else if (!partialActionType.StartsWith("SELECT_ALL"))
                    {
                        // Only live partials, not snapshot replays, show a status in the title.
                        UpdateWindowText(GetLocateWindowTitleStatusString(locateStatus, shortLocate));
                    }

                    ProcessFills(shortLocate);
                    // Refreshes the pending item with this message; AddAggregatedLocate then adds
                    // only the change in cumulative shares.
                    InternalCreateUpdateLocatePending(shortLocate, accountName, shortLocateEntity);
                    AddAggregatedLocate(shortLocate, branchName);
                    flag = true;
                    break;
                // These six statuses are exactly those IsFinalStatus accepts, so the pending item
                // refreshed at the end of this case is always removed there.
                case FixOrderStatus.SelectAllLocateAccept:
                case FixOrderStatus.CancelLocateAccept:
                case FixOrderStatus.InsertLocateReject:
                case FixOrderStatus.SelectAllLocateReject:
                case FixOrderStatus.CancelLocateReject:
                case FixOrderStatus.UpdateLocateReject:
                    if (locateStatus == FixOrderStatus.SelectAllLocateAccept)
                    {
                        if (shortLocate.Shares == 0)
                        {
                            Logging.Log(nameof(LocateManager), "ERROR Received filled with 0 shares",
                                    $"Symbol: {shortLocate.Symbol} ShortListId: {shortLocate.ShortListID} SharesDesired: {shortLocate.LocateShares} RequestID: {shortLocate.RequestID} ActionType: {shortLocate.ActionType} Status: {shortLocate.LocateStatus} AccountId: {shortLocate.AccountID} BranchId: {shortLocate.BranchID}",
                                    true);
                        }
                        ProcessFills(shortLocate);

                        AddAggregatedLocate(shortLocate, branchName);
                        flag = true;
                    }

                    if (locateStatus == FixOrderStatus.CancelLocateAccept)
                    {
                        // A cancel-accept counts toward the aggregates only for a sell, i.e.
                        // negative LocateShares.
                        if (shortLocate.LocateShares < 0)
                        {
                            AddAggregatedLocate(shortLocate, branchName);
                            flag = true;
                        }
                    }

                    // A cancel that still carries shares and a price is logged and treated as a
                    // fill for the return value and the title text.
                    bool flag2 = locateStatus == FixOrderStatus.CancelLocateAccept && shortLocate.Shares > 0 && shortLocate.LocatePrice != 0;
                    if (flag2)
                    {
                        Logging.Log(nameof(LocateManager), $"ERROR Received cancelled with {shortLocate.Shares} shares, processing as a fill",
                                $"Symbol: {shortLocate.Symbol} ShortListId: {shortLocate.ShortListID} SharesDesired: {shortLocate.LocateShares} RequestID: {shortLocate.RequestID} ActionType: {shortLocate.ActionType} Status: {shortLocate.LocateStatus} AccountId: {shortLocate.AccountID} BranchId: {shortLocate.BranchID}",
                                true);
                        flag = true;
                    }

                    // Snapshot replays and messages without an action type never touch the title;
                    // only live select-all accepts, rejects and share-carrying cancels do.
                    if (shortLocate.ActionType?.StartsWith("SELECT_ALL") == false)
                    {
                        if (locateStatus == FixOrderStatus.SelectAllLocateAccept ||
                            locateStatus == FixOrderStatus.SelectAllLocateReject || flag2)
                        {
                            UpdateWindowText(GetLocateWindowTitleStatusString(locateStatus, shortLocate));
                        }
                    }

                    if (locateStatus == FixOrderStatus.SelectAllLocateReject)
                    {
                        // The text is upper-cased before matching, so any letter case counts; the
                        // view is then asked to redraw the symbol's watchlist row.
                        if ((shortLocate.Text?.ToUpper().Contains(InvalidSymbol) ?? false) && !_invalidSymbols.Contains(shortLocate.Symbol))
                        {
                            _invalidSymbols.Add(shortLocate.Symbol);

                            // Find the watchlist entry for the symbol
                            if (LocateWatchListBySymbol.TryGetValue(shortLocate.Symbol, out LocateWatchlist data))
                            {
                                ShortLocateSync?.Update(ClientUpdateType.Watchlist, data, UpdateDataType.None);
                            }
                        }
                    }

                    // Refreshes the pending item, updates inventory and watchlist, then removes
                    // the pending item because its status is final.
                    LocatePending locatePending = InternalCreateUpdateLocatePending(shortLocate, accountName, shortLocateEntity);
                    InternalRemoveLocatePending(shortLocate, locatePending, accountName, shortLocateEntity);
                    break;
                // Accepted, resting or hit requests only refresh the pending item, then continue
                // to history and aggregate text below.
                case FixOrderStatus.InsertLocateAccept:
                case FixOrderStatus.InsertLocateRestingPriced:
                case FixOrderStatus.UpdateLocateRestingPriced:
                case FixOrderStatus.UpdateLocateAccept:
                    InternalCreateUpdateLocatePending(shortLocate, accountName, shortLocateEntity);
                    break;
                case FixOrderStatus.LocateHit:
                    InternalCreateUpdateLocatePending(shortLocate, accountName, shortLocateEntity);
                    break;
                // ETB
                case FixOrderStatus.SelectLocateAccept:
                    InternalAddLocateETB(shortLocate);
                    return true;
            }

            // SHORT LOCATES
            AddLocateHistory(shortLocate, accountName);
            // Every status except the ETB answer and the refused-quote exit reaches here,
            // including statuses not listed in the switch.
            UpdateAggregatedLocate(shortLocate, branchName);
            return flag;
        }

        /// <summary>
        /// Finds or creates the pending item for the ShortListID, then overwrites its status,
        /// remaining shares, price and time with this message.
        /// </summary>
        private static LocatePending InternalCreateUpdateLocatePending(IShortLocate shortLocate, string accountName, ShortLocateEntity shortLocateEntity)
        {
            FixOrderStatus status = shortLocate.LocateStatus;
            string symbol = shortLocate.Symbol;

            var locatePending = LocatePendingByShortListId.GetOrAdd(shortLocate.ShortListID, k =>
            {
                // Creation and the view notification happen under PendingLock; items that already
                // exist skip the factory.
                lock (PendingLock)
                {
                    var result = new LocatePending(shortLocate, status, accountName);
                    ShortLocateSync?.AddToDataPending(result);

                    return result;
                }
            });

            locatePending.Status = status;
            // Remaining is desired minus filled: LocateShares 1000 with Shares 400 leaves 600,
            // while a sell such as LocateShares -300 with Shares 0 leaves -300, and callers read
            // LvsShares < 0 as a sell.
            locatePending.LvsShares = shortLocate.LocateShares - shortLocate.Shares;
            locatePending.Price = shortLocate.LocatePrice;
            // A missing update time falls back to the local UTC clock.
            locatePending.Time = shortLocate.UpdatedDateDT != DateTime.MinValue ? shortLocate.UpdatedDateDT : DateTime.UtcNow;
            ShortLocateSync?.Update(ClientUpdateType.Pending, locatePending, UpdateDataType.None);
            // Registers the item on the symbol's entity under its ShortListId.
            shortLocateEntity.AddPending(locatePending.ShortListId, locatePending);
            return locatePending;
        }

        /// <summary>
        /// Creates or adjusts the inventory row for the pending item's symbol and account; returns
        /// null when no row exists and this message may not create one.
        /// </summary>
        private static LocateInventory InternalCreateUpdateLocateInventory(LocatePending locatePending, IShortLocate shortLocate, string accountName, ShortLocateEntity shortLocateEntity)
        {
            long intradayShares;

            lock (InventoryLock)
            {
                // Only intraday pending items move intraday shares; others pass 0.
                intradayShares = locatePending.Type == LocateType.IntraDay ? shortLocate.LocateShares : 0;

                FixOrderStatus status = locatePending.Status;
                // Example key: symbol ABC and account 42 give "ABC|42".
                string key = GenerateInventoryLocateKey(locatePending.Symbol, locatePending.AccountId);
                #region CREATE a new record
                // Create the new entry in the dictionary only if the start shares exist
                if ((shortLocate.Shares <= 0 || (status != FixOrderStatus.SelectAllLocateAccept && status != FixOrderStatus.CancelLocateAccept)) && !LocateInventoryByLocateKey.ContainsKey(key))
                {
                    // A row is created only by a select-all accept or cancel accept with positive
                    // Shares; any other message for an unknown key ends here without touching the
                    // dictionary.
                    return null; // nothing to create.
                }
                #endregion

                // Add or Update
                LocateInventory data = LocateInventoryByLocateKey.AddOrUpdate(key,
                    k =>
                    {
                        // Only the accept path with positive shares tells the view about the new
                        // row.
                        if (shortLocate.Shares > 0)
                        {
                            if ((status == FixOrderStatus.SelectAllLocateAccept) || ((status == FixOrderStatus.CancelLocateAccept)))
                            {
                                var res = new LocateInventory(shortLocate.Symbol, shortLocate.Shares, intradayShares, shortLocate.Shares, accountName, shortLocate.AccountID);
                                ShortLocateSync?.AddToDataInventory(res);
                                return res;
                            }
                        }
                        return new LocateInventory(shortLocate.Symbol, shortLocate.Shares, intradayShares, shortLocate.Shares, accountName, shortLocate.AccountID);
                    },
                    (k, i) =>
                    {
                        string actionType = shortLocate.ActionType;

                        // Accepts and partials add Shares for a buy; a select-all snapshot of a
                        // sent sell subtracts the remaining shares; a live cancel-accept of a sell
                        // adds them back; a live sent sell subtracts them. Example: a sent sell
                        // with LvsShares -300 passes -300, and its cancel passes +300.
                        if (status == FixOrderStatus.SelectAllLocateAccept || status == FixOrderStatus.SelectAllLocatePartial ||
                            (status == FixOrderStatus.CancelLocateAccept && locatePending.FilledShares > 0 && actionType.StartsWith("SELECT_ALL")))
                        {
                            // Accepted - Add and update Available and Pending Shares
                            if (shortLocate.LocateShares > 0)
                                i.UpdateInventory(shortLocate.Shares, intradayShares, false);
                        }
                        else if (actionType.StartsWith("SELECT_ALL"))
                        {
                            if (status == FixOrderStatus.InsertLocateSent && locatePending.LvsShares < 0)
                                i.UpdateInventory(locatePending.LvsShares, intradayShares, shortLocate.LocateShares < 0);
                        }
                        else if (status == FixOrderStatus.CancelLocateAccept)
                        {
                            if (shortLocate.LocateShares < 0)
                                i.UpdateInventory(-locatePending.LvsShares, -intradayShares, shortLocate.LocateShares < 0);
                        }
                        else if (status == FixOrderStatus.InsertLocateSent && locatePending.LvsShares < 0)
                        {
                            i.UpdateInventory(locatePending.LvsShares, intradayShares, shortLocate.LocateShares < 0);
                        }
                        return i;
                    });

                // Notifies the view of every row that was created or adjusted.
                if (data != null)
                    ShortLocateSync?.Update(ClientUpdateType.Inventory, data, UpdateDataType.None);

                // The entity keeps the first row it receives; later calls do not replace it.
                if (shortLocateEntity.Inventory == null)
                    shortLocateEntity.Inventory = data;

                return data;
            }
        }

        /// <summary>
        /// Returns false only when a watchlist row was just created and its quote request was
        /// refused; the new row stays registered in that case. When a row exists, its inventory
        /// link is refreshed and the result is true.
        /// </summary>
        private static bool InternalUpdateWatchlistSymbol(IShortLocate shortLocate, LocateInventory locateInventory)
        {
            // Watchlist Logic - possibly create watchlist entry for symbol
            string symbol = shortLocate.Symbol;
            LocateWatchlist locateWatchlist = null;

            lock (WatchlistLock)
            {
                if (!LocateWatchListBySymbol.TryGetValue(symbol, out locateWatchlist))
                {
                    string etbKey = GenerateEasyToBorrowKey(symbol, shortLocate.BranchID);
                    bool isETB = EasyToBorrowByEasyToBorrowKey.ContainsKey(etbKey);
                    // A row is created when the symbol is ETB for this branch or the locate has a
                    // nonzero price; otherwise nothing is created and the method returns true.
                    if (isETB || (!isETB && (shortLocate.LocatePrice != 0)))
                    {
                        // Exact SELECT_ALL uses the update time, every other action the creation
                        // time.
                        DateTime updated = shortLocate.ActionType == "SELECT_ALL" ?
                         shortLocate.UpdatedDateDT : shortLocate.CreatedDateDT;

                        // With a view registered, its factory builds the row so the view can
                        // supply its own type.
                        if (ShortLocateSync == null)
                            locateWatchlist = new LocateWatchlist(symbol, shortLocate.LocatePrice, 0, updated, 0, 0, 0, 0);
                        else
                            locateWatchlist = ShortLocateSync.WatchlistFactory(symbol, shortLocate.LocatePrice, 0, updated, 0, 0, 0, 0);

                        LocateWatchListBySymbol.TryAdd(symbol, locateWatchlist);
                        // If the symbol has no entity yet, one is created here with the ETB flag
                        // found above.
                        _shortLocates.UpdateOrAdd(symbol,
                            locate =>
                            {
                                locate.Watchlist = locateWatchlist;
                            },
                            () => new ShortLocateEntity(symbol, isETB)
                            {
                                Watchlist = locateWatchlist
                            });

                        ShortLocateSync?.AddToDataWatchlist(locateWatchlist);

                        // The result reports whether the quote request could be sent for the new
                        // symbol.
                        bool canRequestQuotes = SubscriptionManager.ActualInstance.SendShortQuoteRequest(locateWatchlist.Symbol, false);
                        // Bug #17793, prevent spamming.
                        if (!canRequestQuotes)
                        {
                            return false;
                        }
                    }
                }
            }

            if (locateWatchlist != null)
            {
                locateWatchlist.SetLocateInventory();
                ShortLocateSync?.Update(ClientUpdateType.Watchlist, locateWatchlist, UpdateDataType.None);
            }

            return true;
        }

        /// <summary>
        /// Removes the row, clears the entity's link, disposes the row and then tells the view;
        /// symbols without a row are ignored.
        /// </summary>
        public static void DeleteWatchlistSymbol(string symbol)
        {
            // Watchlist Logic - remove the watchlist entry for symbol
            if (LocateWatchListBySymbol.TryGetValue(symbol, out LocateWatchlist locateWatchlist))
            {
                LocateWatchListBySymbol.TryRemove(symbol, out var _);
                _shortLocates.Update(symbol, locate =>
                {
                    locate.Watchlist = null;
                    return locate;
                });
                locateWatchlist.Dispose();
                ShortLocateSync?.RemoveFromDataWatchlist(locateWatchlist);
            }
        }

        /// <summary>
        /// Exceptions are logged and not rethrown, so AddUpdateLocate still records history and
        /// aggregate text afterward.
        /// </summary>
        private static void InternalRemoveLocatePending(IShortLocate shortLocate, LocatePending locatePending, string accountName, ShortLocateEntity shortLocateEntity)
        {
            try
            {
                LocateInventory locateInventory = InternalCreateUpdateLocateInventory(locatePending, shortLocate, accountName, shortLocateEntity);

                InternalUpdateWatchlistSymbol(shortLocate, locateInventory);

                // Pending items whose status is not final stay in place.
                if (locatePending != null && IsFinalStatus(locatePending.Status))
                {
                    LocateManager.LocatePendingByShortListId.TryRemove(locatePending.ShortListId, out var d);

                    ShortLocateSync?.RemoveFromDataPending(locatePending);
                    shortLocateEntity.RemovePending(locatePending.ShortListId);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        public static void ParseExtras(IShortLocateEx shortLocateEx, out string locateSource, out double locateCost)
        {
            locateSource = string.Empty;
            locateCost = 0;

            string extras = shortLocateEx.ExtrasProp;
            if (!string.IsNullOrEmpty(extras))
            {
                string[] extrasArray = extras.Split(CharArrayConst.Comma, StringSplitOptions.RemoveEmptyEntries);
                if (extrasArray.Length > 0)
                {
                    for (int i = 0; i < extrasArray.Length; i++)
                    {
                        string[] lineItem = extrasArray[i].Split(CharArrayConst.Equal, StringSplitOptions.None);
                        if (lineItem.Length == 2)
                        {
                            if (lineItem[0][0] == '$')
                            {
                                locateSource = lineItem[0];
                                locateCost = ConvertUtils.ToDouble(lineItem[1], 0);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Six statuses count as final: the accepts of select-all and cancel, and the rejects of
        /// insert, select-all, cancel and update; pending items with these are removed.
        /// </summary>
        public static bool IsFinalStatus(FixOrderStatus locateStatus)
        {
            bool retval = false;
            switch (locateStatus)
            {
                case FixOrderStatus.SelectAllLocateAccept:
                case FixOrderStatus.CancelLocateAccept:
                case FixOrderStatus.InsertLocateReject:
                case FixOrderStatus.SelectAllLocateReject:
                case FixOrderStatus.CancelLocateReject:
                case FixOrderStatus.UpdateLocateReject:
                    retval = true;
                    break;
            }
            return retval;
        }

        /// <summary>
        /// One history record per key from LocateHistory.GenerateKey with the status, so repeated
        /// messages reuse it; partials update its filled shares. The record is attached to the
        /// symbol's entity under its ShortListId.
        /// </summary>
        public static void AddLocateHistory(IShortLocate shortLocate, string accountName)
        {
            var locateStatus = shortLocate.LocateStatus;
            var locateHistory =
                AllHistory.GetOrAdd(LocateHistory.GenerateKey(shortLocate, locateStatus), k =>
            {
                var result = new LocateHistory(shortLocate, locateStatus, accountName);
                ShortLocateSync?.AddToDataHistory(result);

                return result;
            });

            if (locateStatus == FixOrderStatus.SelectAllLocatePartial)
                locateHistory.UpdatePartialFilled(shortLocate);

            _shortLocates.Update(shortLocate.Symbol, locate => locate.AddUpdateHistory(locateHistory.ShortListId, locateHistory));
        }

        /// <summary>
        /// Each ETB accept makes a fresh record that goes only to the view; none is kept here.
        /// </summary>
        private static void InternalAddLocateETB(IShortLocate shortLocate)
        {
            LocateETB etb = new LocateETB(shortLocate);
            ShortLocateSync?.AddToDataETB(etb);
        }

        /// <summary>
        /// The newest message replaces the stored one for the same ShortListID.
        /// </summary>
        private static void UpdateShortLocateList(IShortLocate shortLocate)
        {
            try
            {
                ShortLocateListA.AddOrUpdate(shortLocate.ShortListID, shortLocate, (k, l) => shortLocate);
            }
            catch (Exception ex)
            {
                ExceptionLogging.LogException(ex);
            }
        }

        private static void RemoveShortLocateFromGrid(IShortLocate shortLocate)
        {
            try
            {
                if (ShortLocateListA.TryGetValue(shortLocate.ShortListID, out IShortLocate current))
                {
                    ShortLocateListA.TryRemove(current.ShortListID, out var _);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogging.LogException(ex);
            }
        }

        public static IBranchList SelectedBranch => _SelectedBranch;
        public static Types.Account SelectedAccount => _SelectedAccountEntity;

        /// <summary>
        /// Example: "ABC" and 42 give "ABC|42"; the easy-to-borrow key below has the same shape
        /// with a branch id.
        /// </summary>
        public static string GenerateInventoryLocateKey(string symbol, long acctId)
        {
            return $"{symbol}|{acctId}";
        }

        private static string GenerateEasyToBorrowKey(string symbol, long branchId)
        {
            return $"{symbol}|{branchId}";
        }

        private static bool isNumberOrSpace(char c, ref int count)
        {
            if ((c >= '0' && c <= '9') || (c == ' '))
            {
                count++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ids that do not resolve give empty names rather than null.
        /// </summary>
        private static void UpdateAccountAndBranchNames(IShortLocate message, out string accountNumber, out string branchName)
        {
            var account = SubscriptionManager.ActualInstance.AccountById((uint)message.AccountID);
            BranchByIdA.TryGetValue(message.BranchID, out IBranchList branch);
            accountNumber = account != null ? account.AccountNumber : string.Empty;
            branchName = branch != null ? branch.BranchName : string.Empty;
        }

        /// <summary>
        /// Returns false when the subscription manager is null or the send reports failure.
        /// </summary>
        private static bool SendRequestShortLocate(IShortLocate shortLocate)
        {
            return SubscriptionManager.ActualInstance?.SendShortLocateRequest(shortLocate, false)
                ?? false;
        }

        /// <summary>
        /// Both parameters are ignored: the request always asks for every locate with branch and
        /// account 0, tagged with the fixed request id.
        /// </summary>
        public static bool SendRequestShortLocateList(IBranchList branch, Types.Account account)
        {
            // RequestID was 0 originally for this, but clients don't accept an ACCEPT answer with ID 0 (CanProcessMessage in Subscriptions.cs),
            // so the lists won't be updated. Later part of report is fine (ProcessShortLocate in LocateManager.cs).
            // Not by looking at ShortListId == 0 in the grid update, because it's popular on rejects too.
            return SendRequestShortLocate(new ClientShortLocate
            {
                BranchID = 0,
                AccountID = 0,
                ActionType = "SELECT_ALL",
                RequestID = FormRequestID
            });
        }

        public static void SendRequestBranchList()
        {
            SubscriptionManager.ActualInstance?.SendBranchListRequest(FormRequestID);
        }

        public static void SendRequestEntitledAccounts()
        {
            SubscriptionManager.ActualInstance?.SendEntitledAccountRequest(FormRequestID);
        }

        public static bool LocateSymbol(IShortLocate shortLocate, uint requestId = 0)
        {
            return LocateRequest(shortLocate, "LOCATE", requestId);
        }

        public static bool LocateAccept(IShortLocate shortLocate, uint requestId = 0)
        {
            return LocateRequest(shortLocate, "ACCEPT", requestId);
        }

        public static bool LocateCancel(IShortLocate shortLocate, uint requestId = 0)
        {
            return LocateRequest(shortLocate, "CANCEL", requestId);
        }

        public static bool LocateSell(IShortLocate shortLocate, uint requestId = 0)
        {
            return LocateRequest(shortLocate, "SELL", requestId);
        }

        /// <summary>
        /// Overwrites the action type and request id on the caller's object before sending it.
        /// </summary>
        private static bool LocateRequest(IShortLocate shortLocate, string actionType, uint requestId)
        {
            shortLocate.ActionType = actionType;
            shortLocate.RequestID = requestId;
            return SendRequestShortLocate(shortLocate);
        }

        /// <summary>
        /// Re-resolves the selected account and branch whenever the current account name differs
        /// from the last resolved one. Returns true only when both are set; while the account's
        /// branch is missing from BranchByIdA, _LastKnownAccount stays unchanged, so each call
        /// retries.
        /// </summary>
        private static bool UpdateSelectedBranchAndAccount()
        {
            if (string.IsNullOrEmpty(_LastKnownAccount) ||
                !_LastKnownAccount.Equals(SubscriptionManager.ActualInstance.CurrentAccount))
            {
                if (!string.IsNullOrWhiteSpace(SubscriptionManager.ActualInstance.CurrentAccount))
                {
                    UpdateAllListsAfterAccountChange();
                    _SelectedAccountEntity = SubscriptionManager.ActualInstance.AccountByName(SubscriptionManager.ActualInstance.CurrentAccount);
                    if (_SelectedAccountEntity != null)
                    {
                        if (BranchByIdA.TryGetValue(_SelectedAccountEntity.BranchId, out _SelectedBranch))
                        {
                            _LastKnownAccount = SubscriptionManager.ActualInstance.CurrentAccount;
                        }
                        else
                        {
                            Logging.Log($"LocateManager.{nameof(UpdateSelectedBranchAndAccount)}", $"Can't find BranchName from BranchId: {_SelectedAccountEntity.BranchId}", "", true);
                        }
                    }
                    else
                    {
                        Logging.Log($"LocateManager.{nameof(UpdateSelectedBranchAndAccount)}", "Can't find AccountName from LastKnownAccount: " + _LastKnownAccount, "", true);
                    }
                    // Stamping the time and passing empty text resets the title to the bare
                    // prefix.
                    _WindowTitleLastStatusTime = DateTime.UtcNow;
                    UpdateWindowText("");
                    UpdateAllListsAfterAccountChange();
                }
            }
            return _SelectedBranch != null && _SelectedAccountEntity != null;
        }

        /// <summary>
        /// Recomputes action buttons for the current account: every watchlist row shows Locate,
        /// pending rows follow PendingLocateStatusToLocateViewType with LvsShares &lt; 0 as a sell,
        /// and inventory rows show Sell only for the current account with more than 0 shares
        /// available.
        /// </summary>
        public static void UpdateAllListsAfterAccountChange()
        {
            // WatchList
            foreach (var kvPair in LocateWatchListBySymbol)
            {
                var locateWatchList = kvPair.Value;
                locateWatchList.SetLocateInventory();
                locateWatchList.Locate.ViewType = LocateViewType.Locate;
                ShortLocateSync?.Update(ClientUpdateType.Watchlist, locateWatchList, UpdateDataType.None);
            }

            // Pending
            foreach (var kvPair in LocatePendingByShortListId)
            {
                kvPair.Value.Action.ViewType = PendingLocateStatusToLocateViewType(kvPair.Value.Status, kvPair.Value.Account, kvPair.Value.LvsShares < 0);
            }

            // Inventory
            foreach (var kvPair in LocateInventoryByLocateKey)
            {
                LocateInventory locateInventory = kvPair.Value;
                
                bool isCurrentAccount = SubscriptionManager.ActualInstance.CurrentAccount == locateInventory.Account;
                locateInventory.Action.ViewType = isCurrentAccount && locateInventory.AvailableDisplay > 0 ?
                    LocateViewType.Sell : LocateViewType.None;
                ShortLocateSync?.Update(ClientUpdateType.Inventory, locateInventory, UpdateDataType.None);
            }
        }
        #endregion

        #region Event Callbacks
        /// <summary>
        /// Wraps the message in a client type, keeping the extended form when present, and queues
        /// it for the tick thread.
        /// </summary>
        public static void messages_evtShortLocate(object sender, IShortLocate shortLocate)
        {
            if (shortLocate is IShortLocateEx shortLocateEx)
                MessageQueue.Enqueue(new ClientShortLocateEx(shortLocateEx));
            else
                MessageQueue.Enqueue(new ClientShortLocate(shortLocate));
        }

        public static void messages_evtShortQuoteResponse(object sender, IShortQuoteResponse shortQuoteResponse)
        {
            MessageQueue.Enqueue(new ClientShortQuoteResponse(shortQuoteResponse));
        }

        public static void messages_evtBranchList(object sender, IBranchList branchList)
        {
            MessageQueue.Enqueue(new ClientBranchList(branchList));
        }

        /// <summary>
        /// Only a SYSMSG symbol message matters: it schedules a full reset on the tick thread, then
        /// tells the view about the reconnect.
        /// </summary>
        public static void messages_evtSYMBOL(object sender, ISymbol current)
        {
            if (current.SymbolTicker == "SYSMSG")
            {
                _TimerUpdates.Schedule(() =>
                {
                    try
                    {
                        ReallyInitialize();
                        ShortLocateSync?.OnReconnected();
                    }
                    catch (Exception ex)
                    {
                        ExceptionLogging.LogException(ex);
                    }
                });
            }
        }

        /// <summary>
        /// Clears all locate and branch state, requests branches and entitled accounts again and
        /// flags the full locate list request that the every-40 tick sends once an account is
        /// selected.
        /// </summary>
        public static void ReallyInitialize()
        {
            ClearShortLocateList();
            ClearBranchAndAccountsList();
            LastKnownAccountCount = 0;  // Need to match everything
            SendRequestBranchList();
            SendRequestEntitledAccounts();
            _NeedRefresh = true;
        }

        /// <summary>
        /// Builds a status only for locates of the selected account. Partials and accepts read
        /// "Located N shares" for positive shares, otherwise "Sold N located shares" with N as
        /// received, e.g. -200; rejects name the symbol, desired shares and text. Each also
        /// triggers a UI notification; other cases return empty, which clears the status.
        /// </summary>
        private static string GetLocateWindowTitleStatusString(FixOrderStatus locateStatus, IShortLocate shortLocate)
        {
            string statusString = string.Empty;
            if (SelectedAccount != null && (long)SelectedAccount.InternalAccountId == shortLocate.AccountID)
            {
                switch (locateStatus)
                {
                    case FixOrderStatus.SelectAllLocatePartial:
                    case FixOrderStatus.SelectAllLocateAccept:
                        statusString = shortLocate.Shares > 0
                            ? $"Located {shortLocate.Shares} shares"
                            : $"Sold {shortLocate.Shares} located shares";
                        ShortLocateSync?.DoUINotification(locateStatus);
                        break;

                    case FixOrderStatus.SelectAllLocateReject:
                        statusString = $"Rejected {shortLocate.Symbol} {shortLocate.LocateShares} shares [{shortLocate.Text}]";
                        ShortLocateSync?.DoUINotification(locateStatus);
                        break;
                }
            }

            return statusString;
        }

        /// <summary>
        /// Example: prefix "P" and status "Located 100 shares" give "P Short Locates : Located 100
        /// shares"; an empty status gives "P Short Locates " and leaves the status timestamp
        /// unchanged.
        /// </summary>
        private static void UpdateWindowText(string statusUpdateText = "")
        {
            string preText = SubscriptionManager.ActualInstance.TitleAccountPreCursor;
            if (preText == null)
                preText = "";

            _WindowTitleStatusUpdateText = string.Empty;
            if (statusUpdateText != string.Empty)
            {
                _WindowTitleStatusUpdateText = ": " + statusUpdateText;
                _WindowTitleLastStatusTime = DateTime.UtcNow;
            }

            _WindowTitleText = preText + @" Short Locates " + _WindowTitleStatusUpdateText;

            ShortLocateSync?.SetWindowText(_WindowTitleText);
        }
        #endregion

        #region Time Validation
        // Bug #14060 - Resolve Fixes for min/max dates being set in Short Locate Grid ...
        private static DateTime ValidateDateTimeBoundaries(double addedValue)
        {
            // Converts an epoch value from a quote response; any conversion error is logged and
            // MinValue is returned.
            DateTime result = DateTime.MinValue;
            try
            {
                result = DateTimeExtensions.ToDateTimeFromEpoch(addedValue, false, true);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
            return result;
        }
        #endregion

        #region Timer Functionality
        private static int LastKnownAccountCount { get; set; } = 0;
        /// <summary>
        /// Runs every 30 ms on the event-loop thread. Without a current account it returns before
        /// the try, so queued messages wait and the counter does not advance.
        /// </summary>
        public static void _TimerUpdates_Tick()
        {
            if (Global.IsDesignMode)
                return;

            if (string.IsNullOrWhiteSpace(SubscriptionManager.ActualInstance.CurrentAccount))
                return;

            try
            {
                if (MessageQueue.Count > 0)
                {
                    bool showPositionChange = false;
                    object item = null;
                    // Drains everything queued, including items added while the loop runs, in
                    // arrival order.
                    while (MessageQueue.TryDequeue(ref item))
                    {
                        if (item is IBranchList branchList)
                        {
                            ProcessBranchList(branchList);
                        }
                        else if (item is IShortQuoteResponse shortQuoteResponse)
                        {
                            UpdateWatchlistPrice(shortQuoteResponse.Symbol, shortQuoteResponse.LocatePrice, ValidateDateTimeBoundaries(shortQuoteResponse.UpdatedDate));
                        }
                        else if (item is IShortLocate shortLocateItem)
                        {
                            // A true result sends a short indicator request when fewer than 5
                            // accounts are linked or the locate's account resolves; one
                            // positions-changed signal follows the whole batch.
                            bool hasLocateProcessed = ProcessShortLocate(shortLocateItem);
                            if (hasLocateProcessed)
                            {
                                if (SubscriptionManager.ActualInstance.AllAccountsLinked.Count < 5 || SubscriptionManager.ActualInstance.AccountById((uint)shortLocateItem.AccountID) != null)
                                {
                                    SubscriptionManager.ActualInstance.SendShortIndicatorRequest(shortLocateItem.Symbol, SubscriptionManager.ActualInstance.CurrentAccount);
                                    showPositionChange = true;
                                }
                            }
                        }
                        item = null;
                    }

                    if (showPositionChange)
                        SubscriptionManager.ActualInstance.SetPositionsChanged();
                }

                // Locked shares are recomputed every 10th tick (about 300 ms) when connected and
                // the selection resolves, or on any tick after positions changed; short-circuiting
                // means UpdateSelectedBranchAndAccount itself runs only on those 10th ticks while
                // connected.
                if ((_TimerUpdatesCount % 10 == 0 && SubscriptionManager.ActualInstance.Connected && UpdateSelectedBranchAndAccount()) || LastPositionsUpdated < SubscriptionManager.ActualInstance.LastPositionChange)
                {
                    LastPositionsUpdated = SubscriptionManager.ActualInstance.LastPositionChange;

                    foreach (var kvPair in LocateInventoryByLocateKey)
                    {
                        if (kvPair.Value == null)
                            continue;
                        var inventory = kvPair.Value;
                        // Only rows belonging to the current account are recomputed.
                        if (inventory.Account != SubscriptionManager.ActualInstance.CurrentAccount)
                            continue;

                        int symbolPosition = (int)(ShortLocateSync == null
                            ? PortfolioManager.Instance.CurrentAccount.GetSharesForSymbol(inventory.Symbol, exactMatch: true)
                            : ShortLocateSync.GetSharesForPosition(inventory.Symbol, exactMatch: true));
                        // Locked shares are the short position plus open short order quantity; a
                        // long position locks none. Example: position -200 with 300 in open short
                        // orders gives 500; position 0 gives just the 300; position 100 gives 0.
                        int lockedShares = symbolPosition <= 0
                            ? -1 * symbolPosition +
                            (ShortLocateSync == null
                            ? (int)PortfolioManager.Instance.CurrentAccount.FindOpenShortOrdersQty(inventory.Symbol)
                            : ShortLocateSync.FindOpenShortOrdersQty(inventory.Symbol))
                            : 0;

                        if (inventory.LockedShares != lockedShares)
                        {
                            inventory.LockedShares = lockedShares;
                            // Commit and view updates happen only when the value changed.
                            _shortLocates.CommitUpdate();

                            // Send the update up.
                            if (ShortLocateSync != null)
                            {
                                ShortLocateSync.Update(ClientUpdateType.Inventory, inventory, UpdateDataType.None);
                                if (LocateWatchListBySymbol.TryGetValue(inventory.Symbol, out var wl))
                                {
                                    ShortLocateSync.Update(ClientUpdateType.Watchlist, wl, UpdateDataType.None);
                                }
                            }
                        }
                    }
                }

                // Update title bar with window notifications only every 40 ticks.  The status is updated upon receipt
                if ((_TimerUpdatesCount % 40) == 0)
                {
                    // Timeout window status text from being displayed.
                    if (_WindowTitleLastStatusTime != DateTime.MinValue)
                    {
                        // Status text older than 15 s is cleared; checked only every 40th tick,
                        // about every 1.2 s.
                        if (DateTime.UtcNow.Subtract(_WindowTitleLastStatusTime).TotalMilliseconds >= _WindowTitleOrderStatusTimeout)
                            UpdateWindowText(String.Empty);
                    }

                    try
                    {
                        // The full list is requested once after a reset, as soon as an account is
                        // selected.
                        if (_NeedRefresh && SelectedAccount != null)
                        {
                            _NeedRefresh = false;
                            SendRequestShortLocateList(SelectedBranch, SelectedAccount);
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionLogging.LogException(ex);
                    }
                }
            }
            finally
            {
                // Counts every tick that reached the try, even one that threw.
                _TimerUpdatesCount++;
            }
        }
        #endregion


        #region ShortLocate Controller <-> View Interface
        /// <summary>
        /// The new view receives the current title at once instead of waiting for the next status.
        /// </summary>
        public static void RegisterShortLocateSync(IShortLocateSync shortLocateSync)
        {
            ShortLocateSync = shortLocateSync;
            ShortLocateSync?.SetWindowText(_WindowTitleText);
        }
        /// <summary>
        /// Afterward all view calls are skipped, and watchlist rows and share counts fall back to
        /// the built-in sources.
        /// </summary>
        public static void UnRegisterShortLocateSync()
        {
            ShortLocateSync = null;
        }
        #endregion

        /// <summary>
        /// Gets shortLocate for a given shortListId if it exists
        /// </summary>
        /// <returns></returns>
        public static IShortLocate ShortLocateFromShortListId(long shortListId)
        {
            // Returns null for ids not in ShortLocateListA.
            ShortLocateListA.TryGetValue(shortListId, out IShortLocate data);

            if (AutoTestActive)
            {
                Logging.Log("LocateAutoTest", $"{shortListId}", $"result: {data != null} Symbol: {data?.Symbol} Shares: {data?.Shares}", true);
            }

            return data;
        }

        /// <summary>
        /// Generates a ClientShortLocate with the default values.
        /// </summary>
        /// <param name="symbol"></param>
        /// <param name="shares"></param>
        /// <param name="limitPrice"></param>
        /// <returns></returns>
        public static ClientShortLocate GenerateShortLocate(string symbol, int shares, double limitPrice = 0)
        {
            // Builds a request with branch 0 and the selected account's internal id; with no
            // selected account the property access throws, the error is logged and null is
            // returned.
            ClientShortLocate c = null;
            try
            {
                c = new ClientShortLocate
                {
                    BranchID = 0,
                    AccountID = SelectedAccount.InternalAccountId,
                    Shares = shares,
                    Symbol = symbol,
                    LocatePrice = limitPrice,
                    LocateType = LocateType.IntraDay // Bug #17375
                };
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                return null;
            }

            return c;
        }

    }

}
