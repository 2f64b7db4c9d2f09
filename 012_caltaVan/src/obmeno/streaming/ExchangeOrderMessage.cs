/*
 * Describes changes to exchange orders as rows of a table, tagged with the site given at
 * construction. The table is created on the first read of data. Its schema covers order identity,
 * side, product, price, outstanding, executed and cancelled-or-rejected quantities, exchange
 * references and the last trade. hasData checks the field, so it never builds the table. Unlike
 * the cash and position messages, the table is always a plain DataTable, whatever the fast
 * serialization setting.
 */
namespace obmeno.streaming
{
    using System.Data;
	using lib.streaming;

    /// <summary>
    /// A streaming message represents change of exchange order
    /// </summary>
    [System.Serializable]
    public class ExchangeOrderMessage : lib.streaming.StreamingMessage
	{
		#region instance member
		/// <summary>
		/// Can only be read after construction.
		/// </summary>
		private string _siteId;
	    private DataTable _data;
		#endregion

		#region constructor/destructor
		public ExchangeOrderMessage(string a_site)
		{
			_siteId = a_site;
		}
		#endregion

		#region public property
		public string siteId
		{
			get
			{
				return _siteId;
			}
		}

		public bool hasData()
		{
            // Reads the field so that an unread message reports false without allocating the
            // table.
            return (_data != null && _data.Rows.Count > 0);
		}

		public DataTable data
		{
			get
			{
                // Built once per instance. Callers add rows to the returned table, and
                // ExchangeOrderFilter reads client_acc_id from its first row.
                if (_data == null)
                {
                    _data = new DataTable();
                    _data.Columns.Add("exch_order_id", typeof(string));
                    _data.Columns.Add("client_acc_id", typeof(string));
                    _data.Columns.Add("bs_flag", typeof(string));
                    _data.Columns.Add("exchange_code", typeof(string));
                    _data.Columns.Add("product_code", typeof(string));
                    _data.Columns.Add("price", typeof(decimal));
                    _data.Columns.Add("outstand_qty", typeof(decimal));
                    _data.Columns.Add("exec_qty", typeof(decimal));
                    _data.Columns.Add("cancel_reject_qty", typeof(decimal));
                    _data.Columns.Add("order_no", typeof(string));
                    _data.Columns.Add("exch_broker_code", typeof(string));
                    _data.Columns.Add("exch_device", typeof(string));
                    _data.Columns.Add("exch_order_no", typeof(string));
                    _data.Columns.Add("exch_order_time", typeof(System.DateTime));
                    _data.Columns.Add("last_trade_price", typeof(decimal));
                    _data.Columns.Add("last_trade_qty", typeof(decimal));
                }
                return _data;
			}
		}
		#endregion
	}
}
