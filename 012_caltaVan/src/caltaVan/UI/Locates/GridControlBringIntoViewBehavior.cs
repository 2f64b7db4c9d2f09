using System;
using System.Windows;
using DevExpress.Xpf.Grid;

namespace caltaVan.UI.Locates;

/// <summary>
/// Attached property that makes a DevExpress <see cref="GridControl"/> focus and scroll to
/// the row matching a given symbol whenever its <see cref="SymbolProperty"/> is assigned
/// and the control is loaded, becomes visible or gets a new items source. The grid
/// counterpart of <c>DataGridBringIntoViewBehavior</c>: it retries through the dispatcher
/// while the row is not yet available and then runs a bounded number of follow-up passes.
/// </summary>
public static class GridControlBringIntoViewBehavior
{
    /// <summary>
    /// Backing dependency property for the attached Symbol value.
    /// </summary>
    public static readonly DependencyProperty SymbolProperty =
        DependencyProperty.RegisterAttached("Symbol", typeof(string), typeof(GridControlBringIntoViewBehavior),
            new PropertyMetadata(null, OnSymbolChanged));

    /// <summary>
    /// Gets the symbol the GridControl should bring into view.
    /// </summary>
    /// <param name="obj">Dependency object hosting the attached symbol value, normally the <see cref="GridControl" />.</param>
    /// <returns>The stored symbol, or null.</returns>
    public static string? GetSymbol(DependencyObject obj)
    {
        return (string?)obj.GetValue(SymbolProperty);
    }

    /// <summary>
    /// Sets the symbol the GridControl should bring into view.
    /// </summary>
    /// <param name="obj">Dependency object hosting the attached symbol value, normally the <see cref="GridControl" />.</param>
    /// <param name="value">Symbol that identifies the row.</param>
    public static void SetSymbol(DependencyObject obj, string? value)
    {
        obj.SetValue(SymbolProperty, value);
    }

    /// <summary>
    /// Re-subscribes the grid's visibility, load and items-source handlers and schedules a scroll
    /// for a non-empty symbol.
    /// </summary>
    /// <param name="d">Dependency object the symbol was set on.</param>
    /// <param name="e">Property change data.</param>
    private static void OnSymbolChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not GridControl grid)
            return;

        grid.IsVisibleChanged -= OnIsVisibleChanged;
        grid.Loaded -= OnLoaded;
        // ItemsSourceChanged is also tracked because a replaced source makes the row exist only
        // after the swap.
        grid.ItemsSourceChanged -= OnItemsSourceChanged;

        var symbol = e.NewValue as string;
        // A null or empty symbol only detaches the handlers and leaves focus where it is.
        if (symbol is null or "")
            return;

        grid.IsVisibleChanged += OnIsVisibleChanged;
        grid.Loaded += OnLoaded;
        grid.ItemsSourceChanged += OnItemsSourceChanged;

        ScheduleScroll(grid, symbol);
    }

    /// <summary>
    /// Schedules a scroll when the grid becomes visible.
    /// </summary>
    /// <param name="sender">The GridControl.</param>
    /// <param name="e">Property change data.</param>
    private static void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (sender is GridControl grid && grid.IsVisible)
            TryScheduleScroll(grid);
    }

    /// <summary>
    /// Schedules a scroll when the grid is loaded.
    /// </summary>
    /// <param name="sender">The GridControl.</param>
    /// <param name="e">Event data.</param>
    private static void OnLoaded(object sender, RoutedEventArgs e)
    {
        if (sender is GridControl grid)
            TryScheduleScroll(grid);
    }

    /// <summary>
    /// Schedules a scroll when the grid's items source is replaced.
    /// </summary>
    /// <param name="sender">The GridControl.</param>
    /// <param name="e">Event data.</param>
    private static void OnItemsSourceChanged(object sender, RoutedEventArgs e)
    {
        if (sender is GridControl grid)
            TryScheduleScroll(grid);
    }

    /// <summary>
    /// Schedules a scroll only when the grid has a non-empty symbol.
    /// </summary>
    /// <param name="grid">The grid whose attached symbol is checked.</param>
    private static void TryScheduleScroll(GridControl grid)
    {
        var symbol = GetSymbol(grid);
        if (!string.IsNullOrEmpty(symbol))
            ScheduleScroll(grid, symbol);
    }

    private static void ScheduleScroll(GridControl grid, string symbol)
    {
        // Budgets: 8 retries while the row cannot be resolved, then 6 follow-up passes; each
        // follow-up runs with no retries left.
        grid.Dispatcher.BeginInvoke(() => ScrollToSymbol(grid, symbol, 8, 6),
            System.Windows.Threading.DispatcherPriority.ContextIdle);
    }

    /// <summary>
    /// Focuses the symbol's row, anchors it at the top of the viewport and scrolls it into view,
    /// retrying while the grid or row is not ready, then runs a follow-up pass.
    /// </summary>
    /// <param name="grid">The grid holding the row.</param>
    /// <param name="symbol">The ticker to bring into view.</param>
    /// <param name="remainingAttempts">Number of retries left while the row cannot be resolved.</param>
    /// <param name="remainingPins">Number of follow-up passes left.</param>
    private static void ScrollToSymbol(GridControl grid, string symbol, int remainingAttempts, int remainingPins)
    {
        if (!string.Equals(GetSymbol(grid), symbol, StringComparison.OrdinalIgnoreCase))
            return;
        // Unlike the DataGrid version, a hidden or empty grid still retries, since the grid may
        // fill its rows later.
        if (!grid.IsLoaded || !grid.IsVisible || grid.VisibleRowCount == 0)
        {
            Retry(grid, symbol, remainingAttempts, remainingPins);
            return;
        }

        // TopRowIndex and FocusedRowHandle need a TableView; other views are retried until the
        // budget is spent.
        if (grid.View is not TableView view)
        {
            Retry(grid, symbol, remainingAttempts, remainingPins);
            return;
        }

        var item = FindWatchListItem(grid, symbol);
        if (item is null)
        {
            Retry(grid, symbol, remainingAttempts, remainingPins);
            return;
        }

        int handle = grid.FindRow(item);
        // FindRow returns int.MinValue when the item has no row handle yet, e.g. before the grid
        // has processed a new source.
        if (handle == int.MinValue)
        {
            Retry(grid, symbol, remainingAttempts, remainingPins);
            return;
        }

        view.FocusedRowHandle = handle;

        // Anchor the row at the top of the viewport when the handle maps to a visible index.
        int visibleIndex = grid.GetRowVisibleIndexByHandle(handle);
        // A negative visible index, such as a row inside a collapsed group, skips anchoring and
        // leaves only ScrollIntoView.
        if (visibleIndex >= 0)
            view.TopRowIndex = visibleIndex;

        view.ScrollIntoView(item);
        // Follow-up passes repeat the focus and scroll, so the row stays in place if later layout
        // or data loading shifts the viewport.
        Pin(grid, symbol, remainingPins);
    }

    /// <summary>
    /// Finds the watch-list row for the symbol by walking the grid's ItemsSource.
    /// </summary>
    /// <param name="grid">The grid whose ItemsSource holds the watch-list rows.</param>
    /// <param name="symbol">The ticker to find.</param>
    private static LocateWatchListViewModel? FindWatchListItem(GridControl grid, string symbol)
    {
        // The search walks ItemsSource, not visible rows, so filtered or grouped rows can still be
        // found; FindRow then decides if a handle exists.
        if (grid.ItemsSource is not System.Collections.IEnumerable items)
            return null;

        LocateWatchListViewModel? found = null;
        foreach (var candidate in items)
        {
            if (candidate is LocateWatchListViewModel model &&
                string.Equals(model.Symbol, symbol, StringComparison.OrdinalIgnoreCase))
            {
                found = model;
                break;
            }
        }

        return found;
    }

    /// <summary>
    /// Reschedules a scroll retry when one remains; otherwise falls through to the finite pin pass.
    /// </summary>
    private static void Retry(GridControl grid, string symbol, int remainingAttempts, int remainingPins)
    {
        if (remainingAttempts > 0)
        {
            grid.Dispatcher.BeginInvoke(() => ScrollToSymbol(grid, symbol, remainingAttempts - 1, remainingPins),
                System.Windows.Threading.DispatcherPriority.ApplicationIdle);
        }
        else
        {
            // An exhausted retry budget still spends a follow-up pass, so a failing lookup ends
            // after at most 8 + 6 further passes.
            Pin(grid, symbol, remainingPins);
        }
    }

    /// <summary>
    /// Schedules another pass while the finite budget of follow-up passes lasts.
    /// </summary>
    private static void Pin(GridControl grid, string symbol, int remainingPins)
    {
        if (remainingPins <= 0)
            return;

        // Passing zero retries means each follow-up pass either succeeds or consumes another pin,
        // keeping the total bounded.
        grid.Dispatcher.BeginInvoke(() => ScrollToSymbol(grid, symbol, 0, remainingPins - 1),
            System.Windows.Threading.DispatcherPriority.ContextIdle);
    }
}
