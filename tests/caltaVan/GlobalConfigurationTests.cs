using System.Reflection;
using caltaVan;
using caltaVan.Forms;
using caltaVan.Services.HotKeys;
using caltaVan.UI;
using caltaVan.UI.Enums;
using DalmeTix.Tests.caltaVanConnect;
using Infragistics.Win.UltraWinToolbars;
using Microsoft.Extensions.DependencyInjection;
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

    // A window of the program's, taken unconstructed (WinForms makes no window here), with its
    // toolbars manager; it follows up on the colours as the Algo Orders window does. WinForms reads
    // a window's font through the screen, which Linux lacks, so it has none.
    private sealed class Window : BaseForm
    {
        public int FollowedUp;
        public override System.Drawing.Font Font { get => null; set { } }
        public override void OnAfterSetColorsOnControls() => FollowedUp++;
    }

    // A loaded window is registered with the program's colouring manager (BaseForm.Coloring): it
    // takes the global options' colours at once and again whenever they are saved, until it is
    // disposed. Its OnLoad registers it after WinForms' own load, which needs a native window, so
    // the registration is run as OnLoad runs it; WinForms' own Dispose, after the window's, fails
    // likewise.
    [Fact]
    public void ALoadedWindowTakesTheSavedColoursUntilItIsDisposed()
    {
        UseTempUserFolder();
        var panels = GlobalOptions.PanelsColor;
        using var services = ConnectTestSettings.DataClientServices(add => add.AddSingleton<WinFormsColoringManager>());
        var window = LinkGroupTests.Uninitialized<Window>();
        var tool = new ButtonTool("Refresh");
        var toolbars = new UltraToolbarsManager();
        toolbars.Tools.Add(tool);
        foreach (var (field, value) in new (string, object)[] { ("ultraToolbarsManager", toolbars), ("_subscribedToGlobalOptions", true) })
            typeof(BaseForm).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(window, value);
        (System.Drawing.Color, int) Looks() => (tool.SharedProps.AppearancesSmall.Appearance.BackColor, window.FollowedUp);
        try
        {
            GlobalOptions.PanelsColor = System.Drawing.Color.Navy;
            typeof(BaseForm).GetMethod("RegisterColoring", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(window, null);
            Assert.Equal((System.Drawing.Color.Navy, 1), Looks());

            GlobalOptions.PanelsColor = System.Drawing.Color.Orange;
            ApplicationUtils.SaveGlobalConfiguration();
            Assert.Equal((System.Drawing.Color.Orange, 2), Looks());

            Assert.Throws<NullReferenceException>(window.Dispose);
            GlobalOptions.PanelsColor = System.Drawing.Color.Purple;
            ApplicationUtils.SaveGlobalConfiguration();
            Assert.Equal((System.Drawing.Color.Orange, 2), Looks());
        }
        finally
        {
            GlobalOptions.PanelsColor = panels;
        }
    }
}
