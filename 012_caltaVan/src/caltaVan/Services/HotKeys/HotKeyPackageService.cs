/*
 * Loads the hotkeys file from the user files location. It logs and skips the load when no default
 * file name could be set.
 */
using BaseUtils;
using caltaVan.Core;
using caltaVan.UI.HotKeysForm.Entities;

namespace caltaVan.Services.HotKeys;

public sealed class HotKeyPackageService : IHotKeyPackageService
{
    private readonly IEnvironmentProvider _environment;

    public HotKeyPackageService(IEnvironmentProvider environment)
    {
        _environment = environment;
    }

    public void LoadPersistedPackage()
    {
        // AppUserFilesLocation may be null, and the null-conditional passes null on to
        // EnsureDefaultFilePath. The check below then relies on the name it leaves behind.
        HotKeysManager.EnsureDefaultFilePath(_environment.AppUserFilesLocation?.FullName);
        if (string.IsNullOrEmpty(HotKeysManager.DefaultHotKeysFileName))
        {
            Logging.Log(nameof(HotKeys), "Load", "Skipped: user files path is not set.");
            return;
        }

        Logging.Log(nameof(HotKeys), "Load", HotKeysManager.DefaultHotKeysFileName);
        HotKeysManager.LoadFromHotKeysFile(HotKeysManager.DefaultHotKeysFileName);
    }
}
