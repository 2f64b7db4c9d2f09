/*
 * A streaming message that carries executed trade rows for a site. Its table has a fixed schema
 * and is built on first access. getGroupTrades returns a copy of the rows in which each
 * negative-quantity row is merged with the rows after it, until the running quantity is no longer
 * negative.
 */
using System;
using System.Data;

using lib.streaming;
using lib.fastSerialization;
using lib.info;
using lib.util;


using obmeno.order;

namespace obmeno.streaming
{
	[Serializable]
	public class TradeJournalMessage : StreamingMessage
	{
		private string _siteId = string.Empty;
		private DataTable _data;
		
		public string actionCode;
		
		public TradeJournalMessage(string a_site)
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
		
		public DataTable getGroupTrades()
		{
			// Clone copies only the schema; rows are copied or merged into it below.
			DataTable dt = this.data.Clone();
			DataRow cross_row = null;
			foreach(DataRow row in this.data.Rows)
			{
				// While a negative row is pending, each following row's qty, cost, amount, charge
				// and cash_io are added to it, and the other columns keep the first row's values.
				// Once the running qty reaches zero or more, the merged row is emitted; e.g. qty
				// -100, 60, 50, 10 gives rows 10 and 10.
				if (cross_row != null)
				{
					cross_row["qty"] = Library.toDecimal(cross_row["qty"]) + Library.toDecimal(row["qty"]);
					cross_row["cost"] = Library.toDecimal(cross_row["cost"]) + Library.toDecimal(row["cost"]);
					cross_row["amount"] = Library.toDecimal(cross_row["amount"]) + Library.toDecimal(row["amount"]);
					cross_row["charge"] = Library.toDecimal(cross_row["charge"]) + Library.toDecimal(row["charge"]);
					cross_row["cash_io"] = Library.toDecimal(cross_row["cash_io"]) + Library.toDecimal(row["cash_io"]);
					if (Library.toDecimal(cross_row["qty"])>=0)
					{
						dt.Rows.Add(cross_row);
						cross_row = null;
					}
				} 
				else 
				{
					// A row with qty zero or more and nothing pending is copied as is; a negative
					// one starts a new pending row.
					if (Library.toDecimal(row["qty"])>=0) 
					{
						DataRow dr_temp = dt.NewRow(); 
						Library.copyDataRow(row,dr_temp);
						dt.Rows.Add(dr_temp);
					} 
					else 
					{
						cross_row = dt.NewRow();
						Library.copyDataRow(row,cross_row);
					}
				}
			}
			// A pending row left at the end is emitted even if its quantity is still negative.
			if (cross_row != null)
			{
				dt.Rows.Add(cross_row);
			}
			// Marks every row as unchanged, so the result carries no pending inserts.
			dt.AcceptChanges();
			return dt;
		}

		public DataTable data
		{
			get
			{
				// Built on first access, as a FastSerializableDataTable when fast serialization is
				// on; qty, cost, amount, charge and cash_io are decimal, which getGroupTrades
				// sums.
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
					
					table.Columns.Add("bs_flag", typeof(string));
					table.Columns.Add("product_id", typeof(string));
					table.Columns.Add("exchange_code", typeof(string));
					table.Columns.Add("product_code", typeof(string));
					table.Columns.Add("product_name", typeof(string));
					table.Columns.Add("order_no", typeof(string));
					table.Columns.Add("client_acc_id", typeof(string));
					table.Columns.Add("ae_code", typeof(string));
					table.Columns.Add("qty", typeof(decimal));
					table.Columns.Add("outstand_qty", typeof(decimal));
					table.Columns.Add("amount", typeof(decimal));
					table.Columns.Add("cost", typeof(decimal));
					table.Columns.Add("charge", typeof(decimal));
					
					table.Columns.Add("ccy", typeof(string));
					table.Columns.Add("rate", typeof(decimal));
					table.Columns.Add("create_time", typeof(DateTime));
					table.Columns.Add("prev_close", typeof(decimal));
					table.Columns.Add("nominal", typeof(decimal));
					table.Columns.Add("loan_percent", typeof(decimal));
					table.Columns.Add("loan_counter_limit", typeof(decimal));
					table.Columns.Add("contract_size", typeof(decimal));
					table.Columns.Add("decimal_denom", typeof(decimal));
					table.Columns.Add("cash_io", typeof(decimal));
					table.Columns.Add("product_type", typeof(string));
					table.Columns.Add("max_sell_qty", typeof(decimal));
					table.Columns.Add("contract_info", typeof(string));
					table.Columns.Add("cacc_order_id", typeof(string));
					table.Columns.Add("trade_msg_id", typeof(string));
					table.Columns.Add("broker_code", typeof(string));
					table.Columns.Add("create_user", typeof(string));
					table.Columns.Add("product_group", typeof(string));
					table.Columns.Add("contract_month", typeof(string));
					table.Columns.Add("isin", typeof(string));
					table.Columns.Add("bloomberg_code", typeof(string));
					table.Columns.Add("exch_order_no", typeof(string));
					table.Columns.Add("reference", typeof(string));
	
					table.Columns.Add("trade_id", typeof(string));
					table.Columns.Add("input_channel", typeof(string));
					table.Columns.Add("order_channel", typeof(string));
					
					table.Columns.Add("last_cr_user", typeof(string));
					
					table.Columns.Add("ps_code", typeof(string));
					table.Columns.Add("exch_info_1", typeof(string));
	
					this._data = table;
				}
				return this._data;
			}
		}
		
	}
}
