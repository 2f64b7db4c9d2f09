/*
 * Scrolls a ScrollViewer that hosts navigator field items one item at a time, driven by the
 * prev/next RepeatButtons and by the mouse wheel. Each step is the measured size of the first
 * field item and is clamped to the scrollable range. The axis comes from the bound
 * NavigatorViewModel's IsVertical flag, which is followed through DataContextChanged and
 * PropertyChanged. After a scroll, resize, button swap or orientation change, the behavior
 * recomputes whether each direction can still move and sets the buttons' IsEnabled to match.
 * _hookedPrev and _hookedNext track which buttons carry a Click handler, so a replaced button
 * loses its handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using caltaVan.UI.PortfolioWatch.ViewModels;

namespace caltaVan.UI.PortfolioWatch.Behaviors
{
    /// <summary>
    /// Step scrolling for the navigator carousel. Clicking [<]/[>] scrolls one item; the
    /// mouse wheel also steps (the ScrollViewer's built-in wheel scroll is disabled). The
    /// arrows disable automatically -- [<] at the very start, [>] once the end is reached.
    /// </summary>
    public sealed class NavigatorFieldsCarouselScrollBehavior : caltaVan.Core.Behaviors.AbstractDisposableBehavior<ScrollViewer>
    {
        /// <summary>
        /// Assigning a button runs OnButtonChanged. While no ScrollViewer is attached, the callback
        /// does nothing and OnAttach hooks the button later.
        /// </summary>
        public static readonly DependencyProperty PrevButtonProperty =
            DependencyProperty.Register(
                nameof(PrevButton),
                typeof(RepeatButton),
                typeof(NavigatorFieldsCarouselScrollBehavior),
                new PropertyMetadata(null, OnButtonChanged));

        public static readonly DependencyProperty NextButtonProperty =
            DependencyProperty.Register(
                nameof(NextButton),
                typeof(RepeatButton),
                typeof(NavigatorFieldsCarouselScrollBehavior),
                new PropertyMetadata(null, OnButtonChanged));

        public RepeatButton PrevButton
        {
            get => (RepeatButton)GetValue(PrevButtonProperty);
            set => SetValue(PrevButtonProperty, value);
        }

        public RepeatButton NextButton
        {
            get => (RepeatButton)GetValue(NextButtonProperty);
            set => SetValue(NextButtonProperty, value);
        }

        #region AbstractBehavior<ScrollViewer> Implementation
        /// <summary>
        /// The view model is bound before UpdateButtons runs, so the first enabled state is
        /// computed on the correct axis.
        /// </summary>
        protected override void OnAttach()
        {
            AssociatedObject.PreviewMouseWheel += OnPreviewMouseWheel;
            AssociatedObject.ScrollChanged += OnScrollChanged;
            AssociatedObject.SizeChanged += OnSizeChanged;
            AssociatedObject.DataContextChanged += OnDataContextChanged;
            BindViewModel(AssociatedObject.DataContext as NavigatorViewModel);

            HookButtons();
            UpdateButtons();
        }

        /// <summary>
        /// View model and button subscriptions are released first. The null check covers disposal
        /// when no ScrollViewer is attached.
        /// </summary>
        protected override void OnDispose()
        {
            UnbindViewModel();
            UnhookButtons();
            if (AssociatedObject != null)
            {
                AssociatedObject.PreviewMouseWheel -= OnPreviewMouseWheel;
                AssociatedObject.ScrollChanged -= OnScrollChanged;
                AssociatedObject.SizeChanged -= OnSizeChanged;
                AssociatedObject.DataContextChanged -= OnDataContextChanged;
            }

            base.OnDispose();
        }
        #endregion AbstractBehavior<ScrollViewer> Implementation

        private static void OnButtonChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Skipped when the behavior is disposed or not attached, because OnAttach performs the
            // same hook and update once a ScrollViewer exists.
            if (d is NavigatorFieldsCarouselScrollBehavior behavior && !behavior.IsDisposed && behavior.AssociatedObject != null)
            {
                behavior.HookButtons();
                behavior.UpdateButtons();
            }
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            BindViewModel(e.NewValue as NavigatorViewModel);
        }

        /// <summary>
        /// The previous subscription is always dropped first, so a DataContext switch never leaves
        /// a handler on the old view model. A context that is not a NavigatorViewModel leaves
        /// _viewModel null, and the layout is then treated as horizontal.
        /// </summary>
        private void BindViewModel(NavigatorViewModel viewModel)
        {
            UnbindViewModel();
            if (viewModel == null)
                return;

            _viewModel = viewModel;
            viewModel.PropertyChanged += OnViewModelPropertyChanged;
        }

        private void UnbindViewModel()
        {
            if (_viewModel == null)
                return;
            _viewModel.PropertyChanged -= OnViewModelPropertyChanged;
            _viewModel = null;
        }

        private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A null PropertyName means all properties changed, so it is handled like an
            // orientation change. Both offsets are reset because the old offset belongs to the
            // previous axis.
            if (e.PropertyName is nameof(NavigatorViewModel.IsVertical) or null)
            {
                AssociatedObject.ScrollToHorizontalOffset(0);
                AssociatedObject.ScrollToVerticalOffset(0);
                UpdateButtons();
            }
        }
        /// <summary>
        /// Comparing the tracked button with the current property value means repeated calls never
        /// add the same handler twice. The old button is unhooked before the new one is stored.
        /// </summary>
        private void HookButtons()
        {
            if (!ReferenceEquals(_hookedPrev, PrevButton))
            {
                if (_hookedPrev != null)
                    _hookedPrev.Click -= OnScrollPrev;
                _hookedPrev = PrevButton;
                if (_hookedPrev != null)
                    _hookedPrev.Click += OnScrollPrev;
            }

            if (!ReferenceEquals(_hookedNext, NextButton))
            {
                if (_hookedNext != null)
                    _hookedNext.Click -= OnScrollNext;
                _hookedNext = NextButton;
                if (_hookedNext != null)
                    _hookedNext.Click += OnScrollNext;
            }
        }

        private void UnhookButtons()
        {
            if (_hookedPrev != null)
            {
                _hookedPrev.Click -= OnScrollPrev;
                _hookedPrev = null;
            }
            if (_hookedNext != null)
            {
                _hookedNext.Click -= OnScrollNext;
                _hookedNext = null;
            }
        }

        private void OnScrollPrev(object sender, RoutedEventArgs e)
        {
            ScrollBy(-GetStep());
        }

        private void OnScrollNext(object sender, RoutedEventArgs e)
        {
            ScrollBy(GetStep());
        }

        private void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // A positive Delta steps back one item, and zero or a negative Delta steps forward.
            // Marking the event handled keeps the ScrollViewer from also scrolling by its own
            // wheel amount.
            var direction = e.Delta > 0 ? -1 : 1;
            ScrollBy(direction * GetStep());
            e.Handled = true;
        }

        private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            UpdateButtons();
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// False when no NavigatorViewModel is bound, which selects the horizontal axis.
        /// </summary>
        private bool IsVerticalLayout => _viewModel?.IsVertical == true;

        /// <summary>
        /// Scrolls along the active axis. The navigator is vertical when
        /// the <see cref="NavigatorViewModel.IsVertical"/> flag is set (left/right navigator
        /// area) and horizontal otherwise.
        /// </summary>
        private void ScrollBy(double delta)
        {
            // The offset is clamped to [0, extent - viewport]. For example, with extent 500,
            // viewport 300, offset 150 and a step of +96, the result is 246, clamped to 200.
            // Math.Max with 0 covers content smaller than the viewport.
            if (IsVerticalLayout)
            {
                var maxV = Math.Max(0, AssociatedObject.ExtentHeight - AssociatedObject.ViewportHeight);
                AssociatedObject.ScrollToVerticalOffset(Math.Clamp(AssociatedObject.VerticalOffset + delta, 0, maxV));
            }
            else
            {
                var maxH = Math.Max(0, AssociatedObject.ExtentWidth - AssociatedObject.ViewportWidth);
                AssociatedObject.ScrollToHorizontalOffset(Math.Clamp(AssociatedObject.HorizontalOffset + delta, 0, maxH));
            }
        }

        private double GetStep()
        {
            // The step is the first field item's rendered size along the active axis. When no item
            // exists or it is not measured yet (size 1 or less), the 96-unit fallback is used.
            var first = FindFirstFieldItem(AssociatedObject);
            if (first == null)
                return FallbackStep;

            double size = IsVerticalLayout ? first.ActualHeight : first.ActualWidth;
            return size > 1 ? size : FallbackStep;
        }

        private void UpdateButtons()
        {
            // Both states are computed from current offsets, so this can run after any scroll,
            // resize or axis change without extra state.
            var canScrollPrev = CanScrollPrev();
            var canScrollNext = CanScrollNext();

            if (PrevButton != null)
                PrevButton.IsEnabled = canScrollPrev;
            if (NextButton != null)
                NextButton.IsEnabled = canScrollNext;
        }

        private bool CanScrollPrev()
        {
            // Epsilon of half a unit absorbs fractional offsets, so an offset of 0.3 still counts
            // as the start.
            return IsVerticalLayout
                ? AssociatedObject.VerticalOffset > Epsilon
                : AssociatedObject.HorizontalOffset > Epsilon;
        }

        private bool CanScrollNext()
        {
            // Next stays enabled while the viewport's far edge is more than Epsilon short of the
            // extent. For example, offset 200, viewport 300 and extent 500 give 500 < 499.5, which
            // is false, so the button is disabled.
            return IsVerticalLayout
                ? AssociatedObject.VerticalOffset + AssociatedObject.ViewportHeight
                    < AssociatedObject.ExtentHeight - Epsilon
                : AssociatedObject.HorizontalOffset + AssociatedObject.ViewportWidth
                    < AssociatedObject.ExtentWidth - Epsilon;
        }

        /// <summary>
        /// Finds the first ContentPresenter rendering a bound field item -- its layout
        /// dimension is the scroll step. In the vertical layout the size that matters is
        /// the item height.
        /// </summary>
        private static FrameworkElement FindFirstFieldItem(DependencyObject root)
        {
            // A depth-first search in child order, so the match is the earliest presenter whose
            // DataContext is a field view model. Returns null when no such item has been realized
            // yet.
            if (root is ContentPresenter presenter && presenter.DataContext is NavigatorFieldViewModelBase)
                return presenter;

            var count = VisualTreeHelper.GetChildrenCount(root);
            for (var i = 0; i < count; i++)
            {
                var found = FindFirstFieldItem(VisualTreeHelper.GetChild(root, i));
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Step used when no measurable field item exists.
        /// </summary>
        private const double FallbackStep = 96;
        /// <summary>
        /// Tolerance in device-independent units for the start and end comparisons.
        /// </summary>
        private const double Epsilon = 0.5;
        private RepeatButton _hookedPrev;
        private RepeatButton _hookedNext;
        private NavigatorViewModel _viewModel;
    }
}
