using CommunityToolkit.Mvvm.Input;
using caltaVan.UI.Scanner.Extensions;
using caltaVan.UI.Scanner.ViewModels;

namespace caltaVan.UI.Scanner;

/// <summary>
/// The preset commands of the scanner's request editor: save the current preset, save the
/// current scan as a new preset under a name the naming dialog accepts, or rename or delete the
/// current user preset.
/// </summary>
public sealed class PresetSelectorViewModel
{
    private readonly ScannerRequestViewModel _request;

    public PresetSelectorViewModel(ScannerRequestViewModel request)
    {
        _request = request;
        SaveCommand = new RelayCommand(Save, CanSave);
        SaveAsCommand = new AsyncRelayCommand(SaveAsAsync);
        RenameCommand = new AsyncRelayCommand(RenameAsync, IsUserPreset);
        DeleteCommand = new RelayCommand(Delete, IsUserPreset);
    }

    public RelayCommand SaveCommand { get; }

    public AsyncRelayCommand SaveAsCommand { get; }

    public AsyncRelayCommand RenameCommand { get; }

    public RelayCommand DeleteCommand { get; }

    /// <summary>
    /// Refreshes what the commands allow after the current preset or its edits changed.
    /// </summary>
    public void UpdateCommands()
    {
        SaveCommand.NotifyCanExecuteChanged();
        RenameCommand.NotifyCanExecuteChanged();
        DeleteCommand.NotifyCanExecuteChanged();
    }

    /// <summary>
    /// Only a user preset with unsaved edits is saved in place; built-in and custom scans are
    /// saved as new.
    /// </summary>
    private bool CanSave() => _request.CurrentPreset is { IsReadOnly: false, IsDirty: true } preset
                              && _request.PresetProvider.Presets.Contains(preset);

    private void Save()
    {
        _request.PresetProvider.SaveScannerPresets();
        UpdateCommands();
    }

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

    /// <summary>
    /// Only the user's own saved presets are renamed or deleted; built-in and custom scans are not.
    /// </summary>
    private bool IsUserPreset() => _request.CurrentPreset is { IsReadOnly: false } preset
                                   && _request.PresetProvider.Presets.Contains(preset);

    /// <summary>
    /// The dialog refuses a blank name and the names of the other presets listed; a cancelled
    /// dialog renames nothing. The provider leaves saving a rename to its caller.
    /// </summary>
    private async Task RenameAsync()
    {
        var current = _request.CurrentPreset!;
        var forbiddenNames = _request.Presets.Concat(_request.PresetsManager.ReadOnlyPresets).Where(p => p != current).Select(p => p.Name).ToHashSet();
        var name = await _request.ScannerVm.DialogService.ShowNamingDialog(current.Name, "Rename", "Save", forbiddenNames);
        if (string.IsNullOrWhiteSpace(name))
            return;

        _request.CurrentPreset = _request.PresetProvider.RenamePreset(current, name.Trim());
        _request.PresetProvider.SaveScannerPresets();
        UpdateCommands();
    }

    /// <summary>
    /// The provider saves the list without the preset; the first preset listed, else the first
    /// built-in one, becomes current, as when the window opens.
    /// </summary>
    private void Delete()
    {
        _request.PresetProvider.RemovePreset(_request.CurrentPreset!);
        _request.CurrentPreset = _request.Presets.FirstOrDefault() ?? _request.PresetsManager.ReadOnlyPresets.FirstOrDefault();
    }
}
