namespace obmeno.hkex.pns
{
    /// <summary>The exchange gateway controller: order and trade enquiries, recovery and device states.</summary>
    public interface IPNSController
    {
        System.Data.DataSet enquiryOrderAndTrade(obmeno.hkex.pns.PNSOrderEnquiryInfo a_info);

        obmeno.order.DSOrders enqireyORSOrder(string a_order_id);

        void performORSOrderRecovery(string a_order_id);

        void setDeviceReady(string a_device, bool a_ready);

        void receiveConnectionStatus(obmeno.hkex.pns.PNSConnectionStatus a_status);
    }
}

namespace obmeno.hkex.pns
{
    /// <summary>A gateway connection; the connector is driven by the controller, not called.</summary>
    public interface IPNSConnector
    {
    }
}
