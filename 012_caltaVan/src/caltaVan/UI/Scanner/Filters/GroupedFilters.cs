namespace caltaVan.UI.Scanner.Filters;

/// <summary>
/// The filters of one heading of the scanner's filter editor.
/// </summary>
public class GroupedFilters(string group)
{
    public string Group { get; } = group;

    public required IReadOnlyList<FilterViewModel> Filters { get; init; }
}
