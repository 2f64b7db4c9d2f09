/*
 * Collects names a preset may not take: the fixed "New preset", plus the name of every combined or
 * read-only preset except toIgnore. Duplicates collapse in the set.
 */
using System.Collections.Generic;
using System.Linq;
using caltaVan.UI.NewsFeed.ViewModels;

namespace caltaVan.UI.NewsFeed.Extensions;

public static class PresetManagerExtensions
{
    public static HashSet<string> GetForbiddenNames(this PresetManager manager, PresetViewModel? toIgnore = null) => [
        "New preset",
        ..manager
            .Combined.Concat(manager.ReadOnlyPresets)
            .Where(x => x != toIgnore)
            .Select(x => x.Name),
        ];
}
