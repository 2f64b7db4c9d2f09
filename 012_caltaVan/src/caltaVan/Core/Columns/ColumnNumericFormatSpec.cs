namespace caltaVan.Core.Columns;

/// <summary>
/// Describes how a numeric column is displayed, including what shows for zero. IsScaledPercent
/// marks a percent sign that multiplies the value by 100 (a standard "P" or an unescaped '%').
/// </summary>
public readonly record struct ColumnNumericFormatSpec(
    int DecimalDigits,
    ColumnNumericStyle Style,
    ColumnZeroDisplay ZeroDisplay,
    string CustomZeroText,
    bool IsPercent,
    bool IsScaledPercent = false);
