/*
 * Shows a small zoom control popup centred over a float and hides it again after a delay. There is
 * one overlay per anchor element (a window, a FloatGroup or another element). It is stored on the
 * anchor through an attached property and also kept in the static Live list. Attach creates or
 * reuses an overlay and binds it to a ZoomViewerViewModel; the first Attach also subscribes once
 * to ZoomViewerViewModel.ZoomOverlayRequested, which routes to Notify. A Zoom change or Notify
 * calls Show, which finds a visible target, centres the popup on it in screen DIPs, opens it and
 * restarts the hide timer. Detach unbinds the overlay, closes it and drops it from Live and from
 * its anchor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Docking;
using caltaVan.Core;
using caltaVan.ViewModels;
using caltaVan.Views;

namespace caltaVan.UI.MainWindow;

/// <summary>
/// Auto-hiding zoom overlay for composed floats. Centres a <see cref="ZoomViewerControlsView"/>
/// over the float; hides on the <see cref="IShellPreferencesProvider.ZoomOverlayHide"/> timer and
/// is re-shown on every Zoom change.
/// </summary>
internal sealed class FloatZoomOverlay
{
    /// <summary>
    /// Fallback popup size, used when the border has neither rendered nor measured to more than 1.
    /// </summary>
    private const double OverlayWidth = 220;
    private const double OverlayHeight = 36;
    /// <summary>
    /// Stores the overlay on its anchor so a later Attach on the same host finds and reuses it.
    /// </summary>
    private static readonly DependencyProperty OverlayProperty =
        DependencyProperty.RegisterAttached("Overlay", typeof(FloatZoomOverlay), typeof(FloatZoomOverlay));
    /// <summary>
    /// Every constructed overlay that is not yet known to be detached. Notify scans this list and
    /// prunes detached entries as it goes.
    /// </summary>
    private static readonly List<FloatZoomOverlay> Live = new();
    /// <summary>
    /// Ensures the static ZoomOverlayRequested event is subscribed only once for all overlays.
    /// </summary>
    private static bool _hooked;

    private readonly FrameworkElement _anchor;
    private readonly Window? _shell;
    private readonly IShellPreferencesProvider _preferences;
    private readonly Popup _popup;
    private readonly Border _border;
    private readonly ZoomViewerControlsView _chrome;
    private readonly System.Windows.Threading.DispatcherTimer _hide;
    /// <summary>
    /// The bound view model. It is null before the first Bind and after Detach.
    /// </summary>
    private ZoomViewerViewModel? _vm;
    /// <summary>
    /// Once this is set the overlay is never reused, and Attach builds a new one for the anchor.
    /// </summary>
    private bool _detached;

    private FloatZoomOverlay(FrameworkElement anchor, Window? shell, IShellPreferencesProvider preferences)
    {
        _anchor = anchor;
        _shell = shell;
        _preferences = preferences;
        _chrome = new ZoomViewerControlsView
        {
            AlwaysVisible = true,
            Margin = new Thickness(8, 4, 8, 4),
            VerticalAlignment = VerticalAlignment.Center,
        };
        // Brushes are looked up from the anchor's resources, with fixed fallbacks when a key is
        // missing or is not a Brush.
        Brush background = anchor.TryFindResource("Brushes.Surface.500") as Brush ?? Brushes.DimGray;
        Brush border = anchor.TryFindResource("Brushes.Light.700") as Brush ?? Brushes.Gray;
        Brush label = anchor.TryFindResource("Brushes.Light.900") as Brush ?? Brushes.White;
        _border = new Border
        {
            Background = background,
            BorderBrush = border,
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(4),
            Padding = new Thickness(4, 2, 4, 2),
            Child = _chrome,
        };
        if (anchor.TryFindResource("Font.BaselGrotesk.Book") is FontFamily baselGrotesk)
            TextElement.SetFontFamily(_border, baselGrotesk);
        // Inherited text properties are set on the border so the text inside the controls picks
        // them up.
        TextElement.SetForeground(_border, label);
        TextElement.SetFontSize(_border, 12);
        // With Absolute placement the offsets set in TryPlace are screen coordinates. StaysOpen
        // keeps outside clicks from closing the popup, so only the timer and Detach close it.
        _popup = new Popup
        {
            Child = _border,
            Placement = PlacementMode.Absolute,
            AllowsTransparency = true,
            StaysOpen = true,
        };
        _hide = new System.Windows.Threading.DispatcherTimer
        {
            Interval = _preferences.ZoomOverlayHide,
        };
        // The popup hides only after the pointer and focus leave the controls; hover or focus
        // stops the countdown, and leaving restarts it.
        _hide.Tick += (_, _) => HideIfIdle();
        _chrome.GotKeyboardFocus += (_, _) => _hide.Stop();
        _chrome.LostKeyboardFocus += (_, _) => RestartHide();
        _chrome.MouseEnter += (_, _) => _hide.Stop();
        _chrome.MouseLeave += (_, _) => RestartHide();
        // Automatic Detach is wired here only for Window anchors, when the window closes.
        if (anchor is Window own)
            own.Closed += (_, _) => Detach();
        Live.Add(this);
    }

    /// <summary>
    /// Attach (or retarget) the overlay for a composed float's visual tree. Idempotent: a second
    /// call simply rebinds the existing overlay's view model.
    /// </summary>
    public static void Attach(FrameworkElement? host, ZoomViewerViewModel? viewModel, Window? shell = null)
    {
        // The event hook is installed even when the arguments are null and nothing else happens.
        EnsureHook();
        if (host is null || viewModel is null)
            return;
        // Preferences are resolved on every call but are used only when a new overlay is built.
        var preferences = RalvoLio.DataClient.ServicesProvider.Services.Service<IShellPreferencesProvider>();
        var existing = host.GetValue(OverlayProperty) as FloatZoomOverlay;
        if (existing is null || existing._detached)
        {
            existing = new FloatZoomOverlay(host, shell, preferences);
            host.SetValue(OverlayProperty, existing);
        }
        existing.Bind(viewModel);
    }

    /// <summary>
    /// Re-surface the overlay after a Zoom change for <paramref name="viewModel"/>; a no-op when
    /// no attached overlay is bound to that view model.
    /// </summary>
    public static void Notify(ZoomViewerViewModel? viewModel)
    {
        if (viewModel is null)
            return;
        // Walks backwards so that RemoveAt does not skip the entry after a removed one.
        for (var i = Live.Count - 1; i >= 0; i--)
        {
            var overlay = Live[i];
            if (overlay._detached)
            {
                Live.RemoveAt(i);
                continue;
            }
            // Every live overlay bound to this view model is shown, not only the first.
            if (ReferenceEquals(overlay._vm, viewModel))
                overlay.Show();
        }
    }

    private static void EnsureHook()
    {
        if (_hooked)
            return;
        _hooked = true;
        ZoomViewerViewModel.ZoomOverlayRequested += (_, vm) => Notify(vm);
    }

    /// <summary>
    /// Returning early for the same view model keeps the handler from being added twice. The old
    /// model is unsubscribed first so that its changes stop re-showing this overlay.
    /// </summary>
    private void Bind(ZoomViewerViewModel viewModel)
    {
        if (ReferenceEquals(_vm, viewModel))
            return;
        if (_vm is not null)
            _vm.PropertyChanged -= OnZoomChanged;
        _vm = viewModel;
        _chrome.DataContext = viewModel;
        _vm.PropertyChanged += OnZoomChanged;
    }

    private void OnZoomChanged(object? sender, PropertyChangedEventArgs e)
    {
        // A null property name means all properties changed, so it is treated like a Zoom change.
        if (e.PropertyName is not (null or nameof(ZoomViewerViewModel.Zoom)))
            return;
        Show();
    }

    /// <summary>
    /// The popup opens only if no menu is active, a target is found and placement succeeds. If any
    /// step fails, the popup keeps its previous state and the timer is left alone.
    /// </summary>
    private void Show()
    {
        if (IsWorkspaceMenuActive())
            return;
        var target = ResolvePlacementTarget();
        if (target is null)
            return;
        _popup.PlacementTarget = target;
        if (!TryPlace(target))
            return;
        _popup.IsOpen = true;
        RestartHide();
    }

    /// <summary>
    /// True while the keyboard focus or the mouse is inside a popup or context menu. The overlay
    /// would cover the open menu, so <see cref="Show"/> skips it then.
    /// </summary>
    private static bool IsWorkspaceMenuActive()
    {
        return IsInsideWorkspaceMenu(AsDependencyObject(Keyboard.FocusedElement))
               || IsInsideWorkspaceMenu(AsDependencyObject(Mouse.DirectlyOver));
    }

    /// <summary>
    /// Focus and hover are reported as IInputElement; only these three element kinds can be walked
    /// as tree nodes.
    /// </summary>
    private static System.Windows.DependencyObject? AsDependencyObject(IInputElement? element)
        => element switch
        {
            UIElement ui => ui,
            ContentElement ce => ce,
            UIElement3D u3 => u3,
            _ => null,
        };

    private static bool IsInsideWorkspaceMenu(DependencyObject? node)
    {
        while (node is not null)
        {
            if (node is ContextMenu
                or MenuItem
                or DevExpress.Xpf.Bars.PopupMenu
                or DevExpress.Xpf.Bars.BarPopupBase)
                return true;
            node = GetTreeParent(node);
        }
        return false;
    }

    /// <summary>
    /// VisualTreeHelper.GetParent accepts only Visual or Visual3D, so other nodes, such as a text
    /// Run, go straight to their logical parent.
    /// </summary>
    internal static DependencyObject? GetTreeParent(DependencyObject node)
    {
        if (node is System.Windows.Media.Visual or System.Windows.Media.Media3D.Visual3D)
            return VisualTreeHelper.GetParent(node) ?? LogicalTreeHelper.GetParent(node);
        return LogicalTreeHelper.GetParent(node);
    }

    /// <summary>
    /// Order of preference: a visible own window; for a FloatGroup, its visible desktop float
    /// window or else its first visible panel larger than 1×1; then, for a loaded visible anchor,
    /// its host window when that is a visible window other than the shell, else the anchor itself.
    /// </summary>
    private FrameworkElement? ResolvePlacementTarget()
    {
        if (_anchor is Window own)
        {
            if (!own.IsVisible)
                return null;
            return own;
        }
        if (_anchor is FloatGroup group)
        {
            var floatWindow = _shell is null ? null : group.GetFloatingWindow(_shell);
            if (floatWindow?.IsVisible == true)
                return floatWindow;
            foreach (var panel in group.EnumerateLayoutPanels())
            {
                if (panel is UIElement { IsVisible: true } ui
                    && panel is FrameworkElement { ActualWidth: > 1, ActualHeight: > 1 } fe)
                    return fe;
            }
        }
        if (_anchor is { IsVisible: true, IsLoaded: true })
        {
            if (Window.GetWindow(_anchor) is { } hostWindow
                && !ReferenceEquals(hostWindow, _shell)
                && hostWindow.IsVisible)
                return hostWindow;
            return _anchor;
        }
        return null;
    }

    private bool TryPlace(FrameworkElement target)
    {
        try
        {
            var dip = target.PointToScreen(new Point(0, 0));
            var composition = PresentationSource.FromVisual(target)?.CompositionTarget;
            if (composition is not null)
                dip = composition.TransformFromDevice.Transform(dip);
            var size = MeasureOverlaySize();
            // Centres the popup on the target; Math.Max pins it to the target's edge when the
            // target is smaller. With a 400-wide target and a 220-wide overlay the offset is +90,
            // and with a 150-wide target it is +0.
            _popup.HorizontalOffset = dip.X + Math.Max(0, (target.ActualWidth - size.Width) / 2d);
            _popup.VerticalOffset = dip.Y + Math.Max(0, (target.ActualHeight - size.Height) / 2d);
            return true;
        }
        catch (InvalidOperationException)
        {
            return false;
        }
    }

    private Size MeasureOverlaySize()
    {
        // The rendered size is preferred. Before the first render the border is measured
        // unconstrained, and each dimension of 1 or less falls back to the constants.
        if (_border.ActualWidth > 1 && _border.ActualHeight > 1)
            return new Size(_border.ActualWidth, _border.ActualHeight);
        _border.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
        var d = _border.DesiredSize;
        return new Size(d.Width > 1 ? d.Width : OverlayWidth, d.Height > 1 ? d.Height : OverlayHeight);
    }

    private void RestartHide()
    {
        if (ShouldStayOpen())
        {
            _hide.Stop();
            return;
        }
        _hide.Stop();
        // The interval is reread on each restart, so a changed preference applies to the next
        // countdown.
        _hide.Interval = _preferences.ZoomOverlayHide;
        _hide.Start();
    }

    /// <summary>
    /// Each tick fires once. If the user is still inside the controls the popup stays open, and
    /// MouseLeave or LostKeyboardFocus starts a new countdown.
    /// </summary>
    private void HideIfIdle()
    {
        _hide.Stop();
        if (ShouldStayOpen())
            return;
        _popup.IsOpen = false;
    }

    private bool ShouldStayOpen()
        => _chrome.IsMouseOver || _chrome.IsKeyboardFocusWithin;

    /// <summary>
    /// Safe to call twice. Clearing the attached property makes the next Attach on this anchor
    /// build a fresh overlay.
    /// </summary>
    private void Detach()
    {
        if (_detached)
            return;
        _detached = true;
        _hide.Stop();
        if (_vm is not null)
        {
            _vm.PropertyChanged -= OnZoomChanged;
            _vm = null;
        }
        _popup.IsOpen = false;
        Live.Remove(this);
        _anchor.ClearValue(OverlayProperty);
    }
}
