/*
 * Holds a viewer's zoom level and control flags, with an extension that hides the default controls
 * while zoom sits at its default scale. RequestOverlay raises a static event and passes the
 * instance as both sender and argument.
 */
using System.Reactive.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using caltaVan.Core;
using System;
using System.Windows.Input;

namespace caltaVan.ViewModels
{
    public partial class ZoomViewerViewModel : ObservableObject
    {
        public static event EventHandler<ZoomViewerViewModel>? ZoomOverlayRequested;

        public void RequestOverlay() => ZoomOverlayRequested?.Invoke(this, this);

        [ObservableProperty]
        private double _zoom = 1;

        [ObservableProperty]
        private bool _hideDefaultControls;

        [ObservableProperty]
        private ICommand? _zoomInCommand;

        [ObservableProperty]
        private ICommand? _zoomOutCommand;
    }

    public static class ZoomViewerViewModelExtensions
    {
        /// <summary>
        /// A zoom of 1.0 or 0.999995 sets the flag to true, while 1.5 sets it to false. Disposing
        /// the returned handle stops the updates.
        /// </summary>
        public static IDisposable HideZoomOnDefaultScale(
            this ZoomViewerViewModel viewModel)
            => viewModel
            .Observe(x => x.Zoom, true, true)
            .Subscribe(x => viewModel.HideDefaultControls = Math.Abs(x - 1) < 0.00001);
    }
}
