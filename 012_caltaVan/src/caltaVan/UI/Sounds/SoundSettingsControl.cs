using System.IO;
using System.Windows.Forms;
using BaseUtils;

namespace caltaVan.UI.Sounds;

/// <summary>
/// The sound settings page of the preferences. Its sound files come from two folders: the stock
/// sounds installed with the program and the custom sounds the user added (named "TZ_Custom_...").
/// </summary>
public partial class SoundSettingsControl : UserControl
{
    /// <summary>The stock sounds, installed beside the program.</summary>
    public static string StockSoundDirectory => Path.Combine(Global.ApplicationPath, "Sounds");

    /// <summary>The user's own sounds, kept with the user's files.</summary>
    public static string CustomSoundDirectory => Path.Combine(Global.ApplicationUserFiles, "Sounds");

    public int Volume { get; set; }
    public string WatchlistHighAlarmSound { get; set; }
    public string WatchlistLowAlarmSound { get; set; }
    public string FillSound { get; set; }
    public string RejectSound { get; set; }
    public string PartialFillSound { get; set; }
    public string MarketOpenSound { get; set; }
    public string MarketCloseSound { get; set; }

    /// <summary>Shows the sound player's volume and sounds.</summary>
    public void ShowSounds(ISoundPlayerProvider player)
    {
        Volume = player.AlarmVolume;
        WatchlistHighAlarmSound = player.WatchlistHighAlarmSound;
        WatchlistLowAlarmSound = player.WatchlistLowAlarmSound;
        FillSound = player.FillSound;
        RejectSound = player.RejectSound;
        PartialFillSound = player.PartialFillSound;
        MarketOpenSound = player.MarketOpenSound;
        MarketCloseSound = player.MarketCloseSound;
    }

    /// <summary>Gives the sound player the volume and sounds shown.</summary>
    public void ApplySounds(ISoundPlayerProvider player)
    {
        player.AlarmVolume = Volume;
        player.WatchlistHighAlarmSound = WatchlistHighAlarmSound;
        player.WatchlistLowAlarmSound = WatchlistLowAlarmSound;
        player.FillSound = FillSound;
        player.RejectSound = RejectSound;
        player.PartialFillSound = PartialFillSound;
        player.MarketOpenSound = MarketOpenSound;
        player.MarketCloseSound = MarketCloseSound;
    }

    /// <summary>The stock sounds the sound player starts with, at the page's default volume.</summary>
    public void ResetDefaults()
    {
        Volume = 40;
        WatchlistHighAlarmSound = Sounds.GetStockSoundFilename(Sound.Beep, SoundEvent.WatchlistHighAlarm);
        WatchlistLowAlarmSound = Sounds.GetStockSoundFilename(Sound.Beep, SoundEvent.WatchlistLowAlarm);
        FillSound = Sounds.GetStockSoundFilename(Sound.FemaleEnglish, SoundEvent.Fill);
        RejectSound = Sounds.GetStockSoundFilename(Sound.FemaleEnglish, SoundEvent.Reject);
        PartialFillSound = Sounds.GetStockSoundFilename(Sound.Tick, SoundEvent.PartialFill);
        MarketOpenSound = Sounds.GetStockSoundFilename(Sound.FemaleEnglish, SoundEvent.MarketOpen);
        MarketCloseSound = Sounds.GetStockSoundFilename(Sound.FemaleEnglish, SoundEvent.MarketClose);
    }
}
