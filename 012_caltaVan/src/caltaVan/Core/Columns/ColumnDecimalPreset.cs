namespace caltaVan.Core.Columns;

/// <summary>
/// The decimal counts offered for a column; each preset's value is its digit count, Custom takes
/// the count from the typed text.
/// </summary>
public enum ColumnDecimalPreset
{
    Zero = 0,
    One = 1,
    Two = 2,
    Three = 3,
    Custom,
}
