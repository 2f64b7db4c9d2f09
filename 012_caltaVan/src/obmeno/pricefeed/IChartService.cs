/*
 * Declares fetching a product's chart data from a start time at an interval.
 */
using System;
using System.Collections;

namespace obmeno.pricefeed {
	public interface IChartService {
		IList getChartData(string a_product_id, DateTime a_start_time, UInt16 a_chart_interval);
	}
}
