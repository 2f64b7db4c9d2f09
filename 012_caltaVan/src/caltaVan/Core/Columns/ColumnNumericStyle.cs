namespace caltaVan.Core.Columns;

/// <summary>How a numeric column shows its sign: plain minus, a leading plus for gains, or
/// parentheses for negative amounts.</summary>
public enum ColumnNumericStyle
{
    Standard,
    Change,
    Money,
}
