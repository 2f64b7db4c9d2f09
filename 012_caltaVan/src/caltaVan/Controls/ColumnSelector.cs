using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using caltaVan.Core.Columns;

namespace caltaVan.Controls;

/// <summary>
/// Shows GroupedColumns filtered by SearchText through FilteredGroupedColumns, which the template
/// is expected to bind to.
/// </summary>
public class ColumnSelector : Control
{
    public static readonly DependencyProperty SearchTextProperty = DependencyProperty.Register(
        nameof(SearchText),
        typeof(string),
        typeof(ColumnSelector),
        new PropertyMetadata(string.Empty, (o, _) => ((ColumnSelector)o).OnSearchTextChanged()));

    public static readonly DependencyProperty GroupedColumnsProperty = DependencyProperty.Register(
        nameof(GroupedColumns),
        typeof(IReadOnlyList<GroupedColumns>),
        typeof(ColumnSelector),
        new PropertyMetadata(null, (o, _) => ((ColumnSelector)o).OnGroupedColumnsChanged()));

    public static readonly DependencyProperty FilteredGroupedColumnsProperty = DependencyProperty.Register(
        nameof(FilteredGroupedColumns),
        typeof(IReadOnlyList<GroupedColumns>),
        typeof(ColumnSelector),
        new PropertyMetadata(null));

    static ColumnSelector()
    {
        var ty = typeof(ColumnSelector);
        DefaultStyleKeyProperty.OverrideMetadata(ty, new FrameworkPropertyMetadata(ty));
    }

    public string SearchText
    {
        get => (string)GetValue(SearchTextProperty);
        set => SetValue(SearchTextProperty, value);
    }

    /// <summary>
    /// Source of truth for available groups and columns. Visible contents are
    /// derived from this in <see cref="FilteredGroupedColumns"/> based on <see cref="SearchText"/>.
    /// </summary>
    public IReadOnlyList<GroupedColumns> GroupedColumns
    {
        get => (IReadOnlyList<GroupedColumns>)GetValue(GroupedColumnsProperty);
        set => SetValue(GroupedColumnsProperty, value);
    }

    /// <summary>
    /// Filtered view of the grouped columns. Rebuilt in response to <see cref="GroupedColumns"/>
    /// and <see cref="SearchText"/> changes, and cleared on unload.
    /// </summary>
    public IReadOnlyList<GroupedColumns> FilteredGroupedColumns
    {
        get => (IReadOnlyList<GroupedColumns>)GetValue(FilteredGroupedColumnsProperty);
        set => SetValue(FilteredGroupedColumnsProperty, value);
    }

    public ColumnSelector()
    {
        Loaded += OnLoaded;
        Unloaded += OnUnloaded;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        RebuildVisibleGroups();
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        // Clear the derived list on unload unless it is the source list itself.
        if (!ReferenceEquals(FilteredGroupedColumns, GroupedColumns))
        {
            FilteredGroupedColumns = null;
        }
    }

    private void OnSearchTextChanged()
    {
        RebuildVisibleGroups();
    }

    private void OnGroupedColumnsChanged()
    {
        RebuildVisibleGroups();
    }

    /// <summary>
    /// Derive <see cref="FilteredGroupedColumns"/> from the current <see cref="GroupedColumns"/>
    /// (the source) filtered by <see cref="SearchText"/>. Groups with no matching columns are dropped
    /// so the popup only shows things the user can act on.
    /// </summary>
    private void RebuildVisibleGroups()
    {
        // A null source yields an empty list, not null, so bindings always see a list.
        var results = new List<GroupedColumns>();
        var source = GroupedColumns;
        if (source == null)
        {
            FilteredGroupedColumns = results;
            return;
        }

        // Whitespace-only search text counts as no filter, and the source is passed through as is
        // without copying.
        var filter = SearchText?.Trim() ?? string.Empty;
        if (filter.Length == 0)
        {
            FilteredGroupedColumns = source;
            return;
        }

        foreach (var group in source)
        {
            // Matching is a case-insensitive substring of the header; null Columns and null
            // headers never match.
            var matched = (group.Columns ?? System.Array.Empty<Column>())
                .Where(c => c.Header?.Contains(filter, System.StringComparison.OrdinalIgnoreCase) == true)
                .ToList();
            if (matched.Count == 0)
            {
                continue;
            }
            // New group objects are built so the source groups keep their full column lists.
            results.Add(new GroupedColumns(group.Group) { Columns = matched });
        }
        FilteredGroupedColumns = results;
    }
}
