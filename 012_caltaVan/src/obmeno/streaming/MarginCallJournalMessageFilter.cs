/*
 * Passes margin call journal messages whose first row has a managed ae code or a managed client
 * account. setManagedAE and setManagedCacc each replace their set with trimmed values taken from a
 * table. isManagedAE and isManagedCacc test membership with exact, case-sensitive matching.
 */
namespace obmeno.streaming
{
    using lib.streaming;
    using lib.util;
    using System.Data;
    using System.Collections.Specialized;

    [System.Serializable]
    public class MarginCallJournalMessageFilter : lib.streaming.StreamingFilter
    {
        #region instance member
        /// <summary>
        /// Both sets start empty; while both are empty, every message is rejected.
        /// </summary>
        private StringCollection ae = new StringCollection();
        private StringCollection cacc = new StringCollection();
        #endregion

        public MarginCallJournalMessageFilter()
        {
            
            base.addBroadcastType(typeof(MarginCallJournalMessage));
        }

        #region Method
		/// <summary>
		/// set managed ae table
		/// </summary>
		/// <param name="a_table"></param>
		public void setManagedAE(DataTable a_table)
		{
			// Clearing first means each call replaces the set.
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
            // Same replace-and-trim rule as for ae codes, applied to client_acc_id.
            this.cacc.Clear();
            foreach (DataRow row in a_table.Rows)
            {
                this.cacc.Add(row["client_acc_id"].ToString().Trim());
            }
        }

		public bool isManagedAE(string a_ae)
		{
			// Exact, case-sensitive membership; the caller must trim the value if the stored codes
			// are trimmed.
			return this.ae.Contains(a_ae);
		}

        public bool isManagedCacc(string a_cacc)
        {
            return this.cacc.Contains(a_cacc);
        }

        public override bool filter(StreamingMessage a_obj)
        {      
            // The direct cast throws for other types. data must hold at least one row with ae_code
            // and client_acc_id columns.
            MarginCallJournalMessage objMsg = (MarginCallJournalMessage)a_obj;
            string ae_code = objMsg.data.Rows[0]["ae_code"].ToString().Trim();
            string cacc_id = objMsg.data.Rows[0]["client_acc_id"].ToString().Trim();            
            // Message codes are trimmed like the stored codes, so padded values still match.
            return this.isManagedAE(ae_code)||
                this.isManagedCacc(cacc_id);            
        }
        #endregion
	}
}
