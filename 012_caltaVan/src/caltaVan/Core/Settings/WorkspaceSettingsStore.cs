/*
 * Saves and loads the settings tree as one JSON file in the user files folder. Load tries the
 * session file first, then the older JSON file name, then a default layout embedded in the
 * assembly, and stops at the first one found. Every read and write does nothing unless the
 * provider is a ComponentSettingsProvider.
 */
using System.IO;
using System.Reflection;

namespace caltaVan.Core.Settings;

/// <summary>
/// Persists the whole layout's <see cref="IComponentSettings"/> tree, including <see cref="SettingsKeys.General"/>
/// and <see cref="SettingsKeys.Shell"/>, as one JSON <c>.zpa</c> document.
/// </summary>
public sealed class WorkspaceSettingsStore : IWorkspaceSettingsStore
{
    public const string SessionFileName = "layout.zpa";
    public const string LegacyFileName = "workspace.json";
    public const string FileFilter = "DalmeTix Layout (*.zpa)|*.zpa|All files (*.*)|*.*";

    private const string DefaultEmbeddedResourceName = "caltaVan.Core.Settings.Defaults.default.zpa";

    private readonly IComponentSettingsProvider _provider;
    private readonly IEnvironmentProvider _environment;

    public WorkspaceSettingsStore(IComponentSettingsProvider provider, IEnvironmentProvider environment)
    {
        _provider = provider;
        _environment = environment;
    }

    public string SessionFilePath =>
        Path.Combine(_environment.AppUserFilesLocation.FullName, SessionFileName);

    public void Save() => SaveTo(SessionFilePath);

    public void Load()
    {
        if (File.Exists(SessionFilePath))
        {
            LoadFrom(SessionFilePath);
            return;
        }

        string legacy = Path.Combine(_environment.AppUserFilesLocation.FullName, LegacyFileName);
        if (File.Exists(legacy))
        {
            LoadFrom(legacy);
            return;
        }

        // No user session yet — seed the default layout.
        TryLoadEmbeddedDefault();
    }

    public void SaveTo(string path)
    {
        // The provider type check comes before the path check, so a different provider returns
        // silently even for a null path.
        if (_provider is not ComponentSettingsProvider provider) return;

        ArgumentException.ThrowIfNullOrEmpty(path);

        string? dir = Path.GetDirectoryName(path);
        // A bare file name has no directory part, so folder creation is skipped. Otherwise any
        // missing folders are created first.
        if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);

        File.WriteAllText(path, provider.ToJson());
    }

    public void LoadFrom(string path)
    {
        if (_provider is not ComponentSettingsProvider provider) return;

        ArgumentException.ThrowIfNullOrEmpty(path);
        // A missing file is ignored and the current tree stays as it is. A blank file is also
        // ignored, by LoadJson.
        if (!File.Exists(path)) return;

        provider.LoadJson(File.ReadAllText(path));
    }

    private void TryLoadEmbeddedDefault()
    {
        if (_provider is not ComponentSettingsProvider provider) return;

        Assembly assembly = typeof(WorkspaceSettingsStore).Assembly;
        using Stream? stream = assembly.GetManifestResourceStream(DefaultEmbeddedResourceName);
        // If the embedded resource is absent, the tree is left unchanged.
        if (stream is null) return;

        using StreamReader reader = new(stream);
        provider.LoadJson(reader.ReadToEnd());
    }
}
