/*
 * Client-side remoting path for chart data. ChartServiceProxyImpl serializes the security session,
 * product id, start time and interval into a byte array and sends it through ChartServiceProxy,
 * which relays the bytes to a service found by name. The reply bytes are deserialized into an
 * IList, and the call duration is logged whether or not the call succeeds.
 */
using System;
using System.Collections;
using obmeno.hkex.cccg;
using obmeno.order;

using lib.util;
using lib.info;
using lib.service;
using obmeno.pricefeed;
using lib.exception;
namespace lib.proxy
{
	public class ChartServiceProxyImpl : IChartService, IService
	{
		private string serviceName;
		private ChartServiceProxy service;
		public ChartServiceProxyImpl(string a_name,object a_service) {
			serviceName = a_name;
			service = (ChartServiceProxy)a_service;
		}

		private void debugOut(object a_msg,params object[] a_param) {
			lib.util.Library.debugOut(this,a_msg,a_param);
		}

		#region IChartService Members

		public IList getChartData(string a_product_id, DateTime a_start_time, ushort a_chart_interval)
		{
			DateTime dt = DateTime.Now;
			try {
				Byte[] data = Library.serializeToByteArray(new object[]{lib.info.AppInfo.CurrentSecuritySession,a_product_id, a_start_time, a_chart_interval}, AppInfo.isRemotingDataCompressed,AppInfo.isRemotingDataEncrypted);
				Byte[] return_data = null;
				// With compression off, getChartData_3 is always called; with it on,
				// isCallingPlainTextNameRemoteCall chooses between getChartData_3 and
				// ab0a08aad9924c7ef4300d5f19ba08097_3.
				if(AppInfo.isRemotingDataCompressed)
				{
					if(AppInfo.isCallingPlainTextNameRemoteCall) service.getChartData_3(data,out return_data);else service.ab0a08aad9924c7ef4300d5f19ba08097_3(data,out return_data);
				}
				else service.getChartData_3(data,out return_data);
				// A reply of any type other than IList throws InvalidCastException.
				return (IList)Library.deserializeFromByteArray(return_data,lib.info.AppInfo.isRemotingDataCompressed,lib.info.AppInfo.isRemotingDataEncrypted);
				
			}
			finally {
				debugOut("run getChartData t="+(DateTime.Now-dt).TotalMilliseconds+";c/e="+lib.info.AppInfo.isRemotingDataCompressed+"/"+lib.info.AppInfo.isRemotingDataEncrypted);
			}
		}

		#endregion

		#region IService Members

		public void connectServerService() {
		}

		#endregion
	}

	public class ChartServiceProxy : lib.remote.AbstractServiceImpl {
		/// <summary>
		/// Null until setSecureServiceImpl runs; relay calls made before that throw
		/// NullReferenceException.
		/// </summary>
		private ChartServiceProxy service;

		private void debugOut(object a_msg,params object[] a_param) {
			lib.util.Library.debugOut(this,a_msg,a_param);
		}

		public override void setSecureServiceImpl(string a_service_name) {
			service = (ChartServiceProxy)lib.service.ObjectRepository.getServerSecureService(a_service_name);
		}

		public virtual void ab0a08aad9924c7ef4300d5f19ba08097_3(Byte[] a_data,out Byte[] a_return_data) { service.ab0a08aad9924c7ef4300d5f19ba08097_3(a_data,out a_return_data); }
		public virtual void getChartData_3(Byte[] a_data,out Byte[] a_return_data) { service.getChartData_3(a_data,out a_return_data); }
	}
}
