using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace caltaVan.Core.SymbolHoverPopup;

/// <summary>
/// Floating popup showing an intraday chart for the hovered symbol.
/// Position: 16DIP below-right of cursor, clamped to work area.
/// </summary>
public partial class SymbolHoverPopupWindow : Window
{
    // Cursor offset below-right (DIPs).
    private const double OffsetDip = 16.0;

    /// <summary>
    /// Session-marker lines added to the canvas on the last rebuild; tracked so the next rebuild
    /// removes only these and leaves the chart polyline and fill in place.
    /// </summary>
    private readonly System.Collections.Generic.List<Line> _sessionLines = new();

    public SymbolHoverPopupWindow()
    {
        InitializeComponent();
        ShowActivated = false;
        ViewModel = new SymbolHoverPopupViewModel();
        DataContext = ViewModel;
        ViewModel.PropertyChanged += OnViewModelPropertyChanged;
    }

    public SymbolHoverPopupViewModel ViewModel { get; }

    /// <summary>
    /// Positions popup below-right of cursor (clamped to monitor work area)
    /// and shows it.
    /// </summary>
    public void PositionAndShow(double screenX, double screenY)
    {
        // Show must come first: an unshown window has no presentation source and
        // ActualWidth/ActualHeight of zero, so the clamp below would use the wrong size.
        if (!IsVisible)
            Show();

        // Forces a measure so ActualWidth/ActualHeight reflect the new content before the flip and
        // clamp math.
        UpdateLayout();

        double width = ActualWidth;
        double height = ActualHeight;

        // Cursor position is in PHYSICAL pixels.
        // WPF Left/Top are DIPs — convert before use to avoid wrong-position on high-DPI.
        System.Drawing.Point pPhys = System.Windows.Forms.Cursor.Position;
        // The screenX/screenY arguments are not used; the live cursor position is read instead.
        Point cursor = DevicePixelsToDip(new Point(pPhys.X, pPhys.Y));

        double x = cursor.X + OffsetDip;
        double y = cursor.Y + OffsetDip;

        // Work area also physical — convert both corners to DIP for clamp math.
        System.Windows.Forms.Screen monitor = System.Windows.Forms.Screen.FromPoint(pPhys);
        Point workTopLeft = DevicePixelsToDip(new Point(monitor.WorkingArea.Left, monitor.WorkingArea.Top));
        Point workBottomRight = DevicePixelsToDip(new Point(monitor.WorkingArea.Right, monitor.WorkingArea.Bottom));

        // If the popup would run past the right edge, flip it to the left of the cursor. Example:
        // cursor 1900, width 240, work right 1920 gives x = 1900 - 240 - 16 = 1644.
        if (x + width > workBottomRight.X)
            x = cursor.X - width - OffsetDip;
        // Clamping to the left edge after the flip keeps a popup wider than the space on both
        // sides on screen, even if it then covers the cursor.
        if (x < workTopLeft.X)
            x = workTopLeft.X;

        if (y + height > workBottomRight.Y)
            y = cursor.Y - height - OffsetDip;
        if (y < workTopLeft.Y)
            y = workTopLeft.Y;

        Left = x;
        Top = y;

        // The popup is never activated, so keyboard focus stays with the window under the cursor.
    }

    private Point DevicePixelsToDip(Point devicePixels)
    {
        var source = PresentationSource.FromVisual(this);
        // Preferred path: the composition target's device transform reflects the monitor the
        // window is on. At 150% scaling, 1500 physical pixels become 1000 DIPs.
        if (source?.CompositionTarget != null)
            return source.CompositionTarget.TransformFromDevice.Transform(devicePixels);

        // No presentation source yet — fall back to GetDpi.
        DpiScale dpi = VisualTreeHelper.GetDpi(this);
        if (dpi.DpiScaleX > 0 && dpi.DpiScaleY > 0)
            return new Point(devicePixels.X / dpi.DpiScaleX, devicePixels.Y / dpi.DpiScaleY);

        // With no source and no usable DPI scale, pixels pass through unchanged, so positions are
        // right only at 100% scaling.
        return devicePixels;
    }

    private void OnViewModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Colour updates and geometry rebuilds are kept separate so that a direction change does
        // not rebuild the polyline.
        if (e.PropertyName is nameof(SymbolHoverPopupViewModel.ChangeDirection)
            or nameof(SymbolHoverPopupViewModel.ChartDirection))
            UpdateChangeColors();
        else if (e.PropertyName is nameof(SymbolHoverPopupViewModel.ChartNormalized)
            or nameof(SymbolHoverPopupViewModel.SessionMarkers))
            RebuildChartGeometry();
    }

    private void ChartCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        RebuildChartGeometry();
    }

    /// <summary>
    /// Build chart polyline + area geometry from VM ratios, scaled into current Canvas size.
    /// Re-runs on PropertyChanged (VM swap) and SizeChanged (initial layout + resize).
    /// </summary>
    internal void RebuildChartGeometry()
    {
        // Drop prior session-marker lines; re-add fresh below.
        foreach (Line prevLine in _sessionLines)
            ChartCanvas.Children.Remove(prevLine);
        _sessionLines.Clear();

        double[]? ratios = ViewModel.ChartNormalized;
        // A line needs at least two points; the divisor below would be zero for a single ratio.
        if (ratios == null || ratios.Length < 2)
        {
            ChartLine.Points = null;
            ChartFill.Points = null;
            return;
        }

        double w = ChartCanvas.ActualWidth;
        double h = ChartCanvas.ActualHeight;
        // Before the first layout the canvas reports a zero size. The old points were already
        // cleared above, and SizeChanged will call again once the canvas is measured.
        if (w <= 0 || h <= 0) return; // wait for next SizeChanged

        var lineCollection = new PointCollection(ratios.Length);
        for (int i = 0; i < ratios.Length; i++)
        {
            // Spreads the points evenly across the width. With 5 ratios and w = 240, x goes 0, 60,
            // 120, 180, 240.
            double x = (double)i / (ratios.Length - 1) * w;
            // Ratios are 0 at the bottom and 1 at the top, since WPF y grows downward. With ratio
            // 0.25 and h = 80, y = 60.
            double y = (1.0 - ratios[i]) * h;
            lineCollection.Add(new Point(x, y));
        }

        // Area = line + baseline closure (bottom-left → top → bottom-right → close).
        var areaCollection = new PointCollection(ratios.Length + 2);
        // The fill starts and ends on the bottom edge so the polygon closes under the line rather
        // than across it.
        areaCollection.Add(new Point(0, h));
        foreach (Point p in lineCollection)
            areaCollection.Add(p);
        areaCollection.Add(new Point(w, h));

        ChartLine.Points = lineCollection;
        ChartFill.Points = areaCollection;

        // Session boundary markers as dashed overlay Line shapes.
        double[]? markers = ViewModel.SessionMarkers;
        if (markers != null)
        {
            Brush markerBrush = GetSessionMarkerBrush();
            foreach (double frac in markers)
            {
                // Each marker is a fraction of the width. With 0.5 and w = 240, x = 120.
                double x = frac * w;
                var line = new Line
                {
                    X1 = x, Y1 = 0, X2 = x, Y2 = h,
                    Stroke = markerBrush,
                    StrokeThickness = 0.8,
                    StrokeDashArray = new DoubleCollection { 3, 3 },
                    Opacity = 0.5,
                    IsHitTestVisible = false
                };
                _sessionLines.Add(line);
                ChartCanvas.Children.Add(line);
            }
        }
    }

    private static Brush GetSessionMarkerBrush()
    {
        if (Application.Current.Resources["Brushes.PassiveLabelColor"] is SolidColorBrush labelBrush)
            return labelBrush;
        return Brushes.Gray;
    }

    /// <summary>Apply direction-tinted strokes/text after <see cref="SymbolHoverPopupViewModel.ChangeDirection"/> changes.</summary>
    internal void UpdateChangeColors()
    {
        SolidColorBrush changeBrush = GetDirectionBrush(ViewModel.ChangeDirection);
        ChangeArrowText.Foreground = changeBrush;
        ChangeValueText.Foreground = changeBrush;
        ChangePctValueText.Foreground = changeBrush;

        // A known change direction wins for the chart colour. The chart's own direction is used
        // only when the change is None.
        PriceDirection lineDir = ViewModel.ChangeDirection != PriceDirection.None
            ? ViewModel.ChangeDirection
            : ViewModel.ChartDirection;
        SolidColorBrush lineBrush = GetDirectionBrush(lineDir);
        ChartLine.Stroke = lineBrush;
        ChartFill.Fill = lineBrush;
    }

    private static SolidColorBrush GetDirectionBrush(PriceDirection direction)
    {
        string key = direction switch
        {
            PriceDirection.Positive => "Brushes.Data.Positive",
            PriceDirection.Negative => "Brushes.Data.Negative",
            _ => "Brushes.Data.Neutral"
        };

        // Theme brushes come from the application resources. The named fallbacks keep the colours
        // working when a theme does not define them.
        if (Application.Current.Resources[key] is SolidColorBrush brush)
            return brush;

        return direction switch
        {
            PriceDirection.Positive => Brushes.LimeGreen,
            PriceDirection.Negative => Brushes.OrangeRed,
            _ => Brushes.Gray
        };
    }
}
