/*
 * Declares price feed lookup by exchange and code, updating, saving, and per-exchange loading or
 * field-limited refresh from the database.
 */
namespace obmeno.pricefeed {
	public interface IPriceFeedService {

		PriceFeedData getPriceFeedData(string a_exchange, string a_code);

		void savePriceFeedChangedData();

		void savePriceFeedData();

		void updatePriceFeedData(PriceFeedData a_data);

		void loadPriceFeedDataFromDb(string a_exchange);

		void refreshFromDb(string a_exchange, PQField[] a_fields);
	}
}
