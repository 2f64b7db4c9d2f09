/*
 * Lists built-in sounds with their wav file names. None maps to a null file name, Custom has no
 * file attribute, and FemaleEnglish is marked as a sound pack with a {0} placeholder in its file
 * name format.
 */
using System.ComponentModel;

namespace caltaVan.UI.Sounds;

public enum Sound {
  Custom = -1,
  [FileName(null)]
  None = 0,
  [SoundPack]
  [Description("Female Voice English")]
  [FileName("TZ_Female_EN_{0}.wav")]
  FemaleEnglish = 1,
  [FileName("beep-1.wav")]
  Critical = 2,
  [FileName("beep-2.wav")]
  Beep = 3,
  [FileName("beep-3.wav")]
  Buzz = 4,
  [FileName("beep-4.wav")]
  Swoosh = 5,
  [FileName("beep-5.wav")]
  Tick = 6,
  [FileName("beep-6.wav")]
  Alert = 7,
  [FileName("beep-7.wav")]
  Select = 8,
  [FileName("beep-8.wav")]
  Drip = 9,
  [FileName("beep-9.wav")]
  Splat = 10,
  [FileName("beep-10.wav")]
  Bounce = 11,
}
