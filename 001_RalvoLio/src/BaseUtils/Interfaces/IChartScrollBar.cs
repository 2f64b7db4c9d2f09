namespace BaseUtils.Interfaces
{
    /// <summary>
    /// The horizontal scroll bar of a chart, in bars: Value is the first visible bar, LargeChange
    /// the number of visible bars.
    /// </summary>
    public interface IChartScrollBar
    {
        int Minimum { get; set; }
        int Maximum { get; set; }
        int Value { get; set; }
        int SmallChange { get; set; }
        int LargeChange { get; set; }
    }
}
