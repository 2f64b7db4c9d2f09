/*
 * Immutable description of one group-label style: id, display name, style kind, two background
 * colors, a text color and the custom flag. CreateBrush hands the preset to
 * GroupLabelBrushFactory.
 */
using System.Windows.Media;

namespace caltaVan.UI.MarketWatch.Grouping;

public sealed class GroupLabelPreset
{
    public required string Id { get; init; }

    public required string Name { get; init; }

    public GroupLabelStyleKind Kind { get; init; }

    public Color Primary { get; init; }

    public Color Secondary { get; init; }

    public Color Foreground { get; init; }

    public bool IsCustom { get; init; }

    public Brush CreateBrush() => GroupLabelBrushFactory.Create(this);
}
