using System;
using System.Collections.Immutable;
using System.Reactive.Subjects;

namespace BaseUtils
{
    /// <summary>
    /// A dictionary many threads change under one lock, read as immutable snapshots. Observers get
    /// the snapshot at once and again after each change made through it; values changed in place
    /// elsewhere reach them on <see cref="CommitUpdate"/>.
    /// </summary>
    public class ThreadSafeObservableDictionary<TKey, TValue>
    {
        private readonly object _lock = new object();
        private readonly BehaviorSubject<ImmutableDictionary<TKey, TValue>> _changes;
        private ImmutableDictionary<TKey, TValue> _current = ImmutableDictionary<TKey, TValue>.Empty;

        public ThreadSafeObservableDictionary()
        {
            _changes = new BehaviorSubject<ImmutableDictionary<TKey, TValue>>(_current);
        }

        public ImmutableDictionary<TKey, TValue> Current => _current;

        /// <summary>
        /// The current snapshot, then one after every change.
        /// </summary>
        public IObservable<ImmutableDictionary<TKey, TValue>> GetAndObserve() => _changes;

        /// <summary>
        /// The value of the key; one made by <paramref name="create"/> and added when missing.
        /// </summary>
        public TValue GetOrCreate(TKey key, Func<TValue> create)
        {
            lock (_lock)
            {
                if (_current.TryGetValue(key, out TValue value))
                {
                    return value;
                }
                value = create();
                _current = _current.SetItem(key, value);
                Publish();
                return value;
            }
        }

        /// <summary>
        /// Changes the value of the key in place; a missing key is left alone.
        /// </summary>
        public void Update(TKey key, Action<TValue> update)
        {
            Update(key, value =>
            {
                update(value);
                return value;
            });
        }

        /// <summary>
        /// Puts what <paramref name="update"/> makes of the value in its place; a missing key is
        /// left alone.
        /// </summary>
        public void Update(TKey key, Func<TValue, TValue> update)
        {
            lock (_lock)
            {
                if (_current.TryGetValue(key, out TValue value))
                {
                    _current = _current.SetItem(key, update(value));
                    Publish();
                }
            }
        }

        /// <summary>
        /// Changes the value of the key in place, or adds the one <paramref name="add"/> makes.
        /// </summary>
        public void UpdateOrAdd(TKey key, Action<TValue> update, Func<TValue> add)
        {
            UpdateOrAdd(key, value =>
            {
                update(value);
                return value;
            }, add);
        }

        /// <summary>
        /// Puts what <paramref name="update"/> makes of the value in its place, or adds the one
        /// <paramref name="add"/> makes.
        /// </summary>
        public void UpdateOrAdd(TKey key, Func<TValue, TValue> update, Func<TValue> add)
        {
            lock (_lock)
            {
                _current = _current.SetItem(key, _current.TryGetValue(key, out TValue value) ? update(value) : add());
                Publish();
            }
        }

        /// <summary>
        /// Tells observers of changes made to the values in place.
        /// </summary>
        public void CommitUpdate()
        {
            lock (_lock)
            {
                Publish();
            }
        }

        /// <summary>
        /// Empties the dictionary, handing each removed value to <paramref name="onRemoved"/>.
        /// </summary>
        public void Clear(Action<TValue> onRemoved = null)
        {
            lock (_lock)
            {
                ImmutableDictionary<TKey, TValue> removed = _current;
                _current = _current.Clear();
                if (onRemoved != null)
                {
                    foreach (TValue value in removed.Values)
                    {
                        onRemoved(value);
                    }
                }
                Publish();
            }
        }

        private void Publish()
        {
            _changes.OnNext(_current);
        }
    }
}
