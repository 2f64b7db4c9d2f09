/*
 * Carries one or more client-account cash movements as rows of a table that is built, with a fixed
 * column set, the first time data is read. addData looks up the currency rate and the account's ae
 * code through the cache service, fills a new row, derives the base-currency amounts from that
 * rate and commits the row. hasData reports whether any row exists without forcing the table to be
 * built. ClientPortfolioFilter routes the message by the client_acc_id of its first row.
 */
namespace obmeno.streaming
{
    using System.Data;
    using lib.info;
    using lib.streaming;
    using lib.util;

    /// <summary>
    /// customer account cash tran change
    /// </summary>
    [System.Serializable]
    public class CaccCashMoveMessage : lib.streaming.StreamingMessage
    {
        #region instance member
        /// <summary>
        /// Stays null until data is first read or addData runs.
        /// </summary>
        private DataTable _data;
        #endregion

        #region Method
        public bool hasData()
        {
            // Reads the field rather than the data property, so checking an empty message never
            // creates a table.
            return (_data != null && _data.Rows.Count > 0);
        }

        public DataTable data
        {
            get
            {
                // Built once per instance; later reads return the same table together with any
                // rows already added.
                if (_data == null)
                {
                    // With the application's fast serialization flag set, the table is the
                    // library's fast-serializable subclass; otherwise it is a plain DataTable.
                    if (AppInfo.isFastSerialization)
                    {
                        _data = new lib.fastSerialization.FastSerializableDataTable();
                    }
                    else
                    {
                        _data = new DataTable();
                    }
                    // addData and the routing filters rely on these column names, above all
                    // client_acc_id, which ClientPortfolioFilter reads from the first row.
                    _data.Columns.Add("id", typeof(string));
                    _data.Columns.Add("client_acc_id", typeof(string));
                    _data.Columns.Add("ae_code", typeof(string));
                    _data.Columns.Add("ccy", typeof(string));
                    _data.Columns.Add("amount", typeof(decimal));
                    _data.Columns.Add("base_amt", typeof(decimal));
                    _data.Columns.Add("rate", typeof(decimal));
                    _data.Columns.Add("tran_type", typeof(string));
                    _data.Columns.Add("cash_tran_type", typeof(string));
                    _data.Columns.Add("bank_acc_id", typeof(string));
                    _data.Columns.Add("external_id", typeof(string));
                    _data.Columns.Add("uncleared_amt", typeof(decimal));
                    _data.Columns.Add("uncleared_base_amt", typeof(decimal));
                    _data.Columns.Add("create_time", typeof(System.DateTime));
                }
                return _data;
            }
        }

        /// <summary>
        /// Appends one movement row. The rate is taken from the first row of the cache's currency
        /// table for a_ccy, so if that table has no rows, Rows[0] throws. ae_code stays null when
        /// the account lookup returns null or no rows.
        /// </summary>
        public void addData(string a_client_acc_id, string a_ccy, decimal a_amount, decimal a_uncleared_amt,
            System.DateTime a_create_time,  string a_tran_id, string a_tran_type, string a_cash_tran_type, string a_bank_acc_id, string a_external_id)
        {
            obmeno.cache.ICacheService svc = (obmeno.cache.ICacheService)lib.service.ObjectRepository.getServerService(obmeno.info.OBMENOServiceNames.CacheService);
            decimal curRate = lib.util.Library.toDecimal(svc.getCcy(a_ccy).Rows[0]["rate"]);
            string a_aeCode = null;
            DataTable caccTable = svc.findClientAccById(a_client_acc_id);
            if (caccTable != null && caccTable.Rows.Count > 0)
            {
                a_aeCode = caccTable.Rows[0]["ae_code"].ToString();
            }
            // Goes through the property so that the table and its columns exist before NewRow is
            // called.
            DataTable newClientAccCashMove = this.data;
            DataRow drNewClientAccCashMove = newClientAccCashMove.NewRow();

            drNewClientAccCashMove["client_acc_id"] = a_client_acc_id;
            drNewClientAccCashMove["ae_code"] = a_aeCode;
            drNewClientAccCashMove["ccy"] = a_ccy;
            drNewClientAccCashMove["amount"] = a_amount;
            drNewClientAccCashMove["uncleared_amt"] = a_uncleared_amt;
            drNewClientAccCashMove["rate"] = curRate;
            drNewClientAccCashMove["create_time"] = a_create_time;
            drNewClientAccCashMove["id"] = a_tran_id;
            drNewClientAccCashMove["tran_type"] = a_tran_type;
            drNewClientAccCashMove["cash_tran_type"] = a_cash_tran_type;
            drNewClientAccCashMove["bank_acc_id"] = a_bank_acc_id;
            drNewClientAccCashMove["external_id"] = a_external_id;
            // Base amounts are the currency amount times the cached rate, rounded to 2 decimals.
            // For example, rate 7.8 and amount 12.345 give 96.291, which is stored as 96.29.
            drNewClientAccCashMove["base_amt"] = lib.util.Library.round(curRate * a_amount, 2);
            drNewClientAccCashMove["uncleared_base_amt"] = lib.util.Library.round(curRate * a_uncleared_amt, 2);
            newClientAccCashMove.Rows.Add(drNewClientAccCashMove);
            // AcceptChanges leaves the new row in the Unchanged state rather than Added.
            newClientAccCashMove.AcceptChanges();
        }
        #endregion
    }
}
