/*
 * Forwards the notifyOrderAction and sendMarketData byte-array calls, through both their named and
 * a-prefixed entry points, to another OrderAgentProxy taken from the object repository by service
 * name.
 */
using lib.info;
using lib.service;

using lib.util;
namespace lib.proxy
{
	public class OrderAgentProxy : lib.remote.AbstractServiceImpl
	{
		private lib.proxy.OrderAgentProxy service;
		private void debugOut
		(
			object a_msg,
			params object[] a_param
		)
		{
			lib.util.Library.debugOut(this, a_msg, a_param);
		}

		public override void setSecureServiceImpl(string a_service_name)
		{
			// Must run before any forwarding method: until then service is null, and a repository
			// object of another type makes this cast throw.
			service = (lib.proxy.OrderAgentProxy)lib.service.ObjectRepository.getServerSecureService(a_service_name);
		}

		public virtual void ad2bd710081def6771678d2039ea45c29_2(byte[] a_data, out byte[] a_return_data)
		{
			service.ad2bd710081def6771678d2039ea45c29_2(a_data, out a_return_data);
		}
		public virtual void notifyOrderAction_2(byte[] a_data, out byte[] a_return_data)
		{
			service.notifyOrderAction_2(a_data, out a_return_data);
		}
		public virtual void a751a7996a65414a39bc24303e06ceebb_0(byte[] a_data, out byte[] a_return_data)
		{
			service.a751a7996a65414a39bc24303e06ceebb_0(a_data, out a_return_data);
		}
		public virtual void sendMarketData_0(byte[] a_data, out byte[] a_return_data)
		{
			service.sendMarketData_0(a_data, out a_return_data);
		}
	}
}
