// Stands in for the Infragistics library: Infragistics.UltraChart (chart data appearances).
namespace Infragistics.UltraChart.Resources
{
    /// <summary>A part of a chart that knows the chart it belongs to.</summary>
    public interface IChartComponent { }
}

namespace Infragistics.UltraChart.Data.Series
{
    /// <summary>How a series takes its values from the chart's data; kept with the chart part it belongs to.</summary>
    public abstract class SeriesDataAppearance
    {
        protected SeriesDataAppearance(Infragistics.UltraChart.Resources.IChartComponent chartComponent)
        {
            ChartComponent = chartComponent;
        }

        public Infragistics.UltraChart.Resources.IChartComponent ChartComponent { get; set; }
    }
}

namespace Infragistics.UltraChart.Resources.Appearance
{
    /// <summary>How a chart part is filled.</summary>
    public class PaintElement { }

    /// <summary>A gradient laid over a chart part.</summary>
    public class GradientEffect { }
}
