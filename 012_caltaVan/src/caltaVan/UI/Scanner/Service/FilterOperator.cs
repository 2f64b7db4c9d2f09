namespace caltaVan.UI.Scanner.Service;

/// <summary>
/// The comparison of a scanner filter item, written by name in the request JSON. The filter view
/// models that pick an operator ship in no part and no file names one, so none is listed.
/// </summary>
[Obsolete("Use ScannerSearchFilter.Operator in Models")]
public enum FilterOperator
{
}
