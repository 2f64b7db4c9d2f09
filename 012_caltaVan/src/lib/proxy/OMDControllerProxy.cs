/*
 * Forwards each byte-array call to another OMDControllerProxy fetched from the object repository,
 * so setSecureServiceImpl must run before any call. Each operation has two entry points, a named
 * one and an a-prefixed one, and both pass the data through unchanged.
 */
using lib.info;
using lib.service;

using lib.util;
namespace lib.proxy
{
	public class OMDControllerProxy : lib.remote.AbstractServiceImpl
	{
		private lib.proxy.OMDControllerProxy service;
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
			// The cast throws if the repository returns an object of another type; until this
			// runs, service is null and every forwarding method below throws
			// NullReferenceException.
			service = (lib.proxy.OMDControllerProxy)lib.service.ObjectRepository.getServerSecureService(a_service_name);
		}

		public virtual void a11110adf2f8ae462f66472d130a49aea_0(byte[] a_data, out byte[] a_return_data)
		{
			service.a11110adf2f8ae462f66472d130a49aea_0(a_data, out a_return_data);
		}
		public virtual void getAllMarketStatus_0(byte[] a_data, out byte[] a_return_data)
		{
			service.getAllMarketStatus_0(a_data, out a_return_data);
		}
		public virtual void adeb1fff1abb63a7a4270ed42e4d97e6c_1(byte[] a_data, out byte[] a_return_data)
		{
			service.adeb1fff1abb63a7a4270ed42e4d97e6c_1(a_data, out a_return_data);
		}
		public virtual void getMarketStatus_1(byte[] a_data, out byte[] a_return_data)
		{
			service.getMarketStatus_1(a_data, out a_return_data);
		}
		public virtual void a0c19a1c8e9dc4e44521ed5c1cc19f92d_1(byte[] a_data, out byte[] a_return_data)
		{
			service.a0c19a1c8e9dc4e44521ed5c1cc19f92d_1(a_data, out a_return_data);
		}
		public virtual void sendPriceQuoteData_1(byte[] a_data, out byte[] a_return_data)
		{
			service.sendPriceQuoteData_1(a_data, out a_return_data);
		}
	}
}
