/*
 * Query helpers over columns: sorted columns by SortIndex, visible bindings by Index, and lookup
 * by exact binding name. All but GetVisibleColumnNames return deferred queries.
 */
namespace caltaVan.Core.Columns;

public static class ColumnDefinitionViewModelExtensions
{
    public static IEnumerable<Column> SortedColumns(this IEnumerable<Column> columns)
    {
        ArgumentNullException.ThrowIfNull(columns);
        // Negative sort indexes are dropped, so indexes 2, -1 and 0 yield the columns with 0 and
        // then 2; the query is evaluated only when enumerated, so it sees later SortIndex changes.
        return columns.Where(static c => c.SortIndex >= 0).OrderBy(static c => c.SortIndex);
    }

    public static IEnumerable<Column> SortedColumns(this ColumnDefinitionViewModel columnDefinitionViewModel)
    {
        ArgumentNullException.ThrowIfNull(columnDefinitionViewModel);
        return columnDefinitionViewModel.Columns.Where(static c => c.SortIndex >= 0).OrderBy(static c => c.SortIndex);
    }

    /// <summary>
    /// The bindings of the shown columns, in their order.
    /// </summary>
    public static IReadOnlyList<string> GetVisibleColumnNames(this ColumnDefinitionViewModel columnDefinitionViewModel)
    {
        ArgumentNullException.ThrowIfNull(columnDefinitionViewModel);
        // Hidden columns are dropped before ordering; OrderBy is stable, so equal Index values
        // keep list order.
        return columnDefinitionViewModel.Columns.Where(static c => c.Visible).OrderBy(static c => c.Index).Select(static c => c.Binding).ToList();
    }

    public static Column? ColumnByField(this ColumnDefinitionViewModel columnDefinitionViewModel, string fieldName)
    {
        ArgumentNullException.ThrowIfNull(columnDefinitionViewModel);
        // The comparison is ordinal, so case must match; among duplicate bindings the first wins,
        // and null is returned when none matches.
        return columnDefinitionViewModel.Columns.FirstOrDefault(c => string.Equals(c.Binding, fieldName, StringComparison.Ordinal));
    }
}
