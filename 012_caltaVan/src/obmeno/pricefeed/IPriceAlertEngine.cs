/*
 * Declares price alerts: per-account alerts added and removed by account or alert id, plus alerts
 * fed prices through setPrice and checked all together.
 */
using System.Data;
using obmeno.order;
using lib.util;
using obmeno.pricefeed;

namespace obmeno.pricefeed
{
	/// <summary>
	/// Takes an alert and a price, and returns a bool.
	/// </summary>
	public delegate bool PriceAlertHandler(PriceAlert a_alert, PriceFeedData a_price);

	public interface IPriceAlertEngine
	{
		DataTable getCaccPriceAlert(string a_cacc_id);

		string addCaccPriceAlert(string a_cacc_id, string a_exchange, string a_product_code, string a_alert_type, decimal a_price);

		void removeCaccPriceAlert(string a_alert_id);

		void setPrice(PriceFeedData a_price);

		void addPriceAlert(PriceAlert a_alert);

		void removePriceAlert(string a_id);

		void checkAllPriceAlerts();
	}
	
}
