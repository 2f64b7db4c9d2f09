/*
 * Server-side relay for OCG controller calls carried as byte arrays. setSecureServiceImpl fetches
 * an object of this same type from ObjectRepository by name and stores it in service. After that,
 * each public method passes its input array and out slot to the same-named method on it without
 * touching the bytes. Methods pair up by numeric suffix, one readable name and one hashed-looking
 * name. OCGControllerProxyImpl, shown below, serializes a call's arguments and picks one member of
 * the pair, and the suffix equals the number of arguments it packs after the session.
 */
using lib.util;
using lib.service;
using lib.remote;
using lib.info;
using obmeno.order;

namespace lib.proxy
{
	/// <summary>
	/// Summary description for OCGControllerProxy.
	/// </summary>
	public class OCGControllerProxy : AbstractServiceImpl
	{
		/// <summary>
		/// Null until setSecureServiceImpl runs; a forwarding call made before that throws
		/// NullReferenceException.
		/// </summary>
		private OCGControllerProxy service;

		private void debugOut(object a_msg, params object [] a_param)
		{
			lib.util.Library.debugOut(this, a_msg, a_param);
		}

		public override void setSecureServiceImpl(string a_service_name)
		{
			// Throws InvalidCastException if the named service is not an OCGControllerProxy; a
			// null result is stored without error.
			service =(OCGControllerProxy)ObjectRepository.getServerSecureService(a_service_name);
		}

		/// <summary>
		/// Example of the suffix rule: startOCG packs the OCG id and startup option after the
		/// session, which gives _2.
		/// </summary>
		public virtual void a437eb906e8a045814e58583374c6ecb1_2(byte[] a_data, out byte[] a_return_data)
		{
			service.a437eb906e8a045814e58583374c6ecb1_2(a_data, out a_return_data);
		}

		public virtual void startOCG_2(byte[] a_data, out byte[] a_return_data)
		{
			service.startOCG_2(a_data, out a_return_data);
		}

		public virtual void a9d07665456dce4931a647e499585037c_1(byte[] a_data, out byte[] a_return_data)
		{
			service.a9d07665456dce4931a647e499585037c_1(a_data, out a_return_data);
		}

		public virtual void stopOCG_1(byte[] a_data, out byte[] a_return_data)
		{
			service.stopOCG_1(a_data, out a_return_data);
		}

		public virtual void abe12413322af8cf808e7228f8eb32e3b_1(byte[] a_data, out byte[] a_return_data)
		{
			service.abe12413322af8cf808e7228f8eb32e3b_1(a_data, out a_return_data);
		}

		public virtual void findOCGInfo_1(byte[] a_data, out byte[] a_return_data)
		{
			service.findOCGInfo_1(a_data, out a_return_data);
		}

		public virtual void a2f255b6b4842c3e76d989bcbd30f41c1_3(byte[] a_data, out byte[] a_return_data)
		{
			service.a2f255b6b4842c3e76d989bcbd30f41c1_3(a_data, out a_return_data);
		}

		public virtual void setMarketStatus_3(byte[] a_data, out byte[] a_return_data)
		{
			service.setMarketStatus_3(a_data, out a_return_data);
		}

		public virtual void aeb6abbe22e275d8b7b052cc286ea506e_6(byte[] a_data, out byte[] a_return_data)
		{
			service.aeb6abbe22e275d8b7b052cc286ea506e_6(a_data, out a_return_data);
		}

		public virtual void cancelTrade_6(byte[] a_data, out byte[] a_return_data)
		{
			service.cancelTrade_6(a_data, out a_return_data);
		}

		public virtual void ad573f661b3aaeed6e8fd349dc7341a65_11(byte[] a_data, out byte[] a_return_data)
		{
			service.ad573f661b3aaeed6e8fd349dc7341a65_11(a_data, out a_return_data);
		}

		/// <summary>
		/// The suffix 11 matches the eleven trade-capture arguments, from the report id through the
		/// sell-side BCAN, that the caller packs after the session.
		/// </summary>
		public virtual void sendTradeCapture_11(byte[] a_data, out byte[] a_return_data)
		{
			service.sendTradeCapture_11(a_data, out a_return_data);
		}

		public virtual void a32009c1456c77bd963fa4e8142b0157e_9(byte[] a_data, out byte[] a_return_data)
		{
			service.a32009c1456c77bd963fa4e8142b0157e_9(a_data, out a_return_data);
		}

		/// <summary>
		/// The suffix 9 matches the nine buy-side capture arguments packed after the session.
		/// </summary>
		public virtual void sendTradeCaptureBuyBCAN_9(byte[] a_data, out byte[] a_return_data)
		{
			service.sendTradeCaptureBuyBCAN_9(a_data, out a_return_data);
		}

		public virtual void a135381e5513e35e2a18bad8087fa4421_2(byte[] a_data, out byte[] a_return_data)
		{
			service.a135381e5513e35e2a18bad8087fa4421_2(a_data, out a_return_data);
		}

		public virtual void onBehaOfCancelSingleOrder_2(byte[] a_data, out byte[] a_return_data)
		{
			service.onBehaOfCancelSingleOrder_2(a_data, out a_return_data);
		}

		public virtual void a75475f018ade67333ba6756e23c905cc_7(byte[] a_data, out byte[] a_return_data)
		{
			service.a75475f018ade67333ba6756e23c905cc_7(a_data, out a_return_data);
		}

		public virtual void semiAutomaticTrade_7(byte[] a_data, out byte[] a_return_data)
		{
			service.semiAutomaticTrade_7(a_data, out a_return_data);
		}

		public virtual void a7fc4deb97533395673e585be8008ff09_4(byte[] a_data, out byte[] a_return_data)
		{
			service.a7fc4deb97533395673e585be8008ff09_4(a_data, out a_return_data);
		}

		public virtual void onBehalfOfMassCancel_4(byte[] a_data, out byte[] a_return_data)
		{
			service.onBehalfOfMassCancel_4(a_data, out a_return_data);
		}

		public virtual void a0eebe277553653852018c9f138d03306_1(byte[] a_data, out byte[] a_return_data)
		{
			service.a0eebe277553653852018c9f138d03306_1(a_data, out a_return_data);
		}

		public virtual void setNotificationHandlerThreadSize_1(byte[] a_data, out byte[] a_return_data)
		{
			// Exceptions from the target propagate unchanged, since no method in this class
			// catches anything.
			service.setNotificationHandlerThreadSize_1(a_data, out a_return_data);
		}
	}
}
