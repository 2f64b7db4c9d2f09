/*
 * Passes ClOrderJournalMessage instances whose first data row belongs to a managed ae code or a
 * managed client account. The caller fills the two sets through setManagedAE and setManagedCacc
 * before filtering, and each setter replaces its set rather than adding to it. A message matches
 * if either its ae code or its account is in the corresponding set.
 */
namespace obmeno.streaming
{
    using System;
    using System.Collections.Specialized;
    using System.Diagnostics;
    using System.Data;
    using lib.streaming;
    using lib.util;

    /// <summary>
    /// customer account order journal filter
    /// </summary>
    [System.Serializable]
    public class ClOrderJournalFilter : lib.streaming.StreamingFilter
    {
        #region instance member
        /// <summary>
        /// Both sets start empty; while both are empty, no message passes.
        /// </summary>
        private StringCollection ae = new StringCollection();
        private StringCollection cacc = new StringCollection();
        #endregion

        #region constructor/destructor
        public ClOrderJournalFilter()
        {
            base.addBroadcastType(typeof(ClOrderJournalMessage));
        }
        #endregion

        #region Method
        /// <summary>
        /// set managed ae table
        /// </summary>
        /// <param name="a_table"></param>
        public void setManagedAE(DataTable a_table)
        {
            // Clearing first makes each call replace the managed set, so an empty table removes
            // every managed ae code.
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
                // Values are trimmed before storing, so padded account ids in the source table are
                // kept without their padding.
                this.cacc.Add(row["client_acc_id"].ToString().Trim());
            }
        }

        public void setManagedCacc(params string[] a_cacc)
        {
            this.cacc.Clear();
            // Null entries are skipped, and calling with no arguments empties the set.
            foreach (string cacc in a_cacc)
            {
                if (cacc != null)
                {
                    this.cacc.Add(cacc.Trim());
                }
            }
        }

        /// <summary>
        /// Calls to debugOut are compiled out unless DEBUG is defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void debugOut(object a_msg, params object[] a_param)
        {
            Library.debugOut(this, a_msg, a_param);
        }

        /// <summary>
        /// check whether the order should be journal by filter
        /// </summary>
        /// <param name="a_row"></param>
        /// <returns></returns>
        public bool isJournalOrder(DataRow a_row)
        {
            // Reads both columns with ToString, so a DBNull value becomes an empty string.
            return isJournalOrder(a_row["client_acc_id"].ToString(), a_row["ae_code"].ToString());
        }

        private bool isJournalOrder(string a_client_acc_id, string a_ae_code)
        {
            // Either membership is enough: a row whose ae code is managed passes even when its
            // account is not, and the reverse.
            if (this.ae.Contains(a_ae_code) || this.cacc.Contains(a_client_acc_id))
            {
                return true;
            }
            return false;
        }

        public override bool filter(StreamingMessage a_obj)
        {
            // The direct cast throws for any other message type. Only the first row of data is
            // examined, so data must hold at least one row.
            ClOrderJournalMessage objMsg = (ClOrderJournalMessage)a_obj;
            DataRow row = objMsg.data.Rows[0];
            if (this.isJournalOrder(row))
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
