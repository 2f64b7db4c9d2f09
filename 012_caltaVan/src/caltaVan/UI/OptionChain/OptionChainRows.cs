/*
 * Holds option chain rows as a read-only binding list and reports row changes as list indexes
 * through an observable stream. Callers draw increasing row ids from it and publish updates for
 * rows that are still in the list. They can also suspend list events. After disposal the stream is
 * completed and later publishes are ignored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using caltaVan.Binding;
using caltaVan.Core.Behaviors;

namespace caltaVan.UI.OptionChain;

public sealed class OptionChainRows : BindingList<OptionChainNode>, ITreeListIndexUpdateSource, IDisposable
{
    /// <summary>
    /// Allocated ids start at 1, so this value never matches a real row id.
    /// </summary>
    public const int RootParentRowId = 0;

    private readonly Subject<IReadOnlyList<int>> _rowUpdates = new();

    private int _nextRowId = 1;
    private bool _disposed;

    public OptionChainRows()
    {
        AllowEdit = false;
        AllowNew = false;
        RaiseListChangedEvents = true;
    }

    public IObservable<IReadOnlyList<int>> RowUpdates => _rowUpdates.AsObservable();

    public int AllocateRowId() => _nextRowId++;

    public void PublishRowUpdate(OptionChainNode row)
    {
        if (_disposed || row is null)
        {
            return;
        }

        int index = IndexOf(row);
        if (index < 0)
        {
            return;
        }

        _rowUpdates.OnNext(new[] { index });
    }

    public IDisposable Suspend() => this.SuspendEvents();

    public void Dispose()
    {
        if (_disposed)
        {
            return;
        }

        _disposed = true;
        _rowUpdates.OnCompleted();
        _rowUpdates.Dispose();
    }
}
