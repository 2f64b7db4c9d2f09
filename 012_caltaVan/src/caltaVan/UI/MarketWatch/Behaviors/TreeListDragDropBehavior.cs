/*
 * Rejects drag-and-drop onto the inside of ordinary market-watch rows. Drops inside grouping rows,
 * and drops before or after any row, are left to the grid. The handler is attached only to the
 * TreeListView present when the behavior attaches, and is detached on dispose.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using System.Windows;

namespace caltaVan.UI.MarketWatch.Behaviors;

public sealed class TreeListDragDropBehavior : caltaVan.Core.Behaviors.AbstractDisposableBehavior<GridControl>
{
    private TreeListView? _treeListView;

    protected override void OnAttach()
    {
        HookView();
    }

    protected override void OnDispose()
    {
        UnhookView();
        base.OnDispose();
    }

    private void HookView()
    {
        if (AssociatedObject?.View is not TreeListView treeListView)
        {
            return;
        }

        // Hooking the same view twice would subscribe the handler twice, so the current view is
        // detected and skipped.
        if (ReferenceEquals(_treeListView, treeListView))
        {
            return;
        }

        UnhookView();
        _treeListView = treeListView;
        _treeListView.DragRecordOver += OnDragRecordOver;
    }

    private void UnhookView()
    {
        if (_treeListView == null)
        {
            return;
        }

        _treeListView.DragRecordOver -= OnDragRecordOver;
        _treeListView = null;
    }

    private static void OnDragRecordOver(object? sender, DragRecordOverEventArgs e)
    {
        if (e.DropPosition != DropPosition.Inside ||
            e.TargetRecord is not MarketWatchDataRow row ||
            row is caltaVan.UI.MarketWatch.Grouping.GroupingRowViewModel)
        {
            return;
        }

        // Setting Handled stops the grid's default drop handling for this position and shows the
        // no-drop cursor.
        e.Effects = DragDropEffects.None;
        e.Handled = true;
    }
}
