using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace caltaVan.UI
{
    /// <summary>Moves keyboard focus without fighting a mouse click still in progress.</summary>
    public static class WpfFocus
    {
        /// <summary>
        /// Focuses the element once no mouse button is held: at once when the mouse is idle,
        /// otherwise after the button that is down is released.
        /// </summary>
        public static void FocusWhenMouseIdle(UIElement element)
        {
            if (element == null)
                return;

            if (IsMouseIdle())
            {
                FocusLater(element);
                return;
            }

            void OnPostProcessInput(object sender, ProcessInputEventArgs e)
            {
                if (e.StagingItem.Input.RoutedEvent != Mouse.MouseUpEvent || !IsMouseIdle())
                    return;

                InputManager.Current.PostProcessInput -= OnPostProcessInput;
                FocusLater(element);
            }

            InputManager.Current.PostProcessInput += OnPostProcessInput;
        }

        private static bool IsMouseIdle() =>
            Mouse.LeftButton == MouseButtonState.Released &&
            Mouse.RightButton == MouseButtonState.Released &&
            Mouse.MiddleButton == MouseButtonState.Released;

        private static void FocusLater(UIElement element) =>
            element.Dispatcher.BeginInvoke(DispatcherPriority.Input, () =>
            {
                element.Focus();
                Keyboard.Focus(element);
            });
    }
}
