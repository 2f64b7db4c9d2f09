/*
 * Holds a chart request or response for one product and converts it to and from a tab-delimited
 * text line. The line starts with exchange, product, command and reference number. Each entry in
 * the data table follows as "key=value", with the key written as its integer. Static helpers read
 * the leading words straight from raw bytes without building an object. List values are held in a
 * second table that toRawString does not write.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using lib.util;
using System.Linq;

namespace obmeno.pricefeed
{
	[Serializable]
	public class PriceChartData
	{
		private const char FieldDelimiter = '\t';
		private const string ItemDelimiter = "@";
		private const char ItemFieldDelimiter = ',';
		private static System.Text.Encoding ENCODING = System.Text.Encoding.UTF8;

		/// <summary>
		/// Public lock guarding data enumeration in toRawString; code that writes through setValue
		/// from another thread must take the same lock.
		/// </summary>
		public object lockDataObj = new object();
	    
		private IDictionary _data;

		private IDictionary _list_data;

		private string _command;

		public string exchange_code;
		public string product_code;
		public string ref_num;

		public string _start_time;

		public string _end_time;

		public string _interval;

		/// <summary>
		/// Created on first access, so an object that never sets a value still gets an empty table
		/// in getAllValues and toRawString.
		/// </summary>
		private IDictionary data
		{
			get
			{
				if (_data == null )
				{
					_data = new Hashtable ();
				}
				return _data;
			}
		}

		private IDictionary list_data
		{
			get
			{
				if (_list_data == null)
				{
					_list_data = new Hashtable ();
				}
				return _list_data;
			}
		}

		public string command
		{
			get{
				if (_command != null )
				{
					return _command;
				}
				return "CHART";
			}
			set{ _command = value; }
		}

		/// <summary>
		/// The setter splits on ':' and takes the first two parts, so "HK:700" sets exchange HK and
		/// product 700, while a value with no colon throws IndexOutOfRangeException.
		/// </summary>
		public string product_id
		{
			get{ return exchange_code+":"+product_code; }
			set{ 
				string [] ss = value.Split(':');
				exchange_code = ss[0];
				product_code = ss[1];
			}
		}

		public string startTime{
			get{
				if (_start_time != null )
				{
					return _start_time;
				}
				return "";
			}
			set{ _start_time = value; }
		}

		public string endTime{
			get{
				if (_end_time != null )
				{
					return _end_time;
				}
				return "";
			}
			set{ _end_time = value; }
		}

		public string interval{
			get{
				if (_interval != null )
				{
					return _interval;
				}
				return "";
			}
			set{ _interval = value; }
		}
		public IDictionary getAllValues ()
		{
			return data;
		}

		public IDictionary getAllValueLists ()
		{
			return list_data;
		}

		public string getValue(PQField a_key)
		{
			return data [a_key] as string;
		}

		public IList getValueList(PQFieldList a_key)
		{
			return list_data [a_key] as IList;
		}
		public void setValue (PQField a_key, string a_value)
		{
			data [a_key] = a_value;
		}

		/// <summary>
		/// Joins the list's strings with "@" into one value; every element must be a string or the
		/// array conversion throws.
		/// </summary>
		public void setValue (PQField a_key, ArrayList a_list)
		{
			data [a_key] = string.Join (ItemDelimiter, (string[]) a_list.ToArray (typeof(string)));
		}

		public void setValueList (PQFieldList a_key, IList a_value)
		{
			list_data [a_key] = a_value;
		}

		/// <summary>
		/// Returns the a_word_idx-th (1-based) tab-separated word, looking only at the first 60
		/// bytes. For example, for "HK\t700\tCHART\t…" and index 2, the tab at i=2 moves j to 3,
		/// and the tab at i=6 returns bytes 3..5, which is "700".
		/// </summary>
		private static string getWord (byte [] a_data, int a_word_idx)
		{
			const int MaxLength = 60;
			int len = Math.Min(MaxLength, a_data.Length);
			int j = 0;
		
			// Stops at len-1, so a tab in the last scanned byte is never seen as a delimiter.
			for (int i = 0; i < len - 1; i++)
			{
				if (a_data[i] == FieldDelimiter)
				{
					if (a_word_idx == 1)
					{
						return System.Text.Encoding.ASCII.GetString(a_data, j, i - j).Trim();
					}
					a_word_idx--;
					j = i + 1;
				}
			}
			// If the requested word has no closing tab within the scanned range, the whole scanned
			// prefix is returned, untrimmed and including any tabs.
			return System.Text.Encoding.ASCII.GetString(a_data, 0, len);
		}

		public static string getExchange (byte [] a_data)
		{
			return getWord(a_data, 1);
		}
	
		public static string getProductCode (byte [] a_data)
		{
			return getWord(a_data, 2);
		}

		public static string getCommand (byte [] a_data)
		{
			return getWord(a_data, 3);
		}

		public static string getProductId(byte[] a_data)
		{
			return getExchange(a_data) + ":" + getProductCode(a_data);
		}

		public byte [] toRawBytes ()
		{
			return ENCODING.GetBytes (toRawString());
		}

		public byte [] toRawBytes (string a_raw_string)
		{
			return ENCODING.GetBytes (a_raw_string);
		}

		public string toRawString ()
		{
			StringBuilder sb = new StringBuilder ();
			sb.Append (exchange_code)
				.Append (FieldDelimiter);
			sb.Append (product_code)
				.Append (FieldDelimiter);
			sb.Append (command)
				.Append(FieldDelimiter);
			sb.Append(ref_num)
				.Append(FieldDelimiter);
			lock (lockDataObj)
			{
				IDictionaryEnumerator it = data.GetEnumerator();
				while (it.MoveNext())
				{
					// Keys are PQField values, so the cast writes their integer value, which
					// matches PQMapping's indexes.
					sb.Append((int)it.Key).Append('=');
					sb.Append(it.Value).Append(FieldDelimiter);
				}
			}
			return sb.ToString ();
		}
	}
}
