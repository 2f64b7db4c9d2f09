using BaseUtils;
using caltaVan.DataManager;
using caltaVan.UI.HotKeysForm.Entities;

namespace caltaVan.Services.HotKeys;

/// <summary>
/// Production adapter for IHotKeyConfiguration that wraps DataManager.
/// </summary>
public class DataManagerHotKeyConfiguration : IHotKeyConfiguration
{
    /// <summary>
    /// Gets whether hot keys should be processed on KeyUp vs KeyDown.
    /// Wraps DataManager.HotKeyOnKeyUp.
    /// </summary>
    public bool HotKeyOnKeyUp => DataManager.DataManager.HotKeyOnKeyUp;

    /// <summary>
    /// Gets whether to use floating windows or MDI child windows.
    /// Wraps DataManager.IsFloatingWindows.
    /// </summary>
    public bool IsFloatingWindows => DataManager.DataManager.IsFloatingWindows;
}
