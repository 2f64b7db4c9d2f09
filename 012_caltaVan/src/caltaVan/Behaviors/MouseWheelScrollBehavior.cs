/*
 * Lets a ListView scroll by a fixed pixel amount per wheel event instead of its default step.
 * Setting the attached ScrollAmount value hooks or unhooks a PreviewMouseWheel handler, which
 * finds the list's inner ScrollViewer, moves it by that amount and marks the event handled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace caltaVan.Behaviors;

/// <summary>
/// Adds a configurable mouse-wheel step to <see cref="ListView"/> instances.
/// </summary>
public static class MouseWheelScrollBehavior
{
    public static readonly DependencyProperty ScrollAmountProperty =
        DependencyProperty.RegisterAttached(
            "ScrollAmount",
            typeof(double),
            typeof(MouseWheelScrollBehavior),
            new PropertyMetadata(0.0, OnScrollAmountChanged));

    public static double GetScrollAmount(DependencyObject obj)
    {
        return (double)obj.GetValue(ScrollAmountProperty);
    }

    public static void SetScrollAmount(DependencyObject obj, double value)
    {
        obj.SetValue(ScrollAmountProperty, value);
    }

    private static void OnScrollAmountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not ListView listView)
        {
            return;
        }

        // Removing first keeps repeated sets from stacking handlers, and a value of zero or less
        // leaves the list unhooked with its default scrolling.
        listView.PreviewMouseWheel -= ListView_PreviewMouseWheel;

        if ((double)e.NewValue > 0)
        {
            listView.PreviewMouseWheel += ListView_PreviewMouseWheel;
        }
    }

    private static void ListView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
        if (sender is not ListView listView)
        {
            return;
        }

        var scrollViewer = FindScrollViewer(listView);
        if (scrollViewer == null)
        {
            return;
        }

        var step = GetScrollAmount(listView);
        // Only the sign of Delta counts, so one event moves one step however many notches it
        // carries: offset 300, step 48 and Delta 120 give 252, while Delta -240 gives 348.
        var delta = scrollViewer.VerticalOffset - Math.Sign(e.Delta) * step;
        scrollViewer.ScrollToVerticalOffset(delta);
        e.Handled = true;
    }

    /// <summary>
    /// Depth-first search of the visual tree that tests the element itself first; with no
    /// ScrollViewer found it returns null, and the wheel event is then left to default handling.
    /// </summary>
    private static ScrollViewer FindScrollViewer(DependencyObject parent)
    {
        if (parent is ScrollViewer viewer)
        {
            return viewer;
        }

        var count = VisualTreeHelper.GetChildrenCount(parent);
        for (var i = 0; i < count; i++)
        {
            var child = VisualTreeHelper.GetChild(parent, i);
            var found = FindScrollViewer(child);
            if (found != null)
            {
                return found;
            }
        }

        return null;
    }
}
