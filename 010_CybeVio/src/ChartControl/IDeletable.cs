namespace CybeVio.ChartControl
{
    /// <summary>
    /// A chart object the user can delete from the chart.
    /// </summary>
    public interface IDeletable
    {
        void Delete();
    }
}
