/*
 * Pairs a hot key action with the text shown for it.
 */
using caltaVan.UI.HotKeysForm.Entities;

namespace caltaVan.UI.HotKeyControls
{
    public sealed record HotkeyActionOption(HotKeyAction Action, string DisplayName);

}
