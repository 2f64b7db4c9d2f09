namespace BaseUtils.Markets
{
    /// <summary>
    /// Level 1 data of one symbol: its prices plus the country and currency it trades in.
    /// </summary>
    public interface ILevel1Data : IPriceData
    {
        string Country { get; }
        string Currency { get; }

        /// <summary>
        /// Reads the option quote values without marking the data as accessed.
        /// </summary>
        void GetOptionsValuesWithoutSettingAccessed(out double bid, out double ask, out double last, out long volume, out double change, out double percentChange);
    }
}
