/*
 * Code-behind for the top list grid. After the first Loaded it hooks SubstituteFilter, which
 * expands humanized number literals in a filter into plain numbers and reparses the result. The
 * display-text handler does the reverse, so users see the humanized form. Pressing Enter runs the
 * view model's SelectItemCommand on the current row when the command allows it.
 */
using DevExpress.Xpf.Grid;
using System.Windows.Input;
using DevExpress.Data;
using caltaVan.Converters;
using DevExpress.Data.Filtering;

namespace caltaVan.Components.TopList;

public partial class TopListView
{
    public TopListView()
    {
        InitializeComponent();
        Loaded += OnLoaded;
    }

    private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
    {
        // Unsubscribes first so the filter handler is attached only once, even if Loaded fires
        // again.
        Loaded -= OnLoaded;
        TopListGrid.SubstituteFilter += OnTopListGridSubstituteFilter;
    }

    private void OnTopListGridSubstituteFilter(object? sender, SubstituteFilterEventArgs e)
    {
        var filter = e.Filter?.ToString();
        if(filter is null)
            return;

        var expanded = NumberHumanizerConverter.ExpandHumanizedLiteralsInFilter(filter);
        // If expansion changed nothing, e.Filter is left as it is and no reparse happens.
        if (string.Equals(filter, expanded, StringComparison.Ordinal))
            return;

        e.Filter = CriteriaOperator.Parse(expanded);
    }

    private void OnCustomFilterDisplayText(object? sender, CustomFilterDisplayTextEventArgs e)
    {
        var filterText = e.Value?.ToString();
        if (string.IsNullOrEmpty(filterText))
            return;

        var humanized = NumberHumanizerConverter.HumanizeNumericLiteralsInFilter(filterText);
        if (!string.Equals(filterText, humanized, StringComparison.Ordinal))
            e.Value = humanized;
    }

    private void OnTableViewPreviewKeyDown(object? sender, KeyEventArgs e)
    {
        if(e.Key != Key.Enter || DataContext is not TopListViewModel viewModel)
            return;

        var item = TopListGrid.CurrentItem as TopListDataRow;
        if (!viewModel.SelectItemCommand.CanExecute(item))
            return;

        viewModel.SelectItemCommand.Execute(item);
        // Marking the event handled keeps the Enter key from routing any further.
        e.Handled = true;
    }
}
