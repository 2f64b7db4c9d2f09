/*
 * An attached Radius value clips a FrameworkElement to a rounded rectangle matching its rendered
 * size. A positive radius subscribes the element to SizeChanged and applies the clip at once.
 * Every later resize rebuilds the clip from the element's current Radius value. A zero or negative
 * radius unsubscribes and sets Clip to null.
 */
using System.Windows;
using System.Windows.Media;

namespace caltaVan.Behaviors
{
    static public class CornerRadiusClipBehavior
    {
        /// <summary>
        /// The default of 0 means an element has no clip until a positive radius is set.
        /// </summary>
        public static readonly DependencyProperty RadiusProperty =
            DependencyProperty.RegisterAttached(
                "Radius",
                typeof(double),
                typeof(CornerRadiusClipBehavior),
                new PropertyMetadata(0d, OnRadiusChanged));

        /// <summary>
        /// Sets the attached corner radius.
        /// </summary>
        /// <param name="element">Element receiving the value.</param>
        /// <param name="value">Corner radius in device-independent pixels.</param>
        public static void SetRadius(FrameworkElement element, double value)
        {
            element.SetValue(RadiusProperty, value);
        }

        public static double GetRadius(FrameworkElement element)
            => (double)element.GetValue(RadiusProperty);

        private static void OnRadiusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not FrameworkElement element)
                return;

            // Always detach first to avoid leaks if radius changes
            element.SizeChanged -= OnSizeChanged;

            // A radius of 8 subscribes and clips. A radius of 0 or -1 clears Clip, which also
            // drops a clip that other code assigned.
            if (e.NewValue is double radius && radius > 0)
            {
                element.SizeChanged += OnSizeChanged;
                ApplyClip(element, radius);
            }
            else
            {
                element.Clip = null;
            }
        }

        private static void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (sender is FrameworkElement element)
                ApplyClip(element, GetRadius(element));
        }

        private static void ApplyClip(FrameworkElement element, double radius)
        {
            // Before the first layout pass, ActualWidth and ActualHeight are 0, so no clip is set
            // yet. The SizeChanged handler applies it once a real size is known.
            if (radius <= 0 || element.ActualWidth <= 0 || element.ActualHeight <= 0)
            {
                element.Clip = null;
                return;
            }

            // An existing RectangleGeometry is updated in place. Any other kind of geometry in
            // Clip is replaced.
            if (element.Clip is not RectangleGeometry rect)
            {
                rect = new RectangleGeometry();
                element.Clip = rect;
            }

            rect.RadiusX = radius;
            rect.RadiusY = radius;
            // For example, a 200 by 100 element with radius 8 gets a clip rectangle of (0, 0, 200,
            // 100) with 8-unit rounded corners.
            rect.Rect = new Rect(0, 0, element.ActualWidth, element.ActualHeight);
        }

    }
}
