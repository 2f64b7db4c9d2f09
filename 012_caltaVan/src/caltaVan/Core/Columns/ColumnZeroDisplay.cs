namespace caltaVan.Core.Columns;

/// <summary>What a numeric column shows for zero: the number, a dash, nothing, or custom text.</summary>
public enum ColumnZeroDisplay
{
    Number,
    Dash,
    Blank,
    Custom,
}
