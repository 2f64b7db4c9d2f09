/*
 * Pairs a site id with an order journal table supplied by the caller. Filters read the table
 * through data, starting from its first row.
 */
namespace obmeno.streaming
{
	using System;
    using System.Data;
	using lib.data;
	using lib.streaming;
	using obmeno.order;

    /// <summary>
    /// customer account order journal
    /// </summary>
    [System.Serializable]
    public class ClOrderJournalMessage : lib.streaming.StreamingMessage
	{
		#region instance member				
        /// <summary>
        /// Public and writable; the constructor does not set it.
        /// </summary>
        public string actionCode;
        private string _siteId;
        private DataTable _data;
		#endregion

		#region constructor/destructor
		public ClOrderJournalMessage(string a_site, DataTable a_table)
		{
			_siteId = a_site;
		    // Stores the reference, so later changes the caller makes to the table show through
		    // data.
		    _data = a_table;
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

        public DataTable data
        {
            get
            {
                return _data;
            }
        }
		#endregion
	}
}
