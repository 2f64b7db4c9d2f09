using caltaVan.Core.Settings;
using caltaVan.SettingsUtilityTools;
using caltaVan.SettingsUtilityTools.Collection;
using caltaVan.SettingsUtilityTools.Implementation;
using caltaVan.UI.Enums;

namespace DalmeTix.Tests.caltaVan;

// The windows' settings in a layout file (.tlay): written by the settings manager, read back and
// handed to the windows through their preferences.
public class LayoutFileTests
{
    [Fact]
    public void WindowSettingsAreWrittenToTheLayoutFileAndReadBack()
    {
        var path = Path.Combine(Directory.CreateTempSubdirectory("caltavan-layout").FullName, "layout.tlay");
        var main = new Settings(FormTypeEnum.MainForm, false);
        main.ApplyPreference(MainPreferencesEnum.MainAlarmVolume, 70);
        var chart = new Settings(FormTypeEnum.ChartsWpfForm, false) { ShowDrawingToolbar = true };
        chart.ApplyPreference("VWAP", VWAPType.VWAPAll);
        var widths = new CustomHashtable();
        widths.Add("Size", 40);
        widths.Add("Price", 80);
        chart.PreferencesSettings.AddOrUpdate("ColumnsWidth", widths);
        chart.LayoutSettings.AddOrUpdate("WindowVisibility", true);

        SettingsManager.Instance.SaveToFile(path, [main, chart]);
        var restored = SettingsManager.Instance.LoadFromFile(path);

        var volume = 0;
        Assert.True(restored.Single(s => s.FormType == "MainForm")
            .HandlePreference<MainPreferencesEnum, int>(MainPreferencesEnum.MainAlarmVolume, value => volume = value));
        Assert.Equal(70, volume);
        var restoredChart = restored.Single(s => s.FormType == nameof(FormTypeEnum.ChartsWpfForm));
        Assert.True(restoredChart.ShowDrawingToolbar);
        Assert.Equal(VWAPType.VWAPAll, restoredChart.GetPreference("VWAP", VWAPType.VWAPNone));
        var restoredWidths = Assert.IsType<CustomHashtable>(restoredChart.PreferencesSettings.Get("ColumnsWidth"));
        Assert.Equal(["Size", "Price"], restoredWidths.Keys);
        Assert.Equal(80, restoredWidths.Get("Price"));
        Assert.Equal(true, restoredChart.LayoutSettings.Get("WindowVisibility"));
        Assert.False(restoredChart.HandlePreference<int>("Missing", _ => { }));
    }

    [Fact]
    public void OldWindowSettingsMoveIntoTheWorkspaceTree()
    {
        var legacy = new Settings(FormTypeEnum.WatchList, false);
        legacy.ApplyPreference(SettingsKeys.Symbol, "IBM");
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
        Assert.False(node.Child("ColumnsVisibility").ValueOf("Last", true));
        Assert.Equal("IBM", exported.PreferencesSettings.Get(SettingsKeys.Symbol));
        Assert.Contains("RowHeight", (string)exported.PreferencesSettings.Get(SettingsKeys.ComponentNode));
    }
}
