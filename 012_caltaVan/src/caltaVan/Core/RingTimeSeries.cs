using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace caltaVan.Core
{
    // Fixed-capacity (with optional growth) ring buffer for chart time series. Backs an
    // INotifyCollectionChanged source without exposing a mutable List<T>.
    //
    // `Append` / `TryMutateLast` / `TrimWhileFront` mutate the buffer in place and
    // `RaiseChanged` fires a Reset notification. No per-tick allocation.
    // Consumers read via the indexer / `CopyTo(Span<T>)` into a reusable buffer.
    //
    // Capacity:
    //   * `maxCapacity` is the soft ceiling beyond which `Append` overwrites the head (ring
    //     semantics) when it cannot trim back in time. Set this to the largest period the
    //     viewer can request plus a small safety margin.
    //   * `Append` grows the buffer geometrically, in powers of two up to the first one not below `maxCapacity`,
    //     before evicting.
    public sealed class RingTimeSeries<T> : IReadOnlyList<T>, INotifyCollectionChanged
    {
        private static readonly NotifyCollectionChangedEventArgs ResetArgs =
            new(NotifyCollectionChangedAction.Reset);

        private T[] _buffer;
        private int _head;       // index of first logical element within _buffer
        private int _count;      // number of logical elements currently stored
        /// <summary>
        /// _mask only stays valid while _buffer.Length is a power of two; every new array in this
        /// class is created at a power-of-two size.
        /// </summary>
        private int _mask;       // _buffer.Length - 1 (buffer length is always a power of 2)
        private readonly int _maxCapacity;
        /// <summary>
        /// Mutations bump _version but raise no event; the owner calls RaiseChanged once after a
        /// batch.
        /// </summary>
        private int _version;    // bumped on every edit so readers can detect a generation change

        public int Version => _version;
        public int MaxCapacity => _maxCapacity;
        public int Capacity => _buffer.Length;

        public event NotifyCollectionChangedEventHandler? CollectionChanged;

        /// <summary>
        /// Optional lightweight "full-replace" notification that does NOT re-enter
        /// <see cref="CollectionChanged"/>.
        /// </summary>
        public event Action? Invalidated;

        public RingTimeSeries(int maxCapacity, int initialCapacity = 16)
        {
            if (maxCapacity < 1) throw new ArgumentOutOfRangeException(nameof(maxCapacity));
            if (initialCapacity < 1) initialCapacity = 1;
            // The requested size is rounded up to a power of two; for example, initialCapacity 100
            // gives a 128-slot buffer.
            if (initialCapacity > maxCapacity) initialCapacity = maxCapacity;

            _maxCapacity = maxCapacity;
            // Always start with a power-of-2 buffer so index wraparound can be done with &
            // instead of %; that's the whole point of a ring buffer.
            int cap = NextPow2(initialCapacity);
            _buffer = new T[cap];
            _mask = cap - 1;
        }

        public int Count => _count;

        public T this[int i]
        {
            get
            {
                // The uint cast rejects negative indexes with the same single comparison.
                if ((uint)i >= (uint)_count)
                    throw new ArgumentOutOfRangeException(nameof(i), i, $"Index out of range; Count={_count}");
                // Logical index i maps to a physical slot past _head with wraparound; for example,
                // with head 14, i 3, and length 16, the slot is 17 & 15 = 1.
                return _buffer[(_head + i) & _mask];
            }
        }

        public void Append(T item)
        {
            if (_count == _buffer.Length || _count >= _maxCapacity)
            {
                if (_buffer.Length < _maxCapacity)
                {
                    Grow();
                }

                // Grow can leave the length unchanged, so fullness is checked again before
                // overwriting.
                if (_count == _buffer.Length || _count >= _maxCapacity)
                {
                    // Buffer cannot grow and caller did not trim fast enough: overwrite the
                    // oldest entry (this is what a ring buffer is for; calling code should
                    // trim first via TrimWhileFront so this is rarely reached).
                    _buffer[_head] = default!;
                    _buffer[(_head + _count) & _mask] = item;
                    _head = (_head + 1) & _mask;
                    _version++;
                    return;
                }
            }

            _buffer[(_head + _count) & _mask] = item;
            _count++;
            _version++;
        }

        /// <summary>
        /// Replace the last element in place.
        /// </summary>
        public bool TryMutateLast(T item)
        {
            if (_count == 0) return false;
            // This is the same tail calculation as Last; it does not touch _head or _count.
            int tail = (_head + _count - 1) & _mask;
            _buffer[tail] = item;
            _version++;
            return true;
        }

        public T Last => _count == 0
            ? throw new InvalidOperationException("RingTimeSeries is empty.")
            : _buffer[(_head + _count - 1) & _mask];

        public bool TryGetLast(out T item)
        {
            if (_count == 0)
            {
                item = default!;
                return false;
            }
            item = _buffer[(_head + _count - 1) & _mask];
            return true;
        }

        /// <summary>
        /// Drop leading entries while <paramref name="predicate"/> returns true.
        /// </summary>
        public int TrimWhileFront(Func<T, bool> predicate)
        {
            if (predicate == null) throw new ArgumentNullException(nameof(predicate));
            int removed = 0;
            while (_count > 0 && predicate(_buffer[_head]))
            {
                // The slot is reset so the buffer does not hold references to dropped items.
                _buffer[_head] = default!;
                _head = (_head + 1) & _mask;
                _count--;
                removed++;
            }
            if (removed > 0) _version++;
            return removed;
        }

        /// <summary>
        /// Drop oldest entries until <see cref="Count"/> is at most <paramref name="target"/>. Prefer this
        /// over <see cref="TrimWhileFront{TState}"/> when the caller only needs a count cap.
        /// </summary>
        public int TrimToCount(int target)
        {
            // A negative target clears everything, like target 0.
            if (target < 0) target = 0;
            int removed = 0;
            while (_count > target)
            {
                _buffer[_head] = default!;
                _head = (_head + 1) & _mask;
                _count--;
                removed++;
            }
            if (removed > 0) _version++;
            return removed;
        }

        /// <summary>
        /// Same as <see cref="TrimWhileFront"/> with a state arg so callers need not allocate a closure per Append.
        /// </summary>
        public int TrimWhileFront<TState>(TState state, Func<T, TState, bool> predicate)
        {
            if (predicate == null) throw new ArgumentNullException(nameof(predicate));
            int removed = 0;
            while (_count > 0 && predicate(_buffer[_head], state))
            {
                _buffer[_head] = default!;
                _head = (_head + 1) & _mask;
                _count--;
                removed++;
            }
            if (removed > 0) _version++;
            return removed;
        }

        public void Clear()
        {
            if (_count == 0) return;
            // Only clear the live window; buffer slots outside the window already hold a
            // previously cleared value (or default for fresh positions).
            if (_head + _count <= _buffer.Length)
            {
                Array.Clear(_buffer, _head, _count);
            }
            else
            {
                int firstChunk = _buffer.Length - _head;
                Array.Clear(_buffer, _head, firstChunk);
                Array.Clear(_buffer, 0, _count - firstChunk);
            }
            // _head is reset to 0 so the next Append writes at slot 0.
            _head = 0;
            _count = 0;
            _version++;
        }

        public void RaiseChanged()
        {
            // The Reset args are one shared static instance; handlers must not store per-event
            // state in them.
            CollectionChanged?.Invoke(this, ResetArgs);
            Invalidated?.Invoke();
        }

        public int CopyTo(Span<T> destination)
        {
            // The check runs before the empty return, so an undersized span throws only when Count
            // is above its length.
            if (destination.Length < _count)
                throw new ArgumentException("Destination too small", nameof(destination));
            if (_count == 0) return 0;

            if (_head + _count <= _buffer.Length)
            {
                _buffer.AsSpan(_head, _count).CopyTo(destination);
            }
            else
            {
                int firstChunk = _buffer.Length - _head;
                _buffer.AsSpan(_head, firstChunk).CopyTo(destination);
                _buffer.AsSpan(0, _count - firstChunk).CopyTo(destination.Slice(firstChunk));
            }
            return _count;
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Count is captured at the start, so items appended during enumeration are not
            // yielded; trims can still make the indexer throw.
            int n = _count;
            for (int i = 0; i < n; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private void Grow()
        {
            // For example, with maxCapacity 300, 128 grows to 256, then min(512, 300) = 300 rounds
            // up to 512. Append still caps Count at maxCapacity and overwrites beyond it.
            int newCapacity = Math.Min(_buffer.Length * 2, _maxCapacity);
            // Round up to a power of two so & mask keeps working after growth.
            if ((newCapacity & (newCapacity - 1)) != 0)
                newCapacity = NextPow2(newCapacity);

            // Returning here leaves the buffer as is, and the caller falls back to overwriting.
            if (newCapacity <= _buffer.Length) return;

            var replacement = new T[newCapacity];
            // Live items are copied in logical order so the new array starts at index 0 unwrapped.
            if (_head + _count <= _buffer.Length)
            {
                Array.Copy(_buffer, _head, replacement, 0, _count);
            }
            else
            {
                int firstChunk = _buffer.Length - _head;
                Array.Copy(_buffer, _head, replacement, 0, firstChunk);
                Array.Copy(_buffer, 0, replacement, firstChunk, _count - firstChunk);
            }
            _buffer = replacement;
            _head = 0;
            _mask = newCapacity - 1;
        }

        private static int NextPow2(int n)
        {
            if (n <= 1) return 1;
            n--;
            // This fills every bit below the highest set bit; for example, 100 - 1 = 99 becomes
            // 127, then adding 1 gives 128.
            n |= n >> 1; n |= n >> 2; n |= n >> 4; n |= n >> 8; n |= n >> 16;
            return n + 1;
        }
    }
}
