/*
 * Lets a click on a panel child, such as a label, move keyboard focus to the next usable sibling
 * in the same panel. Setting the attached Enabled property to true hooks the element's left mouse
 * button down event, and setting it to false unhooks it. The handler finds the target among the
 * parent panel's children and focuses it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace caltaVan.UI.Ticket
{
    public static class FocusNextSiblingOnClick
    {
        public static readonly DependencyProperty EnabledProperty =
            DependencyProperty.RegisterAttached(
                "Enabled",
                typeof(bool),
                typeof(FocusNextSiblingOnClick),
                new PropertyMetadata(false, OnEnabledChanged));

        public static void SetEnabled(DependencyObject element, bool value)
        {
            element.SetValue(EnabledProperty, value);
        }

        public static bool GetEnabled(DependencyObject element)
        {
            return (bool)element.GetValue(EnabledProperty);
        }

        /// <summary>
        /// Property change callbacks run only when the value actually changes, so setting true
        /// twice does not attach the handler twice. Targets that are not UIElements are ignored.
        /// </summary>
        private static void OnEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not UIElement element)
                return;

            if ((bool)e.NewValue)
                element.MouseLeftButtonDown += OnMouseLeftButtonDown;
            else
                element.MouseLeftButtonDown -= OnMouseLeftButtonDown;
        }

        private static void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is not DependencyObject label)
                return;

            var focusTarget = FindNextSiblingFocusTarget(label);
            if (focusTarget == null)
                return;

            FocusElement(focusTarget);
        }

        /// <summary>
        /// Walks the parent panel's Children in order and skips everything up to and including the
        /// clicked element. It then returns the first later child that is both visible and enabled;
        /// for children [Label, collapsed TextBox, ComboBox], a click on the label yields the
        /// ComboBox. Returns null when the visual parent is not a Panel or no later child
        /// qualifies.
        /// </summary>
        private static UIElement FindNextSiblingFocusTarget(DependencyObject label)
        {
            if (VisualTreeHelper.GetParent(label) is not Panel parentPanel)
                return null;

            bool labelFound = false;

            foreach (UIElement child in parentPanel.Children)
            {
                if (!labelFound)
                {
                    if (ReferenceEquals(child, label))
                        labelFound = true;

                    continue;
                }

                if (child.IsVisible && child.IsEnabled)
                    return child;
            }

            return null;
        }

        private static void FocusElement(UIElement element)
        {
            // Moving to the first tab stop inside the target reaches a focusable descendant of a
            // container; if that move fails, the element itself is focused.
            if (element.MoveFocus(new TraversalRequest(FocusNavigationDirection.First)))
                return;

            element.Focus();
        }
    }
}
