/*
 * Exposes an IPNSController host through the same interface. Each enquiry, recovery,
 * device-readiness and connection-status call goes straight to the host given to the constructor,
 * and results come back unchanged. The constructor's cast throws InvalidCastException for a host
 * of any other type, while a null host fails only on the first call.
 */
using lib.info;
using lib.remote;
using lib.service;
using lib.util;
using lib.data;


namespace lib.proxy
{
	/// <summary>
	/// This class is the service bridge (executed on the server)
	/// </summary>
	public class PNSControllerBridgeImpl : obmeno.hkex.pns.IPNSController, lib.service.IService
	{
		private obmeno.hkex.pns.IPNSController host;
		public PNSControllerBridgeImpl(object a_host) { host = (obmeno.hkex.pns.IPNSController)a_host; }
		private void debugOut(object a_msg, params object[] a_param) { Library.debugOut(this, a_msg, a_param); }
		public void connectServerService() { }
		/// <summary>
		/// Returns whatever DataSet the host produces, null included, without copying it.
		/// </summary>
		public virtual System.Data.DataSet enquiryOrderAndTrade(obmeno.hkex.pns.PNSOrderEnquiryInfo a_info) { return host.enquiryOrderAndTrade(a_info); }
		public virtual obmeno.order.DSOrders enqireyORSOrder(string a_order_id) { return host.enqireyORSOrder(a_order_id); }
		public virtual void performORSOrderRecovery(string a_order_id) { host.performORSOrderRecovery(a_order_id); }
		/// <summary>
		/// a_device and a_ready reach the host unchecked.
		/// </summary>
		public virtual void setDeviceReady(string a_device, bool a_ready) { host.setDeviceReady(a_device, a_ready); }
		public virtual void receiveConnectionStatus(obmeno.hkex.pns.PNSConnectionStatus a_status) { host.receiveConnectionStatus(a_status); }
	}
}
