namespace caltaVan.UI.Scanner.Service;

/// <summary>
/// The dialogs a preset list asks for: naming a preset, and the files a preset is exported to or
/// imported from.
/// </summary>
public interface IDialogService
{
    /// <summary>
    /// The entered name, or an empty string when the dialog is cancelled.
    /// </summary>
    Task<string> ShowNamingDialog(string currentName, string title = "Rename", string okButtonText = "OK",
        HashSet<string> forbiddenNames = null, bool forbiddenNamesIgnoresCasing = true);

    /// <summary>
    /// The chosen file, or null when cancelled.
    /// </summary>
    string ShowExportPresetDialog(string presetName);

    /// <summary>
    /// The chosen file, or null when cancelled.
    /// </summary>
    string ShowImportPresetDialog();
}
