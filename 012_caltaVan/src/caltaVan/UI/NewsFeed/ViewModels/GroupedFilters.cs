/*
 * Holds the filters shown under one group heading; a null or empty group name hides the heading.
 */
namespace caltaVan.UI.NewsFeed.ViewModels;

public class GroupedFilters(string group)
{
    public string Group { get; } = group;

    public bool HideGroup => string.IsNullOrEmpty(Group);

    public required IReadOnlyList<FilterViewModel> Filters { get; init; }
}
