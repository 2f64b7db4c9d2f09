using System;
using caltaVan.UI.HotKeysForm.Entities;

namespace caltaVan.Forms
{
    public partial class BaseForm
    {
        /// <summary>
        /// Where this window stands in the order windows were last activated (0 for never); the
        /// Toggle Market Depths and Toggle Charts hot keys go by it (see <see cref="UI.Main.BaseMain.OnWindowActivated"/>).
        /// </summary>
        internal long ActivationOrder;

        /// <summary>
        /// Offers a hotkey pressed while this window has focus to the window; returns true when the
        /// window handled it. A plain window handles none.
        /// </summary>
        protected virtual bool OnHotkeyPressed(Hotkey hotkey) => false;

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            MainWindow?.OnWindowActivated(this);
        }
    }
}
