using System.Runtime.CompilerServices;
using caltaVan.UI.Sounds;
using DalmeTix.Tests.caltaVanConnect;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace DalmeTix.Tests.DraleNex;

// The host starts its hosted services one after another and waits on each StartAsync; the main
// form's message loop runs in the StartAsync of ApplicationHostedService, registered after the
// program's ConfigureServices, so each hosted service before it completes its start at once, or
// Main returns before the loop starts. ConfigureTraderCommon refers to WPF types and cannot run on
// Linux; the sound player is taken through its own registration (ConfigureSounds), which it calls,
// its provider unconstructed (the constructor sets the wave device's volume through winmm).
[Collection(nameof(ConnectTestSettings))]
public class ProgramStartTests
{
    [Fact]
    public void TheSoundPlayerServiceCompletesItsStartAtOnce()
    {
        using var services = ConnectTestSettings.DataClientServices(add => add.ConfigureSounds()
            .AddSingleton<ISoundPlayerProvider>((SoundPlayerProvider)RuntimeHelpers.GetUninitializedObject(typeof(SoundPlayerProvider))));

        var start = services.GetServices<IHostedService>().OfType<SoundPlayerHostedService>().Single().StartAsync(default);

        Assert.True(start.IsCompleted);
    }
}
