using System.Windows;
using DevExpress.Xpf.Charts;
using Range = DevExpress.Xpf.Charts.Range;

namespace caltaVan.UI.AppDiagnostics;

/// <summary>
/// Attached properties that pin the axis ranges of a chart.
///
/// The X range is applied only when both ends are set and the end is after the start.
/// The Y range is applied only when both bounds are set and the maximum is above the
/// minimum. The range is re-applied whenever one of the properties changes.
/// </summary>
public static class ChartAxisRange
{
    /// <summary>
    /// Defaults to DateTime's default value, which Apply treats as unset, so the X range stays
    /// automatic until a real start is bound.
    /// </summary>
    public static readonly DependencyProperty XStartProperty =
        DependencyProperty.RegisterAttached("XStart", typeof(DateTime), typeof(ChartAxisRange),
            new PropertyMetadata(default(DateTime), OnRangeChanged));

    public static readonly DependencyProperty XEndProperty =
        DependencyProperty.RegisterAttached("XEnd", typeof(DateTime), typeof(ChartAxisRange),
            new PropertyMetadata(default(DateTime), OnRangeChanged));

    /// <summary>
    /// Null means no fixed bound; the Y range is pinned only when both YMin and YMax hold values.
    /// </summary>
    public static readonly DependencyProperty YMinProperty =
        DependencyProperty.RegisterAttached("YMin", typeof(double?), typeof(ChartAxisRange),
            new PropertyMetadata(null, OnRangeChanged));

    public static readonly DependencyProperty YMaxProperty =
        DependencyProperty.RegisterAttached("YMax", typeof(double?), typeof(ChartAxisRange),
            new PropertyMetadata(null, OnRangeChanged));

    public static DateTime GetXStart(DependencyObject element) => (DateTime)element.GetValue(XStartProperty);

    public static void SetXStart(DependencyObject element, DateTime value) => element.SetValue(XStartProperty, value);

    public static DateTime GetXEnd(DependencyObject element) => (DateTime)element.GetValue(XEndProperty);

    public static void SetXEnd(DependencyObject element, DateTime value) => element.SetValue(XEndProperty, value);

    public static double? GetYMin(DependencyObject element) => (double?)element.GetValue(YMinProperty);

    public static void SetYMin(DependencyObject element, double? value) => element.SetValue(YMinProperty, value);

    public static double? GetYMax(DependencyObject element) => (double?)element.GetValue(YMaxProperty);

    public static void SetYMax(DependencyObject element, double? value) => element.SetValue(YMaxProperty, value);

    private static void OnRangeChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
    {
        // The attached property must be set on the ChartControl itself.
        if (element is not ChartControl chart)
            return;

        // The binding may update before the control has loaded.
        if (!chart.IsLoaded)
        {
            // Detaching before attaching keeps a single handler when several properties change
            // before load, so Apply runs once per load instead of once per change.
            chart.Loaded -= OnChartLoaded;
            chart.Loaded += OnChartLoaded;
            return;
        }

        Apply(chart);
    }

    private static void OnChartLoaded(object sender, RoutedEventArgs e)
    {
        var chart = (ChartControl)sender;
        // The handler removes itself, so later property changes on a loaded chart apply directly
        // rather than waiting for another Loaded event.
        chart.Loaded -= OnChartLoaded;
        Apply(chart);
    }

    private static void Apply(ChartControl chart)
    {
        // Only a 2D XY diagram has the axes this sets; any other diagram is left as it is.
        if (chart.Diagram is not XYDiagram2D diagram)
            return;

        var xStart = GetXStart(chart);
        var xEnd = GetXEnd(chart);
        // Requiring xEnd after xStart keeps an empty or reversed range off the axis; with only one
        // end bound, the axis keeps its previous range.
        if (diagram.AxisX != null && xStart != default && xEnd > xStart)
        {
            // AutoSideMargins is off so the axis does not pad the range.
            if (diagram.AxisX.WholeRange == null)
                diagram.AxisX.WholeRange = new Range { AutoSideMargins = false, SideMarginsValue = 0 };
            // An existing WholeRange is reused, so its side-margin settings are kept and only the
            // endpoints change.
            diagram.AxisX.WholeRange.SetMinMaxValues(xStart, xEnd);
        }

        if (diagram.AxisY != null)
        {
            var yMin = GetYMin(chart);
            var yMax = GetYMax(chart);
            if (yMin.HasValue && yMax.HasValue && yMax.Value > yMin.Value)
            {
                // Unlike the X axis, a new Y range keeps the library's default side margins.
                diagram.AxisY.WholeRange ??= new Range();
                diagram.AxisY.WholeRange.SetMinMaxValues(yMin.Value, yMax.Value);
            }
        }
    }
}
