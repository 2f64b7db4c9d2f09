namespace caltaVan.Core.Settings;

/// <summary>Saves and loads the settings of the whole workspace (every window's and the shell's).</summary>
public interface IWorkspaceSettingsStore
{
    /// <summary>The file the session's workspace is saved to and loaded from.</summary>
    string SessionFilePath { get; }

    void Save();

    void Load();

    void SaveTo(string path);

    void LoadFrom(string path);
}
