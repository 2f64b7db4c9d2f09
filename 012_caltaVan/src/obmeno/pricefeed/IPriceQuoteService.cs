/*
 * Declares getting quote data by exchange and code, and updating it.
 */
namespace obmeno.pricefeed {
	public interface IPriceQuoteService {

		PriceQuoteData getPriceQuoteData(string a_exchange, string a_code);

		void updatePriceQuoteData(PriceQuoteData a_data);
	}
}
