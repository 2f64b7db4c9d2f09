/*
 * Sends mouse-wheel scrolling to the outer ScrollViewer unless the pointer is over a NumberBoxBase
 * or over a grid whose own scroller can still move in the wheel direction. Ancestors are found by
 * walking visual or logical parents, and the grid's scroller is the descendant ScrollViewer with
 * the largest extent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Grid;
using caltaVan.Controls;

namespace caltaVan.UI.Locates
{
    public partial class ShortLocateView : UserControl
    {
        public ShortLocateView()
        {
            InitializeComponent();
        }

        private void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (sender is not ScrollViewer scrollViewer || e.OriginalSource is not DependencyObject source)
                return;

            if (FindAncestor<NumberBoxBase>(source) is not null)
                return;

            if (CanInnerGridScroll(source, e.Delta))
                return;

            var linesPerNotch = SystemParameters.WheelScrollLines;
            // A negative WheelScrollLines means page scrolling, so one notch moves a full
            // viewport; otherwise, for example, 3 lines gives 3 × 24 = 72 units, and at least one
            // line is always used.
            var lineDistance = linesPerNotch < 0 ? scrollViewer.ViewportHeight : Math.Max(1, linesPerNotch) * 24.0;
            // Only the sign of the delta is used, so wheel up (positive delta) lowers the offset
            // by one full step.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - Math.Sign(e.Delta) * lineDistance);
            e.Handled = true;
        }

        private static bool CanInnerGridScroll(DependencyObject source, int delta)
        {
            if (FindAncestor<GridControl>(source) is not { } grid)
                return false;

            if (FindScrollableViewer(grid) is not { ScrollableHeight: > 0 } innerScrollViewer)
                return false;

            // Scrolling up needs room above and scrolling down needs room below; at either end the
            // outer view takes over.
            return delta > 0
                ? innerScrollViewer.VerticalOffset > 0
                : innerScrollViewer.VerticalOffset < innerScrollViewer.ScrollableHeight;
        }

        private static ScrollViewer? FindScrollableViewer(DependencyObject parent)
        {
            ScrollViewer? best = null;
            var childCount = VisualTreeHelper.GetChildrenCount(parent);

            for (var i = 0; i < childCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                // The largest extent wins, so smaller nested scrollers are passed over.
                if (child is ScrollViewer sv && (best is null || sv.ExtentHeight > best.ExtentHeight))
                    best = sv;

                var nested = FindScrollableViewer(child);
                if (nested is not null && (best is null || nested.ExtentHeight > best.ExtentHeight))
                    best = nested;
            }

            return best;
        }

        private static T? FindAncestor<T>(DependencyObject source) where T : DependencyObject
        {
            while (source is not null)
            {
                if (source is T match)
                    return match;

                // Elements outside the visual tree have no visual parent, so their logical parent
                // is used instead.
                source = source is System.Windows.Media.Visual || source is System.Windows.Media.Media3D.Visual3D
                    ? VisualTreeHelper.GetParent(source)
                    : LogicalTreeHelper.GetParent(source);
            }

            return null;
        }
    }
}
