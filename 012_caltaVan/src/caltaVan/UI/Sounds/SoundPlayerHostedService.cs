using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;

namespace caltaVan.UI.Sounds;

/// <summary>
/// Starts the sound player with the program, so the sounds of the notifications (fills, rejects,
/// locates, market open and close, price alarms) play before any window asks for a cue, and
/// applies the alarm volume saved in the layout.
/// </summary>
public sealed class SoundPlayerHostedService : IHostedService
{
    private readonly ISoundPlayerProvider _soundPlayerProvider;

    public SoundPlayerHostedService(ISoundPlayerProvider soundPlayerProvider)
    {
        _soundPlayerProvider = soundPlayerProvider;
    }

    // The saved volume loads on its own (it logs its errors and never faults): the host waits for
    // each StartAsync, and the program's message loop starts only after this one returns.
    public Task StartAsync(CancellationToken cancellationToken)
    {
        _ = _soundPlayerProvider.ApplySavedAlarmVolumeAsync();
        return Task.CompletedTask;
    }

    public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
}
