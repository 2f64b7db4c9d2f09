/*
 * Selects trade journal messages for managed ae codes or accounts, optionally narrowed further to
 * one client account and one product. setManagedAE and setManagedCacc fill the managed sets, and
 * each replaces its set. The constructor registers cash and position messages, but filter returns
 * false for every message type other than TradeJournalMessage.
 */
namespace obmeno.streaming
{
    using System.Diagnostics;
    using lib.streaming;
    using lib.util;
    using System.Data;
    using System.Collections.Specialized;

    [System.Serializable]
    public class ClientProductPortfolioFilter : lib.streaming.StreamingFilter
    {
        #region instance member
        /// <summary>
        /// Optional narrowing values; when either is null or empty, that check is skipped.
        /// </summary>
        public string client_acc_id;
        public string product_id;
        /// <summary>
        /// Both sets hold trimmed values and start empty; with both empty, nothing passes.
        /// </summary>
        private StringCollection ae = new StringCollection();
        private StringCollection cacc = new StringCollection();
        #endregion
        public ClientProductPortfolioFilter()
        {
            base.addBroadcastType(typeof(TradeJournalMessage));
            base.addBroadcastType(typeof(CaccCashMoveMessage));
            base.addBroadcastType(typeof(CaccProductMoveMessage));
        }

        #region Method
        /// <summary>
        /// set managed ae table
        /// </summary>
        /// <param name="a_table"></param>
        public void setManagedAE(DataTable a_table)
        {
            // Clearing first makes each call replace the set instead of extending it.
            this.ae.Clear();
            foreach (DataRow row in a_table.Rows)
            {
                this.ae.Add(row["ae_code"].ToString().Trim());
            }
        }

        /// <summary>
        /// set managed client
        /// </summary>
        /// <param name="a_table"></param>
        public void setManagedCacc(DataTable a_table)
        {
            this.cacc.Clear();
            foreach (DataRow row in a_table.Rows)
            {
                this.cacc.Add(row["client_acc_id"].ToString().Trim());
            }
        }

        public void setManagedCacc(params string[] a_cacc)
        {
            this.cacc.Clear();
            // Null entries are dropped, and calling with no arguments empties the set.
            foreach (string cacc in a_cacc)
            {
                if (cacc != null)
                {
                    this.cacc.Add(cacc.Trim());
                }
            }
        }

        /// <summary>
        /// An empty body, compiled out unless DEBUG is defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void debugOut(object a_msg, params object[] a_param)
        {
        }

        public override bool filter(StreamingMessage a_obj)
        {
            // Starts false, so every message that is not a trade journal is rejected.
            bool isMatch = false;
            TradeJournalMessage objMsg = a_obj as TradeJournalMessage;
            if (objMsg != null)
            {
                DataRow row = objMsg.data.Rows[0];
                // Stored values are trimmed, so message values are trimmed the same way before
                // matching.
                isMatch = this.ae.Contains(row["ae_code"].ToString().Trim()) || this.cacc.Contains(row["client_acc_id"].ToString().Trim());
                // The narrowing is combined with AND after the managed-set test. For example, with
                // managed account C1, client_acc_id C1 and product_id P9, a row for C1 with
                // product P2 gives false.
                if (!string.IsNullOrEmpty(this.client_acc_id))
                {
                    isMatch = isMatch && this.client_acc_id == row["client_acc_id"].ToString();
                }
                if (!string.IsNullOrEmpty(this.product_id))
                {
                    // The product id is taken from the product_id column of the trade row.
                    isMatch = isMatch && this.product_id == row["product_id"].ToString();
                }
            }
            return isMatch;
        }
        #endregion
    }
}
