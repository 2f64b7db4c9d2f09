/*
 * Turns application-wide WPF keyboard input into hotkey invocations. Once attached,
 * WpfApplicationHotKeyListener passes preview key-down and key-up events to WpfHotKeyListener.
 * That listener converts each key to a WinForms Keys value with modifier flags and asks
 * IHotKeyService for a match, using the symbol found above the focused element. It then calls
 * Dispatch either at key-down or at the following key-up. Dispatch sends global hotkeys to the
 * main form and all others to the order ticket holding keyboard focus.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using caltaVan.DataManager;
using caltaVan.Core;
using caltaVan.UI.HotKeyControls;
using caltaVan.UI.HotKeysForm.Entities;
using caltaVan.UI.NewOrderTicket;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;

namespace caltaVan.Services.HotKeys
{
    public sealed class WpfApplicationHotKeyListener : IDisposable
    {
        private readonly IHotKeyService _hotKeyService;
        private readonly WpfHotKeyListener _listener;
        /// <summary>
        /// Guards against subscribing OnPreProcessInput twice. After Dispose, Attach does nothing,
        /// so a disposed instance cannot be reattached.
        /// </summary>
        private bool _attached;
        private bool _disposed;

        public WpfApplicationHotKeyListener(IHotKeyService hotKeyService)
        {
            _hotKeyService = hotKeyService ?? throw new ArgumentNullException(nameof(hotKeyService));
            _listener = new WpfHotKeyListener(hotKeyService, ResolveFocusedSymbol, Dispatch);
        }

        public void Attach()
        {
            if (_attached || _disposed)
                return;

            InputManager.Current.PreProcessInput += OnPreProcessInput;
            _attached = true;
        }

        public void Detach()
        {
            if (!_attached)
                return;

            InputManager.Current.PreProcessInput -= OnPreProcessInput;
            _attached = false;
        }

        public void Dispose()
        {
            if (_disposed)
                return;

            // The flag is set first so Attach cannot resubscribe. Disposing the inner listener
            // only makes its handlers return early.
            _disposed = true;
            Detach();
            _listener.Dispose();
        }

        /// <summary>
        /// PreProcessInput runs for every input in the application before routing. Only preview
        /// key-down and key-up are forwarded, so hotkeys are seen before focused controls see the
        /// key.
        /// </summary>
        private void OnPreProcessInput(object sender, PreProcessInputEventArgs e)
        {
            if (e.StagingItem.Input is not KeyEventArgs keyEventArgs)
                return;

            if (keyEventArgs.RoutedEvent == Keyboard.PreviewKeyDownEvent)
            {
                _listener.HandlePreviewKeyDown(keyEventArgs);
            }
            else if (keyEventArgs.RoutedEvent == Keyboard.PreviewKeyUpEvent)
            {
                _listener.HandlePreviewKeyUp(keyEventArgs);
            }
        }

        /// <summary>
        /// Capture is checked again here because a deferred hotkey can still be dispatched from a
        /// key-up. A non-global hotkey acts only when focus is inside an element whose DataContext
        /// is a NewOrderTicketViewModel; otherwise nothing happens.
        /// </summary>
        private void Dispatch(Hotkey hotKey)
        {
            if (HotKeyCaptureTextBox.IsCapturingShortcut)
                return;

            if (_hotKeyService.IsGlobalHotKey(hotKey))
            {
                DataManager.DataManager.MainForm?.OnGlobalHotkey(hotKey);
                return;
            }

            FindTicketViewModel()?.TicketVM.HotkeyDeckViewModel.RaiseInvocation(hotKey);
        }

        /// <summary>
        /// Walks up from the keyboard focus and returns the first non-blank Symbol of a
        /// SymbolViewModel DataContext. It returns an empty string when nothing is focused or no
        /// such ancestor exists.
        /// </summary>
        private static string ResolveFocusedSymbol()
        {
            DependencyObject? current = Keyboard.FocusedElement as DependencyObject;
            while (current != null)
            {
                if (current is FrameworkElement frameworkElement &&
                    frameworkElement.DataContext is SymbolViewModel symbolViewModel &&
                    !string.IsNullOrWhiteSpace(symbolViewModel.Symbol))
                {
                    return symbolViewModel.Symbol;
                }

                current = GetParent(current);
            }

            return string.Empty;
        }

        private static NewOrderTicketViewModel? FindTicketViewModel()
        {
            DependencyObject? current = Keyboard.FocusedElement as DependencyObject;
            while (current != null)
            {
                if (current is FrameworkElement frameworkElement &&
                    frameworkElement.DataContext is NewOrderTicketViewModel ticketViewModel)
                {
                    return ticketViewModel;
                }

                current = GetParent(current);
            }

            return null;
        }

        /// <summary>
        /// Prefers the visual parent. VisualTreeHelper.GetParent accepts only Visual or Visual3D
        /// objects, so content elements go straight to the logical lookup. A FrameworkElement
        /// without a visual parent tries its Parent and then its TemplatedParent. A null result
        /// ends the caller's walk.
        /// </summary>
        private static DependencyObject? GetParent(DependencyObject current)
        {
            if (current is Visual)
            {
                DependencyObject? visualParent = VisualTreeHelper.GetParent(current);
                if (visualParent != null)
                    return visualParent;
            }

            if (current is FrameworkElement frameworkElement)
            {
                if (frameworkElement.Parent != null)
                    return frameworkElement.Parent;

                if (frameworkElement.TemplatedParent != null)
                    return frameworkElement.TemplatedParent;
            }

            return LogicalTreeHelper.GetParent(current);
        }
    }

    public sealed class WpfHotKeyListener : IDisposable
    {
        private readonly IHotKeyService _hotKeyService;
        private readonly Func<string> _symbolResolver;
        private readonly Action<Hotkey> _dispatch;
        /// <summary>
        /// Set after a match or during an unfinished chord, and cleared on the next non-modifier
        /// key-up. While it is set, every key-down, including auto-repeats of the held key, is
        /// marked handled and ignored.
        /// </summary>
        private bool _waitingForKeyUp;
        private bool _disposed;

        public WpfHotKeyListener(IHotKeyService hotKeyService, Func<string> symbolResolver, Action<Hotkey> dispatch)
        {
            _hotKeyService = hotKeyService ?? throw new ArgumentNullException(nameof(hotKeyService));
            _symbolResolver = symbolResolver ?? throw new ArgumentNullException(nameof(symbolResolver));
            _dispatch = dispatch ?? throw new ArgumentNullException(nameof(dispatch));
        }

        public void Dispose()
        {
            _disposed = true;
        }

        public void HandlePreviewKeyDown(KeyEventArgs e)
        {
            // Tab never reaches the hotkey service, and nothing is matched while a shortcut is
            // being captured.
            if (_disposed || e.Key == Key.Tab || HotKeyCaptureTextBox.IsCapturingShortcut)
                return;

            // A modifier pressed alone is ignored; it is folded in as a flag when the main key
            // arrives, so Ctrl then B becomes one Keys.B | Keys.Control event.
            if (IsModifierKey(e))
                return;

            if (_waitingForKeyUp || _hotKeyService.IsHotKeyDebouncing)
            {
                e.Handled = true;
                return;
            }

            var hotKeyEvent = new System.Windows.Forms.KeyEventArgs(ToWinFormsKeys(e));
            Hotkey? match = _hotKeyService.ProcessKeyEvent(hotKeyEvent, _symbolResolver() ?? string.Empty);
            // Without a match the key normally goes on to the focused control. During an
            // unfinished chord it is swallowed instead, and key-downs stay blocked until the key
            // is released.
            if (match == null)
            {
                if (_hotKeyService.IsChordInProgress)
                {
                    _waitingForKeyUp = true;
                    e.Handled = true;
                }
                return;
            }

            // The match is stored as pending in the service. If the service waits for key-up,
            // dispatch moves to HandlePreviewKeyUp; otherwise it happens now. Either way the key
            // is consumed.
            _waitingForKeyUp = true;
            _hotKeyService.SetPendingHotKey(match);

            if (!_hotKeyService.IsWaitingForKeyUp)
                _dispatch(match);

            e.Handled = true;
        }

        public void HandlePreviewKeyUp(KeyEventArgs e)
        {
            // Releasing a modifier does not end the wait, so letting go of Ctrl before B keeps
            // key-downs blocked until B goes up.
            if (_disposed || IsModifierKey(e))
                return;

            if (_hotKeyService.IsWaitingForKeyUp)
            {
                Hotkey? pending = _hotKeyService.GetAndClearPendingHotKey();
                if (pending != null)
                {
                    _dispatch(pending);
                    e.Handled = true;
                }
            }

            // Every non-modifier key-up clears the local wait and tells the service a key was
            // released, whether or not anything was dispatched.
            _waitingForKeyUp = false;
            _hotKeyService.NotifyKeyReleased();
        }

        private static bool IsModifierKey(KeyEventArgs e)
        {
            // With Alt held, WPF reports Key.System and puts the real key in SystemKey. For
            // example, an Alt press arrives as Key.System with SystemKey LeftAlt.
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            return key is Key.LeftCtrl or Key.RightCtrl or Key.LeftAlt or Key.RightAlt or Key.LeftShift or Key.RightShift;
        }

        private static System.Windows.Forms.Keys ToWinFormsKeys(KeyEventArgs e)
        {
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            // The key is mapped to its Win32 virtual-key code, which Keys uses as its values. For
            // example, F5 gives 0x74, which is Keys.F5.
            var winFormsKeys = (System.Windows.Forms.Keys)KeyInterop.VirtualKeyFromKey(key);

            ModifierKeys modifiers = e.KeyboardDevice.Modifiers;
            // Each modifier is read from the device's Modifiers or from the physical state of
            // either key. For example, Ctrl+Shift+F5 gives Keys.F5 | Keys.Control | Keys.Shift.
            if ((modifiers & ModifierKeys.Control) == ModifierKeys.Control ||
                Keyboard.IsKeyDown(Key.LeftCtrl) ||
                Keyboard.IsKeyDown(Key.RightCtrl))
            {
                winFormsKeys |= System.Windows.Forms.Keys.Control;
            }

            if ((modifiers & ModifierKeys.Alt) == ModifierKeys.Alt ||
                Keyboard.IsKeyDown(Key.LeftAlt) ||
                Keyboard.IsKeyDown(Key.RightAlt) ||
                key == Key.System)
            {
                winFormsKeys |= System.Windows.Forms.Keys.Alt;
            }

            if ((modifiers & ModifierKeys.Shift) == ModifierKeys.Shift ||
                Keyboard.IsKeyDown(Key.LeftShift) ||
                Keyboard.IsKeyDown(Key.RightShift))
            {
                winFormsKeys |= System.Windows.Forms.Keys.Shift;
            }

            return winFormsKeys;
        }
    }
}
