/*
 * Copies legacy preference settings into a settings node and back again. Import moves three
 * well-known keys first and then walks the remaining preference keys. JSON text is merged into a
 * typed node, hashtables become child nodes recursively, and any other non-null value becomes a
 * leaf. Export writes the whole typed node as JSON under one key, plus the three well-known keys.
 */
using caltaVan.SettingsUtilityTools.Collection;
using caltaVan.SettingsUtilityTools.Implementation;
using CustomTable = caltaVan.SettingsUtilityTools.Collection.CustomHashtable;
using LegacySettings = caltaVan.SettingsUtilityTools.Implementation.Settings;
using Newtonsoft.Json.Linq;

namespace caltaVan.Core.Settings;

/// <summary>
/// Migrates 1.x <see cref="LegacySettings"/> into the layout's <see cref="IComponentSettings"/> tree. Universal
/// keys become neutral leaves; a value that contains JSON sub-document text is merged into a typed
/// <see cref="ComponentSettings"/> node by reparsing; a hashtable value becomes nested keys.
/// </summary>
public static class ComponentSettingsLayoutAdapter
{
    public static void Import(IComponentSettings node, LegacySettings settings)
    {
        ArgumentNullException.ThrowIfNull(node);
        ArgumentNullException.ThrowIfNull(settings);

        ImportLeaf(node, settings, SettingsKeys.Symbol);
        ImportLeaf(node, settings, SettingsKeys.LinkGroup);
        ImportLeaf(node, settings, SettingsKeys.Zoom);

        // The keys already imported above are skipped here so they aren't written twice, and the
        // font and group keys are not carried over at all.
        foreach (string key in settings.PreferencesSettings.Keys)
        {
            if (key is null) continue;
            if (key == SettingsKeys.Symbol || key == SettingsKeys.LinkGroup || key == SettingsKeys.Zoom ||
                key == "FontName" || key == "FontSize" || key == "Group") continue;

            object value = settings.PreferencesSettings.Get(key);

            // JSON text is merged only when the node is a ComponentSettings. Otherwise the string
            // falls through and is stored as a plain leaf.
            if (value is string json && LooksLikeJson(json) &&
                node is ComponentSettings typed)
            {
                typed.MergeJson(JToken.Parse(json));
                continue;
            }

            if (value is CustomTable table)
            {
                ImportHashtable(node.Child(key), table);
            }
            else if (value is not null)
            {
                node.Set(key, value);
            }
        }
    }

    public static void Export(IComponentSettings node, LegacySettings settings)
    {
        ArgumentNullException.ThrowIfNull(node);
        ArgumentNullException.ThrowIfNull(settings);
        // A node that is not a ComponentSettings exports nothing, not even the well-known keys.
        if (node is not ComponentSettings typed) return;

        // Import does not skip this key, so on a later Import its text goes through the JSON check
        // like any other value.
        settings.PreferencesSettings.AddOrUpdate(SettingsKeys.ComponentNode, typed.ToJson());

        if (node.HasValue(SettingsKeys.Symbol))
            settings.PreferencesSettings.AddOrUpdate(SettingsKeys.Symbol, node.ValueOf(SettingsKeys.Symbol, string.Empty));
        if (node.HasValue(SettingsKeys.LinkGroup))
            settings.PreferencesSettings.AddOrUpdate(SettingsKeys.LinkGroup, node.ValueOf(SettingsKeys.LinkGroup, string.Empty));
        if (node.HasValue(SettingsKeys.Zoom))
            settings.PreferencesSettings.AddOrUpdate(SettingsKeys.Zoom, node.ValueOf(SettingsKeys.Zoom, 1.0));
    }

    private static void ImportLeaf(IComponentSettings node, LegacySettings settings, string key)
    {
        if (!settings.PreferencesSettings.ExistsKey(key)) return;
        node.Set(key, settings.PreferencesSettings.Get(key));
    }

    private static void ImportHashtable(IComponentSettings node, CustomTable table)
    {
        foreach (string key in table.Keys)
        {
            object value = table.Get(key);
            if (value is CustomTable nested)
            {
                ImportHashtable(node.Child(key), nested);
            }
            else if (value is not null)
            {
                node.Set(key, value);
            }
        }
    }

    /// <summary>
    /// This is only a cheap shape check: after trimming whitespace, the first character must be '{'
    /// or '['. Text like "{bad" passes here and then makes JToken.Parse throw.
    /// </summary>
    private static bool LooksLikeJson(string text)
    {
        ReadOnlySpan<char> span = text.AsSpan().Trim();
        return span.Length > 0 && (span[0] == '{' || span[0] == '[');
    }
}
