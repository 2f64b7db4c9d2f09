/*
 * Sizes a DockLayoutManager hosted in a ScrollViewer so that its float groups can be scrolled into
 * view, and drives a separate set of scroll bars, looked up by name in the host window, that
 * mirror the viewer. Resizes, scroll changes and docking operations re-run the extent calculation
 * or the bar sync. Dragging either bar scrolls the viewer, which then raises ScrollChanged and
 * syncs the bars back. The _syncing flag keeps these two directions from feeding into each other.
 */
using System;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Base;
using caltaVan.Core.Behaviors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace caltaVan.UI.MainWindow.Behaviors;

public sealed class ContainedScrollBehavior : AbstractDisposableBehavior<ScrollViewer>
{
    /// <summary>
    /// Window elements found by BindChrome; they stay null until the window and its named elements
    /// can be resolved.
    /// </summary>
    private ScrollBar? _vertical;
    private ScrollBar? _horizontal;
    private FrameworkElement? _corner;
    private FrameworkElement? _chrome;
    /// <summary>
    /// True while SyncChromeFromScroll writes bar values, so the bar Scroll handlers ignore those
    /// writes.
    /// </summary>
    private bool _syncing;

    protected override void OnAttach()
    {
        AssociatedObject.SizeChanged += OnLayoutChanged;
        AssociatedObject.ScrollChanged += OnScrollChanged;
        if (AssociatedObject.Content is DockLayoutManager dlm)
        {
            dlm.DockOperationCompleted += OnLayoutChanged;
            dlm.DockItemDragging += OnLayoutChanged;
        }

        AssociatedObject.Loaded += OnLoaded;
        // If the viewer is already loaded, this behavior may have missed the Loaded event, so
        // binding happens now.
        if (AssociatedObject.IsLoaded)
        {
            BindChrome();
        }
    }

    protected override void OnDispose()
    {
        // Returns early if there is no viewer to detach from.
        if (AssociatedObject is not { } sv)
        {
            return;
        }

        sv.Loaded -= OnLoaded;
        sv.SizeChanged -= OnLayoutChanged;
        sv.ScrollChanged -= OnScrollChanged;
        if (sv.Content is DockLayoutManager dlm)
        {
            dlm.DockOperationCompleted -= OnLayoutChanged;
            dlm.DockItemDragging -= OnLayoutChanged;
        }

        UnbindChrome();
    }

    public void UpdateContainedScrollExtent()
    {
        if (AssociatedObject is null ||
            AssociatedObject.Content is not DockLayoutManager dlm)
        {
            return;
        }

        // While desktop floating or rehosting is active, the extent is left alone and the bars are
        // hidden; sizes set by an earlier call are not cleared here.
        if (DesktopFloating.GetIsEnabled(dlm) || DesktopFloating.GetIsRehosting(dlm))
        {
            SetChromeEnabled(false);
            return;
        }

        // Falls back from the viewport to the actual size, then to 800x600 when the viewer has not
        // been measured yet.
        var viewportW = AssociatedObject.ViewportWidth > 1
            ? AssociatedObject.ViewportWidth
            : AssociatedObject.ActualWidth;
        var viewportH = AssociatedObject.ViewportHeight > 1
            ? AssociatedObject.ViewportHeight
            : AssociatedObject.ActualHeight;
        if (viewportW < 1)
        {
            viewportW = 800;
        }

        if (viewportH < 1)
        {
            viewportH = 600;
        }

        var extentW = viewportW;
        var extentH = viewportH;
        // The extent covers each float group plus a 24-pixel margin. For example, with an 800x600
        // viewport and a group at (700,100) sized 300x200, the width becomes max(800, 700+300+24)
        // = 1024 and the height stays 600.
        foreach (var fg in dlm.FloatGroups)
        {
            var fs = fg.FloatSize;
            // Float sizes of 1 or less in either dimension are treated as 640x480.
            var sz = fs.Width > 1 && fs.Height > 1 ? fg.FloatSize : new(640, 480);
            extentW = Math.Max(extentW, fg.FloatLocation.X + sz.Width + 24);
            extentH = Math.Max(extentH, fg.FloatLocation.Y + sz.Height + 24);
        }

        // Setting both the minimum and the explicit size fixes the manager at the computed extent,
        // so the viewer has that much to scroll.
        dlm.MinWidth = extentW;
        dlm.MinHeight = extentH;
        dlm.Width = extentW;
        dlm.Height = extentH;
        SetChromeEnabled(true);
        SyncChromeFromScroll();
    }

    public void ClearContainedScrollExtent()
    {
        if (AssociatedObject?.Content is not DockLayoutManager dlm)
        {
            return;
        }

        // Clearing the values, rather than assigning numbers, lets the style or layout decide the
        // size again.
        dlm.ClearValue(FrameworkElement.MinWidthProperty);
        dlm.ClearValue(FrameworkElement.MinHeightProperty);
        dlm.ClearValue(FrameworkElement.WidthProperty);
        dlm.ClearValue(FrameworkElement.HeightProperty);
        SetChromeEnabled(false);
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        BindChrome();
        SyncChromeFromScroll();
    }

    private void OnLayoutChanged(object? sender, EventArgs e) => UpdateContainedScrollExtent();

    private void OnScrollChanged(object sender, ScrollChangedEventArgs e) => SyncChromeFromScroll();

    private void BindChrome()
    {
        // A non-null _chrome means lookup is done; until the chrome element is found, each call
        // tries again.
        if (_chrome is not null || AssociatedObject is null)
        {
            return;
        }

        var window = Window.GetWindow(AssociatedObject);
        if (window is null)
        {
            return;
        }

        // Names are resolved in the host window's name scope; a missing element leaves its field
        // null.
        _chrome = window.FindName("DockScrollChrome") as FrameworkElement;
        _vertical = window.FindName("DockScrollVertical") as ScrollBar;
        _horizontal = window.FindName("DockScrollHorizontal") as ScrollBar;
        _corner = window.FindName("DockScrollCorner") as FrameworkElement;
        if (_vertical is not null)
        {
            _vertical.Scroll += OnVerticalScroll;
        }

        if (_horizontal is not null)
        {
            _horizontal.Scroll += OnHorizontalScroll;
        }
    }

    private void UnbindChrome()
    {
        if (_vertical is not null)
        {
            _vertical.Scroll -= OnVerticalScroll;
        }

        if (_horizontal is not null)
        {
            _horizontal.Scroll -= OnHorizontalScroll;
        }

        _chrome = null;
        _vertical = null;
        _horizontal = null;
        _corner = null;
    }

    /// <summary>
    /// Enabling only shows the container; the visibility of each bar and of the corner is decided
    /// later by SyncChromeFromScroll.
    /// </summary>
    private void SetChromeEnabled(bool enabled)
    {
        BindChrome();
        if (_chrome is null)
        {
            return;
        }

        if (!enabled)
        {
            _chrome.Visibility = Visibility.Collapsed;
            if (_vertical is not null)
            {
                _vertical.Visibility = Visibility.Collapsed;
            }

            if (_horizontal is not null)
            {
                _horizontal.Visibility = Visibility.Collapsed;
            }

            if (_corner is not null)
            {
                _corner.Visibility = Visibility.Collapsed;
            }

            return;
        }

        _chrome.Visibility = Visibility.Visible;
    }

    private void SyncChromeFromScroll()
    {
        // Does nothing while a sync is already running.
        if (_syncing || AssociatedObject is not { } sv)
        {
            return;
        }

        BindChrome();
        // Without both bars the sync does nothing, even if the chrome container exists.
        if (_vertical is null || _horizontal is null)
        {
            return;
        }

        _syncing = true;
        try
        {
            // A bar is shown only when more than one pixel can be scrolled, so sub-pixel overflow
            // does not show it.
            var vNeeded = sv.ScrollableHeight > 1;
            var hNeeded = sv.ScrollableWidth > 1;
            _vertical.Visibility = vNeeded ? Visibility.Visible : Visibility.Collapsed;
            _horizontal.Visibility = hNeeded ? Visibility.Visible : Visibility.Collapsed;
            if (_corner is not null)
            {
                _corner.Visibility = vNeeded && hNeeded ? Visibility.Visible : Visibility.Collapsed;
            }

            // The bars copy the viewer's viewport and scrollable range, so bar Value maps
            // one-to-one to the scroll offset.
            _vertical.ViewportSize = Math.Max(sv.ViewportHeight, 1);
            _vertical.Maximum = Math.Max(sv.ScrollableHeight, 0);
            _vertical.Value = sv.VerticalOffset;
            _horizontal.ViewportSize = Math.Max(sv.ViewportWidth, 1);
            _horizontal.Maximum = Math.Max(sv.ScrollableWidth, 0);
            _horizontal.Value = sv.HorizontalOffset;
            // Each bar gets a margin the width of the other bar, leaving the corner square free;
            // 10 is used when the width is unset or zero.
            var barGap = _vertical.Width > 0 ? _vertical.Width : 10;
            _vertical.Margin = hNeeded ? new(0, 0, 0, barGap) : new(0);
            _horizontal.Margin = vNeeded ? new(0, 0, barGap, 0) : new(0);
        }
        finally
        {
            _syncing = false;
        }
    }

    private void OnVerticalScroll(object sender, ScrollEventArgs e)
    {
        if (_syncing || AssociatedObject is null || _vertical is null)
        {
            return;
        }

        // The bar value is used directly as the offset; the ScrollChanged that follows resyncs the
        // bars.
        AssociatedObject.ScrollToVerticalOffset(_vertical.Value);
    }

    private void OnHorizontalScroll(object sender, ScrollEventArgs e)
    {
        if (_syncing || AssociatedObject is null || _horizontal is null)
        {
            return;
        }

        AssociatedObject.ScrollToHorizontalOffset(_horizontal.Value);
    }
}
