/*
 * Keeps the news feed presets as an observable collection and a read-only list, and adds, removes
 * and renames presets. SavePresets persists the current set.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using caltaVan.UI.NewsFeed.Json;

namespace caltaVan.UI.NewsFeed.Services;

public interface IPresetProvider {
  ObservableCollection<Preset> Presets { get; }
  IReadOnlyList<Preset> ReadOnlyPresets { get; }

  Preset Add(string name);
  void Add(Preset preset);
  void Remove(Preset preset);
  Preset Rename(Preset preset, string newName);
  void SavePresets();
}
