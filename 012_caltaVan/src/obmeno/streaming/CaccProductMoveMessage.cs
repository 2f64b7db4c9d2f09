/*
 * Carries client-account position changes as rows of a table that is created on the first read of
 * data. Its fixed column set covers account, product, quantity, cost, currency, rate and
 * loan/contract fields. There is no helper to add rows, so callers fill data themselves. hasData
 * checks for rows without building the table, and ClientPortfolioFilter routes the message by the
 * client_acc_id of its first row.
 */
namespace obmeno.streaming
{
    using System.Data;
    using lib.info;
    using lib.streaming;
    using lib.util;

    /// <summary>
    /// customer account position change
    /// </summary>
    [System.Serializable]
    public class CaccProductMoveMessage : lib.streaming.StreamingMessage
    {
        #region instance member
        /// <summary>
        /// Null until data is first read.
        /// </summary>
        private DataTable _data;
        #endregion

        #region Method
        public bool hasData()
        {
            // Looks at the field, not the property, so a message whose data was never read is
            // reported empty without allocating a table.
            return(_data != null && _data.Rows.Count > 0);
        }

        public DataTable data
        {
            get
            {
                if (_data == null)
                {
                    // The table type follows the same rule as the cash message: the
                    // fast-serializable subclass when the application flag is set, otherwise a
                    // plain DataTable.
                    if (AppInfo.isFastSerialization)
                    {
                        _data = new lib.fastSerialization.FastSerializableDataTable();
                    }
                    else
                    {
                        _data = new DataTable();
                    }
                    // Callers that write rows must use these column names and types. Rows added to
                    // a plain DataTable with a value of the wrong type fail on assignment.
                    _data.Columns.Add("id", typeof(string));
                    _data.Columns.Add("create_time", typeof(System.DateTime));
                    _data.Columns.Add("client_acc_id", typeof(string));
                    _data.Columns.Add("ae_code", typeof(string));
                    _data.Columns.Add("exchange_code", typeof(string));
                    _data.Columns.Add("product_code", typeof(string));
                    _data.Columns.Add("product_name", typeof(string));
                    _data.Columns.Add("contract_info", typeof(string));
                    _data.Columns.Add("qty", typeof(decimal));
                    _data.Columns.Add("cost", typeof(decimal));
                    _data.Columns.Add("ccy", typeof(string));
                    _data.Columns.Add("rate", typeof(decimal));
                    _data.Columns.Add("nominal", typeof(decimal));
                    _data.Columns.Add("prev_close", typeof(decimal));
                    _data.Columns.Add("loan_percent", typeof(decimal));
                    _data.Columns.Add("loan_counter_limit", typeof(decimal));
                    _data.Columns.Add("contract_size", typeof(decimal));
                    _data.Columns.Add("charge", typeof(decimal));
                    _data.Columns.Add("product_type", typeof(string));
                    _data.Columns.Add("product_group", typeof(string));
                    _data.Columns.Add("isin", typeof(string));
                    _data.Columns.Add("bloomberg_code", typeof(string));
                }
                return _data;
            }
        }
        #endregion
    }
}
