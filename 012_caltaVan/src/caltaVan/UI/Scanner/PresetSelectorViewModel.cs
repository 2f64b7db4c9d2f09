using CommunityToolkit.Mvvm.Input;
using caltaVan.UI.Scanner.Extensions;
using caltaVan.UI.Scanner.ViewModels;

namespace caltaVan.UI.Scanner;

/// <summary>
/// The preset commands of the scanner's request editor: save the current preset, or save the
/// current scan as a new preset under a name the naming dialog accepts.
/// </summary>
public sealed class PresetSelectorViewModel
{
    private readonly ScannerRequestViewModel _request;

    public PresetSelectorViewModel(ScannerRequestViewModel request)
    {
        _request = request;
        SaveCommand = new RelayCommand(Save, CanSave);
        SaveAsCommand = new AsyncRelayCommand(SaveAsAsync);
    }

    public RelayCommand SaveCommand { get; }

    public AsyncRelayCommand SaveAsCommand { get; }

    /// <summary>
    /// Refreshes what the commands allow after the current preset or its edits changed.
    /// </summary>
    public void UpdateCommands() => SaveCommand.NotifyCanExecuteChanged();

    /// <summary>
    /// Only a user preset with unsaved edits is saved in place; built-in and custom scans are
    /// saved as new.
    /// </summary>
    private bool CanSave() => _request.CurrentPreset is { IsReadOnly: false, IsDirty: true } preset
                              && _request.PresetProvider.Presets.Contains(preset);

    private void Save() => _request.PresetProvider.SaveScannerPresets();

    /// <summary>
    /// The dialog refuses a blank name and the names of the presets listed; a cancelled dialog
    /// (an empty name) saves nothing.
    /// </summary>
    private async Task SaveAsAsync()
    {
        var current = _request.CurrentPreset;
        var forbiddenNames = _request.Presets.Concat(_request.PresetsManager.ReadOnlyPresets).Select(p => p.Name).ToHashSet();
        var name = await _request.ScannerVm.DialogService.ShowNamingDialog(current?.Name ?? ScannerPresetViewModel.DefaultName, "Save as new", "Save", forbiddenNames);
        if (string.IsNullOrWhiteSpace(name))
            return;

        var preset = current?.Clone() ?? new ScannerPresetViewModel(name);
        preset.Name = name.Trim();
        preset.IsReadOnly = false;
        preset.Request = _request.CurrentScannerRequest;
        _request.PresetProvider.AddNewPreset(preset);
        _request.PresetProvider.SaveScannerPresets();
        _request.CurrentPreset = preset;
    }
}
