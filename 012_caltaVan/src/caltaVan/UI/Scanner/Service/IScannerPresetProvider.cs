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
}
