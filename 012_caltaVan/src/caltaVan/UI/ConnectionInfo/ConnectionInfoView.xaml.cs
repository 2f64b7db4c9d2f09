/*
 * Code-behind for a control that draws two line charts, speed and receive/transmit time, from the
 * point arrays of its ConnectionInfoViewModel onto two canvases. While a view model is bound, the
 * control listens to its PropertyChanged. It drops that subscription on unload or when the
 * DataContext changes. Charts are redrawn when either point array changes, the DataContext
 * changes, the view loads or a canvas resizes. Each chart has its own ChartRenderer, which creates
 * its canvas elements once and afterwards only moves them.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;


namespace caltaVan.UI.ConnectionInfo;

public partial class ConnectionInfoView : UserControl
{
    public static readonly DependencyProperty ShowPinProperty = DependencyProperty.Register(
        nameof(ShowPin),
        typeof(bool),
        typeof(ConnectionInfoView),
        new PropertyMetadata(false));

    private readonly ChartRenderer _speedChartRenderer = new ChartRenderer();
    private readonly ChartRenderer _delayChartRenderer = new ChartRenderer();
    private ConnectionInfoViewModel? _boundViewModel;

    public ConnectionInfoView()
    {
        InitializeComponent();

        DataContextChanged += OnDataContextChanged;
        // A view loaded again (shown from a background tab, re-docked or re-hosted) binds again the
        // view model its DataContext still holds.
        Loaded += (_, _) =>
        {
            // Binds only when nothing is bound yet, so a DataContext change followed by Loaded
            // does not subscribe the handler twice.
            if (_boundViewModel is null && DataContext is ConnectionInfoViewModel viewModel) BindViewModel(viewModel);
            RefreshCharts();
        };
        Unloaded += OnUnloaded;
    }

    public bool ShowPin
    {
        get => (bool)GetValue(ShowPinProperty);
        set => SetValue(ShowPinProperty, value);
    }

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // The old view model is detached first, so its changes stop redrawing this view and it
        // keeps no handler pointing here.
        UnbindViewModel();

        if (e.NewValue is ConnectionInfoViewModel viewModel)
        {
            BindViewModel(viewModel);
        }

        RefreshCharts();
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        UnbindViewModel();
    }

    private void BindViewModel(ConnectionInfoViewModel viewModel)
    {
        _boundViewModel = viewModel;
        _boundViewModel.PropertyChanged += OnViewModelPropertyChanged;
    }

    private void UnbindViewModel()
    {
        // Both unload and DataContext changes call this, so an already unbound view simply
        // returns.
        if (_boundViewModel is null)
        {
            return;
        }

        _boundViewModel.PropertyChanged -= OnViewModelPropertyChanged;
        _boundViewModel = null;
    }

    private void OnViewModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Changes to any other property leave the charts as they are.
        if (e.PropertyName is nameof(ConnectionInfoViewModel.SpeedChartPoints) or nameof(ConnectionInfoViewModel.RxTxTimeChartPoints))
        {
            RefreshCharts();
        }
    }

    private void ChartCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        RefreshCharts();
    }

    public void RefreshCharts()
    {
        // With no view model bound, the canvases keep whatever they last showed.
        if (_boundViewModel is null)
        {
            return;
        }

        _speedChartRenderer.Render(
            SpeedChartCanvas,
            _boundViewModel.SpeedChartPoints,
            GetSpeedBrush());

        _delayChartRenderer.Render(
            DelayChartCanvas,
            _boundViewModel.RxTxTimeChartPoints,
            GetDelayBrush());
    }

    private static Brush GetSpeedBrush()
    {
        // Falls back to LimeGreen when there is no current application, or when the resource is
        // missing or is not a SolidColorBrush.
        if (Application.Current?.Resources["PositiveColor.Brush"] is SolidColorBrush brush)
        {
            return brush;
        }

        return Brushes.LimeGreen;
    }

    private static Brush GetDelayBrush()
    {
        if (Application.Current?.Resources["WarningColor.Brush"] is SolidColorBrush brush)
        {
            return brush;
        }

        return Brushes.Goldenrod;
    }

    /// <summary>
    /// Keeps references to the grid lines and polyline it added to a canvas, so each chart needs
    /// its own instance.
    /// </summary>
    private sealed class ChartRenderer
    {
        private readonly List<Line> _gridLines = [];
        private Polyline? _line;

        public void Render(Canvas canvas, ConnectionInfoChartPoint[]? points, Brush stroke)
        {
            // Three dashed lines give the top, middle and bottom guides.
            EnsureGridLines(canvas, 3);
            if (_line is null)
            {
                _line = new Polyline
                {
                    StrokeThickness = 1.5,
                    Fill = Brushes.Transparent,
                    IsHitTestVisible = false
                };
                canvas.Children.Add(_line);
            }

            // Z-index 2 keeps the data line drawn above the grid lines, which sit at 0.
            Panel.SetZIndex(_line, 2);
            _line.Stroke = stroke;

            var width = canvas.ActualWidth;
            var height = canvas.ActualHeight;
            // Before layout the canvas has no size, so the elements exist but are positioned only
            // on the later SizeChanged redraw.
            if (width <= 0 || height <= 0)
            {
                return;
            }

            UpdateGridLines(width, height);

            // Fewer than two points cannot form a line, so any previous line is cleared.
            if (points is null || points.Length < 2)
            {
                _line.Points = null;
                return;
            }

            _line.Points = BuildPoints(points, width, height);
        }

        private void EnsureGridLines(Canvas canvas, int count)
        {
            // Creates only the lines still missing, so repeated renders add nothing new.
            while (_gridLines.Count < count)
            {
                var line = new Line
                {
                    Stroke = GetGridBrush(),
                    StrokeThickness = 1.0,
                    StrokeDashArray = [2, 3],
                    IsHitTestVisible = false
                };
                Panel.SetZIndex(line, 0);
                _gridLines.Add(line);
                canvas.Children.Add(line);
            }
        }

        private void UpdateGridLines(double width, double height)
        {
            for (var i = 0; i < _gridLines.Count; i++)
            {
                // Spaces the lines evenly from top to bottom; with 3 lines and a height of 90, y
                // is 0, 45 and 90.
                var y = height * i / (_gridLines.Count - 1);
                var grid = _gridLines[i];
                grid.Visibility = Visibility.Visible;
                grid.X1 = 0;
                grid.X2 = width;
                grid.Y1 = y;
                grid.Y2 = y;
            }
        }

        private static PointCollection BuildPoints(ConnectionInfoChartPoint[] points, double width, double height)
        {
            var collection = new PointCollection(points.Length);
            foreach (var point in points)
            {
                // X and Y are taken as fractions of the canvas, with Y flipped because canvas y
                // grows downward. For example, (0.5, 0.25) on a 200×80 canvas becomes (100, 60).
                collection.Add(new Point(point.X * width, (1.0 - point.Y) * height));
            }

            return collection;
        }

        private static Brush GetGridBrush()
        {
            // The grid brush is looked up only once, when each grid line is created.
            if (Application.Current?.Resources["Brushes.BorderColor"] is Brush borderBrush)
            {
                return borderBrush;
            }

            return Brushes.DimGray;
        }
    }
}
