/*
 * Derives stock sound file names from attributes on Sound enum members, and fills a sound-pack
 * name in with the event's description.
 */
using BaseUtils;
using RalvoLio.Models.DataClient.Enums;

namespace caltaVan.UI.Sounds;

public static class Sounds
{
    public static string GetStockSoundFilename(Sound sound, SoundEvent soundEvent)
    {
        // Custom and None have no stock file and return an empty name, which playback treats as
        // silence.
        if (sound == Sound.Custom || sound == Sound.None) return string.Empty;

        string file = sound.GetAttribute<FileNameAttribute>();
        // A sound pack stores a format string, so each event gets its own file.
        if (IsSoundPack(sound))
        {
            file = string.Format(file, soundEvent.GetDescription());
        }

        return file;
    }

    public static bool IsSoundPack(Sound sound)
    {
        return sound.DoesAttributeExist<SoundPackAttribute>();
    }
}

public class FileNameAttribute : Attribute
{
    private readonly string _fileName;

    public FileNameAttribute(string fileName)
    {
        _fileName = fileName;
    }

    public override string ToString()
    {
        return _fileName;
    }

    /// <summary>The file name, as the stock sound lookup reads it.</summary>
    public static implicit operator string(FileNameAttribute attribute) => attribute?._fileName;
}

public class SoundPackAttribute : Attribute { }
