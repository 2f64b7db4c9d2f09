namespace caltaVan.Core.Columns;

/// <summary>Horizontal place of a column's cell content or header text; columns are left-aligned unless set.</summary>
public enum ColumnContentAlignment
{
    Left,
    Center,
    Right
}
