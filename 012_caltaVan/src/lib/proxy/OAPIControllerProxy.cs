/*
 * Server-side relay for OAPI calls whose arguments and results travel as byte arrays.
 * setSecureServiceImpl looks up an object of this same type by name in ObjectRepository and keeps
 * it in service. Every public method then passes its input array and output slot straight to the
 * method of the same name on that object, adding no processing of its own. Methods come in pairs
 * that share a numeric suffix, one with a readable name and one with a hashed-looking name, and
 * both forward in the same way. setSecureServiceImpl has to run before any forwarding call.
 */
using lib.util;
using lib.service;
using lib.remote;
using lib.info;

namespace lib.proxy
{
	/// <summary>
	/// Summary description for OAPIControllerProxy.
	/// </summary>
	public class OAPIControllerProxy : AbstractServiceImpl
	{
		/// <summary>
		/// Target of all forwarding; it stays null until setSecureServiceImpl assigns it, so a call
		/// made earlier throws NullReferenceException.
		/// </summary>
		private OAPIControllerProxy service;

		private void debugOut(object a_msg, params object [] a_param)
		{
			lib.util.Library.debugOut(this, a_msg, a_param);
		}

		/// <summary>
		/// The cast throws InvalidCastException if the repository returns an object of another
		/// type; a null result is accepted here and only fails at the first forwarding call.
		/// </summary>
		public override void setSecureServiceImpl(string a_service_name)
		{
			service =(OAPIControllerProxy)ObjectRepository.getServerSecureService(a_service_name);
		}

		/// <summary>
		/// The reply reaches the caller through the out parameter as whatever the target wrote;
		/// nothing in this class inspects or checks it.
		/// </summary>
		public virtual void aa5ab56e178de78eaeea1a4e066ccd38f_2(byte[] a_data, out byte[] a_return_data)
		{
			service.aa5ab56e178de78eaeea1a4e066ccd38f_2(a_data, out a_return_data);
		}

		public virtual void startOAPI_2(byte[] a_data, out byte[] a_return_data)
		{
			service.startOAPI_2(a_data, out a_return_data);
		}

		public virtual void a31c5ebd32cec08d50a6d48deeedc12af_0(byte[] a_data, out byte[] a_return_data)
		{
			service.a31c5ebd32cec08d50a6d48deeedc12af_0(a_data, out a_return_data);
		}

		public virtual void initSetting_0(byte[] a_data, out byte[] a_return_data)
		{
			service.initSetting_0(a_data, out a_return_data);
		}

		public virtual void a8fc08b13a46302cba9c978ef7eea1701_1(byte[] a_data, out byte[] a_return_data)
		{
			service.a8fc08b13a46302cba9c978ef7eea1701_1(a_data, out a_return_data);
		}

		public virtual void stopOAPI_1(byte[] a_data, out byte[] a_return_data)
		{
			service.stopOAPI_1(a_data, out a_return_data);
		}

		public virtual void a876bf07c406e3f86c7a7fdd747fa2b46_1(byte[] a_data, out byte[] a_return_data)
		{
			service.a876bf07c406e3f86c7a7fdd747fa2b46_1(a_data, out a_return_data);
		}

		public virtual void findOAPIInfo_1(byte[] a_data, out byte[] a_return_data)
		{
			service.findOAPIInfo_1(a_data, out a_return_data);
		}

		public virtual void a459469a9cab15656d7f65e308cc869e1_1(byte[] a_data, out byte[] a_return_data)
		{
			service.a459469a9cab15656d7f65e308cc869e1_1(a_data, out a_return_data);
		}

		public virtual void sendQuoteRequest_1(byte[] a_data, out byte[] a_return_data)
		{
			service.sendQuoteRequest_1(a_data, out a_return_data);
		}

		public virtual void a459469a9cab15656d7f65e308cc869e1_3(byte[] a_data, out byte[] a_return_data)
		{
			service.a459469a9cab15656d7f65e308cc869e1_3(a_data, out a_return_data);
		}

		public virtual void sendQuoteRequest_3(byte[] a_data, out byte[] a_return_data)
		{
			service.sendQuoteRequest_3(a_data, out a_return_data);
		}

		public virtual void a8e48b565020e15ddcb5655f04408cb5d_2(byte[] a_data, out byte[] a_return_data)
		{
			service.a8e48b565020e15ddcb5655f04408cb5d_2(a_data, out a_return_data);
		}

		public virtual void sendPriceQuotation_2(byte[] a_data, out byte[] a_return_data)
		{
			service.sendPriceQuotation_2(a_data, out a_return_data);
		}

		public virtual void a07aa183a147b8c8b0ea1e7df8589579c_4(byte[] a_data, out byte[] a_return_data)
		{
			service.a07aa183a147b8c8b0ea1e7df8589579c_4(a_data, out a_return_data);
		}

		/// <summary>
		/// Forwarded like every other pair: this class reads neither the request nor the reply
		/// bytes, so any credentials in the payload are passed on as they are.
		/// </summary>
		public virtual void login_4(byte[] a_data, out byte[] a_return_data)
		{
			service.login_4(a_data, out a_return_data);
		}

		public virtual void a58bac0aa34e7ff5106e85fd5452adf5c_1(byte[] a_data, out byte[] a_return_data)
		{
			service.a58bac0aa34e7ff5106e85fd5452adf5c_1(a_data, out a_return_data);
		}

		public virtual void logout_1(byte[] a_data, out byte[] a_return_data)
		{
			service.logout_1(a_data, out a_return_data);
		}

		public virtual void a47720c4451c6490cd19b11345159a1f4_3(byte[] a_data, out byte[] a_return_data)
		{
			service.a47720c4451c6490cd19b11345159a1f4_3(a_data, out a_return_data);
		}

		public virtual void changePwd_3(byte[] a_data, out byte[] a_return_data)
		{
			service.changePwd_3(a_data, out a_return_data);
		}

		public virtual void a01b2c354f217bb8258d87b16494835d2_1(byte[] a_data, out byte[] a_return_data)
		{
			service.a01b2c354f217bb8258d87b16494835d2_1(a_data, out a_return_data);
		}

		public virtual void loadPriceQuoteDataFromDb_1(byte[] a_data, out byte[] a_return_data)
		{
			service.loadPriceQuoteDataFromDb_1(a_data, out a_return_data);
		}

		public virtual void ad97a3ec2c6f841a6e4677d5ac176b658_2(byte[] a_data, out byte[] a_return_data)
		{
			service.ad97a3ec2c6f841a6e4677d5ac176b658_2(a_data, out a_return_data);
		}

		/// <summary>
		/// Like the rest, any exception thrown by the target reaches the caller directly, since no
		/// method here has a try block.
		/// </summary>
		public virtual void refreshPriceQuoteFromDb_2(byte[] a_data, out byte[] a_return_data)
		{
			service.refreshPriceQuoteFromDb_2(a_data, out a_return_data);
		}
	}
}
