/*
 * Represents one chart bar (open, high, low, close, average, volume, time) and converts it to and
 * from a tab-delimited line. A second constructor merges a list of bars into one bar for a longer
 * interval. Both the class itself and ChartHistoryDataComparer order bars by time, for sorting.
 */
using lib.util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace obmeno.pricefeed
{
	public class ChartHistoryData : IComparable
	{
		public decimal high;
		public decimal low;
		public decimal close;
		public decimal open;
		public decimal vol;
		public decimal avg;
		public DateTime time;

		private const char FieldDelimiter = '\t';

		public ChartHistoryData ()
		{}

		/// <summary>
		/// Merges bars into one: the highest high, the lowest nonzero low, the last nonzero close,
		/// the summed volume, and the mean of the nonzero averages. An empty list leaves every
		/// price at zero and sets only the time.
		/// </summary>
		public ChartHistoryData (System.Collections.ArrayList a_list, DateTime a_time)
		{
			if (a_list.Count > 0)
			{
				high = Decimal.Zero;
				low = ((ChartHistoryData)a_list[0]).open;
				open = ((ChartHistoryData)a_list[0]).open;
				close = Decimal.Zero;
				vol = 0;
				avg = 0;
				decimal sum = Decimal.Zero;
				int nonZeroAvgCount = 0;
			
				for (int i = 0; i < a_list.Count; i++)
				{
					ChartHistoryData bar = (ChartHistoryData)a_list[i];
					if (bar.high > high)
					{
						high = bar.high;
					}
					// This reads as low==0 || (bar.low<low && bar.low!=0). A zero running low
					// takes any bar's low, while otherwise zero lows are skipped; with first open
					// 0 and lows 0, 5, 3, the running low goes 0, 0, 5, 3.
					if (low == Decimal.Zero || bar.low < low && bar.low != Decimal.Zero)
					{
						low = bar.low;
					}
					if (open == Decimal.Zero)
					{
						open = bar.open;
					}
					if (bar.close != Decimal.Zero)
					{
						close = bar.close;
					}
					vol += bar.vol;
					sum += bar.avg;
					if (bar.avg != Decimal.Zero)
					{
						nonZeroAvgCount++;
					}
				}
				// Zero averages are left out of the divisor, so averages 10, 0 and 20 give 30/2 =
				// 15, rounded to 6 decimals.
				avg = (nonZeroAvgCount == 0) ? Decimal.Zero : Math.Round(sum / nonZeroAvgCount, 6);
			}
			this.time = a_time;
		}

		public int CompareTo(object x)
		{
			ChartHistoryData other = x as ChartHistoryData;
			return time.CompareTo(other.time);
		}
	
		private static void debugOut (object a_msg, params object [] a_param)
		{
			Library.debugOut ("ChartHistoryData", a_msg, a_param);
		}
		/// <summary>
		/// Expects at least seven tab-separated fields in the order time, open, close, high, low,
		/// avg, vol, with the time as "yyyy-MM-dd HH:mm:ss". Any parse failure is logged and
		/// rethrown.
		/// </summary>
		public static ChartHistoryData toChartHistoryData (string a_raw_str)
		{
			try
			{
				ChartHistoryData d = new ChartHistoryData ();
				string [] fields = a_raw_str.Split(FieldDelimiter);
				d.time = DateTime.ParseExact (fields[0],"yyyy-MM-dd HH:mm:ss" , null);
				d.open = Library.toDecimal (fields[1]);
				d.close = Library.toDecimal (fields[2]);
				d.high = Library.toDecimal (fields[3]);
				d.low = Library.toDecimal (fields[4]);
				d.avg = Library.toDecimal ( fields[5]);
				d.vol = Library.toDecimal ( fields[6]);
				return d;
			}
			catch (Exception ex)
			{
				debugOut ("Invalid ChartHistoryData raw data "+a_raw_str);
				Library.errHandle ("ChartHistoryData", ex);
				throw;
			}

		}

		/// <summary>
		/// Writes the same field order that toChartHistoryData reads, so one's output can be parsed
		/// by the other.
		/// </summary>
		public string toRawString ()
		{
			StringBuilder sb = new StringBuilder ();
			sb.Append (time.ToString("yyyy-MM-dd HH:mm:ss"));
			sb.Append (FieldDelimiter);
			sb.Append (open);
			sb.Append (FieldDelimiter);
			sb.Append (close);
			sb.Append (FieldDelimiter);
			sb.Append (high);
			sb.Append (FieldDelimiter);
			sb.Append (low);
			sb.Append (FieldDelimiter);
			sb.Append (avg);
			sb.Append (FieldDelimiter);
			sb.Append (vol);
			return sb.ToString ();
		}
	}


	public class ChartHistoryDataComparer: IComparer
	{
		public int Compare (object x, object y)
		{
			ChartHistoryData dx = x as ChartHistoryData;
			ChartHistoryData dy = y as ChartHistoryData;
			return dx.time.CompareTo(dy.time);
		}
	}
}
