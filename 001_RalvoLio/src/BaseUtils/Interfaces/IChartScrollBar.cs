using System;

namespace BaseUtils.Interfaces
{
    /// <summary>
    /// The horizontal scroll bar of a chart, over bar indices: Value is the first visible bar and
    /// LargeChange the number of visible bars.
    /// </summary>
    public interface IChartScrollBar
    {
        bool Visible { get; set; }
        int Minimum { get; set; }
        int Maximum { get; set; }
        int Value { get; set; }
        int SmallChange { get; set; }
        int LargeChange { get; set; }

        void SetOnValueChanged(EventHandler handler);
        void Invalidate();
    }
}
