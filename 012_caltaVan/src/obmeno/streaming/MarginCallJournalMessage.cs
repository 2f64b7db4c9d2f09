namespace obmeno.streaming
{
	using System;
    using System.Data;
	using lib.data;
	using lib.streaming;
	using obmeno.order;

    /// <summary>
    /// margin call journal
    /// </summary>
    [System.Serializable]
    public class MarginCallJournalMessage : lib.streaming.StreamingMessage
	{
		#region instance member
        public DataTable data;
        public bool isDelete;
		#endregion

        #region constructor/destructor
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="a_delete">whether the margin call is deleted</param>
        /// <param name="a_data">margin call data</param>
        public MarginCallJournalMessage(bool a_delete, DataTable a_data)
        {
            this.isDelete = a_delete;
            this.data = a_data;
        }
        #endregion
    }
}
