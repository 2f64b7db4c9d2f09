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
}
