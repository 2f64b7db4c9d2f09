using System.IO;
using System.Linq;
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

    private readonly TableLayoutPanel _table = new() { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
    private readonly NumericUpDown _volume = new() { Maximum = 100 };
    private readonly ComboBox _watchlistHigh, _watchlistLow, _fill, _reject, _partialFill, _marketOpen, _marketClose;

    /// <summary>The page shows the volume and, per cue, its sound file, picked from the stock and custom sounds or typed.</summary>
    public SoundSettingsControl()
    {
        _table.Controls.AddRange([new Label { Text = "Volume", AutoSize = true }, _volume]);
        _watchlistHigh = SoundBox("Watchlist High Alarm", SoundEvent.WatchlistHighAlarm);
        _watchlistLow = SoundBox("Watchlist Low Alarm", SoundEvent.WatchlistLowAlarm);
        _fill = SoundBox("Fill", SoundEvent.Fill);
        _reject = SoundBox("Reject", SoundEvent.Reject);
        _partialFill = SoundBox("Partial Fill", SoundEvent.PartialFill);
        _marketOpen = SoundBox("Market Open", SoundEvent.MarketOpen);
        _marketClose = SoundBox("Market Close", SoundEvent.MarketClose);
        Controls.Add(_table);
    }

    private ComboBox SoundBox(string caption, SoundEvent soundEvent)
    {
        var box = new ComboBox { Width = 300 };
        foreach (var sound in Enum.GetValues<Sound>()) if (sound > Sound.None) box.Items.Add(Sounds.GetStockSoundFilename(sound, soundEvent));
        if (Directory.Exists(CustomSoundDirectory)) box.Items.AddRange(Directory.GetFiles(CustomSoundDirectory, "TZ_Custom_*").Select(Path.GetFileName).ToArray());
        _table.Controls.AddRange([new Label { Text = caption, AutoSize = true }, box]);
        return box;
    }

    public int Volume { get => (int)_volume.Value; set => _volume.Value = Math.Clamp(value, 0, 100); }
    public string WatchlistHighAlarmSound { get => _watchlistHigh.Text; set => _watchlistHigh.Text = value; }
    public string WatchlistLowAlarmSound { get => _watchlistLow.Text; set => _watchlistLow.Text = value; }
    public string FillSound { get => _fill.Text; set => _fill.Text = value; }
    public string RejectSound { get => _reject.Text; set => _reject.Text = value; }
    public string PartialFillSound { get => _partialFill.Text; set => _partialFill.Text = value; }
    public string MarketOpenSound { get => _marketOpen.Text; set => _marketOpen.Text = value; }
    public string MarketCloseSound { get => _marketClose.Text; set => _marketClose.Text = value; }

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
