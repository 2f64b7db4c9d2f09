/*
 * Subscribes to market news journal messages and lets every one through, without looking at its
 * contents.
 */
namespace obmeno.streaming
{
    using lib.streaming;
    using lib.util;

    /// <summary>
    /// market news filter
    /// </summary>
    [System.Serializable]
    public class MarketNewsJournalMessageFilter : lib.streaming.StreamingFilter
    {        
        public MarketNewsJournalMessageFilter()
        {            
            base.addBroadcastType(typeof(MarketNewsJournalMessage));
        }

        #region Method
        public override bool filter(StreamingMessage a_obj)
        {
            return true;
        }
        #endregion
    }
}
