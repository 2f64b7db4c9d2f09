/*
 * Scales a floating dock group's outer size with the zoom of a ZoomViewerViewModel. It keeps a
 * baseline, the group's size divided by the current zoom. The baseline is recaptured whenever the
 * float size or the tracked floating window changes outside an apply. On a zoom change it
 * multiplies the baseline by the new zoom, clamps the result and writes it to the floating window
 * and the group's FloatSize. The _applying flag stops those writes from being read back as a user
 * resize. One instance is kept per group in an attached property, and it is removed when the group
 * unloads or the preference is off.
 */
using System;
using System.ComponentModel;
using System.Windows;
using DevExpress.Xpf.Docking;
using caltaVan.Controls;
using caltaVan.Core;
using caltaVan.ViewModels;
using RalvoLio.DataClient;

namespace caltaVan.UI.MainWindow
{
    /// <summary>
    /// Keeps the size of a floating group in step with the zoom level of its zoom viewer.
    /// </summary>
    internal sealed class FloatZoomSizeSync
    {
        /// <summary>
        /// Lower bounds for the scaled target. Each upper bound is the work area, but never less
        /// than these.
        /// </summary>
        private const double MinWidth = 200;
        private const double MinHeight = 120;
        /// <summary>
        /// Tolerance in device-independent pixels. Sizes at or below it count as unknown, and
        /// targets closer than it to the current size are not applied.
        /// </summary>
        private const double SizeEpsilon = 1;
        /// <summary>
        /// A window within this many pixels of the work area in both dimensions counts as filling
        /// the screen.
        /// </summary>
        private const double WorkAreaInset = 4;

        /// <summary>
        /// Holds the instance attached to a group, so repeated Attach calls reuse it instead of
        /// adding duplicate handlers.
        /// </summary>
        private static readonly DependencyProperty SyncProperty =
            DependencyProperty.RegisterAttached("Sync", typeof(FloatZoomSizeSync), typeof(FloatZoomSizeSync));

        private readonly FloatGroup _group;
        private readonly DockLayoutManager _manager;
        private readonly Window _shell;
        private readonly IShellPreferencesProvider _preferences;
        private readonly DependencyPropertyDescriptor _floatSizeDescriptor;
        private ZoomViewerViewModel _vm;
        /// <summary>
        /// The size the group would have at zoom 1. Null means it must be recaptured before any
        /// resize.
        /// </summary>
        private Size? _baseline;
        private Window _trackedWindow;
        private bool _applying;
        private bool _detached;

        /// <summary>
        /// _shell is the window that hosts the manager. It is used to find the group's floating
        /// window and is never resized itself.
        /// </summary>
        private FloatZoomSizeSync(FloatGroup group, DockLayoutManager manager, IShellPreferencesProvider preferences)
        {
            _group = group;
            _manager = manager;
            _shell = Window.GetWindow(manager);
            _preferences = preferences;
            _floatSizeDescriptor = DependencyPropertyDescriptor.FromProperty(
                BaseLayoutItem.FloatSizeProperty, typeof(FloatGroup));
            _floatSizeDescriptor.AddValueChanged(_group, OnFloatSizeChanged);
            _group.Unloaded += OnGroupUnloaded;
        }

        /// <summary>
        /// The preference is checked first, so turning it off tears down an existing instance even
        /// when the other arguments are null. A detached instance is replaced by a fresh one rather
        /// than revived.
        /// </summary>
        public static void Attach(FloatGroup group, ZoomViewerViewModel viewModel, DockLayoutManager manager)
        {
            var preferences = RalvoLio.DataClient.ServicesProvider.Services.Service<IShellPreferencesProvider>();
            if (!preferences.ZoomResizeFloat)
            {
                Detach(group);
                return;
            }

            if (group == null || viewModel == null || manager == null)
                return;

            var sync = group.GetValue(SyncProperty) as FloatZoomSizeSync;
            if (sync == null || sync._detached)
            {
                sync = new FloatZoomSizeSync(group, manager, preferences);
                group.SetValue(SyncProperty, sync);
            }

            sync.Bind(viewModel);
            sync.EnsureWindowTracking();
            sync.EnsureBaseline();
        }

        public static void Detach(FloatGroup group)
        {
            if (group == null)
                return;
            var sync = group.GetValue(SyncProperty) as FloatZoomSizeSync;
            sync?.DetachCore();
        }

        private void Bind(ZoomViewerViewModel viewModel)
        {
            // Rebinding the same view model keeps the baseline. A different view model drops it
            // and recaptures it at the current size under the new zoom.
            if (ReferenceEquals(_vm, viewModel))
                return;
            if (_vm != null)
                _vm.PropertyChanged -= OnZoomChanged;
            _vm = viewModel;
            _vm.PropertyChanged += OnZoomChanged;
            _baseline = null;
            EnsureBaseline();
        }

        private void OnZoomChanged(object sender, PropertyChangedEventArgs e)
        {
            // A null PropertyName means all properties changed, so it also triggers a resize.
            if (e.PropertyName != null && e.PropertyName != nameof(ZoomViewerViewModel.Zoom))
                return;
            ApplyForCurrentZoom();
        }

        private void OnFloatSizeChanged(object sender, EventArgs e)
        {
            if (_applying)
                return;
            CaptureBaselineFromCurrent();
        }

        private void OnWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_applying)
                return;
            CaptureBaselineFromCurrent();
        }

        private void OnGroupUnloaded(object sender, RoutedEventArgs e)
        {
            DetachCore();
        }

        private void EnsureBaseline()
        {
            if (_baseline != null)
                return;
            CaptureBaselineFromCurrent();
        }

        /// <summary>
        /// Worked example: a 600x400 window at zoom 1.5 gives a baseline of 400x266.67. The zoom is
        /// floored at ZoomViewer.MinScale first. Capture is skipped while maximized or filling the
        /// work area, so a screen-sized window does not become the baseline.
        /// </summary>
        private void CaptureBaselineFromCurrent()
        {
            if (_vm == null || !TryGetOuterSize(out var size) || IsBlocked(size))
                return;
            var scale = Math.Max(_vm.Zoom, ZoomViewer.MinScale);
            _baseline = new Size(size.Width / scale, size.Height / scale);
        }

        private void ApplyForCurrentZoom()
        {
            if (_applying || _vm == null || !_preferences.ZoomResizeFloat)
                return;

            EnsureWindowTracking();
            EnsureBaseline();
            // A missing or degenerate baseline means there is no reference size, so nothing is
            // scaled.
            if (_baseline == null || _baseline.Value.Width <= SizeEpsilon || _baseline.Value.Height <= SizeEpsilon)
                return;

            if (!TryGetOuterSize(out var current) || IsBlocked(current))
                return;

            // Continuing the example, zoom 2 gives 800x533.33. On a 1920x1040 work area it stays
            // unclamped, while zoom 6 would clamp the width to 1920.
            var scale = Math.Max(_vm.Zoom, ZoomViewer.MinScale);
            var work = SystemParameters.WorkArea;
            var target = new Size(
                Clamp(_baseline.Value.Width * scale, MinWidth, Math.Max(MinWidth, work.Width)),
                Clamp(_baseline.Value.Height * scale, MinHeight, Math.Max(MinHeight, work.Height)));

            // Skipping near-equal targets avoids resize churn from rounding.
            if (NearlyEqual(current, target))
                return;

            // The flag is reset in finally so an exception during the resize cannot leave size
            // events ignored for good.
            _applying = true;
            try
            {
                ApplySize(target);
            }
            finally
            {
                _applying = false;
            }
        }

        private void ApplySize(Size target)
        {
            var win = _trackedWindow;
            // Only a visible floating window other than the shell is resized. A maximized one
            // aborts the whole apply, FloatSize included.
            if (win != null && !ReferenceEquals(win, _shell) && win.IsVisible)
            {
                if (win.WindowState == WindowState.Maximized)
                    return;
                win.Width = target.Width;
                win.Height = target.Height;
            }

            _group.FloatSize = target;
        }

        private void EnsureWindowTracking()
        {
            // The floating window is looked up again on every call, and the SizeChanged
            // subscription moves to whichever window is current. A null result simply clears
            // tracking.
            var win = _shell == null ? null : DockFloatNavigator.GetFloatingWindow(_group, _shell);
            if (ReferenceEquals(win, _trackedWindow))
                return;
            if (_trackedWindow != null)
                _trackedWindow.SizeChanged -= OnWindowSizeChanged;
            _trackedWindow = win;
            if (_trackedWindow != null)
                _trackedWindow.SizeChanged += OnWindowSizeChanged;
        }

        /// <summary>
        /// Size sources are tried in order: the visible tracked window's actual size, then the
        /// group's contained float bounds in the manager's parent, then the stored FloatSize. Each
        /// must exceed SizeEpsilon in both dimensions.
        /// </summary>
        private bool TryGetOuterSize(out Size size)
        {
            EnsureWindowTracking();
            var win = _trackedWindow;
            if (win != null && win.IsVisible && win.ActualWidth > SizeEpsilon && win.ActualHeight > SizeEpsilon)
            {
                size = new Size(win.ActualWidth, win.ActualHeight);
                return true;
            }

            var host = _manager.Parent as FrameworkElement;
            var bounds = DockFloatNavigator.GetContainedFloatBounds(_group, _manager, host);
            if (bounds != null && bounds.Value.Item2.Width > SizeEpsilon && bounds.Value.Item2.Height > SizeEpsilon)
            {
                size = bounds.Value.Item2;
                return true;
            }

            var stored = _group.FloatSize;
            if (stored.Width > SizeEpsilon && stored.Height > SizeEpsilon)
            {
                size = stored;
                return true;
            }

            size = new Size();
            return false;
        }

        private bool IsBlocked(Size current)
        {
            var win = _trackedWindow;
            if (win != null && win.WindowState == WindowState.Maximized)
                return true;
            var work = SystemParameters.WorkArea;
            return current.Width >= work.Width - WorkAreaInset
                && current.Height >= work.Height - WorkAreaInset;
        }

        private static bool NearlyEqual(Size a, Size b)
        {
            return Math.Abs(a.Width - b.Width) < SizeEpsilon
                && Math.Abs(a.Height - b.Height) < SizeEpsilon;
        }

        private static double Clamp(double value, double min, double max)
        {
            return Math.Min(max, Math.Max(min, value));
        }

        private void DetachCore()
        {
            // Idempotent. Clearing the attached property lets the next Attach create a new
            // instance.
            if (_detached)
                return;
            _detached = true;
            _group.Unloaded -= OnGroupUnloaded;
            _floatSizeDescriptor.RemoveValueChanged(_group, OnFloatSizeChanged);
            if (_trackedWindow != null)
            {
                _trackedWindow.SizeChanged -= OnWindowSizeChanged;
                _trackedWindow = null;
            }

            if (_vm != null)
            {
                _vm.PropertyChanged -= OnZoomChanged;
                _vm = null;
            }

            _group.ClearValue(SyncProperty);
        }
    }
}
