namespace BaseUtils.Interfaces
{
    /// <summary>
    /// The horizontal scroll bar of a chart, in bars: Value is the first visible bar, LargeChange
    /// the number of visible bars.
    /// </summary>
    public interface IChartScrollBar
    {
using System;
    /// The horizontal scroll bar of a chart, over bar indices: Value is the first visible bar and
    /// LargeChange the number of visible bars.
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
