using RalvoLio.DataClient.Charts;

namespace RalvoLio.DataClient.Subscriptions
{
    /// <summary>
    /// Each Subscribe call returns its own ID, so the same symbol and period can be subscribed more
    /// than once and each ID must be unsubscribed separately.
    /// </summary>
    public interface IChartDataProvider
    {
		/// <summary>
		/// Subscribes to candlestick updates for a specific symbol/period.
		/// </summary>
		/// <param name="symbol">Symbol for candlestick data.</param>
		/// <param name="period">Period type.</param>
		/// <param name="interval">Period interval.</param>
		/// <param name="chartData">Chart data object.</param>
		/// <returns>Subscription ID.</returns>
		Task<Guid> Subscribe(string symbol, Sessions.Period period, int interval, IChartData chartData);

		/// <summary>
		/// Unsubscribes from the specific candlestick updates.
		/// </summary>
		/// <param name="id">Subscription ID.</param>
		void Unsubscribe(Guid id);
	}
}
