/*
 * Holds the update table supplied by the caller. hasData reports whether it is non-null and has
 * rows, and data returns it unchanged, possibly null.
 */
namespace obmeno.streaming
{
    using System.Data;
    using lib.streaming;

    /// <summary>
    /// A streaming message represents change of IPOUpdateTable
    /// </summary>
    [System.Serializable]
    public class IPOUpdateMessage : lib.streaming.StreamingMessage
    {
        #region instance member

        private DataTable _data;
        #endregion

        public IPOUpdateMessage(DataTable a_table)
        {
            // The reference is stored directly, so a null table leaves data null.
            _data = a_table;
        }
        #region public property

        public bool hasData()
        {
            return (_data != null && _data.Rows.Count > 0);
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
