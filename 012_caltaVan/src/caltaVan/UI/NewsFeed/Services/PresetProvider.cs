/*
 * Keeps the user's news feed presets in an ObservableCollection that is loaded from a JSON file in
 * the app's user files folder. After each successful add, remove or rename, it writes the writable
 * presets back to that file. ReadOnlyPresets is a separate list and SavePresets does not write it.
 * Read and write failures are logged and swallowed, so the in-memory presets stay usable. Each
 * change saves first and raises its notification afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;

using BaseUtils;

using caltaVan.Core;
using caltaVan.Json;

using caltaVan.UI.NewsFeed.Extensions;
using caltaVan.UI.NewsFeed.Json;

#pragma warning disable CA1416

namespace caltaVan.UI.NewsFeed.Services
{
    /// <inheritdoc cref="IPresetProvider"/>
    public class PresetProvider : IPresetProvider
    {
        const string PresetFileName = "NewsFeed.Presets.json";
        readonly IJsonSerializer _jsonSerializer;
        readonly Lazy<string> _fileLocation;
        public IReadOnlyList<Preset> ReadOnlyPresets { get; } = NewsFeedUtils.CreateDefaultPresets();
        public EventHandler<Preset> Added;
        public EventHandler<Preset> Removed;
        public EventHandler<Preset> Renamed;
        public PresetProvider(IEnvironmentProvider environmentProvider, IJsonSerializer jsonSerializer)
        {
            _jsonSerializer = jsonSerializer;
            // Although this is Lazy, the LoadPresets call below resolves it during construction,
            // so it must be assigned before that call.
            _fileLocation = new Lazy<string>(() => Path.Combine(environmentProvider.AppUserFilesLocation.FullName, PresetFileName));
            Presets = LoadPresets();
        }

        // This MUST have its own property, otherwise the data binding will not work.
        public ObservableCollection<Preset> Presets { get; }
        ObservableCollection<Preset> LoadPresets()
        {
            // Returns an empty string when the file is missing or cannot be read; read errors are
            // logged, not thrown.
            string GetPresetContent()
            {
                if (File.Exists(_fileLocation.Value) == false)
                    return string.Empty;

                try
                {
                    return File.ReadAllText(_fileLocation.Value);
                }
                catch (Exception ex)
                {
                    Logging.LogException(ex, "Failed to access news feed preset file: " + _fileLocation.Value);
                }

                return string.Empty;
            }

            string content = GetPresetContent();
            // Only a null result is replaced below; a deserialized empty list leaves Presets
            // empty.
            IReadOnlyCollection<Preset> presets = _jsonSerializer.FromJson<IReadOnlyCollection<Preset>>(content);
                
            // Initialize the collection with at least one preset.
            if (presets is null)
            {
                presets = [new Preset
                {
                    Name = "Empty",
                    Query = NewsFeedUtils.CreateDefaultQuery()
                }];
            }

            // Copies the presets into a new ObservableCollection, which becomes the Presets
            // property the UI binds to.
            return [.. presets];
        }
        public void SavePresets()
        {
            // Presets flagged IsReadOnly are filtered out, so only editable presets reach the
            // file.
            List<Preset> presetsToSave = Presets.Where(CanSavePreset).ToList();
            try
            {
                string content = _jsonSerializer.ToJson(presetsToSave, SerializeOptions.AsIndented);
                File.WriteAllText(_fileLocation.Value, content);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex, "Failed to serialize presets to " + _fileLocation.Value);
            }
        }
        static bool CanSavePreset(Preset preset) => !preset.IsReadOnly;

        [Obsolete]
        public Preset Add(string name)
        {
            // Uses a plain new query, not NewsFeedUtils.CreateDefaultQuery as the fallback preset
            // in LoadPresets does.
            Preset preset = new Preset
            {
                Name = name,
                IsReadOnly = false,
                Query = new()
            };
            Add(preset);
            return preset;
        }
        public void Add(Preset preset)
        {
            // There is no duplicate check, so adding the same instance twice stores it twice;
            // every call rewrites the whole file.
            Presets.Add(preset);
            SavePresets();
            Added?.Invoke(this, preset);
        }
        public void Remove(Preset preset)
        {
            // Read-only presets are ignored without saving or notifying.
            if (preset.IsReadOnly)
                return;

            // The file is saved and Removed is raised only when the preset was actually in the
            // collection.
            if (Presets.Remove(preset))
            {
                SavePresets();
                Removed?.Invoke(this, preset);
            }
        }
        public Preset Rename(Preset preset, string newName)
        {
            // A read-only preset is never renamed in place. It is copied with a cloned query and
            // its own filter-name list, and the copy goes through Add, so Added fires instead of
            // Renamed and the caller must use the returned preset.
            if (preset.IsReadOnly)
            {
                Preset newPreset = new()
                {
                    Name = newName,
                    IsReadOnly = false,
                    Query = preset.Query.Clone(),
                    SelectedFilterNames = preset.SelectedFilterNames.ToList()
                };
                Add(newPreset);
                return newPreset;
            }

            // Editable presets are renamed in place, and name uniqueness is not enforced.
            preset.Name = newName;
            SavePresets();
            Renamed?.Invoke(this, preset);
            return preset;
        }
    }
}
