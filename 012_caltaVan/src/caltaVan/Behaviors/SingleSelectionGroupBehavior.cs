/*
 * Hooks each ListView with a non-blank Group to a per-list HookState kept in a private attached
 * property. When a hooked list gets a non-null selection, its handler climbs to the root of its
 * visual tree, visits every ListView below it, and clears the selection of each other list whose
 * group key matches by ordinal comparison. Lists are matched by tree position at selection time,
 * so only lists in the same visual tree are affected.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace caltaVan.Behaviors;

/// <summary>
/// Ensures at most one <see cref="ListView"/> in a logical group has a selection.
/// Set <see cref="GroupProperty"/> to the same non-empty string on every list view that should participate.
/// When the user picks an item in one such list, selections in all other list views with the same group are cleared.
/// </summary>
public static class SingleSelectionGroupBehavior
{
    public static readonly DependencyProperty GroupProperty = DependencyProperty.RegisterAttached(
        "Group",
        typeof(string),
        typeof(SingleSelectionGroupBehavior),
        new PropertyMetadata(string.Empty, OnGroupChanged));

    /// <summary>
    /// Holds the HookState whose handlers are subscribed, so Detach can unsubscribe the very same
    /// delegates.
    /// </summary>
    private static readonly DependencyProperty HookStateProperty = DependencyProperty.RegisterAttached(
        "HookState",
        typeof(HookState),
        typeof(SingleSelectionGroupBehavior),
        new PropertyMetadata(null));

    public static string GetGroup(DependencyObject obj)
    {
        return (string)obj.GetValue(GroupProperty);
    }

    public static void SetGroup(DependencyObject obj, string value)
    {
        obj.SetValue(GroupProperty, value);
    }

    private static void OnGroupChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not ListView listView)
        {
            return;
        }

        // Detaching first means a move from one group to another never subscribes twice, and a
        // blank or whitespace group leaves the list unhooked.
        Detach(listView);
        if (string.IsNullOrWhiteSpace(e.NewValue as string))
        {
            return;
        }

        Attach(listView);
    }

    private static void Attach(ListView listView)
    {
        var state = new HookState(listView);
        listView.SetValue(HookStateProperty, state);
        listView.Loaded += state.OnLoaded;
        listView.Unloaded += state.OnUnloaded;
        listView.SelectionChanged += state.OnSelectionChanged;
    }

    private static void Detach(ListView listView)
    {
        if (listView.GetValue(HookStateProperty) is not HookState state)
        {
            return;
        }

        listView.Loaded -= state.OnLoaded;
        listView.Unloaded -= state.OnUnloaded;
        listView.SelectionChanged -= state.OnSelectionChanged;
        listView.ClearValue(HookStateProperty);
    }

    private sealed class HookState
    {
        private readonly ListView _host;
        /// <summary>
        /// Set while this handler changes selections, so a SelectionChanged raised on this same
        /// list by the restore below returns at once instead of sweeping again.
        /// </summary>
        private bool _isMutating;

        public HookState(ListView host)
        {
            _host = host;
        }

        public void OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        public void OnUnloaded(object sender, RoutedEventArgs e)
        {
        }

        public void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_isMutating)
            {
                return;
            }

            // Clearing a list also raises SelectionChanged on it; that list's own handler stops
            // here because it now has no selected item.
            if (_host.SelectedItem == null)
            {
                return;
            }

            var selected = _host.SelectedItem;
            var groupKey = GetGroup(_host);
            if (string.IsNullOrWhiteSpace(groupKey))
            {
                return;
            }

            // Climbs to the topmost visual ancestor and searches down from there.
            var root = FindRoot(_host);
            if (root == null)
            {
                return;
            }

            try
            {
                _isMutating = true;
                foreach (var lv in FindDescendants<ListView>(root))
                {
                    if (ReferenceEquals(lv, _host))
                    {
                        continue;
                    }

                    if (!string.Equals(GetGroup(lv), groupKey, StringComparison.Ordinal))
                    {
                        continue;
                    }

                    if (lv.SelectedItem == null)
                    {
                        continue;
                    }

                    lv.UnselectAll();
                    lv.SelectedItem = null;
                }

                // If clearing the other lists disturbed this list's selection, the item captured
                // before the sweep is put back.
                if (!ReferenceEquals(_host.SelectedItem, selected))
                {
                    _host.SelectedItem = selected;
                }
            }
            finally
            {
                // The flag is cleared even if a selection change throws, so the list does not go
                // on ignoring every later change.
                _isMutating = false;
            }
        }

        /// <summary>
        /// Returns start itself when it has no visual parent.
        /// </summary>
        private static DependencyObject FindRoot(DependencyObject start)
        {
            var current = start;
            DependencyObject parent;
            while ((parent = VisualTreeHelper.GetParent(current)) != null)
            {
                current = parent;
            }

            return current;
        }

        /// <summary>
        /// Lazy depth-first walk that yields each match before its descendants, so nested list
        /// views are found too; every call starts a fresh traversal.
        /// </summary>
        private static IEnumerable<T> FindDescendants<T>(DependencyObject parent)
            where T : DependencyObject
        {
            var count = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T match)
                {
                    yield return match;
                }

                foreach (var nested in FindDescendants<T>(child))
                {
                    yield return nested;
                }
            }
        }
    }
}
