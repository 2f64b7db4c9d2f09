/*
 * Holds the fixed naming and ordering rules for the shell ribbon: preferred group and item orders,
 * a case-insensitive map from alternate component keys to canonical ones, and small key sets for
 * shell extras and caption preference. The helpers are plain lookups, except PreferItemOrder,
 * which reorders a ribbon group's items in place.
 */
using caltaVan.Components;
using caltaVan.Core.Component;
using caltaVan.ViewModels.Ribbon;

namespace caltaVan.ViewModels;

public static class WpfShellRibbonKeys
{
    public static readonly string[] GroupOrder = ["Account", "Symbol", "General", "Application"];

    public static readonly string[] AccountItemOrder = ["PortfolioWatch", "OrderHistoryWpf"];

    public static readonly string[] ApplicationItemOrder = ["Clock", "Hot Keys", "Connection", "ConnectionInfo", "AppDiagnostics", "LiveChat", "Windows"];

    private static readonly Dictionary<string, string> Remaps = new(StringComparer.OrdinalIgnoreCase)
    {
        ["Charts"] = "Charts WPF",
        ["Level II"] = "NewOrderTicket",
        ["SimpleOrder"] = "SimpleTicket",
        ["Watch List"] = "MarketWatch",
        ["TopTen"] = "TopList",
        ["Hi / Low Ticker"] = "HiLowTickerWPF",
        ["Options"] = "OptionChain",
        ["ShortList"] = "ShortLocateWpf",
        ["Alarm Settings"] = "AlarmManagerWpf",
    };

    private static readonly HashSet<string> ExtraKeys = new(StringComparer.OrdinalIgnoreCase)
    {
        "Connection",
        "Windows",
    };

    private static readonly HashSet<string> PreferRemapCaption = new(StringComparer.OrdinalIgnoreCase)
    {
        "Charts",
        "Level II",
    };

    /// <summary>
    /// Blank keys give an empty string, and unmapped keys pass through unchanged; for example
    /// "watch list" gives "MarketWatch" and "Clock" stays "Clock".
    /// </summary>
    public static string Resolve(string key)
    {
        if (string.IsNullOrWhiteSpace(key))
        {
            return string.Empty;
        }

        return Remaps.TryGetValue(key, out var canonical) ? canonical : key;
    }

    public static bool PreferSourceCaption(string? sourceKey)
    {
        return !string.IsNullOrWhiteSpace(sourceKey) && PreferRemapCaption.Contains(sourceKey);
    }

    public static bool IsShellExtra(string key)
    {
        return !string.IsNullOrWhiteSpace(key) && ExtraKeys.Contains(key);
    }

    public static bool IsNativeCatalogView(IComponentDefinition? definition)
    {
        return definition?.ComponentOptions.ViewType != null
            && definition.ComponentOptions.ViewModelType != null;
    }

    /// <summary>
    /// An explicit group on the component info wins, then the definition's group, and "General"
    /// only when no definition is given.
    /// </summary>
    public static string ResolveGroup(ComponentInfo info, IComponentDefinition? definition)
    {
        if (info.RibbonGroup is { } group)
        {
            return group.ToString();
        }

        return definition?.ComponentOptions.RibbonGroup.ToString() ?? "General";
    }

    /// <summary>
    /// Moves items whose string CommandParameter matches a preferred key, ignoring case, to the
    /// front in preferred order, and leaves the others after them in their current order. Keys with
    /// no matching item are skipped, and only the first match per key moves. For example, [Clock,
    /// Windows, Custom] with keys [Windows, Clock] becomes [Windows, Clock, Custom].
    /// </summary>
    public static void PreferItemOrder(RibbonGroupViewModel group, IReadOnlyList<string> preferredKeys)
    {
        if (group.Items.Count <= 1 || preferredKeys.Count == 0)
        {
            return;
        }

        var ordered = new List<RibbonItemViewModel>();
        foreach (var key in preferredKeys)
        {
            for (var i = 0; i < group.Items.Count; i++)
            {
                var item = group.Items[i];
                if (item.CommandParameter is string id
                    && string.Equals(id, key, StringComparison.OrdinalIgnoreCase))
                {
                    ordered.Add(item);
                    group.Items.RemoveAt(i);
                    break;
                }
            }
        }

        // Inserting in reverse at index 0 leaves the moved items at the front in preferred order.
        for (var i = ordered.Count - 1; i >= 0; i--)
        {
            group.Items.Insert(0, ordered[i]);
        }
    }
}
