using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using caltaVan.Context;
using caltaVan.DataManager;
using caltaVan.Services.HotKeys;
using caltaVan.UI.HotKeyControls;
using caltaVan.UI.HotKeysForm.Entities;

namespace caltaVan.UI;

public class HotKeyAwareElementHost : ElementHost
{
  /// <summary>
  /// May be null; every handler then does nothing except the KeyUp flag reset.
  /// </summary>
  private readonly IHotKeyService? _wpfHotKeyService = ServicesUtils.ServiceForView<IHotKeyService>();
  private readonly IDisposable _keyDownEventDisposable;

  /// <summary>
  /// Provides the current symbol from the context system at keystroke time.
  /// Used to match context-sensitive hotkeys (e.g., Chart-only bindings).
  /// Set this to a function that returns the appropriate symbol (ticker, active symbol, etc.)
  /// or empty string when no symbol is available.
  /// </summary>
  public Func<string>? SymbolResolver { get; set; }
  
  /// <summary>
  /// Set to true after a hotkey is detected. Prevents further processing
  /// until the corresponding KeyUp event is received.
  /// </summary>
  private bool _waitingForKeyUp = false;

  /// <summary>
  /// Initializes a new instance of the <see cref="HotKeyAwareElementHost"/> class.
  /// </summary>
  /// <param name="child">The child element of this host. Don't leave this parameter null.</param>
  /// <exception cref="ArgumentNullException">
  /// Thrown if the <paramref name="child"/> parameter is null.
  /// </exception>
  public HotKeyAwareElementHost(UIElement child)
  {
    ArgumentNullException.ThrowIfNull(child);
    child.PreviewKeyDown += ChildOnPreviewKeyDown;
    child.PreviewKeyUp += ChildOnPreviewKeyUp;
    child.LostKeyboardFocus += ChildOnLostKeyboardFocus;
    child.GotKeyboardFocus += ChildOnGotKeyboardFocus;
    
    // Unsubscribes from the child in Dispose, so the child no longer keeps this host reachable
    // through its key and focus events.
    _keyDownEventDisposable = System.Reactive.Disposables.Disposable.Create(() =>
    {
      child.PreviewKeyDown -= ChildOnPreviewKeyDown;
      child.PreviewKeyUp -= ChildOnPreviewKeyUp;
      child.LostKeyboardFocus -= ChildOnLostKeyboardFocus;
      child.GotKeyboardFocus -= ChildOnGotKeyboardFocus;
    });

    Child = child;
  }

  protected override void Dispose(bool disposing)
  {
    this._keyDownEventDisposable.Dispose();
    base.Dispose(disposing);
  }

  public Action<Hotkey> ExecuteAction { get; set; }
  public Action<Hotkey> HotkeyPressed { get; set; }

  private void ChildOnPreviewKeyDown(object sender, KeyEventArgs e)
  {
    // Cannot process hotkeys without the service; while a capture box records a shortcut, the
    // keys are its own, as in the WPF shell's listener
    if (_wpfHotKeyService is null || HotKeyCaptureTextBox.IsCapturingShortcut)
      return;
    
    // If we're waiting for KeyUp or debounce is active, just mark as handled and return.
    // Do NOT call ProcessKeyEvent - it would cancel and restart the timer.
    if (_waitingForKeyUp || _wpfHotKeyService.IsHotKeyDebouncing)
    {
      // Swallows auto-repeat and further presses while a hotkey or debounce is pending; calling
      // ProcessKeyEvent here would restart the service's debounce timer.
      e.Handled = true;
      return;
    }

    // The hotkey service works with WinForms key events, so we cannot pass the
    // WPF-style keyEvent here, instead we have to convert it to a WinForms
    // event. Note that with WPF we cannot be sure that a HotKeyAwareElement is always
    // in a HotKeyAwareWindow, so we cannot reach the same result by installing a WPF
    // preview event handler in the HotKeyAwareWindow.
    var winFormsKeyEventArgs = new System.Windows.Forms.KeyEventArgs(ToWinFormsKeys(e));
    
    // A null resolver sends an empty symbol, so only hotkeys that do not depend on a symbol can
    // match.
    var symbol = SymbolResolver?.Invoke() ?? string.Empty;
    var pendingHotKey = _wpfHotKeyService.ProcessKeyEvent(winFormsKeyEventArgs, symbol);

    if (pendingHotKey == null)
    {
      // No hotkey detected and not waiting for key-up.
      // Still mark as handled if chord is in progress so Tab navigation doesn't occur.
      if (_wpfHotKeyService.IsChordInProgress)
      {
        // A chord's first key sets the flag too, so any further KeyDown is swallowed until a
        // non-modifier key is released.
        _waitingForKeyUp = true;
        e.Handled = true;
      }
      return;
    }

    // Hotkey detected!
    // Set flag to prevent further KeyDown processing until KeyUp
    _waitingForKeyUp = true;

    // Execution respects the global HotKeyOnKeyUp setting
    if (DataManager.DataManager.HotKeyOnKeyUp)
    {
      // Store the hotkey for execution when key is released
      _wpfHotKeyService.SetPendingHotKey(pendingHotKey);
    }
    else
    {
      // Execute immediately
      DispatchHotKey(pendingHotKey);
    }

    // Mark event as handled to prevent UI navigation
    e.Handled = true;
  }
  
  /// <summary>
  /// Only non-modifier releases end a press. Releasing Ctrl before the letter in Ctrl+K leaves the
  /// flag set until K comes up.
  /// </summary>
  private void ChildOnPreviewKeyUp(object sender, KeyEventArgs e)
  {
    // Skip if this is a modifier key release
    if (IsModifierKey(e))
      return;
    
    // Execute pending hotkey if in KeyUp mode
    if (_wpfHotKeyService?.IsWaitingForKeyUp == true)
    {
      // Get-and-clear makes a KeyUp-mode hotkey fire at most once per press, even if several KeyUp
      // events arrive.
      var pendingHotKey = _wpfHotKeyService.GetAndClearPendingHotKey();
      if (pendingHotKey != null)
      {
        DispatchHotKey(pendingHotKey);
        e.Handled = true;
      }
    }
    
    // Reset flag on any non-modifier KeyUp
    _waitingForKeyUp = false;
    
    // Notify the service that a key was released
    _wpfHotKeyService?.NotifyKeyReleased();
  }

  /// <summary>
  /// Losing focus while a key is held would leave the flag set with no KeyUp to clear it, so it is
  /// cleared here unless debounce is still running.
  /// </summary>
  private void ChildOnLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
  {
    // Don't reset flag while debounce is active - only reset when there's truly no pending hotkey.
    if (_wpfHotKeyService?.IsHotKeyDebouncing != true)
    {
      _waitingForKeyUp = false;
    }
  }
  
  /// <summary>
  /// Regaining focus clears a flag left over from focus loss during debounce, so input is not
  /// swallowed forever.
  /// </summary>
  private void ChildOnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
  {
    // Don't reset flag while debounce is active - only reset when there's truly no pending hotkey.
    if (_waitingForKeyUp)
    {
      if (_wpfHotKeyService?.IsHotKeyDebouncing != true)
      {
        _waitingForKeyUp = false;
      }
    }
  }
  
  // Alt combinations are reported as Key.System with the actual key in SystemKey.
  private static bool IsModifierKey(KeyEventArgs e) 
  {
    // With Alt held, e.Key is Key.System and the real key is in SystemKey. Alt itself is reported
    // the same way.
    Key key = (e.Key == Key.System) ? e.SystemKey : e.Key;
    return (key == Key.LeftCtrl || key == Key.RightCtrl || key == Key.LeftAlt 
      || key == Key.RightAlt || key == Key.LeftShift || key == Key.RightShift);
  }
  
  /// <summary>
  /// ExecuteAction and HotkeyPressed are not null-checked, so the owner must set both before a
  /// hotkey can fire.
  /// </summary>
  private void DispatchHotKey(Hotkey hotKey)
  {
    // Check if the hotkey is global
    if (this._wpfHotKeyService!.IsGlobalHotKey(hotKey))
    {
      // Global hotkey - execute directly, no form check needed
      ExecuteAction(hotKey);
    }
    else
    {
      // Local hotkey - let parent form decide via invoking HotkeyPressed.
      HotkeyPressed(hotKey);
    }
  }   
  
  // Can't use winFormsEvent.KeyData, it has a NET.Core bug
  // https://github.com/dotnet/wpf/issues/10402
  private static System.Windows.Forms.Keys ToWinFormsKeys(KeyEventArgs e)
  {    
    // SystemKey is used whenever it is set, so Alt+F gives F rather than System. Modifiers come
    // from current keyboard state, not from the event.
    var keys = (System.Windows.Forms.Keys)KeyInterop.VirtualKeyFromKey(
                       (e.SystemKey != Key.None)? e.SystemKey : e.Key);
    
    ModifierKeys wpfModifiers = System.Windows.Input.Keyboard.Modifiers;
    
    if ((wpfModifiers & System.Windows.Input.ModifierKeys.Alt) == System.Windows.Input.ModifierKeys.Alt)
      keys |= System.Windows.Forms.Keys.Alt;
    if ((wpfModifiers & System.Windows.Input.ModifierKeys.Shift) == System.Windows.Input.ModifierKeys.Shift)
      keys |= System.Windows.Forms.Keys.Shift;
    if ((wpfModifiers & System.Windows.Input.ModifierKeys.Control) == System.Windows.Input.ModifierKeys.Control)
      keys |= System.Windows.Forms.Keys.Control;
    
    return keys;
  }
}
