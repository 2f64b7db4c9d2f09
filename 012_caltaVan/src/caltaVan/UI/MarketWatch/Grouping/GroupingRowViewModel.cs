/*
 * Defines the view model for a labelled group row in the market watch grid, plus helpers that
 * build such rows in the graphite preset's style. A group row derives from MarketWatchDataRow with
 * an empty instrument, so it can sit in the same row list as symbol rows. BackgroundBrush is
 * computed on each read from StyleId and BackgroundColor, and the setters of both raise a change
 * for it.
 */
using System.Diagnostics;
using System.Windows.Media;

namespace caltaVan.UI.MarketWatch.Grouping;

/// <summary>
/// Shared defaults used when materializing grouping rows.
/// </summary>
internal static class GroupingRowDefaults
{
    /// <summary>
    /// Declared before the color fields because static fields initialize in textual order and those
    /// fields read this one.
    /// </summary>
    public static readonly GroupLabelPreset DefaultPreset = GroupLabelPresets.Resolve("graphite");

    public static readonly Color DefaultBackgroundColor = DefaultPreset.Primary;

    public static readonly Color DefaultForegroundColor = DefaultPreset.Foreground;

    public static string DefaultStyleId => DefaultPreset.Id;

    /// <summary>
    /// Extension on a label string: "Tech".AsDefaultGroupRow(5) gives row 5 under parent 0 with
    /// style "graphite" and the graphite colors.
    /// </summary>
    public static GroupingRowViewModel AsDefaultGroupRow(this string label, int rowId, int parentRowId = 0)
        => new()
        {
            RowId = rowId,
            ParentRowId = parentRowId,
            Label = label,
            StyleId = DefaultStyleId,
            BackgroundColor = DefaultBackgroundColor,
            ForegroundColor = DefaultForegroundColor
        };
}

/// <summary>
/// ViewModel type used to represent row data on the separate "Group rows"
/// </summary>
[DebuggerDisplay("GroupRow -> RowId: {RowId}, Parent: {ParentRowId}, Label: {Label}, Style: {StyleId}")]
public class GroupingRowViewModel : MarketWatchDataRow
{
    private string _label;
    private Color _backgroundColor;
    private Color _foregroundColor;
    /// <summary>
    /// Starts as "custom", and the setter stores blank values as "custom", so StyleId is never null
    /// or blank.
    /// </summary>
    private string _styleId = "custom";

    public GroupingRowViewModel()
        : base(MarketInstrument.Empty)
    {
    }

    public string Label
    {
        get => _label;
        set => SetProperty(ref _label, value);
    }

    /// <summary>
    /// Preset id for the background style, or <c>custom</c> when using solid colors.
    /// </summary>
    public string StyleId
    {
        get => _styleId;
        set
        {
            if (SetProperty(ref _styleId, string.IsNullOrWhiteSpace(value) ? "custom" : value))
                OnPropertyChanged(nameof(BackgroundBrush));
        }
    }

    public Color BackgroundColor
    {
        get => _backgroundColor;
        set
        {
            if (SetProperty(ref _backgroundColor, value))
                OnPropertyChanged(nameof(BackgroundBrush));
        }
    }

    /// <summary>
    /// The foreground does not affect BackgroundBrush, so only this property is raised.
    /// </summary>
    public Color ForegroundColor
    {
        get => _foregroundColor;
        set => SetProperty(ref _foregroundColor, value);
    }

    /// <summary>
    /// Row background brush — preset gradient or custom solid fill.
    /// </summary>
    public Brush BackgroundBrush
    {
        // Unknown ids and "custom" fall back to a solid brush of BackgroundColor. A StyleId of
        // "teal" ignores BackgroundColor and returns the teal sheen gradient.
        get
        {
            var preset = GroupLabelPresets.Find(StyleId);

            if (preset is null || preset.IsCustom)
                return GroupLabelBrushFactory.Create(GroupLabelStyleKind.Solid, BackgroundColor, BackgroundColor);

            return preset.CreateBrush();
        }
    }
}
