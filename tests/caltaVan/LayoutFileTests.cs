/*
 * Builds an old-style window settings object holding a plain preference, a JSON preference and a
 * nested hashtable. It imports that object into a workspace node, then exports the node into a
 * fresh settings object, so both directions are checked.
 */
using caltaVan.Core.Settings;
using caltaVan.SettingsUtilityTools;
using caltaVan.SettingsUtilityTools.Collection;
using caltaVan.SettingsUtilityTools.Implementation;
using caltaVan.UI.Enums;

namespace DalmeTix.Tests.caltaVan;

// The windows' settings in a layout file (.tlay): a window's old settings move into the workspace
// tree its view model reads, and back.
public class LayoutFileTests
{
    [Fact]
    public void OldWindowSettingsMoveIntoTheWorkspaceTree()
    {
        var legacy = new Settings(FormTypeEnum.WatchList, false);
        legacy.ApplyPreference(SettingsKeys.Symbol, "IBM");
        // The JSON text is unpacked on import, so its RowHeight field becomes an int value on the
        // node itself.
        legacy.ApplyPreference("Grid", "{\"RowHeight\": 22}");
        var visibility = new CustomHashtable();
        visibility.Add("Last", false);
        legacy.PreferencesSettings.AddOrUpdate("ColumnsVisibility", visibility);
        var node = new ComponentSettingsProvider().General.Child("watch");

        ComponentSettingsLayoutAdapter.Import(node, legacy);
        var exported = new Settings(FormTypeEnum.WatchList, false);
        ComponentSettingsLayoutAdapter.Export(node, exported);

        Assert.Equal("IBM", node.ValueOf<string>(SettingsKeys.Symbol));
        Assert.Equal(22, node.ValueOf<int>("RowHeight"));
        // The hashtable becomes a child node; the default of true shows that the false really came
        // from the import.
        Assert.False(node.Child("ColumnsVisibility").ValueOf("Last", true));
        Assert.Equal("IBM", exported.PreferencesSettings.Get(SettingsKeys.Symbol));
        Assert.Contains("RowHeight", (string)exported.PreferencesSettings.Get(SettingsKeys.ComponentNode));
    }
}
