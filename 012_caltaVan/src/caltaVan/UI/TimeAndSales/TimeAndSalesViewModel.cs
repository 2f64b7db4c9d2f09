// TimeAndSalesViewModel.cs
using System;
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using BaseUtils;
using BaseUtils.Markets;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DynamicData;
using DynamicData.Binding;
using caltaVan.Binding;
using caltaVan.Core.Columns;
using caltaVan.UI.Ticket;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Interfaces;
using ICommand = System.Windows.Input.ICommand;
using IDisposable = System.IDisposable;

namespace caltaVan.UI.TimeAndSales
{
    /// <summary>
    /// Shows the current symbol's time and sales. Each symbol from the stream resubscribes its
    /// level 1 feed, whose rows are buffered, filtered, wrapped, moved to the UI scheduler and
    /// inserted newest-first into a bounded circular list. The list's change notifications are
    /// suppressed while a batch is applied, then raised by a timer at most once per notify
    /// interval.
    /// </summary>
    public class TimeAndSalesViewModel : ObservableObject, IDisposable
    {
        /// <summary>
        /// Read once per process from configuration; it caps how many rows the circular list keeps,
        /// 500 by default.
        /// </summary>
        private static readonly int MaxVisibleRows = ConfigUtils.GetConfigInteger("TSAL.MaxVisibleRows", 500);

        /// <summary>
        /// The static column array declared below is already set here, because static
        /// initialization finishes before any instance initializer runs.
        /// </summary>
        public ColumnDefinitionProvider<TimeAndSalesItemViewModel> ColumnDefinitionProvider { get; } =
            new(DefaultDisplayedColumns);

        private static readonly string[] DefaultDisplayedColumns = new[] { "Price", "Size", "Time", "Exchange", "Type" };
        private static readonly TimeSpan BufferInterval = TimeSpan.FromMilliseconds(ConfigUtils.GetConfigInteger("TSAL.BufferInterval", 100));
        /// <summary>
        /// Also spaces the coalesced flushes that ScheduleCoalescedFlush sets up.
        /// </summary>
        private static readonly TimeSpan UiNotifyInterval = TimeSpan.FromMilliseconds(ConfigUtils.GetConfigInteger("TSAL.UiNotifyIntervalMs", 250));
        private static readonly int IncrementalNotifyMaxAdds = ConfigUtils.GetConfigInteger(
            "TSAL.IncrementalNotifyMaxAdds",
            32);

        private static readonly Func<ITimeSaleData, bool> ShowOnlyTradesFilter = ts => ts.DataType == TimeAndSaleDataType.Trade;
        private static readonly Func<ITimeSaleData, bool> ShowAllFilter = _ => true;
        /// <summary>
        /// Delay used for both filter settings: a change applies only after 500 ms pass with no
        /// further change to that setting.
        /// </summary>
        private static readonly TimeSpan DefaultThrottleTime = TimeSpan.FromMilliseconds(500);
        private readonly IMarketDataProvider _marketDataProvider;
        /// <summary>
        /// Holds the current symbol's level 1 subscription and feed; assigning a new value disposes
        /// the previous one.
        /// </summary>
        private readonly SerialDisposable _subscription = new();
        private readonly CompositeDisposable _disposable;
        /// <summary>
        /// Holds the pending flush timer; Disposable.Empty, or null before the first schedule,
        /// means no flush is pending.
        /// </summary>
        private readonly SerialDisposable _coalescedFlush = new();

        public Subject<TimeAndSalesItemViewModel> LastSelectedSalesSubject = new();
        private readonly CircularBindingList<TimeAndSalesItemViewModel> _items;
        private readonly BehaviorSubject<Func<ITimeSaleData, bool>> _filterPredicate;
        private readonly IUIThreadScheduler _scheduler;
        private TimeAndSalesItemViewModel _selectedItem;
        private string _symbol;

        public TimeAndSalesViewModel(
            IMarketDataProvider marketDataProvider,
            IUIThreadScheduler scheduler,
            IObservable<string> symbolObservable,
            TicketSettingsViewModel ticketSettings = null)
        {
            _marketDataProvider = marketDataProvider ?? throw new ArgumentNullException(nameof(marketDataProvider));
            _scheduler = scheduler ?? throw new ArgumentNullException(nameof(scheduler));
            _items = new CircularBindingList<TimeAndSalesItemViewModel>(MaxVisibleRows);
            _items.ConfigureUiNotify(
                UiNotifyInterval,
                IncrementalNotifyMaxAdds);
            TicketSettingsVm = ticketSettings ?? new TicketSettingsViewModel
            {
                ShowTimeSalesHeader = true
            };
            ItemSelectionCommand = new RelayCommand<TimeAndSalesItemViewModel>(ItemSelection);
            // Seeded with the trades-only filter so the feed's Filter operator has a predicate as
            // soon as it subscribes.
            _filterPredicate = new BehaviorSubject<Func<ITimeSaleData, bool>>(ShowOnlyTradesFilter);

            var compositeDisposable = new CompositeDisposable();
            compositeDisposable.Add(symbolObservable.Subscribe(
                OnSymbolChanged));
            // WhenValueChanged also reports the current value at subscription. If no symbol has
            // arrived yet, OnDisplayTimeAndSalesChanged then returns without acting.
            compositeDisposable.Add(TicketSettingsVm.WhenValueChanged(x => x.DisplayTimeInSales).Subscribe(
                OnDisplayTimeAndSalesChanged));
            // Each throttled handler reads the other setting's current value, so a change to
            // either setting rebuilds the full predicate.
            compositeDisposable.Add(TicketSettingsVm.WhenValueChanged(x => x.MinSharesDisplayTimeAndSales)
                .Throttle(DefaultThrottleTime)
                .Subscribe(shares =>
                    ApplyFilters(shares, TicketSettingsVm.ShowBestBidAskTimeAndSales)));
            compositeDisposable.Add(TicketSettingsVm.WhenValueChanged(x => x.ShowBestBidAskTimeAndSales)
                .Throttle(DefaultThrottleTime)
                .Subscribe(value =>
                    ApplyFilters(TicketSettingsVm.MinSharesDisplayTimeAndSales, value)));
            compositeDisposable.Add(_coalescedFlush);
            compositeDisposable.Add(_subscription);
            _disposable = compositeDisposable;
        }

        public ColumnDefinitionViewModel ColumnDefinition => ColumnDefinitionProvider.ColumnDefinition;
        public BindingList<Column> Columns => ColumnDefinition.Columns;

        public ICommand ItemSelectionCommand { get; }
        public ILevel1DataEx L1DataEx { get; set; }
        public TicketSettingsViewModel TicketSettingsVm { get; }

        public TimeAndSalesItemViewModel SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        public CircularBindingList<TimeAndSalesItemViewModel> Items => _items;

        /// <summary>
        /// Picks the predicate from the two settings. For example, minShares 100 with
        /// showBestBidAsk false keeps only trades of at least 100 shares, while minShares 0 with
        /// showBestBidAsk true passes every record.
        /// </summary>
        private void ApplyFilters(int minShares, bool showBestBidAsk)
        {
            Func<ITimeSaleData, bool> filter;
            if (showBestBidAsk)
            {
                filter = minShares == 0
                    ? ShowAllFilter
                    : (d => d.Size >= minShares);
            }
            else
            {
                filter = minShares == 0
                    ? ShowOnlyTradesFilter
                    : (d => d.DataType == TimeAndSaleDataType.Trade && d.Size >= minShares);
            }

            // The Filter operator re-evaluates the rows it holds against the new predicate on each
            // push of another predicate, and lists the matching ones anew (a clear, then the rows in
            // their order).
            _filterPredicate.OnNext(filter);
        }

        private void OnDisplayTimeAndSalesChanged(bool isEnabled)
        {
            if (_symbol.IsNullOrEmpty())
                return;

            if (isEnabled)
            {
                UpdateSubscription(_symbol);
            }
            else
            {
                // Turning the display off cancels the timer, drops the feed and the level 1
                // subscription, and raises pending notifications before the list is emptied.
                CancelCoalescedFlush();
                _subscription.Disposable?.Dispose();
                _items.FlushPendingNotifications();
                _items.Clear();
            }
        }

        private void OnSymbolChanged(string symbol)
        {
            // Null or empty symbols are ignored, so the previous symbol's feed keeps running.
            if (symbol.IsNullOrEmpty())
                return;

            _symbol = symbol;
            UpdateSubscription(symbol);
        }

        private void ItemSelection(TimeAndSalesItemViewModel item)
        {
            if (item != null)
                LastSelectedSalesSubject.OnNext(item);
        }

        private void UpdateSubscription(string symbol)
        {
            // With the display off nothing is subscribed, but OnSymbolChanged has already stored
            // the symbol, so enabling the display later subscribes it.
            if (!TicketSettingsVm.DisplayTimeInSales)
                return;
            // The old rows are removed before the new symbol's rows arrive, and earlier pending
            // notifications are raised first.
            CancelCoalescedFlush();
            _items.FlushPendingNotifications();
            _items.Clear();
            L1DataEx = _marketDataProvider.GetLevel1Data(symbol, true);
            // The symbol's level 1 data (its trades among them) is subscribed while it is shown.
            _marketDataProvider.SubscribeSymbolLevel1(symbol);
            // Assigning to the serial disposable disposes the previous symbol's feed and
            // subscription. A null level-1 object leaves no feed.
            _subscription.Disposable = new CompositeDisposable(
                System.Reactive.Disposables.Disposable.Create(() => _marketDataProvider.UnsubscribeSymbolLevel1(symbol)),
                L1DataEx
                ?.TimeAndSales
                .Connect()
                .Buffer(BufferInterval)
                .FlattenBufferResult()
                .Filter(_filterPredicate.DistinctUntilChanged(), ListFilterPolicy.ClearAndReplace)
                .Transform(ts => new TimeAndSalesItemViewModel(ts))
                .ObserveOn(_scheduler)
                .Subscribe(OnTimeAndSalesChanges) ?? System.Reactive.Disposables.Disposable.Empty);
        }

        /// <summary>
        /// Applies one change set with notifications suppressed. Adds go to the front one by one,
        /// so in an AddRange the last item ends up first. A Clear, which the filter emits when its
        /// predicate changes, empties the list before the matching rows are added again. Other
        /// change reasons are ignored, and a flush is scheduled only if the list recorded pending
        /// notifications.
        /// </summary>
        private void OnTimeAndSalesChanges(IChangeSet<TimeAndSalesItemViewModel> changes)
        {
            if (changes.Count == 0)
                return;

            using (_items.SuppressNotifications())
            {
                foreach (var change in changes)
                {
                    switch (change.Reason)
                    {
                        case ListChangeReason.Add:
                            _items.AddNewestFirst(change.Item.Current);
                            break;
                        case ListChangeReason.AddRange:
                            foreach (var newItem in change.Range)
                                _items.AddNewestFirst(newItem);
                            break;
                        case ListChangeReason.Clear:
                            _items.Clear();
                            break;
                    }
                }
            }

            if (_items.HasPendingNotifications)
            {
                ScheduleCoalescedFlush();
            }
        }

        /// <summary>
        /// Schedules at most one flush at a time. The flush is due one notify interval after the
        /// last notify, or now if none has happened. With a 250 ms interval and the last notify 100
        /// ms ago the delay is 150 ms; a last notify 400 ms ago gives a negative delay, which is
        /// clamped to zero.
        /// </summary>
        private void ScheduleCoalescedFlush()
        {
            if (_coalescedFlush.Disposable != null && _coalescedFlush.Disposable != System.Reactive.Disposables.Disposable.Empty)
                return;

            var nextNotify = _items.LastNotifyUtc == DateTime.MinValue
                ? DateTime.UtcNow
                : _items.LastNotifyUtc + UiNotifyInterval;
            var delay = nextNotify - DateTime.UtcNow;
            if (delay < TimeSpan.Zero)
                delay = TimeSpan.Zero;

            _coalescedFlush.Disposable = Observable
                .Timer(delay)
                .ObserveOn(_scheduler)
                .Subscribe(_ =>
                {
                    // Marking the slot empty first lets the next change set schedule a new flush.
                    _coalescedFlush.Disposable = System.Reactive.Disposables.Disposable.Empty;
                    _items.FlushPendingNotifications();
                });
        }

        private void CancelCoalescedFlush()
        {
            // Assigning to the serial disposable disposes any pending timer, so its flush never
            // runs.
            _coalescedFlush.Disposable = System.Reactive.Disposables.Disposable.Empty;
        }

        public void Dispose()
        {
            // Pending notifications are raised before the subscriptions, the flush slot and the
            // feed are disposed.
            CancelCoalescedFlush();
            _items.FlushPendingNotifications();
            _disposable.Dispose();
        }
    }
}
