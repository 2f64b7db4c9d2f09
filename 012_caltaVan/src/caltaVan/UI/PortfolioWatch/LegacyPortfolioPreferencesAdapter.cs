using System;
using System.Collections.Generic;
using caltaVan.Core.Columns;
using caltaVan.SettingsUtilityTools;
using caltaVan.SettingsUtilityTools.Collection;
using caltaVan.SettingsUtilityTools.Implementation;

namespace caltaVan.UI.PortfolioWatch;

public static class LegacyPortfolioPreferencesAdapter
{
    /// <summary>
    /// Builds one column per mapping entry, in the mapping's enumeration order. Defaults are
    /// visible, width 80 and index by position; each legacy table overrides only where it holds a
    /// value of the expected type.
    /// </summary>
    public static List<ColumnSettings> ToColumnSettings(
        CustomHashtable? visibility,
        CustomHashtable? width,
        CustomHashtable? order,
        CustomHashtable? format,
        IReadOnlyDictionary<string, string> oldKeyToBinding)
    {
        var settings = new List<ColumnSettings>();
        if (oldKeyToBinding is null || oldKeyToBinding.Count == 0)
        {
            return settings;
        }

        foreach (var (oldKey, binding) in oldKeyToBinding)
        {
            var column = new ColumnSettings
            {
                Binding = binding,
                Visible = true,
                Index = settings.Count,
                Width = 80
            };

            if (visibility?.ExistsKey(oldKey) == true &&
                visibility.Get(oldKey) is bool visible)
            {
                column.Visible = visible;
            }

            if (width?.ExistsKey(oldKey) == true &&
                width.Get(oldKey) is int systemWidth && systemWidth > 0)
            {
                column.Width = systemWidth;
            }

            if (order?.ExistsKey(oldKey) == true &&
                order.Get(oldKey) is int systemIndex)
            {
                // Stored indexes are not checked for duplicates or gaps, so two columns can share
                // an index.
                column.Index = systemIndex;
            }

            if (format?.ExistsKey(oldKey) == true &&
                format.Get(oldKey) is ColumnFormat systemFormat &&
                !string.IsNullOrWhiteSpace(systemFormat.Format))
            {
                column.Format = systemFormat.Format;
            }

            settings.Add(column);
        }

        // List.Sort is not stable, so columns with equal indexes may come out in either order.
        settings.Sort((a, b) => a.Index.CompareTo(b.Index));
        return settings;
    }

    /// <summary>
    /// Reads the four Portfolio Watch hashtables off the live settings bag. Returns
    /// <c>false</c> when none of them exist, so the caller can detect a brand-new
    /// component with no legacy state to migrate.
    /// </summary>
    public static bool TryReadHashtables(
        Settings? settings,
        string visibilityKey,
        string widthKey,
        string orderKey,
        string formatKey,
        out CustomHashtable? visibility,
        out CustomHashtable? width,
        out CustomHashtable? order,
        out CustomHashtable? format)
    {
        visibility = settings?.PreferencesSettings?.Get(visibilityKey) as CustomHashtable;
        width = settings?.PreferencesSettings?.Get(widthKey) as CustomHashtable;
        order = settings?.PreferencesSettings?.Get(orderKey) as CustomHashtable;
        format = settings?.PreferencesSettings?.Get(formatKey) as CustomHashtable;
        return visibility != null || width != null || order != null || format != null;
    }

    /// <summary>
    /// Enumerates every <see cref="PortfolioPreferencesEnum"/> flag stored as a boolean.
    /// Unset flags are skipped so the caller does not override new defaults.
    /// </summary>
    public static IEnumerable<PortfolioPreferencesEnum> ReadFlags(Settings settings)
    {
        if (settings?.PreferencesSettings == null)
        {
            yield break;
        }

        foreach (var flag in Enum.GetValues<PortfolioPreferencesEnum>())
        {
            // Flags whose stored value is not a bool are skipped. Only presence is reported, so a
            // flag stored as false is yielded too.
            if (settings.PreferencesSettings.Get(flag.ToString()) is not bool)
            {
                continue;
            }
            yield return flag;
        }
    }

    /// <summary>
    /// Every stored <see cref="PortfolioPreferencesEnum"/> flag, as a string dictionary
    /// for the Portfolio Watch preferences JSON.
    /// </summary>
    public static Dictionary<string, bool> ReadNavigatorFlags(Settings settings)
    {
        var result = new Dictionary<string, bool>(StringComparer.Ordinal);
        if (settings?.PreferencesSettings == null)
        {
            return result;
        }

        foreach (var flag in Enum.GetValues<PortfolioPreferencesEnum>())
        {
            if (settings.PreferencesSettings.Get(flag.ToString()) is not bool v)
            {
                continue;
            }
            // Keyed by the enum member name, so renaming a member orphans previously stored
            // values.
            result[flag.ToString()] = v;
        }

        return result;
    }

    /// <summary>
    /// Reads <see cref="OpenPositionsPreferencesEnum.OPShowAggregated"/> independently of
    /// <see cref="ReadNavigatorFlags"/> so callers can migrate aggregated mode without
    /// entangling it with navigator column flags.
    /// </summary>
    public static bool? ReadAggregatedFlag(Settings settings)
    {
        if (settings?.PreferencesSettings is null)
        {
            return null;
        }

        var raw = settings.PreferencesSettings.Get(OpenPositionsPreferencesEnum.OPShowAggregated.ToString());
        // Null means unset, letting the caller keep its own default.
        return raw is bool b ? b : null;
    }
}
