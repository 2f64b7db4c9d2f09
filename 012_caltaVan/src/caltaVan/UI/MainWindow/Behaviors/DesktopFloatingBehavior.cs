/*
 * Switches a docking layout between floats kept inside the main window and floats shown as
 * separate, unowned desktop windows, and reshapes the main window to match. Each switch captures
 * every float group's items, positions and size, removes the groups, changes the floating flags,
 * and rebuilds groups in the same order so they can be matched to the captures by index. Entering
 * desktop floating then shows the new OS windows at their captured screen positions and shrinks
 * the main window to its title, ribbon and status bar. Exiting restores the saved window size and
 * turns screen positions back into in-window positions. The saved size, the watched chrome
 * elements and a re-entry flag are shared across these calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shell;
using System.Windows.Threading;
using caltaVan.Core;
using caltaVan.Core.Behaviors;
using DevExpress.Xpf.Docking;
using caltaVan.Extensions;
using caltaVan.ViewModels;

namespace caltaVan.UI.MainWindow.Behaviors;

/// <summary>
/// Detaches float groups into unowned OS float windows while the main shell
/// collapses to its ribbon strip. Restore rehosts floats inside the main dock view.
/// </summary>
public sealed class DesktopFloatingBehavior : AbstractDisposableBehavior<DockLayoutManager>
{
    /// <summary>
    /// Collaborators used while rebuilding groups: caption mapping is suspended and remapped,
    /// desktop constraints are applied to items, titles are copied and resynced, and the dock's
    /// scroll extent is cleared or recomputed.
    /// </summary>
    private readonly MainViewModel _viewModel;
    private readonly DockCaptionCoordinator _captions;
    private readonly ComposeGuardBehavior _compose;
    private readonly WorkspaceTitleBehavior _titles;
    private readonly ContainedScrollBehavior _scroll;

    /// <summary>
    /// Main window size captured before shrinking; RestoreFrameShell reapplies it only when both
    /// sides exceed 1.
    /// </summary>
    private Size? _frameSize;
    /// <summary>
    /// Ribbon area and status bar currently subscribed for height changes, kept so WatchChrome and
    /// UnwatchChrome can detach the handler from the exact instance.
    /// </summary>
    private FrameworkElement? _topChrome;
    private FrameworkElement? _statusChrome;
    /// <summary>
    /// Set while ShrinkToRibbon changes sizes, so SizeChanged events raised by those changes do not
    /// start a nested shrink.
    /// </summary>
    private bool _applyingStrip;

    /// <summary>Last shell size before detach.</summary>
    public Size? FrameSize => _frameSize;

    /// <summary>
    /// Records the main window size before desktop floating.
    /// </summary>
    public void RememberFrameSize(Size size) => _frameSize = size;

    public DesktopFloatingBehavior(MainViewModel viewModel, DockCaptionCoordinator captions,
        ComposeGuardBehavior compose, WorkspaceTitleBehavior titles, ContainedScrollBehavior scroll)
    {
        _viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
        _captions = captions ?? throw new ArgumentNullException(nameof(captions));
        _compose = compose ?? throw new ArgumentNullException(nameof(compose));
        _titles = titles ?? throw new ArgumentNullException(nameof(titles));
        _scroll = scroll ?? throw new ArgumentNullException(nameof(scroll));
    }

    protected override void OnDispose() => UnwatchChrome();

    public void SetDesktopFloating(bool enabled)
    {
        // Does nothing when detached or when already in the requested mode.
        if (AssociatedObject is null || DesktopFloating.GetIsEnabled(AssociatedObject) == enabled)
            return;

        // The busy indicator is cleared only by the call that set it; a caller that was already
        // busy keeps ownership.
        var ownsBusy = !_viewModel.IsLayoutBusy;
        if (ownsBusy)
        {
            _viewModel.SetLayoutBusy(true,
                enabled ? "Switching to desktop float…" : "Switching to docking…");
            // An empty Invoke at Render priority lets pending render work run, so the busy message
            // can be drawn before the rehost work starts.
            Shell.Dispatcher.Invoke(() => { }, DispatcherPriority.Render);
        }

        try
        {
            if (enabled)
                EnterDesktopFloating(ownsBusy);
            else
                ExitDesktopFloating(ownsBusy);
        }
        catch
        {
            // On success the busy state is cleared later by the enter or exit path, so only the
            // failure path clears it here before rethrowing.
            if (ownsBusy)
                _viewModel.SetLayoutBusy(false);
            throw;
        }
    }

    public void PrepareFloatingMode(bool desktopFloating)
    {
        if (AssociatedObject is null || DesktopFloating.GetIsEnabled(AssociatedObject) == desktopFloating)
            return;

        // With float groups present, the full capture and rebuild switch is needed; without any,
        // only the mode flags and window shape change.
        if (AssociatedObject.FloatGroups.Count > 0)
        {
            SetDesktopFloating(desktopFloating);
            return;
        }

        var dock = AssociatedObject;
        var shell = Shell;
        if (desktopFloating)
        {
            if (shell.WindowState == WindowState.Maximized)
                shell.WindowState = WindowState.Normal;
            _frameSize = new Size(shell.Width, shell.Height);

            dock.FloatingMode = FloatingMode.Desktop;
            dock.OwnsFloatWindows = false;
            dock.ShowFloatWindowsInTaskbar = true;
            DesktopFloating.SetIsEnabled(dock, true);
            ShrinkToRibbon();
        }
        else
        {
            RestoreFrameShell();
            dock.FloatingMode = FloatingMode.Window;
            dock.OwnsFloatWindows = true;
            dock.ShowFloatWindowsInTaskbar = false;
            DesktopFloating.SetIsEnabled(dock, false);
        }
    }

    /// <summary>
    /// Reopens every group and shows the windows at once, then again at Loaded priority, when float
    /// windows created by reopening may exist.
    /// </summary>
    public void CompleteDesktopRestore()
    {
        if (AssociatedObject is null || !DesktopFloating.GetIsEnabled(AssociatedObject))
            return;

        foreach (var group in AssociatedObject.FloatGroups)
            group.IsOpen = true;

        ShowDesktopFloatWindows(null);
        Shell.Dispatcher.BeginInvoke(() => ShowDesktopFloatWindows(null), DispatcherPriority.Loaded);
    }

    public void ApplyFloatWindowChrome() => ShowDesktopFloatWindows(null);

    /// <summary>
    /// Throws when the dock is not inside a window, so every caller needs a hosted dock.
    /// </summary>
    private Window Shell
        => Window.GetWindow(AssociatedObject) ?? throw new InvalidOperationException("Desktop floating requires a host window.");

    /// <summary>
    /// Null unless the dock sits directly inside a ScrollViewer.
    /// </summary>
    private ScrollViewer? DockScroll => AssociatedObject.Parent as ScrollViewer;

    private void EnterDesktopFloating(bool clearBusyWhenDone)
    {
        var shell = Shell;
        var dock = AssociatedObject!;
        // Leaving maximized first means the recorded size is a normal window size that
        // RestoreFrameShell can apply later.
        if (shell.WindowState == WindowState.Maximized)
            shell.WindowState = WindowState.Normal;
        _frameSize = new Size(shell.Width, shell.Height);

        // Captured before extraction, because extraction empties the groups and removes them from
        // the dock.
        var snapshots = CaptureFloatSnapshots();
        WithRehost(() =>
        {
            ExtractFloatGroups(snapshots);

            dock.FloatingMode = FloatingMode.Desktop;
            dock.OwnsFloatWindows = false;
            dock.ShowFloatWindowsInTaskbar = true;
            DesktopFloating.SetIsEnabled(dock, true);
            RecreateFloatGroups(snapshots);
        });
        _titles.QueueTitleSync();

        // If no rebuilt group has a float window yet, the check is queued again at idle priority;
        // tries++ < 8 allows 8 requeues, so ShowWhenReady runs at most 9 times before shrinking
        // anyway.
        var tries = 0;
        void ShowWhenReady()
        {
            ShowDesktopFloatWindows(snapshots);
            if (snapshots.Count is not 0
                && dock.FloatGroups.All(group => DockFloatNavigator.GetFloatingWindow(group, shell) is null)
                && tries++ < 8)
            {
                shell.Dispatcher.BeginInvoke(ShowWhenReady, DispatcherPriority.ApplicationIdle);
                return;
            }

            try
            {
                // The shrink runs only after the float windows are shown, and the windows are
                // shown again after the layout pass it causes.
                ShrinkToRibbon();
                shell.Dispatcher.BeginInvoke(() => ShowDesktopFloatWindows(snapshots), DispatcherPriority.Loaded);
            }
            finally
            {
                // In finally, so the busy state clears even if the shrink throws.
                if (clearBusyWhenDone)
                    _viewModel.SetLayoutBusy(false);
            }
        }

        shell.Dispatcher.BeginInvoke(ShowWhenReady, DispatcherPriority.Loaded);
    }

    private void ExitDesktopFloating(bool clearBusyWhenDone)
    {
        var shell = Shell;
        var dock = AssociatedObject!;

        var snapshots = CaptureFloatSnapshots();
        try
        {
            WithRehost(() =>
            {
                ExtractFloatGroups(snapshots);
                // The shell is restored and laid out before conversion, because screen points are
                // mapped into the dock's restored layout.
                RestoreFrameShell();
                shell.UpdateLayout();
                for (var i = 0; i < snapshots.Count; i++)
                {
                    // Groups without a screen origin keep the contained location captured earlier.
                    if (!snapshots[i].HasScreen)
                        continue;
                    snapshots[i] = snapshots[i] with
                    {
                        Location = DockFloatNavigator.ToContainedLocation(dock, snapshots[i].ScreenLocation),
                    };
                }

                dock.FloatingMode = FloatingMode.Window;
                dock.OwnsFloatWindows = true;
                dock.ShowFloatWindowsInTaskbar = false;
                DesktopFloating.SetIsEnabled(dock, false);
                RecreateFloatGroups(snapshots);
            });
            // Recomputed now and again at Loaded priority, once the rebuilt groups have been laid
            // out.
            _scroll.UpdateContainedScrollExtent();
            shell.Dispatcher.BeginInvoke(_scroll.UpdateContainedScrollExtent, DispatcherPriority.Loaded);
        }
        finally
        {
            if (clearBusyWhenDone)
                _viewModel.SetLayoutBusy(false);
        }

        _titles.QueueTitleSync();
    }

    private void ShrinkToRibbon()
    {
        // Called both directly and from chrome size changes; the flag stops a nested call while
        // this one is resizing.
        if (_applyingStrip || AssociatedObject is null)
            return;

        var shell = Shell;
        var dock = AssociatedObject;
        _applyingStrip = true;
        try
        {
            if (DockScroll is { } scroll)
            {
                scroll.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                scroll.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
            }
            _scroll.ClearContainedScrollExtent();

            // Collapses the dock to zero height and runs layout so the ribbon and status bar
            // heights read below are measured in the strip layout.
            if (dock.MaxHeight != 0 || dock.Height != 0)
            {
                dock.MinHeight = 0;
                dock.MaxHeight = 0;
                dock.Height = 0;
                shell.UpdateLayout();
            }

            var titleHeight = (double)shell.FindResource("Window.Inner.TitleHeight");
            var top = shell.GetTopContent() as FrameworkElement;
            var status = shell.FindName("StatusBar") as FrameworkElement;
            // Uses the top content height, else the element named Ribbon, else 90, counting a
            // height of 1 or less as not measured; the status bar falls back to 28 the same way.
            var ribbonHeight = top is not null && top.ActualHeight > 1
                ? top.ActualHeight
                : shell.FindName("Ribbon") is FrameworkElement { ActualHeight: > 1 } ribbon
                    ? ribbon.ActualHeight
                    : 90.0;
            var statusHeight = status is not null && status.ActualHeight > 1 ? status.ActualHeight : 28.0;

            const double chromeGap = 4.0;
            // Example: a title height of 32, a ribbon of 90 and a status bar of 28 give 32 + 90 +
            // 28 + 4 = 154.
            var target = titleHeight + ribbonHeight + statusHeight + chromeGap;

            // Watching starts before the early return, so later ribbon or status height changes
            // reshrink even when no resize is needed now.
            WatchChrome(top, status);

            // Within 0.5 on height, minimum and maximum the window is already pinned, so it is
            // left alone.
            if (Math.Abs(shell.Height - target) < 0.5
                && Math.Abs(shell.MinHeight - target) < 0.5
                && Math.Abs(shell.MaxHeight - target) < 0.5)
                return;

            // Equal minimum, maximum and height pin the window to the strip height.
            shell.MinHeight = target;
            shell.MaxHeight = target;
            shell.Height = target;
            RestrictVerticalResize(shell);
        }
        finally
        {
            _applyingStrip = false;
        }
    }

    private static void RestrictVerticalResize(Window shell)
    {
        // Only a window with WindowChrome whose top or bottom resize border is non-zero is
        // changed.
        var chrome = WindowChrome.GetWindowChrome(shell);
        if (chrome is null)
            return;

        var borders = chrome.ResizeBorderThickness;
        if (borders.Top == 0 && borders.Bottom == 0)
            return;

        // A modified clone is set, keeping left and right resize borders and zeroing top and
        // bottom so the strip cannot be dragged taller.
        WindowChrome.SetWindowChrome(
            shell,
            CloneChrome(chrome, new Thickness(borders.Left, 0, borders.Right, 0)));
    }

    private static void RestoreVerticalResize(Window shell)
    {
        // Clears the locally set chrome, including the clone, so the property returns to its
        // non-local value.
        shell.ClearValue(WindowChrome.WindowChromeProperty);
    }

    /// <summary>
    /// Copies only the listed chrome properties and replaces the resize border.
    /// </summary>
    private static WindowChrome CloneChrome(WindowChrome source, Thickness resizeBorder) => new()
    {
        CaptionHeight = source.CaptionHeight,
        CornerRadius = source.CornerRadius,
        GlassFrameThickness = source.GlassFrameThickness,
        NonClientFrameEdges = source.NonClientFrameEdges,
        UseAeroCaptionButtons = source.UseAeroCaptionButtons,
        ResizeBorderThickness = resizeBorder,
    };

    private void WatchChrome(FrameworkElement? top, FrameworkElement? status)
    {
        // Subscriptions change only when the element differs, so repeated shrinks never attach the
        // handler twice.
        if (!ReferenceEquals(_topChrome, top))
        {
            if (_topChrome is not null)
                _topChrome.SizeChanged -= OnChromeSizeChanged;
            _topChrome = top;
            if (_topChrome is not null)
                _topChrome.SizeChanged += OnChromeSizeChanged;
        }

        if (!ReferenceEquals(_statusChrome, status))
        {
            if (_statusChrome is not null)
                _statusChrome.SizeChanged -= OnChromeSizeChanged;
            _statusChrome = status;
            if (_statusChrome is not null)
                _statusChrome.SizeChanged += OnChromeSizeChanged;
        }
    }

    private void UnwatchChrome()
    {
        if (_topChrome is not null)
        {
            _topChrome.SizeChanged -= OnChromeSizeChanged;
            _topChrome = null;
        }

        if (_statusChrome is not null)
        {
            _statusChrome.SizeChanged -= OnChromeSizeChanged;
            _statusChrome = null;
        }
    }

    private void OnChromeSizeChanged(object sender, SizeChangedEventArgs e)
    {
        // Reacts only to height changes while desktop floating is on and no shrink is in progress.
        if (!e.HeightChanged || AssociatedObject is null)
            return;

        if (!DesktopFloating.GetIsEnabled(AssociatedObject) || _applyingStrip)
            return;

        ShrinkToRibbon();
    }

    private void RestoreFrameShell()
    {
        // The strip no longer tracks chrome heights once the full window returns.
        UnwatchChrome();
        var shell = Shell;
        var dock = AssociatedObject!;

        // Clears the local sizes that ShrinkToRibbon set on the dock, so its normal layout applies
        // again.
        dock.ClearValue(FrameworkElement.MinWidthProperty);
        dock.ClearValue(FrameworkElement.MinHeightProperty);
        dock.ClearValue(FrameworkElement.MaxHeightProperty);
        dock.ClearValue(FrameworkElement.WidthProperty);
        dock.ClearValue(FrameworkElement.HeightProperty);

        if (DockScroll is { } scroll)
        {
            // Scroll bars go back to Hidden instead of the Disabled state used for the strip.
            scroll.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
            scroll.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
        }

        RestoreVerticalResize(shell);
        // The height pin is lifted before the saved size is applied, otherwise Height would stay
        // clamped to the strip.
        shell.MinHeight = 0;
        shell.MaxHeight = double.PositiveInfinity;
        if (_frameSize is { Width: > 1, Height: > 1 } frame)
        {
            shell.Width = frame.Width;
            shell.Height = frame.Height;
        }
    }

    private List<FloatSnapshot> CaptureFloatSnapshots()
    {
        var dock = AssociatedObject!;
        var shell = Shell;
        var scroll = DockScroll;
        var snapshots = new List<FloatSnapshot>();
        foreach (var group in dock.FloatGroups)
        {
            // A float size with a side of 1 or less is replaced by 640 by 480, and a resolved
            // on-screen size with both sides above 1 overrides it.
            var size = group.FloatSize is { Width: > 1, Height: > 1 } floatSize
                ? group.FloatSize
                : new Size(640, 480);
            var containedLocation = group.FloatLocation;
            var hasScreen = DockFloatNavigator.TryGetScreenOrigin(
                group,
                dock,
                scroll,
                shell,
                DesktopFloating.GetIsEnabled(dock),
                out var screenLocation,
                out var resolvedSize);

            // Without a resolvable screen origin, the contained location is used as the screen
            // location and HasScreen stays false.
            if (!hasScreen)
                screenLocation = containedLocation;
            else if (resolvedSize.Width > 1 && resolvedSize.Height > 1)
                size = resolvedSize;

            snapshots.Add(new FloatSnapshot(
                group,
                group.Items.ToList(),
                containedLocation,
                screenLocation,
                size,
                hasScreen));
        }

        return snapshots;
    }

    private void ExtractFloatGroups(List<FloatSnapshot> snapshots)
    {
        var dock = AssociatedObject!;
        foreach (var snapshot in snapshots)
        {
            // Items are detached from the old group before it is dropped, so the rebuilt group can
            // take them.
            foreach (var item in snapshot.Items)
                snapshot.Source.Items.Remove(item);
            dock.FloatGroups.Remove(snapshot.Source);
        }
    }

    /// <summary>
    /// Clones are added in snapshot order; with every captured group removed first,
    /// dock.FloatGroups index i then matches snapshots[i], which ShowDesktopFloatWindows relies on.
    /// </summary>
    private void RecreateFloatGroups(List<FloatSnapshot> snapshots)
    {
        var dock = AssociatedObject!;
        foreach (var snapshot in snapshots)
        {
            var clone = new FloatGroup
            {
                FloatLocation = snapshot.Location,
                FloatSize = snapshot.Size,
                Name = snapshot.Source.Name,
                BindableName = snapshot.Source.BindableName,
            };
            NativeFloatFactory.EnsureFloatGroupName(clone);
            ApplyChromeFont(clone);

            foreach (var item in snapshot.Items)
            {
                clone.Items.Add(item);
                _compose.ApplyDesktopConstraints(item);
            }

            _compose.ApplyDesktopConstraints(clone);
            WorkspaceTitle.Copy(snapshot.Source, clone);
            // Captions bound to the old group are moved to its clone.
            _captions.RemapHost(snapshot.Source, clone);
            dock.FloatGroups.Add(clone);
        }
    }

    private void ShowDesktopFloatWindows(IReadOnlyList<FloatSnapshot>? snapshots)
    {
        var dock = AssociatedObject!;
        // Has no effect unless desktop floating is enabled.
        if (!DesktopFloating.GetIsEnabled(dock))
            return;

        var shell = Shell;
        var groups = dock.FloatGroups.ToList();
        for (var i = 0; i < groups.Count; i++)
        {
            var group = groups[i];
            group.IsOpen = true;

            var floatWindow = DockFloatNavigator.GetFloatingWindow(group, shell);
            // Skips groups with no window yet and any group whose window resolves to the main
            // shell.
            if (floatWindow is null || ReferenceEquals(floatWindow, shell))
                continue;

            // Unowned windows can stay visible and appear in the taskbar on their own.
            if (floatWindow.Owner is not null)
                floatWindow.Owner = null;
            floatWindow.ShowInTaskbar = true;
            WorkspaceTitleBehavior.ApplyFloatWindowTitle(floatWindow, _titles.GetFloatTitle(group));

            // Captured screen bounds are applied only when a snapshot exists for this index and
            // has a screen origin.
            if (snapshots is not null && i < snapshots.Count && snapshots[i].HasScreen)
            {
                var snapshot = snapshots[i];
                floatWindow.Left = snapshot.ScreenLocation.X;
                floatWindow.Top = snapshot.ScreenLocation.Y;
                if (snapshot.Size is { Width: > 1, Height: > 1 } size)
                {
                    floatWindow.Width = size.Width;
                    floatWindow.Height = size.Height;
                }
            }

            if (floatWindow.WindowState == WindowState.Minimized)
                floatWindow.WindowState = WindowState.Normal;
            floatWindow.Show();
            floatWindow.Activate();
        }

        // Titles are synced once after every window has been handled.
        _titles.SyncAllFloatTitles();
    }

    private void WithRehost(Action action)
    {
        var dock = AssociatedObject!;
        // The rehost flag is set and caption handling suspended for the whole action, and both are
        // undone in reverse order even if it throws.
        DesktopFloating.SetIsRehosting(dock, true);
        _captions.Suspend();
        try
        {
            action();
        }
        finally
        {
            _captions.Resume();
            DesktopFloating.SetIsRehosting(dock, false);
        }
    }

    /// <summary>
    /// Applies the shared font and surface brushes to a layout item; a resource that is not a Brush
    /// leaves that background null.
    /// </summary>
    public static void ApplyChromeFont(BaseLayoutItem item)
    {
        var font = Application.Current.FindResource("Font.BaselGrotesk.Book")?.To<FontFamily>();
        var surface500 = Application.Current.FindResource("Brushes.Surface.500") as Brush;
        var surface400 = Application.Current.FindResource("Brushes.Surface.400") as Brush;

        item.FontFamily = font;
        item.Appearance = new DevExpress.Xpf.Docking.Appearance
        {
            Normal = new AppearanceObject { FontFamily = font, Background = surface500 },
            Active = new AppearanceObject { FontFamily = font, Background = surface400 },
        };
    }

    /// <summary>
    /// Location is the in-window position, ScreenLocation is the desktop position, or a copy of
    /// Location when HasScreen is false.
    /// </summary>
    private sealed record FloatSnapshot(
        FloatGroup Source,
        List<BaseLayoutItem> Items,
        Point Location,
        Point ScreenLocation,
        Size Size,
        bool HasScreen);
}
