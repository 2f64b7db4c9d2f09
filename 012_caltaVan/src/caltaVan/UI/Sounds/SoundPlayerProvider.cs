/*
 * Turns trading notifications into sound playback and plays named sound files at a chosen device
 * volume. The constructor subscribes to the notification stream, drops a notification that the
 * comparer finds equal to the one before it, and hands the rest to the sounds scheduler. The
 * handlers map market, order, locate and alarm events to a SoundEvent, PlaySoundInternal maps that
 * to a file name property, and PlaySoundFile finds the file and plays it. The extension class adds
 * playback shortcuts and restores the saved alarm volume from a layout file.
 */
using BaseUtils;
using CommunityToolkit.Diagnostics;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Media;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.InteropServices;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Notifications;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Enums;
using Log = BaseUtils.Logging;

namespace caltaVan.UI.Sounds;

public class SoundPlayerProvider : ISoundPlayerProvider
{
    /// <summary>
    /// Notification handling and PlaySound requests run on this scheduler, which the constructor
    /// obtains once.
    /// </summary>
    private readonly IScheduler _soundsScheduler;
    private readonly SingleAssignmentDisposable _soundsSubscription = new();
    private readonly RalvoLio.DataClient.Notifications.INotificationService _notificationService;
    private readonly SingleAssignmentDisposable _notificationSubscription = new();
    /// <summary>
    /// Held while a file plays, so the temporary volume change, the blocking PlaySync and the
    /// restore of the previous volume happen as one unit, even when PlaySoundFile is called from
    /// threads other than the scheduler.
    /// </summary>
    private readonly object _soundLock = new();
    /// <summary>
    /// Last volume set through AlarmVolume, in percent; it starts at 0, and the constructor's
    /// direct device call does not change it.
    /// </summary>
    private int _alarmVolume;

    public SoundPlayerProvider(ISchedulerProvider schedulerProvider, RalvoLio.DataClient.Notifications.INotificationService notificationService)
    {
        ArgumentNullException.ThrowIfNull(schedulerProvider);
        Guard.IsNotNull(notificationService);

        // Created before the subscription below, which needs it for ObserveOn.
        _soundsScheduler = schedulerProvider.CreateSynchronizedJobQueueScheduler();
        _notificationService = notificationService;

        // NotificationEqualityComparer decides which back-to-back notifications count as
        // duplicates, and ObserveOn moves HandleNotification off the publisher's thread onto the
        // sounds scheduler.
        _notificationSubscription.Disposable =
            _notificationService.NotificationsObservable
                .DistinctUntilChanged(new NotificationEqualityComparer())
                .ObserveOn(_soundsScheduler)
                .Subscribe(HandleNotification);

        // Sets the waveform output volume directly rather than through AlarmVolume, so
        // _alarmVolume stays 0 until a value is assigned.
        waveOutSetVolume(IntPtr.Zero, 0x0FFF0FFF);
    }

    public int AlarmVolume
    {
        get => _alarmVolume;
        set
        {
            // Skipping an equal value avoids a device call, and it makes PlaySoundFile's
            // set-and-restore do nothing when the requested volume already matches.
            if (_alarmVolume != value)
            {
                _alarmVolume = value;
                // Scales percent to the 16-bit range with integer division; for example, 50 gives
                // 65535 * 50 / 100 = 32767 (0x7FFF).
                int aVol = 0xFFFF * _alarmVolume / 100;
                // waveOutSetVolume reads the left channel from the low word and the right channel
                // from the high word, so 0x7FFF becomes 0x7FFF7FFF, the same level on both
                // channels.
                uint dwVolume = (uint)((aVol & 0xFFFF) | (aVol << 0x10));
                waveOutSetVolume(IntPtr.Zero, dwVolume);
            }
        }
    }

    /// <summary>
    /// Each file property starts as a stock name and can be reassigned; PlaySoundInternal reads it
    /// at play time, so a change applies to the next sound.
    /// </summary>
    public string WatchlistHighAlarmSound { get; set; } = Sounds.GetStockSoundFilename(Sound.Beep, SoundEvent.WatchlistHighAlarm);

    public string WatchlistLowAlarmSound { get; set; } = Sounds.GetStockSoundFilename(Sound.Beep, SoundEvent.WatchlistLowAlarm);

    public string FillSound { get; set; } = Sounds.GetStockSoundFilename(Sound.FemaleEnglish, SoundEvent.Fill);

    public string RejectSound { get; set; } = Sounds.GetStockSoundFilename(Sound.FemaleEnglish, SoundEvent.Reject);

    public string PartialFillSound { get; set; } = Sounds.GetStockSoundFilename(Sound.Tick, SoundEvent.PartialFill);

    public string MarketOpenSound { get; set; } = Sounds.GetStockSoundFilename(Sound.FemaleEnglish, SoundEvent.MarketOpen);

    public string MarketCloseSound { get; set; } = Sounds.GetStockSoundFilename(Sound.FemaleEnglish, SoundEvent.MarketClose);

    public string RiskAlertSound { get; set; } = Sounds.GetStockSoundFilename(Sound.Select, SoundEvent.RiskAlert);

    /// <summary>
    /// Plays the specified sound with the provided volume.
    /// </summary>
    /// <param name="volume">0 to 100</param>
    public void PlaySound(SoundEvent sound, int volume = -1)
    {
        // Returns at once; the sound plays later on the sounds scheduler, and -1 means the current
        // AlarmVolume.
        _soundsScheduler.Schedule(() => PlaySoundInternal(sound, volume));
    }

    public void PlaySoundFile(string file, int volume = -1)
    {
        // A null or empty name means no sound is configured, as GetStockSoundFilename returns for
        // Sound.None or Sound.Custom.
        if (string.IsNullOrEmpty(file)) return;

        // Names that begin with TZ_Custom_, in any letter case, are looked up in the custom sound
        // directory and all other names in the stock directory.
        string path = Path.Combine(
            file.StartsWith("TZ_Custom_", true, CultureInfo.InvariantCulture) 
            ? SoundSettingsControl.CustomSoundDirectory 
            : SoundSettingsControl.StockSoundDirectory, file);

        // A missing file is logged and skipped instead of throwing.
        if (!File.Exists(path))
        {
            Log.Log("Sound", "PlaySoundFile", "Cannot find " + path, true);
            return;
        }

        try
        {
            lock (_soundLock)
            {
                SoundPlayer player = new SoundPlayer(path);

                // The previous volume is saved so that a one-off volume for this sound is undone
                // afterwards; a negative volume leaves AlarmVolume unchanged.
                int currentVolume = AlarmVolume;
                if (volume >= 0)
                    AlarmVolume = volume;

                // PlaySync blocks this thread until the sound ends, while the lock is held, so
                // queued sounds play one after another instead of cutting each other off.
                player.PlaySync();

                if (currentVolume >= 0)
                    AlarmVolume = currentVolume;
            }
        }
        catch (Exception ex)
        {
            // Playback errors are logged with the file name and not rethrown.
            Log.LogException(ex, file);
        }
    }

    private void HandleNotification(RalvoLio.DataClient.Notifications.INotificationEvent notification)
    {
        // Dispatches on EventType and casts to the matching event interface; any other event type
        // makes no sound.
        switch (notification.EventType)
        {
            case EventTypeEnum.Market:
                HandleMarketEvent(notification as IMarketEvent);
                break;
            case EventTypeEnum.Order:
                HandleOrderEvent(notification as IOrderEvent);
                break;
            case EventTypeEnum.Locate:
                HandleLocateEvent(notification as ILocateEvent);
                break;
            case EventTypeEnum.Alarm:
                HandleAlarmEvent(notification as IAlarmEvent);
                break;
        }
    }

    private void HandleMarketEvent(IMarketEvent? marketEvent)
    {
        // Market open and close each queue their own sound; other market event kinds are ignored.
        switch (marketEvent.MarketEventKind)
        {
            case MarketEventKindEnum.Open:
                _soundsScheduler.Schedule(() => PlaySoundInternal(SoundEvent.MarketOpen));
                return;
            case MarketEventKindEnum.Close:
                _soundsScheduler.Schedule(() => PlaySoundInternal(SoundEvent.MarketClose));
                return;
        }
    }

    private void HandleOrderEvent(IOrderEvent? orderEvent)
    {
        // Only partial fills, fills and rejects have sounds; other order statuses are silent.
        switch (orderEvent.OrderStatus)
        {
            case FixOrderStatus.PartiallyFilled:
                _soundsScheduler.Schedule(() => PlaySoundInternal(SoundEvent.PartialFill));
                return;
            case FixOrderStatus.Filled:
                _soundsScheduler.Schedule(() => PlaySoundInternal(SoundEvent.Fill));
                return;
            case FixOrderStatus.Rejected:
                _soundsScheduler.Schedule(() => PlaySoundInternal(SoundEvent.Reject));
                return;
        }
    }

    private void HandleLocateEvent(ILocateEvent? locateEvent)
    {
        // Locate events use the same status-to-sound mapping as orders.
        switch (locateEvent.OrderStatus)
        {
            case FixOrderStatus.PartiallyFilled:
                _soundsScheduler.Schedule(() => PlaySoundInternal(SoundEvent.PartialFill));
                return;
            case FixOrderStatus.Filled:
                _soundsScheduler.Schedule(() => PlaySoundInternal(SoundEvent.Fill));
                return;
            case FixOrderStatus.Rejected:
                _soundsScheduler.Schedule(() => PlaySoundInternal(SoundEvent.Reject));
                return;
        }
    }

    private void HandleAlarmEvent(IAlarmEvent? alarmEvent)
    {
        // High and low alarms map to the two watchlist alarm sounds; other alarm kinds are silent.
        switch (alarmEvent.AlarmEventKind)
        {
            case AlarmEventKindEnum.High:
                _soundsScheduler.Schedule(() => PlaySoundInternal(SoundEvent.WatchlistHighAlarm));
                return;
            case AlarmEventKindEnum.Low:
                _soundsScheduler.Schedule(() => PlaySoundInternal(SoundEvent.WatchlistLowAlarm));
                return;
        }
    }

    private void OnPlayBufferedSounds(IList<SoundEvent> soundEvents)
    {
        bool hasPartialFillPlayed = false;

        foreach (SoundEvent soundEvent in soundEvents)
        {
            if (soundEvent == SoundEvent.PartialFill)
            {
                if (hasPartialFillPlayed)
                    continue;

                hasPartialFillPlayed = true;
            }

            PlaySoundInternal(soundEvent);
        }
    }

    private void PlaySoundInternal(SoundEvent sound, int volume = -1)
    {
        // -1 is the default that means no explicit volume, and it is replaced by the current
        // AlarmVolume before playing.
        if (volume == -1)
            volume = AlarmVolume;

        // Maps the event to its configurable file property; events without a case get an empty
        // name, and nothing plays.
        string file = sound switch
        {
            SoundEvent.WatchlistHighAlarm => WatchlistHighAlarmSound,
            SoundEvent.WatchlistLowAlarm => WatchlistLowAlarmSound,
            SoundEvent.Fill => FillSound,
            SoundEvent.Reject => RejectSound,
            SoundEvent.PartialFill => PartialFillSound,
            SoundEvent.MarketOpen => MarketOpenSound,
            SoundEvent.MarketClose => MarketCloseSound,
            _ => string.Empty
        };
        if (!string.IsNullOrEmpty(file))
        {
            PlaySoundFile(file, volume);
        }
    }

    private static readonly int SoundsBufferInterval = ConfigUtils.GetConfigInteger("Sounds.BufferInterval", 250);


    [DllImport("winmm.dll", EntryPoint = "waveOutSetVolume")]
    static extern int waveOutSetVolume(nint hwo, uint dwVolume);
}

/// <summary>
/// Helpers written only against ISoundPlayerProvider members, so they work with any implementation
/// of it.
/// </summary>
public static class SoundPlayerProviderExtensions
{
    public static void PlayRiskAlertSound(this ISoundPlayerProvider soundPlayerProvider)
    {
        ArgumentNullException.ThrowIfNull(soundPlayerProvider);
        // Calls PlaySoundFile directly instead of PlaySound, so with SoundPlayerProvider the
        // caller's thread waits until the sound ends.
        soundPlayerProvider.PlaySoundFile(soundPlayerProvider.RiskAlertSound);
    }

    /// <summary>
    /// Plays the alarm using the watchlist high-alarm sound.
    /// </summary>
    public static void PlayAlarmSound(this ISoundPlayerProvider soundPlayerProvider)
    {
        ArgumentNullException.ThrowIfNull(soundPlayerProvider);
        // The same direct, blocking call, using the watchlist high-alarm file.
        soundPlayerProvider.PlaySoundFile(soundPlayerProvider.WatchlistHighAlarmSound);
    }

    /// <summary>
    /// Reads the saved layout file and applies its saved alarm volume to the player.
    /// </summary>
    public static Task ApplySavedAlarmVolumeAsync(this ISoundPlayerProvider soundPlayerProvider)
    {
        ArgumentNullException.ThrowIfNull(soundPlayerProvider);
        // Runs the file search and XML read on a thread-pool thread; every exception is caught and
        // logged inside, so the returned task does not fault from them.
        return Task.Run(() =>
        {
            try
            {
                string? path = FindSavedLayoutFile();
                if (path == null)
                {
                    Log.Log("Sound", "AlarmVolume", "No saved layout file; keeping the startup alarm volume.", true);
                    return;
                }

                caltaVan.SettingsUtilityTools.Implementation.Settings? mainFormSettings = ReadMainFormSettings(path);
                if (mainFormSettings == null)
                {
                    Log.Log("Sound", "AlarmVolume", "No MainForm settings in " + Path.GetFileName(path) + "; keeping the startup alarm volume.", true);
                    return;
                }

                // The callback assigns the stored int to AlarmVolume; a true result ends the
                // method here, otherwise the missing-preference log below runs.
                if (mainFormSettings.HandlePreference<caltaVan.SettingsUtilityTools.MainPreferencesEnum, int>(
                    caltaVan.SettingsUtilityTools.MainPreferencesEnum.MainAlarmVolume,
                    value =>
                    {
                        soundPlayerProvider.AlarmVolume = value;
                        Log.Log("Sound", "AlarmVolume", $"Applied saved alarm volume {value} from {Path.GetFileName(path)}.", true);
                    }))
                {
                    return;
                }

                Log.Log("Sound", "AlarmVolume", "No saved MainAlarmVolume preference; keeping the startup alarm volume.", true);
            }
            catch (Exception ex)
            {
                Log.LogException(ex, "Failed to apply the saved alarm volume");
            }
        });
    }

    /// <summary>
    /// Picks the layout file to read: the last saved layout when one exists,
    /// otherwise the default layout file.
    /// </summary>
    private static string? FindSavedLayoutFile()
    {
        // layout.tlay in the user files folder is preferred over default.tlay, and the result is
        // null when neither file exists.
        string layout = Path.Combine(Global.ApplicationUserFiles, "layout.tlay");
        if (File.Exists(layout))
        {
            return layout;
        }

        string defaultLayout = Path.Combine(Global.ApplicationUserFiles, "default.tlay");
        return File.Exists(defaultLayout) ? defaultLayout : null;
    }

    private static caltaVan.SettingsUtilityTools.Implementation.Settings? ReadMainFormSettings(string layoutFile)
    {
        // The layout file is an XML list of Settings entries; the first entry whose FormType is
        // MainForm is returned, or null if there is none.
        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<caltaVan.SettingsUtilityTools.Implementation.Settings>));
        using FileStream reader = new FileStream(layoutFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        List<caltaVan.SettingsUtilityTools.Implementation.Settings>? layouts = (List<caltaVan.SettingsUtilityTools.Implementation.Settings>?)serializer.Deserialize(reader);
        return layouts?.FirstOrDefault(s => s.FormType == "MainForm");
    }
}
