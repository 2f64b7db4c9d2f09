using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using caltaVan.Services.HotKeys;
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

        /// <summary>
        /// Offers a key pressed in a view this window hosts to the hot key service; true when it made
        /// a hot key, which then runs as the hosted views' hot keys do: a global one through the main
        /// window, any other through <see cref="OnHotkeyPressed"/>.
        /// </summary>
        protected Task<bool> ProcessIfHotKey(KeyEventArgs e)
        {
            var service = ServicesUtils.ServiceForView<IHotKeyService>();
            var hotKey = service?.ProcessKeyEvent(e, CurrentSymbol ?? string.Empty);
            if (hotKey == null)
                return Task.FromResult(false);

            if (service.IsGlobalHotKey(hotKey))
                _ = DataManager.DataManager.MainForm?.OnGlobalHotkey(hotKey);
            else
                OnHotkeyPressed(hotKey);
            return Task.FromResult(true);
        }

        /// <summary>Tells the hot key service that a key pressed in a hosted view was released.</summary>
        protected void ForwardKeyUpFromHostedControl(Keys keyData) => ServicesUtils.ServiceForView<IHotKeyService>()?.NotifyKeyReleased();
    }
}
