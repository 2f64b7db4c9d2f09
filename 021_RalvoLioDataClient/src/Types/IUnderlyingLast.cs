namespace RalvoLio.DataClient.Types
{
	/// <summary>
	/// Used for hit and lift orders
	/// </summary>
    public interface IUnderlyingLast
    {
        /// <summary>
        /// Last price of the underlying instrument.
        /// </summary>
        decimal UnderlyingLastPrice { get; }
    }
}
