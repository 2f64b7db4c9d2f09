namespace caltaVan.Services.HotKeys;

/// <summary>Loads the user's saved hot key package into the hot key manager.</summary>
public interface IHotKeyPackageService
{
    void LoadPersistedPackage();
}
