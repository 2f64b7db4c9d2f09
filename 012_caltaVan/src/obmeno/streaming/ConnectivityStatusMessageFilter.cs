/*
 * Subscribes to connectivity status messages and passes every one of them, with no selection by
 * connection.
 */
namespace obmeno.streaming
{
    using System.Diagnostics;
    using lib.streaming;
    using lib.util;

    [System.Serializable]
    public class ConnectivityStatusMessageFilter : lib.streaming.StreamingFilter
    {
        public ConnectivityStatusMessageFilter()
        {
            base.addBroadcastType(typeof(ConnectivityStatusMessage));
        }

        #region Method
        /// <summary>
        /// Compiled out unless DEBUG is defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void debugOut(object a_msg, params object[] a_param)
        {
            Library.debugOut(this, a_msg, a_param);
        }

        public override bool filter(StreamingMessage a_obj)
        {
            // Accepts by type alone; any other message, or null, returns false.
            ConnectivityStatusMessage objMsg = a_obj as ConnectivityStatusMessage;
            if (objMsg != null)
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
