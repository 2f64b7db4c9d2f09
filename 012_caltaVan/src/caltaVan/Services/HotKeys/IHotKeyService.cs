using System.Windows.Forms;
using caltaVan.UI.HotKeysForm.Entities;

namespace caltaVan.Services.HotKeys;

/// <summary>
/// Turns key presses into hot keys (single keys and chords), fires each press once, and runs a hot
/// key through the global or the window's own handler.
/// </summary>
public interface IHotKeyService
{
    bool IsWaitingForKeyUp { get; }

    bool IsChordInProgress { get; }

    bool IsHotKeyDebouncing { get; }

    bool IsGlobalHotKey(HotKeyAction action);

    bool IsGlobalHotKey(Hotkey hotKey);

    /// <summary>The hot key the keys pressed so far complete, or null.</summary>
    Hotkey? ProcessKeyEvent(KeyEventArgs keyEvent, string currentSymbol);

    Task<bool> ExecuteHotKeyAsync(Hotkey hotKey, IGlobalHotKeyHandler? globalHandler, IHotKeyHandler? localHandler);

    void ClearKeySequence();

    void NotifyKeyReleased();

    void SetPendingHotKey(Hotkey? hotKey);

    Hotkey? GetAndClearPendingHotKey();
}

/// <summary>Runs the hot keys that act on the whole application.</summary>
public interface IGlobalHotKeyHandler
{
    Task<bool> HandleGlobalHotKeyAsync(Hotkey hotKey);
}

/// <summary>Runs the hot keys a window acts on.</summary>
public interface IHotKeyHandler
{
    bool CanHandle(HotKeyAction action);

    Task<bool> HandleHotKeyAsync(Hotkey hotKey);
}
