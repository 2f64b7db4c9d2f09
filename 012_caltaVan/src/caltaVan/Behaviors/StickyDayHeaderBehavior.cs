/*
 * Shows, in an overlay ContentControl above a scrolling list, the day header that the topmost
 * visible feed items belong to. Scroll and layout events only call Accumulate on an EventCooldown,
 * whose callback OnCooldown queues one update on the dispatcher, and a counter drops queued
 * updates that a newer one has superseded. Each update finds the realized container nearest the
 * viewport top and walks the items backward to the nearest NewsFeedDayHeaderViewModel. It shows
 * that header unless the header's own row is already fully in view.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;
using RalvoLio.Models.Threading;
using caltaVan.UI.NewsFeed.Utils;

namespace caltaVan.Behaviors;

/// <summary>
/// Keeps the day header of the topmost visible items shown in an overlay while scrolling.
/// </summary>
public class StickyDayHeaderBehavior : Behavior<ScrollViewer>
{
    private readonly TimeSpan _accumulate = TimeSpan.FromMilliseconds(50);
    private static readonly Point PointZero = new(0, 0);

    private EventCooldown _cooldown;
    /// <summary>
    /// Generation counter: each OnCooldown call increments it, and a dispatched update acts only if
    /// the value still matches, so of several updates queued back to back only the last one does
    /// any work.
    /// </summary>
    private long _lastUpdate;
    private ItemsControl _itemsControl;

    public static readonly DependencyProperty OverlayProperty = DependencyProperty.Register(
        nameof(Overlay),
        typeof(ContentControl),
        typeof(StickyDayHeaderBehavior),
        new PropertyMetadata(null));

    public ContentControl Overlay
    {
        get => (ContentControl)GetValue(OverlayProperty);
        set => SetValue(OverlayProperty, value);
    }

    protected override void OnAttached()
    {
        base.OnAttached();
        // Searched on attach and again on each update until found: nearest ItemsControl above the
        // viewer, else the first one inside it; until then, the overlay stays collapsed.
        _itemsControl = FindItemsControl();
        _cooldown = new EventCooldown(_accumulate, OnCooldown, _accumulate);
        AssociatedObject.LayoutUpdated += OnLayoutUpdated;
        AssociatedObject.ScrollChanged += OnScrollChanged;
        // Schedules a first update so the overlay is set even before any scrolling.
        _cooldown.Accumulate();
    }

    protected override void OnDetaching()
    {
        AssociatedObject.ScrollChanged -= OnScrollChanged;
        AssociatedObject.LayoutUpdated -= OnLayoutUpdated;
        // Both event sources are unhooked before the cooldown is cancelled, so no new Accumulate
        // call reaches it while it is disposed.
        _cooldown.Cancel();
        _cooldown.Dispose();
        base.OnDetaching();
    }

    /// <summary>
    /// Prefers the nearest ItemsControl among the viewer's visual ancestors, as when the viewer
    /// sits inside a list's template; otherwise it searches the viewer's own descendants
    /// depth-first.
    /// </summary>
    private ItemsControl FindItemsControl()
    {
        var parent = VisualTreeHelper.GetParent(AssociatedObject);
        while (parent != null)
        {
            if (parent is ItemsControl itemsControl)
            {
                return itemsControl;
            }

            parent = VisualTreeHelper.GetParent(parent);
        }

        return FindItemsControl(AssociatedObject);
    }

    private static ItemsControl FindItemsControl(DependencyObject root)
    {
        if (root is ItemsControl itemsControl)
        {
            return itemsControl;
        }

        var count = VisualTreeHelper.GetChildrenCount(root);
        for (var index = 0; index < count; index++)
        {
            var found = FindItemsControl(VisualTreeHelper.GetChild(root, index));
            if (found != null)
            {
                return found;
            }
        }

        return null;
    }

    private void OnCooldown()
    {
        var update = ++_lastUpdate;

        Dispatcher.BeginInvoke(() =>
        {
            if (update != _lastUpdate)
            {
                return;
            }

            if (Overlay == null)
            {
                return;
            }

            if (_itemsControl == null && AssociatedObject != null)
            {
                _itemsControl = FindItemsControl();
            }

            if (_itemsControl == null)
            {
                Overlay.Visibility = Visibility.Collapsed;
                return;
            }

            var (firstVisibleIndex, firstVisibleItem, firstVisibleTop) = FindFirstVisibleItem(_itemsControl, AssociatedObject);
            if (firstVisibleIndex < 0)
            {
                Overlay.Visibility = Visibility.Collapsed;
                return;
            }

            var (currentHeaderIndex, currentHeader) = FindCurrentHeader(_itemsControl, firstVisibleIndex);
            if (currentHeaderIndex < 0)
            {
                Overlay.Visibility = Visibility.Collapsed;
                return;
            }

            // Here the header row is itself the first visible item and its top is at or below the
            // viewport top, so the real header is fully shown and the overlay would duplicate it;
            // at a top of -12 it is partly scrolled off and the overlay shows.
            if (currentHeaderIndex == firstVisibleIndex && firstVisibleTop >= 0)
            {
                Overlay.Visibility = Visibility.Collapsed;
                return;
            }

            // Content receives the header view model itself, so the overlay's data template
            // determines its look.
            Overlay.Content = currentHeader;
            Overlay.Visibility = Visibility.Visible;
        });
    }

    private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
    {
        _cooldown.Accumulate();
    }

    private void OnLayoutUpdated(object sender, EventArgs e)
    {
        _cooldown.Accumulate();
    }

    /// <summary>
    /// Among realized containers, skips those wholly above the viewport (bottom at or above 0) or
    /// wholly below it (top at or past the viewer's height) and keeps the smallest top. Tops of -30
    /// with height 20, -5 with height 40, and 35 select the one at -5, so a partly scrolled-off row
    /// can still win.
    /// </summary>
    private static (int Index, FrameworkElement Element, double Top) FindFirstVisibleItem(ItemsControl itemsControl, ScrollViewer scrollViewer)
    {
        var viewportHeight = scrollViewer.ActualHeight;
        var firstVisibleIndex = -1;
        FrameworkElement firstVisibleItem = null;
        var firstVisibleTop = double.MaxValue;

        foreach (var container in EnumerateRealizedItemContainers(itemsControl))
        {
            // Containers the generator cannot map to an item give -1 and are skipped.
            var index = itemsControl.ItemContainerGenerator.IndexFromContainer(container);
            if (index < 0)
            {
                continue;
            }

            var top = container.TransformToAncestor(scrollViewer).Transform(PointZero).Y;
            if (top + container.ActualHeight <= 0)
            {
                continue;
            }
            if (top >= viewportHeight)
            {
                continue;
            }
            if (top >= firstVisibleTop)
            {
                continue;
            }

            firstVisibleIndex = index;
            firstVisibleItem = container;
            firstVisibleTop = top;
        }

        if (firstVisibleItem == null)
        {
            return (-1, null, 0);
        }

        return (firstVisibleIndex, firstVisibleItem, firstVisibleTop);
    }

    /// <summary>
    /// Walks Items backward from the first visible index down to 0 and returns the nearest header
    /// at or before it; index 5 with headers at 0 and 3 gives 3, and -1 means no header precedes.
    /// </summary>
    private static (int Index, NewsFeedDayHeaderViewModel Header) FindCurrentHeader(ItemsControl itemsControl, int firstVisibleIndex)
    {
        for (var index = firstVisibleIndex; index >= 0; index--)
        {
            if (itemsControl.Items[index] is NewsFeedDayHeaderViewModel header)
            {
                return (index, header);
            }
        }

        return (-1, null);
    }

    private static IEnumerable<FrameworkElement> EnumerateRealizedItemContainers(ItemsControl itemsControl)
    {
        // Only a VirtualizingStackPanel found depth-first under the list is read; with any other
        // items panel nothing is enumerated and the overlay stays collapsed.
        var panel = FindChild<VirtualizingStackPanel>(itemsControl);
        if (panel == null)
        {
            yield break;
        }

        // A virtualizing panel's Children hold only the containers currently realized, so items
        // scrolled far away are never measured.
        foreach (UIElement child in panel.Children)
        {
            if (child is FrameworkElement element)
            {
                yield return element;
            }
        }
    }

    /// <summary>
    /// Depth-first and returns the first match; parent itself is not tested.
    /// </summary>
    private static T FindChild<T>(DependencyObject parent)
        where T : DependencyObject
    {
        var count = VisualTreeHelper.GetChildrenCount(parent);
        for (var index = 0; index < count; index++)
        {
            var child = VisualTreeHelper.GetChild(parent, index);
            if (child is T typedChild)
            {
                return typedChild;
            }

            var found = FindChild<T>(child);
            if (found != null)
            {
                return found;
            }
        }

        return null;
    }
}
