namespace caltaVan.Core.Columns;

/// <summary>
/// Describes how a numeric column is displayed, including what shows for zero.
/// </summary>
public readonly record struct ColumnNumericFormatSpec(
    int DecimalDigits,
    ColumnNumericStyle Style,
    ColumnZeroDisplay ZeroDisplay,
    string CustomZeroText,
    bool IsPercent);
