namespace caltaVan.Core.Columns;

/// <summary>Sort direction of a column; unsorted unless set.</summary>
public enum SortOrder
{
    None,
    Asc,
    Desc
}
