/*
 * Level II modes for hotkey entities; Unkonwn is 0, the default value.
 */
namespace caltaVan.UI.HotKeysForm.Entities;

public enum L2Mode
{
    Unkonwn,
    WindowLoad,
    HotKeyExecute,
    WindowExecute,
    NumberLoad,
    Cancel,
    IncrDecrNoLongerSupported,
    AllOut,
    AllIn,
}
