namespace CybeVio.Interfaces
{
    /// <summary>
    /// One series of values over the bar indices FirstBarIndex to LastBarIndex.
    /// </summary>
    public interface IInternalChartValues
    {
        int FirstBarIndex { get; }

        int LastBarIndex { get; }

        /// <summary>
        /// Number of bars from the first bar before the values are meaningful.
        /// </summary>
        int BeginValidOffset { get; set; }

        double this[int barIndex] { get; set; }

        /// <summary>
        /// Population standard deviation of the values from fromIndex to toIndex, both included.
        /// </summary>
        double InternalRangeStdDev(int fromIndex, int toIndex);
    }
}
