/*
 * Data-entry modes for hotkey editing: new, edit, browse, or the combined NewEdit.
 */
namespace caltaVan.UI.HotKeyControls;

public enum HotkeyDataEntryMode
{
    NewEdit,
    Edit,
    Browse,
    New
}
