/*
 * Scrolls the grid to the Target item each time Request changes to a positive number. The scroll
 * is deferred until the dispatcher is idle. If the item's row does not exist yet, the lookup is
 * retried at ApplicationIdle up to eight more times.
 */
using caltaVan.Core.Behaviors;
using caltaVan.Core;
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Threading;

namespace caltaVan.UI.MarketWatch.Behaviors;

public sealed class TreeListBringIntoViewBehavior : AbstractDisposableBehavior<GridControl>
{
    public static readonly DependencyProperty TargetProperty = DependencyProperty.Register(nameof(Target), typeof(object), typeof(TreeListBringIntoViewBehavior), new PropertyMetadata(null!));

    /// <summary>
    /// Change notification only fires when the value differs, so callers must supply a new number,
    /// such as an incremented counter, for each request.
    /// </summary>
    public static readonly DependencyProperty RequestProperty = DependencyProperty.Register(nameof(Request), typeof(long), typeof(TreeListBringIntoViewBehavior), new PropertyMetadata(0L, OnRequestChanged));

    public object Target
    {
        get => GetValue(TargetProperty);
        set => SetValue(TargetProperty, value);
    }

    public long Request
    {
        get => GetValue(RequestProperty).To<long>();
        set => SetValue(RequestProperty, value);
    }

    private static void OnRequestChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (e.NewValue is long request && request > 0)
        {
            d.To<TreeListBringIntoViewBehavior>().ScheduleScroll();
        }
    }

    private void ScheduleScroll()
    {
        if (AssociatedObject == null)
        {
            return;
        }

        GridControl grid = AssociatedObject;
        // Target is read when the deferred call runs, not when the request arrives, so the latest
        // Target wins.
        grid.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, () =>
        {
            if (Target == null)
            {
                return;
            }

            ScrollToTarget(grid, Target, 8);
        });
    }

    private static void ScrollToTarget(GridControl grid, object target, int remainingAttempts)
    {
        if (grid.View is not TreeListView treeListView)
        {
            return;
        }

        int rowHandle = grid.FindRow(target);
        // FindRow returns int.MinValue for an item that has no row yet. That case re-queues itself
        // with one fewer attempt, for nine attempts in total.
        if (rowHandle == int.MinValue)
        {
            if (remainingAttempts > 0)
            {
                grid.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, () => ScrollToTarget(grid, target, remainingAttempts - 1));
            }

            return;
        }

        treeListView.FocusedRowHandle = rowHandle;

        // The row is first placed at the top of the viewport, then ScrollIntoView makes sure it is
        // visible.
        int visibleIndex = grid.GetRowVisibleIndexByHandle(rowHandle);
        if (visibleIndex >= 0)
        {
            treeListView.TopRowIndex = visibleIndex;
        }

        treeListView.ScrollIntoView(target);
    }
}
