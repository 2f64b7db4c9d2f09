/*
 * Works out the price, stop price and quantity an order leg sends for its order type, filling
 * prices in from market data for market-like and range orders.
 */
using RalvoLio.FixAPI.Enums;

namespace caltaVan.UI.ConditionalOrders.Utils
{
    /// <summary>
    /// Market-related prices for Limit / Stop fields.
    /// </summary>
    internal static class ConditionalOrderPricing
    {
        /// <summary>
        /// Applies client overrides (e.g. last price for market types) for specific order types.
        /// </summary>
        public static (decimal Price, decimal StopPrice, decimal Quantity) Prepare(
            FixOrderType orderType,
            decimal lastPrice,
            decimal? price,
            decimal? stopPrice,
            decimal? lowPrice,
            decimal? highPrice,
            decimal quantity)
        {
            decimal priceValue = price ?? 0m;
            decimal stopPriceValue = stopPrice ?? 0m;
            decimal quantityValue = quantity;

            // With a non-positive quantity or an unset type, the inputs come back unchanged except
            // that null prices become 0.
            if (quantityValue <= 0m || orderType == FixOrderType.UNSET)
            {
                return (priceValue, stopPriceValue, quantityValue);
            }

            switch (orderType)
            {
                case FixOrderType.Market:
                case FixOrderType.Stop:
                case FixOrderType.MarketOnClose:
                case FixOrderType.MarketOnOpen:
                    // Market-like types ignore any typed price and use the last price, e.g. Market
                    // with lastPrice 10.25 and price null gives (10.25, 0, quantity).
                    priceValue = lastPrice;
                    break;
                // A range maps its high to the price and its low to the stop price, e.g. low 9 and
                // high 11 give (11, 9, quantity); other types keep their typed values.
                case FixOrderType.Range:
                    priceValue = highPrice ?? 0m;
                    stopPriceValue = lowPrice ?? 0m;
                    break;
            }

            return (priceValue, stopPriceValue, quantityValue);
        }
    }
}
