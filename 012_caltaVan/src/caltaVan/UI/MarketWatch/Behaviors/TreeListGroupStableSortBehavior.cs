/*
 * Replaces the grid's sorting with its own comparer for every column. When sorting starts, a
 * snapshot maps each RowId to its position in Rows. Any comparison involving a grouping row uses
 * those positions, so grouping rows keep their collection order. Other row pairs are compared by
 * field value, read through reflection when needed. A change to the columns collection makes every
 * column custom-sorted again and re-checks the view hook.
 */
using System.Collections;
using System.Reflection;
using DevExpress.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using DevExpress.XtraGrid;
using caltaVan.Core;
using System.Windows;

namespace caltaVan.UI.MarketWatch.Behaviors;

public sealed class TreeListGroupStableSortBehavior : caltaVan.Core.Behaviors.AbstractDisposableBehavior<GridControl>
{
    public static readonly DependencyProperty RowsProperty = DependencyProperty.Register(nameof(Rows), typeof(MarketWatchResults), typeof(TreeListGroupStableSortBehavior), new PropertyMetadata(null));

    private TreeListView? _treeListView;
    /// <summary>
    /// Built in OnStartSorting and read by CustomColumnSort. If RowIds repeat, the later index
    /// wins. Null means no snapshot, so the fallback ordering is used.
    /// </summary>
    private Dictionary<int, int>? _sortLayoutOrder;
    private bool _columnsHooked;

    public MarketWatchResults? Rows
    {
        get => GetValue(RowsProperty).To<MarketWatchResults>();
        set => SetValue(RowsProperty, value);
    }

    protected override void OnAttach()
    {
        HookColumns();
        HookView();
        // Columns present at attach time are switched to custom mode here. Columns added later are
        // handled through OnColumnsChanged.
        EnsureCustomSortMode();
    }

    protected override void OnDispose()
    {
        UnhookColumns();
        UnhookView();
        _sortLayoutOrder = null;
        base.OnDispose();
    }

    private void HookColumns()
    {
        if (AssociatedObject == null || _columnsHooked)
        {
            return;
        }

        AssociatedObject.Columns.CollectionChanged += OnColumnsChanged;
        _columnsHooked = true;
    }

    private void UnhookColumns()
    {
        if (!_columnsHooked || AssociatedObject == null)
        {
            return;
        }

        AssociatedObject.Columns.CollectionChanged -= OnColumnsChanged;
        _columnsHooked = false;
    }

    private void OnColumnsChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        EnsureCustomSortMode();
    }

    private void HookView()
    {
        if (AssociatedObject?.View is not TreeListView treeListView)
        {
            return;
        }

        if (ReferenceEquals(_treeListView, treeListView))
        {
            return;
        }

        UnhookView();
        _treeListView = treeListView;
        _treeListView.StartSorting += OnStartSorting;
        _treeListView.CustomColumnSort += OnCustomColumnSort;
    }

    private void UnhookView()
    {
        if (_treeListView == null)
        {
            return;
        }

        _treeListView.StartSorting -= OnStartSorting;
        _treeListView.CustomColumnSort -= OnCustomColumnSort;
        _treeListView = null;
    }

    private void EnsureCustomSortMode()
    {
        HookView();

        if (AssociatedObject == null)
        {
            return;
        }

        foreach (GridColumn column in AssociatedObject.Columns)
        {
            column.SortMode = ColumnSortMode.Custom;
        }
    }

    private void OnStartSorting(object sender, RoutedEventArgs e)
    {
        // Cleared first so that an empty or missing Rows never leaves a stale snapshot from an
        // earlier sort.
        _sortLayoutOrder = null;

        MarketWatchResults? rows = Rows;
        if (rows == null || rows.Count == 0)
        {
            return;
        }

        Dictionary<int, int> layoutOrder = new(rows.Count);
        for (int index = 0; index < rows.Count; index++)
        {
            layoutOrder[rows[index].RowId] = index;
        }

        _sortLayoutOrder = layoutOrder;
    }

    private void OnCustomColumnSort(object sender, TreeListCustomColumnSortEventArgs e)
    {
        MarketWatchDataRow? row1 = (e.Node1?.Content as MarketWatchDataRow);
        MarketWatchDataRow? row2 = (e.Node2?.Content as MarketWatchDataRow);

        // A grouping row against any other row, grouping or not, is ordered by layout position
        // rather than by column value.
        bool isGroupComparison = row1 is caltaVan.UI.MarketWatch.Grouping.GroupingRowViewModel ||
                                 row2 is caltaVan.UI.MarketWatch.Grouping.GroupingRowViewModel;

        if (isGroupComparison)
        {
            e.Result = CompareLayoutOrder(row1, row2, e.Node1, e.Node2, e.SortOrder);
            e.Handled = true;
            return;
        }

        string? fieldName = e.Column?.FieldName;
        object? value1 = ResolveFieldValue(row1, fieldName, e.Value1);
        object? value2 = ResolveFieldValue(row2, fieldName, e.Value2);

        e.Result = CompareSortValues(value1, value2);
        e.Handled = true;
    }

    private int CompareLayoutOrder(
        MarketWatchDataRow? row1,
        MarketWatchDataRow? row2,
        TreeListNode? node1,
        TreeListNode? node2,
        ColumnSortOrder sortOrder)
    {
        int order = GetLayoutOrder(row1, node1).CompareTo(GetLayoutOrder(row2, node2));
        // Example: positions 2 and 5 give -1 ascending and 1 descending.
        return sortOrder == ColumnSortOrder.Descending ? -order : order;
    }

    private int GetLayoutOrder(MarketWatchDataRow? row, TreeListNode? node)
    {
        if (row != null && _sortLayoutOrder != null && _sortLayoutOrder.TryGetValue(row.RowId, out int order))
        {
            return order;
        }

        // A row missing from the snapshot falls back to the node Id, then the RowId, then 0.
        return node?.Id ?? row?.RowId ?? 0;
    }

    private static object? ResolveFieldValue(
        MarketWatchDataRow? row,
        string? fieldName,
        object? eventValue)
    {
        if (row == null || string.IsNullOrEmpty(fieldName))
        {
            return eventValue;
        }

        // For dotted paths the value read by reflection is preferred and the grid's value is the
        // fallback. For plain names the grid's value comes first.
        if (fieldName.Contains('.', StringComparison.Ordinal))
        {
            return GetNestedValue(row, fieldName) ?? eventValue;
        }

        return eventValue ?? GetNestedValue(row, fieldName);
    }

    private static object? GetNestedValue(object target, string fieldName)
    {
        object? current = target;
        // For "A.B" this reads row.A, then .B on that result. A missing property or a null midway
        // returns null.
        foreach (string segment in fieldName.Split('.'))
        {
            PropertyInfo? property = current?.GetType().GetProperty(segment, BindingFlags.Public | BindingFlags.Instance);
            if (property == null)
            {
                return null;
            }

            current = property.GetValue(current);
        }

        return current;
    }

    private static int CompareSortValues(object? value1, object? value2)
    {
        // Two nulls compare equal here. Boxed value types are separate references, so they
        // continue to the checks below.
        if (ReferenceEquals(value1, value2))
        {
            return 0;
        }

        // Null sorts before any value in ascending order.
        if (value1 == null)
        {
            return -1;
        }

        if (value2 == null)
        {
            return 1;
        }

        if (value1 is IComparable comparable1 && value1.GetType() == value2.GetType())
        {
            return comparable1.CompareTo(value2);
        }

        // Comparer.Default throws ArgumentException on mixed types. For example, 5 against 5L
        // fails inside Int32.CompareTo, so the ordinal string comparison "5" to "5" returns 0.
        try
        {
            return Comparer.Default.Compare(value1, value2);
        }
        catch (ArgumentException)
        {
            return string.CompareOrdinal(value1.ToString(), value2.ToString());
        }
    }
}
