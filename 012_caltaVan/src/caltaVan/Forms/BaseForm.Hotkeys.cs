using caltaVan.UI.HotKeysForm.Entities;

namespace caltaVan.Forms
{
    public partial class BaseForm
    {
        /// <summary>
        /// Offers a hotkey pressed while this window has focus to the window; returns true when the
        /// window handled it. A plain window handles none.
        /// </summary>
        protected virtual bool OnHotkeyPressed(Hotkey hotkey) => false;
    }
}
