using caltaVan;
using caltaVan.Services.HotKeys;
using caltaVan.UI;
using caltaVan.UI.Enums;
using RalvoLio.Controls;

namespace DalmeTix.Tests.caltaVan;

// The user's global configuration as the connection window and the windows use it: saved to the
// user files folder and read back at the next start.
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

    // The WinForms windows' colouring manager (BaseForm.Coloring): the looks the Algo Orders window
    // gives its status line are made again from the global options when they are saved.
    [Fact]
    public void SavedOptionsRemakeTheColouringManagersLabelLooks()
    {
        UseTempUserFolder();
        var negative = GlobalOptions.NegativeColor;
        using var coloring = new WinFormsColoringManager();
        try
        {
            GlobalOptions.NegativeColor = System.Drawing.Color.Orange;
            ApplicationUtils.SaveGlobalConfiguration();

            Assert.Equal((System.Drawing.Color.Orange, System.Drawing.Color.White),
                (coloring.AppearanceLabelNegativeInverted.BackColor, coloring.AppearanceLabelNegativeInverted.ForeColor));
            Assert.Equal((GlobalOptions.PanelsColor, GlobalOptions.NeutralColor), (coloring.AppearanceLabelNeutral.BackColor, coloring.AppearanceLabelNeutral.ForeColor));
        }
        finally
        {
            GlobalOptions.NegativeColor = negative;
        }
    }
}
