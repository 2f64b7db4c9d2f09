using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace caltaVan.UI.AppDiagnostics {
	/// <summary>
	/// Interaction logic for AppDiagnosticsView.xaml
	/// </summary>
	public partial class AppDiagnosticsView : UserControl {
		// The canvas each shown chart panel draws on; the panel's changes redraw it.
		private readonly Dictionary<ChartPanelViewModel, Canvas> _chartCanvases = new();

		/// <summary>
		/// Loads the controls defined in the matching XAML.
		/// </summary>
		public AppDiagnosticsView() {
			InitializeComponent();
		}

		/// <summary>
		/// The rows picked in the counter grid are the view model's SelectedRows, which the plot
		/// commands take.
		/// </summary>
		private void OnCountersSelectionChanged(object sender, SelectionChangedEventArgs e) {
			if (DataContext is not AppDiagnosticsViewModel viewModel)
				return;

			foreach (CounterRowViewModel row in e.RemovedItems)
				viewModel.SelectedRows.Remove(row);
			foreach (CounterRowViewModel row in e.AddedItems)
				viewModel.SelectedRows.Add(row);
		}

		private void OnChartCanvasLoaded(object sender, RoutedEventArgs e) {
			var canvas = (Canvas)sender;
			if (canvas.DataContext is not ChartPanelViewModel panel)
				return;

			_chartCanvases[panel] = canvas;
			panel.PropertyChanged -= OnChartPanelPropertyChanged;
			panel.PropertyChanged += OnChartPanelPropertyChanged;
			DrawChart(canvas, panel);
		}

		private void OnChartCanvasUnloaded(object sender, RoutedEventArgs e) {
			if (((Canvas)sender).DataContext is ChartPanelViewModel panel && _chartCanvases.Remove(panel))
				panel.PropertyChanged -= OnChartPanelPropertyChanged;
		}

		private void OnChartCanvasSizeChanged(object sender, SizeChangedEventArgs e) {
			var canvas = (Canvas)sender;
			if (canvas.DataContext is ChartPanelViewModel panel)
				DrawChart(canvas, panel);
		}

		/// <summary>
		/// Each refresh sets the panel's visible range after feeding its series, and adding or
		/// removing a series notifies HasSeries, so a panel's change is when its lines are redrawn.
		/// </summary>
		private void OnChartPanelPropertyChanged(object sender, PropertyChangedEventArgs e) {
			var panel = (ChartPanelViewModel)sender;
			if (_chartCanvases.TryGetValue(panel, out var canvas))
				DrawChart(canvas, panel);
		}

		/// <summary>
		/// One line a series in its brush: time across from RangeStart to RangeEnd, value up between
		/// the panel's YMin and YMax when both are set (and YMax is above YMin), else between the
		/// lowest and highest value shown.
		/// </summary>
		private static void DrawChart(Canvas canvas, ChartPanelViewModel panel) {
			canvas.Children.Clear();
			var width = canvas.ActualWidth;
			var height = canvas.ActualHeight;
			var span = (panel.RangeEnd - panel.RangeStart).TotalSeconds;
			// Before layout, or before the panel has a range, there is nothing to scale to.
			if (width <= 0 || height <= 0 || span <= 0)
				return;

			var shown = panel.Series.ToDictionary(series => series,
				series => series.Points.Where(point => point.Time >= panel.RangeStart && point.Time <= panel.RangeEnd).ToList());
			var values = shown.Values.SelectMany(points => points).Select(point => point.Value).ToList();
			if (values.Count == 0)
				return;

			double low = values.Min(), high = values.Max();
			if (panel.YMin is double yMin && panel.YMax is double yMax && yMax > yMin) {
				low = yMin;
				high = yMax;
			}
			else if (high <= low) {
				// A flat line sits in the middle.
				low -= 1;
				high += 1;
			}

			foreach (var (series, points) in shown) {
				var line = new Polyline { Stroke = series.Brush, StrokeThickness = 1.5, IsHitTestVisible = false };
				foreach (var point in points)
					line.Points.Add(new Point((point.Time - panel.RangeStart).TotalSeconds / span * width,
						(1.0 - (point.Value - low) / (high - low)) * height));
				canvas.Children.Add(line);
			}
		}
	}
}
