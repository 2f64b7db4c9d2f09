/*
 * Walks the docking layout tree and the WPF element tree to find the float that holds an element,
 * to list panels, and to work out where a float sits on screen in device-independent pixels
 * (DIPs). FindLayoutItem and FindFloatGroup climb from any element up to its float, and the
 * Enumerate iterators flatten group trees lazily and depth-first. TryGetScreenOrigin tries the
 * desktop float window first, then GetContainedFloatBounds (which relies on NearestFloatChrome and
 * TryPointToScreenDip), then the float's stored location. ToContainedLocation maps a screen point
 * back into the manager's own coordinates.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DevExpress.Xpf.Docking;

namespace caltaVan.UI.MainWindow;

/// <summary>
/// Navigation, enumeration and position helpers for Dock floats.
/// </summary>
public static class DockFloatNavigator
{
    /// <summary>
    /// Returns the item itself when it is a FloatGroup, otherwise the nearest FloatGroup among its
    /// Parent chain, or null when there is none.
    /// </summary>
    public static FloatGroup FindFloatGroup(this BaseLayoutItem item)
    {
        for (BaseLayoutItem cur = item; cur != null; cur = cur.Parent)
            if (cur is FloatGroup fg)
                return fg;
        return null;
    }

    /// <summary>
    /// Climbs the visual tree, falling back to the logical parent when there is no visual one (a
    /// non-visual node, such as a text run, has only a logical parent), until an element maps to
    /// a layout item; null at the top.
    /// </summary>
    public static BaseLayoutItem FindLayoutItem(this DependencyObject current)
    {
        while (current != null)
        {
            var layoutItem = DockLayoutManager.GetLayoutItem(current);
            if (layoutItem != null)
                return layoutItem;
            current = FloatZoomOverlay.GetTreeParent(current);
        }
        return null;
    }

    /// <summary>
    /// A panel yields only itself and stops there, a group recurses into its Items in order, and
    /// any other item yields nothing.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<LayoutPanel> EnumerateLayoutPanels(this BaseLayoutItem item)
    {
        if (item is LayoutPanel lp) { yield return lp; yield break; }
        if (item is not LayoutGroup g) yield break;
        foreach (var childBase in g.Items)
            foreach (var p in childBase.EnumerateLayoutPanels())
                yield return p;
    }

    /// <summary>
    /// Pre-order walk: for G with Items [A, H] where H holds B, the order is G, A, H, B.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<BaseLayoutItem> EnumerateDescendants(this BaseLayoutItem item)
    {
        yield return item;
        if (item is not LayoutGroup g) yield break;
        foreach (var childBase in g.Items)
            foreach (var d in childBase.EnumerateDescendants())
                yield return d;
    }

    /// <summary>
    /// Same sequence as EnumerateAllLayoutPanels, so it also includes auto-hidden and closed
    /// panels.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<LayoutPanel> EnumerateHostedPanels(
        this DockLayoutManager manager)
    {
        return manager.EnumerateAllLayoutPanels();
    }

    /// <summary>
    /// Order is layout root, float groups, auto-hide groups, then closed panels, produced lazily as
    /// the caller iterates.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<LayoutPanel> EnumerateAllLayoutPanels(
        this DockLayoutManager manager)
    {
        if (manager.LayoutRoot != null)
            foreach (var p in manager.LayoutRoot.EnumerateLayoutPanels())
                yield return p;
        foreach (var fg in manager.FloatGroups)
            foreach (var p in fg.EnumerateLayoutPanels())
                yield return p;
        foreach (var ag in manager.AutoHideGroups)
            foreach (var p in ag.EnumerateLayoutPanels())
                yield return p;
        foreach (var closedPanel in manager.ClosedPanels)
            foreach (var p in closedPanel.EnumerateLayoutPanels())
                yield return p;
    }

    /// <summary>
    /// Returns the window of the first panel whose content sits in a window other than owner. It
    /// returns null when every panel's content is inside owner, which is the case for a float
    /// hosted inside the main window.
    /// </summary>
    public static Window GetFloatingWindow(this FloatGroup source, Window owner)
    {
        foreach (var lp in EnumerateLayoutPanels(source))
        {
            if (lp.Content is DependencyObject visual)
            {
                var window = Window.GetWindow(visual);
                if (window != null && !ReferenceEquals(window, owner))
                    return window;
            }
        }
        return null;
    }

    /// <summary>
    /// True when the float holds at least two panels that are not closed.
    /// </summary>
    public static bool IsComposedWorkspace(this FloatGroup group)
        => EnumerateLayoutPanels(group).Count(panel => !panel.IsClosed) >= 2;

    /// <summary>
    /// Screen origin (DIPs) and size of a float: the desktop float window when visible, else the
    /// contained chrome bounds, else the float's own location and size.
    /// </summary>
    public static bool TryGetScreenOrigin(
        this FloatGroup group,
        DockLayoutManager dockManager,
        FrameworkElement well,
        Window owner,
        bool desktopFloating,
        out Point screenDip,
        out Size size)
    {
        // The desktop window is used only when it is visible and larger than 1×1. Its Left and Top
        // are already in DIPs.
        if (desktopFloating)
        {
            var floatWindow = GetFloatingWindow(group, owner);
            if (floatWindow != null && floatWindow.IsVisible
                                    && floatWindow.ActualWidth > 1 && floatWindow.ActualHeight > 1)
            {
                screenDip = new Point(floatWindow.Left, floatWindow.Top);
                size = new Size(floatWindow.ActualWidth, floatWindow.ActualHeight);
                return true;
            }
        }

        var contained = group.GetContainedFloatBounds(dockManager, well);
        if (contained.HasValue)
        {
            screenDip = contained.Value.Anchor;
            size = contained.Value.Size;
            return true;
        }

        // Last resort: FloatLocation is treated as a point relative to the dock manager. The
        // method fails only when even that conversion fails.
        if (!dockManager.TryPointToScreenDip(group.FloatLocation, out screenDip))
        {
            screenDip = default;
            size = default;
            return false;
        }

        // A stored size of 1 or less in either dimension falls back to 640×480, so a 0×0 float
        // reports 640×480.
        size = group.FloatSize.Width > 1 && group.FloatSize.Height > 1
            ? group.FloatSize
            : new Size(640, 480);
        return true;
    }

    /// <summary>
    /// Contained float bounds — reads the nearest laid-out container around the first visible
    /// panel of the float.
    /// </summary>
    public static (Point Anchor, Size Size)? GetContainedFloatBounds(
        this FloatGroup group,
        DockLayoutManager dockManager,
        FrameworkElement containingHost)
    {
        // The seed is the first visible panel wider than 1. Its height is checked later through
        // the chrome size.
        FrameworkElement seed = null;
        foreach (var panel in EnumerateLayoutPanels(group))
        {
            if (panel is FrameworkElement element
                && element.IsVisible
                && element.ActualWidth > 1)
            {
                seed = element;
                break;
            }
        }

        var chrome = seed is null
            ? null
            : NearestFloatChrome(seed, dockManager, containingHost);

        if (chrome is null)
            return null;

        if (!chrome.TryPointToScreenDip(new Point(0, 0), out var screenDip))
            return null;

        var size = new Size(chrome.ActualWidth, chrome.ActualHeight);
        // A chrome of 1 or less in either dimension yields null, so the caller falls through to
        // the stored float location.
        return size.Width > 1 && size.Height > 1 ? (screenDip, size) : null;
    }

    /// <summary>
    /// Climbs from the seed and keeps the largest ancestor that is at least as wide and as tall as
    /// the best so far. The climb stops at the dock manager, at the containing host, or at an
    /// element that fills the whole manager, so the float's frame is chosen rather than the shell.
    /// With a 1000×700 shell, a 300×200 panel, a 310×230 border and then a 998×699 element, the
    /// result is the 310×230 border.
    /// </summary>
    private static FrameworkElement NearestFloatChrome(
        this FrameworkElement seed,
        DockLayoutManager dockManager,
        FrameworkElement containingHost)
    {
        FrameworkElement best = seed;
        var shellWidth = dockManager.ActualWidth;
        var shellHeight = dockManager.ActualHeight;

        for (DependencyObject cur = seed; cur != null; cur = VisualTreeHelper.GetParent(cur) ?? LogicalTreeHelper.GetParent(cur))
        {
            var parent = VisualTreeHelper.GetParent(cur) ?? LogicalTreeHelper.GetParent(cur);
            if (parent is null || ReferenceEquals(parent, dockManager))
                break;
            if (containingHost is not null && ReferenceEquals(parent, containingHost))
                break;

            // Skipped parents (non-elements or zero-sized) do not end the walk; the loop still
            // steps up to them.
            if (parent is not FrameworkElement fe
                || fe.ActualWidth <= 1
                || fe.ActualHeight <= 1)
                continue;

            // A 2-DIP tolerance: with a 1000-wide shell, an ancestor 998 wide already counts as
            // full width.
            var full = shellWidth > 1 && fe.ActualWidth >= shellWidth - 2
                       && shellHeight > 1 && fe.ActualHeight >= shellHeight - 2;
            if (full)
                break;

            if (fe.ActualWidth >= best.ActualWidth && fe.ActualHeight >= best.ActualHeight)
                best = fe;
        }

        // Yields null only when the seed itself is 1 or less wide and no larger ancestor replaced
        // it.
        return best.ActualWidth > 1 ? best : null;
    }

    /// <summary>
    /// PointToScreen returns device pixels, and TransformFromDevice converts them to DIPs, so at
    /// 150% scaling (300, 150) becomes (200, 100). A visual that is not connected to a presentation
    /// source makes PointToScreen throw InvalidOperationException, which becomes false here.
    /// </summary>
    private static bool TryPointToScreenDip(this Visual visual, Point point, out Point screenDip)
    {
        try
        {
            var physical = visual.PointToScreen(point);
            var source = PresentationSource.FromVisual(visual);
            if (source is null)
            {
                screenDip = default;
                return false;
            }

            screenDip = source.CompositionTarget is { } composition
                ? composition.TransformFromDevice.Transform(physical)
                : physical;
            return true;
        }
        catch (InvalidOperationException)
        {
            screenDip = default;
            return false;
        }
    }

    /// <summary>
    /// If the manager cannot convert the point, it is used unchanged. Either way, negative
    /// coordinates are clamped to 0, so (-15, 40) becomes (0, 40).
    /// </summary>
    public static Point ToContainedLocation(this DockLayoutManager dockManager, Point screen)
    {
        Point p;
        try
        {
            p = dockManager.PointFromScreen(screen);
        }
        catch (InvalidOperationException)
        {
            p = screen;
        }

        var x = Math.Max(0, p.X);
        var y = Math.Max(0, p.Y);
        return new Point(x, y);
    }
}
