using System.Runtime.Serialization;

namespace caltaVan.UI.Scanner.Service;

/// <summary>
/// The comparison of a scanner filter item, written in the request JSON as its symbol. A min/max
/// filter asks for values from its minimum and up to its maximum.
/// </summary>
[Obsolete("Use ScannerSearchFilter.Operator in Models")]
public enum FilterOperator
{
    [EnumMember(Value = ">=")] GreaterOrEqual,
    [EnumMember(Value = "<=")] LessOrEqual,
}
