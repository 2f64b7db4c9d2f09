using System.Windows;
using System.Windows.Forms;
using caltaVan.Services.HotKeys;
using caltaVan.UI;

namespace caltaVan.Forms
{
    public partial class BaseForm
    {
        /// <summary>
        /// Hosts a WPF element filling this window, with hot keys working while it has focus: a
        /// global hot key goes to the main window when it handles global hot keys, any other to
        /// this window's <see cref="OnHotkeyPressed"/>; the window's symbol is the hot keys' symbol.
        /// </summary>
        protected HotKeyAwareElementHost CreateHost(UIElement content) =>
            new(content)
            {
                Dock = DockStyle.Fill,
                SymbolResolver = () => CurrentSymbol ?? string.Empty,
                ExecuteAction = hotKey => _ = (DataManager.DataManager.MainForm as IGlobalHotKeyHandler)?.HandleGlobalHotKeyAsync(hotKey),
                HotkeyPressed = hotKey => OnHotkeyPressed(hotKey),
            };
    }
}
