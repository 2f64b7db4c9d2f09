namespace RalvoLio.DataClient.Subscriptions
{
    /// <summary>
    /// Values 0 and 1 are fixed, so they can be sent as they stand.
    /// </summary>
    public enum CallPut
    {
        /// <summary>
        /// Represents the Call option
        /// </summary>
        Call = 0,

        /// <summary>
        /// Represents the Put option
        /// </summary>
        Put = 1
    }
}
