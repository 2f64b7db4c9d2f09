/*
 * Gathers everything known about short locates for one symbol: an optional watchlist row, pending
 * locate requests and history records keyed by id, and an optional inventory object. Pending and
 * history maps are each guarded by their own lock, and the aggregate share figures are summed
 * under the pending lock. Inventory changes are re-raised as this entity's PropertyChanged events,
 * and its AvailableDisplay value is also pushed through an observable that completes when the
 * entity is disposed.
 */
using System;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

namespace RalvoLio.DataClient.ShortLocates
{
    [DebuggerDisplay("ShortLocateEntity: {Symbol} - ETB: {IsETB} Watchlist: {HasWatchlist} Pending: {HasPendingLocate} Pending Count: {PendingCount} Inventory: {HasInventory} History: {HasHistory}")]
    public class ShortLocateEntity : IShortLocateEntity, INotifyPropertyChanged, IDisposable
    {
        private LocateInventory _inventory;

        public string Symbol { get; private set; }
        public bool IsETB { get; set; }

        /// <summary>
        /// The watchlist-derived values are null while no watchlist is attached.
        /// </summary>
        public bool HasWatchlist => Watchlist != null;
        public decimal? LastPrice => (decimal?)Watchlist?.LastPrice;
        public DateTime? WatchlistUpdated => Watchlist?.LastTime;

        public LocateStatusInfo Locate => Watchlist?.Locate;

        public double? NightlyRate => Watchlist?.NightlyRate;

        public LocateWatchlist Watchlist { get; internal set; }

        public bool HasPendingLocate => _pending.Count > 0;
        public int PendingCount => _pending.Count;
        /// <summary>
        /// Sums are signed: a pending buy of 100 and a pending sell of -40 give 60.
        /// </summary>
        public long PendingShares { get { lock(_pendingLock) return _pending.Values.Sum(p => p.Shares); } }
        public string SharesVisual => $"{FilledShares}/{AbsShares}";
        /// <summary>
        /// Each pending locate contributes its own unsigned fill, so fills on buys and sells add up
        /// rather than cancel.
        /// </summary>
        public long FilledShares { get { lock(_pendingLock) return _pending.Values.Sum(p => Math.Abs(p.Shares - p.LvsShares)); } }
        internal long LeavesShares { get { lock(_pendingLock) return _pending.Values.Sum(p => p.LvsShares); } }
        /// <summary>
        /// Unsigned sum, unlike PendingShares: the same 100 and -40 give 140, which is the
        /// denominator shown in SharesVisual.
        /// </summary>
        internal long AbsShares { get { lock(_pendingLock) return _pending.Values.Sum(p => p.AbsShares); } }
        public decimal Total { get { lock(_pendingLock) return _pending.Values.Sum(p => (decimal)p.Total); } }

        /// <summary>
        /// Exposes the same dictionary that AddPending and RemovePending change, not a copy.
        /// </summary>
        public Dictionary<long, LocatePending> AllLocates => _pending;

        public bool HasInventory => Inventory != null;

        protected int? LockedShares => Inventory?.LockedShares;

        public long? AvailableDisplay => Inventory?.AvailableDisplay;

        public long? Available => Inventory?.Available;

        public long? UnavailableDisplay => Inventory?.UnavailableDisplay;

        public long? Unavailable => Inventory?.Unavailable;

        public long? Intraday => Inventory?.Intraday;

        public long? TotalCredited => Inventory?.TotalCredited;

        public decimal? TotalCredit => (decimal?)Inventory?.TotalCredit;

        public long? TotalLocate => Inventory?.TotalLocate;


        public bool HasHistory => _history.Count > 0;

        /// <summary>
        /// Copies the history under its lock so callers can enumerate the result while updates
        /// continue.
        /// </summary>
        public ImmutableDictionary<long, LocateHistory> AllHistory
        {
            get
            {
                lock(_historyLock)
                    return _history.ToImmutableDictionary();
            }
        }

        internal LocateInventory Inventory
        {
            get => _inventory;
            set
            {
                // Assignments after disposal are ignored, and reassigning the same object returns
                // early so the handler is not attached twice.
                if (_disposables.IsDisposed) return;
                if (ReferenceEquals(_inventory, value)) return;
                // The old inventory is unhooked before the new one is hooked, so only the current
                // inventory can raise events here.
                if (_inventory != null)
                    _inventory.PropertyChanged -= InventoryOnPropertyChanged;
                _inventory = value;
                if (_inventory != null)
                    _inventory.PropertyChanged += InventoryOnPropertyChanged;
                // Subscribers get the new AvailableDisplay at once, or 0 when the inventory is
                // cleared.
                _availableDisplaySubject.OnNext(value?.AvailableDisplay ?? 0);
            }
        }

        /// <summary>
        /// Translates each inventory property name into the matching property of this entity;
        /// AvailableDisplay also feeds the observable, and unlisted names are ignored.
        /// </summary>
        private void InventoryOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_disposables.IsDisposed) return;
            switch (e.PropertyName)
            {
                case nameof(LocateInventory.AvailableDisplay):
                    _availableDisplaySubject.OnNext(_inventory?.AvailableDisplay ?? 0);
                    OnPropertyChanged(nameof(AvailableDisplay));
                    break;
                case nameof(LocateInventory.LockedShares):
                    OnPropertyChanged(nameof(LockedShares));
                    break;
                case nameof(LocateInventory.Available):
                    OnPropertyChanged(nameof(Available));
                    break;
                case nameof(LocateInventory.UnavailableDisplay):
                    OnPropertyChanged(nameof(UnavailableDisplay));
                    break;
                case nameof(LocateInventory.Unavailable):
                    OnPropertyChanged(nameof(Unavailable));
                    break;
                case nameof(LocateInventory.Intraday):
                    OnPropertyChanged(nameof(Intraday));
                    break;
                case nameof(LocateInventory.TotalCredit):
                    OnPropertyChanged(nameof(TotalCredit));
                    break;
                case nameof(LocateInventory.TotalCredited):
                    OnPropertyChanged(nameof(TotalCredited));
                    break;
                case nameof(LocateInventory.TotalLocate):
                    OnPropertyChanged(nameof(TotalLocate));
                    break;
            }
        }

        private readonly object _historyLock = new object();
        private readonly object _pendingLock = new object();

        private readonly Dictionary<long, LocatePending> _pending = new Dictionary<long, LocatePending>();
        private readonly Dictionary<long, LocateHistory> _history = new Dictionary<long, LocateHistory>();

        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private readonly BehaviorSubject<long> _availableDisplaySubject = new BehaviorSubject<long>(0);

        public ShortLocateEntity(string symbol, bool isETB = true)
        {
            Symbol = symbol;
            IsETB = isETB;
            // The subject is registered with _disposables so that Dispose tears it down along with
            // any other registered items.
            _disposables.Add(_availableDisplaySubject);
        }

        public override string ToString() =>
            $"{Symbol} - ETB: {IsETB} Watchlist: {HasWatchlist} Pending: {HasPendingLocate} Pending Count: {PendingCount} Inventory: {HasInventory} History: {HasHistory}";

        public void Dispose()
        {
            // Locking makes concurrent Dispose calls run one at a time, so OnCompleted is sent
            // once and a repeat call does nothing.
            lock(_disposables)
            {
                if(!_disposables.IsDisposed)
                {
                    _availableDisplaySubject.OnCompleted();
                    _disposables.Dispose();
                }
            }
        }

        internal void AddUpdateHistory(long id, LocateHistory history)
        {
            lock(_historyLock)
                _history[id] = history;
        }

        /// <summary>
        /// The first entry for an id wins and later adds with the same id are ignored, whereas
        /// AddUpdateHistory replaces existing entries.
        /// </summary>
        internal void AddPending(long id, LocatePending pending)
        {
            lock(_pendingLock)
            {
                if (!_pending.ContainsKey(id))
                    _pending.Add(id, pending);
            }
                
        }

        /// <summary>
        /// Removing an id that is not present does nothing.
        /// </summary>
        internal void RemovePending(long id)
        {
            lock(_pendingLock)
                _pending.Remove(id);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// A new subscriber first receives the latest value, 0 before any inventory is set, then
        /// later values as they change; the sequence completes on Dispose.
        /// </summary>
        public IObservable<long> GetAndObserveAvailableDisplay()
        {
            return _availableDisplaySubject;
        }
    }
}
