using caltaVan.UI.HotKeyControls;
using caltaVan.UI.HotKeysForm;
using caltaVan.UI.HotKeysForm.Entities;
using System.Reflection;
using System.Windows.Forms;
using Trader.Common.Services.HotKeys;

namespace caltaVan.Services.HotKeys;

/// <summary>
/// Implementation of hot key service.
/// </summary>
public class HotKeyService : IHotKeyService
{
    private readonly KeysSequenceProcessor _keyProcessor;

    private Hotkey? _pendingHotKey;

    private bool _waitingForKeyUp;

    private bool _isChordInProgress;

    /// <summary>
    /// Guards against processing a single physical key-down event more than once.
    /// Set to <see langword="true"/> when a hotkey or chord prefix fires during a
    /// key-down event, cleared by <see cref="NotifyKeyReleased"/>. This prevents
    /// auto-repeat and mouse+keyboard overlap from double-processing.
    /// </summary>
    private bool _hotKeyFiredThisKeyDown;

    private readonly IHotKeyConfiguration _configuration;

    private readonly RalvoLio.DataClient.Infrastructure.IApplicationInfoProvider _applicationInfoProvider;

    public HotKeyService(IHotKeyConfiguration configuration, RalvoLio.DataClient.Infrastructure.IApplicationInfoProvider applicationInfoProvider)
    {
        _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        _applicationInfoProvider = applicationInfoProvider ?? throw new ArgumentNullException(nameof(applicationInfoProvider));
        // The processor is built once and shared across all key events; its state carries chord
        // progress between calls.
        _keyProcessor = new KeysSequenceProcessor(true, 300);
    }

    /// <summary>Exposes whether the service is currently waiting for a key-up event.</summary>
    public bool IsWaitingForKeyUp => _waitingForKeyUp;

    /// <summary>Exposes whether a multi-key chord is in progress (first key matched a prefix).</summary>
    public bool IsChordInProgress => _isChordInProgress;

    /// <summary>Exposes whether a hotkey has fired during the active key press.</summary>
    public bool IsHotKeyDebouncing => _hotKeyFiredThisKeyDown;

    public bool IsGlobalHotKey(HotKeyAction action)
    {
        // Check if the action has the GlobalHotKey attribute
        var field = action.GetType().GetField(action.ToString());
        var attr = field?.GetCustomAttribute<GlobalHotKeyAttribute>();

        return attr != null;
    }

    public bool IsGlobalHotKey(Hotkey hotKey)
    {
        return hotKey != null && IsGlobalHotKey(hotKey.HotKeyAction);
    }

    public Hotkey? ProcessKeyEvent(KeyEventArgs keyEvent, string currentSymbol)
    {
        // Debounce: once a hotkey has been fired for the current key press,
        // ignore all further key events until NotifyKeyReleased() clears the flag.
        if (_hotKeyFiredThisKeyDown)
            return null;

        // Handle key-up mode (hotkeys processed on key release)
        if (_waitingForKeyUp && !_configuration.HotKeyOnKeyUp)
        {
            _waitingForKeyUp = false;
        }

        if (_keyProcessor.AddKey(keyEvent))
        {
            string keySequence = _keyProcessor.ToString();
            Hotkey? hotKey = HotKeysManager.FindHotKeyBySequence(keySequence);

            if (hotKey != null)
            {
                // Complete match - clear processor and return the matched hotkey
                _keyProcessor.Clear();
                _isChordInProgress = false;
                hotKey.CurrentSymbol = currentSymbol;
                _hotKeyFiredThisKeyDown = true;
                return hotKey;
            }
            else
            {
                // No full match: keep the keys only while they could still start a longer chord,
                // otherwise reset for a fresh sequence.
                _isChordInProgress = HotKeysManager.HasHotKeySequencePrefix(keySequence);
                if (_isChordInProgress)
                {
                    // Chord prefix matched but complete hotkey hasn't been reached yet.
                    // Keep the processor alive for the next key in the sequence.
                    _hotKeyFiredThisKeyDown = true;
                }
                else
                {
                    _keyProcessor.Clear();
                }
            }
        }
        else
        {
            // Key was filtered out (e.g., modifier-only key like Shift alone)
            _isChordInProgress = false;
        }

        return null;
    }

    public async Task<bool> ExecuteHotKeyAsync(Hotkey hotKey, IGlobalHotKeyHandler? globalHandler, IHotKeyHandler? localHandler)
    {
        if (hotKey == null)
            return false;

        // Check if we're in an editing mode or other state that should ignore hotkeys
        if (ShouldIgnoreHotKey())
        {
            return false;
        }

        // Check if impersonated (don't process hotkeys during impersonation)
        if (_applicationInfoProvider?.IsUserImpersonated == true)
        {
            // Returns true so callers treat the press as handled and do not pass it on while
            // impersonating.
            MessageBox.Show("HotKeys are disabled during user impersonation", "HotKeys Disabled",
                MessageBoxButtons.OK);
            return true;
        }

        bool handled = false;

        // Global actions go only to the global handler; local ones need a handler that accepts the
        // action, else false.
        if (IsGlobalHotKey(hotKey.HotKeyAction))
        {
            // Log global hotkey execution
            BaseUtils.Logging.Log("HotKey", "GlobalHotKey", $"HotKey={hotKey.Description} [{hotKey.DisplayAs}]");

            // Handle global hot keys
            if (globalHandler != null)
            {
                handled = await globalHandler.HandleGlobalHotKeyAsync(hotKey);
            }

            BaseUtils.Logging.Log("HotKey", "GlobalHotKey.Result", $"Executed={handled}");
        }
        else
        {
            // Log local hotkey execution
            BaseUtils.Logging.Log("HotKey", "LocalHotKey", $"Handler={localHandler?.GetType().Name}, HotKey={hotKey.Description} [{hotKey.DisplayAs}]");

            // Handle local hot keys through injected handler
            if (localHandler != null && localHandler.CanHandle(hotKey.HotKeyAction))
            {
                handled = await localHandler.HandleHotKeyAsync(hotKey);
            }
        }

        return handled;
    }

    public void ClearKeySequence()
    {
        _keyProcessor.Clear();
        _waitingForKeyUp = false;
        _isChordInProgress = false;
        _hotKeyFiredThisKeyDown = false;
    }

    public void NotifyKeyReleased()
    {
        _hotKeyFiredThisKeyDown = false;
    }

    /// <summary>
    /// Waiting for key-up is set only when a hotkey is pending and key-up mode is on.
    /// </summary>
    public void SetPendingHotKey(Hotkey? hotKey)
    {
        _pendingHotKey = hotKey;
        _waitingForKeyUp = hotKey != null && _configuration.HotKeyOnKeyUp;
    }

    public Hotkey? GetAndClearPendingHotKey()
    {
        Hotkey? pending = _pendingHotKey;
        _pendingHotKey = null;
        _waitingForKeyUp = false;
        return pending;
    }

    private bool ShouldIgnoreHotKey()
    {
        // Ignore if capturing hotkey shortcuts in UI
        if (HotKeyCaptureTextBox.IsCapturingShortcut)
            return true;

        // The hot key setup form is an active top-level form with floating windows, otherwise the
        // active MDI child.
        Form? hotKeyForm = _configuration.IsFloatingWindows ? Form.ActiveForm : Form.ActiveForm?.ActiveMdiChild;

        // Hotkeys are ignored only while that form's shortcut text box (a HotKeyTextBox) has focus.
        if (hotKeyForm?.ActiveControl is HotKeyTextBox)
            return true;

        return false;
    }
}
