/*
 * Backs a dialog that adds or edits a group row. It holds the label, the chosen preset and two
 * colors, raises notifications for the live preview, and writes the result into a
 * GroupingRowViewModel. Choosing a built-in preset copies its colors into the color properties,
 * while editing a color directly switches the selection to Custom; a flag stops the first rule
 * from triggering the second. Callers check TryAccept before CreateGroupingRow or ApplyTo, because
 * those call Trim on the label.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace caltaVan.UI.MarketWatch.Grouping.GroupRowEditor;

public class GroupRowEditViewModel : ObservableObject
{
    private string _title = "Add Group";
    private string _label = string.Empty;
    /// <summary>
    /// These defaults match the graphite preset, so a new dialog starts with graphite selected and
    /// its colors shown.
    /// </summary>
    private GroupLabelPreset _selectedPreset = GroupLabelPresets.Resolve("graphite");
    private Color _backgroundColor = GroupLabelPresets.Resolve("graphite").Primary;
    private Color _foregroundColor = GroupLabelPresets.Resolve("graphite").Foreground;
    /// <summary>
    /// Set while a preset's colors are being copied in, so the color setters do not flip the
    /// selection to Custom.
    /// </summary>
    private bool _suppressCustomSwitch;

    public static GroupRowEditViewModel ForNewGroup()
        => new();

    /// <summary>
    /// SelectedPreset is assigned before the colors. For a built-in preset, its colors are copied
    /// first and then overwritten by the group's stored colors; if the stored colors differ, the
    /// selection switches to Custom. An unknown or blank StyleId resolves straight to Custom.
    /// </summary>
    public static GroupRowEditViewModel ForExistingGroup(GroupingRowViewModel group)
    {
        ArgumentNullException.ThrowIfNull(group);

        var preset = GroupLabelPresets.Resolve(group.StyleId);

        return new GroupRowEditViewModel
        {
            Title = "Edit Group",
            Label = group.Label,
            SelectedPreset = preset,
            BackgroundColor = group.BackgroundColor,
            ForegroundColor = group.ForegroundColor
        };
    }

    public string Title
    {
        get => _title;
        private set => SetProperty(ref _title, value);
    }

    public IReadOnlyList<GroupLabelPreset> Presets { get; } = GroupLabelPresets.All;

    public string Label
    {
        get => _label;
        set
        {
            if (SetProperty(ref _label, value))
                OnPropertyChanged(nameof(PreviewLabel));
        }
    }

    /// <summary>
    /// Falls back to placeholder text when the label is blank, so the preview row always has text.
    /// </summary>
    public string PreviewLabel
        => string.IsNullOrWhiteSpace(Label) ? "Group preview" : Label.Trim();

    public GroupLabelPreset SelectedPreset
    {
        get => _selectedPreset;
        set
        {
            // Null is ignored, and re-selecting the current preset returns early, so the colors
            // are not reset.
            if (value is null || !SetProperty(ref _selectedPreset, value))
                return;

            // Selecting Custom keeps the current colors; only built-in presets overwrite them.
            if (!value.IsCustom)
            {
                _suppressCustomSwitch = true;

                try
                {
                    BackgroundColor = value.Primary;
                    ForegroundColor = value.Foreground;
                }
                finally
                {
                    _suppressCustomSwitch = false;
                }
            }

            // Raised after the colors are copied, so the preview reads the final preset and
            // colors.
            OnPropertyChanged(nameof(IsCustomStyle));
            OnPropertyChanged(nameof(PreviewBackground));
            OnPropertyChanged(nameof(PreviewForeground));
        }
    }

    public bool IsCustomStyle => SelectedPreset?.IsCustom == true;

    public Color BackgroundColor
    {
        get => _backgroundColor;
        set
        {
            // The switch to Custom happens only on a real change, so assigning the same color
            // keeps a built-in preset selected.
            if (!SetProperty(ref _backgroundColor, value))
                return;

            EnsureCustomStyleSelected();
            OnPropertyChanged(nameof(PreviewBackground));
        }
    }

    public Color ForegroundColor
    {
        get => _foregroundColor;
        set
        {
            if (!SetProperty(ref _foregroundColor, value))
                return;

            EnsureCustomStyleSelected();
            OnPropertyChanged(nameof(PreviewForeground));
        }
    }

    /// <summary>
    /// Custom gives a solid brush of BackgroundColor; a built-in preset renders its own brush and
    /// ignores BackgroundColor.
    /// </summary>
    public Brush PreviewBackground
        => IsCustomStyle
            ? GroupLabelBrushFactory.Create(GroupLabelStyleKind.Solid, BackgroundColor, BackgroundColor)
            : SelectedPreset.CreateBrush();

    public Brush PreviewForeground
    {
        get
        {
            // Creates a new frozen brush on every read.
            var brush = new SolidColorBrush(ForegroundColor);
            brush.Freeze();
            return brush;
        }
    }

    public bool TryAccept(out string errorMessage)
    {
        if (string.IsNullOrWhiteSpace(Label))
        {
            errorMessage = "Group name is required.";
            return false;
        }

        errorMessage = null;
        return true;
    }

    /// <summary>
    /// StyleId falls back to "custom" only when SelectedPreset is null. Colors are stored even for
    /// built-in presets; GroupingRowViewModel uses BackgroundColor when the id matches no preset.
    /// </summary>
    public GroupingRowViewModel CreateGroupingRow(int rowId, int parentRowId = 0)
        => new()
        {
            RowId = rowId,
            ParentRowId = parentRowId,
            Label = Label.Trim(),
            StyleId = SelectedPreset?.Id ?? "custom",
            BackgroundColor = BackgroundColor,
            ForegroundColor = ForegroundColor
        };

    /// <summary>
    /// Same field mapping as CreateGroupingRow, but applied to an existing row, whose setters raise
    /// their own change notifications, including BackgroundBrush.
    /// </summary>
    public void ApplyTo(GroupingRowViewModel group)
    {
        ArgumentNullException.ThrowIfNull(group);
        group.Label = Label.Trim();
        group.StyleId = SelectedPreset?.Id ?? "custom";
        group.BackgroundColor = BackgroundColor;
        group.ForegroundColor = ForegroundColor;
    }

    /// <summary>
    /// Switches to Custom by setting the field directly and raising the dependent notifications
    /// itself; the calling color setter then raises its own preview property.
    /// </summary>
    private void EnsureCustomStyleSelected()
    {
        if (_suppressCustomSwitch || SelectedPreset?.IsCustom == true)
            return;

        _selectedPreset = GroupLabelPresets.Custom;
        OnPropertyChanged(nameof(SelectedPreset));
        OnPropertyChanged(nameof(IsCustomStyle));
        OnPropertyChanged(nameof(PreviewBackground));
    }
}
