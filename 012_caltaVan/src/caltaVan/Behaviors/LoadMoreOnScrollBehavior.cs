/*
 * Runs a bound command whenever the attached ScrollViewer is scrolled to within Threshold of the
 * bottom of its content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace caltaVan.Behaviors
{
    public class LoadMoreOnScrollBehavior : Behavior<ScrollViewer>
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(LoadMoreOnScrollBehavior), new PropertyMetadata(null));

        /// <summary>
        /// Remaining scroll distance below the viewport at which the command fires; 200 when unset.
        /// </summary>
        public static readonly DependencyProperty ThresholdProperty =
            DependencyProperty.Register(nameof(Threshold), typeof(double), typeof(LoadMoreOnScrollBehavior), new PropertyMetadata(200.0));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public double Threshold
        {
            get => (double)GetValue(ThresholdProperty);
            set => SetValue(ThresholdProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            if (AssociatedObject != null)
            {
                AssociatedObject.ScrollChanged += AssociatedObject_ScrollChanged;
            }
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.ScrollChanged -= AssociatedObject_ScrollChanged;
            }
            base.OnDetaching();
        }

        private void AssociatedObject_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (AssociatedObject == null || Command == null) return;

            // Example: with extent 1000, viewport 300 and offset 520, 180 remains below the view,
            // which is at most 200, so this is true. Content that fits within the viewport never
            // triggers.
            bool scrolledToBottom = AssociatedObject.ExtentHeight > AssociatedObject.ViewportHeight &&
                                    AssociatedObject.ExtentHeight - AssociatedObject.VerticalOffset - AssociatedObject.ViewportHeight <= Threshold;

            // Every ScrollChanged event near the bottom repeats this test, so the command runs
            // again each time unless its CanExecute returns false.
            if (scrolledToBottom && (Command?.CanExecute(null) ?? false))
            {
                Command.Execute(null);
            }
        }
    }
}
