/*
 * Defines a chart point with init-only coordinates. The component view model keeps its base view
 * model's display in step with a metrics broker. Each broker snapshot is stored, and a
 * background-priority dispatcher call then applies the latest one with samples covering the
 * current display period. A change of DisplayPeriod re-applies the stored snapshot at once, and
 * Dispose detaches both the property handler and the broker subscription.
 */
using System;
using caltaVan.Core.Component;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using caltaVan.ViewModels;

namespace caltaVan.UI.ConnectionInfo
{
    public sealed class ConnectionInfoChartPoint
    {
        public double X { get; init; }

        public double Y { get; init; }
    }

    [ComponentDeclaration(
        "ConnectionInfo",
        typeof(ConnectionInfoView),
        FormType = FormTypeEnum.ConnectionInfo,
        TypeWindows = TypeWindows.ConnectionInfo,
        ToolbarKey = "ConnectionInfo",
        Title = "Connection Info",
        ToolbarButtons = ToolbarButtons.MinimizeMaximize,
        DisableUpdateSymbolTitle = true,
        DefaultWidth = 350,
        DefaultHeight = 400,
        RibbonGroup = WpfShellRibbonGroup.Application)]
    public sealed class ConnectionInfoComponentViewModel : ConnectionInfoViewModel, IDisposable, IZoomViewerViewModelProvider
    {
        private readonly IConnectionInfoMetricsBroker _metricsBroker;
        private readonly System.Windows.Threading.Dispatcher _dispatcher;
        /// <summary>
        /// Returned by Subscribe and disposed in Dispose to stop snapshot callbacks.
        /// </summary>
        private readonly IDisposable _subscription;
        /// <summary>
        /// Only the newest snapshot is kept, and each queued apply uses whichever one is latest
        /// when it runs, so older ones may be skipped.
        /// </summary>
        private ConnectionInfoMetricsSnapshot _lastSnapshot;

        public ZoomViewerViewModel ZoomViewerViewModel { get; } = new ZoomViewerViewModel { HideDefaultControls = true };

        public ConnectionInfoComponentViewModel(IConnectionInfoMetricsBroker metricsBroker, System.Windows.Threading.Dispatcher dispatcher)
        {
            ArgumentNullException.ThrowIfNull(metricsBroker);
            ArgumentNullException.ThrowIfNull(dispatcher);

            _metricsBroker = metricsBroker;
            _dispatcher = dispatcher;

            PropertyChanged += OnPropertyChanged;
            _subscription = _metricsBroker.Subscribe(OnSnapshot);
        }

        public void Dispose()
        {
            PropertyChanged -= OnPropertyChanged;
            _subscription.Dispose();
        }

        private void OnSnapshot(ConnectionInfoMetricsSnapshot snapshot)
        {
            _lastSnapshot = snapshot;
            _dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Background,
                ApplyLastSnapshot);
        }

        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DisplayPeriod))
            {
                ApplyLastSnapshot();
            }
        }

        private void ApplyLastSnapshot()
        {
            // There is nothing to apply until the first snapshot arrives, so an earlier
            // DisplayPeriod change is ignored.
            if (_lastSnapshot == null)
            {
                return;
            }

            // Samples are re-queried for the period, whose integer value ToTimeSpan reads as
            // minutes.
            var samples = _metricsBroker.GetSamples(DisplayPeriod.ToTimeSpan());
            ApplySnapshot(_lastSnapshot, samples);
        }
    }
}
