/*
 * Finds preset view models by name or by their underlying Preset, and copies a view model. The
 * copy gets its own deep-cloned query from the query Clone overloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using caltaVan.UI.NewsFeed.Json;
using caltaVan.UI.NewsFeed.ViewModels;

namespace caltaVan.UI.NewsFeed.Extensions;

public static class PresetViewModelExtensions
{
    public static PresetViewModel? ByName(
        this IReadOnlyList<PresetViewModel> presets,
        string name,
        StringComparison comparison = StringComparison.CurrentCulture,
        bool useFallbackMapping = false
    )
    {
        var pvm = presets?.FirstOrDefault(preset => string.Equals(preset.Name, name, comparison));

        // On a miss, the lookup retries once with the name passed through NewsFeedUtils.MapNaming.
        // A null list yields null either way.
        if (pvm == null && useFallbackMapping)
        {
            name = NewsFeedUtils.MapNaming(name);
            pvm = presets?.FirstOrDefault(preset => string.Equals(preset.Name, name, comparison));
        }

        return pvm;
    }

    /// <summary>
    /// Unlike ByName, First throws when no preset matches. Only a null list returns null.
    /// </summary>
    public static PresetViewModel? ByPreset(
        this IReadOnlyList<PresetViewModel> presets,
        Preset preset
    ) => presets?.First(x => x.Preset == preset);

    public static PresetViewModel Clone(this PresetViewModel preset)
    {
        var clone = new PresetViewModel(preset.Name)
        {
            RequireTicker = preset.RequireTicker,
            IsDirty = preset.IsDirty,
            IsReadOnly = preset.IsReadOnly,
        };

        foreach (var name in preset.SelectedFilterNames)
        {
            clone.SelectedFilterNames.Add(name);
        }

        // Load receives a fresh deep copy of the query rather than the source's own query object.
        clone.Load(preset.Query.Clone(), false);
        return clone;
    }
}
