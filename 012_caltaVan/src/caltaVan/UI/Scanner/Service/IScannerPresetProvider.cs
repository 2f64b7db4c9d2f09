using System.Collections.ObjectModel;
using caltaVan.UI.Scanner.ViewModels;

namespace caltaVan.UI.Scanner.Service;

/// <summary>
/// The scanner's presets: the built-in scans, never saved, and the user's own, kept in the user
/// files folder.
/// </summary>
public interface IScannerPresetProvider
{
    IReadOnlyList<ScannerPresetViewModel> ReadOnlyPresets { get; }

    ObservableCollection<ScannerPresetViewModel> Presets { get; }

    /// <summary>
    /// Writes the user's presets (never the built-in ones) to the file.
    /// </summary>
    void SaveScannerPresets();

    /// <summary>
    /// Adds a preset to the user's list without saving it.
    /// </summary>
    void AddNewPreset(ScannerPresetViewModel preset);

    /// <summary>
    /// Removes a user preset and saves the list; a built-in preset is kept.
    /// </summary>
    void RemovePreset(ScannerPresetViewModel preset);

    /// <summary>
    /// Renames a user preset, or adds a renamed copy of a built-in one, without saving; the
    /// preset returned is the one renamed.
    /// </summary>
    ScannerPresetViewModel RenamePreset(ScannerPresetViewModel preset, string newName);
}
