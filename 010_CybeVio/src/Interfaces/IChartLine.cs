using CybeVio.ChartControl.ChartRenderer;

namespace CybeVio.Interfaces
{
    /// <summary>
    /// A drawn line of a chart object whose look the properties dialog edits: shown or not, its
    /// value labelled on the axis, its name in the title, its colour and pen.
    /// </summary>
    public interface IChartLine
    {
        bool Visible { get; set; }

        bool ShowLastIndicator { get; set; }

        string DisplayName { get; set; }

        ChartColor Color { get; set; }

        PenStyle PenStyle { get; set; }

        IndicatorPenWeight PenWeight { get; set; }
    }
}
