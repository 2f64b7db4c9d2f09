using System;

namespace BaseUtils.Interfaces
{
    /// <summary>
    /// One chart bar: its time, prices and volume. The prices can be changed, e.g. when the bars
    /// are adjusted for a split.
    /// </summary>
    public interface IChartBar
    {
        DateTime DateTime { get; set; }
        double Open { get; set; }
        double High { get; set; }
        double Low { get; set; }
        double Close { get; set; }
        uint Volume { get; set; }
    }
}
