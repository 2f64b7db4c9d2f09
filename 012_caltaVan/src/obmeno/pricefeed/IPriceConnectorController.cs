/*
 * Declares starting, stopping and querying price connectors by id, toggling their sending, and
 * reloading price groups.
 */
namespace obmeno.pricefeed {
	public interface IPriceConnectorController {
		void startConnector(string a_connector_id);
		void stopConnector(string a_connector_id);

		void setConnectorSendingEnabled(string a_connector_id, bool a_enabled);

		void reloadConnectorPriceGroup();

		string findConnectorStatus(string a_connector_id);
	}
}
