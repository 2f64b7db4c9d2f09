/*
 * Passes exchange order messages whose first row belongs to the account in caccId. The match uses
 * exact string equality.
 */
namespace obmeno.streaming
{
    using System.Diagnostics;
    using System.Data;
    using lib.streaming;
    using lib.util;

    [System.Serializable]
    public class ExchangeOrderFilter : lib.streaming.StreamingFilter
    {
        /// <summary>
        /// Must be set before filtering; it is not trimmed.
        /// </summary>
        public string caccId;

        public ExchangeOrderFilter()
        {
            base.addBroadcastType(typeof(ExchangeOrderMessage));
        }

        [System.Diagnostics.Conditional("DEBUG")]
        private void debugOut(object a_msg, params object[] a_param)
        {
            Library.debugOut(this, a_msg, a_param);
        }

        /// <summary>
        /// check whether the exchange order matches the filter
        /// </summary>
        /// <param name="a_row"></param>
        /// <returns></returns>
        public bool isFilterOk(DataRow a_row)
        {
            // A DBNull account becomes an empty string and matches only an empty caccId.
            return this.isFilterOk(a_row["client_acc_id"].ToString());
        }

        private bool isFilterOk(string a_client_acc_id)
        {
            return a_client_acc_id == this.caccId;
        }

        public override bool filter(StreamingMessage a_obj)
        {
            // The direct cast throws for any other message type. data must already hold a row,
            // otherwise Rows[0] throws on the freshly created empty table.
            ExchangeOrderMessage objMsg = (ExchangeOrderMessage)a_obj;
            DataRow row = objMsg.data.Rows[0];
            if (this.isFilterOk(row))
            {
                return true;
            }
            return false;
        }
    }
}
