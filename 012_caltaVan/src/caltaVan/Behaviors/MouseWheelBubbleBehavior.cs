using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;

namespace caltaVan.Behaviors
{
    /// <summary>
    /// Attach to a <see cref="ScrollViewer"/>'s CONTENT surface (the DataGrid inside it) so mouse-wheel over the content
    /// scrolls THAT ScrollViewer instead of being swallowed by the DataGrid / ItemsControl beneath it.
    ///
    /// Why: a WPF <see cref="DataGrid"/>'s <see cref="VirtualizingPanel"/> (VirtualizingStackPanel / row presenter)
    /// returns Handled=true for MouseWheel, so the ScrollViewer ancestor above never sees it. Attaching this behavior
    /// to the grid catches the wheel at the grid's PreviewMouseWheel, walks up to the nearest ScrollViewer, and
    /// raises MouseWheel on THAT ScrollViewer with the original payload — so the ScrollViewer's own built-in
    /// OnMouseWheel handler fires and handles the actual scroll.
    /// </summary>
    public class MouseWheelBubbleBehavior : Behavior<UIElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewMouseWheel += OnPreviewMouseWheel;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewMouseWheel -= OnPreviewMouseWheel;
            base.OnDetaching();
        }

        private static void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // A wheel event already handled by an inner element is left alone.
            if (e.Handled) return;

            if (sender is not DependencyObject originDo) return;

            var sv = FindAncestorScrollViewer(originDo);
            if (sv is null) return;

            // The original is marked handled so the inner panel does not scroll as well.
            e.Handled = true;

            // Raise on the ScrollViewer with a fresh event-data instance, copying the mouse device,
            // timestamp and delta of the original event.
            var newArgs = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = UIElement.MouseWheelEvent,
                Source = sender,
            };
            // A new args instance is needed because a routed-event args object that is already
            // routing cannot be re-raised with a different RoutedEvent.
            sv.RaiseEvent(newArgs);
        }

        /// <summary>
        /// <see cref="LogicalTreeHelper.GetParent(DependencyObject)"/> returns null at the visual-template seam.
        /// Each step therefore tries the logical parent, then FrameworkElement.Parent, then the TemplatedParent,
        /// and finally <see cref="VisualTreeHelper.GetParent(DependencyObject)"/> to bridge that boundary.
        /// </summary>
        private static ScrollViewer FindAncestorScrollViewer(DependencyObject start)
        {
            DependencyObject cur = start;
            while (true)
            {
                // The walk starts at the attached element itself, so the nearest ScrollViewer
                // above it gets the event, including one inside the element's own template chain.
                DependencyObject next = LogicalTreeHelper.GetParent(cur) ?? (cur as FrameworkElement)?.Parent;
                if (next is null && cur is FrameworkElement fe) next = fe.TemplatedParent;
                if (next is null) next = VisualTreeHelper.GetParent(cur);

                // No ScrollViewer at the root: the event has still been marked handled above only
                // if one was found, so it continues normally here.
                if (next is null) return null;
                if (next is ScrollViewer sv) return sv;
                cur = next;
            }
        }
    }
}
