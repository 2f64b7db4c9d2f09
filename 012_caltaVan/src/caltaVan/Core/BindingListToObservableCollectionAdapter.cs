using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows.Threading;

namespace caltaVan.Core
{
    /// <summary>
    /// The adapter exposes only one page of a BindingList as an ObservableCollection that can be
    /// bound to WPF. All mutations happen on the given dispatcher's thread.
    /// </summary>
    public sealed class BindingListToObservableCollectionAdapter<T> : ObservableCollection<T>, IDisposable
        where T : class
    {
        private readonly Dispatcher _dispatcher;
        private readonly IScheduler _rxScheduler;
        private readonly TimeSpan _sampleInterval;

        private BindingList<T> _source;
        private IDisposable _subscription;
        private IDisposable _sampledSubscription;
        private System.Reactive.Subjects.Subject<ListChangedEventArgs> _events;
        private bool _isInitialLoad;

        private readonly object _sync = new();
        private int _page;
        private int _limit;

        public int Page
        {
            get => _page;
            set
            {
                if (value < 0) throw new ArgumentOutOfRangeException(nameof(Page));
                if (_page == value) return;
                _page = value;
                // Any page change clears and refills the collection, because every item in view is
                // different.
                RunOnUi(() => RefreshWindow(fullClear: true));
            }
        }

        public int Limit
        {
            get => _limit;
            set
            {
                if (value <= 0) throw new ArgumentOutOfRangeException(nameof(Limit));
                if (_limit == value) return;
                _limit = value;
                RunOnUi(() => RefreshWindow(fullClear: true));
            }
        }

        public BindingListToObservableCollectionAdapter(
            Dispatcher dispatcher,
            int page = 0,
            int limit = 50,
            TimeSpan? sampleInterval = null,
            IScheduler rxScheduler = null)
        {
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _page = page;
            _limit = limit;
            // By default, change bursts are sampled every 100 ms on the default Rx scheduler.
            _sampleInterval = sampleInterval ?? TimeSpan.FromMilliseconds(100);
            _rxScheduler = rxScheduler ?? Scheduler.Default;
        }

        public void Bind(BindingList<T> source, bool initialLoad = true)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));

            // Rebinding first detaches the previous source and empties the collection, so at most
            // one source feeds this adapter at a time.
            Unbind();

            _source = source;
            _isInitialLoad = initialLoad;

            // Snapshot only the current window
            if (initialLoad)
                RunOnUi(() => RefreshWindow(fullClear: true));

            _events = new System.Reactive.Subjects.Subject<ListChangedEventArgs>();

            // The handler is attached after the initial refresh has been requested. Changes raised
            // from here on go through the sampled stream.
            source.ListChanged += Source_ListChanged;

            // Changes are collected per interval. A single change reaches ApplyChange as it is,
            // while a burst of adds and deletes reaches it as one Reset, which rebuilds the window.
            _sampledSubscription = _events
                .Buffer(_sampleInterval, _rxScheduler)
                .Where(b => b.Count > 0)
                .Select(b => b.Count == 1 ? b[0] : new ListChangedEventArgs(ListChangedType.Reset, -1))
                .Subscribe(
                    e => ApplyChange(e),
                    ex => { }
                );
            _subscription = _sampledSubscription;
        }

        private void Source_ListChanged(object sender, ListChangedEventArgs e)
        {
            // The null check lets a ListChanged event that arrives during Unbind be dropped
            // without throwing.
            _events?.OnNext(e);
        }

        private void ApplyChange(ListChangedEventArgs e)
        {
            // The source is captured before queueing to the UI thread. If Unbind or Bind runs in
            // between, the queued work still reads the list that was current when the sample
            // fired.
            var src = _source;
            if (src == null) return;

            // UI thread only
            RunOnUi(() =>
            {
                // The window is computed from the count at the moment this runs on the UI thread,
                // not when the change was raised, so it reflects the list as it is now.
                var (start, end) = GetWindow(src.Count);

                switch (e.ListChangedType)
                {
                    case ListChangedType.Reset:
                        // Too complex/volatile to map precisely; just rebuild the window.
                        RefreshWindow(fullClear: true);
                        break;

                    case ListChangedType.ItemAdded:
                        {
                            int idx = e.NewIndex;

                            if (idx < 0 || idx >= src.Count)
                            {
                                // Out of range on the list itself? Ignore.
                                break;
                            }

                            // NewIndex is absolute in the source. Only an index inside [start,
                            // end) maps to a position in this collection, at idx - start.
                            if (idx >= start && idx < end)
                            {
                                // Item is inside our page
                                var item = src[idx];
                                int localIndex = idx - start; // 0-based within window

                                // Insert at the right place inside the window
                                if (localIndex >= 0 && localIndex <= this.Count)
                                {
                                    // Avoid duplicates if rx sampling delivered twice in window
                                    if (!this.Contains(item))
                                        this.Insert(localIndex, item);

                                    // If we inserted into the middle and the window overflows, trim the tail.
                                    while (this.Count > _limit)
                                        this.RemoveAt(this.Count - 1);
                                }
                                else
                                {
                                    // Shouldn't happen, but fall back to full refresh.
                                    RefreshWindow(fullClear: true);
                                }
                            }
                            else
                            {
                                // Added outside the current window; it may shift the items shown, so rebuild.
                                RefreshWindow(fullClear: false);
                            }
                        }
                        break;

                    case ListChangedType.ItemDeleted:
                        // Deleted items inside or after the page can shift the window.
                        // Safer to rebuild the window exactly.
                        RefreshWindow(fullClear: true);
                        break;

                    case ListChangedType.ItemMoved:
                        // A move may cross the window boundaries in subtle ways.
                        // Rebuild the window.
                        RefreshWindow(fullClear: true);
                        break;

                    case ListChangedType.ItemChanged:
                        // A property changed on an item. If you want live updates
                        // inside the page, just refresh the window.
                        RefreshWindow(fullClear: true);
                        break;

                    default:
                        // Other change types are ignored.
                        break;
                }
            });
        }

        /// <summary>
        /// Populate (or repopulate) the current window [start..end) from the source list.
        /// If fullClear is false, you still clear to keep ObservableCollection
        /// and window synchronized — simple and predictable.
        /// </summary>
        private void RefreshWindow(bool fullClear)
        {
            var src = _source;
            if (src == null) return;

            var (start, end) = GetWindow(src.Count);

            if (fullClear)
            {
                Clear();
            }

            if (!fullClear)
            {
                // But we still rebuild window to keep the odd interleaving safe
                Clear();
            }

            // Add items for the current window
            for (int i = start; i < end && i < src.Count; i++)
            {
                Add(src[i]);
            }
        }

        /// <summary>
        /// Compute the [start, end) slice given a candidate source count.
        /// No upper bound precomputation — this keeps it correct as the source changes.
        /// </summary>
        private (int start, int end) GetWindow(int totalCount)
        {
            // The page starts at page * limit, and the end is clamped to the source count. With
            // page 2, limit 50 and 120 items, the window is [100, 120), which shows 20 items. With
            // 80 items it is [80, 80), so the collection ends up empty.
            int start = _page * _limit;
            if (start < 0) start = 0;

            int end = start + _limit;
            if (end > totalCount) end = totalCount;
            // The start is clamped after the end so that start never exceeds end. A page past the
            // end of the list then yields an empty range instead of a negative one.
            if (start > totalCount) start = totalCount;

            return (start, end);
        }

        private void RunOnUi(Action action)
        {
            // Work runs inline when the caller is already on the dispatcher thread. Otherwise it
            // is queued asynchronously, so callers from other threads return before the collection
            // changes.
            if (_dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                _dispatcher.BeginInvoke(action);
            }
        }

        /// <summary>
        /// Unbind ends the event stream, detaches from the source and clears the items. Calling it
        /// again is harmless, because every field is null-checked.
        /// </summary>
        public void Unbind()
        {
            _events?.Dispose();
            _events = null;

            if (_source != null)
                _source.ListChanged -= Source_ListChanged;

            _source = null;

            _sampledSubscription?.Dispose();
            _sampledSubscription = null;

            _subscription?.Dispose();
            _subscription = null;

            RunOnUi(Clear);
        }

        public void Dispose() => Unbind();
    }
}
