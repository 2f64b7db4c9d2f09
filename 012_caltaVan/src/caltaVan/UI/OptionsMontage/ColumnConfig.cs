/*
 * Immutable description of one grid column: which generic column type it shows, its header text,
 * and its content alignment.
 */
using System.Drawing;

namespace caltaVan.UI.OptionsMontage;

public readonly struct ColumnConfig
{
    public ColumnConfig(GenericColumnType columnType, string displayName, ContentAlignment alignment)
    {
        ColumnType = columnType;
        DisplayName = displayName;
        Alignment = alignment;
    }

    public GenericColumnType ColumnType { get; }
    public string DisplayName { get; }
    public ContentAlignment Alignment { get; }
}
