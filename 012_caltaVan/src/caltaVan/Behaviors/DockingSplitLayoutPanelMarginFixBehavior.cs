/*
 * Setting the attached FixMargin value on an element walks up its visual tree. If it finds a
 * DockingSplitLayoutPanel with a positive bottom margin, it zeroes all four sides of that panel's
 * margin. The walk runs only inside the change callback, so the element must already be in the
 * visual tree at that moment for an ancestor to be found.
 */
using System.Windows;
using System.Windows.Media;
using DevExpress.Xpf.Docking.VisualElements;

namespace caltaVan.Behaviors
{
    /// <summary>
    /// You can either wait until DXF 23.2
    /// https://supportcenter.devexpress.com/ticket/details/t1276949
    /// or you can add  this behavior to remove its issues. Once adding this behavior to 23.1
    /// everything works great.
    /// </summary>
    static public class DockingSplitLayoutPanelMarginFixBehavior
    {
        /// <summary>
        /// The new value is never read, so changing the property from true back to false runs the
        /// same walk.
        /// </summary>
        private static void FixMarginPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var value = d as TabbedPaneItem;
            var parent = VisualTreeHelper.GetParent(d);

            // The search checks ancestors from the grandparent upward. It stops at the first
            // DockingSplitLayoutPanel it reaches, whether or not that panel needed a change, or at
            // the root when there is none.
            while (parent is not null && parent is not DockingSplitLayoutPanel)
            {
                parent = VisualTreeHelper.GetParent(parent);

                if (parent is null)
                    break;

                if (parent is DockingSplitLayoutPanel split)
                {
                    if (split.Margin.Bottom > 0)
                    {
                        split.Margin = new Thickness(0, 0, 0, 0);
                        break;
                    }
                }
            }
        }


        public static readonly DependencyProperty FixMarginProperty =
          DependencyProperty.RegisterAttached("FixMargin",
              typeof(bool), typeof(DockingSplitLayoutPanelMarginFixBehavior), new PropertyMetadata(false, FixMarginPropertyChangedCallback));

        public static void SetFixMargin(DependencyObject element, bool value)
        {
            element.SetValue(FixMarginProperty, value);
        }

        public static bool GetFixMargin(DependencyObject element)
        {
            return (bool)element.GetValue(FixMarginProperty);
        }
    }
}
