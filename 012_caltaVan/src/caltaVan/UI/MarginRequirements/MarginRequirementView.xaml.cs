/*
 * A user control whose button toggles a margin popup, kept in the view model's IsPopupOpen, and
 * which closes the popup when the user clicks elsewhere or another application takes the
 * foreground. Opening the popup subscribes to the WPF thread message filter, a WinForms message
 * filter, WPF and owning-form deactivation, and a foreground-change hook for other processes.
 * Closing the popup or unloading the control removes all of these. Mouse-down messages that land
 * outside both the popup and the button queue a deferred close. Deactivation events close the
 * popup only when a window of another process is in the foreground.
 */
using BaseUtils;
using caltaVan.UI.ConnectionInfo;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Navigation;
using System.Windows.Threading;
using WinForms = System.Windows.Forms;

namespace caltaVan.UI.MarginRequirements;

public partial class MarginRequirementView : UserControl
{
    #region Fields

    /// <summary>
    /// Win32 mouse-down messages treated as a click: left, right and middle in the client area, and
    /// left and right in the non-client area such as the title bar.
    /// </summary>
    private const int WmLButtonDown = 0x0201;
    private const int WmRButtonDown = 0x0204;
    private const int WmMButtonDown = 0x0207;
    private const int WmNcLButtonDown = 0x00A1;
    private const int WmNcRButtonDown = 0x00A4;
    /// <summary>
    /// The foreground-window change event, and hook flags for an out-of-context callback that skips
    /// events raised by this process.
    /// </summary>
    private const uint EventSystemForeground = 0x0003;
    private const uint WinEventOutOfContext = 0x0000;
    private const uint WinEventSkipOwnProcess = 0x0002;

    /// <summary>
    /// Popup state captured on mouse press and read on click, so the toggle acts on the state from
    /// before any press handling could change it.
    /// </summary>
    private bool _wasOpenOnPress;
    /// <summary>
    /// True while a close is queued, so mouse-downs seen by both message pumps queue only one
    /// close.
    /// </summary>
    private bool _dismissPosted;
    private bool _wpfDeactivateHooked;
    private OutsideClickFilter? _winFormsFilter;
    private WinForms.Form? _ownerForm;
    private IntPtr _foregroundHook;
    /// <summary>
    /// Holds the delegate handed to SetWinEventHook for as long as the hook exists; otherwise the
    /// garbage collector could reclaim it while native code still calls it.
    /// </summary>
    private WinEventProc? _foregroundProc;

    #endregion

    #region Native

    [DllImport("user32.dll")]
    private static extern bool GetCursorPos(ref NativePoint point);

    [DllImport("user32.dll")]
    private static extern IntPtr SetWinEventHook(uint eventMin, uint eventMax, IntPtr hmodWinEventProc,
        WinEventProc lpfnWinEventProc, uint idProcess, uint idThread, uint dwFlags);

    [DllImport("user32.dll")]
    private static extern bool UnhookWinEvent(IntPtr hWinEventHook);

    [StructLayout(LayoutKind.Sequential)]
    private struct NativePoint
    {
        public int X;
        public int Y;
    }

    private delegate void WinEventProc(IntPtr hWinEventHook, uint eventType, IntPtr hwnd, int idObject,
        int idChild, uint dwEventThread, uint dwmsEventTime);

    #endregion

    #region Construction

    public MarginRequirementView()
    {
        InitializeComponent();
        // Unloading removes every hook and subscription, so none outlive the control.
        Unloaded += (_, _) => DetachOutsideClick();
    }

    #endregion

    #region Event handlers

    private void OnMarginButtonPress(object sender, MouseButtonEventArgs e)
    {
        _wasOpenOnPress = DataContext is MarginRequirementViewModel viewModel && viewModel.IsPopupOpen;
    }

    /// <summary>
    /// Acts as a toggle. If the popup was open at press time, the click only closes it. Otherwise
    /// it opens the popup and starts a load, unless the command refuses to run, for example while
    /// an earlier async load is still running.
    /// </summary>
    private void OnMarginButtonClick(object sender, MouseButtonEventArgs e)
    {
        if (DataContext is not MarginRequirementViewModel viewModel) return;

        if (_wasOpenOnPress)
        {
            viewModel.IsPopupOpen = false;
            return;
        }

        viewModel.IsPopupOpen = true;

        if (viewModel.LoadCommand.CanExecute(null))
            viewModel.LoadCommand.Execute(null);
    }

    private void OnSupportLinkNavigate(object sender, RequestNavigateEventArgs e)
    {
        // Opens the link through the shell in the default handler, closes the popup, and marks the
        // event handled so nothing else navigates.
        Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });

        if (DataContext is MarginRequirementViewModel viewModel)
            viewModel.IsPopupOpen = false;

        e.Handled = true;
    }

    #endregion

    #region Popup lifecycle

    private void OnMarginPopupOpened(object? sender, EventArgs e)
    {
        // Detaching first keeps a repeated Opened from stacking duplicate subscriptions. Both
        // pumps are watched because messages may come through the WPF dispatcher or through a
        // WinForms message loop when the control is hosted there.
        DetachOutsideClick();
        ComponentDispatcher.ThreadFilterMessage += OnThreadFilterMessage;
        _winFormsFilter = new OutsideClickFilter(this);
        WinForms.Application.AddMessageFilter(_winFormsFilter);
        AttachAppDeactivate();
    }

    private void OnMarginPopupClosed(object? sender, EventArgs e)
    {
        DetachOutsideClick();
    }

    /// <summary>
    /// Only observes messages: handled is left untouched, so the click still reaches its target.
    /// </summary>
    private void OnThreadFilterMessage(ref MSG msg, ref bool handled)
    {
        if (!IsMouseDown(msg.message)) return;

        RequestDismiss();
    }

    /// <summary>
    /// Checks run in order: a close already queued, popup not open, click inside the popup or on
    /// the button. Any of these returns without closing. The button is excluded so its own click
    /// handler toggles the popup instead.
    /// </summary>
    private void RequestDismiss()
    {
        if (_dismissPosted) return;

        if (DataContext is not MarginRequirementViewModel viewModel || !viewModel.IsPopupOpen) return;

        if (IsClickInsidePopup() || IsClickOnButton()) return;

        _dismissPosted = true;
        // Clears the flag before closing, so the next outside click can queue again.
        void Close()
        {
            _dismissPosted = false;
            if (DataContext is MarginRequirementViewModel vm) vm.IsPopupOpen = false;
        }

        // Queues on the hosting WinForms control when one has a handle, otherwise on the WPF
        // dispatcher at Input priority, so the close runs after the current message is processed
        // rather than inside the filter.
        WinForms.Control? owner = FindWinFormsHost();
        if (owner != null && owner.IsHandleCreated)
            owner.BeginInvoke(new Action(Close));
        else
            Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(Close));
    }

    private void AttachAppDeactivate()
    {
        // The flag keeps the application-level handler from being added twice across reopenings.
        if (!_wpfDeactivateHooked && Application.Current != null)
        {
            Application.Current.Deactivated += OnAppDeactivated;
            _wpfDeactivateHooked = true;
        }

        // Null when the control is not hosted in a WinForms form. The -= before += keeps a single
        // subscription on the form.
        _ownerForm = FindWinFormsHost()?.FindForm();
        if (_ownerForm != null)
        {
            _ownerForm.Deactivate -= OnOwnerFormDeactivate;
            _ownerForm.Deactivate += OnOwnerFormDeactivate;
        }

        // The foreground hook is created once and reused until DetachOutsideClick removes it.
        if (_foregroundHook != IntPtr.Zero) return;

        _foregroundProc = OnOtherProcessForeground;
        _foregroundHook = SetWinEventHook(
            EventSystemForeground,
            EventSystemForeground,
            IntPtr.Zero,
            _foregroundProc,
            0u,
            0u,
            WinEventOutOfContext | WinEventSkipOwnProcess);
    }

    /// <summary>
    /// Defers the foreground check through the host or dispatcher queue, so it runs after this
    /// deactivation handler returns.
    /// </summary>
    private void OnOwnerFormDeactivate(object? sender, EventArgs e)
    {
        WinForms.Control? host = FindWinFormsHost();
        if (host != null && host.IsHandleCreated)
            host.BeginInvoke(new Action(CloseIfAnotherAppIsForeground));
        else
            Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(CloseIfAnotherAppIsForeground));
    }

    private void OnAppDeactivated(object? sender, EventArgs e)
    {
        Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(CloseIfAnotherAppIsForeground));
    }

    private void OnOtherProcessForeground(IntPtr hWinEventHook, uint eventType, IntPtr hwnd, int idObject,
        int idChild, uint dwEventThread, uint dwmsEventTime)
    {
        // Popup state must change on the dispatcher thread. The check runs inline when already on
        // that thread, otherwise it is marshaled there.
        if (Dispatcher.CheckAccess())
            CloseIfAnotherAppIsForeground();
        else
            Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(CloseIfAnotherAppIsForeground));
    }

    private void CloseIfAnotherAppIsForeground()
    {
        // Switching between this process's own windows keeps the popup open; only another process
        // in the foreground closes it.
        if (ForegroundWindowHelper.IsCurrentProcessForeground())
            return;

        ClosePopup();
    }

    /// <summary>
    /// Clears both the view model flag and the Popup itself, in case the two have drifted apart.
    /// </summary>
    private void ClosePopup()
    {
        if (DataContext is MarginRequirementViewModel viewModel)
            viewModel.IsPopupOpen = false;

        if (MarginPopup.IsOpen)
            MarginPopup.IsOpen = false;
    }

    /// <summary>
    /// Each step is guarded, so this can be called repeatedly and in any state. The hook delegate
    /// is released only after the hook is removed.
    /// </summary>
    private void DetachOutsideClick()
    {
        ComponentDispatcher.ThreadFilterMessage -= OnThreadFilterMessage;

        if (_winFormsFilter != null)
        {
            WinForms.Application.RemoveMessageFilter(_winFormsFilter);
            _winFormsFilter = null;
        }

        if (_wpfDeactivateHooked && Application.Current != null)
        {
            Application.Current.Deactivated -= OnAppDeactivated;
            _wpfDeactivateHooked = false;
        }

        if (_ownerForm != null)
        {
            _ownerForm.Deactivate -= OnOwnerFormDeactivate;
            _ownerForm = null;
        }

        if (_foregroundHook != IntPtr.Zero)
        {
            UnhookWinEvent(_foregroundHook);
            _foregroundHook = IntPtr.Zero;
            _foregroundProc = null;
        }
    }

    #endregion

    #region Hit testing

    /// <summary>
    /// Returns the WinForms control containing this view's HwndSource. It is null when the view has
    /// no presentation source or is not hosted in WinForms.
    /// </summary>
    private WinForms.Control? FindWinFormsHost()
    {
        HwndSource? source = PresentationSource.FromVisual(this) as HwndSource;
        return source == null ? null : WinForms.Control.FromChildHandle(source.Handle);
    }

    /// <summary>
    /// Compares the cursor's screen position with the popup content's screen rectangle. Content
    /// with zero size is not laid out and counts as outside. PointToScreen throws
    /// InvalidOperationException when the visual is not connected to a presentation source, and
    /// that is also treated as outside.
    /// </summary>
    private bool IsClickInsidePopup()
    {
        if (MarginPopup.Child is not FrameworkElement content || content.ActualWidth <= 0 || content.ActualHeight <= 0)
            return false;

        NativePoint cursor = new NativePoint();
        if (!GetCursorPos(ref cursor)) return false;

        try
        {
            Point topLeft = content.PointToScreen(new Point(0, 0));
            Point bottomRight = content.PointToScreen(new Point(content.ActualWidth, content.ActualHeight));
            return cursor.X >= topLeft.X && cursor.X <= bottomRight.X &&
                   cursor.Y >= topLeft.Y && cursor.Y <= bottomRight.Y;
        }
        catch (InvalidOperationException)
        {
            return false;
        }
    }

    private bool IsClickOnButton()
    {
        NativePoint cursor = new NativePoint();
        if (!GetCursorPos(ref cursor) || MrButton.ActualWidth <= 0 || MrButton.ActualHeight <= 0) return false;

        try
        {
            // Maps the cursor into the button's local space instead. For an 80×24 button, a local
            // point of (10, 30) fails the height test and returns false.
            Point local = MrButton.PointFromScreen(new Point(cursor.X, cursor.Y));
            return local.X >= 0 && local.Y >= 0 && local.X <= MrButton.ActualWidth &&
                   local.Y <= MrButton.ActualHeight;
        }
        catch (InvalidOperationException)
        {
            return false;
        }
    }

    private static bool IsMouseDown(int message)
    {
        switch (message)
        {
            case WmLButtonDown:
            case WmRButtonDown:
            case WmMButtonDown:
            case WmNcLButtonDown:
            case WmNcRButtonDown:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Routes mouse-downs from a WinForms message loop into RequestDismiss. Returning false lets
    /// every message continue to its normal dispatch.
    /// </summary>
    private sealed class OutsideClickFilter : WinForms.IMessageFilter
    {
        private readonly MarginRequirementView _view;

        public OutsideClickFilter(MarginRequirementView view)
        {
            _view = view;
        }

        public bool PreFilterMessage(ref WinForms.Message message)
        {
            if (IsMouseDown(message.Msg))
                _view.RequestDismiss();

            return false;
        }
    }

    #endregion
}
