using System;
using System.Windows;
using System.Windows.Controls;

namespace caltaVan.UI.Locates;

/// <summary>
/// Attached property that makes a WPF DataGrid select and scroll to the row matching
/// a given symbol whenever its <see cref="SymbolProperty"/> is assigned and the
/// control is loaded or becomes visible, retrying while the row is not yet available.
/// </summary>
public static class DataGridBringIntoViewBehavior
{
    /// <summary>
    /// Backing dependency property for the attached Symbol value.
    /// </summary>
    public static readonly DependencyProperty SymbolProperty =
        DependencyProperty.RegisterAttached("Symbol", typeof(string), typeof(DataGridBringIntoViewBehavior),
            new PropertyMetadata(null, OnSymbolChanged));

    /// <summary>
    /// Gets the symbol the DataGrid should bring into view.
    /// </summary>
    /// <param name="obj">Dependency object hosting the attached symbol value, normally the <see cref="DataGrid" />.</param>
    /// <returns>The stored symbol, or null.</returns>
    public static string? GetSymbol(DependencyObject obj)
    {
        return (string?)obj.GetValue(SymbolProperty);
    }

    /// <summary>
    /// Sets the symbol the DataGrid should bring into view.
    /// </summary>
    /// <param name="obj">Dependency object hosting the attached symbol value, normally the <see cref="DataGrid" />.</param>
    /// <param name="value">Symbol that identifies the row.</param>
    public static void SetSymbol(DependencyObject obj, string value)
    {
        obj.SetValue(SymbolProperty, value);
    }

    /// <summary>
    /// Re-subscribes the grid's visibility and load handlers and schedules a scroll for a non-empty symbol.
    /// </summary>
    /// <param name="d">Dependency object the symbol was set on.</param>
    /// <param name="e">Property change data.</param>
    private static void OnSymbolChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not DataGrid dg)
            return;

        // Unsubscribing first keeps exactly one handler of each kind however often the symbol
        // changes, and clearing the symbol leaves none.
        dg.IsVisibleChanged -= OnIsVisibleChanged;
        dg.Loaded -= OnLoaded;

        var symbol = e.NewValue as string;
        // A null or empty symbol only detaches the handlers; the current selection is left as it
        // is.
        if (symbol is null or "")
            return;

        dg.IsVisibleChanged += OnIsVisibleChanged;
        dg.Loaded += OnLoaded;

        ScheduleScroll(dg, symbol);
    }

    /// <summary>
    /// Schedules a scroll when the grid becomes visible and has a symbol.
    /// </summary>
    /// <param name="sender">The DataGrid.</param>
    /// <param name="e">Property change data.</param>
    private static void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (sender is DataGrid dg && dg.IsVisible)
        {
            var symbol = GetSymbol(dg);
            if (!string.IsNullOrEmpty(symbol))
                ScheduleScroll(dg, symbol);
        }
    }

    /// <summary>
    /// Schedules a scroll when the grid is loaded and has a symbol.
    /// </summary>
    /// <param name="sender">The DataGrid.</param>
    /// <param name="e">Event data.</param>
    private static void OnLoaded(object sender, RoutedEventArgs e)
    {
        if (sender is DataGrid dg)
        {
            var symbol = GetSymbol(dg);
            if (!string.IsNullOrEmpty(symbol))
                ScheduleScroll(dg, symbol);
        }
    }

    private static void ScheduleScroll(DataGrid dataGrid, string symbol)
    {
        // Eight retries at ApplicationIdle follow this first ContextIdle pass, so at most nine
        // lookups per trigger.
        dataGrid.Dispatcher.BeginInvoke(() => ScrollToSymbol(dataGrid, symbol, 8),
            System.Windows.Threading.DispatcherPriority.ContextIdle);
    }

    private static void ScrollToSymbol(DataGrid dataGrid, string symbol, int remainingAttempts)
    {
        // A pass scheduled for an older symbol stops here once the property has moved on; the
        // match ignores case.
        if (!string.Equals(GetSymbol(dataGrid), symbol, System.StringComparison.OrdinalIgnoreCase))
            return;
        // An unloaded, hidden or empty grid ends the pass without retrying; the Loaded or
        // IsVisibleChanged handler schedules a new one later.
        if (!dataGrid.IsLoaded || !dataGrid.IsVisible || dataGrid.Items.Count == 0)
            return;

        LocateWatchListViewModel? item = null;
        foreach (var candidate in dataGrid.Items)
        {
            if (candidate is LocateWatchListViewModel model &&
                string.Equals(model.Symbol, symbol, System.StringComparison.OrdinalIgnoreCase))
            {
                item = model;
                break;
            }
        }

        if (item is null)
        {
            // The row may not be in Items yet while the source is still filling, so the lookup is
            // retried.
            Retry(dataGrid, symbol, remainingAttempts);
            return;
        }

        dataGrid.SelectedItem = item;
        dataGrid.ScrollIntoView(item);
        // UpdateLayout forces row generation now, so the container lookup below can succeed in the
        // same pass when virtualization had no row for the item.
        dataGrid.UpdateLayout();

        if (dataGrid.ItemContainerGenerator.ContainerFromItem(item) is not FrameworkElement container)
        {
            Retry(dataGrid, symbol, remainingAttempts);
            return;
        }

        // Bringing the full row rect into view scrolls any enclosing scroll viewer as well, not
        // just the grid's own.
        container.BringIntoView(new Rect(container.RenderSize));
        dataGrid.UpdateLayout();
    }

    private static void Retry(DataGrid dataGrid, string symbol, int remainingAttempts)
    {
        // When retries run out the request is silently dropped; the next load or visibility change
        // starts a fresh budget.
        if (remainingAttempts <= 0)
            return;

        dataGrid.Dispatcher.BeginInvoke(() => ScrollToSymbol(dataGrid, symbol, remainingAttempts - 1),
            System.Windows.Threading.DispatcherPriority.ApplicationIdle);
    }
}
