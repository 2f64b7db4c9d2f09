namespace RalvoLio.DataClient.Types
{
    /// <summary>
    /// Holds only Cover, at 10, so it does not overlap the low action values.
    /// </summary>
    public enum ActionTypeEnum_Alternate
    {
        /// <summary>
        /// Represents a cover option
        /// </summary>
        Cover = 10,
    }
}
