using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BaseUtils;
using caltaVan.Core.Component;
using caltaVan.Forms;
using caltaVan.Services.HotKeys;
using caltaVan.UI.HotKeysForm;
using caltaVan.UI.HotKeysForm.Entities;
using caltaVan.ViewModels;
using RalvoLio.DataClient.Portfolio;
using PortfolioSelection = RalvoLio.Models.DataClient.Enums.OrderSelectionType;
using PortfolioSecurityType = RalvoLio.Models.DataClient.Enums.LiquidateSecurityType;

namespace caltaVan.UI.Main
{
    /// <summary>
    /// The hot keys that act on the whole application ([GlobalHotKey] actions), from any window or,
    /// for those marked global, system-wide.
    /// </summary>
    public partial class BaseMain
    {
        private const int WM_HOTKEY = 0x0312;
        private const uint MOD_ALT = 0x1, MOD_CONTROL = 0x2, MOD_SHIFT = 0x4;

        private static long _windowActivations;
        private readonly Dictionary<int, Hotkey> _systemHotKeys = new();

        /// <summary>A window was activated: it becomes the last-used window (of its kind).</summary>
        public void OnWindowActivated(BaseForm window) =>
            window.ActivationOrder = Interlocked.Increment(ref _windowActivations);

        /// <summary>
        /// Runs a global hot key: Toggle Market Depths / Toggle Charts bring the last-used window of
        /// that kind to the front, or the next open one when the user is in it already; All Orders
        /// Action cancels the account's orders the hot key selects; Liquidate All cancels the
        /// account's orders and closes its positions at market; Symbol Locate opens the locate
        /// window for the hot key's symbol. Symbol Orders Action and Symbol Liquidate, which a ticket
        /// hands on with its symbol, do as their "All" ones for that symbol only. True when it acted.
        /// </summary>
        public async Task<bool> OnGlobalHotkey(Hotkey hotKey)
        {
            switch (hotKey?.HotKeyAction)
            {
                case HotKeyAction.ToggleMarketDepths:
                    return ToggleWindows("Level II");
                case HotKeyAction.ToggleCharts:
                    return ToggleWindows("Charts");
                case HotKeyAction.AllOrdersAction:
                case HotKeyAction.SymbolOrdersAction:
                    if (Account is not { } account || SymbolOf(hotKey) is "" || !Confirmed(hotKey)) return false;
                    await account.CancelOpenOrders(ToPortfolioSelection(hotKey.GetString(HotkeyValueName.OrderSelection).ParseEnum<OrderSelectionType>()), SymbolOf(hotKey));
                    return true;
                case HotKeyAction.LiquidateAll:
                case HotKeyAction.SymbolLiquidate:
                    if (Account is not { } liquidated || SymbolOf(hotKey) is "" || !Confirmed(hotKey)) return false;
                    // As the editor reads it: no percentage is 100%; Liquidate All's missing security
                    // type is stocks only. Symbol Liquidate saves none: all the symbol's positions,
                    // its options (matched by root) too, as the account's method does by default.
                    var percent = (int)Math.Round(hotKey.GetDouble(HotkeyValueName.LiquidateQtyPct) ?? 0);
                    var securityType = hotKey.HotKeyAction == HotKeyAction.LiquidateAll
                        ? (PortfolioSecurityType)(hotKey.GetInt(HotkeyValueName.LiquidateSecurityType) ?? (int)LiquidateSecurityType.StocksOnly)
                        : PortfolioSecurityType.AllOpenPositions;
                    return await liquidated.CancelAllOpenOrdersAndSellPositionsAtMarketValue(
                        hotKey.GetString(HotkeyValueName.Route), percent > 0 ? percent : 100, SymbolOf(hotKey), securityType);
                case HotKeyAction.SymbolLocate:
                    return OpenNewWindow(WpfShellRibbonKeys.Resolve("ShortList"), hotKey.CurrentSymbol) != null;
                default:
                    return false;
            }
        }

        /// <summary>Brings the window to the front (restoring and activating it).</summary>
        protected virtual void ShowWindow(BaseForm window) => window.ForceBringToFront();

        /// <summary>Brings forward the toolbar key's last-used open window, or the next one when the user is in it; false when none is open.</summary>
        private bool ToggleWindows(string toolbarKey)
        {
            var windows = OpenWindows(Definitions.GetComponent(WpfShellRibbonKeys.Resolve(toolbarKey)));
            if (windows.Count == 0) return false;

            var lastUsed = windows.MaxBy(w => w.ActivationOrder);
            // The last-used one is the window the user is in: move on to the next open one.
            var target = lastUsed.ActivationOrder != 0 && lastUsed.ActivationOrder == Interlocked.Read(ref _windowActivations)
                ? windows[(windows.IndexOf(lastUsed) + 1) % windows.Count]
                : lastUsed;
            ShowWindow(target);
            return true;
        }

        private static RalvoLio.DataClient.Portfolio.Interfaces.IPortfolioAccount Account =>
            ServicesUtils.ServiceForView<PortfolioManager>().CurrentAccount;

        /// <summary>
        /// Null (all symbols) for a global action, else the symbol it acts on: empty when the ticket
        /// had none, and then it does not act (the portfolio reads an empty symbol as all symbols).
        /// </summary>
        private static string SymbolOf(Hotkey hotKey) =>
            hotKey.HotKeyAction < HotKeyAction.EndOfGlobal ? null : hotKey.CurrentSymbol ?? string.Empty;

        /// <summary>The hot key's orders as the portfolio picks them.</summary>
        private static PortfolioSelection ToPortfolioSelection(OrderSelectionType selection) => selection switch
        {
            OrderSelectionType.FirstOrder => PortfolioSelection.BuyFirst,
            OrderSelectionType.LastOrder => PortfolioSelection.BuyLast,
            OrderSelectionType.AllSells => PortfolioSelection.SellFirst,
            OrderSelectionType.AllBuys => PortfolioSelection.SellLast,
            OrderSelectionType.AllShorts => PortfolioSelection.ShortSellFirst,
            OrderSelectionType.AllCovers => PortfolioSelection.ShortSellLast,
            _ => PortfolioSelection.All,
        };

        /// <summary>A hot key saved "with Confirm Prompt" acts only once the user says yes.</summary>
        private bool Confirmed(Hotkey hotKey) =>
            !hotKey.GetBoolean(HotkeyValueName.OrderConfirm) ||
            MessageBox.Show(this, $"{hotKey.Description}\r\n{hotKey.Verbose()}\r\n\r\nContinue?", hotKey.Name, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;

        /// <summary>
        /// Registers with the system the hot keys marked global (one key combination each), so they
        /// act while another application has focus; those registered before are released first.
        /// </summary>
        public void RegisterGlobalHotKeys()
        {
            UnRegisterHotkeys();
            var hotKeyService = ServicesUtils.ServiceForView<IHotKeyService>();
            foreach (var hotKey in HotKeysManager.HotKeysV3?.Hotkeys ?? new List<Hotkey>())
            {
                var keys = new List<KeyEventArgs>();
                if (!hotKey.IsValid || !hotKey.GetBoolean(HotkeyValueName.IsGlobal) || !hotKeyService.IsGlobalHotKey(hotKey) ||
                    !KeysSequenceProcessor.IsValid(hotKey.DisplayAs, out _, out _, keys) || keys.Count != 1)
                {
                    continue;
                }

                var id = _systemHotKeys.Count + 1;
                var modifiers = (keys[0].Control ? MOD_CONTROL : 0) | (keys[0].Alt ? MOD_ALT : 0) | (keys[0].Shift ? MOD_SHIFT : 0);
                if (RegisterHotKey(Handle, id, modifiers, (uint)keys[0].KeyCode))
                {
                    _systemHotKeys[id] = hotKey;
                }
                else
                {
                    Logging.Log(nameof(BaseMain), nameof(RegisterGlobalHotKeys), $"{hotKey.DisplayAs} is taken by another application");
                }
            }
        }

        /// <summary>Releases the system-wide hot keys this window registered.</summary>
        public void UnRegisterHotkeys()
        {
            foreach (var id in _systemHotKeys.Keys)
            {
                UnregisterHotKey(Handle, id);
            }
            _systemHotKeys.Clear();
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            UnRegisterHotkeys();
            base.OnHandleDestroyed(e);
        }

        /// <summary>A system-wide hot key brings the application forward and runs.</summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_HOTKEY && _systemHotKeys.TryGetValue((int)m.WParam, out var hotKey))
            {
                // While a capture box records a shortcut, its keys are its own (as in the windows' key listeners).
                if (UI.HotKeyControls.HotKeyCaptureTextBox.IsCapturingShortcut) return;
                FormUtils.ForceBringToFront(this);
                _ = OnGlobalHotkey(hotKey);
                return;
            }
            base.WndProc(ref m);
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);
    }
}
