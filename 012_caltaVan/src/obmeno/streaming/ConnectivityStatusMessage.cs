/*
 * Carries a connection code together with its status and a remark. All three are public and
 * writable after construction.
 */
namespace obmeno.streaming
{
    /// <summary>
    /// A streaming message represents connectivity status.
    /// </summary>
    [System.Serializable]
    public class ConnectivityStatusMessage : lib.streaming.StreamingMessage
    {
        #region instance member
        public string connectionCode;
        public string status;
        public string remark;
        #endregion

		public ConnectivityStatusMessage(string a_code, string a_status, string a_sub_status)
		{
		    this.connectionCode = a_code;
            this.status = a_status;
            // The constructor's sub-status argument is stored as remark.
            this.remark = a_sub_status;
		}
    }
}
