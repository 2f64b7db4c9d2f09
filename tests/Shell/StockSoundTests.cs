/*
 * Checks which stock wave file a sound choice and a cue give. For a sound pack the file name
 * carries the cue. For a plain sound such as the tick it is the sound's own file. None and custom
 * give no file.
 */
using caltaVan.UI.Sounds;

namespace DalmeTix.Tests.Shell;

public class StockSoundTests
{
    [Fact]
    public void TheStockFileOfACueComesFromTheSoundsFileNameAndASoundPackNamesOneFilePerCue()
    {
        Assert.Equal("TZ_Female_EN_MarketOpen.wav", Sounds.GetStockSoundFilename(Sound.FemaleEnglish, SoundEvent.MarketOpen));
        Assert.Equal("beep-5.wav", Sounds.GetStockSoundFilename(Sound.Tick, SoundEvent.PartialFill));
        Assert.True(Sounds.IsSoundPack(Sound.FemaleEnglish));
        Assert.False(Sounds.IsSoundPack(Sound.Beep));

        // No file for "none" and for the user's own sounds.
        Assert.Equal(string.Empty, Sounds.GetStockSoundFilename(Sound.None, SoundEvent.Fill));
        Assert.Equal(string.Empty, Sounds.GetStockSoundFilename(Sound.Custom, SoundEvent.Fill));
    }
}
