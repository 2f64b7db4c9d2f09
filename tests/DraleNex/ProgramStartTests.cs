using System.Reflection;
using System.Runtime.CompilerServices;
using global::DraleNex.Forms;
using RalvoLio.DataClient;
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

    private sealed class PostedRequests : SynchronizationContext
    {
        public int Count;
        // Not run: the first would close the main form, the next end the process.
        public override void Post(SendOrPostCallback d, object state) => Interlocked.Increment(ref Count);
    }

    // The running copy's monitor as Protect starts it (named events, which Protect makes, are not
    // supported on Linux, so it gets unnamed ones in their place): the other copy asks it to exit
    // again when the first request did not close it, and the second request must reach the main
    // thread, which then ends the process.
    [Fact]
    public void TheRunningCopyHearsASecondExitRequest()
    {
        var posted = new PostedRequests();
        var services = ServicesProvider.Services;
        ServicesProvider.Services = new ServiceCollection().AddSingleton<SynchronizationContext>(posted).BuildServiceProvider();
        try
        {
            using var protector = new SingleApplicationProtector(() => { });
            using var askForExit = new EventWaitHandle(false, EventResetMode.AutoReset);
            using var askForShow = new EventWaitHandle(false, EventResetMode.AutoReset);
            const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
            typeof(SingleApplicationProtector).GetField("_askForExitHandle", Private)!.SetValue(protector, askForExit);
            typeof(SingleApplicationProtector).GetField("_askForShowHandle", Private)!.SetValue(protector, askForShow);
            var monitor = typeof(SingleApplicationProtector).GetMethod("EventHandlesMonitoring", Private)!;
            var monitoring = Task.Run(() => monitor.Invoke(protector, null));

            for (var i = 0; i < 100 && Volatile.Read(ref posted.Count) < 1; i++) { askForExit.Set(); Thread.Sleep(50); }
            for (var i = 0; i < 100 && Volatile.Read(ref posted.Count) < 2; i++) { askForExit.Set(); Thread.Sleep(50); }

            Assert.Equal(2, Volatile.Read(ref posted.Count));
            Assert.False(monitoring.IsCompleted);
        }
        finally
        {
            ServicesProvider.Services = services;
        }
    }
}
