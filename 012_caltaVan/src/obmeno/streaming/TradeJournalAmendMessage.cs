/*
 * A streaming message that carries trade amendment rows for a site. Its table is built on first
 * access and holds the columns the trade journal filters read, plus trade_id and acknowledged.
 */
using System;
using System.Data;

using lib.streaming;
using lib.fastSerialization;
using lib.info;


using obmeno.order;

namespace obmeno.streaming
{
	[Serializable]
	public class TradeJournalAmendMessage : StreamingMessage
	{
		private string _siteId = string.Empty;
		private DataTable _data;
		
		public TradeJournalAmendMessage(string a_site)
		{
			this._siteId = a_site;
		}
		
		public string siteId
		{
			get
			{
				return this._siteId;
			}
		}
		
		/// <summary>
		/// Does not create the table, so a message whose data was never touched reports false.
		/// </summary>
		public bool hasData() 
		{
			return this._data != null && this._data.Rows.Count > 0;
		}
		
		/// <summary>
		/// Built on first access, as a FastSerializableDataTable when fast serialization is on;
		/// every column is a string.
		/// </summary>
		public DataTable data
		{
			get
			{
				if (this._data == null)
				{
					DataTable table;
					if(AppInfo.isFastSerialization)
					{
						table = new FastSerializableDataTable();
					}
					else
					{
						table = new DataTable();
					}
					
					table.Columns.Add("trade_id", typeof(string));
					table.Columns.Add("acknowledged", typeof(string));
					table.Columns.Add("client_acc_id", typeof(string));
					table.Columns.Add("ae_code", typeof(string));
					table.Columns.Add("product_id", typeof(string));
					table.Columns.Add("bs_flag", typeof(string));
					table.Columns.Add("create_user", typeof(string));
					table.Columns.Add("input_channel", typeof(string));
					table.Columns.Add("last_cr_user", typeof(string));
					this._data = table;
				}
				return this._data;
			}
		}
	}
}
