using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reactive.Disposables;

namespace caltaVan.Binding
{
    /// <summary>
    /// A BindingList that only holds N items. When adding into a full list, the oldest items
    /// are automatically removed.
    /// </summary>
    public sealed class CircularBindingList<T> : IList<T>, IList, IBindingList, IRaiseItemChangedEvents
    {
        /// <summary>
        /// Ring buffer: logical index i lives at physical (_head + i) % _capacity, so index 0 is
        /// always the newest row.
        /// </summary>
        readonly T[] _buffer;            // storage, indexed [0.._capacity)
        readonly int _capacity;

        /// <summary>
        /// Moves backwards on each prepend; with capacity 4 and _head 0, the next add puts the item
        /// at physical 3.
        /// </summary>
        int _head;                       // physical index of logical index 0
        int _count;                      // number of valid elements (<= _capacity)

        // IList-related
        bool _suppressNotifications;     // when true, we don't raise change notifications
        /// <summary>
        /// Set by any mutation inside a suppression scope and turned into _notifyPending when the
        /// scope is disposed.
        /// </summary>
        bool _mutatedWhileSuppressed;
        readonly object _syncRoot = new object();

        bool _isSynchronized;
        bool _isFixedSize;

        // Publication coalescing
        TimeSpan _uiNotifyCoalesceInterval = TimeSpan.Zero;
        int _incrementalNotifyMaxAdds = 0;

        /// <summary>
        /// Stays set until a flush publishes either a Reset or a replay of the muted adds.
        /// </summary>
        bool _notifyPending;                      // deferred notification owed
        bool _pendingHardReset;                   // a change that can only be published as Reset
        /// <summary>
        /// True means that add first evicted the oldest row, so the replay sends ItemDeleted for
        /// the last row before its ItemAdded.
        /// </summary>
        readonly List<bool> _pendingAddEvictions = new(); // one entry per muted AddNewestFirst, in order
        /// <summary>
        /// An eviction is muted as ItemDeleted just before its ItemAdded; this flag carries it over
        /// to that next add.
        /// </summary>
        bool _lastMutedWasDelete;                 // tracked on the muted Remove path
        DateTime _lastNotifyUtc = DateTime.MinValue;

        /// <summary>
        /// The collection size a listener tracks right after the last publication.
        /// </summary>
        int _listenerCount;

        /// <summary>
        /// Capacity must be at least 1; the buffer is allocated once and never grows.
        /// </summary>
        public CircularBindingList(int capacity)
        {
            ArgumentOutOfRangeException.ThrowIfLessThan(capacity, 1);
            _capacity = capacity;
            _buffer = new T[capacity];
        }

        /// <summary>Collection capacity (max number of items) — mirrors list.Capacity.</summary>
        public int Capacity => _capacity;

        /// <summary>Current number of items — mirrors _list.Count.</summary>
        public int Count => _count;
        public bool IsReadOnly => true;

        // --------- IBindingList-related ---------

        public bool RaisesItemChangedEvents => true;
        public bool AllowEdit => false;
        public bool AllowNew => false;
        public bool AllowRemove => false;
        public event ListChangedEventHandler? ListChanged;

        /// <summary>True while a deferred change-notification is owed to listeners (a run was
        /// muted but its notification has not been published yet).</summary>
        public bool HasPendingNotifications => _notifyPending;

        /// <summary>UTC instant the most recent change notification was raised.</summary>
        public DateTime LastNotifyUtc => _lastNotifyUtc;

        /// <summary>
        /// Configures publication coalescing. The interval is measured from the last publication
        /// instant. The incremental maximum enables ItemAdded/ItemDeleted replay for small
        /// deferred runs.
        /// </summary>
        public void ConfigureUiNotify(TimeSpan coalesceInterval, int incrementalNotifyMaxAdds)
        {
            // Negative intervals become zero, which turns off time-based coalescing.
            _uiNotifyCoalesceInterval = coalesceInterval < TimeSpan.Zero
                ? TimeSpan.Zero
                : coalesceInterval;
            // Zero or less turns off incremental replay, so every deferred flush becomes a Reset.
            _incrementalNotifyMaxAdds = incrementalNotifyMaxAdds < 0
                ? 0
                : incrementalNotifyMaxAdds;
        }

        public void AddNewestFirst(T item)
        {
            if (item is null)
                throw new ArgumentNullException(nameof(item));

            // Eviction is announced before the add, so a listener sees the oldest row removed at
            // its old index (count - 1) before the new row appears at 0.
            if (_count == _capacity) // Buffer full -> drop oldest row
            {
                int evictedIndex = _count - 1;
                // Clears the slot so the buffer holds no reference to the evicted item.
                _buffer[ToPhysicalIndex(evictedIndex)] = default!;
                _count--;
                RaiseListChanged(ListChangedType.ItemDeleted, evictedIndex);
            }

            // Adding _capacity before the modulo keeps the index non-negative when _head is 0.
            _head = (_head - 1 + _capacity) % _capacity;
            _buffer[_head] = item;
            _count++;
            RaiseListChanged(ListChangedType.ItemAdded, 0);
        }

        public void ReplaceAt(int index, T item)
        {
            ValidateIndex(index);
            _buffer[ToPhysicalIndex(index)] = item;
            RaiseListChanged(ListChangedType.ItemChanged, index);
        }

        /// <summary>
        /// Values that are not T are ignored without error, and 0 is returned because every
        /// accepted item lands at the top.
        /// </summary>
        int IList.Add(object? value)
        {
            if (value is T t)
                AddNewestFirst(t);

            return 0;
        }

        public void Clear()
        {
            // Still runs on an empty list while a notification is owed, so the owed state is
            // replaced by a Reset.
            if (_count == 0 && !_notifyPending)
                return;

            Array.Clear(_buffer);
            _head = 0;
            _count = 0;

            // A muted clear can only be published later as a Reset, which makes any recorded add
            // replay useless.
            if (_suppressNotifications)
            {
                _mutatedWhileSuppressed = true;
                _pendingHardReset = true;
                _pendingAddEvictions.Clear();
                _lastMutedWasDelete = false;
                return;
            }

            ClearPendingNotifyState();
            // After a Reset the listener re-reads the list, so its known size matches the now
            // empty list.
            _listenerCount = 0;
            InvokeListChanged(ListChangedType.Reset, -1);
        }

        /// <summary>
        /// The scope is not nested: an inner dispose unmutes the whole list, and a scope that is
        /// never disposed keeps it muted.
        /// </summary>
        public IDisposable SuppressNotifications()
        {
            // Currently there is a possibility of not calling ResumeNotifications. Also, we don't
            // allow nested calls. If desired, a counter could solve both issues.

            _suppressNotifications = true;
            _mutatedWhileSuppressed = false;

            // On dispose the flush is not forced, so inside the coalesce window the notification
            // stays pending until a later flush.
            return Disposable.Create(() =>
            {
                _suppressNotifications = false;

                if (_mutatedWhileSuppressed)
                {
                    _notifyPending = true;
                    _mutatedWhileSuppressed = false;
                }

                if (_notifyPending)
                    FlushNotifications(force: false);
            });
        }

        /// <summary>
        /// Publishes any deferred notification immediately.
        /// </summary>
        public void FlushPendingNotifications() => FlushNotifications(force: true);

        /// <summary>
        /// Flushes only once the configured coalesce window since the previous publication has
        /// elapsed; otherwise leaves the notification pending.
        /// </summary>
        public bool TryFlushPendingNotifications() => FlushNotifications(force: false);

        bool FlushNotifications(bool force)
        {
            if (!_notifyPending)
                return true;

            if (!force
                && _uiNotifyCoalesceInterval > TimeSpan.Zero
                && DateTime.UtcNow - _lastNotifyUtc < _uiNotifyCoalesceInterval)
            {
                return false;
            }

            // Reset is published when a muted change cannot be replayed (clear, item change, a
            // removal no add follows), replay is off, there were no muted adds, or too many adds
            // were muted.
            if (_pendingHardReset
                || _lastMutedWasDelete
                || _incrementalNotifyMaxAdds <= 0
                || _pendingAddEvictions.Count <= 0
                || _pendingAddEvictions.Count > _incrementalNotifyMaxAdds)
            {
                _listenerCount = _count;
                InvokeListChanged(ListChangedType.Reset, -1);
            }
            else
            {
                ReplayIncrementalNotifications();
            }

            ClearPendingNotifyState();
            return true;
        }

        void ReplayIncrementalNotifications()
        {
            // Works on the size the listener last saw, not on _count, so each replayed ItemDeleted
            // targets the row that listener still shows last.
            int listenerCount = _listenerCount;

            foreach (var evictedOnSuppressedPrepend in _pendingAddEvictions)
            {
                if (evictedOnSuppressedPrepend)
                {
                    InvokeListChanged(ListChangedType.ItemDeleted, listenerCount - 1);
                    listenerCount--;
                }

                InvokeListChanged(ListChangedType.ItemAdded, 0);
                listenerCount++;
            }

            _listenerCount = listenerCount;
        }

        void ClearPendingNotifyState()
        {
            _notifyPending = false;
            _pendingHardReset = false;
            _pendingAddEvictions.Clear();
            _lastMutedWasDelete = false;
        }

        /// <summary>
        /// Every published event, including each replayed one, moves the timestamp the coalesce
        /// window is measured from.
        /// </summary>
        void InvokeListChanged(ListChangedType type, int index)
        {
            _lastNotifyUtc = DateTime.UtcNow;
            ListChanged?.Invoke(this, new ListChangedEventArgs(type, index));
        }

        // ---------- IList<T> (logical indexing) ----------
        public T this[int index]
        {
            get
            {
                ValidateIndex(index);
                return _buffer[ToPhysicalIndex(index)];
            }
            set
            {
                ReplaceAt(index, value);
            }
        }

        int ToPhysicalIndex(int logicalIndex) => (_head + logicalIndex) % _capacity;

        void ValidateIndex(int index)
        {
            // The unsigned cast also rejects negative indexes in the same comparison.
            if ((uint)index >= (uint)_count)
                throw new ArgumentOutOfRangeException(nameof(index));
        }

        void RaiseListChanged(ListChangedType type, int index)
        {
            if (_suppressNotifications)
            {
                _mutatedWhileSuppressed = true;
                TrackMutedChange(type);
                return;
            }

            // An owed notification is published first so the listener's view is in step before
            // this incremental event arrives.
            if (_notifyPending)
            {
                FlushNotifications(force: true);
                // A Reset from that flush already shows this change, so it is not published again.
                if (type != ListChangedType.ItemChanged && _listenerCount == _count)
                    return;
            }

            // Keeps _listenerCount in step with the size each published event implies, for use by
            // a later replay.
            switch (type)
            {
                case ListChangedType.ItemAdded:
                    _listenerCount++;
                    break;
                case ListChangedType.ItemDeleted:
                    _listenerCount--;
                    break;
                case ListChangedType.Reset:
                    _listenerCount = _count;
                    break;
            }

            InvokeListChanged(type, index);
        }

        void TrackMutedChange(ListChangedType type)
        {
            switch (type)
            {
                case ListChangedType.ItemDeleted:
                    if (_lastMutedWasDelete)
                        _pendingHardReset = true;
                    _lastMutedWasDelete = true;
                    break;

                case ListChangedType.ItemAdded:
                    _pendingAddEvictions.Add(_lastMutedWasDelete);
                    _lastMutedWasDelete = false;
                    break;

                case ListChangedType.Reset:
                    _pendingHardReset = true;
                    _pendingAddEvictions.Clear();
                    _lastMutedWasDelete = false;
                    break;

                // A muted in-place change has no replay form, so it forces a Reset.
                case ListChangedType.ItemChanged:
                    _pendingHardReset = true;
                    break;
            }
        }

        public bool Contains(T item)
        {
            if (item is null) return false;

            // iterate logical order and compare by default equality comparer
            for (int i = 0; i < _count; i++)
            {
                var phys = ToPhysicalIndex(i);

                if (EqualityComparer<T>.Default.Equals(_buffer[phys], item))
                    return true;
            }

            return false;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            ArgumentNullException.ThrowIfNull(array);
            // The target must have room for every item starting at arrayIndex.
            if (arrayIndex < 0 || arrayIndex + _count > array.Length)
                throw new ArgumentOutOfRangeException(nameof(arrayIndex));

            for (int i = 0; i < _count; i++)
            {
                array[arrayIndex + i] = _buffer[ToPhysicalIndex(i)];
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < _count; i++)
            {
                yield return _buffer[ToPhysicalIndex(i)];
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public int IndexOf(T item)
        {
            for (int i = 0; i < _count; i++)
            {
                int phys = ToPhysicalIndex(i);
                if (EqualityComparer<T>.Default.Equals(_buffer[phys], item))
                    return i;
            }
            return -1;
        }

        public void Add(T item) => AddNewestFirst(item);

        public void Insert(int index, T item)
        {
            // Only allow inserting at very top of the ladder (index=0)
            if (index == 0)
            {
                AddNewestFirst(item);
                return;
            }

            throw new NotSupportedException("Only insert-at-top is supported.");
        }

        public bool Remove(T item)
        {
            // Removing from the middle would break ladder constraints. Guard means we'll not support

            throw new NotSupportedException("Oldest items are removed automatically when full.");
        }

        /// <summary>
        /// Removes the item at the given index; only the oldest row may be removed.
        /// </summary>
        public void RemoveAt(int index)
        {
            ValidateIndex(index);
            // Only the oldest row, the last logical index, may be removed, which keeps the
            // newest-first order.
            if (index != _count - 1)
                throw new NotSupportedException("Only oldest-row removal is supported.");

            _buffer[ToPhysicalIndex(index)] = default!;
            _count--;
            RaiseListChanged(ListChangedType.ItemDeleted, index);
        }


        // ---------- IList (non-generic) ----------
        bool IList.Contains(object? value)
        {
            if (value is T t)
                return Contains(t);

            return false;
        }

        int IList.IndexOf(object? value)
        {
            if (value is T t)
                return IndexOf(t);

            return -1;
        }

        void IList.Insert(int index, object? value) => throw new NotSupportedException();

        void IList.Remove(object? value) => throw new NotSupportedException();

        void ICollection.CopyTo(Array array, int index)
        {
            // Arrays that are not T[] are ignored without copying anything.
            if (array is T[] typed)
                this.CopyTo(typed, index);
        }

        object? IList.this[int index]
        {
            get => this[index];
            set
            {
                // Values that are not T are ignored without error.
                if (value is T t)
                    this[index] = t;
            }
        }

        bool ICollection.IsSynchronized => _isSynchronized;
        object ICollection.SyncRoot => _syncRoot;
        bool IList.IsFixedSize => _isFixedSize;


        // ---------- IBindingList ----------
        bool IBindingList.IsSorted => false;
        ListSortDirection IBindingList.SortDirection => ListSortDirection.Ascending;
        PropertyDescriptor? IBindingList.SortProperty => null;
        bool IBindingList.SupportsChangeNotification => true;
        bool IBindingList.SupportsSearching => false;
        bool IBindingList.SupportsSorting => false;

        void IBindingList.AddIndex(PropertyDescriptor property)
            => throw new NotSupportedException();

        object IBindingList.AddNew()
            => throw new NotSupportedException();

        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
            => throw new NotSupportedException();

        int IBindingList.Find(PropertyDescriptor property, object key)
            => throw new NotSupportedException();

        void IBindingList.RemoveIndex(PropertyDescriptor property)
            => throw new NotSupportedException();

        void IBindingList.RemoveSort()
            => throw new NotSupportedException();
    }

}
