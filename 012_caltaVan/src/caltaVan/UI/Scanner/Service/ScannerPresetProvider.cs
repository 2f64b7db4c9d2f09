/*
 * Owns the user's scanner presets, which are stored as JSON in the app's user-files folder. The
 * stored presets are loaded once in the constructor into an observable collection. The built-in
 * defaults are kept in a separate read-only list. Saving writes only presets that are not
 * read-only, and clears their dirty flags only after a successful write. The _presetFileUnreadable
 * flag links loading and saving: after a failed read, a save first tries to read again and merges
 * what it finds, so the stored presets are not overwritten.
 */
using System.IO;
using System.Collections.ObjectModel;
using BaseUtils;
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.UI.Scanner.Extensions;
using caltaVan.UI.Scanner.ViewModels;
using caltaVan.Core;
using caltaVan.Json;

namespace caltaVan.UI.Scanner.Service;

public class ScannerPresetProvider : IScannerPresetProvider
{
    private const string ScannerPresetFileName = "Scanner.Presets.json";
    private readonly IJsonSerializer _jsonSerializer;
    /// <summary>
    /// Lazy holds the combined path so it is built once. It is first evaluated by the load in the
    /// constructor.
    /// </summary>
    private readonly Lazy<string> _scannerFileLocation;
    /// <summary>
    /// True only while the latest read attempt threw. A missing file counts as readable and empty.
    /// </summary>
    private bool _presetFileUnreadable;

    public IReadOnlyList<ScannerPresetViewModel> ReadOnlyPresets { get; } = ScannerUtils.CreateDefaultPresets();

    public ScannerPresetProvider(IEnvironmentProvider environmentProvider, IJsonSerializer jsonSerializer)
    {
        _jsonSerializer = jsonSerializer;
        _scannerFileLocation = new(() =>
                                       Path.Combine(environmentProvider.AppUserFilesLocation.FullName,
                                           ScannerPresetFileName));
        Presets = LoadScannerPresets();
    }

    public ObservableCollection<ScannerPresetViewModel> Presets { get; }

    private ObservableCollection<ScannerPresetViewModel> LoadScannerPresets()
    {
        string GetPresetContent()
        {
            // Each read attempt resets the flag, so a later successful read clears an earlier
            // failure.
            _presetFileUnreadable = false;
            if (!File.Exists(_scannerFileLocation.Value)) { return string.Empty; }

            try
            {
                return File.ReadAllText(_scannerFileLocation.Value);
            }
            catch (Exception ex)
            {
                // Read failures are logged and treated as an empty file. The next save first
                // reads the file again and keeps its presets, and skips writing while it stays unreadable.
                _presetFileUnreadable = true;
                ex.LogException("Failed to access scanner preset file: " + _scannerFileLocation.Value);
            }

            return string.Empty;
        }

        // A null result from FromJson becomes an empty collection, so Presets is never null.
        return new(_jsonSerializer.FromJson<IReadOnlyCollection<ScannerPresetViewModel>>(GetPresetContent()) ?? Array.Empty<ScannerPresetViewModel>());
    }

    public void SaveScannerPresets()
    {
        if (_presetFileUnreadable)
        {
            // The stored file could not be read earlier; keep its presets before writing over it.
            var storedPresets = LoadScannerPresets();
            // The retry failed too, so the save is skipped entirely to keep the stored file
            // intact.
            if (_presetFileUnreadable) { return; }
            // The stored presets are appended after the ones created in this session. The flag is
            // now false, so later saves take the normal path.
            foreach (var storedPreset in storedPresets) { Presets.Add(storedPreset); }
        }

        var canBeSaved = Presets.Where(CanSavePreset).ToList();

        try
        {
            File.WriteAllText(_scannerFileLocation.Value, _jsonSerializer.ToJson(canBeSaved, SerializeOptions.AsIndented));
            // Dirty flags are cleared only after the write succeeds. A failed write leaves them
            // set.
            foreach (var preset in canBeSaved) { preset.IsDirty = false; }
        }
        catch (Exception ex)
        {
            ex.LogException("Failed to serialize scanner presets to " + _scannerFileLocation.Value);
        }
    }

    private static bool CanSavePreset(ScannerPresetViewModel preset) => !preset.IsReadOnly;

    public ScannerPresetViewModel AddNewScanner(string name)
    {
        var newScannerPreset = new ScannerPresetViewModel(name)
                               { 
                                   IsReadOnly = false,
                                   Columns = Array.Empty<string>()
                               };

        Presets.Add(newScannerPreset);
        // New presets are saved right away, unlike presets added through AddNewPreset.
        SaveScannerPresets();

        return newScannerPreset;
    }
    
    public void RemovePreset(ScannerPresetViewModel preset)
    {
        if (preset.IsReadOnly) { return; }

        // Saves only when the preset was actually in the collection.
        if (Presets.Remove(preset)) { SaveScannerPresets(); }
    }
    
    /// <summary>
    /// Does not save. A read-only preset is left untouched and a renamed, editable copy is added
    /// instead. Callers must use the returned instance.
    /// </summary>
    public ScannerPresetViewModel RenamePreset(ScannerPresetViewModel preset, string newName)
    {
        if (preset.IsReadOnly)
        {
            var newPreset = preset.Clone();
            newPreset.Name = newName;
            newPreset.IsReadOnly = false; 
            
            AddNewPreset(newPreset);
            return newPreset;
        }

        preset.Name = newName;
        return preset;
    }

    public void AddNewPreset(ScannerPresetViewModel preset) => Presets.Add(preset);
}
