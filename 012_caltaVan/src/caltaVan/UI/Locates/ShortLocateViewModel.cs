/*
 * Turns the locate data provider's pending locates, inventory, watch list and history into
 * bindable collections for the short-locate screen. It also shows snack-bar messages for locate
 * notifications and loads a hot-shorts list for the current account's firm. Each provider list
 * change rebuilds a full view-model collection and pushes it into a BehaviorSubject. The subject's
 * consumer, seeded with a snapshot of the current items, then swaps the bound property on the view
 * scheduler. Changing the symbol adds it to the watch list and marks it for scrolling once it
 * arrives. Dispose releases the pending items' resources, then every subscription and subject.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Threading;
using BaseUtils;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DevExpress.Mvvm.Native;
using DynamicData;
using RalvoLio.FixAPI.Enums;
using Microsoft.Extensions.DependencyInjection;
using MktDataProtocol;
using caltaVan.Core;
using caltaVan.Core.Columns;
using caltaVan.Core.Settings;
using caltaVan.Core.Utils;
using caltaVan.UI.SnackBar;
using RalvoLio.DataClient.Locator;
using RalvoLio.DataClient.Notifications;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.HotStuff;
using RalvoLio.Models.Locates.Enums;

namespace caltaVan.UI.Locates;

public partial class ShortLocateViewModel : SymbolViewModel, IDisposable
{
    /// <summary>
    /// Child key under the component settings that holds the saved layout of the history grid
    /// columns.
    /// </summary>
    private const string HistoryColumnsSettingsKey = "HistoryColumns";

    private readonly ILocateDataProvider _locateProvider;
    private readonly IPortfolioAccountProvider _portfolioAccountProvider;
    private readonly INotificationService _notificationService;
    private readonly ISecurityTokenProvider _securityTokenProvider;
    private readonly BranchesInfoManager _branchesInfoManager;
    private readonly Dispatcher _dispatcher;
    private readonly ViewDispatcherRxScheduler _scheduler;
    private readonly CompositeDisposable _disposables;
    /// <summary>
    /// Incremented by each hot-shorts load so a response that returns after a newer load has
    /// started can be recognised and dropped.
    /// </summary>
    private int _hotShortsLoadGeneration;
    /// <summary>
    /// Each subject carries a freshly rebuilt collection per provider change, not incremental
    /// edits; consumers replace their bound property with it wholesale.
    /// </summary>
    private readonly BehaviorSubject<ObservableCollection<PendingLocateViewModel>> _pendingSubject = new(new ObservableCollection<PendingLocateViewModel>());
    private readonly BehaviorSubject<ObservableCollection<LocateInventoryItemViewModel>> _inventorySubject = new(new ObservableCollection<LocateInventoryItemViewModel>());
    private readonly BehaviorSubject<ObservableCollection<LocateWatchListViewModel>> _watchItemsSubject = new(new ObservableCollection<LocateWatchListViewModel>());
    private readonly BehaviorSubject<ObservableCollection<LocateHistoryViewModel>> _historySubject = new(new ObservableCollection<LocateHistoryViewModel>());
    /// <summary>
    /// Declares the four history columns whose saved settings are applied in the constructor;
    /// FindHistoryColumn looks them up by these same binding names.
    /// </summary>
    private readonly ColumnDefinitionProvider<LocateHistoryViewModel> _historyColumns = new("Shares", "Filled", "Price", "Total");
    private IObservable<ObservableCollection<PendingLocateViewModel>> PendingObservable => _pendingSubject;
    private IObservable<ObservableCollection<LocateInventoryItemViewModel>> InventoryObservable => _inventorySubject;
    private IObservable<ObservableCollection<LocateWatchListViewModel>> WatchListObservable => _watchItemsSubject;
    private IObservable<ObservableCollection<LocateHistoryViewModel>> HistoryObservable => _historySubject;
    public ShortLocateViewModel(IServiceProvider services)
    {
        _dispatcher = services.GetRequiredService<Dispatcher>();
        // Every ObserveOn in the constructor uses this scheduler, so the handlers that replace
        // bound properties run through it at Render priority.
        _scheduler = new ViewDispatcherRxScheduler(_dispatcher, DispatcherPriority.Render);
        _locateProvider = services.GetRequiredService<ILocateDataProvider>();
        _portfolioAccountProvider = services.GetRequiredService<IPortfolioAccountProvider>();
        _notificationService = services.GetRequiredService<INotificationService>();
        _securityTokenProvider = services.GetRequiredService<ISecurityTokenProvider>();
        _branchesInfoManager = services.GetRequiredService<BranchesInfoManager>();
        PendingData = new();

        // Holds the subjects and every subscription, so one Dispose call in Dispose tears down all
        // data flow at once.
        _disposables = new()
        {
            _pendingSubject,
            _inventorySubject,
            _watchItemsSubject,
            _historySubject,
            _locateProvider?.LocateWatchList.Connect().ObserveOn(_scheduler).Subscribe(_ => WatchListChanged()),
            _locateProvider?.PendingLocates.Connect().ObserveOn(_scheduler).Subscribe(_ => PendingLocatesChanged()),
            _locateProvider?.LocateInventory.Connect().ObserveOn(_scheduler).Subscribe(_ => InventoryChanged()),
            _locateProvider?.LocateHistoryList.Connect().ObserveOn(_scheduler).Subscribe(_ => HistoryChanged()),
            GetAndObservePendingLocates().ObserveOn(_scheduler).Subscribe(OnPendingLocateChanged),
            GetAndObserveInventory().ObserveOn(_scheduler).Subscribe(OnLocateInventoryChanged),
            GetAndObserveWatchlist().ObserveOn(_scheduler).Subscribe(WatchListChanged),
            GetAndObserveHistory().ObserveOn(_scheduler).Subscribe(HistoryChanged),
            _portfolioAccountProvider.ObserveCurrentAccount().ObserveOn(_scheduler).Subscribe(OnAccountChanged),
            _securityTokenProvider.SecurityTokenObservable.ObserveOn(_scheduler).Subscribe(token =>
            {
                // A null token means there is no session, so hot shorts are cleared instead of
                // requested.
                if (token == null)
                {
                    HotShorts = new ObservableCollection<HotShortViewModel>();
                    return;
                }

                // Fire-and-forget: LoadHotShortsAsync catches and logs its own exceptions, and its
                // generation check discards results overtaken by a later account or token change.
                _ = LoadHotShortsAsync();
            }),
            _notificationService?.NotificationsObservable
                .Where(x => x.EventType == EventTypeEnum.LOCATE)
                .ObserveOn(_scheduler)
                .Subscribe(OnNotification),
            _historyColumns.ApplyColumnSettings(services.GetRequiredService<IComponentSettings>().Child(HistoryColumnsSettingsKey))
        };
    }

    public Column HistorySharesColumn => FindHistoryColumn("Shares");

    public Column HistoryFilledColumn => FindHistoryColumn("Filled");

    public Column HistoryPriceColumn => FindHistoryColumn("Price");

    public Column HistoryTotalColumn => FindHistoryColumn("Total");

    /// <summary>
    /// First throws InvalidOperationException if no column has the given binding.
    /// </summary>
    private Column FindHistoryColumn(string binding) => _historyColumns.Columns.First(column => column.Binding == binding);

    /// <summary>
    /// A symbol change adds that symbol to the watch list using the current LocateQuantity.
    /// </summary>
    public override void OnSymbolChanged(string value) => AddSymbolToWatchList();

    [ObservableProperty]
    private SnackPayload _payload;

    [ObservableProperty]
    private int _locateQuantity = 100;

    [ObservableProperty]
    private ObservableCollection<PendingLocateViewModel> _pendingData;

    [ObservableProperty]
    private ObservableCollection<PendingLocateViewModel> _newPendingLocates = new();

    [ObservableProperty]
    private ObservableCollection<LocateInventoryItemViewModel> _inventory;

    [ObservableProperty]
    private ObservableCollection<LocateWatchListViewModel> _watchList;

    [ObservableProperty]
    private ObservableCollection<LocateHistoryViewModel> _history = new();

    [ObservableProperty]
    private ObservableCollection<HotShortViewModel> _hotShorts = new();

    [ObservableProperty]
    private bool _isEditMode;

    [ObservableProperty]
    private int _selectedLocateTabIndex;

    [ObservableProperty]
    private string _watchListScrollTargetSymbol;

    private HashSet<string> _knownWatchListSymbols = new(StringComparer.OrdinalIgnoreCase);
    private bool _watchListInitialized;
    private string _pendingWatchListScrollSymbol;
    private const int WatchlistTabIndex = 0;

    [RelayCommand]
    private void ToggleEditMode() => IsEditMode = !IsEditMode;

    [RelayCommand]
    private void SetMinLocateValue() => LocateQuantity = 100;

    private void OnNotification(INotificationEvent notificationEvent)
    {
        // Only locate events produce a message; other notification types that pass the LOCATE
        // filter are ignored.
        if (notificationEvent is not ILocateEvent locateEvent)
            return;

        // Only REJECTED is flagged as an error. Statuses other than FILLED, PARTIALLY_FILLED and
        // REJECTED still set a payload, but with an empty message. A non-positive share count on a
        // fill is reported as a sale of located shares.
        var isError = locateEvent.OrderStatus == FixOrderStatus.REJECTED;
        var msg = locateEvent.OrderStatus switch
        {
            FixOrderStatus.FILLED => locateEvent.Shares > 0 ? $"Filled {locateEvent.Shares} shares" : $"Sold {locateEvent.Shares} located shares",
            FixOrderStatus.PARTIALLY_FILLED => locateEvent.Shares > 0 ? $"Partial Filled {locateEvent.Shares} shares" : $"Sold {locateEvent.Shares} located shares",
            FixOrderStatus.REJECTED => $"Rejected {locateEvent.Symbol} {locateEvent.LocateShares} shares [{locateEvent.NotificationText}]",
            _ => string.Empty,
        };

        Payload = new(msg, isError, true);
    }

    private void InventoryChanged() => _inventorySubject.OnNext(_locateProvider?.LocateInventory.Items.Select(x => new LocateInventoryItemViewModel(x)).ToObservableCollection());
    /// <summary>
    /// Keeps only NEW, STOPPED and PENDING_NEW items; the same filter seeds the initial snapshot in
    /// GetAndObservePendingLocates.
    /// </summary>
    private void PendingLocatesChanged() => _pendingSubject.OnNext(_locateProvider.PendingLocates.Items.Where(IsNewLocateType).Select(x => new PendingLocateViewModel(x)).ToObservableCollection());
    private void WatchListChanged() => _watchItemsSubject.OnNext(_locateProvider?.LocateWatchList.Items.Select(x => new LocateWatchListViewModel(x)).ToObservableCollection());
    /// <summary>
    /// History is ordered newest first by Time, both here and in the initial snapshot.
    /// </summary>
    private void HistoryChanged() => _historySubject.OnNext(_locateProvider?.LocateHistoryList.Items.Select(x => new LocateHistoryViewModel(x)).OrderByDescending(x => x.Time).ToObservableCollection());
    private void OnAccountChanged(IPortfolioAccount account) => _ = LoadHotShortsAsync();
    private void OnPendingLocateChanged(ObservableCollection<PendingLocateViewModel> collection)
    {
        // The previous items are disposed before being replaced, so timers started on them below
        // do not keep running after a rebuild.
        DisposePendingItems(PendingData);
        DisposePendingItems(NewPendingLocates);
        // Given the IsNewLocateType filter, this split sends STOPPED and PENDING_NEW items,
        // ordered by Rank, to PendingData and NEW items to NewPendingLocates.
        PendingData = collection
            .Where(x => x.Item.Status != FixOrderStatus.NEW)
            .OrderBy(x => x.Rank)
            .ToObservableCollection();

        NewPendingLocates = collection.Where(x => x.Item.Status == FixOrderStatus.NEW).ToObservableCollection();

        foreach (var item in PendingData)
        {
            // Only items whose action asks for confirmation get a timer; they are disposed on the
            // next rebuild or in Dispose.
            if (item.Item.Action.ViewType == LocateViewType.CONFIRM)
            {
                item.StartTimer();
            }
        }
    }

    private static void DisposePendingItems(ObservableCollection<PendingLocateViewModel> items)
    {
        if (items == null)
            return;

        foreach (var item in items)
            item.Dispose();
    }

    private void WatchListChanged(ObservableCollection<LocateWatchListViewModel> collection)
    {
        // Captured before the swap so an add can be recognised by the item count growing.
        var previousCount = WatchList?.Count ?? 0;
        WatchList = collection.ToObservableCollection();
        var currentSymbols = WatchList.Select(x => x.Symbol).Where(s => !string.IsNullOrEmpty(s)).ToHashSet(StringComparer.OrdinalIgnoreCase);
        var added = currentSymbols.Where(symbol => !_knownWatchListSymbols.Contains(symbol)).ToList();

        string scrollSymbol = null;
        // Counts must grow from a non-empty list; the first population (previous count 0) never
        // counts as an add. For example, 3 items going to 4 after the user enters a new symbol
        // does.
        var isAddOperation = previousCount > 0 && WatchList.Count > previousCount;

        // Scrolls only to the symbol the user just requested, and only if it is new relative to
        // the last known set. Symbols already present or added elsewhere are not scrolled to.
        if (_watchListInitialized && isAddOperation && !string.IsNullOrEmpty(_pendingWatchListScrollSymbol))
        {
            scrollSymbol = added.FirstOrDefault(symbol => string.Equals(symbol, _pendingWatchListScrollSymbol, StringComparison.OrdinalIgnoreCase));
        }

        if (!string.IsNullOrEmpty(scrollSymbol))
        {
            _pendingWatchListScrollSymbol = null;
            SelectedLocateTabIndex = WatchlistTabIndex;
            // Reset to null first, then set at ContextIdle. Binding therefore sees a change even
            // when the target equals the previous one, and the view can render the new row before
            // scrolling.
            WatchListScrollTargetSymbol = null;

            _dispatcher.BeginInvoke(new Action(() =>
            {
                WatchListScrollTargetSymbol = scrollSymbol;
            }), DispatcherPriority.ContextIdle);
        }
        else if (!string.IsNullOrEmpty(_pendingWatchListScrollSymbol) && currentSymbols.Contains(_pendingWatchListScrollSymbol))
        {
            _pendingWatchListScrollSymbol = null;
        }

        // The known set is replaced on every update, so the next comparison is against the list as
        // it stands now. This includes the first call, which only initialises state.
        _knownWatchListSymbols = currentSymbols;
        _watchListInitialized = true;
    }
    private void HistoryChanged(ObservableCollection<LocateHistoryViewModel> collection) => History = collection;
    private void OnLocateInventoryChanged(ObservableCollection<LocateInventoryItemViewModel> collection) => Inventory = collection;
    private void AddSymbolToWatchList()
    {
        if (Symbol.IsNullOrEmpty())
            return;

        var symbol = Symbol.Trim();
        // Whitespace-only symbols trim to empty, and a quantity of zero or less is rejected before
        // anything is sent to the provider.
        if (string.IsNullOrEmpty(symbol) || LocateQuantity <= 0)
            return;

        // Remembered before the call so WatchListChanged can match it when the provider reports
        // the new row.
        _pendingWatchListScrollSymbol = symbol;
        _locateProvider.AddToWatchList(symbol, LocateQuantity);
    }

    private async Task LoadHotShortsAsync()
    {
        // Captures this call's generation; if another load starts during the await, the comparison
        // below fails and this result is discarded.
        var generation = ++_hotShortsLoadGeneration;
        try
        {
            var jwt = _securityTokenProvider.Jwt;
            if (string.IsNullOrEmpty(jwt))
            {
                HotShorts = new ObservableCollection<HotShortViewModel>();
                return;
            }

            var firmName = GetCurrentFirmName();
            // The firm name may be null when there is no account or its branch is not in the
            // branch map; it is passed on as is.
            var response = await HotStuffRestHelper.GetHotShorts(jwt, firmName);
            if (generation != _hotShortsLoadGeneration)
                return;

            if (!response.IsSuccessful || response.Result == null)
            {
                // The failure is logged and the list cleared, so stale hot shorts from a previous
                // account are not left visible.
                Logging.Log(nameof(ShortLocateViewModel), nameof(LoadHotShortsAsync), $"Failed to load hot shorts: {response.ErrorMessage ?? response.StatusDescription}", true);
                HotShorts = new ObservableCollection<HotShortViewModel>();
                return;
            }

            // Null entries in the response are skipped rather than wrapped.
            HotShorts = response.Result
                .Where(x => x != null)
                .Select(x => new HotShortViewModel(x))
                .ToObservableCollection();
        }
        catch (Exception ex)
        {
            // Exceptions are only logged; HotShorts keeps whatever value it had before the call.
            Logging.LogException(ex);
        }
    }

    private string GetCurrentFirmName()
    {
        var account = _portfolioAccountProvider.CurrentAccount;
        if (account == null)
            return null;

        // Branch lookup is by the account's BranchId; a missing entry yields null rather than
        // throwing.
        return _branchesInfoManager.BranchInfoByBranchId.TryGetValue(account.BranchId, out var branch)
            ? branch.FirmName
            : null;
    }

    /// <summary>
    /// The current provider items are emitted first, before any rebuild pushed through the subject,
    /// so the view has data without waiting for a change.
    /// </summary>
    private IObservable<ObservableCollection<LocateWatchListViewModel>> GetAndObserveWatchlist() =>
        WatchListObservable.StartWith([_locateProvider?.LocateWatchList.Items.Select(x => new LocateWatchListViewModel(x)).ToObservableCollection()]);

    private IObservable<ObservableCollection<LocateHistoryViewModel>> GetAndObserveHistory() =>
        HistoryObservable.StartWith([_locateProvider?.LocateHistoryList.Items.Select(x => new LocateHistoryViewModel(x)).OrderByDescending(x => x.Time).ToObservableCollection()]);

    private IObservable<ObservableCollection<LocateInventoryItemViewModel>> GetAndObserveInventory() =>
        InventoryObservable.StartWith([_locateProvider?.LocateInventory.Items.Select(x => new LocateInventoryItemViewModel(x)).ToObservableCollection()]);

    private IObservable<ObservableCollection<PendingLocateViewModel>> GetAndObservePendingLocates() =>
        PendingObservable.StartWith([_locateProvider?.PendingLocates.Items.Where(IsNewLocateType).Select(x => new PendingLocateViewModel(x)).ToObservableCollection()]);

    /// <summary>
    /// Decides which provider items enter the pending pipeline; items with any other status are
    /// excluded.
    /// </summary>
    private static bool IsNewLocateType(LocatePendingItem item) => item.Status is FixOrderStatus.NEW or FixOrderStatus.STOPPED or FixOrderStatus.PENDING_NEW;

    public void Dispose()
    {
        // Pending items are disposed and replaced with empty collections before subscriptions are
        // torn down, so no timers are left referenced by the bound properties.
        DisposePendingItems(PendingData);
        DisposePendingItems(NewPendingLocates);

        PendingData = new ();
        NewPendingLocates = new ();

        _disposables.Dispose();
    }
}
