using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using BaseUtils.Extensions;
using caltaVan.Binding;
using caltaVan.Core.Behaviors;
using caltaVan.UI.MarketWatch.Grouping;

namespace caltaVan.UI.MarketWatch
{
    /// <summary>
    /// BindingList backing the MarketWatch grid.
    /// Contains both group rows (GroupingRowViewModel) and instrument rows (MarketWatchDataRow)
    /// in a flat list.
    ///
    /// RowId allocation: Monotonically increasing counter.
    /// New rows get their RowId from AllocateRowId().
    /// </summary>
    public class MarketWatchResults : BindingList<MarketWatchDataRow>,
        ITreeListIndexUpdateSource, IDisposable
    {
        /// <summary>
        /// ParentRowId for root-level rows.
        /// </summary>
        public const int RootParentRowId = 0;

        /// <summary>
        /// Whether this instance has been disposed.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Monotonic counter for allocating new RowIds. Starts at 1.
        /// </summary>
        private int _nextRowId = 1;

        /// <summary>
        /// Emits list indices of rows whose data has been updated.
        /// </summary>
        private readonly System.Reactive.Subjects.Subject<IReadOnlyList<int>> _rowUpdates =
            new();

        /// <summary>
        /// Rows can be edited in place (symbol editing) but not created by the grid, since a row
        /// needs a MarketInstrument.
        /// </summary>
        public MarketWatchResults()
        {
            AllowEdit = true;
            AllowNew = false;
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Observable stream of row update indices.
        /// </summary>
        public IObservable<IReadOnlyList<int>> RowUpdates => _rowUpdates.AsObservable();

        /// <summary>
        /// Allocates a new unique RowId for a row being added later.
        /// </summary>
        public int AllocateRowId()
        {
            return _nextRowId++;
        }

        /// <summary>
        /// Syncs the counter with the current rows
        /// so new allocations don't collide with existing RowIds.
        /// </summary>
        public void SyncNextRowId()
        {
            // Sets the counter one past the highest existing RowId, e.g. rows 1, 4, 7 give a next
            // id of 8; an empty list restarts at 1.
            _nextRowId = Count == 0 ? 1 : this.Max(row => row.RowId) + 1;
        }

        /// <summary>
        /// Finds a row by its underlying MarketInstrument.
        /// </summary>
        public MarketWatchDataRow? GetByInstrument(MarketInstrument instrument)
        {
            // Matches by reference equality on the instrument, so a separately built instrument
            // with the same symbol is not found.
            return this.FirstOrDefault(row => row.Instrument == instrument);
        }

        /// <summary>
        /// Notifies listeners that rows at the given flat-list indices have updated data.
        /// </summary>
        public void PublishRowUpdates(IReadOnlyList<int> listIndices)
        {
            // Updates after disposal or with no indices are ignored so the completed subject never
            // receives OnNext.
            if (_disposed || listIndices.IsNullOrEmpty()) return;
            _rowUpdates.OnNext(listIndices);
        }

        /// <summary>
        /// Notifies listeners that a specific row has updated data.
        /// </summary>
        public void PublishRowUpdate(MarketWatchDataRow row)
        {
            if (_disposed || row == null) return;
            // A row not in this list has index -1 and is skipped rather than published.
            var index = IndexOf(row);
            if (index < 0) return;
            _rowUpdates.OnNext(new[] { index });
        }

        /// <summary>
        /// Adds a group row at the end of the flat list.
        /// </summary>
        public void AddGroup(GroupingRowViewModel group)
        {
            // List-changed events are suppressed while adding, so the grid is not told about the
            // new row by this call.
            using (this.SuspendEvents())
                Add(group);
        }

        /// <summary>
        /// Adds a row to the end of the flat list.
        /// </summary>
        public void AddInstrumentRow(MarketWatchDataRow row)
        {
            using (this.SuspendEvents())
                Add(row);
        }

        /// <summary>
        /// Clears all rows and resets the RowId counter.
        /// </summary>
        protected override void ClearItems()
        {
            // Resetting the counter is safe only because the list is emptied, so RowIds restart at
            // 1 with nothing to collide with.
            _nextRowId = 1;
            base.ClearItems();
        }

        public void Dispose()
        {
            // Guarded so a second Dispose does not complete or dispose the subject twice.
            if (_disposed) return;
            _disposed = true;
            // Completing first lets subscribers end their streams before the subject is disposed.
            _rowUpdates.OnCompleted();
            _rowUpdates.Dispose();
        }
    }
}
