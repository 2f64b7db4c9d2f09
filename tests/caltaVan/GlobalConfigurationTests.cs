using caltaVan;
using caltaVan.Services.HotKeys;
using caltaVan.UI;
using caltaVan.UI.Enums;
using DalmeTix.Tests.caltaVanConnect;
using RalvoLio.Controls;

namespace DalmeTix.Tests.caltaVan;

// The user's global configuration as the connection window and the windows use it: saved to the
// user files folder and read back at the next start.
[Collection(nameof(ConnectTestSettings))]
public class GlobalConfigurationTests
{
    private static string UseTempUserFolder()
    {
        var folder = Directory.CreateTempSubdirectory("caltavan-config").FullName;
        ApplicationUtils.UserFilesFolder = folder;
        return folder;
    }

    [Fact]
    public void MissingOrBrokenFileGivesDefaultsAndTheFaultIsWrittenToTheExceptionsFile()
    {
        var folder = UseTempUserFolder();
        Assert.Equal(SaveLayoutStrategy.AskAlways, ApplicationUtils.LoadGlobalConfiguration().SaveLayoutStrategy);

        File.WriteAllText(Path.Combine(folder, ApplicationUtils.ConnectionConfig), "<GlobalConfiguration><UserName>x");
        var restored = ApplicationUtils.LoadGlobalConfiguration();

        Assert.Null(restored.UserName);
        var log = File.ReadAllText(Path.Combine(folder, ApplicationUtils.ExceptionsFile));
        Assert.Contains(nameof(ApplicationUtils.LoadGlobalConfiguration), log);
        Assert.Contains("InvalidOperationException", log);
    }

    [Fact]
    public void TheKeyUpChoiceIsKeptWithTheUsersSettingsForTheHotKeyService()
    {
        UseTempUserFolder();
        ApplicationUtils.GlobalConfiguration = new GlobalConfiguration();
        Assert.False(new DataManagerHotKeyConfiguration().HotKeyOnKeyUp);

        // As the Hot Keys window's check box sets it, then the next start.
        global::caltaVan.DataManager.DataManager.HotKeyOnKeyUp = true;
        ApplicationUtils.SaveGlobalConfiguration();
        ApplicationUtils.GlobalConfiguration = ApplicationUtils.LoadGlobalConfiguration();

        Assert.True(new DataManagerHotKeyConfiguration().HotKeyOnKeyUp);
    }

    // The WPF brushes are made with the WPF application, before the start loads the saved
    // configuration; loading it gives them the saved colours. WPF cannot load here, so the colouring
    // manager, which follows the same update, is made before the load in their place.
    [Fact]
    public void LoadingTheUserSettingsGivesWhatFollowsTheColoursTheSavedOnes()
    {
        UseTempUserFolder();
        var panels = GlobalOptions.PanelsColor;
        using var coloring = new WinFormsColoringManager();
        try
        {
            // As General Preferences saves a colour the user chose.
            ApplicationUtils.GlobalConfiguration = new GlobalConfiguration { OptionColors = [new() { Name = nameof(GlobalOptions.PanelsColor), Argb = System.Drawing.Color.Navy.ToArgb() }] };
            ApplicationUtils.SaveGlobalConfiguration();

            ApplicationUtils.LoadUserSettings();

            Assert.Equal(System.Drawing.Color.Navy.ToArgb(), coloring.AppearancePanels.BackColor.ToArgb());
        }
        finally
        {
            GlobalOptions.PanelsColor = panels;
        }
    }
}
