using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace caltaVan.UI.Locates;

/// <summary>
/// Lets a click on an already-selected DataGrid row clear the selection, unless the
/// click lands on a button or text box inside the row.
/// </summary>
public static class DataGridSelectionBehavior
{
    /// <summary>
    /// Backing dependency property for allowing a selected grid row to be deselected by clicking it.
    /// </summary>
    public static readonly DependencyProperty AllowDeselectProperty =
        DependencyProperty.RegisterAttached(
            "AllowDeselect",
            typeof(bool),
            typeof(DataGridSelectionBehavior),
            new PropertyMetadata(false, OnAllowDeselectChanged));

    /// <summary>
    /// Gets whether clicking a selected DataGrid row may clear selection.
    /// </summary>
    /// <param name="obj">Dependency object hosting the attached value, normally the <see cref="DataGrid" />.</param>
    /// <returns>The stored value.</returns>
    public static bool GetAllowDeselect(DependencyObject obj)
    {
        return (bool)obj.GetValue(AllowDeselectProperty);
    }

    /// <summary>
    /// Sets whether clicking a selected DataGrid row may clear selection.
    /// </summary>
    /// <param name="obj">Dependency object hosting the attached value, normally the <see cref="DataGrid" />.</param>
    /// <param name="value">True to allow deselecting by click.</param>
    public static void SetAllowDeselect(DependencyObject obj, bool value)
    {
        obj.SetValue(AllowDeselectProperty, value);
    }

    private static void OnAllowDeselectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not DataGrid dataGrid)
            return;

        dataGrid.PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
        // Removing before adding keeps a single handler when the property is set to true more than
        // once.
        if ((bool)e.NewValue)
            dataGrid.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
    }

    private static void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (sender is not DataGrid dataGrid || e.OriginalSource is not DependencyObject source)
            return;

        // Buttons and text boxes inside a row keep their normal click so editing or actions do not
        // clear the selection.
        if (IsInteractiveControl(source))
            return;

        // Clicks outside any row, or on an unselected row, keep default handling so normal
        // selection still works.
        if (FindAncestor<DataGridRow>(source)?.IsSelected != true)
            return;

        dataGrid.UnselectAll();
        // Marking the event handled stops the grid's own handling from re-selecting the row just
        // cleared.
        e.Handled = true;
    }

    private static bool IsInteractiveControl(DependencyObject source)
    {
        for (var current = source; current is not null; current = VisualTreeHelper.GetParent(current))
        {
            // The walk stops at the row, so controls outside the row do not count as interactive
            // here.
            if (current is DataGridRow)
                return false;

            if (current is ButtonBase || current is TextBoxBase)
            {
                return true;
            }
        }

        return false;
    }

    private static T? FindAncestor<T>(DependencyObject source)
        where T : DependencyObject
    {
        for (var current = source; current is not null; current = VisualTreeHelper.GetParent(current))
        {
            if (current is T ancestor)
                return ancestor;
        }

        return null;
    }
}
