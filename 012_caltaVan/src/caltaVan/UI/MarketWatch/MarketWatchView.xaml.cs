/*
 * Code-behind for a DevExpress tree-list market watch grid that sets up its columns and turns grid
 * input into commands on the MarketWatchViewModel found in DataContext. When the view loads and
 * whenever the column set changes, every column gets text edit settings with trimmed-text tooltips
 * off, and only the Symbol column stays editable. Editor events limit editing to Symbol cells of
 * plain data rows. Double-click, Enter and Delete run OpenItemCommand or DeleteRowCommand after
 * CanExecute passes, while group rows toggle their expansion instead. Context-menu handlers find
 * the group row through the menu item or the element it was opened on.
 */
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using caltaVan.Core.DevExpress;
using caltaVan.UI.MarketWatch.Grouping;
using System;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace caltaVan.UI.MarketWatch;

public partial class MarketWatchView
{
    public MarketWatchView()
    {
        InitializeComponent();
        Loaded += OnLoaded;
        // Columns added after load also get the settings, because each change reapplies them to
        // every column.
        MarketWatchGrid.Columns.CollectionChanged += (_, _) => DisableTrimmedTextTooltips();
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        // This runs once, since later column changes are covered by the CollectionChanged handler.
        Loaded -= OnLoaded;
        DisableTrimmedTextTooltips();
    }

    private void DisableTrimmedTextTooltips()
    {
        // If the resource is missing, the Symbol column stays editable but keeps its current edit
        // template.
        var symbolEditTemplate = TryFindResource("MarketWatch.CellEdit.Symbol") as DataTemplate;

        foreach (var column in MarketWatchGrid.Columns)
        {
            // Any column whose settings are not TextEditSettings, including other editor types,
            // gets fresh TextEditSettings, and its old settings are dropped.
            if (column.EditSettings is not TextEditSettings editSettings)
            {
                editSettings = new TextEditSettings();
                column.EditSettings = editSettings;
            }

            editSettings.ShowTooltipForTrimmedText = false;
            var isSymbolColumn = column.FieldName == "Symbol";
            column.AllowEditing = isSymbolColumn ? DefaultBoolean.True : DefaultBoolean.False;
            if (isSymbolColumn && symbolEditTemplate != null)
            {
                column.CellEditTemplate = symbolEditTemplate;
            }
        }
    }

    private void OnTreeListShowingEditor(object sender, TreeListShowingEditorEventArgs e)
    {
        // Because `not` binds tighter than `or`, editing is cancelled when the row is not a
        // MarketWatchDataRow or when it is a GroupingRowViewModel.
        if (e.Column?.FieldName != "Symbol" || MarketWatchGrid.GetRow(e.RowHandle) is not MarketWatchDataRow
            or GroupingRowViewModel)
        {
            e.Cancel = true;
        }
    }

    private void OnTreeListShownEditor(object sender, TreeListEditorEventArgs e)
    {
        if (e.Column?.FieldName != "Symbol" || e.Editor is not TextEdit textEdit)
        {
            return;
        }

        var rowSymbol = (MarketWatchGrid.GetRow(e.RowHandle) as MarketWatchDataRow)?.Symbol;
        // The Text property is the fallback when EditValue is not a string. The match ignores
        // case, so "abc" against a row symbol of "ABC" selects all the text.
        if (string.Equals(textEdit.EditValue as string ?? textEdit.Text, rowSymbol, StringComparison.OrdinalIgnoreCase))
        {
            textEdit.SelectAll();
        }
    }

    private void OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
    {
        // A double-click during editing is swallowed, so it does not also open the item.
        if (TreeList.IsEditing)
        {
            e.Handled = true;
            return;
        }

        if (DataContext is not MarketWatchViewModel viewModel)
        {
            return;
        }

        // The view model's SelectedRow is used when the grid's current item is not a
        // MarketWatchDataRow.
        var row = MarketWatchGrid.CurrentItem as MarketWatchDataRow ?? viewModel.SelectedRow;
        if (!viewModel.OpenItemCommand.CanExecute(row))
        {
            return;
        }

        viewModel.OpenItemCommand.Execute(row);
    }

    private void OnTreeListPreviewKeyDown(object sender, KeyEventArgs e)
    {
        // While an editor is active, keys go to the editor, so Delete or Enter typed into the
        // Symbol cell never reaches the row commands.
        if (TreeList.IsEditing)
        {
            return;
        }

        if (DataContext is not MarketWatchViewModel viewModel)
        {
            return;
        }

        if (e.Key == Key.Delete)
        {
            if (viewModel.DeleteRowCommand.CanExecute(viewModel.SelectedRow))
            {
                viewModel.DeleteRowCommand.Execute(viewModel.SelectedRow);
                // The key is marked handled only when the delete actually runs; otherwise it
                // passes on to the grid.
                e.Handled = true;
            }

            return;
        }

        if (e.Key != Key.Enter)
        {
            return;
        }

        var row = MarketWatchGrid.CurrentItem as MarketWatchDataRow ?? viewModel.SelectedRow;
        if (row is GroupingRowViewModel groupingRow)
        {
            groupingRow.IsExpanded = !groupingRow.IsExpanded;
            e.Handled = true;
            return;
        }
        if (!viewModel.OpenItemCommand.CanExecute(row))
        {
            return;
        }

        viewModel.OpenItemCommand.Execute(row);
        e.Handled = true;
    }

    private void OnGroupRowMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
        // Only the second click of a double-click toggles the group, and single clicks pass
        // through.
        if (e.ClickCount != 2)
        {
            return;
        }

        var groupRow = ResolveGroupingRowFromElement(sender as FrameworkElement);
        if (groupRow == null)
        {
            return;
        }

        groupRow.IsExpanded = !groupRow.IsExpanded;
        e.Handled = true;
    }

    private void OnEditGroupClick(object sender, RoutedEventArgs e)
    {
        if (ResolveGroupingRow(sender) is not { } groupRow ||
            DataContext is not MarketWatchViewModel viewModel)
        {
            return;
        }

        if (viewModel.EditGroupCommand.CanExecute(groupRow))
        {
            viewModel.EditGroupCommand.Execute(groupRow);
        }
    }

    private void OnDeleteGroupClick(object sender, RoutedEventArgs e)
    {
        if (ResolveGroupingRow(sender) is not { } groupRow ||
            DataContext is not MarketWatchViewModel viewModel)
        {
            return;
        }

        // Groups are deleted through the same DeleteRowCommand that the Delete key uses.
        if (viewModel.DeleteRowCommand.CanExecute(groupRow))
        {
            viewModel.DeleteRowCommand.Execute(groupRow);
        }
    }

    private static GroupingRowViewModel? ResolveGroupingRowFromElement(FrameworkElement? element)
    {
        // Lookup order is the element's Tag, then its DataContext, then the Row inside a RowData
        // DataContext.
        return element?.Tag as GroupingRowViewModel ??
               (element?.DataContext as GroupingRowViewModel ??
                (element?.DataContext is DevExpress.Xpf.Grid.RowData rowData ? rowData.Row as GroupingRowViewModel : null));
    }

    private static GroupingRowViewModel? ResolveGroupingRow(object sender)
    {
        if (sender is MenuItem menuItem && menuItem.Tag is GroupingRowViewModel groupRow)
        {
            return groupRow;
        }

        // A menu item with no group in its Tag falls back to the element its ContextMenu was
        // opened on.
        if (sender is MenuItem { Parent: ContextMenu { PlacementTarget: FrameworkElement placementTarget } })
        {
            return ResolveGroupingRowFromElement(placementTarget);
        }

        return null;
    }
}
