namespace obmeno.streaming
{
	using System;
    using System.Data;
	using lib.data;
	using lib.streaming;

    /// <summary>
    /// market news journal
    /// </summary>
    [System.Serializable]
    public class MarketNewsJournalMessage : lib.streaming.StreamingMessage
	{
		#region instance member
        public DataTable data;
		#endregion

        #region constructor/destructor
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="a_data">market news data</param>
        public MarketNewsJournalMessage(DataTable a_data)
        {
            this.data = a_data;
        }
        #endregion
    }
}
