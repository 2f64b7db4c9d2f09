using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using caltaVan.SettingsUtilityTools.Abstract;

namespace caltaVan.SettingsUtilityTools.Implementation;

/// <summary>
/// Writes and reads layouts: the list of every window's <see cref="Settings"/>, as XML. The
/// windows' settings are gathered from <see cref="Owner"/>, the main window.
/// </summary>
public sealed class SettingsManager
{
    private static readonly XmlSerializer Serializer = new(typeof(List<Settings>));

    public static SettingsManager Instance { get; } = new();

    /// <summary>The window whose child windows' settings make up the layout.</summary>
    public ISettingsManagerActions Owner { get; set; }

    /// <summary>The current layout (every open window's settings) as the bytes of a layout file.</summary>
    public byte[] SaveToBytes()
    {
        using var stream = new MemoryStream();
        Write(stream, Owner?.GetSettingsListFromChildren(LayoutVersion.Current) ?? new List<Settings>());
        return stream.ToArray();
    }

    public void SaveToFile(string path, List<Settings> settings)
    {
        var directory = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(directory)) Directory.CreateDirectory(directory);

        var temporary = path + ".tmp";
        using (var stream = File.Create(temporary))
        {
            Write(stream, settings);
        }
        File.Move(temporary, path, true);
    }

    /// <summary>The windows' settings of a layout file; empty when the file does not exist.</summary>
    public List<Settings> LoadFromFile(string path)
    {
        if (!File.Exists(path)) return new List<Settings>();

        using var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        return (List<Settings>)Serializer.Deserialize(stream) ?? new List<Settings>();
    }

    private static void Write(Stream stream, List<Settings> settings) => Serializer.Serialize(stream, settings);
}
