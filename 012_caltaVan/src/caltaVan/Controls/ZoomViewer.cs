using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using CommunityToolkit.Mvvm.Input;
using caltaVan.ViewModels;
using caltaVan.Views;

namespace caltaVan.Controls
{
    /// <summary>
    /// Hosts a view scaled by a zoom factor, kept in step with a <see cref="ZoomViewerViewModel"/>:
    /// Ctrl+wheel and Ctrl+plus/minus/0 step the zoom, and the view model's zoom commands do the
    /// same.
    /// </summary>
    public class ZoomViewer : ContentControl
    {
        public const double MinScale = 0.5;

        public const double MaxScale = 3.0;

        public const double ZoomStep = 0.1;

        private const double Tolerance = 0.00001;

        public static readonly DependencyProperty ZoomProperty = DependencyProperty.Register(
            nameof(Zoom),
            typeof(double),
            typeof(ZoomViewer),
            new FrameworkPropertyMetadata(1.0, OnZoomChanged, (_, value) => ClampZoom((double)value)));

        public static readonly DependencyProperty UseFixedSizeForContainerProperty = DependencyProperty.Register(
            nameof(UseFixedSizeForContainer),
            typeof(bool),
            typeof(ZoomViewer),
            new FrameworkPropertyMetadata(false, (d, _) => ((ZoomViewer)d).ApplyScale()));

        private ZoomViewerViewModel _viewModel;
        private bool _syncing;

        public ZoomViewer()
        {
            Focusable = false;
            BindViewModel(null);
        }

        public double Zoom
        {
            get => (double)GetValue(ZoomProperty);
            set => SetValue(ZoomProperty, value);
        }

        /// <summary>
        /// When true the content is scaled at render time and the viewer keeps its own size;
        /// otherwise the layout grows and shrinks with the zoom.
        /// </summary>
        public bool UseFixedSizeForContainer
        {
            get => (bool)GetValue(UseFixedSizeForContainerProperty);
            set => SetValue(UseFixedSizeForContainerProperty, value);
        }

        /// <summary>
        /// When true the viewer leaves Ctrl+wheel and Ctrl+plus/minus/0 to others (a shared zoom of
        /// the panels it is docked with).
        /// </summary>
        public bool SuppressInput { get; set; }

        /// <summary>The view model the zoom is kept in step with (an own one when none is bound).</summary>
        public ZoomViewerViewModel ViewModel => _viewModel;

        /// <summary>
        /// Keeps the zoom in step with the view model and gives it zoom-in/out commands when it has
        /// none; a null view model binds an own one.
        /// </summary>
        public void BindViewModel(ZoomViewerViewModel viewModel)
        {
            if (_viewModel != null)
                _viewModel.PropertyChanged -= OnViewModelPropertyChanged;

            _viewModel = viewModel ?? new ZoomViewerViewModel();
            _viewModel.ZoomInCommand ??= new RelayCommand(() => TryStepZoom(_viewModel, 1));
            _viewModel.ZoomOutCommand ??= new RelayCommand(() => TryStepZoom(_viewModel, -1));
            _viewModel.PropertyChanged += OnViewModelPropertyChanged;

            Sync(() => Zoom = _viewModel.Zoom);
            // The clamped value goes back, so the view model never holds a zoom the viewer refuses.
            if (Math.Abs(_viewModel.Zoom - Zoom) > Tolerance)
                _viewModel.Zoom = Zoom;
        }

        /// <summary>A zoom of zero, below zero or not a number is 1; others are kept within the limits.</summary>
        public static double ClampZoom(double zoom)
        {
            if (double.IsNaN(zoom) || double.IsInfinity(zoom) || zoom <= 0)
                return 1.0;

            return Math.Clamp(Math.Round(zoom, 2), MinScale, MaxScale);
        }

        /// <summary>
        /// Steps the zoom one notch in (1) or out (-1), or back to 100% (0); false when nothing
        /// changed (no view model, already at the limit or at 100%).
        /// </summary>
        public static bool TryStepZoom(ZoomViewerViewModel viewModel, int direction)
        {
            if (viewModel == null)
                return false;

            var current = ClampZoom(viewModel.Zoom);
            var next = direction == 0
                ? 1.0
                : ClampZoom(current + Math.Sign(direction) * ZoomStep);

            if (Math.Abs(next - viewModel.Zoom) < Tolerance)
                return false;

            viewModel.Zoom = next;
            return true;
        }

        /// <summary>
        /// True for sources that use Ctrl+wheel themselves: text editors, sliders, scroll bars and
        /// the zoom controls' own editor.
        /// </summary>
        public static bool ShouldPreventZoomFromSource(DependencyObject source)
        {
            for (var node = source; node != null; node = Parent(node))
            {
                if (node is TextBoxBase or PasswordBox or Slider or ScrollBar or ZoomViewerControlsView)
                    return true;

                if (node is ZoomViewer)
                    return false;
            }

            return false;
        }

        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            base.OnPreviewMouseWheel(e);

            if (e.Handled || SuppressInput || !Keyboard.Modifiers.HasFlag(ModifierKeys.Control) ||
                ShouldPreventZoomFromSource(e.OriginalSource as DependencyObject))
                return;

            var direction = Math.Sign(e.Delta);
            if (direction != 0 && TryStepZoom(_viewModel, direction))
                e.Handled = true;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            if (e.Handled || SuppressInput || !Keyboard.Modifiers.HasFlag(ModifierKeys.Control) ||
                ShouldPreventZoomFromSource(e.OriginalSource as DependencyObject))
                return;

            int? direction = e.Key switch
            {
                Key.Add or Key.OemPlus => 1,
                Key.Subtract or Key.OemMinus => -1,
                Key.D0 or Key.NumPad0 => 0,
                _ => null,
            };

            if (direction is { } d && TryStepZoom(_viewModel, d))
                e.Handled = true;
        }

        private static void OnZoomChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var viewer = (ZoomViewer)d;
            viewer.ApplyScale();
            viewer.Sync(() =>
            {
                if (viewer._viewModel != null)
                    viewer._viewModel.Zoom = (double)e.NewValue;
            });
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName is null or nameof(ZoomViewerViewModel.Zoom))
                Sync(() => Zoom = _viewModel.Zoom);
        }

        private void Sync(Action action)
        {
            if (_syncing)
                return;

            try
            {
                _syncing = true;
                action();
            }
            finally
            {
                _syncing = false;
            }
        }

        private void ApplyScale()
        {
            var zoom = Zoom;
            Transform scale = Math.Abs(zoom - 1.0) < Tolerance ? Transform.Identity : new ScaleTransform(zoom, zoom);

            if (UseFixedSizeForContainer)
            {
                LayoutTransform = Transform.Identity;
                RenderTransform = scale;
            }
            else
            {
                RenderTransform = Transform.Identity;
                LayoutTransform = scale;
            }
        }

        private static DependencyObject Parent(DependencyObject node) =>
            (node is Visual or System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(node) : null)
            ?? LogicalTreeHelper.GetParent(node);
    }
}
