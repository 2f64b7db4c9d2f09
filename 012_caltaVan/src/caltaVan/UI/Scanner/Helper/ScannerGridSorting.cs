#pragma warning disable CS0618 // the request editor orders by the obsolete ScannerOrderBy record
using System.Windows;
using DevExpress.Data;
using DevExpress.Xpf.Grid;
using caltaVan.UI.Scanner.Service;

namespace caltaVan.UI.Scanner.Helper;

/// <summary>
/// Hands the results grid's sort to the scan: the scanner engine orders the results, so sorting
/// by a column asks for the results in that order (the first sorted column; none clears the
/// order).
/// </summary>
public static class ScannerGridSorting
{
    public static readonly DependencyProperty RequestProperty = DependencyProperty.RegisterAttached(
        "Request", typeof(ScannerRequestViewModel), typeof(ScannerGridSorting), new PropertyMetadata(null, OnRequestChanged));

    public static ScannerRequestViewModel GetRequest(DependencyObject element) => (ScannerRequestViewModel)element.GetValue(RequestProperty);

    public static void SetRequest(DependencyObject element, ScannerRequestViewModel value) => element.SetValue(RequestProperty, value);

    private static void OnRequestChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not GridControl grid)
            return;
        grid.EndSorting -= OnEndSorting;
        if (e.NewValue != null)
            grid.EndSorting += OnEndSorting;
    }

    /// <summary>
    /// The order last handed to the scan: the grid sorts each answer's rows again, which asks for no
    /// new order (else a preset picked after a column sort would be scanned in that column's order).
    /// </summary>
    private static readonly DependencyProperty HandedOrderProperty = DependencyProperty.RegisterAttached(
        "HandedOrder", typeof(object), typeof(ScannerGridSorting), new PropertyMetadata(null));

    private static void OnEndSorting(object sender, RoutedEventArgs e)
    {
        var grid = (GridControl)sender;
        var sort = grid.SortInfo.FirstOrDefault();
        var orderBy = sort == null
            ? ScannerOrderBy.Empty
            : new ScannerOrderBy(sort.FieldName, sort.SortOrder == ColumnSortOrder.Descending ? FilterSortDirection.Desc : FilterSortDirection.Asc);
        if (Equals(grid.GetValue(HandedOrderProperty), orderBy))
            return;
        grid.SetValue(HandedOrderProperty, orderBy);
        GetRequest(grid)?.UpdateOrdering(orderBy);
    }
}
