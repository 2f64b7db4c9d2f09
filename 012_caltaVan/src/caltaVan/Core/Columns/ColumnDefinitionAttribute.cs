/*
 * Declares per-property grid column settings that are read by reflection and copied into Column
 * objects. Sorting defaults to allowed and SortIndex defaults to -1.
 */
namespace caltaVan.Core.Columns;

public class ColumnDefinitionAttribute : Attribute
{
    public bool AllowSorting { get; set; } = true;

    public int SortIndex { get; set; } = -1;

    public ColumnDefinitionAttribute(string header)
    {
        // A header is required: null or empty text throws when the attribute is constructed.
        ArgumentException.ThrowIfNullOrEmpty(header, nameof(header));
        Header = header;
    }

    public string Header { get; set; }

    public ColumnType ColumnType { get; set; }

    public int Width { get; set; }

    public int MinWidth { get; set; }

    public ColumnContentAlignment Alignment { get; set; }

    /// <summary>
    /// If left null, the header alignment falls back to Alignment when the column is built.
    /// </summary>
    public ColumnContentAlignment? HeaderAlignment { get; set; }

    public FixedPosition FixedPosition { get; set; }

    public string? Format { get; set; }

    public bool IsFlashEnabled { get; set; }

    public HeaderButtonVisibility HeaderButtonVisibility { get; set; }

    public SortOrder SortOrder { get; set; }
}
