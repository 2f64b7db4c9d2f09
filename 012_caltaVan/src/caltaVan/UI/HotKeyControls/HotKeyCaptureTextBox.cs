/*
 * Converts WPF key-up events into WinForms Keys values, including modifiers, and feeds them to a
 * KeysSequenceProcessor, whose text becomes the box's text. Key-down events other than Tab are
 * marked handled, so the box itself does not act on them. A static counter shared by all instances
 * tracks how many boxes hold keyboard focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using caltaVan.UI.HotKeysForm;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Keyboard = System.Windows.Input.Keyboard;

namespace caltaVan.UI.HotKeyControls;

/// <summary>
/// Read-only text box that records the pressed key sequence and shows it as text;
/// capture counts as active while the box has keyboard focus.
/// </summary>
public class HotKeyCaptureTextBox : TextBox
{
    public static readonly DependencyProperty IsGlobalHotKeyActionProperty =
        DependencyProperty.Register(
            nameof(IsGlobalHotKeyAction),
            typeof(bool),
            typeof(HotKeyCaptureTextBox),
            new PropertyMetadata(false));

    /// <summary>
    /// Shared by every instance; it rises on focus gain and falls on loss, never below zero.
    /// </summary>
    private static int _captureFocusCount;

    public static bool IsCapturingShortcut => _captureFocusCount > 0;

    public bool IsGlobalHotKeyAction
    {
        get => (bool)GetValue(IsGlobalHotKeyActionProperty);
        set => SetValue(IsGlobalHotKeyActionProperty, value);
    }

    private readonly KeysSequenceProcessor _keyProcessor =
        new KeysSequenceProcessor(true, 300);

    public HotKeyCaptureTextBox()
    {
        IsReadOnly = true;
        PreviewKeyDown += OnPreviewKeyDown;
        PreviewKeyUp += OnPreviewKeyUp;
        GotKeyboardFocus += (_, _) => _captureFocusCount++;
        LostKeyboardFocus += (_, _) => _captureFocusCount = Math.Max(0, _captureFocusCount - 1);
    }

    /// <summary>
    /// Marking key-down handled stops the text box from acting on the keys; recording happens on
    /// key-up instead.
    /// </summary>
    private static void OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        // Tab is left unhandled so focus can move on.
        if (e.Key == Key.Tab)
            return;

        e.Handled = true;
    }

    private void OnPreviewKeyUp(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Tab)
            return;

        var winFormsKeyArgs = new System.Windows.Forms.KeyEventArgs(ToWinFormsKeys(e));

        // Backspace in WinForms is mapped to Keys.Back; Delete is Keys.Delete.
        if (!winFormsKeyArgs.Control && !winFormsKeyArgs.Shift && !winFormsKeyArgs.Alt)
        {
            // Only a bare Backspace or Delete clears the box; with any modifier held, the key is
            // recorded instead.
            if (winFormsKeyArgs.KeyCode is System.Windows.Forms.Keys.Back or System.Windows.Forms.Keys.Delete)
            {
                Text = string.Empty;
                _keyProcessor.Clear();
                e.Handled = true;
                return;
            }
        }

        // Clearing before each key means a global action keeps only the latest combination rather
        // than a sequence.
        if (IsGlobalHotKeyAction)
            _keyProcessor.Clear();

        // The text changes only when the processor accepts the key.
        if (_keyProcessor.AddKey(winFormsKeyArgs))
            Text = _keyProcessor.ToString();

        e.Handled = true;
    }

    private static System.Windows.Forms.Keys ToWinFormsKeys(KeyEventArgs e)
    {
        // Alt combinations arrive as Key.System, with the real key in SystemKey; for example,
        // Alt+F gives SystemKey F.
        var key = e.Key == Key.System ? e.SystemKey : e.Key;
        var vk = KeyInterop.VirtualKeyFromKey(key);
        var keys = (System.Windows.Forms.Keys)vk;

        // Modifiers are read at key-up time, so releasing S while Ctrl is held gives Keys.S |
        // Keys.Control.
        var modifiers = Keyboard.Modifiers;
        if ((modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            keys |= System.Windows.Forms.Keys.Control;

        if ((modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
            keys |= System.Windows.Forms.Keys.Shift;

        if ((modifiers & ModifierKeys.Alt) == ModifierKeys.Alt)
            keys |= System.Windows.Forms.Keys.Alt;

        return keys;
    }
}
