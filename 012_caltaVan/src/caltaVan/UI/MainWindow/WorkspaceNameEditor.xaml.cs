/*
 * Implements an inline rename editor for a floating workspace's name. A double-click or a still
 * long press starts editing, Enter or OK commits, and Escape, Cancel, focus loss, a press outside
 * the editor or window deactivation cancel. When a ContextHost is set, edit requests go through
 * its IsRenaming flag, and the editor follows that flag via PropertyChanged in both directions, so
 * the host and the editor stay in step. Without a host, editing starts directly. Committing writes
 * the text to the enclosing FloatGroup through WorkspaceTitle.Apply. While editing, outside
 * presses are watched both on the process-wide InputManager and on the hosting window; these hooks
 * are removed when editing ends or the control unloads.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using DevExpress.Xpf.Docking;
using caltaVan.Context;
using caltaVan.Core;
using RalvoLio.DataClient;

namespace caltaVan.UI.MainWindow;

public partial class WorkspaceNameEditor : UserControl
{
    /// <summary>
    /// Changing Host moves the PropertyChanged subscription from the old host to the new one and
    /// opens the editor at once if the new host is already renaming.
    /// </summary>
    public static readonly DependencyProperty HostProperty = DependencyProperty.Register(nameof(Host), typeof(ContextHost), typeof(WorkspaceNameEditor), new PropertyMetadata(null, new PropertyChangedCallback(OnHostChanged)));

    public static readonly DependencyProperty IsEditingProperty = DependencyProperty.Register(nameof(IsEditing), typeof(bool), typeof(WorkspaceNameEditor), new PropertyMetadata(false));

    /// <summary>
    /// CaptionLongPress is read again on every arming, so a changed preference applies to the next
    /// press.
    /// </summary>
    private readonly IShellPreferencesProvider _preferences = ServicesProvider.Services.Service<IShellPreferencesProvider>();

    private readonly DispatcherTimer _longPressTimer;

    private Window? _inputWindow;
    /// <summary>
    /// This flag tracks the InputManager subscription separately from _inputWindow, so each hook is
    /// added and removed exactly once.
    /// </summary>
    private bool _inputHooked;

    /// <summary>
    /// This is the largest drift per axis, in PointToScreen coordinates, that a held press may
    /// make. For example, moving 20 right and 40 down cancels the press, because 40 exceeds 32 on
    /// Y.
    /// </summary>
    private const double LongPressSlop = 32;

    private Point _longPressScreenOrigin;
    /// <summary>
    /// This is true only from an arming press until the tick, release, leave or excessive move that
    /// ends it.
    /// </summary>
    private bool _longPressArmed;

    public ContextHost? Host
    {
        get => (ContextHost?)GetValue(HostProperty);
        set => SetValue(HostProperty, value);
    }

    public bool IsEditing
    {
        get => (bool)GetValue(IsEditingProperty);
        set => SetValue(IsEditingProperty, value);
    }

    public WorkspaceNameEditor()
    {
        _longPressTimer = new DispatcherTimer { Interval = _preferences.CaptionLongPress };
        _longPressTimer.Tick += OnLongPressTick;
        InitializeComponent();
        Loaded += OnLoaded;
        Unloaded += OnUnloaded;
    }

    private static void OnHostChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not WorkspaceNameEditor editor)
        {
            return;
        }

        if (e.OldValue is ContextHost oldHost)
        {
            editor.UnsubscribeHost(oldHost);
        }

        if (e.NewValue is ContextHost newHost)
        {
            editor.SubscribeHost(newHost);
            if (newHost.IsRenaming)
            {
                editor.BeginEdit();
            }
        }
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        // SubscribeHost removes the handler before adding it, so this is harmless when
        // OnHostChanged already subscribed the same host.
        SubscribeHost(Host);

        // A host can request a rename while its header is unloaded (the property then has no subscribers). Pick up that pending request now.
        if (Host is { IsRenaming: true })
        {
            BeginEdit();
        }

        // IsEditing can already be true here, for example when OnHostChanged began an edit before
        // the control was in a window and AttachOutsideClick found no window to hook.
        if (IsEditing)
        {
            AttachOutsideClick();
        }
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        // Unloading cancels rather than commits. It then drops the global hook, the window hooks
        // and the host subscription.
        CancelLongPress();
        if (IsEditing)
        {
            CancelEdit();
        }

        DetachOutsideClick();
        UnsubscribeHost(Host);
    }

    private void SubscribeHost(ContextHost? host)
    {
        if (host == null)
        {
            return;
        }

        // Removing first keeps the handler from being attached twice when both OnHostChanged and
        // OnLoaded subscribe the same host.
        host.PropertyChanged -= OnHostPropertyChanged;
        host.PropertyChanged += OnHostPropertyChanged;
    }

    private void UnsubscribeHost(ContextHost? host)
    {
        if (host == null)
        {
            return;
        }

        host.PropertyChanged -= OnHostPropertyChanged;
    }

    private void OnHostPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Only IsRenaming changes matter.
        if (e.PropertyName != nameof(ContextHost.IsRenaming) || Host is not { } host)
        {
            return;
        }

        if (host.IsRenaming)
        {
            BeginEdit();
        }
        else if (IsEditing)
        {
            CancelEdit();
        }
    }

    private void OnDisplayNameMouseDown(object sender, MouseButtonEventArgs e)
    {
        ArmLongPress(e);
    }

    /// <summary>
    /// A double-click opens the name editor immediately. A press that stays still for <see cref="IShellPreferencesProvider.CaptionLongPress"/> also opens it.
    /// </summary>
    internal void ArmLongPress(MouseButtonEventArgs e)
    {
        if (e.ClickCount == 2)
        {
            // The first click of the pair armed a long press, so it is disarmed and its capture
            // released before the edit is requested.
            CancelLongPress();
            e.Handled = true;
            RequestEdit();
            return;
        }

        // The origin is stored in screen coordinates so later moves can be compared in the same
        // space even while the mouse is captured outside the label.
        _longPressScreenOrigin = PointToScreen(e.GetPosition(this));
        _longPressArmed = true;
        // Stopping before resetting the interval restarts the full delay for each new press.
        _longPressTimer.Stop();
        _longPressTimer.Interval = _preferences.CaptionLongPress;
        _longPressTimer.Start();

        // Capture the mouse for the duration of the press so MouseMove/MouseUp follow the user even if they drift off the label.
        CaptureMouse();
        e.Handled = true;
    }

    private void OnDisplayNameMouseMove(object sender, MouseEventArgs e)
    {
        if (!_longPressArmed)
        {
            return;
        }

        // Moving past the slop is either a drag or the user deciding against an edit; both abandon the long-press so it cannot fire afterwards.
        Point current = PointToScreen(e.GetPosition(this));
        if (Math.Abs(current.X - _longPressScreenOrigin.X) > LongPressSlop || Math.Abs(current.Y - _longPressScreenOrigin.Y) > LongPressSlop)
        {
            CancelLongPress();
        }
    }

    private void OnDisplayNameMouseUp(object sender, MouseButtonEventArgs e)
    {
        CancelLongPress();
    }

    private void OnDisplayNameMouseLeave(object sender, MouseEventArgs e)
    {
        // While the mouse is captured or the button is still down, leaving the header does not abandon the long-press.
        if (IsMouseCaptured || e.LeftButton == MouseButtonState.Pressed)
        {
            return;
        }

        CancelLongPress();
    }

    private void OnLongPressTick(object? sender, EventArgs e)
    {
        // A tick that arrives after the press was disarmed only stops the timer, so it can never
        // open the editor.
        if (!_longPressArmed)
        {
            _longPressTimer.Stop();
            return;
        }

        _longPressArmed = false;
        _longPressTimer.Stop();
        RequestEdit();
    }

    private void CancelLongPress()
    {
        _longPressArmed = false;
        _longPressTimer.Stop();

        // The capture taken in ArmLongPress is released here.
        if (IsMouseCaptured)
        {
            ReleaseMouseCapture();
        }
    }

    private void OnOkPreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        // Handling the press in the preview phase commits before focus leaves NameBox. The
        // deferred lost-focus check then finds IsEditing false and does nothing.
        e.Handled = true;
        CommitEdit();
    }

    private void OnCancelPreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        e.Handled = true;
        CancelEdit();
    }

    private void OnNameBoxPreviewKeyDown(object sender, KeyEventArgs e)
    {
        switch (e.Key)
        {
            case Key.Enter:
                e.Handled = true;
                CommitEdit();
                break;

            case Key.Escape:
                e.Handled = true;
                CancelEdit();
                break;
        }
    }

    private void OnNameBoxLostFocus(object sender, RoutedEventArgs e)
    {
        // LostFocus and LostKeyboardFocus can both queue a check. The second one is harmless
        // because CancelEdit returns when not editing.
        QueueCancelIfFocusLeft();
    }

    private void OnNameBoxLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
        QueueCancelIfFocusLeft();
    }

    // Deferring the check by a dispatcher cycle lets focus settle on whatever was clicked before deciding: if focus has left the editor, the edit is cancelled.
    private void QueueCancelIfFocusLeft()
    {
        Dispatcher.BeginInvoke(() =>
        {
            if (IsEditing && !IsKeyboardFocusWithin)
            {
                CancelEdit();
            }
        }, DispatcherPriority.Input);
    }

    // A press anywhere in the window outside the editor cancels the edit.
    private void OnWindowPreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        if (!IsEditing)
        {
            return;
        }

        if (e.OriginalSource is DependencyObject source && IsInsideEditor(source))
        {
            return;
        }

        CancelEdit();
    }

    // Switching away from the window cancels the edit too.
    private void OnWindowDeactivated(object? sender, EventArgs e)
    {
        // Deactivation after a commit does nothing, since CancelEdit returns when not editing.
        CancelEdit();
    }

    private bool IsInsideEditor(DependencyObject source)
    {
        // The walk uses visual parents for visuals and logical parents otherwise. This lets
        // elements that are not visuals, such as text content inside the editor, still reach it.
        for (DependencyObject? node = source; node != null; node = node is Visual ? VisualTreeHelper.GetParent(node) : LogicalTreeHelper.GetParent(node))
        {
            if (ReferenceEquals(node, this))
            {
                return true;
            }
        }

        return false;
    }

    // The input-manager hook is process-global and also sees presses that never reach the window's PreviewMouseDown; the window hooks cover presses and deactivation of the hosting window.
    private void AttachOutsideClick()
    {
        if (!_inputHooked)
        {
            _inputHooked = true;
            InputManager.Current.PostProcessInput += OnPostProcessInput;
        }

        Window? window = Window.GetWindow(this);
        // Hooking the same window again is skipped. A different window first has the old window's
        // hooks removed.
        if (window == null || ReferenceEquals(_inputWindow, window))
        {
            return;
        }

        DetachWindowClick();
        _inputWindow = window;
        window.PreviewMouseDown += OnWindowPreviewMouseDown;
        window.Deactivated += OnWindowDeactivated;
    }

    private void DetachOutsideClick()
    {
        if (_inputHooked)
        {
            InputManager.Current.PostProcessInput -= OnPostProcessInput;
            _inputHooked = false;
        }

        DetachWindowClick();
    }

    private void DetachWindowClick()
    {
        if (_inputWindow == null)
        {
            return;
        }

        _inputWindow.PreviewMouseDown -= OnWindowPreviewMouseDown;
        _inputWindow.Deactivated -= OnWindowDeactivated;
        _inputWindow = null;
    }

    private void OnPostProcessInput(object sender, ProcessInputEventArgs e)
    {
        // Only PreviewMouseDown staging items are considered, and only while editing. All other
        // input passing through the process is ignored.
        if (!IsEditing || e.StagingItem.Input is not MouseButtonEventArgs { RoutedEvent: var routedEvent } args || routedEvent != Mouse.PreviewMouseDownEvent)
        {
            return;
        }

        if (args.OriginalSource is DependencyObject source && IsInsideEditor(source))
        {
            return;
        }

        CancelEdit();
    }

    private void OnNameBoxIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Focus is forced only when the box is actually visible, checked through both IsVisible
        // and its own Visibility.
        if (IsEditing && NameBox.IsVisible && NameBox.Visibility == Visibility.Visible)
        {
            NameBox.Focus();
            Keyboard.Focus(NameBox);
            NameBox.SelectAll();
        }
    }

    // Routes through the host's IsRenaming; the host's PropertyChanged (or, while unloaded, the next Loaded pass) brings the editor in.
    private void RequestEdit()
    {
        if (Host is { } host)
        {
            host.IsRenaming = true;
        }
        else
        {
            BeginEdit();
        }
    }

    private void BeginEdit()
    {
        // Any pending long press is disarmed even when an edit is already open.
        _longPressArmed = false;
        _longPressTimer.Stop();

        if (IsEditing)
        {
            return;
        }

        // The text starts from the host's WorkspaceName, or is empty when there is no host.
        NameBox.Text = Host?.WorkspaceName ?? string.Empty;
        IsEditing = true;
        AttachOutsideClick();

        // Focus the box once the template has settled, taking over from whatever the click left focused.
        Dispatcher.BeginInvoke(() =>
        {
            if (!IsEditing)
            {
                return;
            }

            // Hooking is repeated here for edits that began before the control had a window.
            // AttachOutsideClick skips hooks that are already in place.
            AttachOutsideClick();
            NameBox.Focus();
            Keyboard.Focus(NameBox);
            NameBox.SelectAll();
        }, DispatcherPriority.Loaded);
    }

    private void CommitEdit()
    {
        if (!IsEditing)
        {
            return;
        }

        // Without an enclosing FloatGroup, the typed name is dropped, but the edit still closes.
        FloatGroup? group = FindFloatGroup();
        if (group != null)
        {
            WorkspaceTitle.Apply(group, NameBox.Text);
        }

        ExitEdit();
    }

    private void CancelEdit()
    {
        if (!IsEditing)
        {
            return;
        }

        ExitEdit();
    }

    private void ExitEdit()
    {
        // IsEditing is cleared before IsRenaming, so the host's PropertyChanged reaches
        // OnHostPropertyChanged with IsEditing already false and no second cancel runs.
        IsEditing = false;
        DetachOutsideClick();

        if (Host is { IsRenaming: true } host)
        {
            host.IsRenaming = false;
        }
    }

    private FloatGroup? FindFloatGroup()
    {
        // The layout item the docking manager attaches to this control is tried first, then a
        // search through DockFloatNavigator.
        BaseLayoutItem? item = DockLayoutManager.GetLayoutItem(this) ?? DockFloatNavigator.FindLayoutItem(this);
        return DockFloatNavigator.FindFloatGroup(item);
    }
}
