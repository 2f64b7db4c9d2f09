/*
 * Keeps a WPF Menu's top-level items within the width it is given by moving those that do not fit
 * into a trailing "..." item, and putting them back when space returns or the behaviour is
 * switched off. Setting Enabled calls Attach or Detach, which keep one private OverflowState per
 * menu in a hidden attached property. That state listens to Loaded, Unloaded, the Items collection
 * and the SizeChanged of the nearest ContentPresenter, and each of these leads to Relayout.
 * Relayout first rebuilds the full item order from its saved list, then measures the items and
 * moves the tail into the overflow item.
 */
#nullable enable
using System.Collections.Generic;
using System.Collections.Specialized;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace caltaVan.Controls;

/// <summary>
/// Attached behaviour that moves overflowing <see cref="Menu"/> items into an
/// automatic <see cref="MenuItem"/> named "...". Enable it by setting
/// <c>MenuOverflow.Enabled="True"</c> on the <see cref="Menu"/> element.
/// </summary>
public static class MenuOverflow
{
    public static readonly DependencyProperty EnabledProperty =
        DependencyProperty.RegisterAttached(
            "Enabled",
            typeof(bool),
            typeof(MenuOverflow),
            new PropertyMetadata(false, OnEnabledChanged));

    public static void SetEnabled(DependencyObject element, bool value) =>
        element.SetValue(EnabledProperty, value);

    public static bool GetEnabled(DependencyObject element) =>
        (bool)element.GetValue(EnabledProperty);

    /// <summary>
    /// Only Menu elements are handled; on any other element the value is stored and nothing else
    /// happens.
    /// </summary>
    private static void OnEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not Menu menu)
        {
            return;
        }

        // NewValue arrives boxed, so the pattern checks for a boxed true; false detaches.
        if (e.NewValue is true)
        {
            Attach(menu);
        }
        else
        {
            Detach(menu);
        }
    }

    /// <summary>
    /// Holds the per-menu OverflowState so that Detach finds the same instance whose handlers
    /// Attach subscribed.
    /// </summary>
    private static readonly DependencyProperty StateProperty =
        DependencyProperty.RegisterAttached(
            "State",
            typeof(OverflowState),
            typeof(MenuOverflow));

    private static void Attach(Menu menu)
    {
        var state = GetOrCreateState(menu);
        menu.Loaded += state.OnLayout;
        menu.Unloaded += state.OnUnloaded;
        if (menu.Items is INotifyCollectionChanged ncc)
        {
            ncc.CollectionChanged += state.OnItemsChanged;
        }
        // Loaded has already fired for a menu that is enabled after it is shown, so the first
        // layout is run here directly.
        if (menu.IsLoaded)
        {
            state.OnLayout(menu, EventArgs.Empty);
        }
    }

    private static void Detach(Menu menu)
    {
        if (menu.GetValue(StateProperty) is not OverflowState state)
        {
            return;
        }

        menu.Loaded -= state.OnLayout;
        menu.Unloaded -= state.OnUnloaded;
        if (menu.Items is INotifyCollectionChanged ncc)
        {
            ncc.CollectionChanged -= state.OnItemsChanged;
        }
        // Unhooking stops later SizeChanged events from splitting the menu again once RestoreAll
        // has put every item back in order, and clearing the state lets a later Attach start from
        // a fresh capture.
        state.UnhookPresenter();
        state.RestoreAll();
        menu.ClearValue(StateProperty);
    }

    private static OverflowState GetOrCreateState(Menu menu)
    {
        if (menu.GetValue(StateProperty) is OverflowState existing)
        {
            return existing;
        }
        var created = new OverflowState(menu);
        menu.SetValue(StateProperty, created);
        return created;
    }

    /// <summary>
    /// Walks up the visual tree starting at the menu itself and returns the first ContentPresenter,
    /// or null once the root is passed without one; its width is preferred over the menu's own
    /// width as the space to fit into.
    /// </summary>
    private static ContentPresenter? FindPresenter(DependencyObject current)
    {
        while (current != null)
        {
            if (current is ContentPresenter cp)
            {
                return cp;
            }
            current = VisualTreeHelper.GetParent(current);
        }

        return null;
    }

    private sealed class OverflowState
    {
        private readonly Menu _menu;
        private readonly MenuItem _overflowItem;
        /// <summary>
        /// Every top-level item in display order, including those currently inside the overflow
        /// item; Relayout rebuilds the menu from this list on each pass.
        /// </summary>
        private readonly List<object> _originalItems = new();
        private ContentPresenter? _presenter;
        /// <summary>
        /// Set while Relayout changes Items, so the CollectionChanged events it raises itself are
        /// ignored instead of re-entering.
        /// </summary>
        private bool _updating;

        public OverflowState(Menu menu)
        {
            _menu = menu;
            _overflowItem = new MenuItem { Header = "..." };
        }

        /// <summary>
        /// Only the presenter subscription is dropped on unload; Loaded calls OnLayout, which hooks
        /// the presenter again.
        /// </summary>
        public void OnUnloaded(object? sender, RoutedEventArgs e) => UnhookPresenter();

        public void OnItemsChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if (_updating)
            {
                return;
            }
            // A change made from outside makes the saved order stale, so it is recaptured,
            // flattening any items held by the overflow item, before laying out again.
            CaptureOriginalItems();
            Relayout();
        }

        public void OnLayout(object? sender, EventArgs e)
        {
            // Takes plain EventArgs so the one method serves both the Loaded and SizeChanged
            // handlers; hooking first makes sure the width read comes from the current presenter.
            HookPresenter();
            Relayout();
        }

        public void UnhookPresenter()
        {
            if (_presenter == null)
            {
                return;
            }
            _presenter.SizeChanged -= OnLayout;
            _presenter = null;
        }

        public void RestoreAll() => Relayout(forceShowAll: true);

        private void HookPresenter()
        {
            var presenter = MenuOverflow.FindPresenter(_menu);
            // The same presenter, or null both times, keeps the existing subscription so the
            // handler is never added twice.
            if (ReferenceEquals(_presenter, presenter))
            {
                return;
            }
            UnhookPresenter();
            _presenter = presenter;
            if (_presenter != null)
            {
                _presenter.SizeChanged += OnLayout;
            }
        }

        /// <summary>
        /// The overflow item's children are taken at the overflow item's own position, which keeps
        /// the order the items had before they were split.
        /// </summary>
        private void CaptureOriginalItems()
        {
            // Example: Items [A, B, "..." holding C, D] becomes [A, B, C, D].
            _originalItems.Clear();
            foreach (var item in _menu.Items)
            {
                if (!ReferenceEquals(item, _overflowItem))
                {
                    _originalItems.Add(item);
                }
                else
                {
                    foreach (var child in _overflowItem.Items)
                    {
                        _originalItems.Add(child);
                    }
                }
            }
        }

        private void Relayout(bool forceShowAll = false)
        {
            if (_updating)
            {
                return;
            }
            _updating = true;
            try
            {
                // An empty list means nothing has been captured yet, as on the first layout; a
                // menu with no items simply captures an empty list again.
                if (_originalItems.Count == 0)
                {
                    CaptureOriginalItems();
                }

                // Each pass starts from the full, unsplit order, so shrinking and growing both
                // work from the same baseline.
                RestoreOriginalOrder();

                if (forceShowAll)
                {
                    RemoveOverflowItem();
                    return;
                }

                var available = GetAvailableWidth();
                // Before the first layout ActualWidth is 0, and an infinite or NaN width gives
                // nothing to fit against, so all items stay visible.
                if (available <= 0 || double.IsInfinity(available) || double.IsNaN(available))
                {
                    RemoveOverflowItem();
                    return;
                }

                double used = 0;
                int cutIndex = -1;
                // Items are measured at infinite size to get their natural width; the first one
                // that would exceed the available width marks the cut. Items that are not
                // FrameworkElements add no width and cannot be the cut point. Example: available
                // 200 and widths 80, 70, 60 give used 150 and cutIndex 2.
                for (int i = 0; i < _originalItems.Count; i++)
                {
                    if (_originalItems[i] is not FrameworkElement item)
                    {
                        continue;
                    }
                    item.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    var itemWidth = item.DesiredSize.Width;
                    if (used + itemWidth > available)
                    {
                        cutIndex = i;
                        break;
                    }
                    used += itemWidth;
                }

                if (cutIndex < 0)
                {
                    // Everything fits, so no overflow item is shown.
                    RemoveOverflowItem();
                    return;
                }

                // Match theme: use Application menu item style for the "..." button.
                if (_overflowItem.ReadLocalValue(FrameworkElement.StyleProperty) == DependencyProperty.UnsetValue
                    && _menu.TryFindResource("MenuItem.Style.Application") is Style appStyle)
                {
                    // Applied only when no local Style is set, and before the overflow item is
                    // measured, so its width reflects the styled look.
                    _overflowItem.Style = appStyle;
                }

                _overflowItem.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                // At least 24 units is reserved for the overflow item even if it measures
                // narrower.
                double overflowW = Math.Max(_overflowItem.DesiredSize.Width, 24);
                // Steps the cut back until the overflow item fits beside the kept items; in the
                // example, an overflow width of 60 makes 150 + 60 exceed 200, so cutIndex becomes
                // 1 and used drops to 80. At cutIndex 0 every item moves into the overflow item
                // even if it still does not fit.
                while (cutIndex > 0 && used + overflowW > available)
                {
                    cutIndex--;
                    if (_originalItems[cutIndex] is FrameworkElement shrinking)
                    {
                        used -= shrinking.DesiredSize.Width;
                    }
                }

                // RestoreOriginalOrder removed the overflow item, so it is added again at the end.
                if (!_menu.Items.Contains(_overflowItem))
                {
                    _menu.Items.Add(_overflowItem);
                }

                // Each item leaves the menu before it joins the overflow item, since a WPF element
                // can have only one logical parent; saved order is kept.
                for (int i = cutIndex; i < _originalItems.Count; i++)
                {
                    var item = _originalItems[i];
                    _menu.Items.Remove(item);
                    _overflowItem.Items.Add(item);
                }
            }
            finally
            {
                _updating = false;
            }
        }

        /// <summary>
        /// Detaches each saved item from wherever it sits, drops the overflow item, then inserts
        /// the items at indexes 0, 1, 2 and so on, so they lead the menu in saved order.
        /// </summary>
        private void RestoreOriginalOrder()
        {
            foreach (var item in _originalItems)
            {
                _overflowItem.Items.Remove(item);
                _menu.Items.Remove(item);
            }
            RemoveOverflowItem();
            for (int i = 0; i < _originalItems.Count; i++)
            {
                _menu.Items.Insert(i, _originalItems[i]);
            }
        }

        private void RemoveOverflowItem()
        {
            // Clearing the children first releases them so they can be inserted into the menu
            // again.
            _overflowItem.Items.Clear();
            _menu.Items.Remove(_overflowItem);
        }

        /// <summary>
        /// Prefers the presenter's width once it has been laid out; otherwise the menu's own width,
        /// which can also be 0 and then leaves all items visible.
        /// </summary>
        private double GetAvailableWidth()
        {
            if (_presenter != null && _presenter.ActualWidth > 0)
            {
                return _presenter.ActualWidth;
            }
            return _menu.ActualWidth;
        }
    }
}
