using System;
using System.Configuration;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace caltaVan;

/// <summary>
/// Application-wide state of the trading program: the user's global configuration (loaded at
/// start, saved on request), the developer switch, limits read from the application settings, and
/// the last-resort exception handler that writes what went wrong to a file.
/// </summary>
public static class ApplicationUtils
{
    /// <summary>File name of the global configuration in <see cref="UserFilesFolder"/>.</summary>
    public const string ConnectionConfig = "ConnectionConfig.xml";

    /// <summary>File name, in <see cref="UserFilesFolder"/>, that unhandled exceptions are appended to.</summary>
    public const string ExceptionsFile = "Exceptions.log";

    private const int DefaultMaxLevelIIForms = 10;

    private static readonly object FileLock = new();

    /// <summary>Name given to <see cref="Initialize"/>; the user files live in a folder of this name.</summary>
    public static string PlatformName { get; private set; }

    /// <summary>
    /// Folder of the user's own files (configuration, exception log). Set by <see cref="Initialize"/>
    /// to <see cref="BaseUtils.Global.ApplicationUserFiles"/>, where the log upload looks for them;
    /// until then the temp folder.
    /// </summary>
    public static string UserFilesFolder { get; set; } = Path.GetTempPath();

    /// <summary>The user's global configuration; loaded by <see cref="Initialize"/>.</summary>
    public static GlobalConfiguration GlobalConfiguration { get; set; }

    /// <summary>Raised when the global options change, so open windows repaint with them.</summary>
    public static event EventHandler GlobalOptionsUpdated;

    /// <summary>True when the application setting "IsDeveloper" is true.</summary>
    public static bool IsDeveloper => GetSettingBoolean("IsDeveloper");

    /// <summary>How many Level II windows may be open at once (application setting "MaxLevelIIForms").</summary>
    public static int MaxLevelIIForms =>
        int.TryParse(ConfigurationManager.AppSettings["MaxLevelIIForms"], out var max) ? max : DefaultMaxLevelIIForms;

    /// <summary>
    /// Sets the user files folder for the platform and loads the global configuration from it (a
    /// new, empty one when the file is missing or unreadable) with the options it holds.
    /// </summary>
    public static void Initialize(string platformName)
    {
        PlatformName = platformName;
        UserFilesFolder = BaseUtils.Global.ApplicationUserFiles;
        LoadUserSettings();
    }

    /// <summary>
    /// Loads the global configuration of <see cref="UserFilesFolder"/> and sets the program-wide
    /// options it holds: the global options' colours and number decimals, the session calculator;
    /// then tells those that follow the options (the WPF brushes, made before this runs).
    /// </summary>
    public static void LoadUserSettings()
    {
        GlobalConfiguration = LoadGlobalConfiguration();
        GlobalConfiguration.ApplyGlobalOptions();
        Sessions.SessionCalculator.UseNewCalculator = GlobalConfiguration.UseSessions2;
        GlobalOptionsUpdated?.Invoke(null, EventArgs.Empty);
    }

    /// <summary>Reads the global configuration file of <see cref="UserFilesFolder"/>.</summary>
    public static GlobalConfiguration LoadGlobalConfiguration()
    {
        var path = Path.Combine(UserFilesFolder, ConnectionConfig);
        if (!File.Exists(path)) return new GlobalConfiguration();

        try
        {
            using var stream = File.OpenRead(path);
            return (GlobalConfiguration)new XmlSerializer(typeof(GlobalConfiguration)).Deserialize(stream) ?? new GlobalConfiguration();
        }
        catch (Exception exception) when (exception is InvalidOperationException or IOException)
        {
            HandleExceptionAndSaveToFile(exception, false, nameof(LoadGlobalConfiguration));
            return new GlobalConfiguration();
        }
    }

    /// <summary>Writes <see cref="GlobalConfiguration"/> to its file and tells the windows.</summary>
    public static void SaveGlobalConfiguration()
    {
        GlobalConfiguration ??= new GlobalConfiguration();
        Directory.CreateDirectory(UserFilesFolder);
        var path = Path.Combine(UserFilesFolder, ConnectionConfig);
        var temporary = path + ".tmp";
        using (var stream = File.Create(temporary))
        {
            new XmlSerializer(typeof(GlobalConfiguration)).Serialize(stream, GlobalConfiguration);
        }
        File.Move(temporary, path, true);

        GlobalOptionsUpdated?.Invoke(null, EventArgs.Empty);
    }

    /// <summary>
    /// Appends the exception, with its context and time, to <see cref="ExceptionsFile"/>; with
    /// <paramref name="showMessage"/> the user is told as well. Never throws.
    /// </summary>
    public static void HandleExceptionAndSaveToFile(Exception exception, bool showMessage = true, string context = null)
    {
        if (exception == null) return;

        var text = new StringBuilder()
            .Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"))
            .Append(" [").Append(context ?? string.Empty).Append("] ")
            .AppendLine(exception.ToString())
            .ToString();

        try
        {
            lock (FileLock)
            {
                Directory.CreateDirectory(UserFilesFolder);
                File.AppendAllText(Path.Combine(UserFilesFolder, ExceptionsFile), text);
            }
        }
        catch (Exception writeError) when (writeError is IOException or UnauthorizedAccessException)
        {
            System.Diagnostics.Trace.WriteLine(text);
        }

        if (showMessage)
        {
            ShowMessage(exception, context);
        }
    }

    // Kept apart so the file-writing path loads no WinForms type.
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void ShowMessage(Exception exception, string context)
    {
        try
        {
            MessageBox.Show(exception.Message, context ?? "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        catch (Exception)
        {
            // No window can be shown (no desktop session); the exception is in the file.
        }
    }

    private static bool GetSettingBoolean(string key) =>
        bool.TryParse(ConfigurationManager.AppSettings[key], out var value) && value;
}
