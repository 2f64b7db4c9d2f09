/*
 * Holds the columns a view binds to as a change-notifying BindingList, plus optional named groups
 * that each wrap a read-only list of columns.
 */
using System.ComponentModel;

using CommunityToolkit.Mvvm.ComponentModel;

namespace caltaVan.Core.Columns;

public class GroupedColumns
{
    public GroupedColumns(string group)
    {
        Group = group;
    }
    public string Group { get; }
    public required IReadOnlyList<Column> Columns { get; init; }
}

public class ColumnDefinitionViewModel : ObservableObject
{
    public BindingList<Column> Columns { get; set; } = null!;
    
    public IReadOnlyList<GroupedColumns>? Groups { get; set; }
}
