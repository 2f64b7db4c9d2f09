namespace caltaVan.UI.Scanner.Service;

/// <summary>
/// The direction a scanner request sorts its results by; written by name in the request JSON.
/// </summary>
[Obsolete("Use ScannerSearchOrderBy.Direction in Models")]
public enum FilterSortDirection
{
    Asc,
    Desc,
}
