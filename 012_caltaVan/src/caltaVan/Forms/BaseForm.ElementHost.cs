using System.Windows;
using System.Windows.Forms;
using caltaVan.UI;

namespace caltaVan.Forms
{
    public partial class BaseForm
    {
        /// <summary>
        /// Hosts a WPF element filling this window, with hot keys working while it has focus: a
        /// global hot key goes to the main window, any other to
        /// this window's <see cref="OnHotkeyPressed"/>; the window's symbol is the hot keys' symbol.
        /// </summary>
        protected HotKeyAwareElementHost CreateHost(UIElement content) =>
            new(content)
            {
                Dock = DockStyle.Fill,
                SymbolResolver = () => CurrentSymbol ?? string.Empty,
                ExecuteAction = hotKey => _ = DataManager.DataManager.MainForm?.OnGlobalHotkey(hotKey),
                HotkeyPressed = hotKey => OnHotkeyPressed(hotKey),
            };
    }
}
