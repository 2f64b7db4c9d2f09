// Stands in for the DevExpress WPF library (charts: DevExpress.Xpf.Charts): the chart control, its XY diagram,
// axes and the range an axis shows. Written from the project's calls only.
using System.Windows;
using System.Windows.Controls;
using Control = System.Windows.Controls.Control;

namespace DevExpress.Xpf.Charts
{
    /// <summary>The span an axis shows, with optional margins at its ends.</summary>
    public class Range : DependencyObject
    {
        public bool AutoSideMargins { get; set; } = true;
        public double SideMarginsValue { get; set; }
        public object MinValue { get; private set; }
        public object MaxValue { get; private set; }

        public void SetMinMaxValues(object minValue, object maxValue)
        {
            MinValue = minValue;
            MaxValue = maxValue;
        }
    }

    public abstract class AxisBase : FrameworkElement
    {
        public Range WholeRange { get; set; }
    }

    public class AxisX2D : AxisBase { }

    public class AxisY2D : AxisBase { }

    public abstract class Diagram : Control { }

    public class XYDiagram2D : Diagram
    {
        public AxisX2D AxisX { get; set; } = new AxisX2D();
        public AxisY2D AxisY { get; set; } = new AxisY2D();
    }

    /// <summary>The chart control: shows its diagram.</summary>
    public class ChartControl : ContentControl
    {
        public static readonly DependencyProperty DiagramProperty = DependencyProperty.Register(
            nameof(Diagram), typeof(Diagram), typeof(ChartControl),
            new PropertyMetadata(null, (d, e) => ((ChartControl)d).Content = e.NewValue));

        public Diagram Diagram
        {
            get => (Diagram)GetValue(DiagramProperty);
            set => SetValue(DiagramProperty, value);
        }
    }
}
