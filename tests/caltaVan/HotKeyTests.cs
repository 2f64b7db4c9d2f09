using System.Windows.Forms;
using caltaVan.Services.HotKeys;
using caltaVan.UI.HotKeysForm.Entities;
using DalmeTix.Tests.caltaVanConnect;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient.Infrastructure;

namespace DalmeTix.Tests.caltaVan;

// The user's hot keys file, loaded as the start loads it, and key presses turned into its hot keys
// by the service the windows' key listeners ask; global ones are told apart for the main form.
[Collection(nameof(ConnectTestSettings))]
public class HotKeyTests
{
    private sealed class KeyUpConfiguration : IHotKeyConfiguration
    {
        public bool HotKeyOnKeyUp => true;
        public bool IsFloatingWindows => false;
    }

    private const string File = """
        <HotkeysV3>
          <Version>2.2</Version>
          <Hotkeys>
            <Hotkey><DisplayAs>CTRL+B</DisplayAs><Description>Buy 100</Description><KeyValuePair>Quantity#@#100</KeyValuePair><HotKeyAction>SetupOrSendOrder</HotKeyAction></Hotkey>
            <Hotkey><DisplayAs>CTRL+K, L</DisplayAs><Description>Charts</Description><HotKeyAction>ToggleCharts</HotKeyAction></Hotkey>
            <Hotkey><DisplayAs>ctrl+q</DisplayAs><Description>Badly written</Description><HotKeyAction>LiquidateAll</HotKeyAction></Hotkey>
          </Hotkeys>
        </HotkeysV3>
        """;

    [Fact]
    public void KeyPressesFireTheFilesHotKeysOncePerPressAndChordsWaitForTheirSecondKey()
    {
        var userFiles = new TempUserFiles();
        System.IO.File.WriteAllText(Path.Combine(userFiles.AppUserFilesLocation.FullName, "HotkeysV3.xml"), File);
        new HotKeyPackageService(userFiles).LoadPersistedPackage();
        var service = new HotKeyService(new KeyUpConfiguration(), ConnectTestSettings.DataClientServices().GetRequiredService<IApplicationInfoProvider>());

        var buy = service.ProcessKeyEvent(new KeyEventArgs(Keys.Control | Keys.B), "MSFT");
        Assert.Equal(("Buy 100", "MSFT", "100"), (buy.Description, buy.CurrentSymbol, buy.GetString(HotkeyValueName.Quantity)));
        Assert.False(service.IsGlobalHotKey(buy));
        Assert.Null(service.ProcessKeyEvent(new KeyEventArgs(Keys.Control | Keys.B), "MSFT"));
        service.NotifyKeyReleased();

        service.SetPendingHotKey(buy);
        Assert.True(service.IsWaitingForKeyUp);
        Assert.Same(buy, service.GetAndClearPendingHotKey());
        Assert.Null(service.GetAndClearPendingHotKey());

        Assert.Null(service.ProcessKeyEvent(new KeyEventArgs(Keys.Control | Keys.K), "MSFT"));
        Assert.True(service.IsChordInProgress);
        service.NotifyKeyReleased();
        var charts = service.ProcessKeyEvent(new KeyEventArgs(Keys.L), "MSFT");
        Assert.Equal("Charts", charts.Description);
        Assert.True(service.IsGlobalHotKey(charts));
        service.NotifyKeyReleased();

        Assert.Null(service.ProcessKeyEvent(new KeyEventArgs(Keys.Control | Keys.Q), "MSFT"));
        Assert.False(service.IsChordInProgress);
        Assert.False(HotKeysManager.HotKeysV3.Hotkeys[2].IsValid);
    }
}
