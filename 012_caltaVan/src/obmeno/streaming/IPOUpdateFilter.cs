/*
 * Subscribes to IPO update messages and accepts every message it receives, without inspecting it.
 */
namespace obmeno.streaming
{
    using System.Diagnostics;
    using lib.streaming;
    using lib.util;

    [System.Serializable]
    public class IPOUpdateFilter : lib.streaming.StreamingFilter
    {
        public IPOUpdateFilter()
        {
            base.addBroadcastType(typeof(IPOUpdateMessage));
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
            return true;
        }
        #endregion
    }
}
