/*
 * Plays a SoundEvent or a sound file, with volume defaulting to -1 when omitted, and keeps an
 * alarm volume and the sound chosen for each watchlist, order fill, reject, market open and close,
 * and risk event.
 */
using RalvoLio.Models.DataClient.Enums;

namespace caltaVan.UI.Sounds;

public interface ISoundPlayerProvider {
  int AlarmVolume { get; set; }

  void PlaySound(SoundEvent sound, int volume = -1);

  void PlaySoundFile(string file, int volume = -1);

  string WatchlistHighAlarmSound { get; set; }
  string WatchlistLowAlarmSound { get; set; }
  string FillSound { get; set; }
  string RejectSound { get; set; }
  string PartialFillSound { get; set; }
  string MarketOpenSound { get; set; }
  string MarketCloseSound { get; set; }
  string RiskAlertSound { get; set; }
}
