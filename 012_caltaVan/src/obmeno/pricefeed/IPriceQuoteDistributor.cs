/*
 * Declares distributing quote data as an object or as a product's byte range.
 */
namespace obmeno.pricefeed {
	public interface IPriceQuoteDistributor {
		void distributePriceQuoteData(PriceQuoteData a_data);
		void distributePriceQuoteData(string a_product_id, byte[] a_data, int a_index, int a_count);
	}
}
