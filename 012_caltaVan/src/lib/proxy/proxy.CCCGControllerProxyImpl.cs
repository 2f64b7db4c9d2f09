/*
 * Client-side remoting path for the CCCG controller. CCCGControllerProxyImpl implements
 * ICCCGController by packing the current security session and the call's arguments into one object
 * array. It serializes that array to bytes using the global compression and encryption flags and
 * hands it to a CCCGControllerProxy. CCCGControllerProxy exposes byte-in, byte-out methods for
 * each operation and relays them to a second CCCGControllerProxy fetched by service name, which
 * setSecureServiceImpl must supply before any call. The reply bytes are deserialized with the same
 * flags, and the elapsed time of every call is logged whether it succeeds or throws.
 */
using System;
using System.Data;
using obmeno.hkex.cccg;
using obmeno.order;

using lib.util;
using lib.info;
using lib.service;
using obmeno.pricefeed;
using lib.exception;
namespace lib.proxy
{
	public class CCCGControllerProxyImpl : ICCCGController, IService
	{
		private string serviceName;
		/// <summary>
		/// Byte-level endpoint that every interface method sends its payload to; the constructor
		/// cast throws InvalidCastException unless a_service is a CCCGControllerProxy.
		/// </summary>
		private CCCGControllerProxy service;
		public CCCGControllerProxyImpl(string a_name,object a_service) {
			serviceName = a_name;
			service = (CCCGControllerProxy)a_service;
		}

		private void debugOut(object a_msg,params object[] a_param) {
			lib.util.Library.debugOut(this,a_msg,a_param);
		}

		#region ICCCGController Members

		public void startCCCG(string a_cccg_id, obmeno.hkex.cccg.CCCGStartupOption a_option)
		{
			// Start time for the duration written in the finally block.
			DateTime dt = DateTime.Now;
			try {
				// The security session always comes first, followed by the arguments in
				// declaration order. Position is the only thing identifying each value in the
				// payload, so reordering the array changes the request. Both flags are read from
				// AppInfo at call time, and the reply is read back with the same flags.
				Byte[] data = Library.serializeToByteArray(new object[]{lib.info.AppInfo.CurrentSecuritySession,a_cccg_id, a_option}, AppInfo.isRemotingDataCompressed,AppInfo.isRemotingDataEncrypted);
				Byte[] return_data = null;
				// With compression off, startCCCG_2 is always called and
				// isCallingPlainTextNameRemoteCall is ignored. With compression on, that flag
				// chooses: for example compressed=true and plain=false calls
				// add7d563d5e1e1619e70974436db4fa64_2.
				if(AppInfo.isRemotingDataCompressed)
				{
					if(AppInfo.isCallingPlainTextNameRemoteCall) service.startCCCG_2(data,out return_data);else service.add7d563d5e1e1619e70974436db4fa64_2(data,out return_data);
				}
				else service.startCCCG_2(data,out return_data);
				// The method returns void, so the deserialized value is not used, but return_data
				// still goes through deserialization.
				Library.deserializeFromByteArray(return_data,lib.info.AppInfo.isRemotingDataCompressed,lib.info.AppInfo.isRemotingDataEncrypted);
				
			}
			finally {
				// Runs on success and on exception and writes a line such as "run startCCCG
				// t=12.5;c/e=True/False", giving the elapsed milliseconds and the
				// compression/encryption flags as they read when the line is logged.
				debugOut("run startCCCG t="+(DateTime.Now-dt).TotalMilliseconds+";c/e="+lib.info.AppInfo.isRemotingDataCompressed+"/"+lib.info.AppInfo.isRemotingDataEncrypted);
			}
		}

		public void stopCCCG(string a_cccg_id)
		{
			DateTime dt = DateTime.Now;
			try {
				// The payload is just the session and the id, two elements in all.
				Byte[] data = Library.serializeToByteArray(new object[]{lib.info.AppInfo.CurrentSecuritySession,a_cccg_id}, AppInfo.isRemotingDataCompressed,AppInfo.isRemotingDataEncrypted);
				Byte[] return_data = null;
				if(AppInfo.isRemotingDataCompressed)
				{
					if(AppInfo.isCallingPlainTextNameRemoteCall) service.stopCCCG_1(data,out return_data);else service.af65d5e944aad608e5cba13fee105ae4b_1(data,out return_data);
				}
				else service.stopCCCG_1(data,out return_data);
				Library.deserializeFromByteArray(return_data,lib.info.AppInfo.isRemotingDataCompressed,lib.info.AppInfo.isRemotingDataEncrypted);
				
			}
			finally {
				debugOut("run stopCCCG t="+(DateTime.Now-dt).TotalMilliseconds+";c/e="+lib.info.AppInfo.isRemotingDataCompressed+"/"+lib.info.AppInfo.isRemotingDataEncrypted);
			}
		}

		public System.Data.DataTable findCCCGInfo(string a_cccg_id)
		{
			DateTime dt = DateTime.Now;
			try {
				Byte[] data = Library.serializeToByteArray(new object[]{lib.info.AppInfo.CurrentSecuritySession,a_cccg_id}, AppInfo.isRemotingDataCompressed,AppInfo.isRemotingDataEncrypted);
				Byte[] return_data = null;
				if(AppInfo.isRemotingDataCompressed)
				{
					if(AppInfo.isCallingPlainTextNameRemoteCall) service.findCCCGInfo_1(data,out return_data);else service.ab0ff567300f8f8a4eac7e489aa3836a5_1(data,out return_data);
				}
				else service.findCCCGInfo_1(data,out return_data);
				// The reply is cast to DataTable: any other type throws InvalidCastException, and
				// a null result is returned as null.
				return (DataTable)Library.deserializeFromByteArray(return_data,lib.info.AppInfo.isRemotingDataCompressed,lib.info.AppInfo.isRemotingDataEncrypted);
				
			}
			finally {
				debugOut("run findCCCGInfo t="+(DateTime.Now-dt).TotalMilliseconds+";c/e="+lib.info.AppInfo.isRemotingDataCompressed+"/"+lib.info.AppInfo.isRemotingDataEncrypted);
			}
		}

		public void setMainMarketStatus(string a_main_status)
		{
			DateTime dt = DateTime.Now;
			try {
				// The market status string is sent as given; this side does no check on its value.
				Byte[] data = Library.serializeToByteArray(new object[]{lib.info.AppInfo.CurrentSecuritySession,a_main_status}, AppInfo.isRemotingDataCompressed,AppInfo.isRemotingDataEncrypted);
				Byte[] return_data = null;
				if(AppInfo.isRemotingDataCompressed)
				{
					if(AppInfo.isCallingPlainTextNameRemoteCall) service.setMainMarketStatus_1(data,out return_data);else service.a99f7288821a1c65ed90269e10b9b4cd5_1(data,out return_data);
				}
				else service.setMainMarketStatus_1(data,out return_data);
				Library.deserializeFromByteArray(return_data,lib.info.AppInfo.isRemotingDataCompressed,lib.info.AppInfo.isRemotingDataEncrypted);
				
			}
			finally {
				debugOut("run setMainMarketStatus t="+(DateTime.Now-dt).TotalMilliseconds+";c/e="+lib.info.AppInfo.isRemotingDataCompressed+"/"+lib.info.AppInfo.isRemotingDataEncrypted);
			}
		}

		public void cancelTrade(string a_cccg_id, string a_trade_id, string a_product_code, decimal a_execution_quantity, decimal a_execution_price, string a_bs)
		{
			DateTime dt = DateTime.Now;
			try {
				// Payload order: session, CCCG id, trade id, product, quantity, price, side. The
				// decimals travel as boxed elements of the array.
				Byte[] data = Library.serializeToByteArray(new object[]{lib.info.AppInfo.CurrentSecuritySession,a_cccg_id,a_trade_id,a_product_code,a_execution_quantity,a_execution_price,a_bs}, AppInfo.isRemotingDataCompressed,AppInfo.isRemotingDataEncrypted);
				Byte[] return_data = null;
				if(AppInfo.isRemotingDataCompressed)
				{
					if(AppInfo.isCallingPlainTextNameRemoteCall) service.cancelTrade_6(data,out return_data);else service.aeb6abbe22e275d8b7b052cc286ea506e_6(data,out return_data);
				}
				else service.cancelTrade_6(data,out return_data);
				Library.deserializeFromByteArray(return_data,lib.info.AppInfo.isRemotingDataCompressed,lib.info.AppInfo.isRemotingDataEncrypted);
				
			}
			finally {
				debugOut("run cancelTrade t="+(DateTime.Now-dt).TotalMilliseconds+";c/e="+lib.info.AppInfo.isRemotingDataCompressed+"/"+lib.info.AppInfo.isRemotingDataEncrypted);
			}
		}

		public void sendTradeCapture(string a_cccg_id, string a_product_code, decimal a_execution_quantity, decimal a_execution_price, string a_bs, string a_trade_type)
		{
			DateTime dt = DateTime.Now;
			try {
				// Payload order: session, CCCG id, product, quantity, price, side, trade type.
				// Unlike cancelTrade, no trade id is sent.
				Byte[] data = Library.serializeToByteArray(new object[]{lib.info.AppInfo.CurrentSecuritySession,a_cccg_id,a_product_code,a_execution_quantity,a_execution_price,a_bs,a_trade_type}, AppInfo.isRemotingDataCompressed,AppInfo.isRemotingDataEncrypted);
				Byte[] return_data = null;
				if(AppInfo.isRemotingDataCompressed)
				{
					if(AppInfo.isCallingPlainTextNameRemoteCall) service.sendTradeCapture_6(data,out return_data);else service.ad573f661b3aaeed6e8fd349dc7341a65_6(data,out return_data);
				}
				else service.sendTradeCapture_6(data,out return_data);
				Library.deserializeFromByteArray(return_data,lib.info.AppInfo.isRemotingDataCompressed,lib.info.AppInfo.isRemotingDataEncrypted);
				
			}
			finally {
				debugOut("run sendTradeCapture t="+(DateTime.Now-dt).TotalMilliseconds+";c/e="+lib.info.AppInfo.isRemotingDataCompressed+"/"+lib.info.AppInfo.isRemotingDataEncrypted);
			}
		}

		public void onBehaOfCancelSingleOrder(string a_cccg_id, obmeno.order.DSOrders a_order)
		{
			DateTime dt = DateTime.Now;
			try {
				// The order object is the third payload element, after the session and the CCCG
				// id.
				Byte[] data = Library.serializeToByteArray(new object[]{lib.info.AppInfo.CurrentSecuritySession,a_cccg_id,a_order}, AppInfo.isRemotingDataCompressed,AppInfo.isRemotingDataEncrypted);
				Byte[] return_data = null;
				if(AppInfo.isRemotingDataCompressed)
				{
					if(AppInfo.isCallingPlainTextNameRemoteCall) service.onBehaOfCancelSingleOrder_2(data,out return_data);else service.a135381e5513e35e2a18bad8087fa4421_2(data,out return_data);
				}
				else service.onBehaOfCancelSingleOrder_2(data,out return_data);
				Library.deserializeFromByteArray(return_data,lib.info.AppInfo.isRemotingDataCompressed,lib.info.AppInfo.isRemotingDataEncrypted);
				
			}
			finally {
				debugOut("run onBehaOfCancelSingleOrder t="+(DateTime.Now-dt).TotalMilliseconds+";c/e="+lib.info.AppInfo.isRemotingDataCompressed+"/"+lib.info.AppInfo.isRemotingDataEncrypted);
			}
		}

		public void semiAutomaticTrade(string a_trade_counter_broker, string a_order_id, string a_product_code, decimal a_execution_quantity, decimal a_execution_price, string a_bs, bool a_price_check)
		{
			DateTime dt = DateTime.Now;
			try {
				// a_price_check is the last element, after the side. With the session this gives
				// eight elements, the longest payload in this class.
				Byte[] data = Library.serializeToByteArray(new object[]{lib.info.AppInfo.CurrentSecuritySession,a_trade_counter_broker,a_order_id,a_product_code,a_execution_quantity,a_execution_price,a_bs,a_price_check}, AppInfo.isRemotingDataCompressed,AppInfo.isRemotingDataEncrypted);
				Byte[] return_data = null;
				if(AppInfo.isRemotingDataCompressed)
				{
					if(AppInfo.isCallingPlainTextNameRemoteCall) service.semiAutomaticTrade_7(data,out return_data);else service.a75475f018ade67333ba6756e23c905cc_7(data,out return_data);
				}
				else service.semiAutomaticTrade_7(data,out return_data);
				Library.deserializeFromByteArray(return_data,lib.info.AppInfo.isRemotingDataCompressed,lib.info.AppInfo.isRemotingDataEncrypted);
				
			}
			finally {
				debugOut("run semiAutomaticTrade t="+(DateTime.Now-dt).TotalMilliseconds+";c/e="+lib.info.AppInfo.isRemotingDataCompressed+"/"+lib.info.AppInfo.isRemotingDataEncrypted);
			}
		}

		public void onBehalfOfMassCancel(string a_owning_broker, string a_bs, string a_product_code, string a_market)
		{
			DateTime dt = DateTime.Now;
			try {
				// Payload order: session, owning broker, side, product, market.
				Byte[] data = Library.serializeToByteArray(new object[]{lib.info.AppInfo.CurrentSecuritySession,a_owning_broker,a_bs,a_product_code,a_market}, AppInfo.isRemotingDataCompressed,AppInfo.isRemotingDataEncrypted);
				Byte[] return_data = null;
				if(AppInfo.isRemotingDataCompressed)
				{
					if(AppInfo.isCallingPlainTextNameRemoteCall) service.onBehalfOfMassCancel_4(data,out return_data);else service.a7fc4deb97533395673e585be8008ff09_4(data,out return_data);
				}
				else service.onBehalfOfMassCancel_4(data,out return_data);
				Library.deserializeFromByteArray(return_data,lib.info.AppInfo.isRemotingDataCompressed,lib.info.AppInfo.isRemotingDataEncrypted);
				
			}
			finally {
				debugOut("run onBehalfOfMassCancel t="+(DateTime.Now-dt).TotalMilliseconds+";c/e="+lib.info.AppInfo.isRemotingDataCompressed+"/"+lib.info.AppInfo.isRemotingDataEncrypted);
			}
		}

		public void setNotificationHandlerThreadSize(int a_size)
		{
			DateTime dt = DateTime.Now;
			try {
				// a_size is sent as-is. No range check is made on this side, so zero or negative
				// values go into the payload.
				Byte[] data = Library.serializeToByteArray(new object[]{lib.info.AppInfo.CurrentSecuritySession,a_size}, AppInfo.isRemotingDataCompressed,AppInfo.isRemotingDataEncrypted);
				Byte[] return_data = null;
				if(AppInfo.isRemotingDataCompressed)
				{
					if(AppInfo.isCallingPlainTextNameRemoteCall) service.setNotificationHandlerThreadSize_1(data,out return_data);else service.a0eebe277553653852018c9f138d03306_1(data,out return_data);
				}
				else service.setNotificationHandlerThreadSize_1(data,out return_data);
				Library.deserializeFromByteArray(return_data,lib.info.AppInfo.isRemotingDataCompressed,lib.info.AppInfo.isRemotingDataEncrypted);
				
			}
			finally {
				debugOut("run setNotificationHandlerThreadSize t="+(DateTime.Now-dt).TotalMilliseconds+";c/e="+lib.info.AppInfo.isRemotingDataCompressed+"/"+lib.info.AppInfo.isRemotingDataEncrypted);
			}
		}

		#endregion

		#region IService Members

		/// <summary>
		/// Empty because the proxy is usable once constructed with its byte-level service and needs
		/// no separate connect step.
		/// </summary>
		public void connectServerService() {
		}

		#endregion
	}

	/// <summary>
	/// Byte-level relay for each controller operation. Each method name ends in a number equal to
	/// the matching interface method's parameter count, for example startCCCG_2, cancelTrade_6 and
	/// semiAutomaticTrade_7. Each operation has two entry points for the caller to choose between,
	/// and both forward to the same-named method on service.
	/// </summary>
	public class CCCGControllerProxy : lib.remote.AbstractServiceImpl {
		/// <summary>
		/// Next hop in the relay, obtained by name in setSecureServiceImpl. Until that runs it is
		/// null, and any relay method throws NullReferenceException.
		/// </summary>
		private CCCGControllerProxy service;

		private void debugOut(object a_msg,params object[] a_param) {
			lib.util.Library.debugOut(this,a_msg,a_param);
		}

		public override void setSecureServiceImpl(string a_service_name) {
			// The repository must return a CCCGControllerProxy for this name: any other type
			// throws InvalidCastException, and a null result leaves service null.
			service = (CCCGControllerProxy)lib.service.ObjectRepository.getServerSecureService(a_service_name);
		}

		/// <summary>
		/// Passes a_data on untouched and returns whatever the next hop writes to a_return_data;
		/// nothing is inspected or changed here.
		/// </summary>
		public virtual void add7d563d5e1e1619e70974436db4fa64_2(Byte[] a_data,out Byte[] a_return_data) { service.add7d563d5e1e1619e70974436db4fa64_2(a_data,out a_return_data); }
		public virtual void startCCCG_2(Byte[] a_data,out Byte[] a_return_data) { service.startCCCG_2(a_data,out a_return_data); }

		public virtual void af65d5e944aad608e5cba13fee105ae4b_1(Byte[] a_data,out Byte[] a_return_data) { service.af65d5e944aad608e5cba13fee105ae4b_1(a_data,out a_return_data); }
		public virtual void stopCCCG_1(Byte[] a_data,out Byte[] a_return_data) { service.stopCCCG_1(a_data,out a_return_data); }

		public virtual void ab0ff567300f8f8a4eac7e489aa3836a5_1(Byte[] a_data,out Byte[] a_return_data) { service.ab0ff567300f8f8a4eac7e489aa3836a5_1(a_data,out a_return_data); }
		public virtual void findCCCGInfo_1(Byte[] a_data,out Byte[] a_return_data) { service.findCCCGInfo_1(a_data,out a_return_data); }

		public virtual void a99f7288821a1c65ed90269e10b9b4cd5_1(Byte[] a_data,out Byte[] a_return_data) { service.a99f7288821a1c65ed90269e10b9b4cd5_1(a_data,out a_return_data); }
		public virtual void setMainMarketStatus_1(Byte[] a_data,out Byte[] a_return_data) { service.setMainMarketStatus_1(a_data,out a_return_data); }

		public virtual void aeb6abbe22e275d8b7b052cc286ea506e_6(Byte[] a_data,out Byte[] a_return_data) { service.aeb6abbe22e275d8b7b052cc286ea506e_6(a_data,out a_return_data); }
		public virtual void cancelTrade_6(Byte[] a_data,out Byte[] a_return_data) { service.cancelTrade_6(a_data,out a_return_data); }

		public virtual void ad573f661b3aaeed6e8fd349dc7341a65_6(Byte[] a_data,out Byte[] a_return_data) { service.ad573f661b3aaeed6e8fd349dc7341a65_6(a_data,out a_return_data); }
		public virtual void sendTradeCapture_6(Byte[] a_data,out Byte[] a_return_data) { service.sendTradeCapture_6(a_data,out a_return_data); }

		public virtual void a135381e5513e35e2a18bad8087fa4421_2(Byte[] a_data,out Byte[] a_return_data) { service.a135381e5513e35e2a18bad8087fa4421_2(a_data,out a_return_data); }
		public virtual void onBehaOfCancelSingleOrder_2(Byte[] a_data,out Byte[] a_return_data) { service.onBehaOfCancelSingleOrder_2(a_data,out a_return_data); }

		public virtual void a75475f018ade67333ba6756e23c905cc_7(Byte[] a_data,out Byte[] a_return_data) { service.a75475f018ade67333ba6756e23c905cc_7(a_data,out a_return_data); }
		public virtual void semiAutomaticTrade_7(Byte[] a_data,out Byte[] a_return_data) { service.semiAutomaticTrade_7(a_data,out a_return_data); }

		public virtual void a7fc4deb97533395673e585be8008ff09_4(Byte[] a_data,out Byte[] a_return_data) { service.a7fc4deb97533395673e585be8008ff09_4(a_data,out a_return_data); }
		public virtual void onBehalfOfMassCancel_4(Byte[] a_data,out Byte[] a_return_data) { service.onBehalfOfMassCancel_4(a_data,out a_return_data); }

		public virtual void a0eebe277553653852018c9f138d03306_1(Byte[] a_data,out Byte[] a_return_data) { service.a0eebe277553653852018c9f138d03306_1(a_data,out a_return_data); }
		public virtual void setNotificationHandlerThreadSize_1(Byte[] a_data,out Byte[] a_return_data) { service.setNotificationHandlerThreadSize_1(a_data,out a_return_data); }
	}
}
