/*
 * Keeps per-account reactive caches of short-locate data: inventory, watch list, history, pending
 * requests and an easy-to-borrow set. They are fed by the dispatcher's locate, inventory and
 * short-quote streams and exposed as read-only observable caches. Incoming messages update their
 * own cache and also refresh the matching watch-list entry's available quantity, price or
 * max-locatable value, while locate messages can also raise notifications and add or drop pending
 * items. Switching the current account clears every cache and, when an account is present,
 * requests the locate list again. Outgoing list, locate, accept, cancel and credit requests are
 * built as ShortLocateProxy values and sent through the dispatcher, and max-locatable lookups are
 * started by watch-list additions and serialized per symbol.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using BaseUtils;
using DynamicData;
using DynamicData.Kernel;
using RalvoLio.DataClient.Locator;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.ShortLocates;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.DataClient;
using RalvoLio.Models.DataClient.Types;
using RalvoLio.Models.Locates.Enums;

namespace RalvoLio.DataClient.Locator;

using Logging = BaseUtils.Logging;

public class LocatorDataService : ILocateDataProvider, ILocatorRequestProvider, IDisposable
{
    private readonly ILocateDispatcher _locateDispatcher;
#pragma warning disable IDISP008 // Don't assign member with injected and created disposables
    /// <summary>
    /// Owns the five caches, the notification subject and all stream subscriptions, so a single
    /// Dispose tears everything down.
    /// </summary>
    private readonly CompositeDisposable _disposables;
#pragma warning restore IDISP008 // Don't assign member with injected and created disposables
    private bool _disposedValue;
    private readonly SourceCache<LocateInventoryItem, LocateInventoryItemId> _inventoryCache;
    private readonly SourceCache<LocateWatchListItem, LocateWatchListItemId> _watchListCache;
    private readonly SourceCache<LocateHistoryItem, LocateHistoryItemId> _historyCache;
    private readonly SourceCache<LocatePendingItem, LocatePendingItemId> _pendingCache;
    /// <summary>
    /// Keyed by the instrument itself, so presence in this cache is the whole signal that a symbol
    /// is easy to borrow.
    /// </summary>
    private readonly SourceCache<LocateInstrument, LocateInstrument> _etbCache;
    private readonly IPortfolioAccountProvider _portfolioAccountProvider;
    /// <summary>
    /// Read-only views are created on first property access through ??= and then reused.
    /// </summary>
    private IObservableCache<LocateInventoryItem, LocateInventoryItemId>? _locateInventoryObservable;
    private IObservableCache<LocateWatchListItem, LocateWatchListItemId>? _locateWatchListObservable;
    private IObservableCache<LocateHistoryItem, LocateHistoryItemId>? _locateHistoryListObservable;
    private IObservableCache<LocatePendingItem, LocatePendingItemId>? _pendingLocatesObservable;
    private IObservableCache<LocateInstrument, LocateInstrument>? _easyToBorrowObservable;
    /// <summary>
    /// The last tuple element is filled from whether the pending cache held the message's
    /// short-list id when the message arrived.
    /// </summary>
    private readonly System.Reactive.Subjects.Subject<(FixOrderStatus locateStatus, string symbol, long shares, long locateShares, long shortListId, string message, bool isSelfLocate)> _notifications = new();
    /// <summary>
    /// Symbols whose max-locatable lookup is in flight; every read and write locks on the set
    /// itself.
    /// </summary>
    private readonly HashSet<string> _symbolsWithPendingMaxLocatableShares = new();

    public LocatorDataService(ILocateDispatcher dispatcher, IPortfolioAccountProvider portfolioAccountProvider)
    {
        ArgumentNullException.ThrowIfNull(portfolioAccountProvider);
        ArgumentNullException.ThrowIfNull(dispatcher);

        _portfolioAccountProvider = portfolioAccountProvider;
        _locateDispatcher = dispatcher;

        // The caches are built before any subscription below, because the handlers write to them
        // as soon as a stream emits.
        _inventoryCache = new SourceCache<LocateInventoryItem, LocateInventoryItemId>(t => t.Id);
        _watchListCache = new SourceCache<LocateWatchListItem, LocateWatchListItemId>(t => t.Id);
        _historyCache = new SourceCache<LocateHistoryItem, LocateHistoryItemId>(t => t.Id);
        _pendingCache = new SourceCache<LocatePendingItem, LocatePendingItemId>(t => t.Id);
        _etbCache = new SourceCache<LocateInstrument, LocateInstrument>(i => i);

        var dataClientSubscription = new CompositeDisposable();
        dataClientSubscription.Add(_locateDispatcher.ShortLocateDataStream.Subscribe(OnReceivedLocate));
        dataClientSubscription.Add(_locateDispatcher.ShortLocatesInventoryDataStream.Subscribe(OnReceivedLocateInventory));
        dataClientSubscription.Add(_locateDispatcher.ShortQuoteDataStream.Subscribe(OnReceivedShortQuote));
        dataClientSubscription.Add(_portfolioAccountProvider.ObserveCurrentAccount().Subscribe(OnSelectedAccountChanged));
        // Listening to our own watch-list cache is what starts max-locatable lookups for newly
        // added symbols.
        dataClientSubscription.Add(_watchListCache.Connect().Subscribe(OnWatchListChanged));
        // Easy-to-borrow additions clear stale max-locatable values on the watch list.
        dataClientSubscription.Add(_etbCache.Connect().Subscribe(OnEtbChanged));

        _disposables = new CompositeDisposable
        {
            _inventoryCache,
            _watchListCache,
            _historyCache,
            _pendingCache,
            _etbCache,
            _notifications,
            dataClientSubscription
        };
    }

    public IObservableCache<LocateInventoryItem, LocateInventoryItemId> LocateInventory => _locateInventoryObservable ??= _inventoryCache.AsObservableCache();
    public IObservableCache<LocateWatchListItem, LocateWatchListItemId> LocateWatchList => _locateWatchListObservable ??= _watchListCache.AsObservableCache();
    public IObservableCache<LocateHistoryItem, LocateHistoryItemId> LocateHistoryList => _locateHistoryListObservable ??= _historyCache.AsObservableCache();
    public IObservableCache<LocatePendingItem, LocatePendingItemId> PendingLocates => _pendingLocatesObservable ??= _pendingCache.AsObservableCache();
    public IObservableCache<LocateInstrument, LocateInstrument> EasyToBorrow => _easyToBorrowObservable ??= _etbCache.AsObservableCache();

    public IObservable<(FixOrderStatus locateStatus, string symbol, long shares, long locateShares, long shortListId, string message, bool isSelfLocate)> Notifications => _notifications;

    private void OnSelectedAccountChanged(IPortfolioAccount? account)
    {
        // All caches are emptied first so rows from the previous account never mix with the new
        // one. Clearing emits removals, not adds, so no max-locatable lookups start here.
        _watchListCache.Clear();
        _historyCache.Clear();
        _inventoryCache.Clear();
        _pendingCache.Clear();
        _etbCache.Clear();

        if (account is not null)
        {
            // The send result is ignored; the list itself arrives later through the locate and
            // inventory streams.
            RequestLocateList().FireAndForget();
        }
    }

    public LocateWatchListItemId AddToWatchList(string symbol, int quantity)
    {
        // Available starts as the inventory sum for the symbol. The quantity the user chose is
        // stored as the Locate value in Select mode. If the key already exists, this replaces the
        // old entry.
        var watchListItem = new LocateWatchListItem(
            new LocateWatchListItemId(symbol),
            default,
            default,
            GetAvailableForSymbol(symbol),
            default,
            new LocateStatusInfo(LocateViewType.Select) { Value = quantity });

        _watchListCache.AddOrUpdate(watchListItem);
        // Only the send is started here; the quote reply comes back through OnReceivedShortQuote,
        // which keeps this quantity.
        _ = _locateDispatcher.SendShortQuoteRequest(watchListItem.Symbol, false);

        return watchListItem.Id;
    }

    public void RemoveFromWatchList(string symbol)
    {
        var locateWatchListItemId = new LocateWatchListItemId(symbol);
        _watchListCache.Remove(locateWatchListItemId);
    }

    public bool IsEasyToBorrow(string symbol)
    {
        // Requires a current account. When that account needs no locates, every symbol counts as
        // easy to borrow; otherwise only symbols in the easy-to-borrow cache do.
        return _portfolioAccountProvider.CurrentAccount!.AreLocatesRequired()
            ? _etbCache.Lookup(new LocateInstrument(symbol)).HasValue
            : true;
    }

    /// <summary>
    /// A short quote rebuilds the watch-list item. The user's chosen quantity in Locate.Value and
    /// the maximum locatable shares already fetched are carried over so a quote does not reset them.
    /// </summary>
    private void OnReceivedShortQuote(ClientShortQuoteResponse shortQuote)
    {
        // Available is recomputed from the inventory cache because the quote does not carry it.
        var watchItem = shortQuote.ToLocateWatchListItem() with { Available = GetAvailableForSymbol(shortQuote.Symbol) };

        var existing = _watchListCache.Lookup(new LocateWatchListItemId(shortQuote.Symbol));

        if (existing.HasValue)
        {
            // Locate.Value is set on the new item's own Locate object, so the user's quantity
            // survives the replacement.
            watchItem.Locate.Value = existing.Value.Locate.Value;
            watchItem = watchItem with { MaxLocatable = existing.Value.MaxLocatable };
        }

        _watchListCache.AddOrUpdate(watchItem);
    }

    private void OnReceivedLocateInventory(LocatesAvailabilityDTO availabilityDto)
    {
        // Inventory for any other account is ignored.
        if (!availabilityDto.IsForCurrentAccount(_portfolioAccountProvider))
        {
            return;
        }

        if (availabilityDto.IsComplete())
        {
            // A completed entry removes only its (symbol, type) row, so other locate types for the
            // same symbol stay in the cache.
            _inventoryCache.Remove(new LocateInventoryItemId(new LocateInstrument(availabilityDto.Symbol), availabilityDto.Type));
            return;
        }

        _inventoryCache.AddOrUpdate(availabilityDto.ToLocateInventoryItem());

        // The watch-list entry takes the message's TotalSymbolAvailable figure rather than a sum
        // over the cache.
        var watchItem = _watchListCache.Lookup(new LocateWatchListItemId(availabilityDto.Symbol));
        watchItem.IfHasValue(w => _watchListCache.AddOrUpdate(w with { Available = availabilityDto.TotalSymbolAvailable }));
    }

    /// <summary>
    /// LocateRated messages, and the SELECT_ALL entries of the account service's easy-to-borrow
    /// list, mark the symbol as easy to borrow, and this happens before the account filter is
    /// applied. All other messages are dropped unless they belong to the current account.
    /// </summary>
    private void OnReceivedLocate(ShortLocateProxy slp)
    {
        if (slp.LocateStatus is FixOrderStatus.LocateRated or FixOrderStatus.SELECT_ALL)
        {
            // Adding an instrument that is already present is an update, so OnEtbChanged reacts
            // only the first time a symbol is marked.
            _etbCache.AddOrUpdate(new LocateInstrument(slp.Symbol));
            return;
        }

        if (!slp.IsForCurrentAccount(_portfolioAccountProvider))
        {
            return;
        }

        var watchItem = slp.ToLocateWatchlistItem();
        // A zero LocatePrice keeps the existing price and update time. For example, a stored 0.05
        // stays 0.05 when a message with price 0 arrives, but with no existing entry 0 is written.
        // MaxLocatable is carried over, or left null for a new symbol, which starts a lookup.
        var existing = _watchListCache.Lookup(new LocateWatchListItemId(slp.Symbol));

        // watchItem from proxy does not have all fields populated
        _watchListCache.AddOrUpdate(watchItem with
        {
            Available = GetAvailableForSymbol(slp.Symbol),
            LastPrice = existing.HasValue && slp.LocatePrice == 0 ? existing.Value.LastPrice : (decimal)slp.LocatePrice,
            LastUpdate = existing.HasValue && slp.LocatePrice == 0 ? existing.Value.LastUpdate : slp.UpdatedDateDT,
            MaxLocatable = existing.ValueOrDefault()?.MaxLocatable
        });

        // The watch list is updated first, then pending state and notifications, then history.
        ProcessLocate(slp);
        ProcessHistory(slp);
    }

    private void ProcessLocate(ShortLocateProxy sl)
    {
        if (sl.IsNotificationRequired())
        {
            // The pending lookup runs before this message adds or removes its pending item, so it
            // reflects the earlier state.
            _notifications.OnNext((sl.LocateStatus, sl.Symbol, sl.Shares, sl.LocateShares, sl.ShortListID, sl.Text, _pendingCache.Lookup(new LocatePendingItemId(sl.ShortListID)).HasValue));
        }

        // If a message both adds and removes, the removal runs last and the pending item ends up
        // absent.
        if (sl.AddsOrUpdatesPending)
        {
            _pendingCache.AddOrUpdate(sl.ToLocatePendingItem());
        }

        if (sl.RemovesPendingData)
        {
            _pendingCache.Remove(new LocatePendingItemId(sl.ShortListID));
        }
    }

    private void ProcessHistory(ShortLocateProxy o)
    {
        // History is keyed by the item's id, so repeated messages with the same id overwrite one
        // row.
        _historyCache.AddOrUpdate(o.ToLocateHistoryItem());
    }


    /// <summary>
    /// Sums Available across every inventory row (one per locate type) for the symbol. For example,
    /// rows of 300 and 200 give 500. Null means the symbol has no inventory rows, which differs
    /// from a total of 0.
    /// </summary>
    public int? GetAvailableForSymbol(string symbol) => _inventoryCache.Items.Any(i => i.Symbol == symbol)
        ? _inventoryCache.Items.Where(i => i.Symbol == symbol).Sum(i => i.Available.Quantity)
        : null;

    public async Task<bool> RequestLocateList()
    {
        // The list request carries only the current account's id, with an empty symbol, zero
        // amounts and default action and status.
        var locateRequest = new ShortLocateProxy(
            DateTime.UtcNow,
            DateTime.UtcNow,
            string.Empty,
            0u,
            string.Empty,
            0L,
            0L,
            _portfolioAccountProvider.CurrentAccount!.InternalAccountId,
            0,
            default(LocateErrorType),
            default(ShortLocateActionTypeEnum),
            default(FixOrderStatus),
            0d,
            0,
            0,
            0,
            string.Empty,
            false);
        // The result is the dispatcher's send outcome, not the locate result, which arrives later
        // on the locate stream.
        return await _locateDispatcher.SendShortLocateRequest(locateRequest);
    }

    public async Task<bool> AttemptLocate(string symbol, int quantity)
    {
        // A new locate needs only symbol, quantity and the Locate action; ids stay zero until the
        // server assigns them.
        var locateRequest = new ShortLocateProxy(
            DateTime.UtcNow,
            DateTime.UtcNow,
            symbol,
            0u,
            string.Empty,
            0L,
            0L,
            _portfolioAccountProvider.CurrentAccount!.InternalAccountId,
            quantity,
            default(LocateErrorType),
            ShortLocateActionTypeEnum.Locate,
            default(FixOrderStatus),
            0d,
            0,
            0,
            0,
            string.Empty,
            false);
        return await _locateDispatcher.SendShortLocateRequest(locateRequest);
    }

    public async Task<bool> AttemptAccept(long shortListId)
    {
        // An accept is only possible for a known pending item. Without one, false is returned and
        // nothing is sent.
        var existing = _pendingCache.Lookup(new LocatePendingItemId(shortListId));
        if (!existing.HasValue)
        {
            return false;
        }

        // Ids, branch, firm, shares, status, price and type are echoed from the pending item so
        // the server can match the request.
        var locateRequest = new ShortLocateProxy(
            DateTime.UtcNow,
            DateTime.UtcNow,
            existing.Value.Symbol,
            existing.Value.RequestId,
            existing.Value.QuoteReqId,
            shortListId,
            existing.Value.BranchId,
            _portfolioAccountProvider.CurrentAccount!.InternalAccountId,
            existing.Value.Shares,
            default(LocateErrorType),
            ShortLocateActionTypeEnum.Accept,
            existing.Value.Status,
            (double)existing.Value.LocatePrice.GetValueOrDefault(),
            0,
            existing.Value.FirmId,
            (int)existing.Value.Type,
            string.Empty,
            false);

        return await _locateDispatcher.SendShortLocateRequest(locateRequest);
    }

    public async Task<bool> AttemptCancel(long shortListId)
    {
        // Same as AttemptAccept except for the Cancel action; an unknown short-list id returns
        // false without sending.
        var existing = _pendingCache.Lookup(new LocatePendingItemId(shortListId));
        if (!existing.HasValue)
        {
            return false;
        }

        var locateRequest = new ShortLocateProxy(
            DateTime.UtcNow,
            DateTime.UtcNow,
            existing.Value.Symbol,
            existing.Value.RequestId,
            existing.Value.QuoteReqId,
            shortListId,
            existing.Value.BranchId,
            _portfolioAccountProvider.CurrentAccount!.InternalAccountId,
            existing.Value.Shares,
            default(LocateErrorType),
            ShortLocateActionTypeEnum.Cancel,
            existing.Value.Status,
            (double)existing.Value.LocatePrice.GetValueOrDefault(),
            0,
            existing.Value.FirmId,
            (int)existing.Value.Type,
            string.Empty,
            false);

        return await _locateDispatcher.SendShortLocateRequest(locateRequest);
    }

    public async Task<bool> AttemptCredit(string symbol, LocateType type, int quantity)
    {
        // Crediting requires an inventory row for this exact symbol and locate type. Otherwise
        // false is returned and nothing is sent.
        var existing = _inventoryCache.Lookup(new LocateInventoryItemId(new LocateInstrument(symbol), type));
        if (!existing.HasValue)
        {
            return false;
        }

        // Sent as an OpenPositionClose action with LocateDIY status, carrying the inventory row's
        // type.
        var locateRequest = new ShortLocateProxy(
            DateTime.UtcNow,
            DateTime.UtcNow,
            symbol,
            0u,
            string.Empty,
            0L,
            0L,
            _portfolioAccountProvider.CurrentAccount!.InternalAccountId,
            quantity,
            default(LocateErrorType),
            ShortLocateActionTypeEnum.OpenPositionClose,
            FixOrderStatus.LocateDIY,
            0,
            default,
            default,
            (int)existing.Value.Type,
            string.Empty,
            false);

        return await _locateDispatcher.SendShortLocateRequest(locateRequest);
    }

    /// <summary>
    /// Only additions matter. A symbol newly marked easy to borrow has its watch-list max-locatable
    /// value cleared, since RefreshMaxLocatableShares returns nothing for such symbols.
    /// </summary>
    private void OnEtbChanged(IChangeSet<LocateInstrument, LocateInstrument> set)
    {
        try
        {
            foreach (var change in set)
            {
                if (change.Reason == ChangeReason.Add)
                {
                    var item = _watchListCache.Lookup(new LocateWatchListItemId(change.Key.Instrument));
                    item.IfHasValue(
                        w =>
                        {
                            // Skipping items already at null avoids a redundant cache update.
                            if (w.MaxLocatable == null)
                            {
                                return;
                            }

                            // This is an update, not an add, so OnWatchListChanged does not start
                            // a new lookup.
                            _watchListCache.AddOrUpdate(w with { MaxLocatable = null });
                        });
                }
            }
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
        }
    }

    private void OnWatchListChanged(IChangeSet<LocateWatchListItem, LocateWatchListItemId> set)
    {
        try
        {
            foreach (var change in set)
            {
                // Only newly added entries without a value start a lookup; updates from quotes or
                // locate messages never do, so callers refresh those explicitly.
                if (change.Current.MaxLocatable == null && change.Reason == ChangeReason.Add)
                {
                    RefreshMaxLocatableShares(change.Key.Symbol).FireAndForget();
                }
            }
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
        }
    }

    /// <summary>
    /// Returns (null, false) when the symbol is easy to borrow or already being looked up, (value,
    /// value == null) after a lookup, and (null, true) when the lookup throws. For example, a
    /// dispatcher result of 400 gives (400, false).
    /// </summary>
    public async Task<(int? maxLocatableShares, bool error)> RefreshMaxLocatableShares(string symbol)
    {
        if (IsEasyToBorrow(symbol))
        {
            return (null, false);
        }

        // Add returns false when the symbol is already present, which turns a second concurrent
        // call into a no-op.
        lock (_symbolsWithPendingMaxLocatableShares)
        {
            if (!_symbolsWithPendingMaxLocatableShares.Add(symbol))
            {
                return (null, false);
            }
        }

        try
        {
            var watchItemExists = _watchListCache.Lookup(new LocateWatchListItemId(symbol));
            // The old value is cleared while the lookup runs so the watch list does not show a
            // stale maximum.
            watchItemExists.IfHasValue(w => _watchListCache.AddOrUpdate(w with { MaxLocatable = null }));

            var maxLocatableShares = await _locateDispatcher.GetMaxLocatableShares(symbol);

            // The entry is looked up again after the await because it may have been removed or
            // replaced meanwhile. Using the fresh record keeps fields updated during the wait.
            watchItemExists = _watchListCache.Lookup(new LocateWatchListItemId(symbol));
            watchItemExists.IfHasValue(w => _watchListCache.AddOrUpdate(w with { MaxLocatable = maxLocatableShares }));

            return (maxLocatableShares, maxLocatableShares == null);
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
            return (null, true);
        }
        finally
        {
            // Released in finally so a failed lookup does not block later refreshes for the
            // symbol.
            lock (_symbolsWithPendingMaxLocatableShares)
            {
                _ = _symbolsWithPendingMaxLocatableShares.Remove(symbol);
            }
        }
    }

    public void SetSharesToMaxLocatable(string symbol)
    {
        var watchItem = _watchListCache.Lookup(new LocateWatchListItemId(symbol));
        watchItem.IfHasValue(
            w =>
            {
                // Nothing changes when no maximum is known or it is under 100. For example, 250
                // sets the quantity to 250, while 80 leaves it unchanged.
                if (w.MaxLocatable == null || w.MaxLocatable < 100)
                {
                    return;
                }

                // A fresh Select-mode Locate replaces the old object rather than mutating it.
                _watchListCache.AddOrUpdate(w with { Locate = new LocateStatusInfo(LocateViewType.Select) { Value = w.MaxLocatable.Value } });
            });
    }

    #region IDisposable

    protected virtual void Dispose(bool disposing)
    {
        // The flag makes repeated Dispose calls no-ops; only the managed path releases the caches
        // and subscriptions.
        if (!_disposedValue)
        {
            if (disposing)
            {
                _disposables.Dispose();
            }
            _disposedValue = true;
        }
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    #endregion
}
