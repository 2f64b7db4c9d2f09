namespace MktDataProtocol
{
    /// <summary>
    /// Which parameter of the client's subscription an UpdateClientSubscriptionParam changes.
    /// </summary>
    public enum ClientSubscriptionParamType : uint
    {
        None = 0,
        /// <summary>
        /// Bit flags of what the server sends; bit 1 asks for the halts of every symbol the user
        /// may subscribe to.
        /// </summary>
        OperationFlags = 1,
        /// <summary>
        /// 1 sends every trade of the symbol unthrottled, 0 goes back to throttling.
        /// </summary>
        DoNotThrottleTrades = 2
    }
}
