namespace CybeVio.Interfaces
{
    /// <summary>
    /// What an indicator is computed for: the securities of the chart and their bar values.
    /// </summary>
    public interface IStrategy
    {
        int SecurityCount { get; }

        IInternalChartValues GetSourceValues(int securityIndex, IndicatorSourceType sourceType);

        /// <summary>
        /// The bars of a security (their session calculator and VWAP setting); null when none.
        /// </summary>
        Data.ValuesSet GetValuesSet(int securityIndex);
    }
}
