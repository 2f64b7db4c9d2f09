namespace RalvoLio.DataClient.Subscriptions
{
    /// <summary>
    /// Maps numeric exchange IDs to display names; Update after Clear rebuilds the whole table, so
    /// call Clear only when a full reload follows.
    /// </summary>
    public interface IExchangeProvider
    {
        /// <summary>
        /// Clears all exchange mappings.
        /// </summary>
        void Clear();
        /// <summary>
        /// Adds a new exchange mapping.
        /// </summary>
        /// <param name="exchId">Exchange ID.</param>
        /// <param name="name">Exchange Name.</param>
        void Update(uint exchId, string name);
        /// <summary>
        /// Finds an exchange name given its ID.
        /// </summary>
        /// <param name="exchId">Exchange ID</param>
        /// <returns>Exchange name.</returns>
        string Find(uint exchId);
    }
}
