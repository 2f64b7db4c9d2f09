/*
 * Forwards chart-data requests unchanged to an in-process IChartService host, wrapping it in the
 * IService shape; it adds no serialization, session or timing.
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
	public class ChartServiceBridgeImpl : IChartService, IService
	{
		private obmeno.pricefeed.IChartService host;
		public ChartServiceBridgeImpl(object a_host)
		{
			// Throws InvalidCastException if a_host is not an IChartService.
			host = (IChartService)a_host;
		}

		private void debugOut(object a_msg,params object[] a_param) {
			lib.util.Library.debugOut(this,a_msg,a_param);
		}

		#region IChartService Members

		public virtual System.Collections.IList getChartData(string a_product_id, System.DateTime a_start_time, ushort a_chart_interval)
		{
			return host.getChartData(a_product_id,a_start_time,a_chart_interval);
		}

		#endregion

		#region IService Members

		public void connectServerService() {
		}

		#endregion
	}
}
